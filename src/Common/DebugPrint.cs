using System.Diagnostics;

namespace Common
{
    /// <summary>
    /// Writes the converters' messages to the trace listeners, one line each.
    /// </summary>
    public static class DebugPrint
    {
        /// <summary>
        /// Writes one message with its levels as one line.
        /// </summary>
        public static void OutputDebugString(DebugLevel level, WarningLevel warning, string text)
        {
            Trace.WriteLine(string.Format("{0} {1}: {2}", level, warning, text));
        }
    }
}
