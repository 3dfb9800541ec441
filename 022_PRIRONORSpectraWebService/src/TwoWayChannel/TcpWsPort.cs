using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.ServiceModel.Channels;

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    /// <summary>
    /// Instrument port over a TCP connection: either a socket accepted by the server listener, or
    /// (client side, from Get) a connection to the given URI made on Open.
    /// </summary>
    public class TcpWsPort : StreamedWsPort
    {
        private static readonly Dictionary<Uri, TcpWsPort> ClientPorts = new Dictionary<Uri, TcpWsPort>();

        private readonly Uri _remoteUri;
        private readonly byte[] _receiveBuffer = new byte[MaxBufferSize];
        private Socket _socket;

        public TcpWsPort(Socket socket, MessageEncoder messageEncoder) : base(messageEncoder)
        {
            _socket = socket;
        }

        private TcpWsPort(Uri remoteUri, MessageEncoder messageEncoder) : base(messageEncoder)
        {
            _remoteUri = remoteUri;
        }

        /// <summary>
        /// The client port to the server at <paramref name="uri"/>; channels to the same URI share it.
        /// </summary>
        public static TcpWsPort Get(Uri uri)
        {
            lock (ClientPorts)
            {
                TcpWsPort port;
                if (!ClientPorts.TryGetValue(uri, out port))
                {
                    var encoderFactory = new TwoWayMessageEncodingBindingElement().CreateMessageEncoderFactory();
                    port = new TcpWsPort(uri, encoderFactory.Encoder);
                    ClientPorts.Add(uri, port);
                }
                return port;
            }
        }

        protected override void OnOpen()
        {
            if (_remoteUri != null)
            {
                _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                _socket.Connect(_remoteUri.Host, _remoteUri.Port);
            }
            BeginReceive();
        }

        protected override void OnClose()
        {
            _socket.Close();
        }

        protected override void OnSendMessage(ArraySegment<byte> messageBuffer)
        {
            _socket.Send(messageBuffer.Array, messageBuffer.Offset, messageBuffer.Count, SocketFlags.None);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
        }

        private void BeginReceive()
        {
            _socket.BeginReceive(_receiveBuffer, 0, _receiveBuffer.Length, SocketFlags.None, OnReceived, _socket);
        }

        private void OnReceived(IAsyncResult result)
        {
            int count;
            try
            {
                count = ((Socket)result.AsyncState).EndReceive(result);
            }
            catch (ObjectDisposedException)
            {
                count = 0;
            }
            catch (SocketException)
            {
                count = 0;
            }

            // The peer closed the connection, or the port was closed here.
            if (count == 0)
            {
                Close();
                return;
            }

            ReceiveData(_receiveBuffer, count);
            if (IsOpen)
            {
                BeginReceive();
            }
        }
    }
}
