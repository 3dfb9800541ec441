using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    public class ExternalAdjustmentTests
    {
        /// <summary>
        /// A user session on MainApplication.exe with the balance on the load-cell mock: a test weight made on the
        /// screens (actual weight, next calibration date), the adjustment strategy set to external, the adjustment
        /// started; the mock takes the empty pan, the test weight chosen on the work screen and the unloaded pan, and
        /// the adjustment ends passed and is listed in the adjustment history; left after its details, the history
        /// lets the settings open.
        /// </summary>
        [Fact]
        public void AnExternalAdjustmentWithATestWeightChosenOnTheScreensRunsToAPassedResultInTheHistory()
        {
            string output;
            var views = StartTests.Run(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true", new[]
            {
                "wait 18", "key TopFlyIn", "check IsUserAdjustmentsListSelected",
                "press EditTestWeightsCommand", "press AddIndividualWeightCommand", "type SelectedTestWeight.Name TW-5g",
                "type SelectedTestWeight.NominalWeight 5", "type SelectedTestWeight.ActualWeight 5",
                "press SelectedTestWeight.WeightClassCommand", "check ItemViewModels[3].IsSelected", "press SelectCommand",
                "press SelectedTestWeight.NextCalibrationDateCommand", "press IncrementYearCommand", "press ConfirmCommand",
                "press ConfirmCommand", "wait 1", "press ConfigureAdjustmentCommand", "press StrategyCommand",
                "check ItemViewModels[1].IsSelected", "press SelectCommand", "press ConfirmCommand", "wait 1",
                "check AdjustmentViewModels[0].IsChecked", "press StartAdjustmentCommand", "wait 2",
                "press Workaction1ViewModel.Command", "wait 4", "set SelectedTestWeightIndex 0", "press ConfirmTestWeightCommand",
                "wait 15", "show AdjustmentDataViewModel.IsAdjustmentPassed", "press ConfirmCommand", "wait 2", "key LeftFlyIn",
                "press AdjustmentHistoryCommand", "wait 2", "show ShownItems[0].Title", "press ShownItems[0].PressedCommand", "wait 1",
                "show AdjustmentDataViewModel.MessageOverview", "press ExitCommand", "wait 1", "key LeftFlyIn",
                "press SettingsCommand", "quit"
            }, out output);

            Assert.Contains("[view] ExternalAdjustmentWorkScreenContent: PRIRONOR.DaVinci.Gui.ExternalAdjustmentZeroView", views);
            Assert.Contains("[view] ExternalAdjustmentWorkScreenContent: PRIRONOR.DaVinci.Gui.ExternalAdjustmentWeightView", views);
            Assert.Contains("[show] AdjustmentDataViewModel.IsAdjustmentPassed: true", views);
            Assert.Contains("[show] ShownItems[0].Title: AdjustmentTypeNameExternal", views);
            Assert.Contains("[show] AdjustmentDataViewModel.MessageOverview: AdjustmentSuccessMessage", views);
            Assert.Contains("[view] MainPageOverlay: PRIRONOR.DaVinci.Gui.SystemSettingsHostView", views);
            Assert.DoesNotContain("[input]", views);
        }

        /// <summary>
        /// On a terminal with no test weight, the external adjustment's work screen has none to offer: after its
        /// popup the operator enters one in the test weight editor (its class chosen from the classes offered), and
        /// the adjustment runs on the load-cell mock to a passed result.
        /// </summary>
        [Fact]
        public void AnExternalAdjustmentWithATestWeightEnteredOnItsWorkScreenRunsToAPassedResult()
        {
            string output;
            var views = StartTests.Run(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true", new[]
            {
                "wait 18", "key TopFlyIn", "check IsUserAdjustmentsListSelected",
                "press ConfigureAdjustmentCommand", "press StrategyCommand", "check ItemViewModels[1].IsSelected", "press SelectCommand",
                "press ConfirmCommand", "wait 1", "check AdjustmentViewModels[0].IsChecked", "press StartAdjustmentCommand", "wait 2",
                "press Workaction1ViewModel.Command", "wait 4", "press Workaction1ViewModel.Command", "wait 1",
                "type SelectedTestWeight.Name TW-3g", "type SelectedTestWeight.NominalWeight 3", "type SelectedTestWeight.ActualWeight 3",
                "press SelectedTestWeight.WeightClassCommand", "check ItemViewModels[3].IsSelected", "press SelectCommand",
                "press SelectedTestWeight.NextCalibrationDateCommand", "press IncrementYearCommand", "press ConfirmCommand",
                "press ConfirmCommand", "wait 15", "show AdjustmentDataViewModel.IsAdjustmentPassed", "quit"
            }, out output);

            Assert.Contains("[view] ExternalAdjustmentWorkScreenContent: PRIRONOR.DaVinci.Gui.ExternalAdjustmentWeightView", views);
            Assert.Contains("[show] AdjustmentDataViewModel.IsAdjustmentPassed: true", views);
            Assert.DoesNotContain("[input]", views);
        }
    }
}
