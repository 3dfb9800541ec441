using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.XamlBridge.Bridge
{
    /// <summary>
    /// Defines the log levels available.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum LogLevel
    {
        /// <summary>
        /// No logging.
        /// </summary>
        None = 0,

        /// <summary>
        /// Fatal error.
        /// </summary>
        Fatal = 1,

        /// <summary>
        /// Non-fatal error.
        /// </summary>
        Error = 2,

        /// <summary>
        /// Warning.
        /// </summary>
        Warn = 4,

        /// <summary>
        /// Information.
        /// </summary>
        Info = 8,

        /// <summary>
        /// Debug message.
        /// </summary>
        Debug = 16,
    }
}
