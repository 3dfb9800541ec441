/*
 * Builds a text for log messages that names the remote side of a port: "no port" for null, the
 * remote endpoint URI for TCP/IP ports that have one, otherwise "unknown".
 */
using System;

namespace PRIRONOR.Spectra.MtRpc.Port
{
    internal static class IRpcPortExtensions
    {
        internal static string RemoteUri(this IRpcPort port)
        {
            if (port == null)
            {
                return "no port";
            }
            Uri remoteEndpoint = null;
            var tcpIpPort = port as TcpIpRpcPort;
            if (tcpIpPort != null)
            {
                remoteEndpoint = tcpIpPort.RemoteEndpoint;
            }
            return remoteEndpoint == null ? "unknown" : remoteEndpoint.ToString();
        }
    }
}
