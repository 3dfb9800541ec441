using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Dialog context that tells the user how to get the password reset: for a user name, the
    /// administrator resets the password; for the unblock password (no user management), the
    /// service gives a reset code. Closing the message leaves the dialog.
    /// </summary>
    public class RequestResetPasswordViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<RequestResetPasswordViewModel> TypeDescriptor;

        static RequestResetPasswordViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<RequestResetPasswordViewModel>();
        }

        public RequestResetPasswordViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }

        public void ShowMessageBox(string userName, bool isUnblockPassword)
        {
            var message = isUnblockPassword
                ? LocalizationHelper.Translate("{RequestResetPasswordUnblockPasswordMessage}")
                : LocalizationHelper.Translate("{RequestResetPasswordUserMessage}", userName);
            this.ShowExtraSmallMessageBoxStandalone(
                LocalizationHelper.Translate("{RequestResetPasswordTitle}"),
                MessageBoxIcon.Information,
                Workaction.Accept,
                new Workaction[0],
                message,
                workaction => LeaveContext());
        }
    }
}
