// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// An expander and its variables.
    /// </summary>
    public class ExpandOp : HysysObject
    {
        public RealVariable ProductPressure
        {
            get { return GetVariable("ProductPressure"); }
        }

        public RealVariable ProductTemperature
        {
            get { return GetVariable("ProductTemperature"); }
        }

        public RealVariable FeedPressure
        {
            get { return GetVariable("FeedPressure"); }
        }

        public RealVariable DeltaP
        {
            get { return GetVariable("DeltaP"); }
        }

        public RealVariable AdiabaticHead
        {
            get { return GetVariable("AdiabaticHead"); }
        }

        public RealVariable ExpAdiabaticEff
        {
            get { return GetVariable("ExpAdiabaticEff"); }
        }

        public RealVariable Energy
        {
            get { return GetVariable("Energy"); }
        }
    }
}
