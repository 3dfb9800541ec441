using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    public class SampleChangerNamesTests
    {
        /// <summary>
        /// On an XPR205 (QS3) with its USB sample changer plugged (wizard run through), the dosing module settings offer
        /// the two take-out sides once each and store the one chosen (left): the adjustment of the manual operations moves
        /// vial 1 to the left take-out position. The production adapter plugged afterwards (socat makes its cable, a pty, and
        /// serves the PC's end on a TCP port; needs the package socat) serves MT-SICS XM0055 (XM0000 unlocks it): it reads
        /// the rotor at that position (the sample changer mock reports a vial found there).
        /// </summary>
        [Fact]
        public void TheTakeOutSideChosenIsStoredAndXm0055ReadsTheSampleChangersPosition()
        {
            var root = StartTests.MakeTerminalRoot();
            DosingJobListTests.AddSampleChanger(root);
            // A powder head in the dosing module, which the adjustment of the sample changer needs.
            File.WriteAllLines(Path.Combine(root, "Hitag_head.txt"), DosingJobListTests.PowderHeadTag());
            Process.Start("ln", "-s COM5 \"" + Path.Combine(root, "COM5:") + "\"").WaitForExit();

            var screen = new StringBuilder();
            Func<string, bool> shows = line => SpinWait.SpinUntil(() => { lock (screen) return screen.ToString().Contains(line); }, 120000);
            Process cable = null;
            using (var process = StartTests.Start(root, "/s:IsLicenseAgreed=true \"/m:SimulatedBalanceModelDesignation=XPR205 (QS3)\" /m:DosingHeadTagFile=" +
                                                        Path.Combine(root, "Hitag_head.txt"), "COM7:=0EB8:210C:SC0001 COM5:=0EB8:2106", true))
            {
                try
                {
                    process.ErrorDataReceived += (sender, e) => { lock (screen) screen.AppendLine(e.Data); };
                    process.BeginErrorReadLine();
                    process.StandardOutput.ReadToEndAsync();
                    foreach (var line in new[] { "wait 30", "press NextCommand", "press ConfirmCommand", "press ExitCommand", "key LeftFlyIn", "press SettingsCommand",
                                                 "check IsModulesDosingSelected", "wait 2", "press SetTakeOutSideCommand", "wait 1", "show ItemViewModels Label",
                                                 "select ItemViewModels GlobalTakeOutSideLeft", "press SelectCommand", "wait 1", "show TakeOutSide",
                                                 "press FinishedCommand", "wait 2", "press ExitCommand", "wait 1", "key TopFlyIn",
                                                 "press ManualOperationsListViewModel.AdjustSampleChangerCommand", "wait 6", "show InstructionText" })
                    {
                        process.StandardInput.WriteLine(line);
                    }

                    Assert.True(shows("[show] InstructionText: SampleChangerAdjustInstructionPlaceVialAtPositionOne"), "The adjustment did not start: " + screen);

                    var port = StartTests.FreePort();
                    var cableEnds = "PTY,link=" + Path.Combine(root, "COM5") + ",raw,echo=0 TCP-LISTEN:" + port + ",bind=127.0.0.1";
                    cable = Process.Start(new ProcessStartInfo("socat", cableEnds) { UseShellExecute = false });
                    // The adapter's server announces itself with I4 once it serves the port. The rotor stands where the
                    // adjustment moved vial 1, the left take-out position (28).
                    using (var pc = NetworkSicsTerminal.Connect(process, port, 60000))
                    {
                        Assert.Contains("I4 A", pc.Read());
                        Assert.Equal("XM0000 A", pc.Ask("XM0000 4713"));
                        Assert.Equal("XM0055 A 28 0", pc.Ask("XM0055"));
                    }

                    process.StandardInput.WriteLine("quit");
                    Assert.True(process.WaitForExit(120000), "The terminal application did not end.");
                    Assert.Equal(0, process.ExitCode);
                }
                finally
                {
                    if (!process.HasExited)
                    {
                        process.Kill();
                    }

                    if (cable != null && !cable.HasExited)
                    {
                        cable.Kill();
                    }
                }
            }

            Assert.Contains("[show] ItemViewModels 2 Label: GlobalTakeOutSideRight", screen.ToString());
            Assert.Contains("[show] TakeOutSide: GlobalTakeOutSideLeft", screen.ToString());
            Assert.DoesNotContain("[show] ItemViewModels 3 Label", screen.ToString());
        }
    }
}
