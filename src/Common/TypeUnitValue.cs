namespace Common
{
    /// <summary>
    /// A number with its unit and its basis type ("M" molar, "W"/"WT" mass, "LV"/"V" liquid
    /// volume, "GV" gas volume, ...).
    /// </summary>
    public class TypeUnitValue : DoubleValue
    {
        /// <summary>
        /// Get or set the basis type
        /// </summary>
        public string Type
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public TypeUnitValue()
        {
            this.Type = string.Empty;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public TypeUnitValue(string unit, string type, double value)
            : base(unit, value)
        {
            this.Type = type;
        }

        /// <summary>
        /// Get or set the name of what the value is for (a column duty's name, ...)
        /// </summary>
        public string Name
        {
            get;
            set;
        }
    }
}
