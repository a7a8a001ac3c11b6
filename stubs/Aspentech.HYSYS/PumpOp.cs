// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A pump and its variables.
    /// </summary>
    public class PumpOp : HysysObject
    {
        public RealVariable ProductPressure
        {
            get { return GetVariable("ProductPressure"); }
        }

        public RealVariable ProductTemperature
        {
            get { return GetVariable("ProductTemperature"); }
        }

        public RealVariable Work
        {
            get { return GetVariable("Work"); }
        }

        public RealVariable Head
        {
            get { return GetVariable("Head"); }
        }
    }
}
