using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the ServiceStateTransition view.
    /// </summary>
    public class ServiceStateTransitionViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<ServiceStateTransitionViewModel> TypeDescriptor;

        static ServiceStateTransitionViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ServiceStateTransitionViewModel>();
        }

        public ServiceStateTransitionViewModel(IContext context, INavigationRoot navigationRoot)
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
