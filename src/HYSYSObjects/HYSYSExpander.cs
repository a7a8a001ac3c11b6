using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// An expander
    /// </summary>
    public class HYSYSExpander : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set the adiabatic efficiency, percent (0: not given)
        /// </summary>
        public double AdiabaticEfficiency
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the outlet pressure
        /// </summary>
        public DoubleValue AttachedPressure
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the pressure drop
        /// </summary>
        public DoubleValue AttachedDP
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the pressure ratio (0: not given)
        /// </summary>
        public double AttachedPRatio
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the power produced
        /// </summary>
        public DoubleValue Duty
        {
            get;
            set;
        }
    }
}
