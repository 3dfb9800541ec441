using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the RequestBalanceReset view.
    /// </summary>
    public class RequestBalanceResetViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<RequestBalanceResetViewModel> TypeDescriptor;

        static RequestBalanceResetViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<RequestBalanceResetViewModel>();
        }

        public RequestBalanceResetViewModel(IContext context, INavigationRoot navigationRoot)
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
