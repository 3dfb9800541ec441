using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Gui implementation of message box service.
    /// </summary>
    public class MessageBoxGuiService : IMessageBoxGuiService, INotifyPropertyChanged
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
        /// List of currently shown message boxes.
        /// </summary>
        private readonly List<IMessageBox> _messageBoxes = new List<IMessageBox>();

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageBoxGuiService"/> class.
        /// </summary>
        /// <param name="messageBoxUiKeysProvider">Provider of crucial values for UI navigation.</param>
        /// <param name="navigationRoot">The navigation root of the application.</param>
        public MessageBoxGuiService(IMessageBoxUiKeysProvider messageBoxUiKeysProvider, INavigationRoot navigationRoot)
        {
            // Only the navigation root is checked for null here; a null keys provider is stored as
            // is and fails later, when a dialog first reads its scope key.
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
            _messageBoxUiKeysProvider = messageBoxUiKeysProvider;
        }

        #region IMessageBoxLogic Members

        /// <summary>
        /// Occurs when a property value changes - FOR TESTING PURPOSES ONLY.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Hides the message box with the specified identifier.
        /// </summary>
        /// <param name="identifier">Identifier of the message box to hide.</param>
        /// <returns><c>True</c> if message with the specified identifier was found and hidden.</returns>
        public bool HideMessageBox(Guid identifier)
        {
            CheckUiThread();

            // Identifiers are compared against every dialog in the stack, not just the top one, so
            // a covered dialog can be closed without disturbing the visible one.
            IMessageBox messageBox = _messageBoxes.FirstOrDefault(mb => mb.Guid == identifier);
            if (messageBox == null)
            {
                return false;
            }

            // The position is read before removal, because once the dialog leaves the list the
            // previous entry becomes the last one and the comparison would always be false.
            bool isLast = messageBox.Guid.Equals(_messageBoxes.Last().Guid);

            // Removing before the hide workaction runs means that if the workaction opens or
            // closes dialogs of its own, it already sees the stack without this entry.
            _messageBoxes.Remove(messageBox);

            // handle HideWorkaction before the current message box is hidden
            messageBox.HandleHideWorkaction();

            // A dialog lower in the stack is not currently on screen, so it is only dropped from
            // the list and the visible dialog stays in place without being hidden or shown again.
            if (isLast)
            {
                // Only the dialog that is visible is hidden, and then the new top of the stack is
                // shown; if the stack is now empty, ShowLastMessageBox leaves the dialog scope
                // instead.
                messageBox.Hide();
                ShowLastMessageBox();
                // Test listeners are only notified when the visible dialog changed, so closing a
                // covered dialog raises no event.
                FirePropertyChanged(string.Empty); // used for unit tests!
            }

            return true;
        }

        /// <summary>
        /// Hides all message boxes.
        /// </summary>
        public void HideAllMessageBoxes()
        {
            // Calling this with no dialogs open does nothing except raise the test notification.
            CheckUiThread();

            if (_messageBoxes.Count > 0)
            {
                IMessageBox topMessageBox = _messageBoxes.Last();
                // Only the top dialog is hidden, because the ones below it were already hidden
                // when they were covered.
                topMessageBox.Hide();

                // reversing the order so that HideWorkaction for the last (top-most) message box is handled last
                var messageBoxes = _messageBoxes.AsEnumerable().Reverse().ToList();
                // The loop walks a reversed copy, so hide workactions run from the newest dialog
                // to the oldest, and a workaction that changes the stack does not break the
                // enumeration.
                foreach (var messageBox in messageBoxes)
                {
                    // handle HideWorkaction before the current message box is hidden
                    messageBox.HandleHideWorkaction();
                }

                // The list is cleared and the scope left directly, without ShowLastMessageBox, so
                // no dialog below is shown again even for a moment.
                _messageBoxes.Clear();
                _navigationRoot.LeaveContext(_messageBoxUiKeysProvider.ScopeKey);
            }

            FirePropertyChanged(string.Empty); // used for unit tests!
        }

        /// <summary>
        /// Gets a value indicating whether is any message box shown.
        /// </summary>
        /// <value><c>true</c> if message box is shown; otherwise, <c>false</c>.</value>
        public bool IsMessageBoxShown
        {
            get
            {
                // Reading this from another thread throws, just as the show and hide methods do.
                CheckUiThread();
                return _messageBoxes.Count > 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether any message box containing busy indicator is shown.
        /// </summary>
        /// <value><c>true</c> if message box with busy indicator is shown; otherwise, <c>false</c>.</value>
        public bool IsBusyIndicatorShown
        {
            get
            {
                CheckUiThread();
                // True if any dialog in the stack shows a busy indicator, including dialogs that
                // are covered and not visible.
                return _messageBoxes.Any(messageBox => messageBox.IsBusyIndicatorShown);
            }
        }

        /// <summary>
        /// Shows the small message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="primaryWorkaction">The primary workaction.</param>
        /// <param name="workactions">The workactions.</param>
        /// <param name="content">The content.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowSmallMessageBox(string title, MessageBoxIcon icon, Workaction primaryWorkaction, IEnumerable<Workaction> workactions, IEnumerable<TextArea> content, Action<Workaction> resultCallback)
        {
            CheckUiThread();

            IMessageBox messageBox = MessageBox.CreateSmallMessageBox(_navigationRoot, _messageBoxUiKeysProvider, title, GetIconString(icon), primaryWorkaction, workactions, content, resultCallback);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the small message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="hideWorkaction">The action assigned to a hide button in the top right of a message box.</param>
        /// <param name="primaryWorkaction">The primary workaction.</param>
        /// <param name="workactions">The workactions.</param>
        /// <param name="content">The content.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowSmallMessageBox(string title, MessageBoxIcon icon, Workaction hideWorkaction, Workaction primaryWorkaction, IEnumerable<Workaction> workactions, IEnumerable<TextArea> content, Action<Workaction> resultCallback)
        {
            CheckUiThread();

            IMessageBox messageBox = MessageBox.CreateSmallMessageBox(_navigationRoot, _messageBoxUiKeysProvider, title, GetIconString(icon), hideWorkaction, primaryWorkaction, workactions, content, resultCallback);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the small message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="primaryWorkaction">The primary workaction.</param>
        /// <param name="workaction">The workaction.</param>
        /// <param name="content">The content.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowSmallMessageBox(string title, string icon, Workaction primaryWorkaction, Workaction workaction, IEnumerable<TextArea> content, Action<Workaction> resultCallback)
        {
            CheckUiThread();

            // A single workaction is wrapped in a one-element list; a null argument becomes a list
            // holding one null entry, not an empty list.
            IMessageBox messageBox = MessageBox.CreateSmallMessageBox(_navigationRoot, _messageBoxUiKeysProvider, title, icon, primaryWorkaction, new List<Workaction> { workaction }, content, resultCallback);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the small message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="hideWorkaction">The action assigned to a hide button in the top right of a message box.</param>
        /// <param name="primaryWorkaction">The primary workaction.</param>
        /// <param name="workaction">The workaction.</param>
        /// <param name="content">The content.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowSmallMessageBox(string title, string icon, Workaction hideWorkaction, Workaction primaryWorkaction, Workaction workaction, IEnumerable<TextArea> content, Action<Workaction> resultCallback)
        {
            CheckUiThread();

            IMessageBox messageBox = MessageBox.CreateSmallMessageBox(_navigationRoot, _messageBoxUiKeysProvider, title, icon, hideWorkaction, primaryWorkaction, new List<Workaction> { workaction }, content, resultCallback);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the large icon message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="largeIcon">The large icon.</param>
        /// <param name="primaryWorkaction">The primary workaction.</param>
        /// <param name="workaction">The workaction.</param>
        /// <param name="content">The content.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowLargeIconMessageBox(string title, string icon, string largeIcon, Workaction primaryWorkaction, Workaction workaction, IEnumerable<TextArea> content, Action<Workaction> resultCallback)
        {
            CheckUiThread();

            IMessageBox messageBox = MessageBox.CreateSmallMessageBoxWithLargeIcon(_navigationRoot, _messageBoxUiKeysProvider, title, icon, primaryWorkaction, new List<Workaction> { workaction }, content, largeIcon, resultCallback);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the large icon message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="largeIcon">The large icon.</param>
        /// <param name="hideWorkaction">The action assigned to a hide button in the top right of a message box.</param>
        /// <param name="primaryWorkaction">The primary workaction.</param>
        /// <param name="workaction">The workaction.</param>
        /// <param name="content">The content.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowLargeIconMessageBox(string title, string icon, string largeIcon, Workaction hideWorkaction, Workaction primaryWorkaction, Workaction workaction, IEnumerable<TextArea> content, Action<Workaction> resultCallback)
        {
            CheckUiThread();

            IMessageBox messageBox = MessageBox.CreateSmallMessageBoxWithLargeIcon(_navigationRoot, _messageBoxUiKeysProvider, title, icon, hideWorkaction, primaryWorkaction, new List<Workaction> { workaction }, content, largeIcon, resultCallback);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the large icon message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="largeIcon">The large icon.</param>
        /// <param name="primaryWorkaction">The primary workaction.</param>
        /// <param name="workactions">The workactions.</param>
        /// <param name="content">The content.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowLargeIconMessageBox(string title, string icon, string largeIcon, Workaction primaryWorkaction, IEnumerable<Workaction> workactions, IEnumerable<TextArea> content, Action<Workaction> resultCallback)
        {
            CheckUiThread();

            IMessageBox messageBox = MessageBox.CreateSmallMessageBoxWithLargeIcon(_navigationRoot, _messageBoxUiKeysProvider, title, icon, primaryWorkaction, workactions, content, largeIcon, resultCallback);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the large icon message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="largeIcon">The large icon.</param>
        /// <param name="hideWorkaction">The action assigned to a hide button in the top right of a message box.</param>
        /// <param name="primaryWorkaction">The primary workaction.</param>
        /// <param name="workactions">The workactions.</param>
        /// <param name="content">The content.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowLargeIconMessageBox(string title, string icon, string largeIcon, Workaction hideWorkaction, Workaction primaryWorkaction, IEnumerable<Workaction> workactions, IEnumerable<TextArea> content, Action<Workaction> resultCallback)
        {
            CheckUiThread();

            IMessageBox messageBox = MessageBox.CreateSmallMessageBoxWithLargeIcon(_navigationRoot, _messageBoxUiKeysProvider, title, icon, hideWorkaction, primaryWorkaction, workactions, content, largeIcon, resultCallback);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the large icon message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="largeIcon">The large icon.</param>
        /// <param name="primaryWorkaction">The primary workaction.</param>
        /// <param name="workactions">The workactions.</param>
        /// <param name="content">The content.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowLargeIconMessageBox(string title, string icon, MessageBoxIcon largeIcon, Workaction primaryWorkaction, IEnumerable<Workaction> workactions, IEnumerable<TextArea> content, Action<Workaction> resultCallback)
        {
            CheckUiThread();

            IMessageBox messageBox = MessageBox.CreateSmallMessageBoxWithLargeIcon(_navigationRoot, _messageBoxUiKeysProvider, title, icon, primaryWorkaction, workactions, content, GetIconString(largeIcon), resultCallback);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the large icon message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="largeIcon">The large icon.</param>
        /// <param name="hideWorkaction">The action assigned to a hide button in the top right of a message box.</param>
        /// <param name="primaryWorkaction">The primary workaction.</param>
        /// <param name="workactions">The workactions.</param>
        /// <param name="content">The content.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowLargeIconMessageBox(string title, string icon, MessageBoxIcon largeIcon, Workaction hideWorkaction, Workaction primaryWorkaction, IEnumerable<Workaction> workactions, IEnumerable<TextArea> content, Action<Workaction> resultCallback)
        {
            CheckUiThread();

            IMessageBox messageBox = MessageBox.CreateSmallMessageBoxWithLargeIcon(_navigationRoot, _messageBoxUiKeysProvider, title, icon, hideWorkaction, primaryWorkaction, workactions, content, GetIconString(largeIcon), resultCallback);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the large icon message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="largeIcon">The large icon.</param>
        /// <param name="primaryWorkaction">The primary workaction.</param>
        /// <param name="workactions">The workactions.</param>
        /// <param name="content">The content.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowLargeIconMessageBox(string title, MessageBoxIcon icon, MessageBoxIcon largeIcon, Workaction primaryWorkaction, IEnumerable<Workaction> workactions, IEnumerable<TextArea> content, Action<Workaction> resultCallback)
        {
            CheckUiThread();

            IMessageBox messageBox = MessageBox.CreateSmallMessageBoxWithLargeIcon(_navigationRoot, _messageBoxUiKeysProvider, title, GetIconString(icon), primaryWorkaction, workactions, content, GetIconString(largeIcon), resultCallback);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the large icon message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="largeIcon">The large icon.</param>
        /// <param name="hideWorkaction">The action assigned to a hide button in the top right of a message box.</param>
        /// <param name="primaryWorkaction">The primary workaction.</param>
        /// <param name="workactions">The workactions.</param>
        /// <param name="content">The content.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowLargeIconMessageBox(string title, MessageBoxIcon icon, MessageBoxIcon largeIcon, Workaction hideWorkaction, Workaction primaryWorkaction, IEnumerable<Workaction> workactions, IEnumerable<TextArea> content, Action<Workaction> resultCallback)
        {
            CheckUiThread();

            IMessageBox messageBox = MessageBox.CreateSmallMessageBoxWithLargeIcon(_navigationRoot, _messageBoxUiKeysProvider, title, GetIconString(icon), hideWorkaction, primaryWorkaction, workactions, content, GetIconString(largeIcon), resultCallback);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the busy indicator message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="primaryWorkaction">The primary workaction.</param>
        /// <param name="workaction">The workaction.</param>
        /// <param name="content">The content.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowBusyIndicatorMessageBox(string title, string icon, Workaction primaryWorkaction, Workaction workaction, IEnumerable<TextArea> content, Action<Workaction> resultCallback)
        {
            CheckUiThread();

            IMessageBox messageBox = MessageBox.CreateSmallMessageBoxWithBusyIndicator(_navigationRoot, _messageBoxUiKeysProvider, title, icon, primaryWorkaction, new List<Workaction> { workaction }, content, resultCallback);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the busy indicator message box with one workaction centered.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="primaryWorkaction">The primary workaction.</param>
        /// <param name="workaction">The workaction.</param>
        /// <param name="content">The content.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowBusyIndicatorMessageBoxWithOneWorkactionCentered(string title, string icon, Workaction primaryWorkaction, Workaction workaction, IEnumerable<TextArea> content, Action<Workaction> resultCallback)
        {
            CheckUiThread();

            IMessageBox messageBox = MessageBox.ShowBusyIndicatorMessageBoxWithOneWorkactionCentered(_navigationRoot, _messageBoxUiKeysProvider, title, icon, primaryWorkaction, new List<Workaction> { workaction }, content, resultCallback);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the busy indicator message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="hideWorkaction">The action assigned to a hide button in the top right of a message box.</param>
        /// <param name="primaryWorkaction">The primary workaction.</param>
        /// <param name="workaction">The workaction.</param>
        /// <param name="content">The content.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowBusyIndicatorMessageBox(string title, string icon, Workaction hideWorkaction, Workaction primaryWorkaction, Workaction workaction, IEnumerable<TextArea> content, Action<Workaction> resultCallback)
        {
            CheckUiThread();

            IMessageBox messageBox = MessageBox.CreateSmallMessageBoxWithBusyIndicator(_navigationRoot, _messageBoxUiKeysProvider, title, icon, hideWorkaction, primaryWorkaction, new List<Workaction> { workaction }, content, resultCallback);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the extra small message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="primaryWorkaction">The primary workaction.</param>
        /// <param name="workactions">The workactions.</param>
        /// <param name="content">The content.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowExtraSmallMessageBox(string title, MessageBoxIcon icon, Workaction primaryWorkaction, IEnumerable<Workaction> workactions, string content, Action<Workaction> resultCallback)
        {
            CheckUiThread();

            IMessageBox messageBox = MessageBox.CreateExtraSmallMessageBox(_navigationRoot, _messageBoxUiKeysProvider, title, GetIconString(icon), primaryWorkaction, workactions, content, resultCallback);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the extra small message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="hideWorkaction">The action assigned to a hide button in the top right of a message box.</param>
        /// <param name="primaryWorkaction">The primary workaction.</param>
        /// <param name="workactions">The workactions.</param>
        /// <param name="content">The content.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowExtraSmallMessageBox(string title, MessageBoxIcon icon, Workaction hideWorkaction, Workaction primaryWorkaction, IEnumerable<Workaction> workactions, string content, Action<Workaction> resultCallback)
        {
            CheckUiThread();

            IMessageBox messageBox = MessageBox.CreateExtraSmallMessageBox(_navigationRoot, _messageBoxUiKeysProvider, title, GetIconString(icon), hideWorkaction, primaryWorkaction, workactions, content, resultCallback);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the extra small message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="primaryWorkaction">The primary workaction.</param>
        /// <param name="workactions">The workactions.</param>
        /// <param name="content">The content.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowExtraSmallMessageBox(string title, string icon, Workaction primaryWorkaction, IEnumerable<Workaction> workactions, string content, Action<Workaction> resultCallback)
        {
            CheckUiThread();

            IMessageBox messageBox = MessageBox.CreateExtraSmallMessageBox(_navigationRoot, _messageBoxUiKeysProvider, title, icon, primaryWorkaction, workactions, content, resultCallback);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the extra small message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="hideWorkaction">The action assigned to a hide button in the top right of a message box.</param>
        /// <param name="primaryWorkaction">The primary workaction.</param>
        /// <param name="workactions">The workactions.</param>
        /// <param name="content">The content.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowExtraSmallMessageBox(string title, string icon, Workaction hideWorkaction, Workaction primaryWorkaction, IEnumerable<Workaction> workactions, string content, Action<Workaction> resultCallback)
        {
            CheckUiThread();

            IMessageBox messageBox = MessageBox.CreateExtraSmallMessageBox(_navigationRoot, _messageBoxUiKeysProvider, title, icon, hideWorkaction, primaryWorkaction, workactions, content, resultCallback);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the service request message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowServiceRequestMessageBox(string title)
        {
            // Same as the two-argument overload with an opaque background.
            return ShowServiceRequestMessageBox(title, false);
        }

        /// <summary>
        /// Shows the service request message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="transparentBackground">if set to <c>true</c> the background of the message box is transparent.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowServiceRequestMessageBox(string title, bool transparentBackground)
        {
            CheckUiThread();

            var messageBox = ServiceRequestMessageBox.CreateMessageBox(_navigationRoot, _messageBoxUiKeysProvider, title, transparentBackground);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the multiple workaction message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="workactions">The workactions.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowMultipleWorkactionMessageBox(string title, string icon, IEnumerable<Workaction> workactions, Action<Workaction> resultCallback)
        {
            // Unlike the other show methods, this one does not call CheckUiThread first.
            var messageBox = MultipleWorkactionMessageBox.CreateMessageBox(_navigationRoot, _messageBoxUiKeysProvider, title, icon, workactions, resultCallback);

            return ShowMessageBox(messageBox);
        }

        /// <summary>
        /// Shows the more workaction message box that shows all defined workactions.
        /// </summary>
        /// <param name="workactions">The workactions.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowMoreWorkactionMessageBox(IEnumerable<Workaction> workactions, Action<Workaction> resultCallback)
        {
            // The title is taken from the localization key and the icon name is fixed, so every
            // "more" list looks the same whatever the caller passes.
            return ShowMultipleWorkactionMessageBox(LocalizationHelper.Translate("{GlobalWorkactionMore}"), "more_titlebar_re", workactions, resultCallback);
        }

        /// <summary>
        /// Shows the service device errors message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="content">The content.</param>
        /// <param name="resultCallback">The result callback.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        public Guid ShowServiceDeviceErrorsMessageBox(string title, string icon, IEnumerable<TextArea> content, Action resultCallback)
        {
            CheckUiThread();

            // No primary workaction is given and Close is the only button; the caller's callback
            // takes no argument, so the chosen workaction is dropped.
            IMessageBox messageBox = MessageBox.CreateSmallMessageBox(_navigationRoot, _messageBoxUiKeysProvider, title, icon, null, new[] { Workaction.Close }, content, workaction => resultCallback());

            return this.ShowMessageBox(messageBox);
        }

        #endregion

        /// <summary>
        /// Shows the message box.
        /// </summary>
        /// <param name="messageBox">The message box.</param>
        /// <returns>The identifier of the newly created and shown messagebox.</returns>
        private Guid ShowMessageBox(IMessageBox messageBox)
        {
            // The current top dialog is hidden before the new one is pushed, so exactly one dialog
            // is visible and the covered one can be shown again later.
            if (_messageBoxes.Count > 0)
            {
                IMessageBox topMessageBox = _messageBoxes.Last();
                topMessageBox.Hide();
            }

            _messageBoxes.Add(messageBox);

            // Showing always goes through ShowLastMessageBox, so the new dialog gets the same hide
            // callback that pops it and restores the one beneath.
            this.ShowLastMessageBox();
            FirePropertyChanged(string.Empty); // used for unit tests!
            return messageBox.Guid;
        }

        /// <summary>
        /// Shows the last message box.
        /// </summary>
        private void ShowLastMessageBox()
        {
            // With an empty stack the dialog scope is left, so navigation returns to what was on
            // screen before the first dialog opened.
            if (_messageBoxes.Count == 0)
            {
                _navigationRoot.LeaveContext(_messageBoxUiKeysProvider.ScopeKey);
                return;
            }

            IMessageBox messageBox = _messageBoxes.Last();
            // The callback captures this instance, not the index, so if the dialog has already
            // been removed by HideMessageBox the Remove finds nothing and the stack is left
            // unchanged.
            messageBox.Show(() =>
            {
                // This runs when the dialog closes itself, for example when a workaction is
                // pressed, and pops it so the previous dialog comes back.
                messageBox.Hide();
                _messageBoxes.Remove(messageBox);
                // The recursion returns to a covered dialog, or leaves the scope once the stack is
                // empty.
                ShowLastMessageBox();
                FirePropertyChanged(string.Empty); // used for unit tests!
            });
        }

        /// <summary>
        /// Returns the icon <see cref="MessageBoxIcon"/> as string.
        /// </summary>
        /// <param name="icon">The icon.</param>
        /// <returns>Icon as string icon type in return type.</returns>
        private static string GetIconString(MessageBoxIcon icon)
        {
            // Any enum value without a case, including a value added later, yields an empty icon
            // name rather than an exception.
            string iconString = string.Empty;
            switch (icon)
            {
                case MessageBoxIcon.Information:
                    iconString = "message_information_titlebar_popup_re";
                    break;
                case MessageBoxIcon.Confirm:
                    iconString = "message_confirm_titlebar_popup_re";
                    break;
                case MessageBoxIcon.Warning:
                    iconString = "message_warning_titlebar_popup_re";
                    break;
                case MessageBoxIcon.Critical:
                    iconString = "message_critical_titlebar_popup_re";
                    break;
            }

            return iconString;
        }

        /// <summary>
        /// Fire property changed helper - FOR TESTING PURPOSES ONLY.
        /// </summary>
        /// <param name="propertyName">propertyname parameter.</param>
        private void FirePropertyChanged(string propertyName)
        {
            // The handler is read twice, so a listener that unsubscribes between the check and the
            // call could cause a null reference; with all calls on one thread this does not
            // happen.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// verifies we are on UI thread.
        /// </summary>
        private static void CheckUiThread()
        {
            // The dialog stack is a plain list with no locking, so every public entry that changes
            // or reads it must run on the dispatcher thread.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("MessageBoxGuiService must be used on UI thread.");
            }
        }
    }
}
