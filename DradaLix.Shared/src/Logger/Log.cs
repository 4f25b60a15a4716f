using System;
using System.Diagnostics;

namespace DradaLix.Shared.Logger
{
    /// <summary>
    /// Writes the faults that are handled without reaching a caller to the trace listeners.
    /// </summary>
    public static class Log
    {
        public static void Error(string text, Exception exception)
        {
            Trace.TraceError("{0}: {1}", text, exception);
        }
    }
}
