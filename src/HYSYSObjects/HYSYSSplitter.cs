namespace HYSYSObjects
{
    /// <summary>
    /// A splitter (tee)
    /// </summary>
    public class HYSYSSplitter : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set whether a valve was added before the splitter's inlet
        /// </summary>
        public bool InletValveAdded
        {
            get;
            set;
        }
    }
}
