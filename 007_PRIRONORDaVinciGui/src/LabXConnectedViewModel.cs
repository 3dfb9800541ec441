using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the LabXConnected view.
    /// </summary>
    public class LabXConnectedViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<LabXConnectedViewModel> TypeDescriptor;

        static LabXConnectedViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<LabXConnectedViewModel>();
        }

        public LabXConnectedViewModel(IContext context, INavigationRoot navigationRoot)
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
