using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Message box containing multiple workactions.
    /// </summary>
    public class MultipleWorkactionMessageBox : IMessageBox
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
        /// Initializes a new instance of the <see cref="MultipleWorkactionMessageBox"/> class.
        /// </summary>
        /// <param name="messageBoxUiKeysProvider">Provider of crucial values for UI navigation.</param>
        /// <param name="navigationRoot">The navigation root of the application.</param>
        public MultipleWorkactionMessageBox(IMessageBoxUiKeysProvider messageBoxUiKeysProvider, INavigationRoot navigationRoot)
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
        /// Gets icon of the message box.
        /// </summary>
        public string Icon { get; private set; }

        /// <summary>
        /// Gets workactions of the message box.
        /// </summary>
        /// <value>Workactions and its callback methods.</value>
        public IEnumerable<Workaction> Workactions { get; private set; }

        /// <summary>
        /// Gets callback of the message box.
        /// </summary>
        /// <value>Result callback.</value>
        public Action<Workaction> Callback { get; private set; }

        /// <summary>
        /// Shows the message box.
        /// </summary>
        /// <param name="hideCallback">Stub callback method if message box is hidden.</param>
        public void Show(Action hideCallback)
        {
            // The view model is looked up only after navigating to the context, because it is tied
            // to the multiple-workaction page and may not exist before that page is active.
            _navigationRoot.NavigateToContext(_messageBoxUiKeysProvider.ScopeKey, ContextKeys.MultipleWorkaction);
            IMessageBoxViewModel vm = this.RetrieveViewModel();
            // This check never fails, because RetrieveViewModel throws instead of returning null.
            if (vm != null)
            {
                vm.ShowMessageBox(
                    this,
                    () =>
                    {
                        // The view model is told to hide before the service is called back, so the
                        // view is closed before the service pops this dialog and shows the one
                        // beneath.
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
            IMessageBoxViewModel viewModel = this.RetrieveViewModel();
            // Hide does not navigate, so it relies on the context already having a registered view
            // model, and it throws if none is there.
            viewModel.HideMessageBox();
        }

        /// <summary>
        /// Handles the action assigned to a hide button.
        /// </summary>
        public void HandleHideWorkaction()
        {
        }

        #endregion

        /// <summary>
        /// Creates the message box.
        /// </summary>
        /// <param name="navigationRoot">The navigation root.</param>
        /// <param name="messageBoxUiKeysProvider">The message box ui keys provider.</param>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="workactions">The possible workactions.</param>
        /// <param name="resultCallback">The callback.</param>
        /// <returns>New message box with all parameters set up.</returns>
        public static MultipleWorkactionMessageBox CreateMessageBox(INavigationRoot navigationRoot, IMessageBoxUiKeysProvider messageBoxUiKeysProvider, string title, string icon, IEnumerable<Workaction> workactions, Action<Workaction> resultCallback)
        {
            // Each dialog gets a new Guid, which the service returns to callers and later uses to
            // find the dialog in its stack.
            return new MultipleWorkactionMessageBox(messageBoxUiKeysProvider, navigationRoot)
            {
                Title = title,
                Icon = icon,
                Workactions = workactions,
                Callback = resultCallback,
                Guid = Guid.NewGuid(),
                MessageBoxType = MessageBoxType.MultipleWorkaction
            };
        }

        /// <summary>
        /// Retrieves the view model for current view type.
        /// </summary>
        /// <returns>View model for current message box.</returns>
        /// <exception cref="System.InvalidOperationException">When no view model is associated with required UI Page.</exception>
        private IMessageBoxViewModel RetrieveViewModel()
        {
            var viewModel = _navigationRoot.GetContextViewModel(_messageBoxUiKeysProvider.ScopeKey, ContextKeys.MultipleWorkaction) as IMessageBoxViewModel;
            if (viewModel == null)
            {
                throw new InvalidOperationException("MessageBoxViewModel is required, but has not been registered.");
            }

            return viewModel;
        }

        /// <summary>
        /// Gets the settings view key.
        /// </summary>
        /// <returns>Settings View Key.</returns>
        public string GetViewKey()
        {
            // The view key is chosen by MessageBoxType, which is always MultipleWorkaction for
            // instances made by CreateMessageBox.
            string viewKey = _messageBoxUiKeysProvider.GetViewKey(this.MessageBoxType);
            return viewKey;
        }
    }
}
