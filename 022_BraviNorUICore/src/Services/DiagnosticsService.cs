using System;
using System.Diagnostics;

namespace BraviNor.UI.Core.Services
{
    /// <summary>
    /// Writes the app's diagnostic messages to the trace listeners, so whatever listener the host
    /// configures (a log file, the debugger) receives them.
    /// </summary>
    public static class DiagnosticsService
    {
        public static void LogMessage(string message)
        {
            Trace.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Trace.TraceError(exception?.ToString());
        }
    }
}
