using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the PopupBalanceBlockNotification view: the popup of the
    /// balance block message, worded as the login view words the block (who may unblock, when and why
    /// the balance was blocked). It has no primary action.
    /// </summary>
    public class PopupBalanceBlockNotificationViewModel : PopupNotificationViewModelBase
    {
        private static readonly ITypeDescriptor<PopupBalanceBlockNotificationViewModel> TypeDescriptor;

        static PopupBalanceBlockNotificationViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupBalanceBlockNotificationViewModel>();
            MapProperties(TypeDescriptor);
        }

        public PopupBalanceBlockNotificationViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        protected override string ViewKey
        {
            get { return ViewKeys.PopupBalanceBlockNotification; }
        }

        protected override void UpdateProperties()
        {
            IDaVinciApplication application = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
            // The text names who may unblock; {2} of the text without user and password names the
            // unblock button.
            string message = SystemSettings.Security.UserManagementEnabled ? "{BalanceBlockSystemMessageWithUser}"
                : BlockSettings.ValidateBlockPassword(string.Empty) ? "{BalanceBlockSystemMessageNoUserNoPassword}" : "{BalanceBlockSystemMessageNoUser}";
            string reason = "{BalanceBlockReasonManual}";
            switch (application.BlockState)
            {
                case BlockState.BlockedAdjustmentFailed:
                    reason = "{BalanceBlockReasonAdjustmentFailed}";
                    break;
                case BlockState.BlockedTestFailed:
                    reason = "{BalanceBlockReasonTestFailed}";
                    break;
                case BlockState.BlockedCalibrationExpired:
                    reason = "{BalanceBlockReasonCalibrationExpired}";
                    break;
            }

            Title = SystemMessage.Description;
            Description = LocalizationHelper.Translate(message,
                application.BlockDate.HasValue ? application.BlockDate.Value.ToDateTimeString() : string.Empty,
                LocalizationHelper.Translate(reason),
                LocalizationHelper.Translate("{BalanceBlockSystemMessageNoUserNoPasswordUnblockBalanceReference}"));
            PrimaryActionLabel = string.Empty;
        }

        protected override void OnPrimaryAction()
        {
        }

        protected override void ReleaseResources()
        {
        }
    }
}
