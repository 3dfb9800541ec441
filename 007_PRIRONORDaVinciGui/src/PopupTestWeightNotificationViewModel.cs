using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the PopupTestWeightNotification view.
    /// </summary>
    public class PopupTestWeightNotificationViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<PopupTestWeightNotificationViewModel> TypeDescriptor;

        static PopupTestWeightNotificationViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupTestWeightNotificationViewModel>();
        }

        public PopupTestWeightNotificationViewModel(IContext context, INavigationRoot navigationRoot)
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
