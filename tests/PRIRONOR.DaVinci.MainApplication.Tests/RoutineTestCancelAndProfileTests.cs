using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    /// <summary>
    /// A routine test cancelled on its work screen, a routine test after an adjustment, a method's own tolerance profile
    /// (README "Quality management on the screens", "Weighing methods and tasks").
    /// </summary>
    public class RoutineTestCancelAndProfileTests
    {
        private static readonly string[] TestWeightAndSensitivityTest =
        {
            "key TopFlyIn", "check IsUserAdjustmentsListSelected", "press EditTestWeightsCommand", "press AddIndividualWeightCommand",
            "type SelectedTestWeight.Name TW-5g", "type SelectedTestWeight.NominalWeight 5", "press SelectedTestWeight.WeightClassCommand",
            "check ItemViewModels[3].IsSelected", "press SelectCommand", "press ConfirmCommand", "wait 1", "key TopFlyIn", "check IsRoutineTestsListSelected",
            "press AddRoutineTestCommand", "type Name SE-5g", "check IsEnabled", "press NextCommand", "type TestPoints[0].NominalWeightUnit g",
            "type TestPoints[0].NominalWeight 5", "press TestPoints[0].WeightClassCommand", "check ItemViewModels[3].IsSelected", "press SelectCommand",
            "type TestPoints[0].ErrorToleranceValue 10", "press ConfirmCommand", "wait 1"
        };

        private static string Run(params string[][] lines)
        {
            string output;
            return StartTests.Run(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true", lines.SelectMany(l => l).Concat(new[] { "quit" }).ToArray(), out output);
        }

        /// <summary>
        /// A routine test started while the task counts pieces and cancelled at its zero step (the user confirms the
        /// cancel) ends canceled through its completion popup, gives the task its unit back and is in the test history;
        /// so does a run cancelled while its zero step zeroes, answered once the test weight is asked for.
        /// </summary>
        [Fact]
        public void ARoutineTestCancelledOnItsWorkScreenEndsCanceledAndGivesTheUnitBack()
        {
            var screen = Run(new[]
                {
                    "wait 18", "key TopFlyIn", "press AddMethodCommand", "select MethodTypes 2", "press NextCommand", "type MethodName Bolt count",
                    "press NextCommand", "press FinishCommand", "wait 1", "select Methods 1", "press StartTaskCommand", "wait 2",
                    "type ReferenceNumberOfPieces.ValueText 12", "wait 2"
                },
                TestWeightAndSensitivityTest,
                new[]
                {
                    "check RoutineTests[0].IsChecked", "press StartRoutineTestCommand", "wait 1", "press CancelCommand", "wait 1", "show Title",
                    "press PrimaryWorkactionViewModel.Command", "wait 4", "press CompleteTestCommand", "wait 2", "show RoutineTestDataViewModel.IsResultStatusCanceled",
                    "press ConfirmCommand", "wait 3", "show WeighingViewModel Unit", "key TopFlyIn", "check IsRoutineTestsListSelected",
                    "check RoutineTests[0].IsChecked", "press StartRoutineTestCommand", "wait 1", "press ExecuteStepCommand", "press CancelCommand", "wait 5",
                    "press PrimaryWorkactionViewModel.Command", "wait 3", "show IsCompleteButtonVisible", "press CompleteTestCommand", "wait 2",
                    "show RoutineTestDataViewModel.IsResultStatusCanceled", "press ConfirmCommand", "wait 3", "show WeighingViewModel Unit",
                    "key LeftFlyIn", "press TestHistoryCommand", "wait 2", "show ShownItems[0].Title"
                });

            Assert.Contains("[show] Title: PopupRoutineTestCancelRequestedTitle", screen);
            Assert.Contains("[view] RoutineTestWorkScreenContent: PRIRONOR.DaVinci.Gui.WeightInputWizardView", screen);
            Assert.Contains("[show] IsCompleteButtonVisible: true", screen);
            Assert.Equal(2, Regex.Matches(screen, @"\[show\] RoutineTestDataViewModel\.IsResultStatusCanceled: true").Count);
            Assert.Equal(2, Regex.Matches(screen, @"\[show\] WeighingViewModel Unit: PCS").Count);
            Assert.Contains("[show] ShownItems[0].Title: SE-5g", screen);
        }

        /// <summary>
        /// A routine test started through the web service and cancelled while its zero step zeroes: the cancel is
        /// answered, the client is notified Finished with the result Canceled, the web service goes on answering, the test is
        /// ended (the screen goes back to the task) and starts again; a start answered Error is not left running, so the
        /// program ends on quit with 0 with the failed test on its screen.
        /// </summary>
        [Fact]
        public void ARoutineTestCancelledThroughTheWebServiceWhileItZeroesIsNotifiedCanceled()
        {
            var ns = DosingJobListTests.Ns;
            var port = StartTests.FreePort();
            var url = "http://127.0.0.1:" + port + "/WebService";
            var screen = new StringBuilder();
            using (var web = new WebClient())
            using (var terminal = StartTests.Start(StartTests.MakeTerminalRoot(),
                       "/s:IsLicenseAgreed=true /s:WebServiceMode=1 /s:WebServicePort=" + port + " /s:WebServiceSessionClientPassword=secret12"))
            {
                try
                {
                    terminal.OutputDataReceived += (sender, e) => { };
                    terminal.ErrorDataReceived += (sender, e) => { lock (screen) screen.AppendLine(e.Data); };
                    terminal.BeginOutputReadLine();
                    terminal.BeginErrorReadLine();
                    foreach (var line in new[] { "wait 18" }.Concat(TestWeightAndSensitivityTest).Concat(new[] { "show RoutineTests[0].Name" }))
                    {
                        terminal.StandardInput.WriteLine(line);
                    }

                    Assert.True(SpinWait.SpinUntil(() => { lock (screen) return screen.ToString().Contains("[show] RoutineTests[0].Name: SE-5g"); }, 120000),
                        "The routine test was not made.");
                    var session = DosingJobListTests.OpenSession(web, url, terminal);
                    var started = DosingJobListTests.Call(web, url, "StartRoutineTestAsyncRequest", session, new XElement(ns + "RoutineTestName", "SE-5g"),
                        new XElement(ns + "TestWeightNames", new XElement(ns + "string", "TW-5g")));
                    Assert.Equal("Success", started.Element(ns + "Outcome").Value);
                    // The mock's zero takes 2 s: the cancel comes while it zeroes.
                    Thread.Sleep(500);
                    Assert.Equal("Success", DosingJobListTests.Call(web, url, "CancelRequest", session, new XElement(ns + "CancelType", "All")).Element(ns + "Outcome").Value);

                    Func<XElement> awaitFinished = () =>
                    {
                        XElement last = null;
                        for (var until = DateTime.UtcNow.AddSeconds(60); last == null && DateTime.UtcNow < until;)
                        {
                            last = DosingJobListTests.Call(web, url, "GetNotificationsRequest", session, new XElement(ns + "LongPollingTimeout", 5000))
                                .Descendants(ns + "StartRoutineTestAsyncNotification").FirstOrDefault(n => n.Element(ns + "TestStepInstruction").Value == "Finished");
                        }

                        Assert.True(last != null, "No Finished notification came.");
                        return last;
                    };
                    var finished = awaitFinished();
                    Assert.Equal("Canceled", finished.Element(ns + "TestResult").Value);
                    Assert.Equal("Success", DosingJobListTests.Call(web, url, "GetWeightRequest", session).Element(ns + "Outcome").Value);
                    Assert.True(SpinWait.SpinUntil(() => { lock (screen) return Regex.IsMatch(screen.ToString(), @"UnattendedRoutineTestWorkScreenView[\s\S]*TaskWorkScreenViewXpr"); }, 10000),
                        "The screen did not go back to the task.");
                    // A start answered Error is not running: quit with the failed test on its screen does not cancel it.
                    Assert.Equal("Error", DosingJobListTests.Call(web, url, "StartRoutineTestAsyncRequest", session, new XElement(ns + "RoutineTestName", "NO-SUCH-TEST"),
                        new XElement(ns + "TestWeightNames", new XElement(ns + "string", "TW-5g"))).Element(ns + "Outcome").Value);
                    started = DosingJobListTests.Call(web, url, "StartRoutineTestAsyncRequest", session, new XElement(ns + "RoutineTestName", "SE-5g"),
                        new XElement(ns + "TestWeightNames", new XElement(ns + "string", "TW-5g")));
                    Assert.Equal("Success", started.Element(ns + "Outcome").Value);
                    awaitFinished();
                    terminal.StandardInput.WriteLine("quit");
                    Assert.True(terminal.WaitForExit(120000), "The terminal application did not end.");
                    Assert.Equal(0, terminal.ExitCode);
                }
                finally
                {
                    if (!terminal.HasExited)
                    {
                        terminal.Kill();
                    }
                }
            }
        }

        /// <summary>An internal adjustment, then a routine test in the same session: the test's work screen shows its steps.</summary>
        [Fact]
        public void ARoutineTestAfterAnAdjustmentShowsItsWorkScreen()
        {
            var screen = Run(new[] { "wait 18" }, TestWeightAndSensitivityTest, new[]
            {
                "key TopFlyIn", "check IsUserAdjustmentsListSelected", "check AdjustmentViewModels[0].IsChecked", "press StartAdjustmentCommand", "wait 20",
                "show AdjustmentDataViewModel.IsAdjustmentPassed", "press ConfirmCommand", "wait 3", "key TopFlyIn", "check IsRoutineTestsListSelected",
                "check RoutineTests[0].IsChecked", "press StartRoutineTestCommand", "wait 2", "press ExecuteStepCommand", "wait 5", "set SelectedTestWeightIndex 0",
                "press ConfirmTestWeightCommand", "wait 2", "show WeighingViewModel Unit"
            });

            Assert.Contains("[show] AdjustmentDataViewModel.IsAdjustmentPassed: true", screen);
            Assert.Contains("[view] MainPageStandaloneContent: PRIRONOR.DaVinci.Gui.RoutineTestWorkScreenView", screen);
            Assert.Contains("[view] RoutineTestWorkScreenContent: PRIRONOR.DaVinci.Gui.RoutineTestSensitivityWeightStepView", screen);
            Assert.Contains("[show] WeighingViewModel Unit: g", screen);
        }

        /// <summary>
        /// A tolerance profile of one's own is chosen on the weighing tab of the factory method's settings; its task then
        /// shows that profile's indicator instead of the factory profile's.
        /// </summary>
        [Fact]
        public void AMethodsToleranceProfileIsChosenOnItsSettingsAndItsTaskShowsItsIndicator()
        {
            var screen = Run(new[]
            {
                "wait 18", "key LeftFlyIn", "press SettingsCommand", "press ShowQualityCommand", "press ShowToleranceProfilesCommand",
                "press ToleranceProfilesListAddCommand", "type ToleranceProfilesViewModel.SelectedToleranceProfile.Name TP-Lab",
                "press ToleranceProfileEditorConfirmCommand", "press FinishedCommand", "wait 2", "key TopFlyIn", "select Methods 1", "press EditMethodCommand",
                "wait 1", "check IsWeighingConfigurationSelected", "show IsToleranceProfileEnabled", "press ToleranceProfileCommand", "wait 1",
                "select ItemViewModels 2", "press SelectCommand", "wait 1", "press ConfirmCommand", "wait 3", "show ToleranceProfileIndicatorViewModel.IndicatorText"
            });

            Assert.Contains("[show] IsToleranceProfileEnabled: true", screen);
            Assert.Contains("[view] MainPageSelection: PRIRONOR.DaVinci.Gui.ToleranceProfileSelectionViewXpr", screen);
            Assert.Contains("[show] ToleranceProfileIndicatorViewModel.IndicatorText: TP-", screen);
        }
    }
}
