using System;
using System.Text;
using LabXHost;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    /// <summary>
    /// LabX calls beyond the session, through the LabX stand-in's client on the running terminal's LabX port: each
    /// answers with the terminal's values, acts on the screens it names and leaves the program running.
    /// </summary>
    public sealed class LabXCallsTests : IClassFixture<LabXTerminal>
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        private readonly LabXTerminal _terminal;

        public LabXCallsTests(LabXTerminal terminal)
        {
            _terminal = terminal;
        }

        [Fact]
        public void AnAdjustmentWithALabXScheduleTriggerReportsItsResultAndTheTerminalGoesOn()
        {
            using (var labX = _terminal.Connect())
            {
                labX.Weighing.PerformAdjustment(new PerformAdjustmentRequest
                {
                    Trigger = AdjustmentTrigger.Minute,
                    UserName = "Analyst",
                    ResultMessageMode = ResultMessageMode.Off,
                    AdjustmentId = new RpcGuid { GuidBytes = Encoding.ASCII.GetBytes(Guid.NewGuid().ToString("N")) },
                });
                Assert.True(((OnPerformAdjustmentNotification)labX.Await("OnPerformAdjustment", Wait).Argument).AdjustmentStartedSuccessfully);

                Notification result = labX.Await("OnAdjustmentResultCreated", TimeSpan.FromSeconds(60));
                Assert.NotNull(result);
                Assert.Equal(AdjustmentTrigger.Minute, ((OnAdjustmentResultCreatedNotification)result.Argument).Result.Trigger);
                Assert.Equal("XPR6U", labX.Common.GetInstrumentInfo().InstrumentType);
            }
        }

        [Fact]
        public void TheBalanceSettingsAreReadAndTheLocalizationIsSetWithTheTerminalsValues()
        {
            using (var labX = _terminal.Connect())
            {
                ToleranceProfile profile = labX.Data.ReadToleranceProfiles().ToleranceProfiles[0];
                Assert.Contains(MassUnit.Microgram, profile.AllowedUnits);
                Assert.Equal(ReadabilitySetting.Readability1d, profile.WeighingSetting.ReadabilitySetting);
                Assert.Equal(AdjustmentType.Internal, labX.Data.ReadAdjustmentDefinition().AdjustmentDefinition.AdjustmentType);

                labX.Common.SetLocalization(new SetLocalizationRequest { KeyboardLocale = "de", DateDisplayFormat = DateDisplayFormat.MMddyyyy });
            }
        }

        [Fact]
        public void AZeroAndATareThatAreNotImmediateAnswerDoneWithAMeasurement()
        {
            using (var labX = _terminal.Connect())
            {
                labX.Weighing.DoZero(new DoZeroRequest { Immediate = false });
                var zero = (DoZeroAnswer)labX.Await("OnDoZero", Wait).Argument;
                Assert.Equal(ZeroingResult.Done, zero.Result);
                Assert.NotNull(zero.Measurement);

                labX.Weighing.DoTare(new DoTareRequest { Immediate = false });
                var tare = (DoTareAnswer)labX.Await("OnDoTare", Wait).Argument;
                Assert.Equal(TaringResult.Done, tare.Result);
                Assert.NotNull(tare.Measurement);
            }
        }

        [Fact]
        public void TheWindowsStatesAndScreensThatLabXAsksForShowOnTheTerminal()
        {
            using (var labX = _terminal.Connect())
            {
                labX.Gui.ShowHomeScreen(new ShowHomeScreenRequest { WindowId = "Home", Context = new LabXScreenContext() });
                Assert.True(_terminal.Shows(null, "[view] MainPageLabXContent: PRIRONOR.DaVinci.Gui.LabXHomeView"));
                labX.Gui.ShowWeighingScreen(new ShowWeighingScreenRequest { WindowId = "Weighing", Context = new LabXScreenContext(), Instruction = "Place the sample" });
                Assert.True(_terminal.Shows("show Instruction", "[show] Instruction: Place the sample"));

                labX.Gui.SetSmartTrac(new SetSmartTracRequest { SmartTrac = new LabXSmartTrac { IsEnabled = true, TargetUnit = MassUnit.Gram, TargetValue = new RpcDecimal { Low = 5 } } });
                Assert.True(_terminal.Shows("show LabXSmartTracableVm TargetWeight", "[show] LabXSmartTracableVm TargetWeight: 5"));
                labX.Gui.SetTaskState(new SetTaskStateRequest { Text = "Sample", Icon = "Task.png", Animation = IconAnimation.Rotate });
                Assert.True(_terminal.Shows("show TaskState", "[show] TaskState: Running"));
                labX.Gui.DisplaySystemState(new DisplaySystemStateRequest { Severity = SystemStateSeverity.Warning, InfoCount = 3, IsButtonVisible = true });
                Assert.True(_terminal.Shows("show SystemMessageCount", "[show] SystemMessageCount: 3"));
                labX.Gui.SetFlyInState(new SetFlyInStateRequest { FlyInHandle = FlyInHandle.Left, FlyInState = FlyInState.Shown });
                Assert.True(_terminal.Shows("show ViewState", "[show] ViewState: Shown"));
                labX.Gui.ShowTestExecutionUI(new ShowTestExecutionUIRequest { WindowId = "Test", TitleInfo = new LabXScreenTitleInfo { Title = "Routine test" } });
                Assert.True(_terminal.Shows("show Line1", "[show] Line1: Routine test"));
                // A manual operation that the terminal does not have is refused.
                Assert.Throws<InstrumentArgumentException>(() => labX.Gui.ShowManualOperationScreen(new ShowManualOperationScreenRequest { WindowId = "Manual", Id = "None" }));

                labX.Gui.ShowBalanceInfoScreen(new ShowLabXWindowRequestBase { WindowId = "Info" });
                Assert.True(_terminal.Shows(null, "[view] MainPageOverlay: PRIRONOR.DaVinci.Gui.BalanceInfoView"));
                Assert.Equal("Info", labX.Gui.ShowSettingsScreen(new ShowSettingsScreenRequest { WindowId = "Settings", UserPermissions = new Permission[0] }).PreviousWindowId);
                Assert.True(_terminal.Shows(null, "[view] MainPageOverlay: PRIRONOR.DaVinci.Gui.SystemSettingsHostView"));
                labX.Gui.ShowInclinometerWizard(new ShowLabXWindowRequestBase { WindowId = "Leveling" });
                Assert.True(_terminal.Shows(null, "PRIRONOR.DaVinci.Gui.LevelingAidView"));
                labX.Gui.CancelDaVinciScreen();
            }
        }
    }
}
