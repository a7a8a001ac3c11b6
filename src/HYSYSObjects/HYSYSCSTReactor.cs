using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A continuous stirred tank reactor
    /// </summary>
    public class HYSYSCSTReactor : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set the vapour product stream name
        /// </summary>
        public string VapourOutlet
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the liquid product stream name
        /// </summary>
        public string LquidOutlet
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the energy stream name
        /// </summary>
        public string EnergyName
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the product pressure
        /// </summary>
        public DoubleValue ProductPressure
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the product temperature
        /// </summary>
        public DoubleValue OutletStreamTemperature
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
        /// Get or set the pressure drop
        /// </summary>
        public DoubleValue DeltaPresure
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the volume
        /// </summary>
        public DoubleValue Volumn
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the liquid volume fraction, 0 to 1 (negative: not given)
        /// </summary>
        public double LiquidVolumnPercent1
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the reactor holds a single phase
        /// </summary>
        public bool IsSinglePhase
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

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSCSTReactor()
        {
            this.LiquidVolumnPercent1 = -1;
        }
    }
}
