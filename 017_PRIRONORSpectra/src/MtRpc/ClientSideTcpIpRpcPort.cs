using System;
using System.Net;
using System.Net.Sockets;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// Implements a <see cref="TcpIpRpcPort"/> for usage in an RPC client context.
    /// </summary>
    public sealed class ClientSideTcpIpRpcPort : TcpIpRpcPort, IReconnectableRpcPort
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientSideTcpIpRpcPort"/> class.
        /// </summary>
        /// <param name="endpoint">The endpoint.</param>
        public ClientSideTcpIpRpcPort(IPEndPoint endpoint)
            : base(null)
        {
            _endpoint = endpoint;
        }

        private readonly IPEndPoint _endpoint;

        /// <summary>
        /// Opens this instance and creates the socket to communicate with the server.
        /// </summary>
        /// <exception cref="ObjectDisposedException">if instance is disposed</exception>
        /// <exception cref="InvalidOperationException">if port is not closed when 'Open' was called</exception>
        public override void Open()
        {
            Socket socket = CreateSocket(_endpoint.AddressFamily);
            socket.Connect(_endpoint);
            SetSocket(socket);
            base.Open();
        }
    }
}
