// Stand-in for the outside At2Tools library: written from the program's calls.
using System.Diagnostics;

namespace At2Tools.Shepherd.Logging
{
    /// <summary>
    /// Writes to the trace output.
    /// </summary>
    public static class Log
    {
        public static void Exception(System.Exception ex)
        {
            Trace.TraceError(ex.ToString());
        }
    }
}
