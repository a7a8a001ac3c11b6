using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A separator (flash tank)
    /// </summary>
    public class HYSYSSeparator : HYSYSUnitOperationBase
    {
        /// <summary>
        /// One carry-over of a phase into another: from L, V or W to L, V or W, as a rate or a
        /// fraction
        /// </summary>
        public class HYSYSEntrainment
        {
            /// <summary>
            /// Get or set the phase carried over (L, V or W)
            /// </summary>
            public string FROM
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the phase it is carried into (L, V or W)
            /// </summary>
            public string TO
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the carry-over rate with its basis; null when a fraction is given
            /// </summary>
            public TypeUnitValue RATE
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the carry-over fraction
            /// </summary>
            public double FRACTION
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Get or set whether it is a two-phase flash tank or a three-phase separator
        /// </summary>
        public HYSYSSeparatorType SeparatorType
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the vapour product's name
        /// </summary>
        public string VapourOutletStream
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the liquid product's name
        /// </summary>
        public string LiquidOutletStream
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the heavy liquid (water) product's name of a three-phase separator
        /// </summary>
        public string HeavyLiquidtStream
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the energy stream's name
        /// </summary>
        public string EnergyStream
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the separator is isothermal
        /// </summary>
        public bool IsIsothermal
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the separator is adiabatic
        /// </summary>
        public bool IsAdiabatic
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the separator runs at the dew point
        /// </summary>
        public bool IsDew
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the separator runs at the bubble point
        /// </summary>
        public bool IsBubble
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether a temperature, pressure or pressure drop is specified
        /// </summary>
        public bool HasSpec
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the outlet temperature
        /// </summary>
        public DoubleValue OutLetStreamTemp
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the outlet pressure
        /// </summary>
        public DoubleValue OutletStreamPressure
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the pressure drop from the feed
        /// </summary>
        public DoubleValue InletDeltaPressure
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
        /// Get or set the carry-overs between phases
        /// </summary>
        public List<HYSYSEntrainment> Entrainments
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the specification on the separator
        /// </summary>
        public Specification SPEC
        {
            get;
            set;
        }
    }
}
