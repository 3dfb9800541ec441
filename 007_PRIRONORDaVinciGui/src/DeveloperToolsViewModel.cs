using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the DeveloperTools view.
    /// </summary>
    public class DeveloperToolsViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<DeveloperToolsViewModel> TypeDescriptor;

        static DeveloperToolsViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<DeveloperToolsViewModel>();
        }

        public DeveloperToolsViewModel(IContext context, INavigationRoot navigationRoot)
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
