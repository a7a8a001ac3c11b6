// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Aspentech.HYSYS
{
    /// <summary>
    /// Base of the reactor operations. Attaching a reaction set by its path fails, as in the
    /// simulator, when the case holds no set of that name.
    /// </summary>
    public class ReactorOperation : HysysObject, BackDoor
    {
        public new void SendAttachObject2(string moniker, string path)
        {
            Match set = Regex.Match(path, @"RxnSet\.300\((.*)\)");
            SimulationCaseClass simCase = Owner == null ? null : Owner.Owner as SimulationCaseClass;
            if (set.Success && simCase != null && simCase.BasisManager.ReactionPackageManager.ReactionSets.get_index(set.Groups[1].Value) < 0)
            {
                throw new COMException("No reaction set " + set.Groups[1].Value);
            }
            base.SendAttachObject2(moniker, path);
        }

        /// <summary>
        /// The products attached at ":MaterialStream.501", ".500" and ".610" (a plug flow
        /// reactor's only product is at ".500"), in the order they were attached.
        /// </summary>
        public HysysCollection AttachedProducts
        {
            get { return AttachedUnder(":MaterialStream.501", ":MaterialStream.500", ":MaterialStream.610"); }
        }

        public RealVariable PressureDrop
        {
            get { return GetVariable("PressureDrop"); }
        }

        public RealVariable HeatFlow
        {
            get { return GetVariable("HeatFlow"); }
        }
    }

    public class ConversionReactor : ReactorOperation
    {
    }

    public class EquilibriumReactor : ReactorOperation
    {
    }

    public class GibbsReactor : ReactorOperation
    {
    }

    /// <summary>
    /// A continuous stirred tank reactor.
    /// </summary>
    public class KineticReactor : ReactorOperation
    {
        public RealVariable Volume
        {
            get { return GetVariable("Volume"); }
        }
    }

    /// <summary>
    /// A plug flow reactor.
    /// </summary>
    public class PFReactor : ReactorOperation
    {
        public ProcessStream Product;

        public RealVariable TubeLength
        {
            get { return GetVariable("TubeLength"); }
        }

        public RealVariable TubeDiameter
        {
            get { return GetVariable("TubeDiameter"); }
        }

        public RealVariable UserHeatTransCoef
        {
            get { return GetVariable("UserHeatTransCoef"); }
        }
    }
}
