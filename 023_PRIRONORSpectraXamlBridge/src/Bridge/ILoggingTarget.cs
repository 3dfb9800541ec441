using System;

namespace PRIRONOR.Spectra.XamlBridge.Bridge
{
    /// <summary>
    /// Log target used to transport log events between (potentially) separated
    /// Xamlbridge backend and frontend. The target that is registered at the
    /// backend receives log events, which are transported to the frontend through 
    /// the bridge and processed with the registered targets from the frontend.
    /// </summary>
    internal interface ILoggingTarget : IDisposable
    {
        /// <summary>
        /// Register the target as the logfile factory.
        /// </summary>
        void Register();

        /// <summary>
        /// Clears out the LoggingTarget from the factory
        /// </summary>
        void Unregister();

        /// <summary>
        /// Log the specified message with a log level.
        /// </summary>
        /// <param name="logLevel">Log level value describing the severity of the event.</param>
        /// <param name="logMessage">Message to log.</param>
        void Log(LogLevel logLevel, string logMessage);
    }
}
