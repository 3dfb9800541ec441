namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.MtRpc.Commands;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;

    /// <summary>Represents a <see cref="IRpcChannel"/> instance used for UDP discovery datagram exchange.</summary>
    internal sealed class UdpDiscoveryChannel : IRpcChannel
    {
        private readonly bool _ownsSocket;
        private readonly Socket _socket;
        private readonly IWorker _worker;
        private IPEndPoint _targetEndPoint;
        private volatile bool _socketClosed;

        /// <summary>Initializes a new instance of the UdpDiscoveryChannel class</summary>
        internal UdpDiscoveryChannel(IPEndPoint listeningEndPoint, int targetPort, IWorker worker)
            : this(new IPEndPoint(IPAddress.Broadcast, targetPort),
                   new Socket(listeningEndPoint.AddressFamily, SocketType.Dgram, ProtocolType.Udp))

        {
            _worker = worker;
            // Only a channel created here closes the socket; channels wrapping the listener's
            // socket leave it open.
            _ownsSocket = true;
            // Broadcast must be enabled before SendTo to IPAddress.Broadcast, or the send fails.
            _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
            // Binding before listening fixes the local port that replies come back to.
            _socket.Bind(listeningEndPoint);
            _worker.DoTask(StartListening);
        }

        /// <summary>Initializes a new instance of the UdpDiscoveryChannel class</summary>
        internal UdpDiscoveryChannel(IPEndPoint targetEndPoint, Socket socket)
        {
            _targetEndPoint = targetEndPoint;
            _socket = socket;
        }

        /// <summary>Closes the discovery port if the message originator.</summary>
        public void Dispose()
        {
            if (_ownsSocket)
            {
                _socketClosed = true;
                _socket.Close();
            }
        }

        /// <summary>Sends a datagram to the target endpoint.</summary>
        /// <param name="message">PRIRONOR-RPC message to issue over-the-air.</param>
        public void SendMessage(IRpcMessage message)
        {
            var rpcMessage = message as RpcMessage;
            if (rpcMessage != null)
            {
                rpcMessage.UpdateFrameBuffer();
                // Sends on one socket are serialized, as it may be shared between channels.
                lock (_socket)
                {
                    _socket.SendTo(rpcMessage.GetInternalBuffer(),
                                    0,
                                    rpcMessage.Length,
                                    SocketFlags.None,
                                    _targetEndPoint);
                }
            }
        }

        /// <summary>Gets the channel state.</summary>
        public RpcChannelState State
        {
            get
            {
                return RpcChannelState.Open;
            }
        }

        /// <summary>Gets or sets a boolean value indicating whether heartbeats are active on this channel.</summary>
        public bool HeartbeatActive { get; set; }

        /// <summary>Gets the port object on which this channel is opened.</summary>
        public IRpcPort Port
        {
            get
            {
                return null;
            }
        }

        /// <summary>Gets the inner channel object usually encapsulated by the present instance.</summary>
        public IRpcChannel InnerChannel
        {
            get
            {
                return null;
            }
        }

        /// <summary>Occurs when the state of the channel has changed.</summary>
        public event EventHandler<RpcChannelStateChangedEventArgs> StateChanged;

        /// <summary>Occurs when an RPC message has been received.</summary>
        public event MessageReceivedEventHandler MessageReceived;

        /// <summary>Asynchronously listens for incoming datagrams.</summary>
        private void StartListening()
        {
            // Datagrams longer than 1024 bytes are truncated or rejected by the socket and never
            // reach the dispatcher.
            var buffer = new byte[1024];
            EndPoint remoteEndPoint = _targetEndPoint;
            _socket.BeginReceiveFrom(buffer, 0, buffer.Length, SocketFlags.None, ref remoteEndPoint, HandleDatagram, buffer);
        }

        /// <summary>Receives an asynchronous notification that a datagram has been received.</summary>
        /// <param name="ar">asynchronous objeect indicator.</param>
        private void HandleDatagram(IAsyncResult ar)
        {
            _worker.DoTask(() =>
            {
                if (ReadDatagram(ar))
                {
                    // Each handled datagram starts the next receive; once ReadDatagram returns
                    // false, listening stops for good.
                    StartListening();
                }
            });
        }

        /// <summary>Receives a datagram.</summary>
        /// <param name="ar">asynchronous objeect indicator.</param>
        /// <returns>true, if listening should continue, false otherwise.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "reception failed for some reason... ")]
        public bool ReadDatagram(IAsyncResult ar)
        {
            // After Dispose the callback still fires with the closed socket; this check ends the
            // receive loop without touching it.
            if (_socketClosed)
            {
                return false;
            }

            try
            {
                EndPoint remoteEndPoint = _targetEndPoint;
                int received = _socket.EndReceiveFrom(ar, ref remoteEndPoint);
                var buffer = (byte[])ar.AsyncState;
                if (received > 0)
                {
                    var remoteIpEndPoint = (IPEndPoint)remoteEndPoint;
                    // A channel on a shared socket answers whoever sent the datagram, so its reply
                    // goes back to that sender.
                    if (!_ownsSocket)
                    {
                        _targetEndPoint = remoteIpEndPoint;
                    }

                    // The sender's address is recorded before dispatch so the reply object built
                    // from this message can carry it.
                    DiscoveryResponse.SetAddress(remoteIpEndPoint.Address.ToString());
                    var message = new RpcMessage(buffer.Take(received).ToArray());
                    // Datagrams with a bad CRC, and those arriving with no subscriber, are dropped
                    // silently.
                    if (message.CrcValid && MessageReceived != null)
                    {
                        MessageReceived(message);
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                return false;
            }
            catch (Exception)
            {
                return true;
            }

            return true;
        }
    }
}
