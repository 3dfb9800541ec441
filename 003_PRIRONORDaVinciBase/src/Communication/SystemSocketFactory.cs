using System.Net.Sockets;
using PRIRONOR.Spectra.Communication;

namespace PRIRONOR.DaVinci.Base.Communication
{
    /// <summary>
    /// Factory class that creates a <see cref="SystemSocket"/>.
    /// </summary>
    public class SystemSocketFactory : ISocketFactory
    {
        #region ISocketFactory Members

        /// <summary>
        /// Returns a new instance of a <see cref="ISocket"/>.
        /// </summary>
        /// <param name="addressFamily">One of the <see cref="AddressFamily"/> values that specifies the addressing scheme that the <see cref="ISocket"/> class uses to resolve an address.</param>
        /// <param name="socketType">One of the <see cref="SocketType"/> values that specifies the type of connection that the <see cref="ISocket"/> class implements.</param>
        /// <param name="protocolType">One of the <see cref="ProtocolType"/> values that specifies the type of protocol that the <see cref="ISocket"/> class uses or supports for the connection.</param>        
        /// <returns>
        /// A new <see cref="ISocket"/> with the specified addressing-, socketType- and protocolType-scheme.
        /// </returns>
        public ISocket Create(AddressFamily addressFamily, SocketType socketType, ProtocolType protocolType)
        {
            // Each call wraps a fresh System.Net.Sockets.Socket; the caller owns and must dispose
            // it.
            return new SystemSocket(new Socket(addressFamily, socketType, protocolType));
        }

        /// <summary>
        /// Returns a new instance of a <see cref="IListenerSocket"/>.
        /// </summary>
        /// <param name="addressFamily">One of the <see cref="AddressFamily"/> values that specifies the addressing scheme that the <see cref="IListenerSocket"/> class uses to resolve an address.</param>
        /// <param name="socketType">One of the <see cref="SocketType"/> values that specifies the type of connection that the <see cref="IListenerSocket"/> class implements.</param>
        /// <param name="protocolType">One of the <see cref="ProtocolType"/> values that specifies the type of protocol that the <see cref="IListenerSocket"/> class uses or supports for the connection.</param>        
        /// <returns>
        /// A new <see cref="IListenerSocket"/> with the specified addressing-, socketType- and protocolType-scheme.
        /// </returns>
        public IListenerSocket CreateListener(AddressFamily addressFamily, SocketType socketType, ProtocolType protocolType)
        {
            // Returns a ListenerSocket so callers can ask whether the listener has been disposed.
            return new ListenerSocket(new Socket(addressFamily, socketType, protocolType));
        }

        #endregion
    }
}
