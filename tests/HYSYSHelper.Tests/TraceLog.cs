using System;
using System.Diagnostics;
using System.IO;

namespace HYSYSHelper.Tests
{
    /// <summary>
    /// What the library writes to the trace log while an action runs.
    /// </summary>
    internal static class TraceLog
    {
        public static string Capture(Action action)
        {
            StringWriter writer = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(writer);
            Trace.Listeners.Add(listener);
            try
            {
                action();
            }
            finally
            {
                listener.Flush();
                Trace.Listeners.Remove(listener);
            }
            return writer.ToString();
        }
    }
}
