using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using PRIRONOR.DaVinci.Base.Communication;
using PRIRONOR.Spectra.MtSics.Core;
using Xunit;

namespace PRIRONOR.DaVinci.Base.Tests
{
    public class SicsSocketPortTests : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly Socket _remote;
        private readonly IWritableSocketSicsPort _port;

        public SicsSocketPortTests()
        {
            _listener.Start();
            var client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            client.Connect(IPAddress.Loopback, ((IPEndPoint)_listener.LocalEndpoint).Port);
            _remote = _listener.AcceptSocket();
            _port = new SicsPortFactory().CreateWritableSocketSicsPort(new SystemSocket(client), false);
        }

        public void Dispose()
        {
            _port.Dispose();
            _remote.Close();
            _listener.Stop();
        }

        private string ReceiveFromPort(int length)
        {
            var buffer = new byte[length];
            var received = 0;
            _remote.ReceiveTimeout = 5000;
            while (received < length)
            {
                received += _remote.Receive(buffer, received, length - received, SocketFlags.None);
            }

            return Encoding.ASCII.GetString(buffer);
        }

        [Fact]
        public void CommandsAndRawDataTravelBothWays()
        {
            var received = new ManualResetEvent(false);
            SicsCommand command = null;
            _port.CommandReceived += c => { command = c; received.Set(); };
            _port.Start();

            _remote.Send(Encoding.ASCII.GetBytes("SI\r\n"));
            Assert.True(received.WaitOne(5000));
            Assert.Equal("SI", command.CommandName);

            _port.SendCommand("S", "S 12.5 g");
            Assert.Equal("S S 12.5 g\r\n", ReceiveFromPort(12));

            _port.Write(Encoding.ASCII.GetBytes("xraw"), 1, 3);
            Assert.Equal("raw", ReceiveFromPort(3));
        }

        [Fact]
        public void ClosedRemoteEndMakesSocketUnavailable()
        {
            var unavailable = new ManualResetEvent(false);
            _port.SocketUnavailable += (s, e) => unavailable.Set();
            _port.Start();

            _remote.Shutdown(SocketShutdown.Both);
            _remote.Close();

            Assert.True(unavailable.WaitOne(5000));
        }
    }
}
