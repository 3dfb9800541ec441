using System;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Message box containing service request.
    /// </summary>
    public class ServiceRequestMessageBox : IMessageBox
    {
        /// <summary>
        /// Reference to message box UI keys provider.
        /// </summary>
        private readonly IMessageBoxUiKeysProvider _messageBoxUiKeysProvider;

        /// <summary>
        /// Reference to the navigation root of the application.
        /// </summary>
        private readonly INavigationRoot _navigationRoot;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceRequestMessageBox"/> class.
        /// </summary>
        /// <param name="messageBoxUiKeysProvider">Provider of crucial values for UI navigation.</param>
        /// <param name="navigationRoot">The navigation root of the application.</param>
        public ServiceRequestMessageBox(IMessageBoxUiKeysProvider messageBoxUiKeysProvider, INavigationRoot navigationRoot)
        {
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
            _messageBoxUiKeysProvider = messageBoxUiKeysProvider;
        }

        #region IMessageBox implementation

        /// <summary>
        /// Gets the guid of the message box.
        /// </summary>
        /// <value>The guid of the message box.</value>
        public Guid Guid { get; private set; }

        /// <summary>
        /// Gets the type of the message box.
        /// </summary>
        public MessageBoxType MessageBoxType { get; private set; }

        /// <summary>
        /// Gets a value indicating whether busy indicator is shown.
        /// </summary>
        /// <value><c>true</c> if busy indicator is shown; otherwise, <c>false</c>.</value>
        public bool IsBusyIndicatorShown
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets title of the message box.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is transparent.
        /// </summary>
        /// <value><c>true</c> if this instance is transparent; otherwise, <c>false</c>.</value>
        public bool IsBackgroundTransparent { get; private set; }

        /// <summary>
        /// Creates the message box.
        /// </summary>
        /// <param name="navigationRoot">The navigation root.</param>
        /// <param name="messageBoxUiKeysProvider">The message box ui keys provider.</param>
        /// <param name="title">The title.</param>
        /// <param name="isBackgroundTransparent">Determines whether the background is transparent.</param>
        /// <returns>Message box.</returns>
        public static ServiceRequestMessageBox CreateMessageBox(INavigationRoot navigationRoot, IMessageBoxUiKeysProvider messageBoxUiKeysProvider, string title, bool isBackgroundTransparent)
        {
            // A new Guid per instance lets the service close this dialog again by identifier; the
            // type is fixed to ServiceRequest so the matching view key is used.
            var messageBox = new ServiceRequestMessageBox(messageBoxUiKeysProvider, navigationRoot)
            {
                Title = title,
                IsBackgroundTransparent = isBackgroundTransparent,
                Guid = Guid.NewGuid(),
                MessageBoxType = MessageBoxType.ServiceRequest
            };

            return messageBox;
        }

        /// <summary>
        /// Shows the message box.
        /// </summary>
        /// <param name="hideCallback">Stub callback method if message box is hidden.</param>
        public void Show(Action hideCallback)
        {
            // The service-request context is navigated to first so its view model is registered
            // before it is looked up.
            _navigationRoot.NavigateToContext(_messageBoxUiKeysProvider.ScopeKey, ContextKeys.ServiceRequest);
            IMessageBoxViewModel vm = this.RetrieveViewModel();
            if (vm != null)
            {
                vm.ShowMessageBox(
                    this,
                    () =>
                    {
                        // The view is hidden before the service callback pops this dialog and
                        // shows the one beneath.
                        vm.HideMessageBox();
                        hideCallback.Invoke();
                    });
            }
        }

        /// <summary>
        /// Hides the message box.
        /// </summary>
        public void Hide()
        {
            // This throws InvalidOperationException if the service-request view model was never
            // registered.
            this.RetrieveViewModel().HideMessageBox();
        }

        /// <summary>
        /// Handles the action assigned to a hide button.
        /// </summary>
        public void HandleHideWorkaction()
        {
        }

        #endregion

        /// <summary>
        /// Retrieves the view model for current view type.
        /// </summary>
        /// <returns>View model for current message box.</returns>
        /// <exception cref="System.InvalidOperationException">When no view model is associated with required UI Page.</exception>
        private IMessageBoxViewModel RetrieveViewModel()
        {
            // A missing registration, or a view model of another type, is reported by throwing
            // here rather than by returning null.
            var viewModel = _navigationRoot.GetContextViewModel(_messageBoxUiKeysProvider.ScopeKey, ContextKeys.ServiceRequest) as IMessageBoxViewModel;
            if (viewModel == null)
            {
                throw new InvalidOperationException("MessageBoxViewModel is required, but has not been registered.");
            }

            return viewModel;
        }

        /// <summary>
        /// Gets the service messages view key.
        /// </summary>
        /// <returns>Service Messages ViewKey.</returns>
        public string GetViewKey()
        {
            string viewKey = _messageBoxUiKeysProvider.GetViewKey(this.MessageBoxType);
            return viewKey;
        }
    }
}
