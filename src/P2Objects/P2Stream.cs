using System.Collections.Generic;
using Common;

namespace P2Objects
{
    /// <summary>
    /// The source model's streams. The one made last is the model's list
    /// (P2BaseObject.g_Map[Categories.Stream]).
    /// </summary>
    public class P2Stream : P2BaseObject
    {
        /// <summary>
        /// A stream of the source model
        /// </summary>
        public class BaseStream
        {
            /// <summary>
            /// Get or set the stream's name
            /// </summary>
            public string Stream
            {
                get;
                set;
            }
        }

        /// <summary>
        /// A stream given by an assay
        /// </summary>
        public class AssayStream : BaseStream
        {
            /// <summary>
            /// Get or set the stream's rate, with its unit and its basis (Type: "M", "W", "LV", ...)
            /// </summary>
            public TypeUnitValue Rate
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Get or set the streams
        /// </summary>
        public List<BaseStream> Streams
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function: the new list becomes the model's list.
        /// </summary>
        public P2Stream()
        {
            this.Streams = new List<BaseStream>();
            g_Map[Categories.Stream] = this;
        }
    }
}
