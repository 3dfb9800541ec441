using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// Helpers for rpc addresses of the form tcp://host:port.
    /// </summary>
    public static class RpcUri
    {
        /// <summary>
        /// Resolves host and port of the address to an endpoint; a host name is resolved to its
        /// first IPv4 address.
        /// </summary>
        public static IPEndPoint CreateIpEndpoint(Uri address)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            IPAddress ipAddress;
            if (!IPAddress.TryParse(address.Host, out ipAddress))
            {
                ipAddress = Dns.GetHostAddresses(address.Host).First(a => a.AddressFamily == AddressFamily.InterNetwork);
            }
            return new IPEndPoint(ipAddress, address.Port);
        }
    }
}
