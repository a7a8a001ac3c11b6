// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A fired heater. Its values are kept in the variables of the same name.
    /// </summary>
    public class FiredHeater : HysysObject
    {
        public double CombustionEfficiencyValue
        {
            get { return GetVariable("CombustionEfficiency").Value; }
            set { GetVariable("CombustionEfficiency").Value = value; }
        }

        public double ExcessAirPercentValue
        {
            get { return GetVariable("ExcessAirPercent").Value; }
            set { GetVariable("ExcessAirPercent").Value = value; }
        }
    }
}
