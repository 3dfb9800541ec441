/*
 * Binds a UDP socket to the given endpoint and keeps one receive pending at a time. Each datagram
 * is handed to the dispatcher on the discovery worker, through a new UdpDiscoveryChannel that
 * shares the socket. The constructor starts the first receive, and each completed receive starts
 * the next only while the socket is still open. Dispose and the receive handler lock on the
 * socket, so closing cannot interleave with reading.
 */
namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using System;
    using System.Net;
    using System.Net.Sockets;

    /// <summary>Represents an entity actively listening for incomign discovery over-the-air requests.</summary>
    internal sealed class UdpDiscoveryListener : IDisposable
    {
        private readonly Socket _socket;
        private readonly IWorker _discoveryWorker;
        private readonly IRpcDispatcher _dispatcher;
        private volatile bool _socketClosed;

        /// <summary>Initializes a new instance of the UdpDiscoveryListener class</summary>
        
        internal UdpDiscoveryListener(IPEndPoint listeningEndPoint, IWorker discoveryWorker, IRpcDispatcher dispatcher)
        {
            _discoveryWorker = discoveryWorker;
            _dispatcher = dispatcher;
            _socket = new Socket(listeningEndPoint.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            // ReuseAddress lets this socket bind an endpoint that another socket already uses.
            _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _socket.Bind(listeningEndPoint);
            _discoveryWorker.DoTask(ListenForDatagram);
        }

        /// <summary>Releases udnerlying resources.</summary>
        public void Dispose()
        {
            lock (_socket)
            {
                _socketClosed = true;
                _socket.Close();
            }
        }

        /// <summary>Issues an asynchronous request to listen to any incoming datagram.</summary>
        private void ListenForDatagram()
        {
            var datagram = new byte[1024];
            // Any address with port zero accepts a datagram from any sender.
            EndPoint endpoint = new IPEndPoint(IPAddress.Any, 0);
            _socket.BeginReceiveFrom(datagram, 0, datagram.Length,
                                     SocketFlags.None, ref endpoint,
                                     HandleDatagramReceived,
                                     datagram);
        }

        /// <summary>Handles reception of an incoming datagram.</summary>
        /// <param name="ar">asynchronous reception status.</param>
        private void HandleDatagramReceived(IAsyncResult ar)
        {
            _discoveryWorker.DoTask(() =>
                {
                    // This channel does not own the socket, so disposing it leaves the socket
                    // open. Its ReadDatagram sets the channel's target to the datagram's sender,
                    // so replies go back to the requester.
                    var channel = new UdpDiscoveryChannel(new IPEndPoint(IPAddress.Any, 0), _socket);
                    _dispatcher.AssignChannel(channel);
                    lock (_socket)
                    {
                        // The check runs under the same lock as Dispose, so once the socket is
                        // closed the loop stops without starting a new receive.
                        if (!_socketClosed  && channel.ReadDatagram(ar))
                        {
                            ListenForDatagram();
                        }
                    }
                });
        }
    }
}
