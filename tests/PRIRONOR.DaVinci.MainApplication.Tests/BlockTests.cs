using PRIRONOR.DaVinci.BusinessLogic.Application;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    public class BlockTests
    {
        /// <summary>
        /// Blocks the terminal from the left fly-in, opens the block message from the header, unblocks from the login
        /// view (no block password is set) in the unblock popup; the block state goes back to Unblocked, the message goes,
        /// and the next start is unblocked.
        /// </summary>
        [Fact]
        public void ABlockedTerminalShowsItsBlockMessageAndIsUnblockedFromTheScreensOverARestart()
        {
            string root = StartTests.MakeTerminalRoot();
            string output;
            string views = StartTests.Run(root, "/s:IsLicenseAgreed=true", new[]
            {
                "wait 15", "key LeftFlyIn", "press BlockCommand", "press ConfirmCommand", "wait 8",
                "press ShowSystemMessagesCommand", "press ClosePopupCommand",
                "press UnblockCommand", "press ConfirmCommand", "wait 2", "show SystemMessageCount", "quit",
            }, out output);

            Assert.Contains("Block state changed from " + BlockState.Unblocked + " to BlockedManually.", output);
            Assert.Contains("[view] MainPageSystemMessage: PRIRONOR.DaVinci.Gui.PopupBalanceBlockNotificationView", views);
            Assert.Contains("[view] MainPageDialog: PRIRONOR.DaVinci.Gui.PopupUnblockView", views);
            Assert.Contains("Block state changed from BlockedManually to " + BlockState.Unblocked + ".", output);
            Assert.Contains("[show] SystemMessageCount: 0", views);

            views = StartTests.Run(root, string.Empty, new[] { "show SystemMessageCount", "quit" }, out output);
            Assert.Contains("BlockState " + BlockState.Unblocked, output);
            Assert.Contains("[show] SystemMessageCount: 0", views);
        }
    }
}
