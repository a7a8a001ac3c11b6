// The column converter's parts import these namespaces (HYSYSDistillationColumnConverter.4.cs
// and .8.cs) and use nothing from them; they are declared here so that the imports resolve.
namespace HYSYSObjects.DataMap
{
}

namespace DataBank
{
}

namespace Aspentech.Aspen.Common
{
}
