using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the ErrorScreen view.
    /// </summary>
    public class ErrorScreenViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<ErrorScreenViewModel> TypeDescriptor;

        static ErrorScreenViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ErrorScreenViewModel>();
        }

        public ErrorScreenViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            ShowView(Navigation.ViewKeys.ErrorScreen, navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }
    }
}
