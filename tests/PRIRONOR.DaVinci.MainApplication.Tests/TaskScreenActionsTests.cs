using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    public class TaskScreenActionsTests
    {
        /// <summary>
        /// On the factory general-weighing task with two results: the first result is excluded in the task protocol
        /// (Exclude is enabled in the normal block state) and shows as excluded; More actions -> Cancel task cancels the
        /// task, and the protocol of the task started in its place is empty.
        /// </summary>
        [Fact]
        public void AResultIsExcludedInTheProtocolAndCancelTaskFromMoreActionsEndsTheTask()
        {
            string output;
            var views = StartTests.Run(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true", new[]
            {
                "wait 18", "press AddResultCommand", "wait 6", "press AddResultCommand", "wait 2", "key RightFlyIn",
                "check ListEntries[0].IsSelected", "show IsExcludeItemEnabled", "press ExcludeItemCommand", "press PrimaryWorkactionViewModel.Command",
                "wait 2", "show ListEntries IsQuickStateExcluded", "press MoreCommand", "press ContentViewModels[1].Command", "wait 3",
                "show ListEntries", "quit"
            }, out output);

            Assert.Contains("[show] IsExcludeItemEnabled: true", views);
            Assert.Contains("[show] ListEntries 1 IsQuickStateExcluded: true", views);
            Assert.Contains("[show] ListEntries 2 IsQuickStateExcluded: false", views);
            Assert.Contains("WeighingTaskService - CancelTask", output);
            Assert.Contains("[show] ListEntries: 0 rows", views);
        }

        /// <summary>
        /// More actions -> Task settings on a running task opens the settings of the task's method; a comment typed
        /// there and confirmed is shown when the task settings are opened again.
        /// </summary>
        [Fact]
        public void TaskSettingsFromMoreActionsOpenTheSettingsOfTheTasksMethodAndKeepAChange()
        {
            string output;
            var views = StartTests.Run(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true", new[]
            {
                "wait 18", "press AddResultCommand", "wait 2", "press MoreCommand", "press ContentViewModels[0].Command", "wait 3",
                "show MethodName", "type Comment Lot 7", "press ConfirmCommand", "wait 3", "press MoreCommand",
                "press ContentViewModels[0].Command", "wait 3", "show Comment", "quit"
            }, out output);

            Assert.Contains("[view] MainPageOverlay: PRIRONOR.DaVinci.Gui.MethodSettingsView", views);
            Assert.Contains("[show] MethodName: General Weighing", views);
            Assert.Contains("[show] Comment: Lot 7", views);
        }
    }
}
