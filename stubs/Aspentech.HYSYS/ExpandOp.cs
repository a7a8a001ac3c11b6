// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// An expander operation.
    /// </summary>
    public class ExpandOp : HysysObject
    {
        public RealVariable ExpAdiabaticEff
        {
            get { return GetVariable("ExpAdiabaticEff"); }
        }
    }
}
