namespace Common
{
    /// <summary>
    /// Makes new names for the streams and operations that the converters add.
    /// </summary>
    public static class NameHelper
    {
        private static int _Count = 0;

        /// <summary>
        /// A new name, never given before in this run: "P2S" + number for a stream, "P2U" +
        /// number for a unit operation, then the suffix.
        /// </summary>
        public static string CreateName(bool isStream, string suffix = "")
        {
            _Count++;
            return string.Format("{0}{1}{2}", isStream ? "P2S" : "P2U", _Count, suffix);
        }

        /// <summary>
        /// A new energy stream name, never given before in this run: "P2Q" + number.
        /// </summary>
        public static string CreateEnergyStreamName()
        {
            _Count++;
            return string.Format("P2Q{0}", _Count);
        }
    }
}
