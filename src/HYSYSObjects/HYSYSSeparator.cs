namespace HYSYSObjects
{
    /// <summary>
    /// A separator (flash tank)
    /// </summary>
    public class HYSYSSeparator : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set whether the separator has two or three phases
        /// </summary>
        public HYSYSSeparatorType SeparatorType
        {
            get;
            set;
        }
    }
}
