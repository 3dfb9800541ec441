using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using System.Text.RegularExpressions;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    public class SystemMessagesTests
    {
        /// <summary>The lines that make the test weight TW-5g, its next calibration yesterday, on the screens.</summary>
        private static readonly string[] TestWeightDueYesterday =
        {
            "wait 15", "key TopFlyIn", "check IsUserAdjustmentsListSelected", "press EditTestWeightsCommand", "press AddIndividualWeightCommand",
            "type SelectedTestWeight.Name TW-5g", "type SelectedTestWeight.NominalWeight 5", "press SelectedTestWeight.WeightClassCommand",
            "check ItemViewModels[3].IsSelected", "press SelectCommand", "press SelectedTestWeight.NextCalibrationDateCommand",
            "press DecrementDayCommand", "press ConfirmCommand", "press ConfirmCommand", "wait 2",
        };

        /// <summary>
        /// With the test weight reminder and the block message in the header, its button opens the summary: a row for
        /// each message; the block row's detail opens the block message, whose close shows the summary again, and the
        /// summary's close closes it. The test weight row's detail, while blocked, closes the summary and opens nothing, so
        /// after the unblock the header's button opens the test weight message once.
        /// </summary>
        [Fact]
        public void TheSummaryListsEachMessageOpensADetailAndCloses()
        {
            string output;
            string views = StartTests.Run(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true /s:TestWeightReminderEnabled=true", TestWeightDueYesterday.Concat(new[]
            {
                "key LeftFlyIn", "press BlockCommand", "press ConfirmCommand", "wait 8", "press ShowSystemMessagesCommand",
                "show SystemMessages Description", "press SystemMessages[1].ShowSystemMessageDetailCommand", "wait 1", "press ClosePopupCommand",
                "wait 1", "press ClosePopupCommand", "wait 1", "show SystemMessages", "press ShowSystemMessagesCommand",
                "press SystemMessages[0].ShowSystemMessageDetailCommand", "wait 1", "press UnblockCommand", "wait 1", "press ConfirmCommand", "wait 3",
                "press ShowSystemMessagesCommand", "wait 1", "press ClosePopupCommand", "wait 1", "quit",
            }).ToArray(), out output);

            Assert.Contains("[show] SystemMessages 1 Description: SystemMessageTitleTestWeight", views);
            Assert.Contains("[show] SystemMessages 2 Description: BalanceBlockSystemMessageDescription", views);
            Assert.Contains("[view] MainPageSystemMessage: PRIRONOR.DaVinci.Gui.PopupBalanceBlockNotificationView", views);
            Assert.Equal(3, Regex.Matches(views, "MainPageSystemMessage: PRIRONOR.DaVinci.Gui.PopupSystemMessagesSummaryView").Count);
            Assert.Contains("[input] show SystemMessages: failed", views);
            Assert.Single(Regex.Matches(views, @"\[input\]").Cast<Match>());
            Assert.Single(Regex.Matches(views, "MainPageSystemMessage: PRIRONOR.DaVinci.Gui.PopupTestWeightNotificationView").Cast<Match>());
        }

        /// <summary>
        /// A test weight whose next calibration has passed is reminded: the header's button opens the test weight
        /// message with the weight as its entry, and its primary action opens the test weight editor.
        /// </summary>
        [Fact]
        public void ATestWeightDueOpensItsMessageWithTheWeight()
        {
            string output;
            string views = StartTests.Run(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true /s:TestWeightReminderEnabled=true", TestWeightDueYesterday.Concat(new[]
            {
                "show SystemMessageCount", "press ShowSystemMessagesCommand", "wait 1", "show Title", "show TestWeights Description",
                "press PrimaryActionCommand", "wait 1", "quit",
            }).ToArray(), out output);

            Assert.Contains("[show] SystemMessageCount: 1", views);
            Assert.Contains("[view] MainPageSystemMessage: PRIRONOR.DaVinci.Gui.PopupTestWeightNotificationView", views);
            Assert.Contains("[show] Title: SystemMessageTitleTestWeight", views);
            Assert.Contains("[show] TestWeights 1 Description: TW-5g", views);
            Assert.Equal(2, Regex.Matches(views, "MainPageOverlayLevel2: PRIRONOR.DaVinci.Gui.TestWeightEditorView").Count);
            Assert.DoesNotContain("[input]", views);
        }

        /// <summary>
        /// A block password set in the general settings: the block asks for it, and the login view (the error screen
        /// of the standalone content shown after it) refuses a wrong one and unblocks with the right one.
        /// </summary>
        [Fact]
        public void TheLoginViewTakesTheBlockPassword()
        {
            string output;
            string views = StartTests.Run(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true", new[]
            {
                "wait 15", "key LeftFlyIn", "press SettingsCommand", "press ShowGeneralCommand", "press UnblockPasswordCommand",
                "type NewPassword Bl0ck!pw", "type CheckPassword Bl0ck!pw", "press ConfirmCommand", "press FinishedCommand", "wait 1",
                "key LeftFlyIn", "press BlockCommand", "press NextCommand", "type Password Bl0ck!pw", "press ConfirmCommand", "wait 8",
                "type Password wrong", "press UnblockCommand", "wait 1", "show Title", "press Workaction1ViewModel.Command", "wait 1",
                "type Password Bl0ck!pw", "press UnblockCommand", "wait 1", "press ConfirmCommand", "wait 2", "quit",
            }, out output);

            Assert.Contains("Block state changed from " + BlockState.Unblocked + " to BlockedManually.", output);
            Assert.Contains("[show] Title: LoginViewUnblockErrorTitle", views);
            Assert.Contains("[view] MainPageDialog: PRIRONOR.DaVinci.Gui.PopupUnblockView", views);
            Assert.Contains("Block state changed from BlockedManually to " + BlockState.Unblocked + ".", output);
            Assert.DoesNotContain("[input]", views);
        }
    }
}
