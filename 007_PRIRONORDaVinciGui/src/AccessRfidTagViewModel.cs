/*
 * Drives a dialog that reads, shows and formats RFID tags through a titration RFID controller.
 * Initialize creates the controller for the preferred reader type and subscribes to its state
 * changes. Each state change is marshalled onto the GUI worker and mapped to a view key: one
 * mapping serves the view-tag-from-menu use case and the other serves both format use cases. When
 * formatting from the menu, the weighing task can be suspended while the tag is accessed, and it
 * is resumed when the context is left. Commands forward cancel, retry and format requests to the
 * controller, asking for confirmation first in the states that set the confirmation flag. Leaving
 * the context or disposing unsubscribes from the controller and disposes it.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Spectra.BaseFramework;
    using Spectra.BaseFramework.Threading;
    using Base;
    using Base.Helpers;
    using Base.Ioc;
    using Base.Threading;
    using Base.Localization;
    using BusinessLogic.Methods;
    using BusinessLogic.Methods.Titration;
    using BusinessLogic.Rfid;
    using Devices.MtRpc.Weighing;
    using Devices.RfidDataAdapter;
    using Devices.Utilities;
    using Spectra.GuiFramework.Navigation;
    using Spectra.XamlBridge.Framework.Base;
    using Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.DaVinci.Gui.Navigation;

    public class AccessRfidTagViewModel : NavigatableViewModel
    {
        private readonly ILocalization _localization;
        private readonly IBusyIndicatorService _busyIndicatorService;
        private readonly ITitrationRfidControllerFactory _titrationRfidControllerFactory;
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        /// <summary>
        /// Set once by Dispose. It is volatile because ExecuteOnUiThread reads it on whichever
        /// thread raised a controller event, before any marshalling happens.
        /// </summary>
        private volatile bool _disposed;
        /// <summary>
        /// True between OnEnterContext and OnLeaveContext. ExecuteOnUiThread drops UI work while
        /// this is false.
        /// </summary>
        private bool _active;

        /// <summary>
        /// Resolved lazily in OnEnterContext and cleared in Dispose. ExecuteOnUiThread dereferences
        /// it, so UI marshalling needs the context to have been entered first.
        /// </summary>
        private volatile IWorker _guiWorker;

        /// <summary>
        /// Created in Initialize and nulled by ReleaseResources. Most properties and command
        /// handlers dereference it, so they need Initialize to have run and the context not yet to
        /// have been left.
        /// </summary>
        private ITitrationRfidController _titrationRfidController;

        /// <summary>
        /// Reset on every view switch and set only by the format mapping for four states. When
        /// true, both cancel commands ask the user before acting.
        /// </summary>
        private bool _cancelNeedsConfirmation;

        private IMessageBoxGuiService _messageBoxGuiService;

        /// <summary>
        /// Guid.Empty means no busy indicator is shown. HandleFormatTagCommand sets it, and it is
        /// cleared once a state other than FormattingTag arrives.
        /// </summary>
        private Guid _formatTagBusyIndicatorId;

        private static readonly ITypeDescriptor<AccessRfidTagViewModel> TypeDescriptor;

        /// <summary>
        /// Guid.Empty means this view model holds no suspension of the weighing task. A non-empty
        /// id is handed back to ResumeExecution in OnLeaveContext.
        /// </summary>
        private Guid _suspendExecutionId;

        private AccessRfidTagUseCase _accessRfidTagUseCase;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static AccessRfidTagViewModel()
        {
            // Registers each property the views bind to, by name, with a getter lambda on the one
            // static descriptor that every instance passes to its base constructor.
            TypeDescriptor = GetTypeDescriptor<AccessRfidTagViewModel>();

            TypeDescriptor.MapProperty(
                nameof(Title),
                (AccessRfidTagViewModel vm) => vm.Title);

            TypeDescriptor.MapProperty(
                nameof(IsInternalReader),
                (AccessRfidTagViewModel vm) => vm.IsInternalReader);

            TypeDescriptor.MapProperty(
                nameof(IsExternalReader),
                (AccessRfidTagViewModel vm) => vm.IsExternalReader);

            TypeDescriptor.MapProperty(
                nameof(Id1),
                (AccessRfidTagViewModel vm) => vm.Id1);

            TypeDescriptor.MapProperty(
                nameof(Id2),
                (AccessRfidTagViewModel vm) => vm.Id2);

            TypeDescriptor.MapProperty(
                nameof(Density),
                (AccessRfidTagViewModel vm) => vm.Density);

            TypeDescriptor.MapProperty(
                nameof(CorrectionFactor),
                (AccessRfidTagViewModel vm) => vm.CorrectionFactor);

            TypeDescriptor.MapProperty(
                nameof(SampleSize),
                (AccessRfidTagViewModel vm) => vm.SampleSize);

            TypeDescriptor.MapProperty(
                nameof(CancelCommand),
                (AccessRfidTagViewModel vm) => vm.CancelCommand);

            TypeDescriptor.MapProperty(
                nameof(CloseCommand),
                (AccessRfidTagViewModel vm) => vm.CloseCommand);

            TypeDescriptor.MapProperty(
                nameof(RetryCommand),
                (AccessRfidTagViewModel vm) => vm.RetryCommand);

            TypeDescriptor.MapProperty(
                nameof(CancelAndCloseCommand),
                (AccessRfidTagViewModel vm) => vm.CancelAndCloseCommand);

            TypeDescriptor.MapProperty(
                nameof(FormatTagCommand),
                (AccessRfidTagViewModel vm) => vm.FormatTagCommand);
        }

        public AccessRfidTagViewModel(
            IContext context,
            INavigationRoot navigationRoot,
            ITitrationRfidControllerFactory titrationRfidControllerFactory,
            IBusyIndicatorService busyIndicatorService,
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
            ILocalization localization)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // Each dependency is checked for null here, so a missing one fails at construction
            // rather than at first use.
            _titrationRfidControllerFactory = titrationRfidControllerFactory.ThrowIfNull(nameof(titrationRfidControllerFactory));
            _busyIndicatorService = busyIndicatorService.ThrowIfNull(nameof(busyIndicatorService));
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade.ThrowIfNull(nameof(weighingTaskApplicationFacade));
            _localization = localization.ThrowIfNull(nameof(localization));

            // The commands are created once and never replaced. Each handler works on the
            // controller that Initialize creates later.
            CancelCommand = new RelayCommand(this.HandleCancelCommand);
            CloseCommand = new RelayCommand(this.HandleCloseCommand);
            RetryCommand = new RelayCommand(this.HandleRetryCommand);
            CancelAndCloseCommand = new RelayCommand(this.HandleCancelAndCloseCommand);
            FormatTagCommand = new RelayCommand(this.HandleFormatTagCommand);
        }

        /// <summary>
        /// Must run before the views read any property. It stores the use case first because
        /// SwitchToView branches on it, then creates the controller, subscribes to its state
        /// changes and shows the view for the controller's current state directly, without
        /// marshalling.
        /// </summary>
        public void Initialize(RfidReaderType preferredType, AccessRfidTagUseCase accessRfidTagUseCase)
        {
            _accessRfidTagUseCase = accessRfidTagUseCase;

            _titrationRfidController = _titrationRfidControllerFactory.CreateTitrationRfidController(preferredType);
            _titrationRfidController.StateChanged += this.OnTitrationRfidControllerStateChanged;

            SwitchToView(_titrationRfidController.StateTrigger, _titrationRfidController.State, _titrationRfidController.DataCache);
        }

        /// <summary>
        /// Resolves the GUI worker and the message box service only on the first entry, so later
        /// entries reuse them. It then marks the view model active so queued UI work runs.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            if (_guiWorker == null)
            {
                _guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
            }

            if (_messageBoxGuiService == null)
            {
                _messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
            }

            _active = true;
        }

        /// <summary>
        /// Deactivates first so that callbacks still queued on the GUI worker are dropped. It then
        /// resumes any weighing task this view model suspended and releases the controller, which
        /// stays null until Initialize runs again.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            _active = false;

            if (_suspendExecutionId != Guid.Empty)
            {
                // Resume runs under the shared service lock, the same lock taken around
                // TrySuspendExecution.
                using (new LockScope(ServiceLock.Instance))
                {
                    _weighingTaskApplicationFacade.ResumeExecution(_suspendExecutionId);
                }

                // Clearing the id keeps a later leave from resuming the same suspension a second
                // time.
                _suspendExecutionId = Guid.Empty;
            }

            ReleaseResources();
        }

        /// <summary>
        /// Formatting is offered only for the two format use cases, so ViewTagFromMenu yields
        /// false.
        /// </summary>
        public bool IsFormattingAllowed
        {
            get
            {
                return IsFormatTagUseCase;
            }
        }

        private bool IsFormatTagUseCase
        {
            get
            {
                return _accessRfidTagUseCase == AccessRfidTagUseCase.FormatTagFromMenu ||
                       _accessRfidTagUseCase == AccessRfidTagUseCase.FormatTagFromWorkflow;
            }
        }

        /// <summary>
        /// The controller may raise this off the UI thread. The view switch is therefore
        /// marshalled, so views change only on the GUI worker and only while the context is active.
        /// </summary>
        private void OnTitrationRfidControllerStateChanged(object sender, TitrationRfidControllerStateChangedEventArgs e)
        {
            ExecuteOnUiThread(() => SwitchToView(e.StateTrigger, e.State, e.DataCache));
        }

        /// <summary>
        /// Only ViewTagFromMenu goes to the view-tag mapping. Every other use case value, including
        /// both format use cases, takes the format mapping.
        /// </summary>
        private void SwitchToView(TitrationRfidControllerStateTrigger trigger, TitrationRfidControllerState state, RfidTagData data)
        {
            // The flag is cleared for each new state, so confirmation applies only while one of
            // the states that sets it is current.
            _cancelNeedsConfirmation = false;
            if (_accessRfidTagUseCase == AccessRfidTagUseCase.ViewTagFromMenu)
            {
                SwitchToViewForViewTagFromWorkflowUseCase(state, data);
            }
            else
            {
                SwitchToViewForFormatUseCase(trigger, state, data);
            }
        }

        /// <summary>
        /// Maps controller states to views for viewing a tag. Write and format states leave the
        /// current view unchanged, and any state not listed throws.
        /// </summary>
        private void SwitchToViewForViewTagFromWorkflowUseCase(TitrationRfidControllerState state, RfidTagData data)
        {
            switch (state)
            {
                case TitrationRfidControllerState.WaitingForTag:
                    ShowView(ViewKeys.AccessRfidTagWaitingForTag);
                    break;
                case TitrationRfidControllerState.ReadingTag:
                    ShowView(ViewKeys.AccessRfidTagAccessingTag);
                    break;
                case TitrationRfidControllerState.ErrorByReadingTagData:
                    ShowView(ViewKeys.AccessRfidTagErrorByInitialReading);
                    break;
                case TitrationRfidControllerState.TagRead:
                    ShowViewForViewTagUseCaseWithTagReadState(data);
                    break;
                case TitrationRfidControllerState.ReaderDisconnected:
                    ShowReaderNotConnectedView(ViewKeys.AccessRfidTagRfidTagReaderNotAvailable);
                    break;
                case TitrationRfidControllerState.InvalidRfidTagType:
                    ShowView(ViewKeys.AccessRfidTagTagHasInvalidFormat);
                    break;
                case TitrationRfidControllerState.WritingTag:
                case TitrationRfidControllerState.FormattingTag:
                case TitrationRfidControllerState.WritingFinished:
                case TitrationRfidControllerState.ErrorByWritingTagData:
                case TitrationRfidControllerState.ReaderReconnected:
                case TitrationRfidControllerState.TagRemovedBeforeModificationDone:
                    break;
                default:
                    throw new InvalidOperationException("Unexpected state: " + state);
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void SwitchToViewForFormatUseCase(TitrationRfidControllerStateTrigger trigger, TitrationRfidControllerState state, RfidTagData data)
        {
            // From the menu, every state change first tries to suspend the weighing task. If that
            // fails, the reader-in-use view is shown and the state itself is not mapped, so the
            // busy indicator is not hidden on that path.
            if (_accessRfidTagUseCase == AccessRfidTagUseCase.FormatTagFromMenu)
            {
                var suspensionSucceeded = this.TrySuspendTaskExecutionIfNecessary();
                if (!suspensionSucceeded)
                {
                    ShowReaderInUseView(ViewKeys.AccessRfidTagRfidTagReaderNotAvailable);
                    return;
                }
            }

            // Hides a busy indicator started by the format command once the controller has moved
            // past FormattingTag. The id is cleared inside the action, so a later state does not
            // hide it again.
            if (_formatTagBusyIndicatorId != Guid.Empty && state != TitrationRfidControllerState.FormattingTag)
            {
                Action hideBusyIndicator = () =>
                    {
                        _busyIndicatorService.Hide(_formatTagBusyIndicatorId);
                        _formatTagBusyIndicatorId = Guid.Empty;
                    };

                this.ExecuteOnUiThread(hideBusyIndicator);
            }

            switch (state)
            {
                case TitrationRfidControllerState.WaitingForTag:
                    ShowView(ViewKeys.AccessRfidTagWaitingForTag);
                    break;

                case TitrationRfidControllerState.ReadingTag:

                    // A read that follows a completed format keeps the current view instead of
                    // switching to the accessing view. The TagRead state that follows decides what
                    // to show.
                    if (trigger != TitrationRfidControllerStateTrigger.FormattingTagComplete)
                    {
                        ShowView(ViewKeys.AccessRfidTagAccessingTag);
                    }

                    break;

                case TitrationRfidControllerState.ErrorByReadingTagData:
                    ShowView(ViewKeys.AccessRfidTagErrorByInitialReading);
                    break;

                case TitrationRfidControllerState.TagRead:
                    ShowViewForFormatUseCaseWithTagReadState(trigger, data);
                    break;

                case TitrationRfidControllerState.InvalidRfidTagType:
                    ShowView(ViewKeys.AccessRfidTagTagHasInvalidFormat);
                    break;

                case TitrationRfidControllerState.FormattingTag:
                    ShowView(ViewKeys.AccessRfidTagFormattingTag);
                    break;

                // Each of the four states from here through WritingFinished sets the flag, so a
                // cancel from their views goes through the warning message box.
                case TitrationRfidControllerState.TagRemovedBeforeModificationDone:
                    _cancelNeedsConfirmation = true;
                    ShowReaderNotConnectedView(ViewKeys.AccessRfidTagRfidTagReaderNotAvailable);
                    break;

                case TitrationRfidControllerState.ReaderReconnected:
                    _cancelNeedsConfirmation = true;
                    ShowView(ViewKeys.AccessRfidTagWaitingForTagReconnected);
                    break;

                case TitrationRfidControllerState.ErrorByWritingTagData:
                    _cancelNeedsConfirmation = true;
                    ShowView(ViewKeys.AccessRfidTagErrorByFormatTag);
                    break;

                case TitrationRfidControllerState.WritingFinished:
                    _cancelNeedsConfirmation = true;
                    ShowView(ViewKeys.AccessRfidTagTagNotAvailable);
                    break;

                case TitrationRfidControllerState.ReaderDisconnected:
                    ShowReaderNotConnectedView(ViewKeys.AccessRfidTagRfidTagReaderNotAvailable);
                    break;

                // WritingTag keeps the current view.
                case TitrationRfidControllerState.WritingTag:
                    break;

                default:
                    throw new InvalidOperationException("Unexpected state: " + state);
            }
        }

        /// <summary>
        /// Returns true without suspending when the controller uses the external reader and the
        /// internal one is available. Otherwise it reuses an existing suspension or asks the facade
        /// for one under the service lock. Example: Type External with the internal reader
        /// available returns true and leaves _suspendExecutionId untouched. Type Internal with the
        /// id at Guid.Empty calls TrySuspendExecution and returns its result.
        /// </summary>
        private bool TrySuspendTaskExecutionIfNecessary()
        {
            var weighingTaskIsInteracting = _titrationRfidController.Type == RfidReaderType.External &&
                                            _titrationRfidController.IsInternalReaderAvailable;

            if (weighingTaskIsInteracting)
            {
                return true;
            }

            var isSuspended = _suspendExecutionId != Guid.Empty;
            if (!isSuspended)
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    // The out parameter writes the id straight into the field, which
                    // OnLeaveContext later compares with Guid.Empty.
                    isSuspended = _weighingTaskApplicationFacade.TrySuspendExecution(out _suspendExecutionId);
                }
            }

            return isSuspended;
        }

        /// <summary>
        /// Sets both texts before showing the view, so the view reads the reader-not-found wording.
        /// </summary>
        private void ShowReaderNotConnectedView(string readerNotConnectedViewKey)
        {
            ReaderNotAvailableMessage = _localization.Translate("{AccessRfidReaderNotFound}");
            ReaderNotAvailableUserInstruction = _localization.Translate("{AccessRfidTagRequestToConnectRfidReader}");
            ShowView(readerNotConnectedViewKey);
        }

        /// <summary>
        /// In the calls here it uses the same view key as ShowReaderNotConnectedView but fills it
        /// with reader-in-use texts.
        /// </summary>
        private void ShowReaderInUseView(string readerNotAvailableViewKey)
        {
            ReaderNotAvailableMessage = _localization.Translate("{FormatRfidTagReaderIsInUse}");
            ReaderNotAvailableUserInstruction =
                _localization.Translate("{FormatRfidTagReaderRequestToFinishTagAccessInTitrationTask}");
            ShowView(readerNotAvailableViewKey);
        }

        /// <summary>
        /// Trigger checks come before the tag-type checks, so their order matters. An empty tag
        /// reported with LowLevelControllerReaderWriterReady starts formatting at once, a read
        /// after formatting shows completion, and InitialReadCompleted leaves the view as it is.
        /// Only after these is the tag type used, and an empty tag reached by any other trigger
        /// falls through to the exception.
        /// </summary>
        private void ShowViewForFormatUseCaseWithTagReadState(
            TitrationRfidControllerStateTrigger trigger,
            RfidTagData data)
        {
            if (trigger == TitrationRfidControllerStateTrigger.LowLevelControllerReaderWriterReady &&
                data.RfidTagDataType == RfidTagDataType.EmptyTag)
            {
                ShowView(ViewKeys.AccessRfidTagFormattingTag);
                // Formatting starts here without the user pressing the format command, and
                // therefore without the busy indicator that command shows.
                _titrationRfidController.FormatRfidTag();
            }
            else if (trigger == TitrationRfidControllerStateTrigger.ReadingTagAfterFormattingCompleted)
            {
                ShowView(ViewKeys.AccessRfidTagFormattingComplete);
            }
            else if (trigger == TitrationRfidControllerStateTrigger.InitialReadCompleted)
            {
                return;
            }
            else if (data.RfidTagDataType == RfidTagDataType.PipetteTag)
            {
                ShowView(ViewKeys.AccessRfidTagShowPipetteTagData);
            }
            else if (data.RfidTagDataType == RfidTagDataType.UnknownTag)
            {
                ShowView(ViewKeys.AccessRfidTagShowUnknownTagData);
            }
            else if (data.RfidTagDataType == RfidTagDataType.TitrationTag &&
                     _accessRfidTagUseCase != AccessRfidTagUseCase.FormatTagFromWorkflow)
            {
                ShowView(ViewKeys.AccessRfidTagShowTitrationTagData);
            }
            else if (data.RfidTagDataType == RfidTagDataType.TitrationTag &&
                     _accessRfidTagUseCase == AccessRfidTagUseCase.FormatTagFromWorkflow)
            {
                // In the workflow format use case, a titration tag goes straight to the completion
                // view instead of showing its data.
                ShowView(ViewKeys.AccessRfidTagFormattingComplete);
            }
            else
            {
                throw new InvalidOperationException("Unknown tag type");
            }
        }

        /// <summary>
        /// Unlike the format mapping, an empty tag here only shows the empty-tag view and never
        /// starts formatting.
        /// </summary>
        private void ShowViewForViewTagUseCaseWithTagReadState(RfidTagData data)
        {
            if (data.RfidTagDataType == RfidTagDataType.EmptyTag)
            {
                ShowView(ViewKeys.AccessRfidTagRfidTagIsEmpty);
            }
            else if (data.RfidTagDataType == RfidTagDataType.PipetteTag)
            {
                ShowView(ViewKeys.AccessRfidTagShowPipetteTagData);
            }
            else if (data.RfidTagDataType == RfidTagDataType.UnknownTag)
            {
                ShowView(ViewKeys.AccessRfidTagShowUnknownTagData);
            }
            else if (data.RfidTagDataType == RfidTagDataType.TitrationTag)
            {
                ShowView(ViewKeys.AccessRfidTagShowTitrationTagData);
            }
            else
            {
                throw new InvalidOperationException("Unknown tag type");
            }
        }

        /// <summary>
        /// Each switch passes a new NavigationTicket to the base ShowView.
        /// </summary>
        private void ShowView(string viewKey)
        {
            base.ShowView(viewKey, new NavigationTicket());
        }

        /// <summary>
        /// The format use cases are tested before ViewTagFromMenu, and any other use case value
        /// throws.
        /// </summary>
        public string Title
        {
            get
            {
                if (IsFormatTagUseCase)
                {
                    return _localization.Translate("{AccessRfidTagFormatTagDialogTitle}");
                }

                if (_accessRfidTagUseCase == AccessRfidTagUseCase.ViewTagFromMenu)
                {
                    return _localization.Translate("{AccessRfidTagViewTagDataDialogTitle}");
                }

                throw new InvalidOperationException(
                    StringHelper.Format(
                        "No use case of type: {0} defined",
                        _accessRfidTagUseCase));
            }
        }

        /// <summary>
        /// Reads the controller's type on every call, so it needs the controller that Initialize
        /// creates.
        /// </summary>
        public bool IsInternalReader
        {
            get { return _titrationRfidController.Type == RfidReaderType.Internal; }
        }

        public bool IsExternalReader
        {
            get { return _titrationRfidController.Type == RfidReaderType.External; }
        }

        /// <summary>
        /// Returns the cached tag's Id1 only when the cache reports a titration tag and really is
        /// TitrationRfidTagData; otherwise it returns an empty string. Id2, Density,
        /// CorrectionFactor and SampleSize use the same guard.
        /// </summary>
        public string Id1
        {
            get
            {
                if (_titrationRfidController.DataCache.RfidTagDataType == RfidTagDataType.TitrationTag)
                {
                    var titrationTagDataCache = _titrationRfidController.DataCache as TitrationRfidTagData;
                    if (titrationTagDataCache != null)
                    {
                        return titrationTagDataCache.Id1;
                    }
                }

                return string.Empty;
            }
        }

        public string Id2
        {
            get
            {
                if (_titrationRfidController.DataCache.RfidTagDataType == RfidTagDataType.TitrationTag)
                {
                    var titrationTagDataCache = _titrationRfidController.DataCache as TitrationRfidTagData;
                    if (titrationTagDataCache != null)
                    {
                        return titrationTagDataCache.Id2;
                    }
                }

                return string.Empty;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string Density
        {
            get
            {
                if (_titrationRfidController.DataCache.RfidTagDataType == RfidTagDataType.TitrationTag)
                {
                    var titrationTagDataCache = _titrationRfidController.DataCache as TitrationRfidTagData;
                    if (titrationTagDataCache != null)
                    {
                        // Uses the general "G" format with the invariant culture, so a density of
                        // 1.05 is rendered as "1.05" followed by a space and the translated unit,
                        // whatever the UI language.
                        var density = StringHelper.Format(
                            "{0} {1}",
                            titrationTagDataCache.Density.ToString("G", CultureInfo.InvariantCulture),
                            _localization.Translate("{GlobalConcentrationUnitGramPerMilliliter}"));

                        return density;
                    }
                }

                return string.Empty;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string CorrectionFactor
        {
            get
            {
                if (_titrationRfidController.DataCache.RfidTagDataType == RfidTagDataType.TitrationTag)
                {
                    var titrationTagDataCache = _titrationRfidController.DataCache as TitrationRfidTagData;
                    if (titrationTagDataCache != null)
                    {
                        // Invariant "G" formatting always uses a period as the decimal separator,
                        // so 0.998 stays "0.998".
                        return titrationTagDataCache.CorrectionFactor.ToString("G", CultureInfo.InvariantCulture);
                    }
                }

                return string.Empty;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string SampleSize
        {
            get
            {
                if (_titrationRfidController.DataCache.RfidTagDataType == RfidTagDataType.TitrationTag)
                {
                    var titrationTagDataCache = _titrationRfidController.DataCache as TitrationRfidTagData;
                    if (titrationTagDataCache != null)
                    {
                        // A titration tag without a sample size shows "---" rather than an empty
                        // string. A size of 2.5 shows as "2.5", a space and the gram unit string.
                        if (titrationTagDataCache.SampleSize != null)
                        {
                            var sampleSize = StringHelper.Format(
                                "{0} {1}",
                                titrationTagDataCache.SampleSize.Value.ToString("G", CultureInfo.InvariantCulture),
                                WeightUnitStringMapper.GetStringValue(WeightUnit.Gram));

                            return sampleSize;
                        }

                        return "---";
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Set by ShowReaderNotConnectedView and ShowReaderInUseView just before the
        /// reader-unavailable view is shown.
        /// </summary>
        public string ReaderNotAvailableMessage { get; private set; }

        public string ReaderNotAvailableUserInstruction { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public ICommand CloseCommand { get; private set; }

        public ICommand RetryCommand { get; private set; }

        public ICommand CancelAndCloseCommand { get; private set; }

        public ICommand FormatTagCommand { get; private set; }

        /// <summary>
        /// When the flag is set, the cancel waits until the user confirms in the warning box;
        /// otherwise the controller is cancelled at once.
        /// </summary>
        private void HandleCancelCommand()
        {
            if (_cancelNeedsConfirmation)
            {
                Action cancelAction = () => _titrationRfidController.Cancel();

                this.ShowCancelConfirmationMessageBox(cancelAction);
            }
            else
            {
                _titrationRfidController.Cancel();
            }
        }

        private void HandleCloseCommand()
        {
            base.LeaveContext();
        }

        /// <summary>
        /// In both branches the controller is cancelled before the context is left. When
        /// confirmation is needed, declining leaves both undone and the dialog open.
        /// </summary>
        private void HandleCancelAndCloseCommand()
        {
            if (_cancelNeedsConfirmation)
            {
                Action cancelAction = () =>
                    {
                        _titrationRfidController.Cancel();
                        base.LeaveContext();
                    };

                this.ShowCancelConfirmationMessageBox(cancelAction);
            }
            else
            {
                _titrationRfidController.Cancel();
                base.LeaveContext();
            }
        }

        /// <summary>
        /// Retry is forwarded as is, and the controller's next state change drives the view.
        /// </summary>
        private void HandleRetryCommand()
        {
            _titrationRfidController.Retry();
        }

        /// <summary>
        /// Shows an invisible busy indicator on the GUI worker and stores its id, then starts
        /// formatting. SwitchToViewForFormatUseCase hides the indicator on the first state other
        /// than FormattingTag.
        /// </summary>
        private void HandleFormatTagCommand()
        {
            ExecuteOnUiThread(() => { _formatTagBusyIndicatorId = _busyIndicatorService.ShowInvisible(); });

            _titrationRfidController.FormatRfidTag();
        }

        /// <summary>
        /// Builds a small warning box with a plain text area and a destructive-styled warning,
        /// offering DestructiveYes and No. The callback runs cancelAction only for DestructiveYes,
        /// so any other answer changes nothing.
        /// </summary>
        private void ShowCancelConfirmationMessageBox(Action cancelAction)
        {
            var messages = new List<TextArea>()
                               {
                                   new TextArea(new TextElement(_localization.Translate("{AccessRfidContentCancelFormattingRfidTag}"))),
                                   new TextArea(
                                       new TextElement(
                                           _localization.Translate("{AccessRfidWarningRfidTagWillBeCorrupted}"),
                                         textStyle: TextStyle.Destructive))
                               };

            _messageBoxGuiService.ShowSmallMessageBox(
                _localization.Translate("{AccessRfidTitleCancelFormattingRfidTag}"),
                MessageBoxIcon.Warning,
                Workaction.DestructiveYes,
                new List<Workaction> { Workaction.No },
                messages,
                workaction =>
                    {
                        if (workaction == Workaction.DestructiveYes)
                        {
                            cancelAction.Invoke();
                        }
                    });
        }

        /// <summary>
        /// Drops the work after Dispose. When called from another thread, it re-posts itself to the
        /// GUI worker so the disposed check runs again there. On the UI thread it drops the work
        /// while the context is inactive. Example: a state change raised on another thread after
        /// OnLeaveContext is queued, then discarded because _active is false.
        /// </summary>
        private void ExecuteOnUiThread(Action invoke)
        {
            if (_disposed)
            {
                return;
            }

            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => ExecuteOnUiThread(invoke));
                return;
            }

            if (!_active)
            {
                return;
            }

            invoke();
        }

        /// <summary>
        /// Runs the cleanup only once. _disposed is set before releasing, so callbacks already
        /// queued see it and return, and the worker reference is cleared last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;

                this.ReleaseResources();

                _guiWorker = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Shared by OnLeaveContext and Dispose, where the null check makes a second call do
        /// nothing to the controller. Unsubscribing comes before disposal, so no state change
        /// reaches this view model from a controller that is being torn down.
        /// </summary>
        private void ReleaseResources()
        {
            if (_titrationRfidController != null)
            {
                _titrationRfidController.StateChanged -= OnTitrationRfidControllerStateChanged;
                (_titrationRfidController as IDisposable).WhenNotNull(controller => controller.Dispose());
                _titrationRfidController = null;
            }

            _messageBoxGuiService = null;
        }
    }
}
