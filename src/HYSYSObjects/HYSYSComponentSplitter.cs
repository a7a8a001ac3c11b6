using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A component splitter
    /// </summary>
    public class HYSYSComponentSplitter : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set the overhead product's name (the first one is used)
        /// </summary>
        public List<string> OVHDStreams
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the bottoms product's name (the first one is used)
        /// </summary>
        public List<string> BTMStreams
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the overhead pressure
        /// </summary>
        public DoubleValue OVHDPressure
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the overhead pressure drop from the feed
        /// </summary>
        public DoubleValue OVHDDP
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the overhead temperature
        /// </summary>
        public DoubleValue OVHDTemperature
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the overhead temperature rise from the feed
        /// </summary>
        public DoubleValue OVHDDT
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the bottoms pressure
        /// </summary>
        public DoubleValue BTMSPressure
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the bottoms pressure drop from the feed
        /// </summary>
        public DoubleValue BTMSDP
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the bottoms temperature
        /// </summary>
        public DoubleValue BTMSTemperature
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the bottoms temperature rise from the feed
        /// </summary>
        public DoubleValue BTMSDT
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
        /// Get or set the splits of components to the overhead
        /// </summary>
        public List<Specification> OVHDSpecs
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the splits of components to the bottoms
        /// </summary>
        public List<Specification> BTMSSpecs
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSComponentSplitter()
        {
            this.OVHDStreams = new List<string>();
            this.BTMStreams = new List<string>();
            this.OVHDSpecs = new List<Specification>();
            this.BTMSSpecs = new List<Specification>();
        }
    }
}
