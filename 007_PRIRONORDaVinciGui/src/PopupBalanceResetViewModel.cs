using System;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Reset;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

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
            TypeDescriptor.MapProperty("ClosePopupCommand", model => model.ClosePopupCommand);
            TypeDescriptor.MapProperty("ResetBalanceCommand", model => model.ResetBalanceCommand);
        }

        public PopupBalanceResetViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            ClosePopupCommand = new RelayCommand(() => { LeaveContext(); Close(); });
            // The balance reset is the factory reset, as in the login's reset popup.
            ResetBalanceCommand = new RelayCommand(() => ServiceLocator.Default.GetInstance<IResetService>().PerformFactoryReset());
        }

        public ICommand ClosePopupCommand { get; private set; }

        public ICommand ResetBalanceCommand { get; private set; }

        private Action _closeAction;

        /// <summary>
        /// Shows the popup view; <paramref name="closeAction"/> (may be null) runs when the popup
        /// is closed through <see cref="Close"/>.
        /// </summary>
        public void ShowView(string viewKey, Action closeAction)
        {
            _closeAction = closeAction;
            base.ShowView(viewKey, new NavigationTicket());
        }

        /// <summary>
        /// Closes the popup: runs the close action given to ShowView once.
        /// </summary>
        public void Close()
        {
            var closeAction = _closeAction;
            _closeAction = null;
            if (closeAction != null)
            {
                closeAction();
            }
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }
    }
}
