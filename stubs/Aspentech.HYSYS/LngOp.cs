// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// An LNG exchanger and its variables.
    /// </summary>
    public class LngOp : HysysObject
    {
        public RealVariable UA
        {
            get { return GetVariable("UA"); }
        }

        public RealVariable MinApproach
        {
            get { return GetVariable("MinApproach"); }
        }

        public RealVariable Lmtd
        {
            get { return GetVariable("Lmtd"); }
        }

        public RealVariable Duty
        {
            get { return GetVariable("Duty"); }
        }
    }
}
