/*
 * Opens the RFID tag dialog for formatting or viewing a tag, notices when that dialog closes, and
 * runs an RFID reader test that reports its progress in message boxes. AccessRfidTag subscribes to
 * navigation once per showing, navigates to the dialog context, initializes its view model and
 * raises DialogVisibilityChanged. The navigation handler treats a leave in the dialog scope as the
 * close only after it has seen the dialog's own arrival. TestRfidReader listens for the settings
 * service's test-finished event, and each new message box replaces the one whose id is stored.
 */
using System;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.SystemConfiguration.SystemSettings;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Rfid
{
    public class AccessRfidTagGuiService : IAccessRfidTagGuiService, IDisposable
    {
        private readonly INavigationRoot _navigationRoot;
        private readonly IWorker _guiWorker;
        private readonly ISystemSettingsService _systemSettingsService;
        private readonly ILocalization _localization;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        /// <summary>
        /// Cleared on every open and set once the dialog's own navigate-to-context event arrives;
        /// leave events in the dialog scope before that are ignored.
        /// </summary>
        private bool _listenForLeave;
        /// <summary>
        /// Keeps the navigation handler from being subscribed twice when the dialog is opened again
        /// while it is still shown.
        /// </summary>
        private bool _isShown;
        private bool _isDialogVisible;
        /// <summary>
        /// Id of the reader-test message box now on screen, Guid.Empty until the first one; each
        /// new box takes this slot and hides the box it replaces.
        /// </summary>
        private Guid _testRfidMessageBoxId = Guid.Empty;

        public AccessRfidTagGuiService(INavigationRoot navigationRoot, IWorker guiWorker, ISystemSettingsService systemSettingsService, ILocalization localization, IMessageBoxGuiService messageBoxGuiService)
        {
            _guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
            _systemSettingsService = ParameterHelper.ThrowIfNull(systemSettingsService, "systemSettingsService");
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");
            _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, "messageBoxGuiService");
        }

        public bool IsDialogVisible
        {
            get { return _isDialogVisible; }
            set
            {
                // Only a real change raises the event, so reopening an already visible dialog
                // raises nothing.
                if (value == _isDialogVisible) { return; }
                _isDialogVisible = value;
                FireDialogVisibilityChanged();
            }
        }

        public event EventHandler DialogVisibilityChanged;

        public void FormatRfidTagFromMenu()
        {
            _guiWorker.EnsureAccess();
            // The menu prefers the external reader; both item-workflow entry points prefer the
            // internal reader.
            AccessRfidTag(RfidReaderType.External, AccessRfidTagUseCase.FormatTagFromMenu);
        }

        public void FormatRfidTagFromItemWorkflow()
        {
            _guiWorker.EnsureAccess();
            AccessRfidTag(RfidReaderType.Internal, AccessRfidTagUseCase.FormatTagFromWorkflow);
        }

        public void ViewRfidTagFromItemWorkflow()
        {
            _guiWorker.EnsureAccess();
            AccessRfidTag(RfidReaderType.Internal, AccessRfidTagUseCase.ViewTagFromWorkflow);
        }

        private void AccessRfidTag(RfidReaderType preferredType, AccessRfidTagUseCase accessRfidTagUseCase)
        {
            if (!_isShown)
            {
                _navigationRoot.ContextNavigated += NavigationRootOnContextNavigated;
            }
            _isShown = true;
            // Reset before navigating so the handler waits for this navigation's arrival before it
            // accepts a leave.
            _listenForLeave = false;
            _navigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.AccessRfidTag);
            // If no AccessRfidTagViewModel is registered for the context, the dialog is still
            // shown and marked visible, just not initialized.
            var vm = _navigationRoot.GetContextViewModel(ScopeKeys.Dialog, ContextKeys.AccessRfidTag) as AccessRfidTagViewModel;
            if (vm != null)
            {
                vm.Initialize(preferredType, accessRfidTagUseCase);
            }
            IsDialogVisible = true;
        }

        private void NavigationRootOnContextNavigated(object sender, NavigatedEventArgs args)
        {
            _guiWorker.EnsureAccess();

            // Arrival at the dialog context arms leave detection and is not itself processed
            // further.
            if (args.NavigationType == NavigationType.NavigateToContext
                && args.ScopeKey.Equals(ScopeKeys.Dialog)
                && args.ContextKey.Equals(ContextKeys.AccessRfidTag))
            {
                _listenForLeave = true;
                return;
            }

            if (!_listenForLeave) { return; }

            // Once armed, any leave in the dialog scope counts as the close: the handler
            // unsubscribes and resets _isShown so the next open subscribes again.
            if (args.NavigationType == NavigationType.LeaveContext && args.ScopeKey.Equals(ScopeKeys.Dialog))
            {
                _isShown = false;
                _navigationRoot.ContextNavigated -= NavigationRootOnContextNavigated;
                IsDialogVisible = false;
            }
        }

        private void FireDialogVisibilityChanged()
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            var handler = DialogVisibilityChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void TestRfidReader()
        {
            _guiWorker.EnsureAccess();
            // The handler is subscribed before the test starts. If StartEasyScanTest returns true,
            // the finished box is shown at once, and that also removes the subscription.
            _systemSettingsService.EasyScanTestFinished += OnSystemSettingsServiceEasyScanTestFinished;
            if (_systemSettingsService.StartEasyScanTest())
            {
                ShowEasyScanFinishedMessageBox();
            }
            else
            {
                ShowWaitingForTagMessageBox();
            }
        }
       
        private void ShowWaitingForTagMessageBox()
        {
            // The old id is kept so the previous box is hidden only after its replacement is
            // shown.
            var id = _testRfidMessageBoxId;

            _testRfidMessageBoxId = _messageBoxGuiService.ShowLargeIconMessageBox(
                _localization.Translate("{AccessRfidTagTestRfidReaderDialogTitle}"),
                "rfid_reader_test_workaction_pr",
                "busy_indicator_96_re",
                Workaction.Cancel,
                null,
                Workaction.Cancel,
                new[]
                    {
                        new TextArea(
                            new TextElement(_localization.Translate("{AccessRfidTagTestRfidReaderDialogNoTagDetected}"))),
                    },
                workaction =>
                    {
                        // Cancelling unsubscribes before cancelling the test, so a finish reported
                        // for the cancelled test shows no box.
                        _systemSettingsService.EasyScanTestFinished -= OnSystemSettingsServiceEasyScanTestFinished;
                        _systemSettingsService.CancelEasyScanTest();
                    });
            
            if (id != Guid.Empty) _messageBoxGuiService.HideMessageBox(id);
        }

        private void ShowEasyScanFinishedMessageBox()
        {
            // Unsubscribing here means one test run produces the finished box only once.
            _systemSettingsService.EasyScanTestFinished -= OnSystemSettingsServiceEasyScanTestFinished;
            var id = _testRfidMessageBoxId;

            _testRfidMessageBoxId = _messageBoxGuiService.ShowLargeIconMessageBox(
                _localization.Translate("{AccessRfidTagTestRfidReaderDialogTitle}"),
                "rfid_reader_test_workaction_pr", "message_confirm_large_contentpanel_re",
                null,
                Workaction.Accept,
                new[] { new TextArea(new TextElement(_localization.Translate("{AccessRfidTagTestRfidReaderDialogTagDetected}"))) },
                workaction =>
                {
                });
            
            if (id != Guid.Empty) _messageBoxGuiService.HideMessageBox(id);
        }

        private void OnSystemSettingsServiceEasyScanTestFinished(object sender, EventArgs eventData)
        {
            // The finish event may be raised off the GUI thread; in that case the handler re-posts
            // itself through DoTask and returns.
            if(!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnSystemSettingsServiceEasyScanTestFinished(sender, eventData));
                return;
            }
            ShowEasyScanFinishedMessageBox();
        }
        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseResources();
            }
        }

        private void ReleaseResources()
        {
            // Both subscriptions are removed unconditionally; in C#, removing a handler that was
            // never added has no effect.
            _navigationRoot.ContextNavigated -= NavigationRootOnContextNavigated;
            _systemSettingsService.EasyScanTestFinished -= OnSystemSettingsServiceEasyScanTestFinished;
        }

        #endregion
    }
}
