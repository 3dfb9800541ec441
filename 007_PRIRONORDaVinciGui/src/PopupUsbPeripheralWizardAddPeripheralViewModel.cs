using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the PopupUsbPeripheralWizardAddPeripheral view.
    /// </summary>
    public class PopupUsbPeripheralWizardAddPeripheralViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<PopupUsbPeripheralWizardAddPeripheralViewModel> TypeDescriptor;

        static PopupUsbPeripheralWizardAddPeripheralViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupUsbPeripheralWizardAddPeripheralViewModel>();
        }

        public PopupUsbPeripheralWizardAddPeripheralViewModel(IContext context, INavigationRoot navigationRoot)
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
