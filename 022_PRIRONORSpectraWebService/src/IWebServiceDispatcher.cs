namespace PRIRONOR.Spectra.WebService {
    using System;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using Noemax.WCFX.Channels;

    /// <summary>
    /// Contract for the service that dispatches WebService requests.
    /// </summary>
    public interface IWebServiceDispatcher {
        /// <summary>
        /// Triggered (async) when an unhandled exception occurs in an asynchrous operation thread.
        /// </summary>
        event EventHandler<UnhandledExceptionEventArgs> OnUnhandledException;

        /// <summary>
        /// Starts the service. Clients can connect and receive services after this.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops the service. Existing clients will no longer be serviced, and new clients will not
        /// get connected. The service can be restarted with the <see cref="Start"/> method.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Stop")]
        void Stop();

        /// <summary>
        /// Returns <c>true</c> if the service is running.
        /// </summary>
        bool IsStarted { get; }

        /// <summary>
        /// Maximum time to wait for a reply from a service implementation.
        /// </summary>
        int ServerTimeout { set; get; }

        /// <summary>Whether the C# exception details should be included as SOAP/WS fault </summary>
        bool IncludeExceptionDetailInFaults { get; set; }

        /// <summary>
        /// Handles a new async SOAP request, i.e. pass it on to a WebService implementation instance.
        /// </summary>
        WebServiceRequest HandleRequest(WebServiceChannel channel, RequestContext requestContext);

        /// <summary>
        /// Adds a static shared service interface and its implementation. All requests for
        /// operations in this interface will delegate to the specified implementation.
        /// All operations are expected to be performed by the specified worker.
        /// Static interfaces are assigned ID = int.MinValue at runtime.
        /// </summary>
        void AddServiceInterface(Type serviceInterface, object implementation, ISyncWorker worker);

        /// <summary>
        /// Adds a service interface and its implementation. All requests for operations in this interface
        /// will delegate to the specified implementation using reflection. All operations are expected
        /// to be performed by the specified <paramref name="worker"/>.
        /// </summary>
        void AddServiceInterface(Type serviceInterface, object implementation, ISyncWorker worker, int handlerId);

        /// <summary>
        /// Adds a prototype for a FaultContract that is defined in the service contract.
        /// </summary>
        void AddKnownFaultContractType(Type faultContractType);
    }
}
