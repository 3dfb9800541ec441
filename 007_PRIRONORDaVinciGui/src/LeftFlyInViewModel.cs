using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the LeftFlyIn view.
    /// </summary>
    public class LeftFlyInViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<LeftFlyInViewModel> TypeDescriptor;

        static LeftFlyInViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<LeftFlyInViewModel>();
        }

        public LeftFlyInViewModel(IContext context, INavigationRoot navigationRoot)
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
