using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using PRIRONOR.Spectra.MtRpc.Discovery;
using Xunit;

namespace PRIRONOR.Spectra.MtRpc.Tests
{
    /// <summary>
    /// A discovery server on a UDP port of 127.0.0.1 announces its host id and rpc port to a
    /// discovery client. The client's channel is aimed at 127.0.0.1 instead of the broadcast
    /// address its default constructor uses.
    /// </summary>
    public class DiscoveryTests
    {
        private static IRpcChannel CreateLoopbackChannel(int discoveryPort)
        {
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            var channel = new UdpDiscoveryChannel(new IPEndPoint(IPAddress.Loopback, discoveryPort), socket);
            Receive(socket, channel);
            return channel;
        }

        private static void Receive(Socket socket, UdpDiscoveryChannel channel)
        {
            var buffer = new byte[1024];
            EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
            socket.BeginReceiveFrom(buffer, 0, buffer.Length, SocketFlags.None, ref remote,
                                    ar => { if (channel.ReadDatagram(ar)) Receive(socket, channel); }, buffer);
        }

        private static int FreeUdpPort()
        {
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            }
        }

        [Fact]
        public void DiscoveryFindsTheAnnouncedNode()
        {
            var discoveryPort = FreeUdpPort();
            using (new RpcDiscoveryServer("balance-7", 4711, new IPEndPoint(IPAddress.Loopback, discoveryPort)))
            using (var client = new UdpDiscoveryClient(w => CreateLoopbackChannel(discoveryPort), new SingleWorkerProvider(SynchronousWorker.Instance)))
            using (var manager = new RpcDiscoveryManager(new IDiscoveryClient[] { client }))
            {
                var found = manager.DiscoverRpcServers(TimeSpan.FromMilliseconds(500)).ToList();

                var response = Assert.Single(found);
                Assert.Equal("balance-7", response.HostId);
                Assert.Equal(new Uri("tcp://127.0.0.1:4711"), response.Address);
            }
        }
    }
}
