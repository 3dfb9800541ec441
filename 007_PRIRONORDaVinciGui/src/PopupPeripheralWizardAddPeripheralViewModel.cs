using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the PopupPeripheralWizardAddPeripheral view.
    /// </summary>
    public class PopupPeripheralWizardAddPeripheralViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<PopupPeripheralWizardAddPeripheralViewModel> TypeDescriptor;

        static PopupPeripheralWizardAddPeripheralViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupPeripheralWizardAddPeripheralViewModel>();
        }

        public PopupPeripheralWizardAddPeripheralViewModel(IContext context, INavigationRoot navigationRoot)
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
