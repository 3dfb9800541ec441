using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.PellaLix.Server;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// 004's SICS command actions in the customer command set, switched onto 018's server as MtSicsServer does,
    /// answering a client on a loopback TCP connection; the weight comes from the simulated balance.
    /// </summary>
    public sealed class SicsServerTests : IDisposable
    {
        private readonly SimulatedBalance _balance = new SimulatedBalance();
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly TcpClient _client = new TcpClient();
        private readonly StreamReader _reader;
        private readonly Socket _serverSocket;
        private readonly SocketSicsPort _port;
        private readonly ForwardingSicsServer _server;
        private readonly SicsCommandSetSwitch<MtSicsServerOperatingMode> _switch;
        private readonly BasicRemoteWeighingService _remote;

        public SicsServerTests()
        {
            _balance.TypeData.SetProperty("TerminalSerialNumber", "B123456789");

            _listener.Start();
            _client.Connect(IPAddress.Loopback, ((IPEndPoint)_listener.LocalEndpoint).Port);
            _client.ReceiveTimeout = 5000;
            _reader = new StreamReader(_client.GetStream(), Encoding.ASCII);
            _serverSocket = _listener.AcceptSocket();

            _server = new ForwardingSicsServer(_balance.Worker);
            _switch = new SicsCommandSetSwitch<MtSicsServerOperatingMode>(_server);
            _remote = new BasicRemoteWeighingService(_balance.WeighingService, _balance.Loadcell, _balance.Worker, null, null, null, null);
            var customer = _switch.GetCommandSet(MtSicsServerOperatingMode.LftCustomerMode);
            _switch.AddCommandAction(customer, new I4Action());
            _switch.AddCommandAction(customer, new SIAction(_remote));
            _switch.SetupCommandDependencies(MtSicsServerOperatingMode.LftCustomerMode, SIAction.CommandDescriptor, SRAction.CommandDescriptor);
            _switch.OperatingMode = MtSicsServerOperatingMode.LftCustomerMode;
            _port = new SocketSicsPort(_serverSocket, false);
            _server.ClientPort = _port;
            _port.Start();
        }

        private string Ask(string line)
        {
            var bytes = Encoding.ASCII.GetBytes(line + "\r\n");
            _client.GetStream().Write(bytes, 0, bytes.Length);
            return _reader.ReadLine();
        }

        [Fact]
        public void I4AnswersTheTerminalSerialNumberAndArgumentsAreRefusedWithL()
        {
            Assert.Equal("I4 A \"B123456789\"", Ask("I4"));
            Assert.Equal("I4 L", Ask("I4 1"));
            Assert.Equal("SI L", Ask("SI 1"));
        }

        [Fact]
        public void SIAnswersTheCurrentWeightMarkedStableOrDynamic()
        {
            _balance.Start();
            _balance.Put(12.5m, true);
            Assert.Equal("S S   12.50000 g", Ask("SI"));

            _balance.Put(7.25m, false);
            System.Threading.Thread.Sleep(600);
            Assert.Equal("S D    7.25000 g", Ask("SI"));
        }

        public void Dispose()
        {
            _switch.Dispose();
            _server.Dispose();
            _port.Dispose();
            _serverSocket.Close();
            _client.Close();
            _listener.Stop();
            _remote.Dispose();
            _balance.Dispose();
        }
    }
}
