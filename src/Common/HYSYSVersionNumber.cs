namespace Common
{
    /// <summary>
    /// The simulator's version, the number of its ProgID "HYSYS.Application.&lt;number&gt;".
    /// </summary>
    public static class HYSYSVersionNumber
    {
        /// <summary>
        /// Get or set the version number
        /// </summary>
        public static string versionNumber = "V10.0";
    }
}
