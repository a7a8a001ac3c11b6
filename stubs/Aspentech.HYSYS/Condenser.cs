// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A column's condenser and its heat flow.
    /// </summary>
    public class Condenser : HysysObject
    {
        public RealVariable HeatFlow
        {
            get { return GetVariable("HeatFlow"); }
        }
    }
}
