using System;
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
