using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    /// <summary>
    /// MainApplication.exe in a new terminal root on the device mocks, with MT-SICS switched to the network on a free
    /// port (/s:MtSicsMode=1 /s:MtSicsPort=...): its MtSicsService answers clients that connect to 127.0.0.1.
    /// </summary>
    public sealed class NetworkSicsTerminal : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "terminal-" + Guid.NewGuid().ToString("N"));
        private readonly Process _process;
        private readonly int _port = StartTests.FreePort();

        public NetworkSicsTerminal()
        {
            StartTests.MakeTerminalRoot(_root);

            _process = StartTests.Start(_root, "/s:MtSicsMode=1 /s:MtSicsPort=" + _port);
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
        }

        /// <summary>Connects as a SICS client once the program listens; the answers are read line by line.</summary>
        public Client Connect()
        {
            return Connect(_process, _port, 20000);
        }

        /// <summary>Connects to the program's MT-SICS port once it listens; a line is awaited up to receiveTimeout ms.</summary>
        internal static Client Connect(Process process, int port, int receiveTimeout)
        {
            for (var until = DateTime.UtcNow.AddSeconds(120); ; Thread.Sleep(500))
            {
                Assert.False(process.HasExited, "The terminal application ended.");
                var tcp = new TcpClient();
                try
                {
                    tcp.Connect(IPAddress.Loopback, port);
                    tcp.ReceiveTimeout = receiveTimeout;
                    return new Client(tcp);
                }
                catch (SocketException)
                {
                    tcp.Close();
                    Assert.True(DateTime.UtcNow < until, "Nothing listens on 127.0.0.1:" + port);
                }
            }
        }

        public void Dispose()
        {
            if (!_process.HasExited)
            {
                _process.StandardInput.WriteLine("quit");
                if (!_process.WaitForExit(60000))
                {
                    _process.Kill();
                }
            }

            _process.Dispose();
            try
            {
                Directory.Delete(_root, true);
            }
            catch (IOException)
            {
            }
        }

        public sealed class Client : IDisposable
        {
            private readonly TcpClient _tcp;
            private readonly StreamReader _reader;

            public Client(TcpClient tcp)
            {
                _tcp = tcp;
                _reader = new StreamReader(tcp.GetStream(), Encoding.ASCII);
            }

            public string Ask(string line)
            {
                var bytes = Encoding.ASCII.GetBytes(line + "\r\n");
                _tcp.GetStream().Write(bytes, 0, bytes.Length);
                return _reader.ReadLine();
            }

            public string Read()
            {
                return _reader.ReadLine();
            }

            public void Dispose()
            {
                _tcp.Close();
            }
        }
    }

    public class NetworkSicsTests : IClassFixture<NetworkSicsTerminal>
    {
        private readonly NetworkSicsTerminal _terminal;

        public NetworkSicsTests(NetworkSicsTerminal terminal)
        {
            _terminal = terminal;
        }

        [Fact]
        public void TareTakesTheLoadcellMocksWeightAndZeroClearsIt()
        {
            using (var client = _terminal.Connect())
            {
                var tare = client.Ask("T");
                Assert.Matches(@"^T S +\d+\.\d+ g$", tare);
                Assert.Equal("TA A" + tare.Substring(3), client.Ask("TA"));
                Assert.Matches(@"^S [SD] +-?\d+\.\d+ g$", client.Ask("S"));
                Assert.Equal("Z A", client.Ask("Z"));
                Assert.Equal("TA A  0.0000000 g", client.Ask("TA"));

                // A preset tare of -1 g puts the gross below zero until the mock's next weight (every 5 s, so the
                // preset is set again right after one): the mock refuses that tare, T answers "-", and after a zero
                // the next T tares.
                Assert.Equal("TA A -1.0000000 g", client.Ask("TA -1 g"));
                while (client.Ask("S") == "S S  0.0000000 g")
                {
                }

                Assert.Equal("TA A -1.0000000 g", client.Ask("TA -1 g"));
                Assert.Equal("T -", client.Ask("T"));
                Assert.Equal("Z A", client.Ask("Z"));
                Assert.Matches(@"^T S +\d+\.\d+ g$", client.Ask("T"));
            }
        }

        /// <summary>
        /// A Z sent while the tare still runs cannot start (another weighing process runs): it is answered I at once, the
        /// tare is answered, and the next Z of the same connection is carried out.
        /// </summary>
        [Fact]
        public void AZeroSentWhileATareRunsIsAnsweredIAndTheNextZeroIsCarriedOut()
        {
            using (var client = _terminal.Connect())
            {
                var answers = new[] { client.Ask("T\r\nZ"), client.Read() };
                Assert.Contains("Z I", answers);
                Assert.Contains(answers, answer => answer.StartsWith("T S ", StringComparison.Ordinal));
                Assert.Equal("Z A", client.Ask("Z"));
            }
        }

        [Fact]
        public void UnknownCommandsAnswerESAndBadParametersLWhileTwoClientsAreConnected()
        {
            using (var first = _terminal.Connect())
            using (var second = _terminal.Connect())
            {
                Assert.Equal("ES", first.Ask("XYZ"));
                Assert.Equal("TA L", second.Ask("TA 5"));
                Assert.Equal("TA L", second.Ask("TA 5 xyz"));
                Assert.Equal("S L", first.Ask("S 1"));
            }
        }

        [Fact]
        public void SUAnswersTheStableWeightTITheTareItTookAndZIClearsIt()
        {
            using (var client = _terminal.Connect())
            {
                Assert.Matches(@"^S S +\d+\.\d+ g$", client.Ask("SU"));
                var tare = client.Ask("TI");
                Assert.Matches(@"^TI S +\d+\.\d+ g$", tare);
                Assert.Equal("TA A" + tare.Substring(4), client.Ask("TA"));
                Assert.Equal("ZI S", client.Ask("ZI"));
                Assert.Equal("TA A  0.0000000 g", client.Ask("TA"));
            }
        }
    }
}
