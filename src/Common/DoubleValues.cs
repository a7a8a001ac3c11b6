namespace Common
{
    /// <summary>
    /// Numbers that share one unit (a range's lower and upper bound, ...).
    /// </summary>
    public class DoubleValues
    {
        /// <summary>
        /// Get or set the unit name
        /// </summary>
        public string Unit
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the values
        /// </summary>
        public double[] Values
        {
            get;
            set;
        }
    }
}
