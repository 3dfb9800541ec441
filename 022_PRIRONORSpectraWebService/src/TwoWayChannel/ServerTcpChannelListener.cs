/*
 * Listens for TCP connections on the host and port of the binding's URI and turns each accepted
 * socket into a reply channel. OnOpen creates, binds and starts the socket, the asynchronous
 * accept pair wraps each new connection in a TcpWsPort inside a TwoWayReplyChannel, and OnClose or
 * Dispose closes the socket, which ends any accept still pending.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Diagnostics.CodeAnalysis;
using Noemax.WCFX.Channels;


namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    public class ServerTcpChannelListener : TwoWayChannelListener, IDisposable
    {
        private Socket _listenerSocket;

        #region Construction & destruction
        [SuppressMessage("Microsoft.Usage", "CA2234:PassSystemUriObjectsInsteadOfStrings")]
        public ServerTcpChannelListener(BindingContext context) : base(context)
        {
        }
        #endregion

        protected override void OnOpen(TimeSpan timeout)
        {
            // The URI host must be a literal IPv4 address, because Parse rejects host names and
            // the socket below is created for IPv4 only.
            IPAddress address = IPAddress.Parse(Uri.Host);
            IPEndPoint localEP = new IPEndPoint(address, Uri.Port);
            _listenerSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            _listenerSocket.Bind(localEP);
            // The queue of connections waiting to be accepted is limited to 2.
            _listenerSocket.Listen(2);
        }

        protected override void OnClose(TimeSpan timeout)
        {
            _listenerSocket.Close();
        }

        protected override IAsyncResult OnBeginAcceptChannel(TimeSpan timeout, AsyncCallback callback, object state)
        {
            return _listenerSocket.BeginAccept(callback, state);
        }

        protected override Noemax.WCFX.Channels.IReplyChannel OnEndAcceptChannel(IAsyncResult result)
        {
            try
            {
                Socket acceptedSocket = _listenerSocket.EndAccept(result);
                // Each connection gets its own port and channel, built with the listener's encoder
                // factory and URI.
                return new TwoWayReplyChannel(new TcpWsPort(acceptedSocket, EncoderFactory.Encoder), new EndpointAddress(Uri), this);
            }
            catch (ObjectDisposedException)
            {
                // Listener is shutting down
            }
            // Null tells the caller that no channel was accepted because the socket had already
            // been closed.
            return null;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _listenerSocket.Close();
                }
                _disposed = true;
            }
        }
        #endregion

        private bool _disposed;
    }
}
