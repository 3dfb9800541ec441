using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LabXHost;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    /// <summary>
    /// Names that the callers of the first commit use for values the producers give (doors, units, dosing results),
    /// through the running terminal.
    /// </summary>
    public sealed class DosingAndInterfaceNamesTests
    {
        /// <summary>
        /// On an XPR205 with inner doors, MT-SICS WS 1 opens the right outer and inner doors and WS 2 the left ones; the
        /// status answers the right side open (1), then both (4).
        /// </summary>
        [Fact]
        public void WsOpensTheInnerDoorsWithTheOuterOnes()
        {
            int port = StartTests.FreePort();
            string root = StartTests.MakeTerminalRoot();
            try
            {
                using (Process terminal = StartTests.Start(root, "/s:IsLicenseAgreed=true /s:MtSicsMode=1 /s:MtSicsPort=" + port + " /m:SimulatedBalanceModelDesignation=XPR205 /m:HasInnerDraftShields=true"))
                {
                    terminal.BeginOutputReadLine();
                    terminal.BeginErrorReadLine();
                    using (var client = NetworkSicsTerminal.Connect(terminal, port, 20000))
                    {
                        Assert.Equal("WS A 0", client.Ask("WS"));
                        Assert.Equal("WS A", client.Ask("WS 1"));
                        Assert.Equal("WS A 1", Poll(() => client.Ask("WS"), "WS A 1"));
                        Assert.Equal("WS A", client.Ask("WS 2"));
                        Assert.Equal("WS A 4", Poll(() => client.Ask("WS"), "WS A 4"));
                    }

                    terminal.StandardInput.WriteLine("quit");
                    Assert.True(terminal.WaitForExit(60000), "The terminal application did not end.");
                }
            }
            finally
            {
                // The /m: settings are kept beside the program for later starts.
                File.Delete(Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "MockSettings.xml"));
            }
        }

        /// <summary>Asks again every half second for up to 20 s until the answer is the one expected; the last answer.</summary>
        private static string Poll(Func<string> ask, string expected)
        {
            string answer = ask();
            for (var until = DateTime.UtcNow.AddSeconds(20); answer != expected && DateTime.UtcNow < until; Thread.Sleep(500))
            {
                answer = ask();
            }

            return answer;
        }
    }
}
