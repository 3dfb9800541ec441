using System.Net;
using System.Net.Sockets;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using Xunit;

namespace PRIRONOR.Spectra.MtRpc.Tests
{
    /// <summary>
    /// 017's TcpIpListener: a start that fails leaves the listener stopped, so it can start again.
    /// </summary>
    public sealed class TcpIpListenerTests
    {
        [Fact]
        public void AfterAStartOnAPortInUseTheListenerStartsOnceThePortIsFree()
        {
            var other = new TcpListener(IPAddress.Loopback, 0);
            other.Start();
            int port = ((IPEndPoint)other.LocalEndpoint).Port;
            using (var listener = new TcpIpListener(IPAddress.Loopback, port))
            {
                Assert.Throws<SpectraCommunicationException>(() => listener.StartListening("test-host"));
                Assert.False(listener.IsListening);

                other.Stop();
                listener.StartListening("test-host");
                Assert.True(listener.IsListening);
            }
        }
    }
}
