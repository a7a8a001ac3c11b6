using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A plug flow reactor
    /// </summary>
    public class HYSYSPlugFlowReactor : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set the product stream name
        /// </summary>
        public string Product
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
        /// Get or set whether the pressure drop comes from the Ergun equation
        /// </summary>
        public bool IsEngun
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tube length
        /// </summary>
        public DoubleValue TubleLength
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tube diameter
        /// </summary>
        public DoubleValue TubleDiameter
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of tubes (0: not given)
        /// </summary>
        public int NumberOfTubes
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the void fraction of the packed bed
        /// </summary>
        public DoubleValue PackedBedVoidFraction
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the particle diameter
        /// </summary>
        public DoubleValue ParticleDiameter
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the particle sphericity
        /// </summary>
        public DoubleValue ParticleSphericity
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
