using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the PopupBalanceReset view.
    /// </summary>
    public class PopupBalanceResetViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<PopupBalanceResetViewModel> TypeDescriptor;

        static PopupBalanceResetViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupBalanceResetViewModel>();
        }

        public PopupBalanceResetViewModel(IContext context, INavigationRoot navigationRoot)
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
