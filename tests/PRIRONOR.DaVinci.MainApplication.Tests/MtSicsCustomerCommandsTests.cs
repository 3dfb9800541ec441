using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    /// <summary>
    /// MainApplication.exe in a new terminal root on the device mocks with MT-SICS on the network (as NetworkSicsTerminal)
    /// and the EULA agreed, so the weighing screen is shown; lines typed on the screen go to its standard input and the
    /// renderer stand-in's lines (standard error) are kept.
    /// </summary>
    public sealed class MtSicsCustomerTerminal : IDisposable
    {
        private readonly string _root = StartTests.MakeTerminalRoot();
        private readonly Process _process;
        private readonly int _port = StartTests.FreePort();
        private readonly BlockingCollection<string> _screen = new BlockingCollection<string>();

        public MtSicsCustomerTerminal()
        {
            _process = StartTests.Start(_root, "/s:IsLicenseAgreed=true /s:MtSicsMode=1 /s:MtSicsPort=" + _port);
            _process.ErrorDataReceived += (sender, e) =>
            {
                if (e.Data != null && (e.Data.StartsWith("[show]", StringComparison.Ordinal) || e.Data.StartsWith("[input]", StringComparison.Ordinal)))
                {
                    _screen.Add(e.Data);
                }
            };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();

            // A line on the screen is taken once the weighing screen has settled; the tests start after that.
            _process.StandardInput.WriteLine("show IsDisplayMessageShown");
            string shown;
            Assert.True(_screen.TryTake(out shown, 180000), "The weighing screen was not shown.");
            Assert.Equal("[show] IsDisplayMessageShown: false", shown);
        }

        /// <summary>Types a line on the screen; for a show line, returns what the screen printed for it.</summary>
        public string Screen(string line)
        {
            _process.StandardInput.WriteLine(line);
            string shown = null;
            if (line.StartsWith("show ", StringComparison.Ordinal))
            {
                Assert.True(_screen.TryTake(out shown, 30000), "Nothing shown for " + line);
            }

            return shown;
        }

        /// <summary>A SICS client that waits up to 60 s for a line (an adjustment answers after about 16 s).</summary>
        public NetworkSicsTerminal.Client Connect()
        {
            return NetworkSicsTerminal.Connect(_process, _port, 60000);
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
    }

    /// <summary>
    /// The customer commands of the MT-SICS server beyond identification, S, T and Z: each group is answered through
    /// the running program's MT-SICS port (an unregistered command answers ES).
    /// </summary>
    public class MtSicsCustomerCommandsTests : IClassFixture<MtSicsCustomerTerminal>
    {
        private readonly MtSicsCustomerTerminal _terminal;

        public MtSicsCustomerCommandsTests(MtSicsCustomerTerminal terminal)
        {
            _terminal = terminal;
        }

        [Fact]
        public void DShowsATextOnTheWeighingScreenDWClearsItAndKReportsOrDisablesTheKeys()
        {
            using (var client = _terminal.Connect())
            {
                var commands = ReadUntil(client, client.Ask("I0"), "I0 A");
                foreach (var name in new[] { "D", "DW", "K", "C0", "C1", "C3", "M11", "M12", "M19", "M23", "M37", "SIRU", "SRU", "SNR", "SNRU", "SM0", "SM4", "ST", "TST3", "A10", "A36", "A37" })
                {
                    Assert.Contains(commands, line => line.EndsWith(" \"" + name + "\"", StringComparison.Ordinal));
                }

                Assert.Equal("D A", client.Ask("D \"Sample 71\""));
                Assert.Equal("[show] DisplayMessage: Sample 71", _terminal.Screen("show DisplayMessage"));
                Assert.Equal("D L", client.Ask("D"));
                Assert.Equal("DW A", client.Ask("DW"));
                Assert.Equal("[show] IsDisplayMessageShown: false", _terminal.Screen("show IsDisplayMessageShown"));
                Assert.Equal("K A", client.Ask("K 3"));
                _terminal.Screen("key Zero");
                Assert.Equal("K C 5", client.Read());
                Assert.Equal("K L", client.Ask("K 5"));
                Assert.Equal("K A", client.Ask("K 1"));
            }
        }

        [Fact]
        public void M19SetsTheExternalWeightC0ReadsTheAdjustmentAndC3AndC1RunIt()
        {
            using (var client = _terminal.Connect())
            {
                Assert.Equal("C0 A 0 0 \"\"", client.Ask("C0"));
                Assert.Equal("M19 A", client.Ask("M19 5 g"));
                Assert.Equal("M19 A 5.0000000 g", client.Ask("M19"));
                Assert.Equal("M19 L", client.Ask("M19 5"));
                Assert.Equal("C3 B", client.Ask("C3"));
                Assert.Equal("C3 A", client.Read());

                // The finished adjustment's launcher is released just after its answer; a user waits a moment.
                Thread.Sleep(3000);
                Assert.Equal("C1 L", client.Ask("C1 1"));
                Assert.Equal("C1 B", client.Ask("C1"));
                Assert.Equal("C1 A", client.Read());
            }
        }

        [Fact]
        public void M11M12M23AndM37ReadAndSet()
        {
            using (var client = _terminal.Connect())
            {
                Assert.Equal("M11 A", client.Ask("M11 40"));
                Assert.Equal("M11 A 40", client.Ask("M11"));
                Assert.Equal("M11 L", client.Ask("M11 101"));
                Assert.Equal("M12 A 0", client.Ask("M12"));
                Assert.Equal("M12 L", client.Ask("M12 x"));
                var readability = client.Ask("M23");
                Assert.Matches(@"^M23 A \d$", readability);
                Assert.Equal("M23 A", client.Ask("M23 " + readability.Substring(6)));
                Assert.Equal("M37 A", client.Ask("M37 75"));
                Assert.Equal("M37 A 75", client.Ask("M37"));
                Assert.Equal("M37 L", client.Ask("M37 1"));
            }
        }

        [Fact]
        public void SIRUAndSNRSendWeightsSMNeedsATimeIntervalMethodAndSTSendsAddedResults()
        {
            using (var client = _terminal.Connect())
            {
                Assert.Matches(@"^S [SD] +\d+\.\d+ g$", client.Ask("SIRU"));
                Assert.Matches(@"^S [SD] +\d+\.\d+ g$", client.Read());
                Assert.Equal("I4 A \"\"", ReadUntil(client, client.Ask("@"), "I4").Last());
                Assert.Matches(@"^S S +\d+\.\d+ g$", client.Ask("SNR"));
                Assert.Equal("I4 A \"\"", ReadUntil(client, client.Ask("@"), "I4").Last());
                Assert.Equal("SRU L", client.Ask("SRU 1"));
                foreach (var sm in new[] { "SM0", "SM1", "SM2", "SM3", "SM4" })
                {
                    Assert.Equal(sm + " I", client.Ask(sm));
                }

                Assert.Equal("SM0 L", client.Ask("SM0 1"));
                Assert.Equal("ST A", client.Ask("ST 1"));
                Assert.Equal("ST A 1", client.Ask("ST"));
                _terminal.Screen("key AddResult");
                Assert.Matches(@"^S S +\d+\.\d+ g$", client.Read());
                Assert.Equal("ST A", client.Ask("ST 0"));
                Assert.Equal("ST L", client.Ask("ST 2"));
            }
        }

        [Fact]
        public void A10SetsReadsAndClearsTheTargetAndToleranceA36AndA37NameTheIds()
        {
            using (var client = _terminal.Connect())
            {
                Assert.Equal("A10 A", client.Ask("A10 0 5 g"));
                Assert.Equal("A10 A", client.Ask("A10 1 0.5 g"));
                Assert.Equal("A10 B 0 5 g", client.Ask("A10"));
                Assert.Equal("A10 B 1 0.5 g", client.Read());
                Assert.Equal("A10 A 2 \"\" \"\"", client.Read());
                Assert.Equal("A10 L", client.Ask("A10 7"));
                // Cleared again, so that results outside the tolerances can be added.
                Assert.Equal("A10 A", client.Ask("A10 \"\" \"\""));
                Assert.Equal("A10 B 0 \"\" \"\"", client.Ask("A10"));
                Assert.Equal("A10 B 1 \"\" \"\"", client.Read());
                Assert.Equal("A10 A 2 \"\" \"\"", client.Read());
                Assert.Equal("A36 A 1 \"GeneralWeighingResultIdName1\" \"\"", client.Ask("A36"));
                Assert.Equal("A37 A 1 \"GeneralWeighingTaskIdName1\" \"\"", client.Ask("A37"));
            }
        }

        /// <summary>The lines from the first one on, up to the one that starts with the prefix.</summary>
        internal static string[] ReadUntil(NetworkSicsTerminal.Client client, string first, string prefix)
        {
            var lines = new List<string> { first };
            while (!lines.Last().StartsWith(prefix, StringComparison.Ordinal))
            {
                lines.Add(client.Read());
            }

            return lines.ToArray();
        }
    }

    /// <summary>TST3 on a terminal of its own: the routine test it starts stays on the screen when it fails.</summary>
    public class MtSicsRoutineTestCommandTests : IClassFixture<MtSicsCustomerTerminal>
    {
        private readonly MtSicsCustomerTerminal _terminal;

        public MtSicsRoutineTestCommandTests(MtSicsCustomerTerminal terminal)
        {
            _terminal = terminal;
        }

        /// <summary>
        /// The sensitivity test with the built-in weight starts (B) and answers its end: the deviation when it passes (A),
        /// I when it fails (the mock's pan holds a random weight, so either may come).
        /// </summary>
        [Fact]
        public void TST3StartsTheSensitivityTestWithTheBuiltInWeightAndAnswersItsEnd()
        {
            using (var client = _terminal.Connect())
            {
                Assert.Equal("TST3 B", client.Ask("TST3"));
                Assert.Matches("^TST3 (I|A \" *-?[0-9.]+\")$", client.Read());
            }
        }
    }
}
