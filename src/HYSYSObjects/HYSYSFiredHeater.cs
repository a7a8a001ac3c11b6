using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A fired heater: its combustion side, tube (process) side and air side
    /// </summary>
    public class HYSYSFiredHeater : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get the combustion side (fuel) inlet stream names
        /// </summary>
        public List<string> COMBSIDEINLETSTREAMS
        {
            get;
            set;
        }

        /// <summary>
        /// Get the combustion side (flue gas) outlet stream names
        /// </summary>
        public List<string> COMBSIDEOUTLETSTREAMS
        {
            get;
            set;
        }

        /// <summary>
        /// Get the tube (process) side inlet stream names
        /// </summary>
        public List<string> TUBESIDEINLETSTREAMS
        {
            get;
            set;
        }

        /// <summary>
        /// Get the tube (process) side outlet stream names
        /// </summary>
        public List<string> TUBESIDEOUTLETSTREAMS
        {
            get;
            set;
        }

        /// <summary>
        /// Get the air inlet stream names
        /// </summary>
        public List<string> AIRSIDESTREAMS
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tube side outlet temperature
        /// </summary>
        public DoubleValue TUBESIDETOUT
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSFiredHeater()
        {
            this.COMBSIDEINLETSTREAMS = new List<string>();
            this.COMBSIDEOUTLETSTREAMS = new List<string>();
            this.TUBESIDEINLETSTREAMS = new List<string>();
            this.TUBESIDEOUTLETSTREAMS = new List<string>();
            this.AIRSIDESTREAMS = new List<string>();
        }
    }
}
