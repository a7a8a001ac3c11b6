using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A material stream
    /// </summary>
    public class HYSYSStream : HYSYSBaseObject
    {
        /// <summary>
        /// Get or set the stream name
        /// </summary>
        public string Stream
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the temperature; null when not given
        /// </summary>
        public DoubleValue Temp
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the pressure; null when not given
        /// </summary>
        public DoubleValue Pressure
        {
            get;
            set;
        }

        /// <summary>
        /// The converted stream of that name (kept in g_Map under "STREAM\name"); null when
        /// there is none.
        /// </summary>
        public static HYSYSStream GetStreamByName(string name)
        {
            HYSYSBaseObject stream;
            if (name != null && g_Map.TryGetValue(string.Format("STREAM\\{0}", name), out stream))
            {
                return stream as HYSYSStream;
            }
            return null;
        }
    }
}
