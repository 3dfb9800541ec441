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
                // The exception is thrown and caught here so that its StackTrace property is
                // filled in. It holds only frames from this method's try block, not the callers,
                // so callers should expect a short trace.
                throw new StackTraceRetrievalException();
            }
            catch (StackTraceRetrievalException ex)
            {
                stackTrace = ex.StackTrace;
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
