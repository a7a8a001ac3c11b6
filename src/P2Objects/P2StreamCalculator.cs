namespace P2Objects
{
    /// <summary>
    /// A stream calculator of the source model; one that is not to be converted is skipped with
    /// its whole subtree.
    /// </summary>
    public class P2StreamCalculator : P2BaseObject
    {
        /// <summary>
        /// Get or set whether the calculator is converted
        /// </summary>
        public bool bConvert
        {
            get;
            set;
        }
    }
}
