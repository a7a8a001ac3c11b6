// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A set operation: target = multiplier * source + offset; the source is attached through
    /// the back door.
    /// </summary>
    public class SetOp : HysysObject
    {
        public RealVariable TargetVariable;
        public double MultiplierValue = Variable.Empty;

        public RealVariable Offset
        {
            get { return GetVariable("Offset"); }
        }
    }
}
