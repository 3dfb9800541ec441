using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    public class UserGroupTests
    {
        /// <summary>
        /// With user management switched on, the administrator adds the groups Weighers (with the right to cancel
        /// tasks) and Scratch. After a restart Weighers still has that right and no other, Scratch is deleted, and a
        /// new group named Tmp is discarded again.
        /// </summary>
        [Fact]
        public void AGroupsRightsAreKeptOverARestartAndAGroupOfYourOwnIsDeleted()
        {
            string output;
            var root = StartTests.MakeTerminalRoot();
            StartTests.Run(root, "/s:IsLicenseAgreed=true", new[]
            {
                "wait 18", "key LeftFlyIn", "press SettingsCommand", "press ShowGeneralCommand", "press UserManagementModeCommand",
                "check ItemViewModels[0].IsSelected", "press SelectCommand", "press PrimaryWorkactionViewModel.Command", "type NewPassword Adm1n!pw",
                "type CheckPassword Adm1n!pw", "press ConfirmCommand", "press FinishedCommand", "key LeftFlyIn", "press UserSettingsCommand",
                "check IsGroupsSelected", "press AddCommand", "type SelectedGroup.GroupName Weighers", "check SelectedGroup.IsCancelTaskEnabled",
                "press GroupConfirmCommand", "press AddCommand", "type SelectedGroup.GroupName Scratch", "press GroupConfirmCommand",
                "press FinishedCommand", "quit"
            }, out output);
            var views = StartTests.Run(root, string.Empty, new[]
            {
                "wait 18", "type UserName UserNameAdministrator", "type Password Adm1n!pw", "press LoginCommand", "key LeftFlyIn",
                "press UserSettingsCommand", "check IsGroupsSelected", "check Groups[5].IsChecked", "show SelectedGroup.GroupName",
                "show SelectedGroup.IsCancelTaskEnabled", "show SelectedGroup.IsOverwriteResultEnabled", "press GroupBackCommand",
                "check Groups[4].IsChecked", "show SelectedGroup.GroupName", "press DeleteGroupCommand", "press PrimaryWorkactionViewModel.Command",
                "wait 1", "press AddCommand", "type SelectedGroup.GroupName Tmp", "press GroupBackCommand", "press PrimaryWorkactionViewModel.Command",
                "wait 1", "show Groups GroupName", "press FinishedCommand", "quit"
            }, out output);

            Assert.Contains("[show] SelectedGroup.GroupName: Weighers", views);
            Assert.Contains("[show] SelectedGroup.IsCancelTaskEnabled: true", views);
            Assert.Contains("[show] SelectedGroup.IsOverwriteResultEnabled: false", views);
            Assert.Contains("[show] SelectedGroup.GroupName: Scratch", views);
            var afterDelete = views.Substring(views.LastIndexOf("[show] Groups 1 GroupName"));
            Assert.Contains("[show] Groups 5 GroupName: Weighers", afterDelete);
            Assert.DoesNotContain("Scratch", afterDelete);
            Assert.DoesNotContain("Tmp", afterDelete);
        }

        /// <summary>
        /// A new group given the name of an existing group (Dosers), or a name with a leading space, is refused on the
        /// group page with the validation message; the group is then named Mixers and stored, and Dosers is kept.
        /// </summary>
        [Fact]
        public void ATakenOrBadlySpacedGroupNameIsRefusedOnThePageAndNothingIsDeleted()
        {
            string output;
            var views = StartTests.Run(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true", new[]
            {
                "wait 18", "key LeftFlyIn", "press SettingsCommand", "press ShowGeneralCommand", "press UserManagementModeCommand",
                "check ItemViewModels[0].IsSelected", "press SelectCommand", "press PrimaryWorkactionViewModel.Command", "type NewPassword Adm1n!pw",
                "type CheckPassword Adm1n!pw", "press ConfirmCommand", "press FinishedCommand", "key LeftFlyIn", "press UserSettingsCommand",
                "check IsGroupsSelected", "press AddCommand", "type SelectedGroup.GroupName Dosers", "press GroupConfirmCommand", "wait 1",
                "press AddCommand", "type SelectedGroup.GroupName Dosers", "show VisibleStatusBar Message", "type SelectedGroup.GroupName  Mixers",
                "show VisibleStatusBar Message", "show SelectedGroup.GroupName", "type SelectedGroup.GroupName Mixers", "press GroupConfirmCommand",
                "wait 1", "show Groups GroupName", "press FinishedCommand", "quit"
            }, out output);

            Assert.Contains("[show] VisibleStatusBar Message: ValidationUniqueValue", views);
            Assert.Contains("[show] VisibleStatusBar Message: ValidationBoundarySpaces", views);
            Assert.Contains("[show] SelectedGroup.GroupName: UserManagementNewGroupName", views);
            Assert.Contains("[show] Groups 1 GroupName: Dosers", views);
            Assert.Contains("[show] Groups 6 GroupName: Mixers", views);
        }
    }
}
