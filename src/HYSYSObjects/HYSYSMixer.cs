namespace HYSYSObjects
{
    /// <summary>
    /// A mixer
    /// </summary>
    public class HYSYSMixer : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set whether a valve was added at the outlet for a pressure define
        /// </summary>
        public bool OutletValveAdded
        {
            get;
            set;
        }
    }
}
