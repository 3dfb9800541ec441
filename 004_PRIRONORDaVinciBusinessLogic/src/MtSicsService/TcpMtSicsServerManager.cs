/*
 * Keeps one TCP listener per local IPv4 address on a fixed port, and one TcpMtSicsServer per
 * accepted connection. UpdateNetwork reconciles the listeners with the current address list. Each
 * listener accepts asynchronously and re-arms itself after every connection, handing the new
 * socket to the worker, which builds and starts the connection's server under _lock. A connection
 * whose socket becomes unavailable is removed and disposed on the worker, and closing a listener
 * also disposes the connections it accepted. Dispose sets _disposed, which stops pending
 * callbacks, and then closes every listener.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsService
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using log4net;
    using PRIRONOR.DaVinci.Base.Communication;
    using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer;
    using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.ContinuousMode;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>
    /// Listens for PRIRONOR-SICS connections on a TCP port and handles new connections by creating <see cref="TcpMtSicsServer"/> instances.
    /// </summary>
    internal class TcpMtSicsServerManager : IDisposable
    {
        private readonly MtSicsServerFactory _mtSicsServerFactory;
        private readonly ContinuousModeServerFactory _continuousModeServerFactory;
        private readonly ISocketFactory _socketFactory;
        private readonly ISicsPortFactory _sicsPortFactory;
        private readonly IInternet _internet;
        private readonly IWorker _worker;
        /// <summary>
        /// Operating mode given to the server of every accepted connection.
        /// </summary>
        private readonly MtSicsServerOperatingMode _initialMode;
        private readonly int _networkPort;

        /// <summary>
        /// Volatile because accept callbacks on other threads read it.
        /// </summary>
        private volatile bool _disposed;

        /// <summary>
        /// Guarded by _lock, since both worker tasks and ReleaseNetworkResources change it.
        /// </summary>
        private readonly List<TcpMtSicsServer> _tcpMtSicsServers = new List<TcpMtSicsServer>();
        /// <summary>
        /// Keyed by the address string as returned by IpV4Addresses. Only UpdateNetwork and
        /// ReleaseNetworkResources change it.
        /// </summary>
        private readonly Dictionary<string, ISocket> _tcpListeners = new Dictionary<string, ISocket>();

        private readonly object _lock = new object();
        private static readonly ILog Log = LogManager.GetLogger(typeof(TcpMtSicsServerManager));

        public TcpMtSicsServerManager(MtSicsServerFactory mtSicsServerFactory, ContinuousModeServerFactory continuousModeServerFactory, IInternet internet, ISocketFactory socketFactory, ISicsPortFactory sicsPortFactory, MtSicsServerOperatingMode initialMode, IWorker worker, int networkPort)
        {
            _mtSicsServerFactory = ParameterHelper.ThrowIfNull(mtSicsServerFactory, "mtSicsServerFactory");
            // Not checked for null: a null factory means connections get no continuous-mode
            // server.
            _continuousModeServerFactory = continuousModeServerFactory;
            _socketFactory = ParameterHelper.ThrowIfNull(socketFactory, "socketFactory");
            _sicsPortFactory = ParameterHelper.ThrowIfNull(sicsPortFactory, "sicsPortFactory");
            _internet = ParameterHelper.ThrowIfNull(internet, "internet");
            _initialMode = initialMode;
            // Not checked for null. Accept callbacks and unavailable events queue their work on
            // it.
            _worker = worker;
            _networkPort = networkPort;
        }

        /// <summary>
        /// Set by MtSicsService when the manager is created and again when its initial timer
        /// expires.
        /// </summary>
        public bool SendInitialI4
        {
            get;
            set;
        }

        /// <summary>
        /// Example: listeners exist on A and B, and the addresses are now B and C. A's listener and
        /// connections are released, B is kept, and C gets a new listener. A bind failure throws
        /// out of this method and leaves listeners added earlier in the loop in place.
        /// </summary>
        public void UpdateNetwork()
        {
            var ipAddresses = _internet.IpV4Addresses();

            // Release resources for removed IP addresses
            var removedIpAddresses = _tcpListeners.Keys.Where(k => !ipAddresses.Contains(k)).ToArray();
            foreach (var removedIpAddress in removedIpAddresses)
            {
                ReleaseNetworkResources(removedIpAddress);
            }

            // Add resources for added IP addresses
            var addedIpAddresses = ipAddresses.Where(ip => !ip.Equals("0.0.0.0") &&
                                                           !_tcpListeners.Keys.Contains(ip)).ToArray();

            foreach (var addedIpAddress in addedIpAddresses)
            {
                var listenerAddress = IPAddress.Parse(addedIpAddress);
                var localEndPoint = new IPEndPoint(listenerAddress, _networkPort);

                var tcpListener = _socketFactory.CreateListener(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // Binds to the specific address rather than all interfaces, so each address has
                // its own listener that can be closed alone.
                tcpListener.Bind(localEndPoint);

                // Requests a queue of two pending connections while an accepted one is being
                // handed over.
                const int BackLog = 2;
                tcpListener.Listen(BackLog);
                // The listener itself is the async state, so the callback knows which listener to
                // end and re-arm.
                tcpListener.BeginAccept(BeginAcceptCallback, tcpListener);
                _tcpListeners.Add(addedIpAddress, tcpListener);

                Log.InfoFormat("Started listening for PRIRONOR-SICS service connections on {0}", tcpListener.LocalEndPoint);
            }
        }

        /// <summary>
        /// Runs on an async callback thread. Accepted sockets are handed to the worker rather than
        /// set up here. Every failure is logged at debug level, and the listener is re-armed
        /// afterwards unless the manager is disposed. An ObjectDisposedException from a closed
        /// listener is logged and ends the loop.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void BeginAcceptCallback(IAsyncResult ar)
        {
            if (_disposed)
            {
                return;
            }

            var tcpListener = (ISocket)ar.AsyncState;

            try
            {
                var dataSocket = tcpListener.EndAccept(ar);
                // A null socket returns here, before the re-arm below.
                if (dataSocket == null)
                {
                    return;
                }

                _worker.DoTask(() => SetupNewMtSicsServer(tcpListener, dataSocket));
            }
            catch (ObjectDisposedException odex)
            {
                Log.Debug("Data socket has been closed before connection has been accepted.", odex);
            }
            catch (Exception ex)
            {
                Log.Debug("Data socket has been closed before connection has been accepted.", ex);
            }

            // Checked again because Dispose may have run while the connection was being accepted.
            if (_disposed)
            {
                return;
            }

            try
            {
                tcpListener.BeginAccept(BeginAcceptCallback, tcpListener);
            }
            catch (ObjectDisposedException odex)
            {
                Log.Debug("Listener socket has been closed, no longer accepting connections.", odex);
            }
            catch (Exception ex)
            {
                Log.Debug("Data socket has been closed before connection has been accepted.", ex);
            }
        }

        /// <summary>
        /// The lock keeps setup from interleaving with the release of a listener's connections.
        /// _disposed is checked again inside it because the task was queued earlier. The server is
        /// added to the list before Start, so the release paths can find it.
        /// </summary>
        private void SetupNewMtSicsServer(ISocket tcpListener, ISocket dataSocket)
        {
            try
            {
                lock (_lock)
                {
                    if (_disposed)
                    {
                        return;
                    }

                    // The listener's own endpoint names the server and supplies ListenerAddress,
                    // which ties the connection to its listener.
                    var listenerAddress = (IPEndPoint)tcpListener.LocalEndPoint;
                    var tcpMtSicsServer = new TcpMtSicsServer(listenerAddress, dataSocket, _mtSicsServerFactory, _continuousModeServerFactory, _sicsPortFactory, _initialMode);
                    tcpMtSicsServer.SocketUnavailable += TcpMtSicsServerOnSocketUnavailable;
                    _tcpMtSicsServers.Add(tcpMtSicsServer);
                    tcpMtSicsServer.Start();
                }
            }
            catch (SpectraCommunicationException ex)
            {
                Log.Debug("Data socket has been closed before connection has been accepted.", ex);
            }
        }

        private void TcpMtSicsServerOnSocketUnavailable(object sender, EventArgs eventArgs)
        {
            if (_disposed)
            {
                return;
            }

            // Removal is deferred to the worker. _disposed is checked both before queuing and when
            // the task runs, since Dispose may happen in between.
            _worker.DoTask(() =>
            {
                if (_disposed)
                {
                    return;
                }

                var tcpMtSicsServer = (TcpMtSicsServer)sender;
                lock (_lock)
                {
                    _tcpMtSicsServers.Remove(tcpMtSicsServer);
                    tcpMtSicsServer.Dispose();
                }
            });
        }

        private void ReleaseNetworkResources()
        {
            // Iterates a copy, because each call removes its key from the dictionary.
            foreach (var listenerAddress in _tcpListeners.Keys.ToArray())
            {
                ReleaseNetworkResources(listenerAddress);
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an address that has no listener, but both callers pass
        /// only existing keys.
        /// </summary>
        private void ReleaseNetworkResources(string listenerAddress)
        {
            var tcpListener = _tcpListeners[listenerAddress];
            // Read before Close so it can still be logged.
            var ipEndPoint = tcpListener.LocalEndPoint;
            tcpListener.Close();
            _tcpListeners.Remove(listenerAddress);
            Log.InfoFormat("Stopped listening for PRIRONOR-SICS service connections on {0}", ipEndPoint);

            lock (_lock)
            {
                foreach (var mtSicsServer in _tcpMtSicsServers.ToArray())
                {
                    // Matched by string: connections accepted on this address are disposed with
                    // its listener, and others stay.
                    if (mtSicsServer.ListenerAddress.Equals(listenerAddress))
                    {
                        _tcpMtSicsServers.Remove(mtSicsServer);
                        mtSicsServer.Dispose();
                    }
                }
            }
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Set before the release, so accept callbacks and queued setups stop instead of
                // adding new connections.
                _disposed = true;

                ReleaseNetworkResources();
            }
        }

        #endregion
    }
}
