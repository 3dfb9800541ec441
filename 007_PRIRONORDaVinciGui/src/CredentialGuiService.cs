using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Net;

using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Service to let the GUI Layer show a dialog for the user to changed its password
    /// </summary>
    public class CredentialGuiService : ICredentialGuiService, INotifyPropertyChanged, IDisposable
    {
        private readonly INavigationRoot _navigationRoot;

        /// <summary>Occurs when a property value changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Constructor subscribes to the navigation changes of the given navigation root.
        /// </summary>
        public CredentialGuiService (INavigationRoot navigationRoot)
        {
            // Throws on a null root. Subscribing here lets IsDialogShown bindings follow any
            // navigation in the dialog scope, not only calls made through this service.
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
            _navigationRoot.ContextNavigated += NavigationRootOnContextNavigated;
        }

        /// <summary>
        /// Shows a dialog for the user to change his credential
        /// </summary>
        /// <param name="title">Title of the dialog</param>
        /// <param name="existingCredential">Existing credential object</param>
        /// <param name="credentialVerification">Function to validate the new credential given</param>
        /// <param name="resultCallback">Callback to give OK or Cancel feedback and the updated user object if OK was clicked</param>
        public void ShowDialog (string title, NetworkCredential existingCredential, Func<NetworkCredential, Boolean> credentialVerification, Action<Workaction, NetworkCredential> resultCallback)
        {
            CheckUiThread();

            // Fetched before navigating, so a missing registration throws while the dialog scope
            // is still unchanged.
            var viewModel = RetrieveViewModel();

            _navigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.PopupCredential);

            viewModel.ShowDialog(title, existingCredential, credentialVerification, resultCallback);
        }

        /// <summary>
        /// Hides the ui of this service
        /// </summary>
        public void HideDialog ()
        {
            CheckUiThread();

            // Leaves the dialog scope only when the credential pop-up is its active context, so
            // another dialog is never closed; otherwise nothing happens.
            if (ContextKeys.PopupCredential.Equals(_navigationRoot.GetActiveContextKey(ScopeKeys.Dialog)))
            {
                _navigationRoot.LeaveContext(ScopeKeys.Dialog);
            }
        }

        /// <summary>
        /// Does a dialog for change password exists?
        /// </summary>
        public Boolean IsDialogShown
        {
            get
            {
                CheckUiThread();

                return ContextKeys.PopupCredential.Equals(_navigationRoot.GetActiveContextKey(ScopeKeys.Dialog));
            }
        }

        private static void CheckUiThread ()
        {
            // Throws rather than marshalling, so every public member must be called on the
            // dispatcher thread.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("CredentialGuiService must be used on UI thread.");
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private PopupCredentialViewModel RetrieveViewModel ()
        {
            var viewModel = _navigationRoot.GetContextViewModel(ScopeKeys.Dialog, ContextKeys.PopupCredential) as PopupCredentialViewModel;

            if (viewModel == null)
            {
                throw new InvalidOperationException("PopupCredentialViewModel is required, but has not been registered.");
            }

            return viewModel;
        }

        private void NavigationRootOnContextNavigated (Object sender, NavigatedEventArgs args)
        {
            if (ScopeKeys.Dialog.Equals(args.ScopeKey))
            {
                // An empty name tells bindings that every property may have changed, so
                // IsDialogShown is re-read.
                FirePropertyChanged(String.Empty);
            }
        }

        private void FirePropertyChanged (string propertyName)
        {
            // The local copy keeps a handler removed between the check and the call from causing a
            // null dereference.
            var temp = PropertyChanged;
            if (temp != null)
            {
                temp(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void Dispose ()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose (Boolean disposing)
        {
            if (disposing)
            {
                // Unsubscribing stops the navigation root from keeping this service alive and
                // raising events on it after disposal.
                _navigationRoot.ContextNavigated -= NavigationRootOnContextNavigated;
            }
        }
    }
}
