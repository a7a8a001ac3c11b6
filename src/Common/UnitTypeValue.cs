namespace Common
{
    /// <summary>
    /// A number with the name of its unit kept in UnitType.
    /// </summary>
    public class UnitTypeValue
    {
        /// <summary>
        /// Get or set the value
        /// </summary>
        public double Value
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the unit name
        /// </summary>
        public string UnitType
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public UnitTypeValue()
        {
            this.UnitType = string.Empty;
        }
    }

    /// <summary>
    /// A series of numbers (curve points) in one unit kept in UnitType.
    /// </summary>
    public class UnitTypeValues
    {
        /// <summary>
        /// Get or set the values
        /// </summary>
        public double[] Values
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the unit name
        /// </summary>
        public string UnitType
        {
            get;
            set;
        }
    }
}
