// Two parts of the column converter import these namespaces
// (HYSYSDistillationColumnConverter.UnbaffledReboilerSideColumnsEnergyStreams.cs and
// .InternalStreamSpecAndLocalDefines.cs) and use nothing from them; they are declared here so
// that the imports resolve.
namespace HYSYSObjects.DataMap
{
}

namespace DataBank
{
}

namespace Aspentech.Aspen.Common
{
}
