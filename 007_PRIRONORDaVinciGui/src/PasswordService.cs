/*
 * Lets callers show, hide and query a password popup that lives as a context in the navigation
 * root's dialog scope, and signals bindings when that scope changes. Each show method checks it is
 * on the UI thread, fetches the registered PopupPasswordViewModel, navigates the dialog scope to
 * the popup context and then sets up the view model for change or enter mode.
 * PasswordVerificationResult carries the outcome of a check plus optional popup text. The
 * ContextNavigated subscription made in the constructor is removed in Dispose.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Outcome of a password check; PopupContent is null unless the two-argument constructor gives
    /// it.
    /// </summary>
    public class PasswordVerificationResult
    {
        public PasswordVerificationResult(bool verificationPassed)
        {
            VerificationPassed = verificationPassed;
            PopupContent = null;
        }

        public PasswordVerificationResult(bool verificationPassed, string popupContent)
        {
            VerificationPassed = verificationPassed;
            PopupContent = popupContent;
        }

        public bool VerificationPassed
        {
            get; private set;
        }

        public string PopupContent
        {
            get; private set;
        }
    }

    public class PasswordService : IPasswordService, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Supplies the dialog scope's active context, the popup's view model and navigation in and
        /// out of it.
        /// </summary>
        private INavigationRoot _navigationRoot;

        #region Ctor, Dispose

        public PasswordService(INavigationRoot navigationRoot)
        {
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
            // Detached in Dispose(bool); until then the navigation root keeps this service
            // referenced.
            _navigationRoot.ContextNavigated += NavigationRootOnContextNavigated;
        }

        #endregion Ctor, Dispose

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IPasswordService

        /// <summary>
        /// Cancel is enabled by default; resultCallback is null-checked here and again in the
        /// overload.
        /// </summary>
        public void ShowChangePasswordDialog(string title, PasswordVerification oldPasswordVerification, Action<Workaction, string> resultCallback)
        {
            ShowChangePasswordDialog(title, oldPasswordVerification, ParameterHelper.ThrowIfNull(resultCallback, "resultCallback"), true);
        }

        public void ShowChangePasswordDialog(string title, PasswordVerification oldPasswordVerification, Action<Workaction, string> resultCallback, bool isCancelEnabled)
        {
            CheckUiThread();
            // Fetched before navigating, so a missing view model throws without opening the
            // dialog.
            PopupPasswordViewModel popupPasswordViewModel = RetrieveViewModel();
            _navigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.PopupPassword);
            // Navigation happens first, then the view model is set to change mode with the
            // caller's callback.
            popupPasswordViewModel.ShowChangeDialog(title, oldPasswordVerification, ParameterHelper.ThrowIfNull(resultCallback, "resultCallback"), isCancelEnabled);
        }

        public void ShowEnterPasswordDialog(string title, string label, PasswordVerification passwordVerification, Action<Workaction, string> resultCallback, bool isCancelEnabled)
        {
            CheckUiThread();
            PopupPasswordViewModel popupPasswordViewModel = RetrieveViewModel();
            _navigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.PopupPassword);
            // Sets the view model to enter mode with the given label; results come back through
            // resultCallback as a Workaction and a string.
            popupPasswordViewModel.ShowEnterDialog(title, label, passwordVerification, ParameterHelper.ThrowIfNull(resultCallback, "resultCallback"), isCancelEnabled);
        }

        public void HideDialog()
        {
            CheckUiThread();
            // Do not deactivate our popup if it's not active as we don't know how we would deactivate.

            var key = _navigationRoot.GetActiveContextKey(ScopeKeys.Dialog);
            // Leaves the dialog scope only when the password popup is its active context, so
            // another active dialog stays open.
            if (ContextKeys.PopupPassword.Equals(key))
            {
                _navigationRoot.LeaveContext(ScopeKeys.Dialog);
            }
        }

        public bool IsDialogShown
        {
            get
            {
                CheckUiThread();
                return ContextKeys.PopupPassword.Equals(_navigationRoot.GetActiveContextKey(ScopeKeys.Dialog));
            }
        }

        public bool IsExclusiveDialogShown
        {
            get
            {
                // Shown without a cancel option counts as exclusive; the && means the view model
                // is fetched only when the dialog is shown.
                return IsDialogShown && !RetrieveViewModel().IsCancelEnabled;
            }
        }

        #endregion IPasswordService

        #region Private Methods

        private PopupPasswordViewModel RetrieveViewModel()
        {
            // The as-cast makes a view model of another type count as not registered.
            var popupPasswordviewModel = _navigationRoot.GetContextViewModel(ScopeKeys.Dialog, ContextKeys.PopupPassword) as PopupPasswordViewModel;
            if (popupPasswordviewModel == null)
            {
                throw new InvalidOperationException("PopupPasswordViewModel is required, but has not been registered.");
            }

            return popupPasswordviewModel;
        }

        private void NavigationRootOnContextNavigated(object sender, NavigatedEventArgs args)
        {
            if (ScopeKeys.Dialog.Equals(args.ScopeKey))
            {
                // An empty property name tells bindings that every property may have changed, so
                // IsDialogShown and IsExclusiveDialogShown are read again.
                FirePropertyChanged(string.Empty);
            }
        }

        private void FirePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static void CheckUiThread()
        {
            // The thread test uses the application's dispatcher, not the navigation root.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("PasswordService must be used on UI thread.");
            }
        }

        #endregion Private Methods

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _navigationRoot.ContextNavigated -= NavigationRootOnContextNavigated;
            }
        }

        #endregion IDisposable
    }
}
