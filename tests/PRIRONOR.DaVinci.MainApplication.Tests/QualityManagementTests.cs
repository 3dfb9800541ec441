using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    /// <summary>
    /// Quality management on the screens (README), with the balance on the load-cell mock, whose pan holds a new random
    /// weight at each weight update: a routine test's weight step is confirmed until the weight on the pan counts.
    /// </summary>
    public class QualityManagementTests
    {
        private static readonly string[] TestWeight =
        {
            "wait 18", "key TopFlyIn", "check IsUserAdjustmentsListSelected", "press EditTestWeightsCommand", "press AddIndividualWeightCommand",
            "type SelectedTestWeight.Name TW-5g", "type SelectedTestWeight.NominalWeight 5", "press SelectedTestWeight.WeightClassCommand",
            "check ItemViewModels[3].IsSelected", "press SelectCommand", "press ConfirmCommand", "wait 1", "key TopFlyIn", "check IsRoutineTestsListSelected"
        };

        private static readonly string[] AddSensitivityTest =
        {
            "press AddRoutineTestCommand", "type Name SE-5g", "check IsEnabled", "press NextCommand", "type TestPoints[0].NominalWeightUnit g",
            "type TestPoints[0].NominalWeight 5", "press TestPoints[0].WeightClassCommand", "check ItemViewModels[3].IsSelected", "press SelectCommand",
            "type TestPoints[0].ErrorToleranceValue 10", "press ConfirmCommand", "wait 1"
        };

        private static readonly string[] StartTest =
        {
            "check RoutineTests[0].IsChecked", "press StartRoutineTestCommand", "press ExecuteStepCommand", "wait 5", "set SelectedTestWeightIndex 0",
            "press ConfirmTestWeightCommand", "wait 2"
        };

        /// <summary>
        /// A sensitivity test with a tolerance of 0.01 % fails on the weight the mock puts on its pan; after it no step
        /// status bar is left and its system message opens in the same session.
        /// </summary>
        [Fact]
        public void AFailedRoutineTestLeavesNoStatusBarAndItsSystemMessageOpensInTheSameSession()
        {
            using (var program = new Session(StartTests.MakeTerminalRoot()))
            {
                program.Enter(TestWeight);
                program.Enter("press AddRoutineTestCommand", "type Name SE-5g", "check IsEnabled", "press NextCommand", "type TestPoints[0].NominalWeightUnit g",
                    "type TestPoints[0].NominalWeight 5", "press TestPoints[0].WeightClassCommand", "check ItemViewModels[3].IsSelected", "press SelectCommand",
                    "type TestPoints[0].ErrorToleranceValue 0.01", "press ConfirmCommand", "wait 1");
                program.Enter(StartTest);
                program.WeighUntilComplete();
                program.Enter("press CompleteTestCommand", "wait 2");
                Assert.Equal("false", program.Show("RoutineTestDataViewModel.IsResultStatusPassed"));
                program.Enter("press ConfirmCommand", "wait 3");
                Assert.Equal("1", program.Show("SystemMessageCount"));
                program.Enter("press ShowSystemMessagesCommand", "wait 2");
                Assert.Equal("PopupRoutineTestFailedNotificationTitle", program.Show("Title"));

                Assert.Contains("[view] MainPageSystemMessage: PRIRONOR.DaVinci.Gui.PopupRoutineTestNotificationView", program.Screen);
                Assert.StartsWith("[input] show VisibleStatusBar: failed", program.Show("VisibleStatusBar Message"));
                Assert.Equal(0, program.Quit());
            }
        }

        /// <summary>
        /// The wizard keeps the name typed before the type is chosen, offers the eccentricity test, shows its stages
        /// with the test's settings, refuses a second test with a taken name; the eccentricity test runs to its result,
        /// and the editor shows its settings after a restart.
        /// </summary>
        [Fact]
        public void TheRoutineTestWizardKeepsNameTypeAndStagesAndAnEccentricityTestRunsToItsResult()
        {
            var root = StartTests.MakeTerminalRoot();
            using (var program = new Session(root))
            {
                program.Enter(TestWeight);
                program.Enter("press AddRoutineTestCommand", "type Name EC-5g", "check IsEnabled", "press TestTypeCommand",
                    "select ItemViewModels RoutineTestTypeNameEC", "press SelectCommand", "press NextCommand", "press NextCommand",
                    "type TestPoints[0].NominalWeightUnit g", "type TestPoints[0].NominalWeight 5", "press TestPoints[0].WeightClassCommand",
                    "check ItemViewModels[3].IsSelected", "press SelectCommand", "type TestPoints[0].ErrorToleranceUnit g", "type TestPoints[0].ErrorToleranceValue 3",
                    "press NextCommand", "check BlockOnError", "type RetryCount 2", "press NextCommand", "press NextCommand");
                Assert.Equal("EC-5g", program.Show("Name"));
                Assert.Equal("true", program.Show("IsEnabled"));
                program.Enter("press ConfirmCommand", "wait 1", "press AddRoutineTestCommand", "type Name EC-5g", "press NextCommand", "press NextCommand",
                    "type TestPoints[0].NominalWeightUnit g", "type TestPoints[0].NominalWeight 5", "press ConfirmCommand", "wait 1");
                Assert.Equal("ValidationUniqueValue", program.Show("ContentViewModels[0].CenterText"));
                program.Enter("press PrimaryWorkactionViewModel.Command", "press ExitCommand", "wait 1");
                program.Enter(StartTest);
                program.WeighUntilComplete();
                program.Enter("press CompleteTestCommand", "wait 2");
                Assert.Equal("true", program.Show("RoutineTestDataViewModel.IsResultStatusPassed"));
                program.Enter("press ConfirmCommand", "wait 2");

                Assert.Contains("[view] RoutineTestSettingsCenterContent: PRIRONOR.DaVinci.Gui.RoutineTestSettingsSpecificationView", program.Screen);
                Assert.Contains("[view] RoutineTestSettingsCenterContent: PRIRONOR.DaVinci.Gui.RoutineTestSettingsErrorManagementView", program.Screen);
                Assert.Contains("[view] RoutineTestSettingsCenterContent: PRIRONOR.DaVinci.Gui.RoutineTestSettingsPlanningView", program.Screen);
                Assert.Contains("[view] RoutineTestSettingsCenterContent: PRIRONOR.DaVinci.Gui.RoutineTestSettingsProtocolConfigurationView", program.Screen);
                Assert.Equal(0, program.Quit());
            }

            using (var program = new Session(root))
            {
                program.Enter("wait 15", "key TopFlyIn", "check IsRoutineTestsListSelected", "check RoutineTests[0].IsChecked", "press ConfigureRoutineTestCommand", "wait 1");
                Assert.Equal("EC-5g", program.Show("Name"));
                Assert.Equal("RoutineTestTypeNameEC", program.Show("TestType"));
                Assert.Equal("true", program.Show("BlockOnError"));
                Assert.Equal("2", program.Show("RetryCount"));
                Assert.Equal(0, program.Quit());
            }
        }

        /// <summary>
        /// A tolerance profile's readability, environment and allowed units changed in the settings are stored and
        /// shown after a restart.
        /// </summary>
        [Fact]
        public void ToleranceProfileChangesAreStoredAndShownAfterARestart()
        {
            const string Profile = "ToleranceProfilesViewModel.SelectedToleranceProfile.";
            var root = StartTests.MakeTerminalRoot();
            var settings = new[] { "wait 15", "key LeftFlyIn", "press SettingsCommand", "press ShowQualityCommand", "press ShowToleranceProfilesCommand" };
            using (var program = new Session(root))
            {
                program.Enter(settings);
                program.Enter("press ToleranceProfilesListAddCommand", "type " + Profile + "Name TP-Lab", "press " + Profile + "ShowReadabilitySelectionCommand",
                    "select ItemViewModels GlobalReadability2d", "press SelectCommand", "press " + Profile + "ShowEnvironmentSelectionCommand",
                    "select ItemViewModels GlobalEnvironmentModeUnstable", "press SelectCommand", "press ToleranceProfilesEditorShowUnitsCommand",
                    "uncheck " + Profile + "UnitsViewModel.Units[1].IsAllowed", "press ToleranceProfileUnitsBackCommand", "press ToleranceProfileEditorConfirmCommand",
                    "press FinishedCommand", "wait 2");
                Assert.Equal(0, program.Quit());
            }

            using (var program = new Session(root))
            {
                program.Enter(settings);
                program.Enter("press ToleranceProfilesViewModel.ToleranceProfiles[1].SelectCommand", "wait 1");
                Assert.Equal("TP-Lab", program.Show(Profile + "Name"));
                Assert.Equal("GlobalReadability2d", program.Show(Profile + "ReadabilityString"));
                Assert.Equal("GlobalEnvironmentModeUnstable", program.Show(Profile + "EnvironmentString"));
                program.Enter("press ToleranceProfilesEditorShowUnitsCommand", "wait 1");
                Assert.Equal("false", program.Show(Profile + "UnitsViewModel.Units[1].IsAllowed"));
                Assert.Equal(0, program.Quit());
            }
        }

        /// <summary>
        /// A routine test started while the weighing screen counts pieces (a reference of 12 pieces: the display unit is
        /// PCS) weighs in the balance's definition unit, g, and leaves the screen counting pieces when it ends.
        /// </summary>
        [Fact]
        public void ARoutineTestRunsInTheDefinitionUnitAndLeavesTheUsersUnitAsItWas()
        {
            using (var program = new Session(StartTests.MakeTerminalRoot()))
            {
                program.Enter("wait 18", "key TopFlyIn", "press AddMethodCommand", "select MethodTypes 2", "press NextCommand", "type MethodName Bolt count",
                    "press NextCommand", "press FinishCommand", "wait 1", "select Methods 1", "press StartTaskCommand", "wait 2",
                    "type ReferenceNumberOfPieces.ValueText 12", "wait 2");
                Assert.Equal("PCS", program.Show("WeighingViewModel Unit"));
                program.Enter(TestWeight.Skip(1).ToArray());
                program.Enter(AddSensitivityTest);
                program.Enter(StartTest);
                Assert.Equal("g", program.Show("WeighingViewModel Unit"));
                program.WeighUntilComplete();
                program.Enter("press CompleteTestCommand", "wait 2", "press ConfirmCommand", "wait 3");
                Assert.Equal("PCS", program.Show("WeighingViewModel Unit"));
                Assert.Equal(0, program.Quit());
            }
        }

        /// <summary>
        /// A test weight entered on the routine test's work screen, its class left as the step's (the class list's Select
        /// does nothing for the class already chosen), leaves no list open: the next list of the session shows.
        /// </summary>
        [Fact]
        public void ATestWeightEnteredOnTheWorkScreenLeavesLaterSelectionsWorking()
        {
            using (var program = new Session(StartTests.MakeTerminalRoot()))
            {
                program.Enter(TestWeight);
                program.Enter(AddSensitivityTest);
                program.Enter("check RoutineTests[0].IsChecked", "press StartRoutineTestCommand", "press ExecuteStepCommand", "wait 5",
                    "set SelectedTestWeightIndex 1", "press ConfirmTestWeightCommand", "wait 2", "type SelectedTestWeight.Name TW-5c",
                    "type SelectedTestWeight.NominalWeight 5", "press SelectedTestWeight.WeightClassCommand", "check ItemViewModels[3].IsSelected",
                    "press SelectCommand", "press ConfirmCommand", "wait 2");
                program.WeighUntilComplete();
                program.Enter("press CompleteTestCommand", "wait 2", "press ConfirmCommand", "wait 2", "key TopFlyIn", "check IsUserAdjustmentsListSelected",
                    "press ConfigureAdjustmentCommand", "press NumberOfStartTimesCommand", "wait 1");
                Assert.Equal("UserAdjustmentSettingsNumberOfStartTimes", program.Show("Title"));
                Assert.Equal(0, program.Quit());
            }
        }

        /// <summary>MainApplication.exe taking lines while it runs, so that a line may follow what the screen showed.</summary>
        private sealed class Session : System.IDisposable
        {
            private readonly Process _process;
            private readonly StringBuilder _screen = new StringBuilder();

            public Session(string root)
            {
                _process = StartTests.Start(root, "/s:IsLicenseAgreed=true");
                _process.OutputDataReceived += (sender, e) => { };
                _process.ErrorDataReceived += (sender, e) => { lock (_screen) _screen.AppendLine(e.Data); };
                _process.BeginOutputReadLine();
                _process.BeginErrorReadLine();
            }

            public string Screen
            {
                get { lock (_screen) return _screen.ToString(); }
            }

            public void Enter(params string[] lines)
            {
                foreach (var line in lines)
                {
                    _process.StandardInput.WriteLine(line);
                }
            }

            /// <summary>The value the screen shows for the property, or the line telling that no view shows one.</summary>
            public string Show(string property)
            {
                var from = Screen.Length;
                var answer = "[show] " + property + ": ";
                Enter("show " + property);
                string line = null;
                SpinWait.SpinUntil(() =>
                {
                    line = Screen.Substring(from).Split('\n').Select(l => l.TrimEnd('\r'))
                        .FirstOrDefault(l => l.StartsWith(answer) || l.StartsWith("[input] show " + property.Split(' ')[0] + ":"));
                    return line != null || _process.HasExited;
                }, 180000);
                Assert.True(line != null, "No answer to show " + property + (_process.HasExited ? ": the program ended" : string.Empty));
                return line.StartsWith(answer) ? line.Substring(answer.Length) : line;
            }

            /// <summary>
            /// Confirms the executing step until the complete button shows; a weight that does not count (its popup
            /// closed) is weighed again.
            /// </summary>
            public void WeighUntilComplete()
            {
                for (var attempt = 0; attempt < 25; attempt++)
                {
                    var from = Screen.Length;
                    Enter("press ExecuteStepCommand", "wait 4");
                    if (Show("IsCompleteButtonVisible") == "true")
                    {
                        return;
                    }

                    if (Screen.Substring(from).Contains("[view] MainPageMessageBox:"))
                    {
                        Enter("press Workaction1ViewModel.Command");
                    }
                }

                Assert.True(false, "The routine test did not complete.");
            }

            public int Quit()
            {
                Enter("quit");
                Assert.True(_process.WaitForExit(120000), "The terminal application did not end.");
                _process.WaitForExit();
                return _process.ExitCode;
            }

            public void Dispose()
            {
                if (!_process.HasExited)
                {
                    _process.Kill();
                }

                _process.Dispose();
            }
        }
    }
}
