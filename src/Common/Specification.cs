namespace Common
{
    /// <summary>
    /// A column spec of the source model: a property of a primary object, against a reference.
    /// </summary>
    public class Specification
    {
        /// <summary>
        /// Get or set the ID of the object whose property is specified
        /// </summary>
        public string PrimaryID
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the ID of the reference object (a ratio's denominator)
        /// </summary>
        public string ReferenceID
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the spec refers to objects outside its column
        /// </summary>
        public bool bGlobalSpec
        {
            get;
            set;
        }
    }
}
