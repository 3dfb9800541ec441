using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the LabXConnecting view.
    /// </summary>
    public class LabXConnectingViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<LabXConnectingViewModel> TypeDescriptor;

        static LabXConnectingViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<LabXConnectingViewModel>();
        }

        public LabXConnectingViewModel(IContext context, INavigationRoot navigationRoot)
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
