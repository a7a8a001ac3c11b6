namespace Common
{
    /// <summary>
    /// A range given by its two ends
    /// </summary>
    public class Boundary
    {
        /// <summary>
        /// Get or set the first end
        /// </summary>
        public double StartValue
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the last end
        /// </summary>
        public double EndValue
        {
            get;
            set;
        }
    }
}
