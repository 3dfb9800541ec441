using System;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// This interface describes a client which manages a rpc connection to a server
    /// </summary>
    public interface IRpcClient
    {
        #region Events

        /// <summary>
        /// Event which is fired when the connection state changes
        /// </summary>
        event EventHandler<ContextConnectionStateChangedEventArgs> ConnectionStateChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Describes the connection state between server and client
        /// </summary>
        RpcContextConnectionState ConnectionState { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Initializes the connection to a server
        /// </summary>
        void Connect();

        /// <summary>
        /// Initializes the connection to a server
        /// </summary>
        void Connect(TimeSpan connectionTimeout);

        /// <summary>
        /// Removes the connection to a server
        /// </summary>
        void Disconnect();

        #endregion Methods
    }
}
