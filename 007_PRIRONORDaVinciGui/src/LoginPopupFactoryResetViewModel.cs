using PRIRONOR.DaVinci.BusinessLogic.Reset;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Login-Popup for factory reset
    /// </summary>
    public class LoginPopupFactoryResetViewModel : NavigatableViewModel
    {
        private static readonly PRIRONOR.Spectra.XamlBridge.Framework.Base.ITypeDescriptor<LoginPopupFactoryResetViewModel> TypeDescriptor;

        static LoginPopupFactoryResetViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<LoginPopupFactoryResetViewModel>();
            TypeDescriptor.MapProperty("ClosePopupCommand", model => model.ClosePopupCommand);
            TypeDescriptor.MapProperty("ResetBalanceCommand", model => model.ResetBalanceCommand);
        }
        
        public LoginPopupFactoryResetViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            ClosePopupCommand = new RelayCommand(HandleClosePopupCommand);
            ResetBalanceCommand = new RelayCommand(HandleResetBalanceCommand);
        }

        public ICommand ClosePopupCommand { get; private set; }

        public ICommand ResetBalanceCommand { get; private set; }

        /// <summary>
        /// This method is called when the navigator enters the context of this navigation node.
        /// This node is the parent node of a navigation chain.
        /// It initiates navigation to the child node.
        /// </summary>
        /// <param name="navigationTicket">
        /// The navigation ticket.
        /// </param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // The base OnEnterContext is not called, so any work the base does on entering this
            // node is skipped.
            ShowView(Navigation.ViewKeys.LoginPopupFactoryReset, navigationTicket);
        }

        /// <summary>
        /// This method is called after the navigator left the context of a child node of this navigation node.
        /// </summary>
        /// <param name="navigationTicket">
        /// The navigation ticket.
        /// </param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // No code required.
        }

        private void HandleClosePopupCommand()
        {
            // Closing the popup only leaves this navigation context and starts no reset.
            LeaveContext();
        }

        /// <summary>
        /// The factory reset starts at once, with no confirmation step or credential check in this
        /// method. The reset service is looked up on every call.
        /// </summary>
        private void HandleResetBalanceCommand()
        {
            var resetService = ServiceLocator.Default.GetInstance<IResetService>();
            resetService.PerformFactoryReset();
        }
    }
}
