using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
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

        /// <summary>
        /// On the XPR205 (Q3) model, an automated-dosing and a solution method made in the wizard: the automated-dosing
        /// method's vial detection fine adjustment is switched on, kept when its settings open again, and its task takes a
        /// target weight typed (the dosing step not running hides the evaluation); the solution method's dosing position
        /// is configurable on this module too.
        /// </summary>
        [Fact]
        public void OnTheQ3ModelTheDosingMethodsSetTheirDosingPositionAndTheTaskTakesATarget()
        {
            const string fineAdjustment = "SpecificConfigurationViewModel.DosingPositionViewModel.IsVialDetectFineAdjustmentEnabled";
            string output;
            var views = StartTests.Run(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true \"/m:SimulatedBalanceModelDesignation=XPR205 (Q3)\"",
                new[] { "wait 18" }.Concat(MethodSettingsTests.MakeMethod(4, "Dose A")).Concat(MethodSettingsTests.MakeMethod(5, "Brine prep")).Concat(new[]
                {
                    "key TopFlyIn", "select Methods 2", "press EditMethodCommand", "wait 1", "check " + fineAdjustment, "press ConfirmCommand", "wait 1",
                    "key TopFlyIn", "select Methods 2", "press EditMethodCommand", "wait 1", "show " + fineAdjustment, "press CancelCommand", "wait 1",
                    "key TopFlyIn", "select Methods 2", "press StartTaskCommand", "wait 3", "type TargetWeightViewModel.WeightValue 6", "wait 1",
                    "show TargetWeightViewModel.WeightValue", "show SmartTracViewModel.IsEvaluationVisible",
                    "key TopFlyIn", "select Methods 1", "press EditMethodCommand", "wait 1", "check IsSpecificConfigurationSelectedForSolution",
                    "check " + fineAdjustment, "wait 1", "show " + fineAdjustment, "quit"
                }).ToArray(), out output);

            Assert.Equal(2, views.Split('\n').Count(line => line.Contains("[show] " + fineAdjustment + ": true")));
            Assert.Contains("[show] TargetWeightViewModel.WeightValue: 6", views);
            Assert.Contains("[show] SmartTracViewModel.IsEvaluationVisible: false", views);
        }

        /// <summary>
        /// On the XPR205 (QS3) model with its USB sample changer plugged (its wizard run through) and a powder head: the
        /// automated-dosing task starts and its sample changer button offers Start; the solution task takes its target data,
        /// offers OK, and confirmed, its workflow is prepared and offers Start.
        /// </summary>
        [Fact]
        public void OnTheQs3ModelTheSampleChangerTasksOfferTheirStart()
        {
            var root = StartTests.MakeTerminalRoot();
            DosingJobListTests.AddSampleChanger(root);
            File.WriteAllLines(Path.Combine(root, "Hitag_head.txt"), DosingJobListTests.PowderHeadTag());

            string output;
            var views = StartTests.Run(root, "/s:IsLicenseAgreed=true \"/m:SimulatedBalanceModelDesignation=XPR205 (QS3)\" /m:DosingHeadTagFile=" + Path.Combine(root, "Hitag_head.txt"),
                new[] { "wait 30", "press NextCommand", "wait 2", "press ConfirmCommand", "wait 2", "press ExitCommand", "wait 2" }
                .Concat(MethodSettingsTests.MakeMethod(4, "Dose A")).Concat(MethodSettingsTests.MakeMethod(5, "Brine prep")).Concat(new[]
                {
                    "key TopFlyIn", "select Methods 2", "press StartTaskCommand", "wait 5", "key RightFlyIn", "show UiState",
                    "key TopFlyIn", "select Methods 1", "press StartTaskCommand", "wait 5", "type TargetWeightSolution.ValueText 2",
                    "type TargetConcentration.ValueText 10", "wait 1", "key RightFlyIn", "show UiState", "press OkWorkflowCommand", "wait 3", "show UiState", "quit"
                }).ToArray(), out output, "COM7:=0EB8:210C:SC0001");

            Assert.Contains("Automated dosing workflow state changed: AutomatedDosingWorkflowState.Preparing", output);
            Assert.Contains("Solution workflow state changed: SolutionWorkflowState.Preparing", output);
            // StartEnabled (2) for the automated dosing, then OkEnabled (0) and StartEnabled for the solution.
            Assert.Equal(new[] { "2", "0", "2" }, views.Split('\n').Where(line => line.StartsWith("[show] UiState: ")).Select(line => line.Substring(16).Trim()));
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
