using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.Spectra.PellaLix.Core;
using PRIRONOR.Spectra.PellaLix.Server;
using PRIRONOR.Spectra.PellaLix.Server.Command;
using Xunit;

namespace PRIRONOR.Spectra.MtSics.Tests
{
    /// <summary>
    /// A SICS server on a loopback TCP connection: the test writes command lines as a client would
    /// and reads the server's reply lines.
    /// </summary>
    public sealed class SicsServerTests : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly TcpClient _client;
        private readonly StreamReader _reader;
        private readonly Socket _serverSocket;
        private readonly SocketSicsPort _port;
        private readonly SingleThreadedWorker _worker = new SingleThreadedWorker("sics");
        private readonly SicsServer _server;

        public SicsServerTests()
        {
            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();
            _client = new TcpClient();
            _client.Connect(IPAddress.Loopback, ((IPEndPoint)_listener.LocalEndpoint).Port);
            _client.ReceiveTimeout = 5000;
            _reader = new StreamReader(_client.GetStream(), Encoding.UTF8);
            _serverSocket = _listener.AcceptSocket();

            _worker.Start();
            _server = new SicsServer(_worker);
            _port = new SocketSicsPort(_serverSocket, false);
            _server.ClientPort = _port;
            _port.Start();
        }

        private string Ask(string line)
        {
            var bytes = Encoding.UTF8.GetBytes(line);
            _client.GetStream().Write(bytes, 0, bytes.Length);
            return _reader.ReadLine();
        }

        [Fact]
        public void RegisteredActionAnswersItsCommand()
        {
            _server.AddCommandAction(new I4Action("B123456789"));

            Assert.Equal("I4 A \"B123456789\"", Ask("I4\r\n"));
        }

        [Fact]
        public void UnknownAndLockedCommandsAreAnsweredWithES()
        {
            _server.AddCommandAction(new DelegateCommandAction(new SicsCommandDescriptor("XS", "Service", 0), (c, send) => send("XS", "A")));

            Assert.Equal("ES", Ask("XYZ 1\r\n"));

            _server.LockCommandCategory("Service");
            Assert.Equal("ES", Ask("XS\r\n"));
            _server.AddLockException("XS");
            Assert.Equal("XS A", Ask("XS\r\n"));
        }

        [Fact]
        public void FailingActionsAreAnsweredWithLOrI()
        {
            _server.AddCommandAction(new DelegateCommandAction(new SicsCommandDescriptor("XA", 0), (c, send) => { throw new SicsCommandArgumentsException("bad argument"); }));
            _server.AddCommandAction(new DelegateCommandAction(new SicsCommandDescriptor("XB", 0), (c, send) => { throw new SpectraOperationFailedException("cannot"); }));

            Assert.Equal("XA L", Ask("XA 1 2\r\n"));
            Assert.Equal("XB I", Ask("XB\r\n"));
        }

        [Fact]
        public void ArgumentsAndLinesSplitAcrossReadsReachTheAction()
        {
            string received = null;
            _server.AddCommandAction(new DelegateCommandAction(new SicsCommandDescriptor("XC", 0), (c, send) => { received = c.CommandArguments; send("XC", "A"); }));

            var stream = _client.GetStream();
            var first = Encoding.UTF8.GetBytes("XC 12 \"a b\"");
            stream.Write(first, 0, first.Length);
            stream.Flush();
            System.Threading.Thread.Sleep(100);

            Assert.Equal("XC A", Ask("\r\n"));
            Assert.Equal("12 \"a b\"", received);
        }

        public void Dispose()
        {
            _server.Dispose();
            _port.Dispose();
            _serverSocket.Close();
            _client.Close();
            _listener.Stop();
            _worker.Stop();
        }
    }
}
