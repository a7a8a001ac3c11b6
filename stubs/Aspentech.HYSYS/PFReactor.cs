// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A plug flow reactor: its product stream and its variables.
    /// </summary>
    public class PFReactor : HysysObject
    {
        public ProcessStream Product;

        public RealVariable PressureDrop
        {
            get { return GetVariable("PressureDrop"); }
        }

        public RealVariable HeatFlow
        {
            get { return GetVariable("HeatFlow"); }
        }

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
