using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A valve
    /// </summary>
    public class HYSYSValve : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set the outlet pressure
        /// </summary>
        public DoubleValue ATTACHED_PRESSURE
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the pressure drop
        /// </summary>
        public DoubleValue ATTACHED_PRESSUREDROP
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the outlet temperature
        /// </summary>
        public DoubleValue ATTACHED_Temperature
        {
            get;
            set;
        }
    }
}
