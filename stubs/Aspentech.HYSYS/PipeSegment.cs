// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A pipe segment and its variables.
    /// </summary>
    public class PipeSegment : HysysObject
    {
        public RealVariable PressureDrop
        {
            get { return GetVariable("PressureDrop"); }
        }

        public RealVariable OverallHTC
        {
            get { return GetVariable("OverallHTC"); }
        }

        public RealVariable HeatFlow
        {
            get { return GetVariable("HeatFlow"); }
        }

        public RealVariable AmbientTemp
        {
            get { return GetVariable("AmbientTemp"); }
        }
    }
}
