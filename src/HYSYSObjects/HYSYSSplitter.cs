using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A splitter (tee)
    /// </summary>
    public class HYSYSSplitter : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set the local specifications (split rates and ratios of the outlets)
        /// </summary>
        public List<Specification> LocalSpec
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether a valve was added at the inlet for a pressure define
        /// </summary>
        public bool InletValveAdded
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSSplitter()
        {
            this.LocalSpec = new List<Specification>();
        }
    }
}
