/*
 * Turns an existing SICS port into a server-side RPC endpoint that announces its own connection.
 * StartListening and StopListening only flip a lock-guarded flag. The first RPC command that
 * arrives while listening and while the port is Closed raises ConnectionEstablished with the port
 * wrapped in a DisposableRpcPortAdapter and marks the port Open. SendFrame reports transport
 * failures as PortNotAvailableAnymoreException.
 */
namespace PRIRONOR.Spectra.MtRpc
{
    using System;
    using log4net;
    using MtSics.Core;

    public class ServerSideSicsRpcPort : SicsRpcPort, IRpcListener
    {
        private bool _isListening;

        private readonly object _lock = new object();

        public ServerSideSicsRpcPort(ISicsPort sicsPort)
            : base(sicsPort)
        {
        }

        protected override void HandleRpcCommandReceived(string commandArguments)
        {
            // Only a command that arrives while the port is Closed and listening can produce a
            // connection. Once State is Open, later commands go straight to the base handler.
            if (_isListening && State == RpcPortState.Closed)
            {
                var conn = ConnectionEstablished;
                if (conn != null)
                {
                    // State becomes Open only when a subscriber exists. With no handler the port
                    // stays Closed, so the next command tries again.
                    conn(this, new ConnectionEstablishedEventArgs(new DisposableRpcPortAdapter(this)));
                    State = RpcPortState.Open;
                }
            }
            // The command that triggered the connection is also passed on here, so its content is
            // still handled.
            base.HandleRpcCommandReceived(commandArguments);
        }

        /// <exception cref="PortNotAvailableAnymoreException">The RPC port is no longer available (possibly because the other side closed it down)</exception>
        public override void SendFrame(byte[] frame, int length)
        {
            try
            {
                base.SendFrame(frame, length);
            }
            catch (InvalidOperationException e)
            {
                throw new PortNotAvailableAnymoreException("Port is arlready closed.", e);
            }
            catch (TimeoutException e)
            {
                throw new PortNotAvailableAnymoreException("Port is arlready closed.", e);
            }
            catch (System.IO.IOException e)
            {
                throw new PortNotAvailableAnymoreException("Port is arlready closed.", e);
            }
        }

        /// <summary>
        /// hostId is ignored; listening only sets the flag that HandleRpcCommandReceived checks.
        /// </summary>
        public void StartListening(string hostId)
        {
            lock (_lock)
            {
                _isListening = true;
            }
        }

        public void StopListening()
        {
            lock (_lock)
            {
                _isListening = false;
            }
        }

        public bool IsListening
        {
            get
            {
                bool result;
                lock (_lock)
                {
                    result = _isListening;
                }
                return result;
            }
        }

        public event EventHandler<ConnectionEstablishedEventArgs> ConnectionEstablished;
    }
}
