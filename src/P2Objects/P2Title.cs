using Common;

namespace P2Objects
{
    /// <summary>
    /// The source model's title node, with the bases that the column specs read.
    /// </summary>
    public class P2Title : P2BaseObject
    {
        /// <summary>
        /// Get or set the Reid vapour pressure method ("APIC", "D323", "D4953", ...)
        /// </summary>
        public string RVPBasis
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the true vapour pressure basis temperature
        /// </summary>
        public DoubleValue TVPBasis
        {
            get;
            set;
        }
    }
}
