using System.Collections.Generic;

namespace HYSYSObjects
{
    /// <summary>
    /// A component splitter
    /// </summary>
    public class HYSYSComponentSplitter : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set the overhead stream names
        /// </summary>
        public List<string> OVHDStreams
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the bottoms stream names
        /// </summary>
        public List<string> BTMStreams
        {
            get;
            set;
        }
    }
}
