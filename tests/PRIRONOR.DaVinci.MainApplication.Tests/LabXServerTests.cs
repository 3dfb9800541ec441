using System;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using LabXHost;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    /// <summary>
    /// MainApplication.exe started in a new terminal root with LabX switched to the network on a free port, the balance
    /// on the device mocks and the licence agreement stored, so that it starts in its LabX state and listens.
    /// </summary>
    public sealed class LabXTerminal : IDisposable
    {
        private readonly Process _process;
        private readonly int _port = StartTests.FreePort();
        private readonly StringBuilder _screen = new StringBuilder();

        public LabXTerminal()
        {
            string root = StartTests.MakeTerminalRoot();
            _process = StartTests.Start(root, "/s:IsLicenseAgreed=true /s:LabXMode=1 /s:LabXServicePort=" + _port);
            _process.ErrorDataReceived += (sender, e) => { lock (_screen) _screen.AppendLine(e.Data); };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
        }

        /// <summary>Connects a LabX client, waiting until the terminal listens and takes a new session.</summary>
        public LabXClient Connect()
        {
            return Connect(_process, _port);
        }

        internal static LabXClient Connect(Process process, int port)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(120);
            while (true)
            {
                var client = new LabXClient("127.0.0.1", port);
                try
                {
                    client.Connect(TimeSpan.FromSeconds(5));
                    return client;
                }
                catch (SpectraCommunicationException)
                {
                    client.Dispose();
                    Assert.False(process.HasExited, "The terminal application ended.");
                    Assert.True(DateTime.UtcNow < end, "The terminal took no LabX session.");
                    Thread.Sleep(500);
                }
            }
        }

        /// <summary>Types a line on the screen (none for null) and waits until the screen shows the text.</summary>
        public bool Shows(string line, string text)
        {
            if (line != null)
            {
                _process.StandardInput.WriteLine(line);
            }

            return SpinWait.SpinUntil(() => { lock (_screen) return _screen.ToString().Contains(text); }, 30000);
        }

        public void Dispose()
        {
            _process.StandardInput.WriteLine("quit");
            if (!_process.WaitForExit(60000))
            {
                _process.Kill();
            }

            _process.Dispose();
        }
    }

    /// <summary>
    /// A LabX session with the running terminal over TCP, through 008's client proxies on 017's channel (the LabX
    /// stand-in's client): every answer comes from the terminal's LabX server.
    /// </summary>
    public sealed class LabXServerTests : IClassFixture<LabXTerminal>
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        private readonly LabXTerminal _terminal;

        public LabXServerTests(LabXTerminal terminal)
        {
            _terminal = terminal;
        }

        [Fact]
        public void ASessionLogsInReadsTheTerminalAndAWeightAndRunsAnIntervalWeighingAsItsTask()
        {
            using (var rsa = new RSACryptoServiceProvider(1024))
            using (var labX = _terminal.Connect())
            {
                RSAParameters key = rsa.ExportParameters(false);
                labX.Common.RegisterClientPublicKey(new RegisterClientPublicKeyRequest { ClientType = "LabXWs", ClientPublicKeyModulus = key.Modulus, ClientPublicKeyExponent = key.Exponent });
                Assert.NotNull(labX.Gui.ShowLoginScreen(new ShowLoginScreenRequest { WindowId = "Login", UserList = new[] { "Analyst" }, IsPasswordNeeded = true }));

                InstrumentInfoReply info = labX.Common.GetInstrumentInfo();
                Assert.Equal("XPR6U", info.InstrumentType);
                Assert.Equal(new[] { (int)ModuleType.Terminal, (int)ModuleType.MetMl }, info.ModuleInfo.Select(m => m.ModuleType));
                Assert.Equal("XPR6U", labX.Data.GetBalanceProperties().BalanceInfo.InstrumentType);

                labX.Weighing.GetWeightMeasurement(new GetWeightMeasurementRequest { Immediate = true });
                var weight = (GetWeightMeasurementAnswer)labX.Await("OnGetWeightMeasurement", Wait).Argument;
                Assert.Equal(WeighingResult.Ok, weight.Result);
                Assert.Equal(MassUnit.Gram, weight.Measurement.NetWeight.Value.Unit);

                labX.Weighing.StartIntervalWeighing(new StartIntervalWeighingRequest { SampleRate = 10 });
                Assert.NotNull(labX.Await("OnStartIntervalWeighing", Wait));
                Assert.Equal(IntervalWeighingState.Acquiring, ((IntervalWeighingNotification)labX.Await("OnIntervalWeighingStateChanged", Wait).Argument).State);
                Thread.Sleep(1000);
                labX.Common.CancelAll();
                var samples = ((IntervalDataNotification)labX.Await("OnIntervalData", Wait).Argument).Samples;
                Assert.NotEmpty(samples);
                Assert.Equal(IntervalWeighingState.Canceled, ((IntervalWeighingNotification)labX.Await("OnIntervalWeighingStateChanged", Wait).Argument).State);
                Assert.NotNull(labX.Await("OnCancelAll", Wait));
            }
        }

        [Fact]
        public void CallsWithBadArgumentsAreRefusedAsInstrumentErrors()
        {
            using (var labX = _terminal.Connect())
            {
                Assert.Throws<InstrumentArgumentException>(() => labX.Weighing.StartIntervalWeighing(new StartIntervalWeighingRequest { SampleRate = 0 }));
                // Only LabX's web service may register its key.
                Assert.Throws<InstrumentNotSupportedException>(() => labX.Common.RegisterClientPublicKey(
                    new RegisterClientPublicKeyRequest { ClientType = "Other", ClientPublicKeyModulus = new byte[] { 1 }, ClientPublicKeyExponent = new byte[] { 1 } }));

                Assert.Equal("XPR6U", labX.Common.GetInstrumentInfo().InstrumentType);
            }
        }

        [Fact]
        public void ASecondIntervalWeighingWhileOneRunsIsRefusedAndTheFirstGoesOn()
        {
            using (var labX = _terminal.Connect())
            {
                labX.Weighing.StartIntervalWeighing(new StartIntervalWeighingRequest { SampleRate = 10 });
                Assert.NotNull(labX.Await("OnStartIntervalWeighing", Wait));

                Assert.Throws<InstrumentInvalidOperationException>(() => labX.Weighing.StartIntervalWeighing(new StartIntervalWeighingRequest { SampleRate = 10 }));

                labX.Common.CancelAll();
                Assert.NotEmpty(((IntervalDataNotification)labX.Await("OnIntervalData", Wait).Argument).Samples);
                Assert.NotNull(labX.Await("OnCancelAll", Wait));
            }
        }
    }
}
