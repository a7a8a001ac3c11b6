using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A pump
    /// </summary>
    public class HYSYSPump : HYSYSUnitOperationBase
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
        /// Get or set the pressure rise
        /// </summary>
        public DoubleValue ATTACHED_PRESSUREDROP
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the adiabatic efficiency, percent (0: not given)
        /// </summary>
        public double AdiabaticEfficiency
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the pressure ratio (0: not given)
        /// </summary>
        public double PRATIO
        {
            get;
            set;
        }
    }
}
