using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Base.Threading
{
    /// <summary>
    /// Provides access to a stack trace.
    /// </summary>
    /// <remarks>In order to avoid repeated definitions of the same exceptions, this functionality is provided by this class.</remarks>
    public static class StackTrace
    {
        /// <summary>
        /// Gets a stack trace of the calling instance.
        /// </summary>
        /// <returns>The stack trace.</returns>
        public static String Get()
        {
            String stackTrace;
            try
            {
                // The exception is thrown and caught here; the trace itself is taken from the
                // current call stack so that it includes the frames of the callers.
                throw new StackTraceRetrievalException();
            }
            catch (StackTraceRetrievalException ex)
            {
                stackTrace = new global::System.Diagnostics.StackTrace(true).ToString();
            }

            return stackTrace;
        }
    }
    
    /// <summary>
    /// This <see cref="Exception"/> is used internally for parsing the current <see cref="StackTrace"/>.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1064:ExceptionsShouldBePublic")]
    internal class StackTraceRetrievalException : Exception { }
}
