/*
 * Creates plain or listening sockets from an address family, socket type and protocol, as used by
 * System.Net.Sockets.
 */
using System.Net.Sockets;

namespace PRIRONOR.DaVinci.Base.Communication
{
   public interface ISocketFactory
   {
      ISocket Create(AddressFamily addressFamily,SocketType socketType,ProtocolType protocolType);

      IListenerSocket CreateListener(AddressFamily addressFamily,SocketType socketType,ProtocolType protocolType);
   }
}
