namespace P2Objects
{
    /// <summary>
    /// The assay of the source model's components
    /// </summary>
    public class P2Assay
    {
        /// <summary>
        /// Get or set the initial point of the TBP curve, in percent
        /// </summary>
        public double TBPIP
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the end point of the TBP curve, in percent
        /// </summary>
        public double TBPEP
        {
            get;
            set;
        }
    }
}
