using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A pipe
    /// </summary>
    public class HYSYSPipe : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set whether the pressure drop uses the Beggs and Brill correlation
        /// </summary>
        public bool BBDPCORR
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the acceleration term is included
        /// </summary>
        public bool ACCEL
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the pressure drop is given
        /// </summary>
        public bool UseDP
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the pipe is isothermal
        /// </summary>
        public bool ISOTHERMAL
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the pressure drop
        /// </summary>
        public UnitTypeValue DP
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the heat transfer coefficient
        /// </summary>
        public UnitTypeValue HTC
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the ambient temperature
        /// </summary>
        public UnitTypeValue TAMB
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the duty
        /// </summary>
        public UnitTypeValue DUTY
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the length
        /// </summary>
        public UnitTypeValue LENGTH
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the elevation change
        /// </summary>
        public UnitTypeValue ELEVATION
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the inside diameter
        /// </summary>
        public UnitTypeValue DIAMETER
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the roughness
        /// </summary>
        public UnitTypeValue ROUGHNESS
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the nominal pipe sizes, each with its schedule
        /// </summary>
        public Dictionary<DoubleValue, int> NPS
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of segments
        /// </summary>
        public int SEGMENTSCOUNT
        {
            get;
            set;
        }
    }
}
