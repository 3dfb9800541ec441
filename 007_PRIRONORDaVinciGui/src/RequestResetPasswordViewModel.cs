using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the RequestResetPassword view.
    /// </summary>
    public class RequestResetPasswordViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<RequestResetPasswordViewModel> TypeDescriptor;

        static RequestResetPasswordViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<RequestResetPasswordViewModel>();
        }

        public RequestResetPasswordViewModel(IContext context, INavigationRoot navigationRoot)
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
