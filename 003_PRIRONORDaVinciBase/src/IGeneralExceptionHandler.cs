namespace PRIRONOR.DaVinci.Base
{
    using System;
    using PRIRONOR.Spectra.WebService;

    /// <summary>
    /// Provides basic exception handling functionality for Worker and WinForm (GUI) threads.
    /// </summary>
    public interface IGeneralExceptionHandler : IDisposable
    {
        /// <summary>
        /// Determines whether thread can shut down on the given exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <returns>True in case of similar system exceptions; otherwise false.</returns>
        bool IsFatalException(Exception exception);

        /// <summary>
        /// Registers the GUI thread events.
        /// </summary>
        void RegisterGuiEvents();

        /// <summary>
        /// Registers to the worker exceptions.
        /// </summary>
        void RegisterWorkerEvents();

        /// <summary>
        /// Registers to the web service dispatcher.
        /// </summary>
        /// <param name="webServiceDispatcher">The web service dispatcher.</param>
        void RegisterWebServiceEvents(IWebServiceDispatcher webServiceDispatcher);

        /// <summary>
        /// Register Sics Server exceptions.
        /// </summary>
        /// <param name="sicsServer">The SiCS server.</param>
        void RegisterSicsServerEvents(PRIRONOR.Spectra.PellaLix.Server.ISicsServer sicsServer);

        /// <summary>
        /// Unregister Sics Server exceptions.
        /// </summary>
        /// <param name="sicsServer">The SiCS server.</param>
        void UnregisterSicsServerEvents(PRIRONOR.Spectra.PellaLix.Server.ISicsServer sicsServer);
    }
}
