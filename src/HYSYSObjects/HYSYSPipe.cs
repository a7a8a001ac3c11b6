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
        public DoubleValue DP
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the heat transfer coefficient
        /// </summary>
        public DoubleValue HTC
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the ambient temperature
        /// </summary>
        public DoubleValue TAMB
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the duty
        /// </summary>
        public DoubleValue DUTY
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the length
        /// </summary>
        public DoubleValue LENGTH
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the elevation change
        /// </summary>
        public DoubleValue ELEVATION
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the inside diameter
        /// </summary>
        public DoubleValue DIAMETER
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the roughness
        /// </summary>
        public DoubleValue ROUGHNESS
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
    }
}
