// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A separator (two- or three-phase): its product streams and its variables.
    /// </summary>
    public class Separator : HysysObject
    {
        public HysysCollection AttachedProducts = new HysysCollection();

        public RealVariable VesselPressureDrop
        {
            get { return GetVariable("VesselPressureDrop"); }
        }

        public RealVariable HeatFlow
        {
            get { return GetVariable("HeatFlow"); }
        }
    }
}
