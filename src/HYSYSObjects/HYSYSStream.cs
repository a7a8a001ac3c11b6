using System.Collections.Generic;

namespace HYSYSObjects
{
    /// <summary>
    /// A material stream
    /// </summary>
    public class HYSYSStream : HYSYSBaseObject
    {
        /// <summary>
        /// Get or set the unit operation the stream leaves (null: a feed of the flowsheet)
        /// </summary>
        public HYSYSUnitOperationBase Source
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the stream's composition
        /// </summary>
        public StreamComposition Composition
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSStream()
        {
            this.Composition = new StreamComposition();
        }

        /// <summary>
        /// The stream of that name in g_Map (under "STREAM\name"); null when there is none.
        /// </summary>
        public static HYSYSStream GetStreamByName(string name)
        {
            HYSYSBaseObject stream;
            HYSYSBaseObject.g_Map.TryGetValue(string.Format("STREAM\\{0}", name), out stream);
            return stream as HYSYSStream;
        }

        /// <summary>
        /// A stream's composition: an amount for each component, by its HYSYS name.
        /// </summary>
        public class StreamComposition
        {
            /// <summary>
            /// Get or set the amount of each component, by its HYSYS name
            /// </summary>
            public Dictionary<string, double> Data
            {
                get;
                set;
            }

            /// <summary>
            /// Constructor function
            /// </summary>
            public StreamComposition()
            {
                this.Data = new Dictionary<string, double>();
            }
        }
    }
}
