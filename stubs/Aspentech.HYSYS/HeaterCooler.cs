// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// What a heater and a cooler share: their values are kept through the back door.
    /// </summary>
    public class HeaterCoolerOp : HysysObject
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

    /// <summary>
    /// A heater, with its energy stream.
    /// </summary>
    public class HeaterOp : HeaterCoolerOp
    {
        public ProcessStream EnergyStream;
    }

    /// <summary>
    /// A cooler.
    /// </summary>
    public class CoolerOp : HeaterCoolerOp
    {
    }
}
