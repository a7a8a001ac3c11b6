namespace Common
{
    /// <summary>
    /// A number with the name of its unit.
    /// </summary>
    public class DoubleValue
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
        /// Get or set the value
        /// </summary>
        public double Value
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function: no unit, zero
        /// </summary>
        public DoubleValue()
        {
            this.Unit = string.Empty;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public DoubleValue(string unit, double value)
        {
            this.Unit = unit;
            this.Value = value;
        }
    }
}
