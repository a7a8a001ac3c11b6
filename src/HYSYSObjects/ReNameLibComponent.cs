namespace HYSYSObjects
{
    /// <summary>
    /// A component that uses the same library component as another one of the source model
    /// </summary>
    public class ReNameLibComponent
    {
        /// <summary>
        /// Get or set the component's one-based index in the source model
        /// </summary>
        public int ThisIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the library component's key in the source model
        /// </summary>
        public string P2Key
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the one-based index in the source model of the component that already uses
        /// that library component
        /// </summary>
        public int RefIndex
        {
            get;
            set;
        }
    }
}
