/*
 * Connects the adjustment back end (adjustment service, launcher and monitor, all resolved from
 * the service locator) to the GUI. It starts, stops, retries and cancels adjustments, and turns
 * their events into screen navigation, busy indicators and message boxes. Most public entry points
 * and event handlers first check the dispatcher and re-post themselves with BeginInvoke when
 * called from another thread. A change of the service's AdjustmentInExecution swaps the tracked
 * adjustment and its subscriptions, and that adjustment's ExecutionState and AdjustmentState
 * changes then pick the next context from its type and method. A finished adjustment is either
 * stopped at once or shown on a completion screen, whose timer later calls Stop(None).
 */
namespace PRIRONOR.DaVinci.Gui
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading;
    using Base;
    using Base.Events;
    using Base.Helpers;
    using Base.Ioc;
    using Base.Localization;
    using Base.Progress;
    using BusinessLogic.Application;
    using BusinessLogic.QualityManagement.Adjustment;
    using Database;
    using Devices.MtRpc.Adjustment;
    using LabXContracts;
    using ILabXServerConnection = PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.ILabXServerConnection;
    using log4net;
    using Navigation;
    using Spectra.BaseFramework;
    using Spectra.BaseFramework.Ioc;
    using Spectra.GuiFramework.GuiServices.Keyboard;
    using Spectra.GuiFramework.Navigation;
    using Spectra.XamlBridge.Framework.View;
    #endregion

    /// <summary>
    /// Acts as its own IExportAndPrintDialogsInfo&lt;bool&gt; provider: the members at the end of
    /// the class supply the texts, icon and cancel rule for the print progress dialog that
    /// _exportAndPrintDialogs shows while an adjustment protocol is output.
    /// </summary>
    public class AdjustmentGuiService : IAdjustmentGuiService, INotifyPropertyChanged, IDisposable, IExportAndPrintDialogsInfo<bool>
    {
        /// <summary>
        /// This is the timeout in milliseconds for the completion screen: 300000 ms = 300 s = 5
        /// min. After it, the adjustment is stopped with None.
        /// </summary>
        private const int TimeoutTime = 300000;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(AdjustmentGuiService));
        /// <summary>
        /// A single shared instance is offered as the second button in both error popups, and
        /// HandleErrorPopupCallback compares the returned workaction against this same field to
        /// recognise a block request.
        /// </summary>
        private static readonly Workaction BlockBalanceWorkaction = new Workaction("{BlockBalanceMessageBoxWorkActionBlockBalance}", true, "block_workaction_re", "block_workaction_prim_re");

        private readonly Dispatcher _dispatcher;
        private readonly IAdjustmentService _adjustmentService;
        private readonly IAdjustmentLauncher _adjustmentLauncher;
        private readonly IAdjustmentMonitor _adjustmentMonitor;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        /// <summary>
        /// Created in the constructor with this instance as its info provider. It receives output
        /// progress from the tracked adjustment and is disposed together with the service.
        /// </summary>
        private readonly ExportAndPrintDialogs<bool> _exportAndPrintDialogs;
        private readonly IBusyIndicatorService _busyIndicatorService;
        private readonly INavigationRoot _navigationRoot;
        private bool _disposed;

        /// <summary>
        /// The adjustment whose PropertyChanged and OutputProgressChanged events are currently
        /// subscribed. It is replaced only in the AdjustmentInExecution branch of
        /// OnAdjustmentServicePropertyChanged, and is null when no adjustment is tracked.
        /// </summary>
        private BaseAdjustment _adjustmentInExecution;
        /// <summary>
        /// Created lazily by the first Finish that shows the completion screen, then re-armed with
        /// Change on later finishes. Stop, CleanupUi and Dispose all disarm it with
        /// Timeout.Infinite.
        /// </summary>
        private Timer _timer;
        private bool _isAdjustmentRunning;
        /// <summary>
        /// Set to true by the two-argument Start, to !autoFinish by the five-argument Start, and to
        /// true again on Retry or Block in the error popup. It is passed to StartAdjustment and
        /// cleared after the completion screen appears or after the user cancels from an error
        /// popup.
        /// </summary>
        private bool _adjustmentStartedByUserInteraction;
        /// <summary>
        /// When false, Finish stops the adjustment without showing the completion screen. It
        /// defaults to true and is overwritten by every Start call that reaches the dispatcher
        /// thread.
        /// </summary>
        private bool _showResultMessage;
        private bool _isSettingsEditorShown;
        /// <summary>
        /// Set once the first-load step has been navigated to, so that neither state changes nor
        /// the zero-step navigation event navigate there a second time in the same run.
        /// </summary>
        private bool _externalAdjustmentFirstLoadNavigationTriggered;
        /// <summary>
        /// Records that the external zero step has been reached. A WaitFirstLoad state only leads
        /// to the load step once this is true, so the zero screen is never skipped.
        /// </summary>
        private bool _externalAdjustmentFirstZeroNavigated;
        /// <summary>
        /// Id of the start-failure or leveling box opened by OnAdjustmentStartRequested. Guid.Empty
        /// means none is open, and the box is hidden before the next start result is handled.
        /// </summary>
        private Guid _displayedMessageBox;
        /// <summary>
        /// Backing field of IsInternalAdjustmentProcessingUiShown.
        /// </summary>
        private bool _isInternalAdjustmentUiShownWithoutUserInteraction;

        #region Constructor

        /// <summary>
        /// The adjustment service, launcher and monitor are resolved with TryGetInstance, and
        /// handlers are attached only to those that were found. Dispose removes exactly these
        /// subscriptions, plus the navigation one.
        /// </summary>
        public AdjustmentGuiService(INavigationRoot navigationRoot, IBusyIndicatorService busyIndicatorService)
        {
            _navigationRoot = navigationRoot.ThrowIfNull("navigationRoot");
            _busyIndicatorService = busyIndicatorService.ThrowIfNull("busyIndicatorService");

            // The readonly field has no initializer and has not been assigned yet, so the ??
            // always takes the current application's dispatcher. Construction therefore needs an
            // application object to exist.
            _dispatcher = _dispatcher ?? Application.Current.Dispatcher;
            _exportAndPrintDialogs = new ExportAndPrintDialogs<bool>(this);
            // Result messages are on by default; only the five-argument Start can turn them off
            // for a run.
            _showResultMessage = true;

            ServiceLocator.Default.TryGetInstance(out _adjustmentService);

            if (_adjustmentService != null)
            {
                _adjustmentService.PropertyChanged += OnAdjustmentServicePropertyChanged;
            }

            ServiceLocator.Default.TryGetInstance(out _adjustmentLauncher);

            if (_adjustmentLauncher != null)
            {
                _adjustmentLauncher.PropertyChanged += OnAdjustmentLauncherPropertyChanged;
                _adjustmentLauncher.AdjustmentCancelRequested += OnAdjustmentCancelRequest;
                _adjustmentLauncher.AdjustmentStartRequested += OnAdjustmentStartRequested;
            }

            ServiceLocator.Default.TryGetInstance(out _adjustmentMonitor);
            // The named "MessageBoxGuiServiceAdjustment" instance is used for all adjustment
            // popups. CleanupUi and the error popups resolve the same name again, so
            // HideAllMessageBoxes clears exactly these boxes.
            _messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>("MessageBoxGuiServiceAdjustment");
            // Navigation events drive IsSettingsEditorShown and the external first-load jump in
            // NavigationRootOnContextNavigated.
            _navigationRoot.ContextNavigated += NavigationRootOnContextNavigated;
        }

        #endregion

        /// <summary>
        /// Only the setter is public. The stored action is invoked from the IsAdjustmentRunning
        /// setter each time the launcher reports that execution has ended.
        /// </summary>
        [Obsolete("Don't use.")]
        public Action ActionToBeExecutedWhenAdjustmentIsNoLongerRunning { private get; set; }

        /// <summary>
        /// Starts the currently configured adjustment. This function can be called from any GUI thread.
        /// </summary>
        public void Start(AdjustmentTrigger trigger)
        {
            // When called off the GUI thread, the call is queued on the dispatcher and this
            // invocation returns, so the body runs exactly once and on that thread.
            if(!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => Start(trigger));

                return;
            }

            // Delegates with enforceAdjustment false, so this overload behaves like Start(trigger,
            // false).
            Start(trigger, false);
        }

        /// <summary>
        /// Starts the currently configured adjustment. This function can be called from any GUI thread.
        /// </summary>
        public void Start(AdjustmentTrigger trigger, bool enforceAdjustment)
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => Start(trigger, enforceAdjustment));

                return;
            }

            // Every call through this overload marks the run as user-started and re-enables the
            // result message, overriding settings left behind by an earlier five-argument Start.
            _adjustmentStartedByUserInteraction = true;
            _showResultMessage = true;

            // Only Internal and External are handled. For any other configured type, such as
            // Service, no case matches, and no busy indicator is shown and nothing is started.
            switch(_adjustmentService.AdjustmentConfiguration.AdjustmentType)
            {
                // The indicator shown here is hidden again by HideBusyIndicator, which
                // OnAdjustmentStartRequested calls after every start result it receives.
                case AdjustmentType.Internal:
                    // Show busy indicator until started to block all GUI interaction
                    ShowBusyIndicator();

                    // Starts the adjustment
                    _adjustmentLauncher.StartAdjustment(_adjustmentService.AdjustmentConfiguration, trigger, null, _adjustmentStartedByUserInteraction, enforceAdjustment, SuppressUserInteractions.None);

                    break;
                case AdjustmentType.External:
                    // Show busy indicator until started to block all GUI interaction
                    ShowBusyIndicator();

                    // There is no start-result callback. StartExternalAdjustmentStartedCallback
                    // gets a bool and opens the preparation popup only when the launcher reports
                    // true.
                    _adjustmentLauncher.StartExternalAdjustment(trigger, null, StartExternalAdjustmentStartedCallback);

                    break;
            }
        }

        /// <summary>
        /// Starts the currently configured adjustment. This function can be called from any GUI thread.
        /// </summary>
        /// <param name="trigger">The adjustment trigger.</param>
        /// <param name="enforceAdjustment">Specifies whether to enforce the adjustment.</param>
        /// <param name="showResultMessage">Specifies whether to display the adjustment result message box.</param>
        /// <param name="autoFinish">Specifies whether to autofinish the adjustment when a successful adjustment result is received.</param>
        /// <param name="startCallback">The callback which is called when the adjustmentwizard was started or not.</param>
        public void Start(AdjustmentTrigger trigger, bool enforceAdjustment, bool showResultMessage, bool autoFinish, Action<bool> startCallback)
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => Start(trigger, enforceAdjustment, showResultMessage, autoFinish, startCallback));

                return;
            }

            // autoFinish true records the run as not started by the user, and that flag is what
            // StartAdjustment receives.
            _adjustmentStartedByUserInteraction = !autoFinish;
            _showResultMessage = showResultMessage;

            switch (_adjustmentService.AdjustmentConfiguration.AdjustmentType)
            {
                // The launcher's start result is reduced to a bool for the caller: for an internal
                // start only Success gives true, so LevelingRequired or BalanceBlocked gives
                // false.
                case AdjustmentType.Internal:
                    // Show busy indicator until started to block all GUI interaction
                    ShowBusyIndicator();

                    // Starts the adjustment
                    _adjustmentLauncher.StartAdjustment(_adjustmentService.AdjustmentConfiguration, trigger, result => startCallback.WhenNotNull(x => x(result == AdjustmentStartResult.Success)), _adjustmentStartedByUserInteraction, enforceAdjustment, SuppressUserInteractions.None);

                    break;
                case AdjustmentType.External:
                    // Show busy indicator until started to block all GUI interaction
                    ShowBusyIndicator();

                    // For an external start, only ExternalAdjustmentStarted counts as success,
                    // because external adjustments report that result instead of Success.
                    _adjustmentLauncher.StartExternalAdjustment(trigger, result => startCallback.WhenNotNull(x => x(result == AdjustmentStartResult.ExternalAdjustmentStarted)), StartExternalAdjustmentStartedCallback);

                    break;
            }
        }

        /// <summary>
        /// The started test comes before the dispatcher check, so a false result returns
        /// immediately and is never marshalled.
        /// </summary>
        private void StartExternalAdjustmentStartedCallback(bool started)
        {
            if (!started)
            {
                return;
            }

            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => StartExternalAdjustmentStartedCallback(started));

                return;
            }

            // The popup offers only Accept, and its callback ignores the workaction, so dismissing
            // the popup always continues the external adjustment and opens its screens.
            MessageBoxGuiService.ShowSmallMessageBox(LocalizationHelper.Translate("{ExternalAdjustmentPopupPreparationInstructionsTitle}"), MessageBoxIcon.Information, null, new List<Workaction> { Workaction.Accept },
                                                        new[] { new TextArea(new TextElement(LocalizationHelper.Translate("{ExternalAdjustmentPopupPreparationInstructionsMessage}", LocalizationHelper.Translate("{ExternalAdjustmentPopupPreparationInstructionsMessageOkReference}")), 1, TextStyle.Normal)) }, workaction =>
                                                            {
                                                                Logger.Debug("Continue external adjustment.");
                                                                // Both navigation flags are reset before continuing,
                                                                // so state changes from the continued run can
                                                                // navigate to the zero and load steps again.
                                                                _externalAdjustmentFirstLoadNavigationTriggered = false;
                                                                _externalAdjustmentFirstZeroNavigated = false;
                                                                // If the launcher refuses to continue, the failure
                                                                // box is queued on the dispatcher with
                                                                // OperationRefusedByDlc as the reason, whichever
                                                                // thread the callback arrives on.
                                                                _adjustmentLauncher.ContinueExternalAdjustment(
                                                                    continued =>
                                                                        {
                                                                            if (!continued)
                                                                            {
                                                                                _dispatcher.BeginInvoke(
                                                                                    () =>
                                                                                    ShowStartAdjustmentFailedMessageBox(AdjustmentStartResult.OperationRefusedByDlc));
                                                                            }
                                                                        });

                                                                Logger.Debug("Navigate to external adjustment zero step.");
                                                                // The work screen is opened in StandaloneContent
                                                                // before the zero step is pushed into the Adjustment
                                                                // scope. Arriving at the zero step is the event
                                                                // NavigationRootOnContextNavigated watches for.
                                                                _navigationRoot.NavigateToContext(ScopeKeys.StandaloneContent, ContextKeys.ExternalAdjustmentWorkScreen);
                                                                _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.ExternalAdjustmentZeroStep);
                                                            });

            // The busy indicator is hidden as soon as the popup is shown, not when the user
            // accepts it.
            HideBusyIndicator();
        }

        /// <summary>
        /// Stops the currently configured adjustment. This function can be called from any GUI thread.
        /// </summary>
        /// <param name="action">The action which indicates how the adjustment service shall deal with the adjustment.</param>
        public void Stop(AdjustmentStopAction action)
        {
            // Marshals itself like Start, so Stop can be reached from the timer and from popup
            // callbacks on any thread.
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => Stop(action));

                return;
            }

            // The pending result-screen timeout is disarmed first. Otherwise it could still fire
            // Stop(None) after this stop has already run.
            if (_timer != null)
            {
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }

            // Each action shows a busy indicator that is hidden through the launcher's completion
            // callback, except Block, which only opens a confirmation popup.
            switch (action)
            {
                case AdjustmentStopAction.None:
                    // Show busy indicator until stopped to block all GUI interaction during shut down.
                    ShowBusyIndicator();

                    // Any pending cancel request is answered with false before the stop, so the
                    // launcher is not left waiting for an answer while it stops.
                    _adjustmentLauncher.AnswerCancelRequest(false);

                    // Stops the adjustment
                    _adjustmentLauncher.StopAdjustment(HideBusyIndicator);

                    break;
                case AdjustmentStopAction.Cancel:
                    // Show busy indicator until cancelled to block all GUI interaction during shut down.
                    ShowBusyIndicator();

                    // Cancels the adjustment
                    _adjustmentLauncher.CancelAdjustment(HideBusyIndicator);

                    // The Adjustment scope is left right away, without waiting for the cancel
                    // callback.
                    _navigationRoot.LeaveContext(ScopeKeys.Adjustment);
                    break;
                case AdjustmentStopAction.Block:
                    // BlockBalance is called from the popup callback whatever workaction closes
                    // it, so the balance is blocked only after the user confirms.
                    _messageBoxGuiService.ShowSmallMessageBox(LocalizationHelper.Translate("{PopupAdjustmentBlockTitle}"), MessageBoxIcon.Warning, null, new List<Workaction> { Workaction.Accept },
                                                              new[] { new TextArea(new TextElement(LocalizationHelper.Translate("{PopupAdjustmentBlockMessage}"), 1, TextStyle.Normal)) }, result => _adjustmentLauncher.BlockBalance());

                    break;
                case AdjustmentStopAction.Retry:
                    // Show busy indicator until started to block all GUI interaction
                    ShowBusyIndicator();

                    // The first argument is true only when the last adjustment failed and the
                    // tracked adjustment has BlockOnError. RetryEnforced below always passes
                    // true.
                    _adjustmentLauncher.RestartAdjustment(_adjustmentMonitor.IsLastAdjustmentFailed && _adjustmentInExecution != null && _adjustmentInExecution.BlockOnError, CheckRestartResult);
                    break;
                case AdjustmentStopAction.RetryEnforced:
                    // Show busy indicator until started to block all GUI interaction
                    ShowBusyIndicator();

                    // Unlike Retry, this always passes true as the first argument, whatever the
                    // monitor reports.
                    _adjustmentLauncher.RestartAdjustment(true, CheckRestartResult);
                    break;

            }
        }

        /// <summary>
        /// Completion callback for RestartAdjustment. Only LevelingRequired, OperationRefusedByDlc
        /// and InternalError produce a box; every other listed result is silent, and the busy
        /// indicator is hidden in all cases.
        /// </summary>
        private void CheckRestartResult(AdjustmentStartResult adjustmentStartResult)
        {
            switch (adjustmentStartResult)
            {
                case AdjustmentStartResult.LevelingRequired:
                    ShowLevelingErrorMessageBox();
                    break;
                case AdjustmentStartResult.OperationRefusedByDlc:
                case AdjustmentStartResult.InternalError:
                    ShowStartAdjustmentFailedMessageBox(adjustmentStartResult);
                    break;
                case AdjustmentStartResult.Success:
                    break;
                case AdjustmentStartResult.BalanceBlocked:
                    break;
                case AdjustmentStartResult.AnotherAdjustmentIsRunning:
                    break;
                case AdjustmentStartResult.ServiceActive:
                    break;
                case AdjustmentStartResult.ExternalAdjustmentStarted:
                    break;
                case AdjustmentStartResult.Cancelled:
                    break;
            }

            // Runs after any box has been opened, so the busy indicator from Stop(Retry) or
            // Stop(RetryEnforced) is removed even when the restart fails.
            HideBusyIndicator();
        }

        /// <summary>
        /// Cancels the currently used adjustment. This function can be called from any GUI thread.
        /// </summary>
        public void Cancel()
        {
            // Cancelling from outside goes through the same Yes/No confirmation as a cancel
            // request raised by the launcher.
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(Cancel);

                return;
            }

            ShowCancelDialog();
        }

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes. It is written only from
        /// NavigationRootOnContextNavigated.
        /// </summary>
        public bool IsSettingsEditorShown
        {
            get { return _isSettingsEditorShown; }

            private set
            {
                if (_isSettingsEditorShown == value)
                {
                    return;
                }

                _isSettingsEditorShown = value;

                OnPropertyChanged("IsSettingsEditorShown");
            }
        }

        /// <summary>
        /// Without a tracked adjustment nothing is printed. The progress dialog is hidden when
        /// printing completes, whatever result the callback receives.
        /// </summary>
        public void PrintProtocol()
        {
            if (_adjustmentInExecution != null)
            {
                _adjustmentInExecution.PrintProtocol(PrinterCategory.Plain, result => HideProgress());
            }
        }

        /// <summary>
        /// Mirrors the launcher's IsExecuting. On a change to false it leaves the Adjustment scope
        /// and then runs the obsolete action if one is set; a change to true only notifies.
        /// </summary>
        public bool IsAdjustmentRunning
        {
            get { return _isAdjustmentRunning; }

            private set
            {
                if (_isAdjustmentRunning == value)
                {
                    return;
                }

                _isAdjustmentRunning = value;

                OnPropertyChanged("IsAdjustmentRunning");

                if (!_isAdjustmentRunning)
                {
                    _navigationRoot.LeaveContext(ScopeKeys.Adjustment);

                    if (ActionToBeExecutedWhenAdjustmentIsNoLongerRunning != null)
                    {
                        ActionToBeExecutedWhenAdjustmentIsNoLongerRunning();
                    }
                }
            }
        }

        /// <summary>
        /// The setter is public. Each real change raises
        /// IsInternalAdjustmentProcessingUiShownChanged with the old and new value. It becomes true
        /// once navigation to the internal progress popup completes, and false on cancel, finish or
        /// an error-popup cancel.
        /// </summary>
        public bool IsInternalAdjustmentProcessingUiShown
        {
            get { return _isInternalAdjustmentUiShownWithoutUserInteraction; }
            set
            {
                if (_isInternalAdjustmentUiShownWithoutUserInteraction == value)
                {
                    return;
                }

                var oldvalue = _isInternalAdjustmentUiShownWithoutUserInteraction;
                _isInternalAdjustmentUiShownWithoutUserInteraction = value;

                IsInternalAdjustmentProcessingUiShownChanged.Raise(this, new StateChangedEventArgs<bool>(oldvalue, value));
            }
        }

        public event EventHandler<StateChangedEventArgs<bool>> IsInternalAdjustmentProcessingUiShownChanged;

        /// <summary>
        /// The field is copied to a local once, so the null check and the property read use the
        /// same reference even if the field is replaced in between.
        /// </summary>
        public AdjustmentType? ExecutingAdjustmentType
        {
            get
            {
                var adjustmentInExecution = _adjustmentInExecution;
                return adjustmentInExecution == null ? null : (AdjustmentType?)adjustmentInExecution.AdjustmentType;
            }
        }

        #region Private Methods

        private IMessageBoxGuiService MessageBoxGuiService { get { return _messageBoxGuiService; } }

        /// <summary>
        /// On Yes, the processing flag is cleared before Stop(Cancel) and CleanupUi, so its change
        /// event fires while the adjustment screens are still open. On No, the launcher is told the
        /// cancel request was declined. Any other workaction does nothing.
        /// </summary>
        private void ShowCancelDialog()
        {
            MessageBoxGuiService.ShowExtraSmallMessageBox(LocalizationHelper.Translate("{AdjustmentProgressWizardPopupCancelTitle}"), MessageBoxIcon.Confirm, Workaction.Yes, new[] { Workaction.No },
                                                          LocalizationHelper.Translate("{AdjustmentProgressWizardPopupCancelMessage}"), action =>
                                                              {
                                                                  if (action == Workaction.Yes)
                                                                  {
                                                                      IsInternalAdjustmentProcessingUiShown = false;
                                                                      Stop(AdjustmentStopAction.Cancel);
                                                                      CleanupUi();
                                                                  }
                                                                  else if (action == Workaction.No)
                                                                  {
                                                                      _adjustmentLauncher.AnswerCancelRequest(false);
                                                                  }
                                                              });
        }

        /// <summary>
        /// Handles the launcher's start outcome. Any box left over from the previous start is
        /// hidden first; then a box is shown only when the start was not asked to suppress transfer
        /// messages.
        /// </summary>
        private void OnAdjustmentStartRequested(object sender, AdjustmentStartResultEventArgs adjustmentStartResultEventArgs)
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => OnAdjustmentStartRequested(sender, adjustmentStartResultEventArgs));

                return;
            }

            if (_displayedMessageBox != Guid.Empty)
            {
                _messageBoxGuiService.HideMessageBox(_displayedMessageBox);
                _displayedMessageBox = Guid.Empty;
            }

            // Example: a start with SuppressUserInteractions.TransferMessages that fails with
            // BalanceBlocked shows no box, while the same failure without the flag goes to the
            // default case and shows the generic failure box.
            if (!adjustmentStartResultEventArgs.SuppressUserInteractions.HasFlag(SuppressUserInteractions.TransferMessages))
            {
                switch (adjustmentStartResultEventArgs.StartResult)
                {
                    // Success, ExternalAdjustmentStarted and Cancelled need no message; the
                    // screens for these come from the adjustment's own state events.
                    case AdjustmentStartResult.Success:
                    case AdjustmentStartResult.ExternalAdjustmentStarted:
                    case AdjustmentStartResult.Cancelled:
                        break;
                    case AdjustmentStartResult.LevelingRequired:
                        _displayedMessageBox = ShowLevelingErrorMessageBox();
                        break;
                    default:
                        _displayedMessageBox = ShowStartAdjustmentFailedMessageBox(adjustmentStartResultEventArgs.StartResult);
                        break;
                }
            }

            // Reached on every path, so a busy indicator shown by Start is removed whatever the
            // outcome.
            HideBusyIndicator();
        }

        /// <summary>
        /// Maps a start result to a localized message. InvalidOperatingState,
        /// AnotherAdjustmentIsRunning and OperationRefusedByDlc also offer a ServiceRequest button
        /// next to Close. InternalError and any unlisted result use the internal-error text.
        /// </summary>
        private Guid ShowStartAdjustmentFailedMessageBox(AdjustmentStartResult result)
        {
            string message;
            bool showServiceRequestButton = false;

            switch (result)
            {
                case AdjustmentStartResult.BalanceBlocked:
                    message = LocalizationHelper.Translate("{AdjustmentStartFailedMessageBalanceBlocked}");
                    break;
                case AdjustmentStartResult.RoutineTestRunning:
                    message = LocalizationHelper.Translate("{AdjustmentStartFailedMessageRoutineTestRunning}");
                    break;
                case AdjustmentStartResult.WeighingTaskOperationRunning:
                    message = LocalizationHelper.Translate("{AdjustmentStartFailedMessageWeighingOperationRunning}");
                    break;
                case AdjustmentStartResult.OperationStartingOrCancelling:
                    message = LocalizationHelper.Translate("{AdjustmentStartFailedMessageOperationStartingOrCancelling}");
                    break;
                case AdjustmentStartResult.InvalidOperatingState:
                    message = LocalizationHelper.Translate("{AdjustmentStartFailedMessageInvalidOperatingState}");
                    showServiceRequestButton = true;
                    break;
                case AdjustmentStartResult.AnotherAdjustmentIsRunning:
                    message = LocalizationHelper.Translate("{AdjustmentStartFailedMessageAnotherAdjustmentIsRunning}");
                    showServiceRequestButton = true;
                    break;
                case AdjustmentStartResult.FirmwareUpdate:
                    message = LocalizationHelper.Translate("{AdjustmentStartFailedMessageFirmwareUpdate}");
                    break;
                case AdjustmentStartResult.OperationRefusedByDlc:
                    message = LocalizationHelper.Translate("{AdjustmentStartFailedMessageOperationRefusedByDlc}");
                    showServiceRequestButton = true;
                    break;
                case AdjustmentStartResult.ServiceActive:
                    message = LocalizationHelper.Translate("{AdjustmentStartFailedMessageServiceActive}");
                    break;
                case AdjustmentStartResult.LevelingRequired:
                    message = LocalizationHelper.Translate("{AdjustmentStartFailedMessageLevelingRequired}");
                    break;
                default:
                    message = LocalizationHelper.Translate("{AdjustmentStartFailedMessageInternalError}");
                    break;
            }

            // Returns the id of the failure box. Pressing ServiceRequest opens the service-request
            // box from inside the callback.
            Guid messageBoxId = _messageBoxGuiService.ShowExtraSmallMessageBox(
                LocalizationHelper.Translate("{AdjustmentStartFailedTitle}"),
                MessageBoxIcon.Warning,
                null,
                showServiceRequestButton ? new[] { Workaction.Close, Workaction.ServiceRequest } : new[] { Workaction.Close },
                message,
                workaction =>
                {
                    if (workaction == Workaction.ServiceRequest)
                    {
                        messageBoxId =
                        _messageBoxGuiService.ShowServiceRequestMessageBox(LocalizationHelper.Translate("{ServiceRequestContactInfoTitle}"), true);
                    }
                });

            return messageBoxId;
        }

        /// <summary>
        /// Reacts to the adjustment service. It tracks the adjustment in execution and starts
        /// navigation when execution begins.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Code is not complex.")]
        private void OnAdjustmentServicePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            Logger.DebugFormat("OnAdjustmentServicePropertyChanged called (property name = {0}, gui thread = {1}", args.PropertyName, _dispatcher.CheckAccess());

            // Names other than IsExecuting, AdjustmentConfiguration and AdjustmentInExecution
            // return at once. A null or empty name, which by INotifyPropertyChanged convention
            // means all properties, passes this filter but then matches no case below;
            // AdjustmentConfiguration matches no case either.
            if (!string.IsNullOrEmpty(args.PropertyName) && !args.PropertyName.Equals("IsExecuting") && !args.PropertyName.Equals("AdjustmentConfiguration") &&
                !args.PropertyName.Equals("AdjustmentInExecution"))
            {
                return;
            }

            if (_dispatcher.CheckAccess())
            {
                // Senders that are not an IAdjustmentService are ignored, because the branches
                // below read their state from the sender.
                var adjustmentService = sender as IAdjustmentService;
                if (adjustmentService == null)
                {
                    return;
                }

                switch (args.PropertyName)
                {
                    // Example sequences: null to A subscribes A without navigating and runs
                    // CleanupUi once; A to B detaches A, cleans up, subscribes B and navigates B
                    // to its first screen; A to null detaches A and cleans up only.
                    case "AdjustmentInExecution":
                        {
                            bool navigatinToInitialScreenRequired = false;

                            // wentUp is true when an adjustment was already tracked. Its handlers
                            // are detached before the field is cleared, so events from the old
                            // adjustment no longer reach this service.
                            var wentUp = _adjustmentInExecution != null;
                            if (wentUp)
                            {
                                _adjustmentInExecution.PropertyChanged -= OnAdjustmentInExecutionPropertyChanged;
                                _adjustmentInExecution.OutputProgressChanged -= OnAdjustmentInExecutionOutputProgressChanged;
                                _adjustmentInExecution = null;
                                // Marks that CleanupUi has already run on this path, so it is not
                                // run a second time below.
                                navigatinToInitialScreenRequired = true;
                                CleanupUi();
                            }

                            // A newly started adjustment only gets its initial screen here when it
                            // replaced another one. The first adjustment after none waits for the
                            // IsExecuting change instead.
                            _adjustmentInExecution = adjustmentService.AdjustmentInExecution;

                            if (_adjustmentInExecution != null)
                            {
                                Logger.Debug("Adjustment in execution set.");
                                _adjustmentInExecution.PropertyChanged += OnAdjustmentInExecutionPropertyChanged;
                                _adjustmentInExecution.OutputProgressChanged += OnAdjustmentInExecutionOutputProgressChanged;

                                // Go to first step when new adjustment is started
                                if (wentUp)
                                {
                                    NavigateToInitialScreen(_adjustmentInExecution);
                                }
                            }

                            // When nothing was tracked before, the UI is cleaned up here instead,
                            // clearing stale screens, boxes and flags.
                            if (!navigatinToInitialScreenRequired)
                            {
                                CleanupUi();
                            }

                            OnPropertyChanged("ExecutingAdjustmentType");
                        }
                        break;
                    case "IsExecuting":
                        {
                            // Navigates only on the change to true. NavigateToInitialScreen
                            // dereferences _adjustmentInExecution, so the AdjustmentInExecution
                            // change must already have been handled.
                            if (adjustmentService.IsExecuting)
                            {
                                NavigateToInitialScreen(_adjustmentInExecution);
                            }
                        }
                        break;
                }
            }
            else
            {
                _dispatcher.BeginInvoke(() => OnAdjustmentServicePropertyChanged(sender, args));
            }
        }

        /// <summary>
        /// Chooses the first screen from the adjustment type, and for Service adjustments from the
        /// method. Methods not listed under Service get no navigation.
        /// </summary>
        private void NavigateToInitialScreen(BaseAdjustment adjustmentInExecution)
        {
            Logger.Debug("Navigate to initial screen.");
            switch (adjustmentInExecution.AdjustmentType)
            {
                case AdjustmentType.Internal:
                    // Any open on-screen keyboard is hidden before the internal progress popup
                    // opens. The popup's navigation callback then sets
                    // IsInternalAdjustmentProcessingUiShown to true.
                    ServiceLocator.Default.GetInstance<IKeyboardService>().HideAnyKeyboard(false);
                    _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.InternalAdjustmentProgressWizardPopup, () => IsInternalAdjustmentProcessingUiShown = true);    
                    break;

                case AdjustmentType.External:
                    // Once the first-load step has been triggered, a repeated IsExecuting or a
                    // replaced adjustment does not send the user back to the zero step.
                    if (!_externalAdjustmentFirstLoadNavigationTriggered)
                    {
                        // If the device is already waiting for the first load, the zero step is
                        // marked as passed and the load or weight-input step opens directly.
                        if (_adjustmentInExecution.AdjustmentState == Devices.MtRpc.Adjustment.AdjustmentState.WaitFirstLoad)
                        {
                            _externalAdjustmentFirstZeroNavigated = true;
                            NavigateToExternalAdjustmentFirstLoad();
                        }
                        else
                        {
                            _navigationRoot.NavigateToContext(ScopeKeys.StandaloneContent, ContextKeys.ExternalAdjustmentWorkScreen);
                            _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.ExternalAdjustmentZeroStep);
                        }
                    }

                    break;
                case AdjustmentType.Service:
                    // The four external methods open the external work screen and zero step; the
                    // five internal methods open the internal progress popup.
                    switch (adjustmentInExecution.Method)
                    {
                        case AdjustmentMethod.FactoryExternal3PtFineLin:
                        case AdjustmentMethod.FactoryExternalCal:
                        case AdjustmentMethod.ExternalCalibration3Points:
                        case AdjustmentMethod.FactoryExternal5PtFineLin:
                            _navigationRoot.NavigateToContext(ScopeKeys.StandaloneContent, ContextKeys.ExternalAdjustmentWorkScreen);
                            _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.ExternalAdjustmentZeroStep);

                            // A service-requested external adjustment that is already past zero
                            // fast-starts to its load step. FactoryExternalCal has no case
                            // in HandleFastStart, so it stays on the zero step.
                            if (adjustmentInExecution.AdjustmentState == Devices.MtRpc.Adjustment.AdjustmentState.WaitFirstLoad)
                            {
                                HandleFastStart(adjustmentInExecution.Method);
                            }

                            break;

                        case AdjustmentMethod.FactoryCalibrateInternalFineLin:
                        case AdjustmentMethod.FactoryInternal3PtFineLin:
                        case AdjustmentMethod.FactoryInternalCal:
                        case AdjustmentMethod.InternalCalibration3Points:
                        case AdjustmentMethod.FactoryStandardCal:
                            _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.InternalAdjustmentProgressWizardPopup);
                            break;    
                    }

                    break;
            }
        }

        /// <summary>
        /// Skips the zero step for a Service adjustment that is already past it. Both 3-point
        /// methods go to the 3-point fine linearization load step and the 5-point method to its own
        /// load step; other methods stay where they are.
        /// </summary>
        private void HandleFastStart(AdjustmentMethod method)
        {
            switch (method)
            {
                case AdjustmentMethod.FactoryExternal3PtFineLin:
                case AdjustmentMethod.ExternalCalibration3Points:
                    _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.ExternalAdjustment3PtFineLinearizationLoadStep);
                    break;
                case AdjustmentMethod.FactoryExternal5PtFineLin:
                    _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.ExternalAdjustmentFactoryExternal5PtFineLinLoadStep);
                    break;
            }
        }

        /// <summary>
        /// While the adjustment is Finishing, this flag is true and is passed as both the first and
        /// third argument. In every other state, or with no adjustment tracked, both are false.
        /// </summary>
        private void OnAdjustmentInExecutionOutputProgressChanged(object sender, ProgressEventArgs args)
        {
            var isAdjustmentCompletedUserInteractionSuppressed =
                    _adjustmentInExecution != null && _adjustmentInExecution.ExecutionState == AdjustmentExecutionState.Finishing;
            _exportAndPrintDialogs.OutputProgressChanged(isAdjustmentCompletedUserInteractionSuppressed, args, isAdjustmentCompletedUserInteractionSuppressed);
        }

        private void HideProgress()
        {
            _exportAndPrintDialogs.HideProgress();
        }

        /// <summary>
        /// Only IsExecuting is used; other launcher property names are ignored after being
        /// marshalled to the GUI thread.
        /// </summary>
        private void OnAdjustmentLauncherPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            Logger.DebugFormat("OnAdjustmentLauncherPropertyChanged called (property name = {0}, gui thread = {1}", args.PropertyName, _dispatcher.CheckAccess());

            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => OnAdjustmentLauncherPropertyChanged(sender, args));

                return;
            }

            switch (args.PropertyName)
            {
                case "IsExecuting":
                    IsAdjustmentRunning = _adjustmentLauncher.IsExecuting;
                    break;
            }
        }

        /// <summary>
        /// Decides how to answer a cancel request from the launcher. A forced cancel only clears
        /// the UI and sends no answer. On the completion screen the request is accepted without
        /// asking when the outcome is not Passed, or when it is Passed and the adjustment blocks on
        /// error. Every other case asks the user.
        /// </summary>
        private void OnAdjustmentCancelRequest(object sender, AdjustmentCancelEventArgs args)
        {
            if (_dispatcher.CheckAccess())
            {
                if (args.ForcedCancel)
                {
                    CleanupUi();

                    return;
                }

                var isAdjustmentCompletionUiActive = _navigationRoot.GetActiveContextKey(ScopeKeys.Adjustment) == ContextKeys.AdjustmentCompletion;
                    // Example: on the completion screen with an outcome summarised as Failed, the
                    // request is accepted at once. With Passed and BlockOnError false, neither
                    // check matches and the confirmation dialog opens.
                    var isOutcomeSuccessful = _adjustmentInExecution != null && BaseAdjustment.GetAdjustmentOutcomeSummary(_adjustmentInExecution.ResultData.Result) == AdjustmentOutcome.Passed;
                var isBlockOnError = _adjustmentInExecution != null && _adjustmentInExecution.BlockOnError;

                if (isAdjustmentCompletionUiActive && isOutcomeSuccessful && isBlockOnError)
                {
                    _adjustmentLauncher.AnswerCancelRequest(true);
                    CleanupUi();

                    return;
                }

                if (isAdjustmentCompletionUiActive && !isOutcomeSuccessful)
                {
                    _adjustmentLauncher.AnswerCancelRequest(true);
                    CleanupUi();

                    return;
                }

                ShowCancelDialog();
            }
            else
            {
                _dispatcher.BeginInvoke(() => OnAdjustmentCancelRequest(sender, args));
            }
        }

        /// <summary>
        /// Becomes true only when the overlay scope navigates to the user adjustment settings. Any
        /// other navigation, in any scope, sets it back to false.
        /// </summary>
        private void NavigationRootOnContextNavigated(object sender, NavigatedEventArgs args)
        {
            IsSettingsEditorShown = ScopeKeys.Overlay.Equals(args.ScopeKey) &&
                                    ContextKeys.UserAdjustmentSettings.Equals(args.ContextKey);

            Logger.DebugFormat("Navigated event received. Scope: {0}, Context: {1}", args.ScopeKey, args.ContextKey);

            // Covers the case where WaitFirstLoad was reported before the zero screen existed:
            // OnAdjustmentStateChanged skips the load step while the zero flag is false, so
            // arriving at the zero step catches up here.
            if (args.ScopeKey == ScopeKeys.Adjustment && args.ContextKey == ContextKeys.ExternalAdjustmentZeroStep)
            {
                _externalAdjustmentFirstZeroNavigated = true;

                if (!_externalAdjustmentFirstLoadNavigationTriggered && _adjustmentInExecution != null && _adjustmentInExecution.AdjustmentType == AdjustmentType.External && _adjustmentInExecution.AdjustmentState == Devices.MtRpc.Adjustment.AdjustmentState.WaitFirstLoad)
                {
                    NavigateToExternalAdjustmentFirstLoad();
                }
            }
        }

        /// <summary>
        /// Returns the adjustment UI to its idle state: it disarms the completion timeout, closes
        /// the Adjustment scope, hides every adjustment box and clears both external navigation
        /// flags.
        /// </summary>
        private void CleanupUi()
        {
            if (_timer != null)
            {
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }

            _navigationRoot.LeaveContext(ScopeKeys.Adjustment);

            // Make sure all messageboxes have been removed.
            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>("MessageBoxGuiServiceAdjustment").HideAllMessageBoxes();

            // Make sure the external adjustment navigation flags are cleared for the next adjustment
            _externalAdjustmentFirstLoadNavigationTriggered = false;
            _externalAdjustmentFirstZeroNavigated = false;
        }

        /// <summary>
        /// May run on any thread. Each handler it calls marshals itself to the dispatcher, and
        /// senders that are not a BaseAdjustment are ignored.
        /// </summary>
        private void OnAdjustmentInExecutionPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            Logger.DebugFormat("OnAdjustmentPropertyChanged called (property name = {0}, gui thread = {1}", args.PropertyName, _dispatcher.CheckAccess());

            var adjustment = sender as BaseAdjustment;

            if (adjustment == null)
            {
                return;
            }

            switch (args.PropertyName)
            {
                case "ExecutionState":
                    OnAdjustmentExecutionStateChanged(adjustment);
                    break;
                case "AdjustmentState":
                    {
                        // AdjustmentState changes of internal adjustments produce no navigation,
                        // because their progress is shown in the progress popup.
                        if (adjustment.AdjustmentType == AdjustmentType.Internal)
                        {
                            return;
                        }
                        OnAdjustmentStateChanged(adjustment);
                    }

                    break;
                case "TestWeight":
                    OnAdjustmentTestWeightChanged();
                    break;
            }
        }

        /// <summary>
        /// Called when the test weight changes, for example after it has been entered in the
        /// weight-input wizard. It opens the weight step only while the device still waits for the
        /// first load. It reads _adjustmentInExecution without a null check, so an adjustment must
        /// be tracked.
        /// </summary>
        private void OnAdjustmentTestWeightChanged()
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(OnAdjustmentTestWeightChanged);

                return;
            }

            if (_adjustmentInExecution.AdjustmentState == Devices.MtRpc.Adjustment.AdjustmentState.WaitFirstLoad)
            {
                _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.ExternalAdjustmentWeightStep);
            }
        }

        private void OnAdjustmentExecutionStateChanged(BaseAdjustment adjustment)
        {
            // Finishing is checked before marshalling and is dropped, so only the later terminal
            // state leads to the completion handling.
            if (adjustment.ExecutionState == AdjustmentExecutionState.Finishing)
            {
                // Do not show anything until adjustment has finished.
                return;
            }

            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => OnAdjustmentExecutionStateChanged(adjustment));

                return;
            }

            switch (adjustment.ExecutionState)
            {
                // A cancelled run hides the processing flag and the print progress, leaves the
                // Adjustment scope and declines any open cancel request. States other than
                // Canceled, Completed and Failed change nothing.
                case AdjustmentExecutionState.Canceled:
                    IsInternalAdjustmentProcessingUiShown = false;
                    HideProgress();
                    _navigationRoot.LeaveContext(ScopeKeys.Adjustment);
                    _adjustmentLauncher.AnswerCancelRequest(false);
                    break;

                case AdjustmentExecutionState.Completed:
                case AdjustmentExecutionState.Failed:
                    OnAdjustmentFinished(adjustment);
                    break;
            }
        }

        /// <summary>
        /// External adjustments follow the zero and first-load states. For all other types that
        /// reach this method, which are Service adjustments because internal ones were filtered
        /// out, the method picks the state mapping below.
        /// </summary>
        private void OnAdjustmentStateChanged(BaseAdjustment adjustment)
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => OnAdjustmentStateChanged(adjustment));

                return;
            }

            var wizardState = (Devices.MtRpc.Adjustment.AdjustmentState)adjustment.AdjustmentState;

            Logger.DebugFormat("OnAdjustmentStateChanged called (adjustment method = {0}, adjustment state = {1}, gui thread = {2}", adjustment.Method, adjustment.AdjustmentState, _dispatcher.CheckAccess());
            Logger.DebugFormat("AdjustmentState changed {0}", wizardState);

            if (adjustment.AdjustmentType == AdjustmentType.External)
            {
                switch (wizardState)
                {
                    case Devices.MtRpc.Adjustment.AdjustmentState.WaitFirstZero:
                        _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.ExternalAdjustmentZeroStep);
                        break;
                    // The load step opens only after the zero step has been shown and only once
                    // per run. Otherwise NavigationRootOnContextNavigated takes over when the zero
                    // step appears.
                    case Devices.MtRpc.Adjustment.AdjustmentState.WaitFirstLoad:
                        if (_externalAdjustmentFirstZeroNavigated && !_externalAdjustmentFirstLoadNavigationTriggered)
                        {
                            NavigateToExternalAdjustmentFirstLoad();
                        }
                        break;
                }

                return;
            }

            // Service methods without a case here ignore state changes.
            switch ((AdjustmentMethod)adjustment.Method)
            {
                case AdjustmentMethod.FactoryExternalCal:
                    UpdateFactoryExternalCalState(wizardState);
                    break;
                case AdjustmentMethod.FactoryExternal5PtFineLin:
                    UpdateFactoryExternal5PtFineLinState(wizardState);
                    break;
                case AdjustmentMethod.FactoryInternalCal:
                    UpdateFactoryInternalCalState(wizardState);
                    break;
                case AdjustmentMethod.FactoryStandardCal:
                    UpdateFactoryStandardCalState(wizardState);
                    break;
                case AdjustmentMethod.FactoryExternal3PtFineLin:
                case AdjustmentMethod.ExternalCalibration3Points:
                    UpdateFactoryExternal3PtFineLinState(wizardState);
                    break;
                case AdjustmentMethod.FactoryInternal3PtFineLin:
                case AdjustmentMethod.InternalCalibration3Points:
                    UpdateFactoryInternal3PtFineLinState(wizardState);
                    break;
            }
        }

        /// <summary>
        /// The flag is set before navigating, so a ContextNavigated event or state change raised
        /// meanwhile cannot trigger this again. An external adjustment without a test weight first
        /// opens the weight-input wizard; otherwise, or for other adjustment classes, the weight
        /// step opens.
        /// </summary>
        private void NavigateToExternalAdjustmentFirstLoad()
        {
            _externalAdjustmentFirstLoadNavigationTriggered = true;

            if (_adjustmentInExecution is ExternalAdjustment && ((ExternalAdjustment)_adjustmentInExecution).TestWeight == null)
            {
                _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.WeightInputWizardExternalAdjustment);
            }
            else
            {
                _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.ExternalAdjustmentWeightStep);
            }
        }

        /// <summary>
        /// FactoryStandardAdjWaitBeforeZero opens the zero step and PushLoad opens the push-load
        /// step. Both WaitSecondZero and WaitFirstLoad open the 5-point load step, which serves
        /// both states.
        /// </summary>
        private void UpdateFactoryExternal5PtFineLinState(Devices.MtRpc.Adjustment.AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjWaitBeforeZero:
                    _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.ExternalAdjustmentZeroStep);
                    break;
                case Devices.MtRpc.Adjustment.AdjustmentState.PushLoad:
                    _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.ExternalAdjustmentPushLoadStep);
                    break;
                case Devices.MtRpc.Adjustment.AdjustmentState.WaitSecondZero:
                case Devices.MtRpc.Adjustment.AdjustmentState.WaitFirstLoad:
                    _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.ExternalAdjustmentFactoryExternal5PtFineLinLoadStep);
                    break;
            }
        }

        /// <summary>
        /// Same mapping as the 5-point method, except that the load states open the 3-point fine
        /// linearization load step.
        /// </summary>
        private void UpdateFactoryExternal3PtFineLinState(Devices.MtRpc.Adjustment.AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjWaitBeforeZero:
                    _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.ExternalAdjustmentZeroStep);
                    break;
                case Devices.MtRpc.Adjustment.AdjustmentState.PushLoad:
                    _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.ExternalAdjustmentPushLoadStep);
                    break;
                case Devices.MtRpc.Adjustment.AdjustmentState.WaitSecondZero:
                case Devices.MtRpc.Adjustment.AdjustmentState.WaitFirstLoad:
                    _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.ExternalAdjustment3PtFineLinearizationLoadStep);
                    break;
            }
        }

        /// <summary>
        /// Both zero states reuse the zero step and the first load opens the weight step; other
        /// states keep the current screen.
        /// </summary>
        private void UpdateFactoryExternalCalState(Devices.MtRpc.Adjustment.AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                case Devices.MtRpc.Adjustment.AdjustmentState.WaitSecondZero:
                case Devices.MtRpc.Adjustment.AdjustmentState.WaitFirstZero:
                    _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.ExternalAdjustmentZeroStep);
                    break;
                case Devices.MtRpc.Adjustment.AdjustmentState.WaitFirstLoad:
                    _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.ExternalAdjustmentWeightStep);
                    break;
            }
        }

        /// <summary>
        /// Every listed state, and any other, leads to no navigation for this method.
        /// </summary>
        private static void UpdateFactoryInternalCalState(Devices.MtRpc.Adjustment.AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjWaitBeforeZero:                    
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjZeroing1:
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjAdaptValues:
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjWaitAfterZero:
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjCheckAdjGain:
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjCheckLinError2Pt:
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjSaveCornerLoadVals:
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjCheckPt5Sensitivity:
                    // ignored
                    break;
            }
        }

        /// <summary>
        /// As for FactoryInternalCal, no state of this method leads to navigation.
        /// </summary>
        private static void UpdateFactoryInternal3PtFineLinState(Devices.MtRpc.Adjustment.AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjWaitBeforeZero:
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjZeroing1:
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjAdaptValues:
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjWaitAfterZero:
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjCheckAdjGain:
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjCheckLinError2Pt:
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjSaveCornerLoadVals:
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjCheckPt5Sensitivity:
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjCheckAdjError:
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjCheckLinError:
                    // ignored
                    break;
            }
        }

        /// <summary>
        /// FactoryStandardCal moves between the external and internal screens. Loading opens the
        /// weight step, unloading reopens the zero step and refreshes it, and the second zeroing
        /// opens the internal progress popup on its Zeroing2 step.
        /// </summary>
        private void UpdateFactoryStandardCalState(Devices.MtRpc.Adjustment.AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjLoadPTStep2:
                    _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.ExternalAdjustmentWeightStep);
                    break;
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjUnloadPt:
                    _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.ExternalAdjustmentZeroStep);
                    // The view model is read after navigating so the current context is the one
                    // refreshed. The as-cast yields null for any other type, and the refresh is
                    // then skipped.
                    var context = _navigationRoot.GetContextViewModel(ScopeKeys.Adjustment, ContextKeys.ExternalAdjustmentZeroStep) as ExternalAdjustmentZeroViewModel;
                    if (context != null)
                    {
	                    context.Update();
                    }
                    break;
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjZeroing2:
                    _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.InternalAdjustmentProgressWizardPopup);

                    // UpdateStep is called explicitly because AdjustmentState changes of this
                    // Service method are not passed on to the internal popup by any other path.
                    var internalContext = _navigationRoot.GetContextViewModel(ScopeKeys.Adjustment, ContextKeys.InternalAdjustmentProgressWizardPopup) as InternalAdjustmentProgressWizardPopupViewModel;
                    if (internalContext != null)
                    {
                        internalContext.UpdateStep(Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjZeroing2, AdjustmentMethod.FactoryStandardCal);
                    }

                    break;
                // ignored
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjWaitAfterZero:
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjCheckAdjGain:
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjSaveCornerLoadVals:
                case Devices.MtRpc.Adjustment.AdjustmentState.FactoryStandardAdjCheckPt5Sensitivity:
                    break;
            }
        }
        /// <summary>
        /// Service adjustments are stopped at once without a result screen. Other adjustments
        /// branch on the outcome: Passed and unlisted outcomes finish; the cancelled outcomes
        /// either finish or show a retry box; Failed does nothing here.
        /// </summary>
        private void OnAdjustmentFinished(BaseAdjustment adjustment)
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => OnAdjustmentFinished(adjustment));

                return;
            }

            if (adjustment.AdjustmentType == AdjustmentType.Service)
            {
                OnServiceAdjustmentFinished();
                return;
            }
            // The LabX state is read once, before the switch, so all branches use the same value.
            var isInOperationStateLabX = IsInOperationStateLabX;

            switch (adjustment.ResultData.Result)
            {
                case AdjustmentOutcome.Passed:
                    Finish();
                    break;

                case AdjustmentOutcome.CanceledInvalidPreload:
                    // Example: CanceledInvalidPreload outside LabX and without the
                    // CanceledInvalidPreload suppression flag opens the weight-on-scale box
                    // instead of finishing.
                    if (isInOperationStateLabX || IsCanceledInvalidPreloadUserInteractionSuppressed)
                    {
                        Finish();
                    }
                    else
                    {
                        ShowWeightOnScaleMessageBox();
                    }

                    break;

                case AdjustmentOutcome.CanceledUnstable:
                case AdjustmentOutcome.CanceledSecondZeroDrift:
                    if (isInOperationStateLabX || IsCanceledUnstableAndSecondZeroDriftUserInteractionSuppressed)
                    {
                        Finish();
                    }
                    else
                    {
                        ShowCanceledMessageBox(adjustment.ResultData.Result);
                    }

                    break;

                // A Failed outcome neither finishes nor shows a box from here.
                case AdjustmentOutcome.Failed:
                    break;

                default:
                    Finish();
                    break;
            }
        }

        /// <summary>
        /// Resolves the application object on every read, so the value reflects the current
        /// operation state.
        /// </summary>
        private static bool IsInOperationStateLabX
        {
            get { return ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState == OperationState.LabX; }
        }

        /// <summary>
        /// True only in LabX operation state when a LabX server connection is registered and its
        /// state is not Disabled. Finish treats this like suppressed completion and stops without a
        /// result screen.
        /// </summary>
        private static bool IsInLabXConnectionScreen
        {
            get
            {
                ILabXServerConnection labxConnection;
                return IsInOperationStateLabX && ServiceLocator.Default.TryGetInstance(out labxConnection) && labxConnection.ConnectionState != LabXConnectionState.Disabled;
            }
        }

        /// <summary>
        /// The Adjustment scope is left before the stop, and the busy indicator stays up until
        /// StopAdjustment calls back.
        /// </summary>
        private void OnServiceAdjustmentFinished()
        {
            ShowBusyIndicator();
            _navigationRoot.LeaveContext(ScopeKeys.Adjustment);
            _adjustmentLauncher.StopAdjustment(HideBusyIndicator);
        }

        /// <summary>
        /// The Adjustment scope is left and the processing flag cleared in every case. The
        /// adjustment is stopped at once when result messages are off, the LabX connection screen
        /// is active or completion interaction is suppressed; otherwise the completion screen opens
        /// with a five-minute timeout.
        /// </summary>
        private void Finish()
        {
            if (_dispatcher.CheckAccess())
            {
                IsInternalAdjustmentProcessingUiShown = false;
                _navigationRoot.LeaveContext(ScopeKeys.Adjustment);

                if (!_showResultMessage || IsInLabXConnectionScreen || IsAdjustmentCompletionUserInteractionSuppressed)
                {
                    ShowBusyIndicator();
                    _adjustmentLauncher.StopAdjustment(HideBusyIndicator);
                }
                else
                {
                    _navigationRoot.NavigateToContext(ScopeKeys.Adjustment, ContextKeys.AdjustmentCompletion);

                    if (_timer == null)
                    {
                        // A period of Timeout.Infinite makes the timer fire only once per arming.
                        // Later finishes re-arm the same instance through Change instead of
                        // creating a new one.
                        _timer = new Timer(OnTimerElapsed, null, TimeoutTime, Timeout.Infinite);
                    }
                    else
                    {
                        _timer.Change(TimeoutTime, Timeout.Infinite);
                    }

                    // Cleared once the completion screen is up, so later automatic steps are not
                    // treated as user-started.
                    _adjustmentStartedByUserInteraction = false;
                }
            }
            else
            {
                _dispatcher.BeginInvoke((Action)Finish);
            }
        }

        /// <summary>
        /// A System.Threading.Timer callback runs on a thread-pool thread, so it re-posts itself to
        /// the dispatcher before stopping the adjustment with None and leaving the Adjustment
        /// scope.
        /// </summary>
        private void OnTimerElapsed(object state)
        {
            if (_dispatcher.CheckAccess())
            {
                Stop(AdjustmentStopAction.None);
                _navigationRoot.LeaveContext(ScopeKeys.Adjustment);
            }
            else
            {
                _dispatcher.BeginInvoke(() => OnTimerElapsed(state));
            }
        }

        /// <summary>
        /// Retry is the primary button. The second button is BlockBalance when the last adjustment
        /// failed and the tracked adjustment blocks on error, and Cancel otherwise. The &amp;&amp;
        /// stops before _adjustmentInExecution is dereferenced when the monitor reports no failure.
        /// </summary>
        private void ShowWeightOnScaleMessageBox()
        {
            _navigationRoot.LeaveContext(ScopeKeys.Adjustment);

            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>("MessageBoxGuiServiceAdjustment").ShowExtraSmallMessageBox(
                LocalizationHelper.Translate("{AdjustmentWeightOnScaleErrorTitle}"),
                MessageBoxIcon.Warning,
                Workaction.Retry,
                _adjustmentMonitor.IsLastAdjustmentFailed && _adjustmentInExecution.BlockOnError
                    ? new[] { BlockBalanceWorkaction }
                    : new[] { Workaction.Cancel },
                LocalizationHelper.Translate("{AdjustmentWeightOnScaleErrorMessage}"),
                HandleErrorPopupCallback);
        }

        /// <summary>
        /// Example: for CanceledUnstable the doubled braces are format escapes, so the title key
        /// becomes {AdjustmentProgressWizardPopupNoStableWeightErrorTitle}; any other outcome
        /// passed here uses SecondZeroDrift. Any open cancel request is declined before the box
        /// opens.
        /// </summary>
        private void ShowCanceledMessageBox(AdjustmentOutcome outcome)
        {
            var stableWeight = outcome == AdjustmentOutcome.CanceledUnstable;
            _navigationRoot.LeaveContext(ScopeKeys.Adjustment);

            _adjustmentLauncher.AnswerCancelRequest(false);

            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>("MessageBoxGuiServiceAdjustment").ShowExtraSmallMessageBox(
                LocalizationHelper.Translate(StringHelper.Format("{{AdjustmentProgressWizardPopup{0}ErrorTitle}}", stableWeight ? "NoStableWeight" : "SecondZeroDrift")),
                MessageBoxIcon.Confirm,
                Workaction.Retry,
                _adjustmentMonitor.IsLastAdjustmentFailed && _adjustmentInExecution.BlockOnError
                    ? new[] { BlockBalanceWorkaction }
                    : new[] { Workaction.Cancel },
                LocalizationHelper.Translate(StringHelper.Format("{{AdjustmentProgressWizardPopup{0}ErrorMessage}}", stableWeight ? "NoStableWeight" : "SecondZeroDrift")),
                HandleErrorPopupCallback);
        }

        /// <summary>
        /// Shared callback of the two retry boxes. Cancel cancels the run and returns to the task
        /// work screen. Retry and BlockBalance leave the Adjustment scope and map onto Stop(Retry)
        /// and Stop(Block). Any other workaction is ignored.
        /// </summary>
        private void HandleErrorPopupCallback(Workaction workaction)
        {
            if (workaction == Workaction.Cancel)
            {
                Stop(AdjustmentStopAction.Cancel);
                IsInternalAdjustmentProcessingUiShown = false;
                _navigationRoot.LeaveContext(ScopeKeys.Adjustment);
                _navigationRoot.NavigateToContext(ScopeKeys.StandaloneContent, ContextKeys.TaskWorkScreen);
                _adjustmentStartedByUserInteraction = false;
            }
            else if (workaction == Workaction.Retry)
            {
                _navigationRoot.LeaveContext(ScopeKeys.Adjustment);
                Stop(AdjustmentStopAction.Retry);
                _adjustmentStartedByUserInteraction = true;
            }
            else if (workaction == BlockBalanceWorkaction)
            {
                _navigationRoot.LeaveContext(ScopeKeys.Adjustment);
                Stop(AdjustmentStopAction.Block);
                _adjustmentStartedByUserInteraction = true;
            }
        }

        /// <summary>
        /// System messages are suspended while the leveling box is open, and the busy indicator is
        /// hidden by that call's callback. The returned id lets OnAdjustmentStartRequested close
        /// the box before the next start result.
        /// </summary>
        private Guid ShowLevelingErrorMessageBox()
        {
            ShowBusyIndicator();

            _navigationRoot.LeaveContext(ScopeKeys.Adjustment);
            _adjustmentMonitor.SuspendAdjustmentSystemMessages(HideBusyIndicator);

            return MessageBoxGuiService
                .ShowExtraSmallMessageBox(
                LocalizationHelper.Translate("{AdjustmentProgressWizardPopupLevelingErrorTitle}"),
                MessageBoxIcon.Warning,
                new Workaction("{AdjustmentProgressWizardPopupLevelingErrorWorkactionLabel}", true, "start_workaction_prim_re", "start_workaction_prim_re"),
                new[] { Workaction.Cancel },
                LocalizationHelper.Translate("{AdjustmentProgressWizardPopupLevelingErrorMessage}"),
                HandleLevelingErrorPopupCallback);
        }

        /// <summary>
        /// Anything other than Cancel opens the leveling aid and waits for its next property
        /// change. Cancel resumes system messages at once behind a busy indicator.
        /// </summary>
        private void HandleLevelingErrorPopupCallback(Workaction workaction)
        {
            if (workaction != Workaction.Cancel)
            {
                var levelingAidGuiService = ServiceLocator.Default.GetInstance<ILevelingAidGuiService>();
                levelingAidGuiService.ShowLevelingAid();
                levelingAidGuiService.PropertyChanged += HandleLevelingAidGuiServicePropertyChanged;
            }
            else
            {
                ShowBusyIndicator();
                ResumeAdjustmentSystemMessages(HideBusyIndicator);
            }
        }

        /// <summary>
        /// Unsubscribes on the first property change, whatever its name, so it runs once per
        /// leveling aid. Messages are resumed only when no adjustment is executing.
        /// </summary>
        private void HandleLevelingAidGuiServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ServiceLocator.Default.GetInstance<ILevelingAidGuiService>().PropertyChanged -=
                HandleLevelingAidGuiServicePropertyChanged;

            if (!_adjustmentService.IsExecuting)
            {
                ShowBusyIndicator();
                ResumeAdjustmentSystemMessages(HideBusyIndicator);
            }
        }

        private void ResumeAdjustmentSystemMessages(Action continueWith)
        {
            _adjustmentMonitor.ResumeAdjustmentSystemMessages(continueWith);
        }

        /// <summary>
        /// False with no tracked adjustment. Otherwise it reads the CanceledInvalidPreload bit of
        /// the adjustment's SuppressUserInteractions flags.
        /// </summary>
        private bool IsCanceledInvalidPreloadUserInteractionSuppressed
        {
            get
            {
                return _adjustmentInExecution != null && _adjustmentInExecution.SuppressUserInteractions.HasFlag(SuppressUserInteractions.CanceledInvalidPreload);
            }
        }

        /// <summary>
        /// Same test for the bit that covers both CanceledUnstable and CanceledSecondZeroDrift
        /// outcomes.
        /// </summary>
        private bool IsCanceledUnstableAndSecondZeroDriftUserInteractionSuppressed
        {
            get
            {
                return _adjustmentInExecution != null && _adjustmentInExecution.SuppressUserInteractions.HasFlag(SuppressUserInteractions.CanceledUnstableAndSecondZeroDrift);
            }
        }

        /// <summary>
        /// When set, Finish stops the adjustment instead of opening the completion screen.
        /// </summary>
        private bool IsAdjustmentCompletionUserInteractionSuppressed
        {
            get
            {
                return _adjustmentInExecution != null && _adjustmentInExecution.SuppressUserInteractions.HasFlag(SuppressUserInteractions.AdjustmentCompletion);
            }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing stops and releases the timer and detaches every handler attached in the
        /// constructor. _disposed is set after the check, so a second call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_timer != null)
                    {
                        _timer.Change(Timeout.Infinite, Timeout.Infinite);
                        _timer.Dispose();
                    }

                    if (_adjustmentLauncher != null)
                    {
                        _adjustmentLauncher.AdjustmentStartRequested -= OnAdjustmentStartRequested;
                        _adjustmentLauncher.AdjustmentCancelRequested -= OnAdjustmentCancelRequest;
                        _adjustmentLauncher.PropertyChanged -= OnAdjustmentLauncherPropertyChanged;
                    }

                    if (_adjustmentService != null)
                    {
                        _adjustmentService.PropertyChanged -= OnAdjustmentServicePropertyChanged;
                    }

                    _navigationRoot.ContextNavigated -= NavigationRootOnContextNavigated;

                    _exportAndPrintDialogs.Dispose();
                }
            }

            _disposed = true;
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local first, so a subscriber removed between the null check
        /// and the call does not leave a null delegate to invoke.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            var observers = PropertyChanged;

            if (observers != null)
            {
                observers(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// The state argument is ignored; the print dialogs always use the AdjustmentCompletion
        /// text prefix.
        /// </summary>
        public string GetTextPrefix(bool state)
        {
            return "AdjustmentCompletion";
        }


        /// <summary>
        /// Protocol output is printed only, so no disk space is requested.
        /// </summary>
        public ulong RequiredDiskSpace
        {
            get
            {
                return 0;
            }
        }

        public string GetProgressTitle(bool state)
        {
            return LocalizationHelper.Translate("{GuiPrintJobPrintProgressTitle}");
        }

        public string GetProgressIcon(bool state)
        {
            return "printer_titlebar_re";
        }

        /// <summary>
        /// Cancelling the protocol print is not offered, whatever the state.
        /// </summary>
        public bool GetCancelAllowed(bool state)
        {
            return false;
        }

        /// <summary>
        /// With no tracked adjustment this does nothing; otherwise the cancel goes to the
        /// adjustment's own output.
        /// </summary>
        public void CancelPrintOutput()
        {
            if (_adjustmentInExecution != null)
            {
                _adjustmentInExecution.CancelOutput();
            }
        }

        /// <summary>
        /// Called only from GUI-thread paths, so unlike HideBusyIndicator it does not marshal
        /// itself.
        /// </summary>
        private void ShowBusyIndicator()
        {
            _busyIndicatorService.Show(false);
        }

        /// <summary>
        /// Passed as the completion callback to StopAdjustment, CancelAdjustment,
        /// SuspendAdjustmentSystemMessages and ResumeAdjustmentSystemMessages, so it re-posts
        /// itself whenever it is called off the GUI thread.
        /// </summary>
        private void HideBusyIndicator()
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(HideBusyIndicator);

                return;
            }

            _busyIndicatorService.Hide();
        }
    }
}
