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

        public RealVariable Duty
        {
            get { return GetVariable("Duty"); }
        }

        public RealVariable Lmtd
        {
            get { return GetVariable("Lmtd"); }
        }

        public RealVariable MinApproach
        {
            get { return GetVariable("MinApproach"); }
        }

        public RealVariable UA
        {
            get { return GetVariable("UA"); }
        }
    }
}
