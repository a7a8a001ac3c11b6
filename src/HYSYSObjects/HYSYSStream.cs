namespace HYSYSObjects
{
    /// <summary>
    /// A material stream
    /// </summary>
    public class HYSYSStream : HYSYSBaseObject
    {
        /// <summary>
        /// Get or set the stream's name
        /// </summary>
        public string Stream
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the unit operation the stream comes from; null for a feed stream
        /// </summary>
        public HYSYSUnitOperationBase Source
        {
            get;
            set;
        }

        /// <summary>
        /// The converted stream of that name (g_Map["STREAM\name"]).
        /// </summary>
        /// <param name="name">the stream's name</param>
        /// <returns>the stream; null when none has that name</returns>
        public static HYSYSStream GetStreamByName(string name)
        {
            HYSYSBaseObject obj;
            return g_Map.TryGetValue(string.Format("STREAM\\{0}", name), out obj) ? obj as HYSYSStream : null;
        }
    }
}
