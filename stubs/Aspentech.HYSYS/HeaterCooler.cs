// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A heater: its streams and values are kept through the back door.
    /// </summary>
    public class HeaterOp : HysysObject
    {
        public double PressureDropValue { get; set; }

        public ProcessStream EnergyStream;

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

    /// <summary>
    /// A cooler: its streams and values are kept through the back door.
    /// </summary>
    public class CoolerOp : HysysObject
    {
        public double PressureDropValue { get; set; }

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
