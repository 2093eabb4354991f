// Stand-in for the maker's RSG.Base library (no registry serves it): the log.
using System;
using System.Diagnostics;

namespace RSG.Base.Logging
{
    /// <summary>
    /// Log of the program's messages.
    /// </summary>
    public interface ILog
    {
        /// <summary>
        /// Logs an error built from a format string.
        /// </summary>
        void Error(string format, params object[] args);
    }

    /// <summary>
    /// Log writing to Trace.
    /// </summary>
    public class TraceLog : ILog
    {
        public void Error(string format, params object[] args)
        {
            Trace.TraceError(format, args);
        }
    }
}
