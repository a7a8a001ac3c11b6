// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// An expander operation.
    /// </summary>
    public class ExpandOp : HysysObject
    {
        public RealVariable ExpAdiabaticEff
        {
            get { return GetVariable("ExpAdiabaticEff"); }
        }

        public RealVariable Energy
        {
            get { return GetVariable("Energy"); }
        }

        public RealVariable AdiabaticHead
        {
            get { return GetVariable("AdiabaticHead"); }
        }

        public RealVariable DeltaP
        {
            get { return GetVariable("DeltaP"); }
        }

        public RealVariable FeedPressure
        {
            get { return GetVariable("FeedPressure"); }
        }

        public RealVariable ProductTemperature
        {
            get { return GetVariable("ProductTemperature"); }
        }

        public RealVariable ProductPressure
        {
            get { return GetVariable("ProductPressure"); }
        }
    }
}
