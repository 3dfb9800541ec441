using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the FirmwareUpdateEntry view.
    /// </summary>
    public class FirmwareUpdateEntryViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<FirmwareUpdateEntryViewModel> TypeDescriptor;

        static FirmwareUpdateEntryViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<FirmwareUpdateEntryViewModel>();
        }

        public FirmwareUpdateEntryViewModel(IContext context, INavigationRoot navigationRoot)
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
