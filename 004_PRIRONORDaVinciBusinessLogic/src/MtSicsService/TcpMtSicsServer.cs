/*
 * Serves one accepted TCP connection. It wraps the connected socket in a writable SICS port and
 * attaches that port to a new SICS server, and also to a continuous-mode server when a
 * continuous-mode factory is given. The constructor only creates the servers; Start builds the
 * port, wires it and starts it. When the port reports its socket unavailable, SocketUnavailable is
 * raised so the owner can remove and dispose the instance. Dispose tears down the servers, the
 * port and the socket.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsService
{
    using System;
    using System.IO;
    using System.Net;
    using log4net;
    using PRIRONOR.DaVinci.Base.Communication;
    using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer;
    using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.ContinuousMode;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;

    /// <summary>
    /// Handles PRIRONOR-SICS connection from TCP port and sets up the streams and protocol handling for the connection.
    /// </summary>
    internal class TcpMtSicsServer : IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(TcpMtSicsServer));

        private readonly ISicsPortFactory _sicsPortFactory;
        private readonly ISocket _socket;
        private readonly IMtSicsServer _mtSicsServer;
        private IContinuousModeServer _continuousModeServer;
        private IWritableSocketSicsPort _socketSicsPort;

        private volatile bool _disposed;

        private readonly string _listenerAddress;

        public event EventHandler SocketUnavailable;

        public TcpMtSicsServer(IPEndPoint localEndPoint, ISocket socket, MtSicsServerFactory mtSicsServerFactory, ContinuousModeServerFactory continuousModeServerFactory, ISicsPortFactory sicsPortFactory, MtSicsServerOperatingMode initialMode)
        {
            ParameterHelper.ThrowIfNull(localEndPoint, "localEndPoint");
            // Kept as a string for the manager, which disposes connections by matching this
            // against the address of a listener it closes.
            _listenerAddress = localEndPoint.Address.ToString();

            _sicsPortFactory = ParameterHelper.ThrowIfNull(sicsPortFactory, "sicsPortFactory");
            _socket = ParameterHelper.ThrowIfNull(socket, "tcpClient");

            // The server is named after the listener's address and port, not the remote end.
            var portName = localEndPoint.Address + ":" + localEndPoint.Port;
            _mtSicsServer = ParameterHelper.ThrowIfNull(mtSicsServerFactory, "mtSicsServerFactory")(portName, initialMode);

            if (continuousModeServerFactory != null)
            {
                // Created with true here, while the USB continuous-mode server in MtSicsService
                // gets false. With no factory, this connection has no continuous-mode server.
                _continuousModeServer = continuousModeServerFactory(true);
            }
        }

        public string ListenerAddress
        {
            get { return _listenerAddress; }
        }

        public void Start()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException("TcpMtSicsServer");
            }

            try
            {
                // The port is wired to both servers and its event is subscribed before Start, so
                // handlers are in place when it begins running.
                _socketSicsPort = _sicsPortFactory.CreateWritableSocketSicsPort(_socket, false);
                _socketSicsPort.SocketUnavailable += SocketSicsPortOnPortUnavailable;
                _mtSicsServer.ClientPort = _socketSicsPort;
                if (_continuousModeServer != null)
                {
                    _continuousModeServer.SetClientPort(_socketSicsPort);
                }
                _socketSicsPort.Start();

                Logger.InfoFormat("Started PRIRONOR-SICS server to {0} on {1}", _socket.RemoteEndPoint, _socket.LocalEndPoint);
            }
            catch (IOException ex)
            {
                // Wrapped so that the manager, which catches SpectraCommunicationException, logs
                // the failure instead of letting it escape the worker task.
                throw new SpectraCommunicationException("Exception starting the server", ex);
            }
        }

        private void SocketSicsPortOnPortUnavailable(object sender, EventArgs eventArgs)
        {
            // Copied to a local so a concurrent Dispose that clears the event cannot null it
            // between the check and the call.
            var socketUnavailable = SocketUnavailable;
            if (socketUnavailable != null)
            {
                socketUnavailable(this, new EventArgs());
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
            // The _disposed flag makes repeated calls do nothing.
            if (disposing && !_disposed)
            {
                _disposed = true;
                // Cleared first, so no unavailable notification reaches the owner during teardown.
                SocketUnavailable = null;
                _mtSicsServer.Dispose();

                if (_continuousModeServer != null)
                {
                    _continuousModeServer.Dispose();
                    _continuousModeServer = null;
                }

                if (_socketSicsPort != null)
                {
                    _socketSicsPort.Dispose();
                    _socketSicsPort = null;
                }

                try
                {
                    // Endpoints are read before Close so they can still be logged. If the socket
                    // was already disposed, the warning below is logged instead.
                    var localEndPoint = _socket.LocalEndPoint;
                    var remoteEndPoint = _socket.RemoteEndPoint;
                    _socket.Close();
                    Logger.InfoFormat("Stopped PRIRONOR-SICS server to {0} on {1}", remoteEndPoint, localEndPoint);
                }
                catch (ObjectDisposedException ex)
                {
                    Logger.Warn("Stopped PRIRONOR-SICS server but socket was already closed.", ex);
                }
            }
        }

        #endregion
    }
}
