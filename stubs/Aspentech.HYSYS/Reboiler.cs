// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A column's reboiler and its heat flow.
    /// </summary>
    public class Reboiler : HysysObject
    {
        public RealVariable HeatFlow
        {
            get { return GetVariable("HeatFlow"); }
        }
    }
}
