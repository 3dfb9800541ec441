using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the PopupBalanceBlockNotification view.
    /// </summary>
    public class PopupBalanceBlockNotificationViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<PopupBalanceBlockNotificationViewModel> TypeDescriptor;

        static PopupBalanceBlockNotificationViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupBalanceBlockNotificationViewModel>();
        }

        public PopupBalanceBlockNotificationViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }
    }
}
