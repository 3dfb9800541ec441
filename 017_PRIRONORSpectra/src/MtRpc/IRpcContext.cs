using System;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// Describes a logical context between an rpc server and an rpc client
    /// </summary>
    public interface IRpcContext
    {
        #region Events

        /// <summary>
        /// Event notifying about changes of the connection state
        /// </summary>
        /// <remarks>
        /// Important: If the channel of this context is part of node regristration (self or peer initiated), the event might fire reconnecting the first time, since this context was created but no channel was yet assigned. In this case, the event is misleading. To disambiguate, the SourceNodeId property must be inspected for null.
        /// </remarks>
        event EventHandler<ContextConnectionStateChangedEventArgs> ConnectionStateChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Node ID of the client that corresponds to this context
        /// </summary>
        byte NodeId { get; }

        /// <summary>
        /// A value describing the connection state between server and client
        /// </summary>
        RpcContextConnectionState ConnectionState { get; }

        /// <summary>
        /// The channel used within this context
        /// </summary>
        IRpcChannel Channel { get; }

        #endregion Properties

        #region Methods

        /// <summary>Access a proxy object of the given type that belongs to this context</summary>
        /// <exception cref="InvalidOperationException">In case a proxy of the given type is not registered to the dispatcher and cannot be created</exception>
        /// <typeparam name="TProxy">Requested proxy type (interface) to create a proxy object for</typeparam>
        TProxy GetProxy<TProxy>() where TProxy : class, IProxy;

        #endregion Methods
    }
}
