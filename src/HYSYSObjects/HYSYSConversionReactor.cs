using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A conversion reactor
    /// </summary>
    public class HYSYSConversionReactor : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set the vapour product stream name
        /// </summary>
        public string V
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the liquid product stream name
        /// </summary>
        public string L
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the outlet temperature change from the first feed
        /// </summary>
        public DoubleValue AttachedDTFEED
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the outlet temperature
        /// </summary>
        public DoubleValue AttachedTemperature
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
        public DoubleValue DP
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the duty
        /// </summary>
        public DoubleValue Duty
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the reaction set of the reactor
        /// </summary>
        public HYSYSReactionSet ReactionSet
        {
            get;
            set;
        }
    }
}
