// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// An object of the flowsheet that a Set operation can take as its source.
    /// </summary>
    public interface _IFlowsheetObject
    {
    }

    /// <summary>
    /// A Set operation: target = multiplier * source + offset.
    /// </summary>
    public class SetOp : HysysObject
    {
        public RealVariable TargetVariable { get; set; }
        public _IFlowsheetObject SourceObject { get; set; }

        public RealVariable Multiplier
        {
            get { return GetVariable("Multiplier"); }
        }

        public RealVariable Offset
        {
            get { return GetVariable("Offset"); }
        }

        public double MultiplierValue
        {
            get { return Multiplier.Value; }
            set { Multiplier.Value = value; }
        }

        public double OffsetValue
        {
            get { return Offset.Value; }
            set { Offset.Value = value; }
        }
    }
}
