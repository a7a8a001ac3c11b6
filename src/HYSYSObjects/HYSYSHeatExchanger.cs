using System.Collections.Generic;

namespace HYSYSObjects
{
    /// <summary>
    /// A heat exchanger
    /// </summary>
    public class HYSYSHeatExchanger : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set the kind of exchanger
        /// </summary>
        public HysysHeatExchangerType ExchangerType
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the hot side outlet stream names
        /// </summary>
        public List<string> HotSideOutletStreams
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the cold side outlet stream names
        /// </summary>
        public List<string> ColdSideOutletStreams
        {
            get;
            set;
        }
    }
}
