namespace Common
{
    /// <summary>
    /// A whole number under a name.
    /// </summary>
    public class IntValue
    {
        /// <summary>
        /// Get or set the name
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the value
        /// </summary>
        public int Value
        {
            get;
            set;
        }
    }
}
