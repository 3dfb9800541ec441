/*
 * Shows the state of the environment-aware weighing service in the status bar and in message
 * boxes, and starts tare, zero and initial zero processes for commands. The constructor registers
 * two decider callbacks with the service. When the service finds a bad or unknown environment,
 * these callbacks show a warning box on the GUI worker and pass the user's answer back through the
 * handler they were given. ShowStatus and HideStatus keep a list of subscriber ids. The first
 * subscriber hooks the service and facade events and draws the current state, and removing the
 * last one unhooks them and hides the bars. Event handlers run their work on the GUI worker and
 * drop it once the object is disposed or no subscriber is left. Each status bar id lives in a
 * field, and a new bar is usually shown before the old id is hidden.
 */
namespace PRIRONOR.DaVinci.Gui.GuiServices.Weighing
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Threading;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Progress;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
    using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Utilities;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;
    using PRIRONOR.DaVinci.Gui.GuiServices.Weighing;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using Stateless;

    /// <summary>
    /// Service to display information returning from <see cref="IEnvironmentAwareWeighingService"/>.
    /// </summary>
    public partial class EnvironmentAwareWeighingGuiService : IWeighingGuiService, IDisposable
    {
        /// <summary>
        /// Untranslated localization keys that GetStatusBarMessageForWeighingState passes to
        /// LocalizationHelper.Translate, one per process type; Zero and InitialZero share the
        /// zeroing key.
        /// </summary>
        private const string CreateResultStableWeightStatusBarMessage = "{GlobalFetchingStableWeightStatusBarMessage}";
        private const string CreateResultImmediateStatusBarMessage = "{GlobalFetchingWeightStatusBarMessage}";
        private const string CreateResultDelayedStatusBarMessage = "{GlobalFetchingWeightCaptureDelayStatusBarMessage}";
        private const string CreateMeanValueResultImmediateStatusBarMessage = "{GlobalFetchingMeanWeightStatusBarMessage}";
        private const string CreateMeanValueResultDelayedStatusBarMessage = "{GlobalFetchingMeanWeightWithDelayStatusBarMessage}";
        private const string TaringStatusBarMessage = "{GlobalStatusBarMessageTaring}";
        private const string ZeroingStatusBarMessage = "{GlobalStatusBarMessageZeroing}";

        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(EnvironmentAwareWeighingGuiService));
        /// <summary>
        /// Ids handed out by ShowStatus. A count above zero is what keeps the event subscriptions
        /// in UpdateStatus alive; ShowStatus and HideStatus check the UI thread before changing the
        /// list.
        /// </summary>
        private readonly List<Guid> _subscribers = new List<Guid>();
        private readonly ILocalization _localization;
        /// <summary>
        /// Every event handler and both deciders queue their work through this dispatcher, so
        /// status bar and message box calls run on the GUI worker rather than on the thread that
        /// raised the event.
        /// </summary>
        private readonly IWorkerDispatcher _guiWorkerDispatcher;
        private readonly IStatusBarService _statusBarService;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly IEnvironmentAwareWeighingService _environmentAwareWeighingService;
        private readonly ICommandExecutionStrategy _commandExecutionStrategy;
        private readonly IWeighingResultHandler _weighingResultHandler;
        private readonly IWeighingTaskApplicationFacade _applicationFacade;
        /// <summary>
        /// Created with an infinite due time and period, so it stays idle until
        /// ShowTaskProtocolItemAddedStatusMessage arms it for a single 3000 ms shot; set to null on
        /// dispose.
        /// </summary>
        private ITimer _protocolItemAddedMessageTimer;

        /// <summary>
        /// True while at least one subscriber exists and the service events are hooked;
        /// UpdateStatus flips it only on the first add and on the last removal, which prevents
        /// double subscription.
        /// </summary>
        private bool _isStatusShown;

        /// <summary>
        /// Last operating state seen by UpdateInitzeroState; comparing against it detects entering
        /// and leaving Initzero.
        /// </summary>
        private OperatingState _operatingState;
        /// <summary>
        /// Non-empty while a bad or unknown environment box is open;
        /// ShowEnvironmentAwareWeighingProgress shows no progress bar while it is set.
        /// </summary>
        private Guid _badOrUnknownEnvironmentDeciderMessageBoxId;
        private Guid _initZeroStatusBarId;
        private Guid _environmentAwareWeighingStateStatusBarId;
        /// <summary>
        /// Text of the current environment state bar; UpdateEnvironmentAwareWeighingState compares
        /// against it to skip re-showing the same text, and HideAllStatusBars resets it to null so
        /// the next state update draws the bar again.
        /// </summary>
        private string _environmentAwareWeighingStateStatusBarMessage;
        private Guid _mainResultCreationStateStatusBarId;
        private Guid _meanValueResultCreationStateStatusBarId;
        private Guid _operatingStateStatusBarId;
        private OperatingState _lastVisualizedOperatingState;
        /// <summary>
        /// Id of the "protocol item added" message, or Guid.Empty when none is shown.
        /// </summary>
        private Guid _taskProtocolItemAddedStatusBarMessageId;

        /// <summary>
        /// Once set, the deciders, HandleEvent and HandleEventIfStatusIsShown return before
        /// dispatching anything.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="EnvironmentAwareWeighingGuiService"/> class.
        /// </summary>
        /// <param name="guiWorker">The gui worker.</param>
        /// <param name="statusBarService">The status bar service.</param>
        /// <param name="messageBoxGuiService">The message box gui service.</param>
        /// <param name="environmentAwareWeighingService">The environment aware weighing service.</param>
        /// <param name="commandExecutionStrategy">The command execution strategy.</param>
        /// <param name="weighingResultHandler">The weighing result handler.</param>
        /// <param name="applicationFacade">The weighing task application into the BusinessLogic.</param>
        /// <param name="localization">The localization.</param>
        public EnvironmentAwareWeighingGuiService(IWorker guiWorker, IStatusBarService statusBarService, IMessageBoxGuiService messageBoxGuiService, IEnvironmentAwareWeighingService environmentAwareWeighingService, ICommandExecutionStrategy commandExecutionStrategy, IWeighingResultHandler weighingResultHandler, IWeighingTaskApplicationFacade applicationFacade, ILocalization localization)
        {
            // Each dependency passes through ThrowIfNull with its parameter name before it is
            // stored.
            this._guiWorkerDispatcher = new WorkerDispatcher(guiWorker.ThrowIfNull("guiWorker"), () => false);
            this._statusBarService = statusBarService.ThrowIfNull("statusBarService");
            this._messageBoxGuiService = messageBoxGuiService.ThrowIfNull("messageBoxGuiService");
            this._environmentAwareWeighingService = environmentAwareWeighingService.ThrowIfNull("environmentAwareWeighingService");
            this._commandExecutionStrategy = commandExecutionStrategy.ThrowIfNull("commandExecutionStrategy");
            this._weighingResultHandler = weighingResultHandler.ThrowIfNull("weighingResultHandler");
            this._applicationFacade = applicationFacade.ThrowIfNull("applicationFacade");
            // Timer starts disarmed; its callback only queues the hide of the protocol item
            // message onto the GUI worker.
            this._protocolItemAddedMessageTimer = BlUtilities.Task.CreateBackgroundTaskTimer(this.OnTaskProtocolItemAddedTimerTimeout, Timeout.Infinite, Timeout.Infinite, "OnStatusBarTimerTimeout");
            this._localization = localization.ThrowIfNull("localization");
            // The deciders are registered here rather than in UpdateStatus, so the service can ask
            // for a decision even when no subscriber exists.
            this._environmentAwareWeighingService.SetBadEnvironmentDecider(this.DecideBadEnvironment);
            this._environmentAwareWeighingService.SetUnknownEnvironmentDecider(this.DecideUnknownEnvironment);
        }

        /// <inheritdoc/>
        public bool IsInitialZeroAvailable => this._environmentAwareWeighingService.IsInitialZeroAvailable;

        /// <summary>
        /// After disposal it returns at once and handleDecision is not invoked. Otherwise all work,
        /// including reading the process type, happens later on the GUI worker.
        /// </summary>
        private void DecideBadEnvironment(Weight weighingErrorInMilligram, BadOrUnknownEnvironmentDecisionHandler handleDecision)
        {
            if (this._disposed)
            {
                return;
            }

            Logger.DebugElapsedMilliseconds("DecideBadEnvironment start");
            this._guiWorkerDispatcher.DispatchToWorker(() =>
            {
                Logger.DebugElapsedMilliseconds("DecideBadEnvironment dispatched");
                // The process type is read when the dispatched work runs, not when the service
                // called the decider, and it selects both the options text and the question text.
                var environmentAwareWeighingProcessType = this._environmentAwareWeighingService.CurrentEnvironmentAwareWeighingProcessType;
                var continueWeighingQuestionMessage = GetContinueWeighingQuestionMessage(environmentAwareWeighingProcessType);
                var environmentOptionsMessage = GetBadOrUnknownEnvironmentOptionsMessage(environmentAwareWeighingProcessType);

                // Hiding every bar also resets the stored environment state message to null, so
                // the state update in the box callback can show a bar again.
                this.HideAllStatusBars();

                var textAreas = new List<TextArea>();
                // The expected weighing error line is only added when the service supplied a
                // weight; with null the box has two text areas, options and question.
                if (weighingErrorInMilligram != null)
                {
                    textAreas.Add(new TextArea(new TextElement(this._localization.Translate("{GlobalMessageBoxMessageExpectedWeighingError}", weighingErrorInMilligram), 1, TextStyle.Normal)));
                }

                // The options key is translated with the localized "No" label as argument, so the
                // text can refer to the button the user sees.
                textAreas.Add(new TextArea(new TextElement(LocalizationHelper.Translate(environmentOptionsMessage, this._localization.Translate("{GlobalMessageBoxWorkactionNo}")), 1, TextStyle.Normal)));
                textAreas.Add(new TextArea(new TextElement(LocalizationHelper.Translate(continueWeighingQuestionMessage), 1, TextStyle.Destructive)));

                // The returned id is stored so that progress bars stay suppressed while the box is
                // open.
                this._badOrUnknownEnvironmentDeciderMessageBoxId = this._messageBoxGuiService.ShowSmallMessageBox(
                    this._localization.Translate("{GlobalMessageBoxTitleElectrostaticChargeDetected}"), MessageBoxIcon.Warning, Workaction.No, Workaction.DestructiveYes, new List<Workaction> { Workaction.No }, textAreas, workaction =>
                    {
                        // Clearing the id before UpdateEnvironmentAwareWeighingState matters: with
                        // the id still set, ShowEnvironmentAwareWeighingProgress would return
                        // Guid.Empty and no state bar would appear.
                        this._badOrUnknownEnvironmentDeciderMessageBoxId = Guid.Empty;
                        this.UpdateEnvironmentAwareWeighingState();

                        // handleDecision receives true only for DestructiveYes; No or any other
                        // work action gives false.
                        var cancel = workaction == Workaction.DestructiveYes;
                        handleDecision(cancel);
                    });

                Logger.DebugElapsedMilliseconds("DecideBadEnvironment done");
            });
        }

        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "False positive for 'failureReason' as the exception is thrown in the scope of DispatchToWorker.")]
        private void DecideUnknownEnvironment(StaticDetectionFailureReason failureReason, BadOrUnknownEnvironmentDecisionHandler handleDecision)
        {
            // Same contract as DecideBadEnvironment: after disposal handleDecision is never
            // called.
            if (this._disposed)
            {
                return;
            }

            Logger.DebugElapsedMilliseconds("DecideUnknownEnvironment start");
            this._guiWorkerDispatcher.DispatchToWorker(() =>
            {
                Logger.DebugElapsedMilliseconds("DecideUnknownEnvironment dispatched");
                this.HideAllStatusBars();

                string messageBoxTitle;
                string message;
                string electrodeMessage = null;
                // Each failure reason picks a title and body text. The two probe resistance
                // reasons share a body and add a separate electrode line, and an unlisted reason
                // throws on the GUI worker, so no box is shown and handleDecision is not called.
                switch (failureReason)
                {
                    case StaticDetectionFailureReason.DetectionNotDoneYet:
                        messageBoxTitle = this._localization.Translate("{GlobalMessageBoxMessageElectrostaticDetectionStateIsUnknown}");
                        message = this._localization.Translate("{GlobalMessageBoxMessageExecuteElectrostaticDetection}");
                        break;
                    case StaticDetectionFailureReason.NoDetectableMaterialOnBalance:
                        messageBoxTitle = this._localization.Translate("{GlobalMessageBoxTitleElectrostaticDetectionError}");
                        message = this._localization.Translate("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecuted}");
                        break;
                    case StaticDetectionFailureReason.StaticValueIsToReceiving:
                        messageBoxTitle = this._localization.Translate("{GlobalMessageBoxTitleElectrostaticDetectionError}");
                        message = this._localization.Translate("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedError}");
                        break;
                    case StaticDetectionFailureReason.StaticIndicatorIsNotStable:
                        messageBoxTitle = this._localization.Translate("{GlobalMessageBoxTitleElectrostaticDetectionError}");
                        message = this._localization.Translate("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedUnstable}");
                        break;
                    case StaticDetectionFailureReason.ProbeResistanceToLow:
                    case StaticDetectionFailureReason.ProbeResistanceToHigh:
                        messageBoxTitle = this._localization.Translate("{GlobalMessageBoxTitleElectrostaticDetectionError}");
                        message = this._localization.Translate("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedElectrodePrefix}");
                        // ProbeResistanceToLow selects the "Lower" text and ProbeResistanceToHigh
                        // the "Upper" text.
                        electrodeMessage = failureReason == StaticDetectionFailureReason.ProbeResistanceToLow ? this._localization.Translate("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedElectrodeLower}") : this._localization.Translate("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedElectrodeUpper}");
                        break;
                    case StaticDetectionFailureReason.StaticMeasurementWithSmartsampleNotPossible:
                        messageBoxTitle = this._localization.Translate("{GlobalMessageBoxTitleElectrostaticDetectionNotWithSmartSample}");
                        message = this._localization.Translate("{GlobalMessageBoxMessageElectrostaticDetectionNotSupportedWithSmartSample}");
                        break;
                    default:
                        throw new InvalidOperationException("Unknown failure reason: " + failureReason);
                }

                var environmentAwareWeighingProcessType = this._environmentAwareWeighingService.CurrentEnvironmentAwareWeighingProcessType;
                var continueWeighingQuestionMessage = GetContinueWeighingQuestionMessage(environmentAwareWeighingProcessType);
                // Unlike the bad environment box there is no options line here, only the reason
                // text followed by the destructive-styled continue question.
                var textAreas = new List<TextArea> { new TextArea(new TextElement(message, 1, TextStyle.Normal)), new TextArea(new TextElement(LocalizationHelper.Translate(continueWeighingQuestionMessage), 1, TextStyle.Destructive)) };

                if (!string.IsNullOrEmpty(electrodeMessage))
                {
                    // Inserting at index 1 puts the electrode line between reason and question,
                    // e.g. ProbeResistanceToHigh gives [prefix, upper, question].
                    textAreas.Insert(1, new TextArea(new TextElement(electrodeMessage, 1, TextStyle.Normal)));
                }

                this._badOrUnknownEnvironmentDeciderMessageBoxId = this._messageBoxGuiService.ShowSmallMessageBox(
                    messageBoxTitle, MessageBoxIcon.Warning, Workaction.No, Workaction.DestructiveYes, new List<Workaction> { Workaction.No }, textAreas, workaction =>
                    {
                        this._badOrUnknownEnvironmentDeciderMessageBoxId = Guid.Empty;
                        this.UpdateEnvironmentAwareWeighingState();

                        var cancel = workaction == Workaction.DestructiveYes;
                        handleDecision(cancel);
                    });

                Logger.DebugElapsedMilliseconds("DecideUnknownEnvironment done");
            });
        }

        /// <summary>
        /// Returns an untranslated key that the callers translate. The five result creation types
        /// share one key, and None or InitialZero reach the default branch and throw.
        /// </summary>
        private static string GetContinueWeighingQuestionMessage(EnvironmentAwareWeighingProcessType environmentAwareWeighingProcessType)
        {
            string continueWeighingQuestionMessage;
            switch (environmentAwareWeighingProcessType)
            {
                case EnvironmentAwareWeighingProcessType.Tare:
                    continueWeighingQuestionMessage = "{GlobalMessageBoxMessageContinueTaring}";
                    break;
                case EnvironmentAwareWeighingProcessType.Zero:
                    continueWeighingQuestionMessage = "{GlobalMessageBoxMessageContinueZeroing}";
                    break;
                case EnvironmentAwareWeighingProcessType.CreateResultStableWeight:
                case EnvironmentAwareWeighingProcessType.CreateResultImmediate:
                case EnvironmentAwareWeighingProcessType.CreateResultDelayed:
                case EnvironmentAwareWeighingProcessType.CreateMeanValueResultImmediate:
                case EnvironmentAwareWeighingProcessType.CreateMeanValueResultDelayed:
                    continueWeighingQuestionMessage = "{GlobalMessageBoxMessageAddInvalidResult}";
                    break;
                default:
                    throw new InvalidOperationException("Unknown type: " + environmentAwareWeighingProcessType);
            }

            return continueWeighingQuestionMessage;
        }

        /// <summary>
        /// Same type mapping as GetContinueWeighingQuestionMessage; DecideBadEnvironment translates
        /// the returned key with the "No" label as argument. None and InitialZero throw.
        /// </summary>
        private static string GetBadOrUnknownEnvironmentOptionsMessage(EnvironmentAwareWeighingProcessType environmentAwareWeighingProcessType)
        {
            string environmentOptionsMessage;
            switch (environmentAwareWeighingProcessType)
            {
                case EnvironmentAwareWeighingProcessType.Tare:
                    environmentOptionsMessage = "{GlobalMessageBoxMessageContinueTaringOrNeutralizeElectrostaticCharge}";
                    break;
                case EnvironmentAwareWeighingProcessType.Zero:
                    environmentOptionsMessage = "{GlobalMessageBoxMessageContinueZeroingOrNeutralizeElectrostaticCharge}";
                    break;
                case EnvironmentAwareWeighingProcessType.CreateResultStableWeight:
                case EnvironmentAwareWeighingProcessType.CreateResultImmediate:
                case EnvironmentAwareWeighingProcessType.CreateResultDelayed:
                case EnvironmentAwareWeighingProcessType.CreateMeanValueResultImmediate:
                case EnvironmentAwareWeighingProcessType.CreateMeanValueResultDelayed:
                    environmentOptionsMessage = "{GlobalMessageBoxMessageAddInvalidResultOrNeutralizeElectrostaticCharge}";
                    break;
                default:
                    throw new InvalidOperationException("Unknown type: " + environmentAwareWeighingProcessType);
            }

            return environmentOptionsMessage;
        }

        /// <summary>
        /// Maps the service state to a status bar text: null for Idle and
        /// EvaluatingStaticDetectionState, a process-specific text for active states, and one
        /// generic canceling text for every Canceling state. An unlisted state throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void UpdateEnvironmentAwareWeighingState()
        {
            string message = null;
            // The process type is read before the state, and both come from the service at call
            // time.
            var weighingProcessType = this._environmentAwareWeighingService.CurrentEnvironmentAwareWeighingProcessType;
            switch (this._environmentAwareWeighingService.EnvironmentAwareWeighingState)
            {
                case EnvironmentAwareWeighingState.Idle:
                case EnvironmentAwareWeighingState.EvaluatingStaticDetectionState:
                    break;
                case EnvironmentAwareWeighingState.Weighing:
                case EnvironmentAwareWeighingState.DeterminingStaticDetectionState:
                case EnvironmentAwareWeighingState.ClosingAutoDoors:
                case EnvironmentAwareWeighingState.EvaluatingStaticDetectionStateWithInternalIonizing:
                case EnvironmentAwareWeighingState.DeterminingStaticDetectionStateAfterIonizing:
                case EnvironmentAwareWeighingState.OpeningAutoDoors:
                    message = this.GetStatusBarMessageForWeighingState(weighingProcessType);
                    break;
                case EnvironmentAwareWeighingState.CancelingDeterminingStaticDetectionState:
                case EnvironmentAwareWeighingState.CancelingWeighing:
                case EnvironmentAwareWeighingState.CancelingClosingAutoDoors:
                case EnvironmentAwareWeighingState.CancelingEvaluatingStaticDetectionStateWithInternalIonizing:
                case EnvironmentAwareWeighingState.CancelingEvaluatingStaticDetectionState:
                    message = this._localization.Translate("{GlobalStatusBarMessageCanceling}");
                    break;
                default:
                    throw new ArgumentOutOfRangeException(string.Format(CultureInfo.InvariantCulture, "Value {0} of {1} is not supported.", this._environmentAwareWeighingService.EnvironmentAwareWeighingState, typeof(EnvironmentAwareWeighingState)));
            }

            // Repeated state events with the same text leave the existing bar alone. A null
            // message removes the bar; Idle and EvaluatingStaticDetectionState give null.
            if (message != this._environmentAwareWeighingStateStatusBarMessage)
            {
                this._environmentAwareWeighingStateStatusBarMessage = message;

                // The old id is kept in a local so that hiding it after the field is reassigned
                // removes only the previous bar.
                var oldEnvironmentAwareWeighingStateStatusBarId = this._environmentAwareWeighingStateStatusBarId;
                this._environmentAwareWeighingStateStatusBarId = Guid.Empty;

                // For InitialZero the text is recorded but no bar is shown and the id stays empty,
                // so a repeat of the same text shows nothing either.
                if (message != null && weighingProcessType != EnvironmentAwareWeighingProcessType.InitialZero)
                {
                    this._environmentAwareWeighingStateStatusBarId = this.ShowEnvironmentAwareWeighingProgressWithEnvironmentAwareCancel(message);
                }

                // HideStatusBar skips Guid.Empty, which covers the case where the previous bar was
                // never shown.
                this.HideStatusBar(oldEnvironmentAwareWeighingStateStatusBarId);
            }
        }

        /// <summary>
        /// Translates the key for the given process type. None leaves the string empty, and any
        /// unlisted type throws.
        /// </summary>
        private string GetStatusBarMessageForWeighingState(EnvironmentAwareWeighingProcessType weighingProcessType)
        {
            var message = string.Empty;

            switch (weighingProcessType)
            {
                case EnvironmentAwareWeighingProcessType.None:
                    break;
                case EnvironmentAwareWeighingProcessType.CreateResultStableWeight:
                    message = LocalizationHelper.Translate(CreateResultStableWeightStatusBarMessage);
                    break;
                case EnvironmentAwareWeighingProcessType.CreateResultImmediate:
                    message = LocalizationHelper.Translate(CreateResultImmediateStatusBarMessage);
                    break;
                case EnvironmentAwareWeighingProcessType.CreateResultDelayed:
                    message = LocalizationHelper.Translate(CreateResultDelayedStatusBarMessage);
                    break;
                case EnvironmentAwareWeighingProcessType.CreateMeanValueResultImmediate:
                    message = LocalizationHelper.Translate(CreateMeanValueResultImmediateStatusBarMessage);
                    break;
                case EnvironmentAwareWeighingProcessType.CreateMeanValueResultDelayed:
                    message = LocalizationHelper.Translate(CreateMeanValueResultDelayedStatusBarMessage);
                    break;
                case EnvironmentAwareWeighingProcessType.Tare:
                    message = LocalizationHelper.Translate(TaringStatusBarMessage);
                    break;
                case EnvironmentAwareWeighingProcessType.Zero:
                case EnvironmentAwareWeighingProcessType.InitialZero:
                    message = LocalizationHelper.Translate(ZeroingStatusBarMessage);
                    break;
                default:
                    throw new InvalidOperationException("Unkown type: " + weighingProcessType);
            }

            // Empty text falls back to the generic fetching-weight text, e.g. None gives "" and
            // then the GlobalStatusBarMessageFetchingWeight translation.
            message = string.IsNullOrEmpty(message) ? this._localization.Translate("{GlobalStatusBarMessageFetchingWeight}") : message;
            return message;
        }

        /// <summary>
        /// Guards against Guid.Empty; HideAllStatusBars and UpdateInitZero call the status bar
        /// service directly and may pass empty ids.
        /// </summary>
        private void HideStatusBar(Guid statusBarId)
        {
            var hasValidId = statusBarId != Guid.Empty;
            if (!hasValidId)
            {
                return;
            }

            this._statusBarService.Hide(statusBarId);
        }

        /// <inheritdoc/>
        public Guid ShowStatus()
        {
            // Each call adds a distinct id, so two ShowStatus calls need two matching HideStatus
            // calls before the bars disappear.
            CheckUiThread();

            var id = Guid.NewGuid();
            this._subscribers.Add(id);
            this.UpdateStatus();

            return id;
        }

        /// <inheritdoc/>
        public void HideStatus(Guid subscriberId)
        {
            CheckUiThread();

            // Removing an unknown id leaves the list unchanged, and UpdateStatus then only acts if
            // the list is empty while status is still shown.
            this._subscribers.Remove(subscriberId);
            this.UpdateStatus();
        }

        /// <summary>
        /// Acts only on edges: going from no subscribers to some hooks all events once and draws
        /// the current state, and going back to none unhooks them and hides every bar. Counts in
        /// between change nothing.
        /// </summary>
        private void UpdateStatus()
        {
            if (this._subscribers.Count > 0 && !this._isStatusShown)
            {
                this._isStatusShown = true;

                // BalanceWeightStateUpdate is not hooked here; UpdateInitzeroState adds and
                // removes it as the operating state enters and leaves Initzero.
                this._environmentAwareWeighingService.StateChanged += this.OnEnvironmentAwareWeighingServiceStateChanged;
                this._environmentAwareWeighingService.MainResultCreationStateUpdate += this.OnEnvironmentAwareWeighingServiceMainResultCreationStateUpdate;
                this._environmentAwareWeighingService.MeanValueResultCreationStateUpdate += this.OnEnvironmentAwareWeighingServiceMeanValueResultCreationStateUpdate;
                this._environmentAwareWeighingService.EnvironmentAwareWeighingStateChanged += this.OnEnvironmentAwareWeighingServiceEnvironmentAwareWeighingStateChanged;

                this._applicationFacade.ResultAdded += this.OnWeighingTaskApplicationFacadeResultAdded;

                // Draws the service's current state right away instead of waiting for the next
                // event; _isStatusShown is already true here, which
                // ShowEnvironmentAwareWeighingProgress requires.
                this.UpdateStatusBar();
            }
            else if (this._subscribers.Count == 0 && this._isStatusShown)
            {
                this._isStatusShown = false;
                this._environmentAwareWeighingService.StateChanged -= this.OnEnvironmentAwareWeighingServiceStateChanged;
                this._environmentAwareWeighingService.MainResultCreationStateUpdate -= this.OnEnvironmentAwareWeighingServiceMainResultCreationStateUpdate;
                this._environmentAwareWeighingService.MeanValueResultCreationStateUpdate -= this.OnEnvironmentAwareWeighingServiceMeanValueResultCreationStateUpdate;
                this._environmentAwareWeighingService.EnvironmentAwareWeighingStateChanged -= this.OnEnvironmentAwareWeighingServiceEnvironmentAwareWeighingStateChanged;

                this._applicationFacade.ResultAdded -= this.OnWeighingTaskApplicationFacadeResultAdded;

                this.HideAllStatusBars();
            }
        }

        /// <summary>
        /// The init zero tracking runs before the operating state bar, and both read the service's
        /// OperatingState property at call time.
        /// </summary>
        private void UpdateStatusBar()
        {
            this.UpdateInitzeroState(this._environmentAwareWeighingService.OperatingState);
            this.UpdateOperatingState(this._environmentAwareWeighingService.OperatingState);
            this.UpdateMainResultCreationState();
            this.UpdateMeanValueResultCreationState();
        }

        /// <summary>
        /// The operating state and environment state ids are reset to Guid.Empty, along with the
        /// last visualized state and the stored message, so later updates draw them again. The init
        /// zero, main result and mean value ids are hidden but keep their values.
        /// </summary>
        private void HideAllStatusBars()
        {
            this._statusBarService.Hide(this._initZeroStatusBarId);
            this._statusBarService.Hide(this._operatingStateStatusBarId);
            this._operatingStateStatusBarId = Guid.Empty;
            this._lastVisualizedOperatingState = OperatingState.Undefined;

            this._statusBarService.Hide(this._environmentAwareWeighingStateStatusBarId);
            this._environmentAwareWeighingStateStatusBarId = Guid.Empty;
            this._environmentAwareWeighingStateStatusBarMessage = null;

            this._statusBarService.Hide(this._mainResultCreationStateStatusBarId);
            this._statusBarService.Hide(this._meanValueResultCreationStateStatusBarId);
        }

        /// <summary>
        /// The initiator is read on the raising thread before dispatch, so the value at event time
        /// is used even though the switch runs later on the GUI worker.
        /// </summary>
        private void OnEnvironmentAwareWeighingServiceStateChanged(object sender, StateChangedEventArgs args)
        {
            var operatingInitiator = this._environmentAwareWeighingService.ZeroTareInitiator;

            this.HandleEventIfStatusIsShown("OnEnvironmentAwareWeighingServiceStateChanged", () =>
            {
                this.UpdateInitzeroState(args.OperatingState);
                this.UpdateOperatingState(args.OperatingState);

                // Zeroing and Initzero both go to HandleZeroResult and Taring to HandleTareResult;
                // other states only update the bars. Because this runs through
                // HandleEventIfStatusIsShown, results are not handed to the result handler while
                // no subscriber exists.
                switch (args.OperatingState)
                {
                    case OperatingState.Zeroing:
                    case OperatingState.Initzero:
                        this._weighingResultHandler.HandleZeroResult(args.AdjustmentState, operatingInitiator);
                        break;
                    case OperatingState.Taring:
                        this._weighingResultHandler.HandleTareResult(args.AdjustmentState, operatingInitiator);
                        break;
                }
            });
        }

        private void OnEnvironmentAwareWeighingServiceMainResultCreationStateUpdate(object sender, EventArgs eventArgs)
        {
            this.HandleEventIfStatusIsShown("OnEnvironmentAwareWeighingServiceMainResultCreationStateUpdate", this.UpdateMainResultCreationState);
        }

        private void OnEnvironmentAwareWeighingServiceMeanValueResultCreationStateUpdate(object sender, EventArgs eventArgs)
        {
            this.HandleEventIfStatusIsShown("OnEnvironmentAwareWeighingServiceMeanValueResultCreationStateUpdate", this.UpdateMeanValueResultCreationState);
        }

        /// <summary>
        /// The three handlers above and below only forward to their update methods; the event
        /// arguments are not used.
        /// </summary>
        private void OnEnvironmentAwareWeighingServiceEnvironmentAwareWeighingStateChanged(object sender, EventArgs args)
        {
            this.HandleEventIfStatusIsShown("OnEnvironmentAwareWeighingServiceEnvironmentAwareWeighingStateChanged", this.UpdateEnvironmentAwareWeighingState);
        }

        private void OnWeighingTaskApplicationFacadeResultAdded(object sender, ResultAddedEventArgs e)
        {
            this.HandleEventIfStatusIsShown("OnWeighingTaskApplicationFacadeResultAdded", this.ShowTaskProtocolItemAddedStatusMessage);
        }

        /// <summary>
        /// Only acts on XSR terminals and under ServiceLock. A disposed current task shows nothing,
        /// and any earlier message is replaced. Each result restarts the 3000 ms one-shot timer,
        /// e.g. two results 1 s apart hide the message about 3 s after the second.
        /// </summary>
        private void ShowTaskProtocolItemAddedStatusMessage()
        {
            if (TypeDataSettings.IsXsrTerminal)
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    if (this._applicationFacade.CurrentTask.IsDisposed)
                    {
                        return;
                    }

                    if (this._taskProtocolItemAddedStatusBarMessageId != Guid.Empty)
                    {
                        this._statusBarService.Hide(this._taskProtocolItemAddedStatusBarMessageId);
                    }

                    this._taskProtocolItemAddedStatusBarMessageId = this._statusBarService.ShowStatus(StatusBarMode.Added, this._localization.Translate("{TaskProtocolItemAddedStatusBarMessage}"));
                    // Due time 3000 ms with an infinite period means the timeout fires once unless
                    // re-armed by another result.
                    this._protocolItemAddedMessageTimer.Change(3000, Timeout.Infinite);
                }
            }
        }

        /// <summary>
        /// Fires on the timer's thread; HandleEvent dispatches to the GUI worker without the
        /// subscriber check, so the message is still hidden after the last HideStatus, but not
        /// after disposal.
        /// </summary>
        private void OnTaskProtocolItemAddedTimerTimeout()
        {
            this.HandleEvent("OnTaskProtocolItemAddedTimerTimeout", () =>
            {
                this.HideTaskProtocolItemAddedStatusMessageIfShown();
            });
        }

        /// <summary>
        /// Hides the status bar which displays that an item has been added if shown.
        /// </summary>
        /// <returns>
        /// True, if the status bar has been shown.
        /// </returns>
        private bool HideTaskProtocolItemAddedStatusMessageIfShown()
        {
            // Stopping the timer before hiding means an early call also cancels the pending
            // timeout; the returned flag is ignored by the timer callback.
            if (this._taskProtocolItemAddedStatusBarMessageId != Guid.Empty)
            {
                this._protocolItemAddedMessageTimer.Change(Timeout.Infinite, Timeout.Infinite);
                this._statusBarService.Hide(this._taskProtocolItemAddedStatusBarMessageId);
                this._taskProtocolItemAddedStatusBarMessageId = Guid.Empty;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tracks operating state transitions. Entering Initzero hooks BalanceWeightStateUpdate and
        /// draws the bar from the current BalanceWeightState, and leaving Initzero unhooks it and
        /// hides the bar. A repeated state returns early, so the handler is never added twice, e.g.
        /// Idle→Initzero hooks, Initzero→Initzero is ignored, and Initzero→Zeroing unhooks.
        /// </summary>
        private void UpdateInitzeroState(OperatingState operatingState)
        {
            if (!this._isStatusShown)
            {
                this._statusBarService.Hide(this._initZeroStatusBarId);
                this._initZeroStatusBarId = Guid.Empty;

                this._environmentAwareWeighingService.BalanceWeightStateUpdate -= this.HandleEnvironmentAwareWeighingServiceBalanceWeightStateUpdate;
            }

            if (this._operatingState == operatingState)
            {
                return;
            }

            // The two checks below cannot both hold in one call, since the early return ensures
            // the old and new states differ.
            if (operatingState == OperatingState.Initzero)
            {
                this._environmentAwareWeighingService.BalanceWeightStateUpdate += this.HandleEnvironmentAwareWeighingServiceBalanceWeightStateUpdate;
                this.UpdateInitZero(this._environmentAwareWeighingService.BalanceWeightState);
            }

            if (this._operatingState == OperatingState.Initzero)
            {
                this._environmentAwareWeighingService.BalanceWeightStateUpdate -= this.HandleEnvironmentAwareWeighingServiceBalanceWeightStateUpdate;
                this._statusBarService.Hide(this._initZeroStatusBarId);
                this._initZeroStatusBarId = Guid.Empty;
            }

            // Stored last, so the leaving check above still sees the previous state.
            this._operatingState = operatingState;
        }

        private void HandleEnvironmentAwareWeighingServiceBalanceWeightStateUpdate(object sender, BalanceWeightStateUpdateEventArgs args)
        {
            this.HandleEventIfStatusIsShown("HandleEnvironmentAwareWeighingServiceBalanceWeightStateUpdate", () =>
            {
                // Re-checked on the GUI worker because the operating state may have left Initzero
                // between the event and the dispatch.
                if (this._operatingState == OperatingState.Initzero)
                {
                    this.UpdateInitZero(args.BalanceWeightState);
                }
            });
        }

        /// <inheritdoc/>
        public void Tare(Action<bool> resultCallback)
        {
            // Refusals and the load checks below report false synchronously through
            // resultCallback; otherwise the result arrives later through the process notifier.
            if (!this._commandExecutionStrategy.IsTareAllowed)
            {
                resultCallback(false);
                return;
            }

            var weight = this._environmentAwareWeighingService.DisplayWeight;
            // A null DisplayWeight skips both load checks and the tare is started anyway; overload
            // and underload each show a box with only a Close action.
            if (weight != null && weight.GrossValue.Status == WeightStatus.Overload)
            {
                this._messageBoxGuiService.ShowExtraSmallMessageBox(this._localization.Translate("{GlobalMessageBoxTitleTareCannotStart}"), MessageBoxIcon.Warning, null, new List<Workaction>() { Workaction.Close }, this._localization.Translate("{GlobalMessageBoxMessageTareCannotStartOverload}"));
                resultCallback(false);
                return;
            }

            if (weight != null && weight.GrossValue.Status == WeightStatus.Underload)
            {
                this._messageBoxGuiService.ShowExtraSmallMessageBox(this._localization.Translate("{GlobalMessageBoxTitleTareCannotStart}"), MessageBoxIcon.Warning, null, new List<Workaction>() { Workaction.Close }, this._localization.Translate("{GlobalMessageBoxMessageTareCannotStartUnderload}"));
                resultCallback(false);
                return;
            }

            // The notifier is called once the process ends and maps its outcome to the bool passed
            // to resultCallback.
            var progressCallback = new WeighingProcessProgress<EnvironmentAwareAdjustmentState>(new ProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareAdjustmentState, WeighingProcessAbortReason>.ProcessFinishedNotifier((progress, outcome) =>
            {
                HandleZeroTareProcessFinished(outcome, progress, resultCallback, "tare");
            }));

            this._environmentAwareWeighingService.StartTareEnvironmentAware(progressCallback, Initiator.Command);
        }

        /// <inheritdoc/>
        public void Zero(Action<bool> resultCallback)
        {
            // Unlike Tare there are no overload or underload checks before zeroing.
            if (!this._commandExecutionStrategy.IsZeroAllowed)
            {
                resultCallback(false);
                return;
            }

            var progressCallback = new WeighingProcessProgress<EnvironmentAwareAdjustmentState>(new ProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareAdjustmentState, WeighingProcessAbortReason>.ProcessFinishedNotifier((progress, outcome) =>
            {
                HandleZeroTareProcessFinished(outcome, progress, resultCallback, "zero");
            }));

            this._environmentAwareWeighingService.StartZeroEnvironmentAware(progressCallback, Initiator.Command);
        }

        /// <summary>
        /// A Failed outcome caused by OperationRefusedException is logged and reported as false.
        /// Any other failure exception is rethrown on the thread running the notifier, and
        /// resultCallback is not called. Success reports true only for AdjustmentState.Adjusted,
        /// and any other outcome reports false.
        /// </summary>
        private static void HandleZeroTareProcessFinished(ProcessOutcome outcome, IProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareAdjustmentState, WeighingProcessAbortReason> progress, Action<bool> resultCallback, string functionName)
        {
            var adjusted = false;
            if (outcome == ProcessOutcome.Failed)
            {
                if (progress.Exception is OperationRefusedException)
                {
                    Logger.WarnFormat("Loadcell refused start {0} request: {1}", functionName, progress.Exception.Message);
                }
                else
                {
                    // Rethrowing exits before resultCallback, so the caller's callback is not
                    // invoked on this path.
                    throw progress.Exception;
                }
            }
            else if (outcome == ProcessOutcome.Success)
            {
                adjusted = progress.ProcessResult.AdjustmentState == AdjustmentState.Adjusted;
            }

            resultCallback(adjusted);
        }

        /// <inheritdoc/>
        public void InitialZero(Action<bool> resultCallback)
        {
            // A disallowed initial zero is logged as a warning, unlike Tare and Zero, which refuse
            // silently.
            if (!this._commandExecutionStrategy.IsInitialZeroAllowed)
            {
                Logger.Warn("Executing of initial zero not allowed.");
                resultCallback(false);
                return;
            }

            var progressCallback = new WeighingProcessProgress<EnvironmentAwareAdjustmentState>(new ProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareAdjustmentState, WeighingProcessAbortReason>.ProcessFinishedNotifier((progress, outcome) =>
            {
                HandleInitialZeroProcessFinished(outcome, progress, resultCallback, "initialZero");
            }));

            this._environmentAwareWeighingService.StartInitialZeroEnvironmentAware(progressCallback, Initiator.Command);
        }

        /// <summary>
        /// Same mapping as HandleZeroTareProcessFinished, except that outcomes other than Failed
        /// and Success are logged before reporting false.
        /// </summary>
        private static void HandleInitialZeroProcessFinished(ProcessOutcome outcome, IProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareAdjustmentState, WeighingProcessAbortReason> progress, Action<bool> resultCallback, string functionName)
        {
            var adjusted = false;
            if (outcome == ProcessOutcome.Failed)
            {
                if (progress.Exception is OperationRefusedException)
                {
                    Logger.WarnFormat("Loadcell refused start {0} request: {1}", functionName, progress.Exception.Message);
                }
                else
                {
                    throw progress.Exception;
                }
            }
            else if (outcome == ProcessOutcome.Success)
            {
                adjusted = progress.ProcessResult.AdjustmentState == AdjustmentState.Adjusted;
            }
            else
            {
                Logger.WarnFormat("Outcome: {0} of initial zero process.", outcome.ToString());
            }

            resultCallback(adjusted);
        }

        /// <summary>
        /// Undefined and InTolerance (the zero still being taken) show progress; below and above
        /// tolerance show an error. Any other BalanceWeightState throws.
        /// </summary>
        private void UpdateInitZero(BalanceWeightState state)
        {
            string message;
            StatusBarMode mode;

            switch (state)
            {
                case BalanceWeightState.BelowTolerance:
                    message = this._localization.Translate("{GlobalStatusBarMessageInitZeroBelowTolerance}");
                    mode = StatusBarMode.Error;
                    break;
                case BalanceWeightState.AboveTolerance:
                    message = this._localization.Translate("{GlobalStatusBarMessageInitZeroAboveTolerance}");
                    mode = StatusBarMode.Error;
                    break;
                case BalanceWeightState.Undefined:
                case BalanceWeightState.InTolerance:
                    message = this._localization.Translate("{GlobalStatusBarMessageInitZero}");
                    mode = StatusBarMode.Progress;
                    break;
                default:
                    throw new InvalidOperationException("Unknown BalanceWeightState: " + state);
            }

            var tmpInitZeroStatusBarId = this._initZeroStatusBarId;

            this._initZeroStatusBarId = this._statusBarService.ShowStatus(mode, message);

            this._statusBarService.Hide(tmpInitZeroStatusBarId);
        }

        private Guid ShowEnvironmentAwareWeighingProgressWithNonEnvironmentAwareCancel(string message, Action nonEnvironmentAwareCancel)
        {
            // Passes the action returned by CancelWeighing as the bar's cancel action.
            return this.ShowEnvironmentAwareWeighingProgress(message, this.CancelWeighing(nonEnvironmentAwareCancel));
        }

        /// <summary>
        /// A null cancel action leaves the cancel button label null as well.
        /// </summary>
        private Guid ShowEnvironmentAwareWeighingProgressWithoutCancel(string message)
        {
            return this.ShowEnvironmentAwareWeighingProgress(message, null);
        }

        /// <summary>
        /// Returns Guid.Empty when no subscriber exists or a decider box is open. Callers store
        /// that id, and HideStatusBar later ignores it. A cancel label is translated only when a
        /// cancel action exists.
        /// </summary>
        private Guid ShowEnvironmentAwareWeighingProgress(string message, Action cancelAction)
        {
            if (!this._isStatusShown)
            {
                return Guid.Empty;
            }

            var cancelButtonLabel = cancelAction != null ? this._localization.Translate("{GlobalStatusBarButtonTextCancel}") : null;
            var id = Guid.Empty;

            if (this._badOrUnknownEnvironmentDeciderMessageBoxId == Guid.Empty)
            {
                id = this._statusBarService.ShowProgress(StatusBarMode.Progress, false, message, cancelButtonLabel, cancelAction);
            }

            return id;
        }

        /// <summary>
        /// _disposed is checked on the calling thread and _isStatusShown on the GUI worker when the
        /// work runs, so work queued before the last HideStatus is dropped. The "dispatched end"
        /// line is logged only when the action ran.
        /// </summary>
        private void HandleEventIfStatusIsShown(string context, Action invoke)
        {
            Logger.DebugElapsedMilliseconds(context + " HandleEvent start");
            if (this._disposed)
            {
                return;
            }

            this._guiWorkerDispatcher.DispatchToWorker(() =>
            {
                Logger.DebugElapsedMilliseconds(context + " dispatched start");
                if (this._isStatusShown)
                {
                    invoke();
                    Logger.DebugElapsedMilliseconds(context + " dispatched end");
                }
            });
        }

        /// <summary>
        /// Like HandleEventIfStatusIsShown but without the subscriber check; used for the timer
        /// timeout.
        /// </summary>
        private void HandleEvent(string context, Action invoke)
        {
            Logger.DebugElapsedMilliseconds(context + " HandleEvent start");
            if (this._disposed)
            {
                return;
            }

            this._guiWorkerDispatcher.DispatchToWorker(() =>
            {
                Logger.DebugElapsedMilliseconds(context + " dispatched start");
                invoke();
                Logger.DebugElapsedMilliseconds(context + " dispatched end");
            });
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// It disposes the timer.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    this._subscribers.Clear();
                    this.UpdateStatus();
                    if (this._protocolItemAddedMessageTimer != null)
                    {
                        this._protocolItemAddedMessageTimer.Dispose();
                        this._protocolItemAddedMessageTimer = null;
                    }
                }
            }

            // Setting the flag stops the deciders and both event helpers from dispatching further
            // work.
            this._disposed = true;
        }

        /// <summary>
        /// Throws unless the caller runs on the thread of Application.Current's dispatcher;
        /// ShowStatus and HideStatus call it before touching the subscriber list.
        /// </summary>
        private static void CheckUiThread()
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("StatusBarService must only be accessed on UI thread");
            }
        }
    }
}
