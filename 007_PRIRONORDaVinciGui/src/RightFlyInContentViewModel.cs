using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the RightFlyInContent view; its frames show the
    /// protocol of the running task.
    /// </summary>
    public class RightFlyInContentViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<RightFlyInContentViewModel> TypeDescriptor;

        static RightFlyInContentViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<RightFlyInContentViewModel>();
        }

        public RightFlyInContentViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            ShowView(ViewKeys.RightFlyInContent, navigationTicket);
            NavigationRoot.NavigateToContext(ScopeKeys.RightFlyInContent, ContextKeys.TaskProtocol);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }
    }
}
