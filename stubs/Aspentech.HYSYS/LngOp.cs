// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A multi-stream (LNG) exchanger with its specifications.
    /// </summary>
    public class LngOp : HysysObject
    {
        public HeatExchangerSpecifications Specifications { get; set; }

        public LngOp()
        {
            Specifications = new HeatExchangerSpecifications();
        }
    }
}
