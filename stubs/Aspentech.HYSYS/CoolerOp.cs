// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A cooler: its product stream and its variables.
    /// </summary>
    public class CoolerOp : HysysObject
    {
        public ProcessStream ProductStream;

        public RealVariable PressureDrop
        {
            get { return GetVariable("PressureDrop"); }
        }

        public RealVariable ProductPressure
        {
            get { return GetVariable("ProductPressure"); }
        }

        public RealVariable ProductTemperature
        {
            get { return GetVariable("ProductTemperature"); }
        }

        public RealVariable Duty
        {
            get { return GetVariable("Duty"); }
        }
    }
}
