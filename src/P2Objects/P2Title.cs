using Common;

namespace P2Objects
{
    /// <summary>
    /// The title of the source model: its global settings
    /// </summary>
    public class P2Title : P2BaseObject
    {
        /// <summary>
        /// Get or set the method of the Reid vapour pressure (APIC, P323, D323, D4953, D5191, ...)
        /// </summary>
        public string RVPBasis
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the temperature of the true vapour pressure
        /// </summary>
        public DoubleValue TVPBasis
        {
            get;
            set;
        }
    }
}
