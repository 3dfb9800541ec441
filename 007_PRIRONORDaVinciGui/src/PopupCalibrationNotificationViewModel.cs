using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the PopupCalibrationNotification view.
    /// </summary>
    public class PopupCalibrationNotificationViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<PopupCalibrationNotificationViewModel> TypeDescriptor;

        static PopupCalibrationNotificationViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupCalibrationNotificationViewModel>();
        }

        public PopupCalibrationNotificationViewModel(IContext context, INavigationRoot navigationRoot)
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
