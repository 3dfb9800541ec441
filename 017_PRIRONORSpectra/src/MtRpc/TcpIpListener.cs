/*
 * Accepts TCP connections for RPC and, when given a discovery endpoint, also runs a discovery
 * server that announces the host id and port. StartListening binds a socket and starts an accept
 * loop. Each callback re-arms BeginAccept, wraps the accepted socket in a TcpIpRpcPort and raises
 * ConnectionEstablished. _socketLock guards the socket and discovery server, which the caller's
 * thread and the accept callbacks share; a null _socket means not listening. StopListening closes
 * both, and Dispose calls it.
 */
namespace PRIRONOR.Spectra.MtRpc
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using BaseFramework.Exceptions;
    using Discovery;
    using log4net;

    public sealed class TcpIpListener : IRpcListener, IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(TcpIpListener));

        private readonly IPAddress _listeningAddress;

        private readonly int _port;

        private readonly int _maxBacklog;

        private readonly object _socketLock = new object();

        private readonly IPEndPoint _discoveryEndpoint;

        private Socket _socket;

        private RpcDiscoveryServer _discoveryServer;

        /// <summary>
        /// The backlog defaults to 5, and with no discovery endpoint no discovery server is
        /// started.
        /// </summary>
        public TcpIpListener(IPAddress listeningAddress, int serverPort)
            : this(listeningAddress, serverPort, 5, null)
        {
        }

        /// <summary>
        /// The discovery server is bound to the same address as the listener, on its own port.
        /// </summary>
        public TcpIpListener(IPAddress listeningAddress, int serverPort, int discoveryPort)
            : this(listeningAddress, serverPort, 5, new IPEndPoint(listeningAddress, discoveryPort))
        {
        }

        public TcpIpListener(IPAddress listeningAddress, int port, IPEndPoint discoveryEndpoint)
            : this(listeningAddress, port, 5, discoveryEndpoint)
        {
        }

        public TcpIpListener(IPAddress listeningAddress, int port, int maxBacklog, IPEndPoint discoveryEndpoint)
        {
            if (listeningAddress == null)
            {
                throw new ArgumentNullException("listeningAddress");
            }

            _listeningAddress = listeningAddress;
            _port = port;
            _maxBacklog = maxBacklog;
            _discoveryEndpoint = discoveryEndpoint;
        }

        /// <exception cref="InvalidOperationException">the listener is already listening</exception>
        /// <exception cref="SpectraCommunicationException">On any errors.</exception>
        public void StartListening(string hostId)
        {
            if (IsListening)
            {
                throw new InvalidOperationException("the listener is already listening");
            }

            // This stays empty if the failure happens before the socket is bound, so the log line
            // and exception message then show an empty address.
            var endpointAddress = string.Empty;

            try
            {
                IPEndPoint hostEndpoint;

                lock (_socketLock)
                {
                    hostEndpoint = new IPEndPoint(_listeningAddress, _port);

                    _socket = TcpIpRpcPort.CreateSocket(_listeningAddress.AddressFamily);

                    _socket.Bind(hostEndpoint);
                    _socket.Listen(_maxBacklog);
                    // The socket itself is the async state, so a callback can tell whether it
                    // belongs to the current socket or to one replaced by a later StartListening.
                    _socket.BeginAccept(HandleSocketAccepted, _socket);
                    endpointAddress = _socket.LocalEndPoint.ToString();

                    if (_discoveryEndpoint != null)
                    {
                        // The discovery server is created only after the socket is listening and
                        // inside the same lock, so StopListening tears down both together.
                        _discoveryServer = new RpcDiscoveryServer(hostId, checked((ushort)_port), _discoveryEndpoint);
                    }
                }

                Logger.DebugFormat("start listening on {0}", endpointAddress);
            }
            catch (Exception e)
            {
                Logger.ErrorFormat("exception {0} occured when trying to listen on {1}", e, endpointAddress);
                // Undoes any partial setup, for example a socket that bound but failed to listen,
                // so IsListening reports false again and a retry is possible.
                StopListening();
                throw new SpectraCommunicationException(string.Format("error trying to listen on {0}", endpointAddress), e);
            }
        }

        private void HandleSocketAccepted(IAsyncResult ar)
        {
            try
            {
                Socket listen;
                lock (_socketLock)
                {
                    // A null socket means StopListening ran before this callback, so no new accept
                    // is started and the loop ends.
                    if (_socket == null)
                    {
                        return;
                    }

                    //If reconneted this method can be called after the old socket is closed.

                    var oldSocket = ar.AsyncState as Socket;
                    if (oldSocket != _socket)
                    {
                        Logger.Debug("HandleSocketAccepted(): Called from old socket");
                        return;
                    }

                    try
                    {
                        listen = _socket.EndAccept(ar);
                    }
                    catch (SocketException e)
                    {
                        Logger.Error("Error during EndAccept", e);
                        // A failed accept is only logged, and the loop is still re-armed below, so
                        // one bad connection does not stop listening.
                        listen = null;
                    }

                    // Re-arming happens inside the lock and before the connection is handled, so
                    // the next client can be accepted while event handlers run outside the lock.
                    _socket.BeginAccept(HandleSocketAccepted, _socket);
                }

                if (listen == null)
                {
                    return;
                }

                Logger.Debug("HandleSocketAccepted(): New connection accepted.");
                var port = new TcpIpRpcPort(listen);

                var conn = ConnectionEstablished;
                if (conn != null)
                {
                    conn(this, new ConnectionEstablishedEventArgs(port));
                    // The port is opened only after the handlers ran, so subscribers can attach to
                    // it first. With no subscriber the new port is never opened here.
                    port.Open();
                }
            }
            catch (ObjectDisposedException)
            {
                // A socket closed by StopListening during an accept ends up here and counts as a
                // normal shutdown, logged at debug level.
                Logger.Debug("HandleSocketAccepted(): Object disposed exception");
            }
            catch (Exception ex)
            {
                Logger.Error("Error during EndAccept", ex);
                // The exception is logged only; nothing on the callback's thread-pool thread can
                // handle it.
            }
        }

        public void StopListening()
        {
            lock (_socketLock)
            {
                if (_socket != null)
                {
                    Logger.DebugFormat("stop listening on {0}", _listeningAddress);
                    if (_socket != null)
                    {
                        _socket.Close();
                        _socket = null;
                        Logger.Debug("socket closed");
                    }
                }

                // The discovery server is disposed even when the socket is already null, so a
                // failed start that created it is still cleaned up.
                if (_discoveryServer != null)
                {
                    _discoveryServer.Dispose();
                    _discoveryServer = null;
                }
            }
        }

        public event EventHandler<ConnectionEstablishedEventArgs> ConnectionEstablished;

        public bool IsListening
        {
            get
            {
                bool result;

                lock (_socketLock)
                {
                    // Only the socket decides the listening state; the discovery server does not
                    // count.
                    result = _socket != null;
                }

                return result;
            }
        }

        public void Dispose()
        {
            // Both resources are null-checked, so calling Dispose more than once does nothing
            // after the first call.
            StopListening();
        }
    }
}
