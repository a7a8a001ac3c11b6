using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A multi-stream (LNG) heat exchanger: hot sides and cold sides, each with its streams and
    /// specs
    /// </summary>
    public class HYSYSLNGHeatExchanger : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set whether the exchanger is in heat-leak mode
        /// </summary>
        public bool IsHeatLeak
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of zones (heat curve intervals) of each side
        /// </summary>
        public IntValue ZONES
        {
            get;
            set;
        }

        /// <summary>
        /// Get the inlet stream names of each hot side, in side order
        /// </summary>
        public List<List<string>> HotSidesInletStreams
        {
            get;
            set;
        }

        /// <summary>
        /// Get the outlet stream names of each hot side, in side order
        /// </summary>
        public List<List<string>> HotSidesOutletStreams
        {
            get;
            set;
        }

        /// <summary>
        /// Get the inlet stream names of each cold side, in side order
        /// </summary>
        public List<List<string>> ColdSidesInletStreams
        {
            get;
            set;
        }

        /// <summary>
        /// Get the outlet stream names of each cold side, in side order
        /// </summary>
        public List<List<string>> ColdSidesOutletStreams
        {
            get;
            set;
        }

        /// <summary>
        /// Get the fluid package name of a hot side, by side index
        /// </summary>
        public Dictionary<int, string> HotSideMethods
        {
            get;
            set;
        }

        /// <summary>
        /// Get the fluid package name of a cold side, by side index
        /// </summary>
        public Dictionary<int, string> ColdSideMethods
        {
            get;
            set;
        }

        /// <summary>
        /// Get the outlet temperature of a hot side, by side index
        /// </summary>
        public Dictionary<int, DoubleValue> HotSideTemperatures
        {
            get;
            set;
        }

        /// <summary>
        /// Get the outlet temperature of a cold side, by side index
        /// </summary>
        public Dictionary<int, DoubleValue> ColdSideTemperatures
        {
            get;
            set;
        }

        /// <summary>
        /// Get the pressure drop of a hot side, by side index
        /// </summary>
        public Dictionary<int, DoubleValue> HotSideDeltaPressures
        {
            get;
            set;
        }

        /// <summary>
        /// Get the pressure drop of a cold side, by side index
        /// </summary>
        public Dictionary<int, DoubleValue> ColdSideDeltaPressures
        {
            get;
            set;
        }

        /// <summary>
        /// Get the duty of a hot side, by side index
        /// </summary>
        public Dictionary<int, DoubleValue> HotSideDuties
        {
            get;
            set;
        }

        /// <summary>
        /// Get the duty of a cold side, by side index
        /// </summary>
        public Dictionary<int, DoubleValue> ColdSideDuties
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSLNGHeatExchanger()
        {
            this.HotSidesInletStreams = new List<List<string>>();
            this.HotSidesOutletStreams = new List<List<string>>();
            this.ColdSidesInletStreams = new List<List<string>>();
            this.ColdSidesOutletStreams = new List<List<string>>();
            this.HotSideMethods = new Dictionary<int, string>();
            this.ColdSideMethods = new Dictionary<int, string>();
            this.HotSideTemperatures = new Dictionary<int, DoubleValue>();
            this.ColdSideTemperatures = new Dictionary<int, DoubleValue>();
            this.HotSideDeltaPressures = new Dictionary<int, DoubleValue>();
            this.ColdSideDeltaPressures = new Dictionary<int, DoubleValue>();
            this.HotSideDuties = new Dictionary<int, DoubleValue>();
            this.ColdSideDuties = new Dictionary<int, DoubleValue>();
        }
    }
}
