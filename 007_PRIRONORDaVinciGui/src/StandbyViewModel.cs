using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the Standby view.
    /// </summary>
    public class StandbyViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<StandbyViewModel> TypeDescriptor;

        static StandbyViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<StandbyViewModel>();
        }

        public StandbyViewModel(IContext context, INavigationRoot navigationRoot)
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
