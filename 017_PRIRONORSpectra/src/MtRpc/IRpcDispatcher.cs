using System.Collections.Generic;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>Interface describes a central dispatcher for rpc communication</summary>
    public interface IRpcDispatcher
    {
        #region Properties

        /// <summary>
        /// List of proxy objects that have been registered at this dispatcher
        /// </summary>
        ICollection<IProxy> RegisteredProxies { get; }

        /// <summary>
        /// List of stub objects that have been registered at this dispatcher
        /// </summary>
        ICollection<IStub> RegisteredStubs { get; }

        /// <summary>
        /// The default timeout used for TwoWayRequests.
        /// </summary>
        int DefaultTimeout { get; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Registers a proxy at the dispatcher.
        /// </summary>
        /// <param name="proxy">Proxy object that shall be registered</param>
        void RegisterProxy(IProxy proxy);

        /// <summary>
        /// Registers a stub at the dispatcher.
        /// </summary>
        /// <param name="stub">Stub object that shall be registered</param>
        /// <param name="serverImplementation">Server implementation the stub is bound to</param>
        void RegisterStub<TTarget>(IStub<TTarget> stub, TTarget serverImplementation) where TTarget : class, IServer;

        /// <summary>
        /// Unegisters a proxy at the dispatcher.
        /// </summary>
        /// <param name="proxy">Proxy object that shall be unregistered</param>
        void UnregisterProxy(IProxy proxy);

        /// <summary>
        /// Unegisters a stub at the dispatcher.
        /// </summary>
        /// <param name="stub">Stub object that shall be unregistered</param>
        void UnregisterStub(IStub stub);

        /// <summary>
        /// Sends an Rpc message over the default link.
        /// </summary>
        /// <param name="message">Message that shall be sent.</param>
        void Send(IRpcMessage message);

        /// <summary>
        /// Assigns a channel to the rpc dispatcher, which is then used to pass upcoming messages to it
        /// </summary>
        /// <remarks>This mostly relates to server implementations, since client's won't have to be able to receive different connections. To reconnect a client, register the node on serverside, and let the client attempt to connect.</remarks>
        /// <param name="rpcChannel">Channel that shall be used for communication</param>
        void AssignChannel(IRpcChannel rpcChannel);

        #endregion Public Methods
    }
}
