using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the RightFlyInContent view.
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
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }
    }
}
