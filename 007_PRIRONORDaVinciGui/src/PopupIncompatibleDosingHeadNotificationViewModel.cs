using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the PopupIncompatibleDosingHeadNotification view.
    /// </summary>
    public class PopupIncompatibleDosingHeadNotificationViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<PopupIncompatibleDosingHeadNotificationViewModel> TypeDescriptor;

        static PopupIncompatibleDosingHeadNotificationViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupIncompatibleDosingHeadNotificationViewModel>();
        }

        public PopupIncompatibleDosingHeadNotificationViewModel(IContext context, INavigationRoot navigationRoot)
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
