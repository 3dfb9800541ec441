using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the RightFlyIn view.
    /// </summary>
    public class RightFlyInViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<RightFlyInViewModel> TypeDescriptor;

        static RightFlyInViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<RightFlyInViewModel>();
        }

        public RightFlyInViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            ShowView(ViewKeys.RightFlyIn, navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }
    }
}
