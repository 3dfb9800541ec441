using System;
using PRIRONOR.DaVinci.LabXContracts;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    /// <summary>
    /// The LabX server connection (over TCP or USB) as the application starts, stops and watches it.
    /// </summary>
    public interface ILabXServerConnection : IDisposable
    {
        /// <summary>
        /// Gets the state of the connection to LabX.
        /// </summary>
        LabXConnectionState ConnectionState { get; }

        /// <summary>
        /// Occurs when <see cref="ConnectionState"/> has changed.
        /// </summary>
        event EventHandler<LabXConnectionStateChangedEventArgs> ConnectionStateChanged;

        /// <summary>
        /// Starts listening for LabX.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops the server and closes the connection.
        /// </summary>
        void Stop();

        /// <summary>
        /// Stops and restarts the server.
        /// </summary>
        void Reconnect();

        /// <summary>
        /// Leaves the LabX operation state and then carries out the given action.
        /// </summary>
        void Disconnect(DisconnectAction action);
    }
}
