/*
 * Drives a popup wizard that lets the user move a dosing lift and store either an absolute dosing
 * position or an offset from the vial rim, in one of three modes: sample-changer adjustment, fine
 * adjustment with vial detection, or plain position setting. A caller must run PrepareWizard, then
 * set the save callback its mode needs, and only then enter the navigation context; OnEnterContext
 * throws otherwise. Each command starts an asynchronous lift move through the dosing lift
 * configuration service, and completion callbacks are pushed onto the GUI worker and dropped when
 * their captured session id no longer matches. Leaving the context clears the callbacks, the
 * configuration and the mode flag, so every opening needs fresh preparation.
 */
namespace PRIRONOR.DaVinci.Gui.Screens.Dosing
{
    using System;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
    using PRIRONOR.DaVinci.Gui.GuiServices;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Threading;
    using System.Globalization;

    public class PopupDosingPositionWizardViewModel : BaseNavigatableViewModel
    {
        /// <summary>
        /// Brace-wrapped resource keys; none is shown directly, each goes through
        /// _localization.Translate, some with a second argument filled into the message (the
        /// translated Next or Save/OK work action).
        /// </summary>
        private const string WorkactionNext = "{GlobalWorkactionNext}";
        private const string SetPositionTitleStandalone = "{DosingPositionWizardSetPositionTitle}";
        private const string SetPositionTitleLabX = "{ManualOperationSetDosingPositionTitle}";
        private const string DosingHeadPositionTitle = "{DosingPositionWizardDosingHeadPositionTitle}";
        private const string FineAdjustmentTitleStandalone = "{DosingPositionWizardFineAdjustPositionTitle}";
        private const string FineAdjustmentTitleLabX = "{ManualOperationFineAdjustDosingPositionTitle}";
        private const string PositionUndefinedTitle = "{DosingPositionWizardPositionUndefinedTitle}";
        private const string MoveHeadToVialConfirmationMessage = "{DosingPositionWizardGoToVialConfirmationMessage}";
        private const string SetPositionInstructionMessage = "{DosingPositionWizardSetPositionMessage}";
        private const string AdaptHeightToCheckVesselAlignmentInstructionMessage = "{DosingPositionWizardAdaptHeightToCheckVesselAlignmentMessage}";
        private const string FineAdjustPositionInstructionMessage = "{DosingPositionWizardFineAdjustPositionMessage}";
        private const string MovingHeadMessage = "{DosingPositionWizardMovingHeadMessage}";
        private const string MovingHeadToVialMessage = "{DosingPositionWizardGoToVialMessage}";
        private const string MovingHeadToDosingPositionMessage = "{DosingPositionWizardGoToDosingPositionMessage}";

        /// <summary>
        /// Shared descriptor passed to the base class; the static constructor registers each
        /// bindable property and command on it.
        /// </summary>
        private static readonly Spectra.XamlBridge.Framework.Base.ITypeDescriptor<PopupDosingPositionWizardViewModel> TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<PopupDosingPositionWizardViewModel>();

        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(PopupDosingPositionWizardViewModel));

        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly ILocalization _localization;
        private readonly IStatusBarService _statusBarService;
        /// <summary>
        /// Lift service passed to the constructor, used only by the two-argument PrepareWizard
        /// overload; the four-argument overload can supply a different service.
        /// </summary>
        private readonly IDosingLiftConfigurationService _dosingLiftConfigurationServiceFallback;
        /// <summary>
        /// Service actually used for every lift call; null until PrepareWizard runs, and
        /// OnEnterContext checks this to detect a missing PrepareWizard call.
        /// </summary>
        private IDosingLiftConfigurationService _dosingLiftConfigurationService;
        private readonly IDosingProcessFailureVisualizer _dosingProcessFailureVisualizer;
        private readonly Spectra.BaseFramework.Threading.IWorker _guiWorker;

        /// <summary>
        /// Button enablement is derived from the flags below; their setters raise change
        /// notifications for the derived properties that read them.
        /// </summary>
        private bool _isDosingLiftMoving;
        private bool _isPositionInvalid;
        private bool _isConfirmationForActionRequired;
        private bool _isGoToDosingPositionAvailable;
        private string _statusText;
        private bool _isWizardUsedForSampleChangerAdjustment;
        /// <summary>
        /// Nullable on purpose: null means "not prepared". PrepareWizard sets it,
        /// ResetDosingWizardPrerequisites sets it back to null, and CheckDosingWizardPrerequisites
        /// throws while it is null.
        /// </summary>
        private bool? _isWizardUsedForFineAdjustment;
        private bool _isWizardUsedForSetPosition;
        private string _dosingWizardTitle;
        private string _dosingWizardIconPath;
        /// <summary>
        /// Id of the warning currently shown on the status bar, kept so the next warning or leaving
        /// the wizard can hide it.
        /// </summary>
        private Guid _validationStatusBarId = Guid.Empty;
        /// <summary>
        /// Id of the open "dosing lift not working" message box, kept so a newer box replaces it
        /// instead of stacking.
        /// </summary>
        private Guid _dosingLiftNotWorkingMessageBoxId = Guid.Empty;
        /// <summary>
        /// New value on each OnEnterContext and Guid.Empty after leaving. Every move captures it
        /// before starting, and its callback compares the captured copy, so results from an earlier
        /// opening are ignored.
        /// </summary>
        private Guid _wizardSessionId;

        private DosingPositionConfiguration _dosingPositionConfiguration;
        /// <summary>
        /// Null shows as an empty string. In fine-adjustment mode it holds the offset from the vial
        /// rim rather than the absolute position.
        /// </summary>
        private decimal? _currentDosingPosition;

        /// <summary>
        /// Label key for the save button: OK in the LabXDialog scope when either save callback is
        /// null, Save otherwise. Because both callbacks are cleared when leaving, the label is
        /// recomputed by InitializeProperties on each entry.
        /// </summary>
        private string WorkactionSaveOrOk
        {
            get
            {
                if (IsLabXScope && (SaveDosingPositionCallback == null || SaveVialDetectionOffsetCallback == null))
                {
                    return "{GlobalWorkactionOk}";
                }

                return "{GlobalWorkactionPersistenceSave}";
            }
        }

        /// <summary>
        /// Registers every bindable property and command once per type. IsPositionInvalid is
        /// private and not listed here.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static PopupDosingPositionWizardViewModel()
        {
            TypeDescriptor.MapProperty(nameof(DosingWizardTitle), vm => vm.DosingWizardTitle);
            TypeDescriptor.MapProperty(nameof(DosingWizardIconPath), vm => vm.DosingWizardIconPath);
            TypeDescriptor.MapProperty(nameof(StatusText), vm => vm.StatusText);
            TypeDescriptor.MapProperty(nameof(IsWizardUsedForSampleChangerAdjustment), vm => vm.IsWizardUsedForSampleChangerAdjustment);
            TypeDescriptor.MapProperty(nameof(IsWizardUsedForFineAdjustment), vm => vm.IsWizardUsedForFineAdjustment);
            TypeDescriptor.MapProperty(nameof(IsWizardUsedForSetPosition), vm => vm.IsWizardUsedForSetPosition);
            TypeDescriptor.MapProperty(nameof(IsDosingLiftMoving), vm => vm.IsDosingLiftMoving);
            TypeDescriptor.MapProperty(nameof(IsSaveButtonEnabled), vm => vm.IsSaveButtonEnabled);
            TypeDescriptor.MapProperty(nameof(AreUpMovementButtonsEnabled), vm => vm.AreUpMovementButtonsEnabled);
            TypeDescriptor.MapProperty(nameof(AreDownMovementButtonsEnabled), vm => vm.AreDownMovementButtonsEnabled);
            TypeDescriptor.MapProperty(nameof(IsConfirmationForActionRequired), vm => vm.IsConfirmationForActionRequired);
            TypeDescriptor.MapProperty(nameof(IsGoToDosingPositionAvailable), vm => vm.IsGoToDosingPositionAvailable);
            TypeDescriptor.MapProperty(nameof(IsCurrentDosingPositionVisible), vm => vm.IsCurrentDosingPositionVisible);
            TypeDescriptor.MapProperty(nameof(CurrentDosingPosition), vm => vm.CurrentDosingPosition);
            TypeDescriptor.MapProperty(nameof(WorkactionSaveOrOkTranslated), vm => vm.WorkactionSaveOrOkTranslated);
            TypeDescriptor.MapProperty(nameof(MoveUpSlowCommand), vm => vm.MoveUpSlowCommand);
            TypeDescriptor.MapProperty(nameof(MoveDownSlowCommand), vm => vm.MoveDownSlowCommand);
            TypeDescriptor.MapProperty(nameof(MoveUpFastCommand), vm => vm.MoveUpFastCommand);
            TypeDescriptor.MapProperty(nameof(MoveDownFastCommand), vm => vm.MoveDownFastCommand);
            TypeDescriptor.MapProperty(nameof(CancelWizardCommand), vm => vm.CancelWizardCommand);
            TypeDescriptor.MapProperty(nameof(CloseWizardCommand), vm => vm.CloseWizardCommand);
            TypeDescriptor.MapProperty(nameof(GoToVialCommand), vm => vm.GoToVialCommand);
            TypeDescriptor.MapProperty(nameof(GoToDosingPositionCommand), vm => vm.GoToDosingPositionCommand);
            TypeDescriptor.MapProperty(nameof(SavePositionCommand), vm => vm.SavePositionCommand);
            TypeDescriptor.MapProperty(nameof(ConfirmNextActionCommand), vm => vm.ConfirmNextActionCommand);
        }

        /// <summary>
        /// All services except the GUI worker are null-checked. The worker is resolved from the
        /// service locator under the name "GuiWorker" and runs every view update queued from lift
        /// callbacks.
        /// </summary>
        public PopupDosingPositionWizardViewModel(
            IContext context,
            INavigationRoot navigationRoot,
            IDosingLiftConfigurationService dosingLiftConfigurationService,
            IDosingProcessFailureVisualizer dosingProcessFailureVisualizer,
            IStatusBarService statusBarService,
            IMessageBoxGuiService messageBoxGuiService,
            ILocalization localization
            )
            : base(TypeDescriptor, context, navigationRoot)
        {
            _messageBoxGuiService = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(messageBoxGuiService, nameof(messageBoxGuiService));
            _localization = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(localization, nameof(localization));
            _statusBarService = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(statusBarService, nameof(statusBarService));
            _dosingLiftConfigurationServiceFallback = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(dosingLiftConfigurationService, nameof(dosingLiftConfigurationService));
            _guiWorker = ((Spectra.BaseFramework.Ioc.IInstanceProvider)ServiceLocator.Default).GetInstance<Spectra.BaseFramework.Threading.IWorker>("GuiWorker");
            _dosingProcessFailureVisualizer = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(dosingProcessFailureVisualizer, nameof(dosingProcessFailureVisualizer));

            // Each command is bound to a private handler; none has a can-execute predicate, so the
            // enablement properties below are what keep buttons inactive.
            MoveUpSlowCommand = new RelayCommand(HandleMoveUpSlowCommand);
            MoveDownSlowCommand = new RelayCommand(HandleMoveDownSlowCommand);
            MoveUpFastCommand = new RelayCommand(HandleMoveUpFastCommand);
            MoveDownFastCommand = new RelayCommand(HandleMoveDownFastCommand);
            CancelWizardCommand = new RelayCommand(HandleCancelWizardCommand);
            CloseWizardCommand = new RelayCommand(HandleCloseWizardCommand);
            GoToVialCommand = new RelayCommand(HandleGoToVialCommand);
            GoToDosingPositionCommand = new RelayCommand(HandleGoToDosingPositionCommand);
            SavePositionCommand = new RelayCommand(HandleSavePositionCommand);
            ConfirmNextActionCommand = new RelayCommand(HandleConfirmNextActionCommand);
        }

        public ICommand MoveUpSlowCommand { get; private set; }

        public ICommand MoveDownSlowCommand { get; private set; }

        public ICommand MoveUpFastCommand { get; private set; }

        public ICommand MoveDownFastCommand { get; private set; }

        public ICommand CancelWizardCommand { get; private set; }

        public ICommand CloseWizardCommand { get; private set; }

        public ICommand GoToVialCommand { get; private set; }

        public ICommand GoToDosingPositionCommand { get; private set; }

        public ICommand SavePositionCommand { get; private set; }

        public ICommand ConfirmNextActionCommand { get; private set; }

        public string DosingWizardTitle
        {
            get
            {
                return _dosingWizardTitle;
            }

            set
            {
                if (_dosingWizardTitle == value)
                {
                    return;
                }

                _dosingWizardTitle = value;
                OnPropertyChanged(nameof(DosingWizardTitle));
            }
        }

        public string DosingWizardIconPath
        {
            get
            {
                return _dosingWizardIconPath;
            }

            set
            {
                if (_dosingWizardIconPath == value)
                {
                    return;
                }

                _dosingWizardIconPath = value;
                OnPropertyChanged(nameof(DosingWizardIconPath));
            }
        }

        public string StatusText
        {
            get
            {
                return _statusText;
            }

            set
            {
                if (_statusText == value)
                {
                    return;
                }

                _statusText = value;
                OnPropertyChanged(nameof(StatusText));
            }
        }

        public bool IsGoToDosingPositionAvailable
        {
            get
            {
                return _isGoToDosingPositionAvailable;
            }

            set
            {
                if (_isGoToDosingPositionAvailable == value)
                {
                    return;
                }

                _isGoToDosingPositionAvailable = value;
                OnPropertyChanged(nameof(IsGoToDosingPositionAvailable));
            }
        }

        /// <summary>
        /// While true, Save and all movement buttons are disabled. Fine-adjustment mode starts in
        /// this state and waits for the user to confirm before moving to the vial.
        /// </summary>
        public bool IsConfirmationForActionRequired
        {
            get
            {
                return _isConfirmationForActionRequired;
            }

            set
            {
                if (_isConfirmationForActionRequired == value)
                {
                    return;
                }

                _isConfirmationForActionRequired = value;
                OnPropertyChanged(nameof(IsConfirmationForActionRequired));
                // The enablement properties are computed, so every flag they read must notify them
                // by hand.
                OnPropertyChanged(nameof(IsSaveButtonEnabled));
                OnPropertyChanged(nameof(AreUpMovementButtonsEnabled));
                OnPropertyChanged(nameof(AreDownMovementButtonsEnabled));
            }
        }

        public bool IsDosingLiftMoving
        {
            get
            {
                return _isDosingLiftMoving;
            }

            set
            {
                if (_isDosingLiftMoving == value)
                {
                    return;
                }

                _isDosingLiftMoving = value;
                OnPropertyChanged(nameof(IsDosingLiftMoving));
                OnPropertyChanged(nameof(IsSaveButtonEnabled));
                OnPropertyChanged(nameof(AreUpMovementButtonsEnabled));
                OnPropertyChanged(nameof(AreDownMovementButtonsEnabled));
                // Also notifies visibility, because the position readout is hidden while the lift
                // moves.
                OnPropertyChanged(nameof(IsCurrentDosingPositionVisible));
            }
        }

        /// <summary>
        /// Formats with the invariant culture, so 12.5m always shows as "12.5" whatever the UI
        /// culture; null gives "".
        /// </summary>
        public string CurrentDosingPosition
        {
            get
            {
                return _currentDosingPosition?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// Hidden while the lift moves and always in sample-changer mode, where no position is
        /// shown.
        /// </summary>
        public bool IsCurrentDosingPositionVisible
        {
            get
            {
                return !IsDosingLiftMoving && !IsWizardUsedForSampleChangerAdjustment;
            }
        }

        private bool IsPositionInvalid
        {
            get
            {
                return _isPositionInvalid;
            }

            set
            {
                if (_isPositionInvalid == value)
                {
                    return;
                }

                _isPositionInvalid = value;
                OnPropertyChanged(nameof(IsPositionInvalid));
                OnPropertyChanged(nameof(IsSaveButtonEnabled));
                // Down buttons don't read this flag, so it doesn't notify them; while the position
                // is invalid, only downward moves stay available.
                OnPropertyChanged(nameof(AreUpMovementButtonsEnabled));
            }
        }

        public bool IsSaveButtonEnabled
        {
            get
            {
                // Save is blocked while moving, while a confirmation is pending, and while the
                // current position failed validation.
                return !IsDosingLiftMoving && !IsConfirmationForActionRequired && !IsPositionInvalid;
            }
        }

        public bool AreUpMovementButtonsEnabled
        {
            get
            {
                return !IsDosingLiftMoving && !IsConfirmationForActionRequired && !IsPositionInvalid;
            }
        }

        public bool AreDownMovementButtonsEnabled
        {
            get
            {
                // Same as the up buttons minus the validity check.
                return !IsDosingLiftMoving && !IsConfirmationForActionRequired;
            }
        }

        public bool IsWizardUsedForSampleChangerAdjustment
        {
            get
            {
                return _isWizardUsedForSampleChangerAdjustment;
            }

            private set
            {
                if (_isWizardUsedForSampleChangerAdjustment == value)
                {
                    return;
                }

                _isWizardUsedForSampleChangerAdjustment = value;
                OnPropertyChanged(nameof(IsWizardUsedForSampleChangerAdjustment));
                OnPropertyChanged(nameof(IsCurrentDosingPositionVisible));
            }
        }

        /// <summary>
        /// Reads null as false, so before PrepareWizard or after leaving, the view sees plain
        /// set-position behaviour.
        /// </summary>
        public bool IsWizardUsedForFineAdjustment
        {
            get
            {
                return _isWizardUsedForFineAdjustment ?? false;
            }

            private set
            {
                if (_isWizardUsedForFineAdjustment == value)
                {
                    return;
                }

                _isWizardUsedForFineAdjustment = value;
                OnPropertyChanged(nameof(IsWizardUsedForFineAdjustment));
            }
        }

        public bool IsWizardUsedForSetPosition
        {
            get
            {
                return _isWizardUsedForSetPosition;
            }

            private set
            {
                if (_isWizardUsedForSetPosition == value)
                {
                    return;
                }

                _isWizardUsedForSetPosition = value;
                OnPropertyChanged(nameof(IsWizardUsedForSetPosition));
            }
        }

        public bool IsLabXScope
        {
            get
            {
                return ScopeKey == ScopeKeys.LabXDialog;
            }
        }

        /// <summary>
        /// Computed on every read, so it raises no notification itself; InitializeProperties raises
        /// one after callbacks may have changed.
        /// </summary>
        public string WorkactionSaveOrOkTranslated
        {
            get
            {
                return _localization.Translate(WorkactionSaveOrOk);
            }
        }

        /// <summary>
        /// Receives the absolute lift position when the wizard is not in fine-adjustment mode,
        /// including sample-changer mode. Must be set before entering the context in those modes.
        /// </summary>
        public Action<decimal> SaveDosingPositionCallback { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public Action<decimal?> SaveVialDetectionOffsetCallback { get; set; }

        /// <summary>
        /// Optional; invoked when the wizard is cancelled, after the lift movement was stopped.
        /// </summary>
        public Action CancelDosingPositionCallback { get; set; }

        /// <summary>
        /// Shortcut for the plain mode: no sample-changer adjustment, and the lift service given to
        /// the constructor.
        /// </summary>
        public void PrepareWizard(
            DosingPositionConfiguration configuration,
            bool showWarningTitleIfPositionUndefined)
        {
            PrepareWizard(
               configuration,
               isUsedForSampleChangerAdjustment: false,
               showWarningTitleIfPositionUndefined: showWarningTitleIfPositionUndefined,
               dosingLiftConfigurationService: _dosingLiftConfigurationServiceFallback);
        }

        /// <summary>
        /// Sets the mode from two inputs, so exactly one of the three modes is active. Example:
        /// isUsedForSampleChangerAdjustment false and IsVialDetectEnabled true gives fine
        /// adjustment; both false gives set position; a true first argument gives sample-changer
        /// mode with both other flags false. The title is chosen here, before the view is shown.
        /// </summary>
        public void PrepareWizard(
            DosingPositionConfiguration configuration,
            bool isUsedForSampleChangerAdjustment,
            bool showWarningTitleIfPositionUndefined,
            IDosingLiftConfigurationService dosingLiftConfigurationService)
        {
            _dosingLiftConfigurationService = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(dosingLiftConfigurationService, nameof(dosingLiftConfigurationService));
            _dosingPositionConfiguration = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(configuration, nameof(configuration));

            IsWizardUsedForSampleChangerAdjustment = isUsedForSampleChangerAdjustment;
            IsWizardUsedForFineAdjustment =
                !isUsedForSampleChangerAdjustment
                && configuration.IsVialDetectEnabled;
            IsWizardUsedForSetPosition =
                !isUsedForSampleChangerAdjustment
                && !configuration.IsVialDetectEnabled;
            SetTitleAndIcon(showWarningTitleIfPositionUndefined);
        }

        /// <summary>
        /// Order matters: a new session id first, so later callbacks bind to it; then the
        /// prerequisites check throws before any lift command is issued; then the properties are
        /// reset before the initial lift move, which may set IsPositionInvalid and the moving
        /// state.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            if (_dosingLiftConfigurationService == null)
            {
                throw new InvalidOperationException("Call " + nameof(PrepareWizard) + "() first.");
            }

            _wizardSessionId = Guid.NewGuid();
            SetCurrentDosingPosition(null);
            CheckDosingWizardPrerequisites();
            InitializeProperties();
            InitializeDosingLiftPosition();

            // Only the Dialog and LabXDialog scopes have a view; in any other scope nothing is
            // shown.
            if (ScopeKey == ScopeKeys.Dialog)
            {
                ShowView(ViewKeys.DosingWizard, navigationTicket);
            }
            else if (ScopeKey == ScopeKeys.LabXDialog)
            {
                ShowView(ViewKeys.LabXDosingWizard, navigationTicket);
            }
        }

        /// <summary>
        /// Clearing the session id first makes any move still in flight ignore its result; the
        /// prerequisites reset at the end forces the next caller to prepare again.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            HideValidationStatusBar();
            _wizardSessionId = Guid.Empty;
            _currentDosingPosition = null;

            if (ScopeKey == ScopeKeys.Dialog)
            {
                HideView(ViewKeys.DosingWizard, navigationTicket);
            }
            else if (ScopeKey == ScopeKeys.LabXDialog)
            {
                HideView(ViewKeys.LabXDosingWizard, navigationTicket);
            }

            ResetDosingWizardPrerequisites();
        }

        /// <summary>
        /// Sample-changer mode counts as not fine-adjustment, so it requires
        /// SaveDosingPositionCallback.
        /// </summary>
        private void CheckDosingWizardPrerequisites()
        {
            if (_dosingPositionConfiguration == null || _isWizardUsedForFineAdjustment == null)
            {
                throw new InvalidOperationException("The dosing position configuration must be set first.");
            }

            if (_isWizardUsedForFineAdjustment.Value && SaveVialDetectionOffsetCallback == null)
            {
                throw new InvalidOperationException("The save vial detection offset callback must be set first.");
            }

            if (!_isWizardUsedForFineAdjustment.Value && SaveDosingPositionCallback == null)
            {
                throw new InvalidOperationException("The save dosing position callback must be set first.");
            }
        }

        /// <summary>
        /// Writes the two mode fields directly, so no change notifications are raised for them; the
        /// lift service and sample-changer flag are kept.
        /// </summary>
        private void ResetDosingWizardPrerequisites()
        {
            _isWizardUsedForFineAdjustment = null;
            _isWizardUsedForSetPosition = false;
            SaveVialDetectionOffsetCallback = null;
            SaveDosingPositionCallback = null;
            CancelDosingPositionCallback = null;
            _dosingPositionConfiguration = null;
        }

        /// <summary>
        /// A warning title and icon win when the caller asked for them and the service reports no
        /// defined position. Otherwise the title follows the mode and scope, and the icon is the
        /// fine-adjust icon only in fine-adjustment mode; sample-changer mode shares the
        /// set-position icon.
        /// </summary>
        private void SetTitleAndIcon(bool showWarningTitleIfPositionUndefined)
        {
            bool dosingPositionDefined = _dosingLiftConfigurationService.IsDosingPositionDefined(_dosingPositionConfiguration);

            if (showWarningTitleIfPositionUndefined && !dosingPositionDefined)
            {
                DosingWizardTitle = _localization.Translate(PositionUndefinedTitle);
                DosingWizardIconPath = PathProvider.GetIconPath("message_warning_titlebar_popup_re", IconState.Regular);
            }
            else
            {
                if (IsWizardUsedForFineAdjustment)
                {
                    DosingWizardTitle = IsLabXScope ? _localization.Translate(FineAdjustmentTitleLabX) : _localization.Translate(FineAdjustmentTitleStandalone);
                }
                else if (IsWizardUsedForSampleChangerAdjustment)
                {
                    DosingWizardTitle = _localization.Translate(DosingHeadPositionTitle);
                }
                else
                {
                    DosingWizardTitle = IsLabXScope ? _localization.Translate(SetPositionTitleLabX) : _localization.Translate(SetPositionTitleStandalone);
                }

                DosingWizardIconPath = IsWizardUsedForFineAdjustment ?
                        PathProvider.GetIconPath("dosing_fine_adjust_position_titlebar_re", IconState.Regular)
                        : PathProvider.GetIconPath("dosing_set_position_titlebar_re", IconState.Regular);
            }
        }

        /// <summary>
        /// Also called after a lift error to bring the buttons back to their starting state.
        /// Go-to-position is offered only outside LabXDialog, outside sample-changer mode, and when
        /// a defined position exists.
        /// </summary>
        private void InitializeProperties()
        {
            IsDosingLiftMoving = false;
            IsPositionInvalid = false;
            IsGoToDosingPositionAvailable = !IsLabXScope && !IsWizardUsedForSampleChangerAdjustment && _dosingPositionConfiguration != null && _dosingLiftConfigurationService.IsDosingPositionDefined(_dosingPositionConfiguration);
            IsConfirmationForActionRequired = IsWizardUsedForFineAdjustment;
            StatusText = GetInitialStatusText();

            OnPropertyChanged(nameof(WorkactionSaveOrOkTranslated));
        }

        /// <summary>
        /// Chooses the first instruction by mode: sample-changer text, the fine-adjust confirmation
        /// naming the Next action, or the set-position text naming the Save/OK label.
        /// </summary>
        private string GetInitialStatusText()
        {
            if (IsWizardUsedForSampleChangerAdjustment)
            {
                return _localization.Translate(AdaptHeightToCheckVesselAlignmentInstructionMessage);
            }
            else if (IsWizardUsedForFineAdjustment)
            {
                return _localization.Translate(MoveHeadToVialConfirmationMessage,
                               _localization.Translate(WorkactionNext));
            }
            else
            {
                return _localization.Translate(SetPositionInstructionMessage,
                               WorkactionSaveOrOkTranslated);
            }
        }

        /// <summary>
        /// Skipped in fine-adjustment mode, where the first move waits for the user's confirmation.
        /// In the other modes a valid current position is shown at once; an invalid one disables
        /// Save and the up buttons and sends the lift to a valid position, with OnMoveFinished
        /// updating the view when it arrives.
        /// </summary>
        private void InitializeDosingLiftPosition()
        {
            if (!IsWizardUsedForFineAdjustment)
            {
                try
                {
                    bool isCurrentPositionValidDosingPosition =
                        _dosingLiftConfigurationService.IsCurrentPositionValidDosingPosition(_dosingPositionConfiguration);

                    if (isCurrentPositionValidDosingPosition)
                    {
                        var currentDosingPosition = _dosingLiftConfigurationService.GetCurrentPosition();
                        SetCurrentDosingPosition(currentDosingPosition);
                    }
                    else
                    {
                        IsPositionInvalid = true;
                        UpdateViewForMovingLift(_localization.Translate(MovingHeadMessage));

                        Guid currentWizardSessionId = _wizardSessionId;
                        _dosingLiftConfigurationService.GoToValidDosingPosition(
                            _dosingPositionConfiguration,
                            result => OnMoveFinished(result, currentWizardSessionId));
                    }
                }
                catch (Spectra.BaseFramework.Exceptions.SpectraException exception)
                {
                    // Logs and, on the GUI worker, resets the buttons and shows the error box; the
                    // wizard stays open.
                    HandleDosingLiftNotWorkingError(exception);
                }
            }
        }

        /// <summary>
        /// All four step handlers follow one pattern: set the moving state, capture the session id,
        /// start the step, and let OnMoveFinished restore the view.
        /// </summary>
        private void HandleMoveUpSlowCommand()
        {
            UpdateViewForMovingLift(_localization.Translate(MovingHeadMessage));

            Guid currentWizardSessionId = _wizardSessionId;
            _dosingLiftConfigurationService.MoveFineStepUp(result => OnMoveFinished(result, currentWizardSessionId));
        }

        private void HandleMoveDownSlowCommand()
        {
            UpdateViewForMovingLift(_localization.Translate(MovingHeadMessage));

            Guid currentWizardSessionId = _wizardSessionId;
            _dosingLiftConfigurationService.MoveFineStepDown(result => OnMoveFinished(result, currentWizardSessionId));
        }

        private void HandleMoveUpFastCommand()
        {
            UpdateViewForMovingLift(_localization.Translate(MovingHeadMessage));

            Guid currentWizardSessionId = _wizardSessionId;
            _dosingLiftConfigurationService.MoveCoarseStepUp(result => OnMoveFinished(result, currentWizardSessionId));
        }

        private void HandleMoveDownFastCommand()
        {
            UpdateViewForMovingLift(_localization.Translate(MovingHeadMessage));

            Guid currentWizardSessionId = _wizardSessionId;
            _dosingLiftConfigurationService.MoveCoarseStepDown(result => OnMoveFinished(result, currentWizardSessionId));
        }

        /// <summary>
        /// Same vial-detection move as the confirmation button, but without clearing the pending
        /// confirmation.
        /// </summary>
        private void HandleGoToVialCommand()
        {
            GoToDosingPositionWithVialDetection();
        }

        private void HandleGoToDosingPositionCommand()
        {
            UpdateViewForMovingLift(_localization.Translate(MovingHeadToDosingPositionMessage));

            Guid currentWizardSessionId = _wizardSessionId;
            _dosingLiftConfigurationService.GoToDosingPosition(
                _dosingPositionConfiguration,
                result => OnMoveFinished(result, currentWizardSessionId));
        }

        /// <summary>
        /// Stops any lift movement before cancelling. If the stop succeeds, OnCanceled runs; if it
        /// throws a SpectraException, the error is reported and the wizard is still cancelled.
        /// </summary>
        private void HandleCancelWizardCommand()
        {
            _dosingLiftConfigurationService.CancelMovement(
                cancelResult =>
                {
                    cancelResult.HandleWithNotCompleted(
                        completedResult =>
                        {
                            OnCanceled();
                        },
                        notCompletedResult =>
                        {
                            try
                            {
                                notCompletedResult.RethrowException();
                            }
                            catch (Spectra.BaseFramework.Exceptions.SpectraException exception)
                            {
                                HandleDosingLiftNotWorkingError(exception);
                                OnCanceled();
                            }
                        });
                });
        }

        /// <summary>
        /// The cancel callback runs before leaving, while the callbacks are still set; leaving
        /// resets them.
        /// </summary>
        private void OnCanceled()
        {
            CancelDosingPositionCallback.InvokeIfNotNull();
            LeaveNavigationContext();
        }

        /// <summary>
        /// Stops movement, then stores the current absolute position through
        /// SaveDosingPositionCallback in every mode, and leaves. If the stop fails, it leaves
        /// without saving.
        /// </summary>
        private void HandleCloseWizardCommand()
        {
            _dosingLiftConfigurationService.CancelMovement(
                cancelResult =>
                {
                    cancelResult.HandleWithNotCompleted(
                        completedResult =>
                        {
                            SaveDosingPosition();
                            LeaveNavigationContext();
                        },
                        notCompletedResult =>
                        {
                            try
                            {
                                notCompletedResult.RethrowException();
                            }
                            catch (Spectra.BaseFramework.Exceptions.SpectraException exception)
                            {
                                HandleDosingLiftNotWorkingError(exception);
                                LeaveNavigationContext();
                            }
                        });
                });
        }

        /// <summary>
        /// A read failure is reported through the non-closing error path and nothing is stored; the
        /// caller still leaves afterwards.
        /// </summary>
        private void SaveDosingPosition()
        {
            try
            {
                var currentDosingPosition = _dosingLiftConfigurationService.GetCurrentPosition();
                _dosingPositionConfiguration = _dosingPositionConfiguration.ChangeDosingPosition(currentDosingPosition);
                SaveDosingPositionCallback.InvokeIfNotNull(currentDosingPosition);
            }
            catch (Spectra.BaseFramework.Exceptions.SpectraException exception)
            {
                HandleDosingLiftNotWorkingError(exception);
            }
        }

        private void LeaveNavigationContext()
        {
            // Leaving is routed through DispatchEventHandling instead of calling
            // NavigationRoot.LeaveContext inline.
            DispatchEventHandling(() => NavigationRoot.LeaveContext(ScopeKey));
        }

        /// <summary>
        /// Reads the value that matches the mode (the offset from the vial rim in fine adjustment,
        /// otherwise the absolute position), writes it into the configuration, passes it to the
        /// callback, then starts the move to a safe position and leaves. A failed read leaves
        /// without saving; a failed safe-position start leaves after saving.
        /// </summary>
        private void HandleSavePositionCommand()
        {
            if (IsWizardUsedForFineAdjustment)
            {
                decimal offsetFromVialRim;
                try
                {
                    offsetFromVialRim = _dosingLiftConfigurationService.GetOffsetFromVialRim();
                }
                catch (Spectra.BaseFramework.Exceptions.SpectraException exception)
                {
                    HandleDosingLiftNotWorkingErrorWhileSaving(exception);
                    return;
                }

                _dosingPositionConfiguration = _dosingPositionConfiguration.ChangeVialDetectPositionOffset(offsetFromVialRim);
                SaveVialDetectionOffsetCallback?.Invoke(offsetFromVialRim);
            }
            else
            {
                decimal currentPosition;
                try
                {
                    currentPosition = _dosingLiftConfigurationService.GetCurrentPosition();
                }
                catch (Spectra.BaseFramework.Exceptions.SpectraException exception)
                {
                    HandleDosingLiftNotWorkingErrorWhileSaving(exception);
                    return;
                }

                _dosingPositionConfiguration = _dosingPositionConfiguration.ChangeDosingPosition(currentPosition);
                SaveDosingPositionCallback?.Invoke(currentPosition);
            }

            try
            {
                GoToSafePosition();
            }
            catch (Spectra.BaseFramework.Exceptions.SpectraException exception)
            {
                HandleDosingLiftNotWorkingErrorWhileSaving(exception);
                return;
            }

            LeaveNavigationContext();
        }

        /// <summary>
        /// Unlike HandleDosingLiftNotWorkingError, this shows the error box at once on the calling
        /// thread and closes the wizard instead of resetting it.
        /// </summary>
        private void HandleDosingLiftNotWorkingErrorWhileSaving(Spectra.BaseFramework.Exceptions.SpectraException exception)
        {
            ShowDosingLiftNotWorkingMessage();

            Logger.LogSpectraException(log4net.Core.Level.Warn, "Exception occured while using dosing lift position wizard", exception);

            LeaveNavigationContext();
        }

        /// <summary>
        /// Clearing the flag first re-enables nothing while the move runs, because
        /// UpdateViewForMovingLift sets the moving state right after.
        /// </summary>
        private void HandleConfirmNextActionCommand()
        {
            IsConfirmationForActionRequired = false;
            GoToDosingPositionWithVialDetection();
        }

        /// <summary>
        /// Fine-adjustment mode uses the vial-detection variant of the safe-position move.
        /// </summary>
        private void GoToSafePosition()
        {
            Guid currentWizardSessionId = _wizardSessionId;
            if (IsWizardUsedForFineAdjustment)
            {
                _dosingLiftConfigurationService.GoToSafePositionWithVialDetection(
                    _dosingPositionConfiguration,
                    result => OnMoveFinished(result, currentWizardSessionId));
            }
            else
            {
                _dosingLiftConfigurationService.GoToSafePosition(
                    _dosingPositionConfiguration,
                    result => OnMoveFinished(result, currentWizardSessionId));
            }
        }

        /// <summary>
        /// Its result goes to OnVialDetectionMoveFinished rather than OnMoveFinished, so detection
        /// results get the close action and the failed-detection handling.
        /// </summary>
        private void GoToDosingPositionWithVialDetection()
        {
            UpdateViewForMovingLift(_localization.Translate(MovingHeadToVialMessage));

            Guid currentWizardSessionId = _wizardSessionId;
            _dosingLiftConfigurationService.GoToDosingPositionWithVialDetection(
                _dosingPositionConfiguration,
                result => OnVialDetectionMoveFinished(result, currentWizardSessionId));
        }

        /// <summary>
        /// Two independent GUI-worker tasks. The first reacts to the result: the blocked warning is
        /// shown even for a stale session because it comes before the session check, while the
        /// other warnings appear only for the current session. The second refreshes the view for
        /// the current session whatever the outcome, so a faulted move also ends the moving state.
        /// </summary>
        private void OnMoveFinished(PRIRONOR.DaVinci.Base.Threading.AsyncResult<DosingLiftConfigurationResult> moveResult, Guid currentWizardSessionId)
        {
            moveResult.HandleWithNotCompleted(
                completedResult =>
                {
                    _guiWorker.DoTask(() =>
                    {
                        if (completedResult.Result == DosingLiftConfigurationResult.CannotMoveToOverloadPosition)
                        {
                            _dosingProcessFailureVisualizer.ShowDosingLiftBlockedWarningMessage(null);
                        }

                        if (currentWizardSessionId != _wizardSessionId)
                        {
                            return;
                        }
                        else if (completedResult.Result == DosingLiftConfigurationResult.NoVialDetected)
                        {
                            ShowNoVialDetectedCriticalMessage();
                        }
                        else if (completedResult.Result == DosingLiftConfigurationResult.DosingPositionNotReachable)
                        {
                            _dosingProcessFailureVisualizer.ShowPositionNotReachableCriticalMessage(null);
                        }
                        else if (completedResult.Result == DosingLiftConfigurationResult.DosingLiftOverloaded)
                        {
                            _dosingProcessFailureVisualizer.ShowDosingLiftOverloadCriticalMessage(null);
                        }
                    });
                },

                faultedResult =>
                {
                    try
                    {
                        faultedResult.RethrowException();
                    }
                    catch (Spectra.BaseFramework.Exceptions.SpectraException exception)
                    {
                        HandleDosingLiftNotWorkingError(exception);
                    }
                });

            _guiWorker.DoTask(() =>
            {
                if (currentWizardSessionId != _wizardSessionId)
                {
                    return;
                }

                UpdateViewForPositionedLift(vialDetectionFailed: false);
            });
        }

        /// <summary>
        /// A completed result goes to HandleVialDetectionFinished on the GUI worker; a canceled
        /// result triggers nothing here; a SpectraException from a faulted result is reported
        /// through the resetting error path.
        /// </summary>
        private void OnVialDetectionMoveFinished(AsyncResult<DosingLiftConfigurationResult> vialDetectResult, Guid currentWizardSessionId)
        {
            vialDetectResult.Handle(
                completedResult =>
                {
                    _guiWorker.DoTask(() =>
                    {
                        HandleVialDetectionFinished(vialDetectResult, currentWizardSessionId);
                    });
                },

                canceledResult =>
                {
                },

                faultedResult =>
                {
                    try
                    {
                        faultedResult.RethrowException();
                    }
                    catch (Spectra.BaseFramework.Exceptions.SpectraException exception)
                    {
                        HandleDosingLiftNotWorkingError(exception);
                    }
                });
        }

        /// <summary>
        /// The close action is handed to every warning shown below; outside the LabXDialog scope
        /// and in fine-adjustment mode, closing the warning cancels the whole wizard, while in
        /// LabXDialog it does nothing.
        /// </summary>
        private void HandleVialDetectionFinished(AsyncResult<DosingLiftConfigurationResult> vialDetectResult, Guid currentWizardSessionId)
        {
            Action closeAction = () =>
            {
                if (ScopeKey != ScopeKeys.LabXDialog && IsWizardUsedForFineAdjustment)
                {
                    HandleCancelWizardCommand();
                }
            };
            // As in OnMoveFinished, the blocked warning is shown before the session check, so it
            // also appears for a stale session.
            if (vialDetectResult.Result == DosingLiftConfigurationResult.CannotMoveToOverloadPosition)
            {
                _dosingProcessFailureVisualizer.ShowDosingLiftBlockedWarningMessage(closeAction);
            }

            if (currentWizardSessionId != _wizardSessionId)
            {
                return;
            }
            else
            {
                bool vialDetectionSucceeded = vialDetectResult.Result == DosingLiftConfigurationResult.TimeoutOccured;
                UpdateViewForPositionedLift(!vialDetectionSucceeded);

                if (vialDetectResult.Result == DosingLiftConfigurationResult.NoVialDetected)
                {
                    ShowNoVialDetectedCriticalMessage(closeAction);
                }
                else if (vialDetectResult.Result == DosingLiftConfigurationResult.DosingPositionNotReachable)
                {
                    _dosingProcessFailureVisualizer.ShowPositionNotReachableCriticalMessage(closeAction);
                }
                else if (vialDetectResult.Result == DosingLiftConfigurationResult.DosingLiftOverloaded)
                {
                    _dosingProcessFailureVisualizer.ShowDosingLiftOverloadCriticalMessage(closeAction);
                }
            }
        }

        /// <summary>
        /// The flag passed on is true only in fine-adjustment mode; plain and sample-changer modes
        /// pass false.
        /// </summary>
        private void ShowNoVialDetectedCriticalMessage(Action closeAction = null)
        {
            bool isUsedForDosingPositionAndVialIsMissing = !IsWizardUsedForSampleChangerAdjustment && IsWizardUsedForFineAdjustment;
            _dosingProcessFailureVisualizer.ShowNoVialDetectedCriticalMessage(isUsedForDosingPositionAndVialIsMissing, closeAction);
        }

        /// <summary>
        /// Sets IsPositionInvalid from the service on every positioned update, which enables or
        /// disables Save and the up buttons. The status-bar warning appears only outside
        /// fine-adjustment mode.
        /// </summary>
        private void ShowErrorMessageIfPositionNotValid()
        {
            try
            {
                bool isNotValidDosingPosition = !_dosingLiftConfigurationService.IsCurrentPositionValidDosingPosition(_dosingPositionConfiguration);

                IsPositionInvalid = isNotValidDosingPosition;

                if (isNotValidDosingPosition && !IsWizardUsedForFineAdjustment)
                {
                    ShowValidationStatusBar(_localization.Translate(@"{DosingPositionWizardPositionTooHighValidationMessage}"));
                }
            }
            catch (Spectra.BaseFramework.Exceptions.SpectraException exception)
            {
                HandleDosingLiftNotWorkingError(exception);
            }
        }

        /// <summary>
        /// Hides the previous warning first, so at most one validation warning is tracked in
        /// _validationStatusBarId.
        /// </summary>
        private void ShowValidationStatusBar(string message)
        {
            HideValidationStatusBar();
            _validationStatusBarId = _statusBarService.ShowStatus(StatusBarMode.Warning, message);
        }

        private void HideValidationStatusBar()
        {
            _statusBarService.Hide(_validationStatusBarId);
            _validationStatusBarId = Guid.Empty;
        }

        /// <summary>
        /// Runs on the GUI worker after every move. In LabXDialog, a failed detection in
        /// fine-adjustment mode asks for confirmation again so the user can retry with Next. Then
        /// the moving state is cleared, the instruction matching mode and confirmation state is
        /// set, the position is validated, and the readout is refreshed.
        /// </summary>
        private void UpdateViewForPositionedLift(bool vialDetectionFailed)
        {
            if (ScopeKey == ScopeKeys.LabXDialog && vialDetectionFailed)
            {
                IsConfirmationForActionRequired = IsWizardUsedForFineAdjustment;
            }

            IsDosingLiftMoving = false;

            string workactionSaveOrOk = WorkactionSaveOrOkTranslated;
            // Example: fine adjustment with no pending confirmation shows the fine-adjust
            // instruction naming the Save/OK label; with a pending confirmation it shows the
            // go-to-vial prompt naming Next; sample-changer mode always shows its alignment hint.
            StatusText = IsWizardUsedForFineAdjustment ?
                    (IsConfirmationForActionRequired ? _localization.Translate(MoveHeadToVialConfirmationMessage,
                                                           _localization.Translate(WorkactionNext))
                                                        : _localization.Translate(FineAdjustPositionInstructionMessage,
                                                              workactionSaveOrOk))
                    : IsWizardUsedForSampleChangerAdjustment
                            ? _localization.Translate(AdaptHeightToCheckVesselAlignmentInstructionMessage)
                            : _localization.Translate(SetPositionInstructionMessage,
                                  workactionSaveOrOk);

            ShowErrorMessageIfPositionNotValid();

            // In fine-adjustment mode the readout shows the offset from the vial rim, and it keeps
            // its previous value after a failed detection; the other modes show the absolute
            // position.
            if (IsWizardUsedForFineAdjustment)
            {
                try
                {
                    if (!vialDetectionFailed)
                    {
                        var offsetFromVialRim = _dosingLiftConfigurationService.GetOffsetFromVialRim();
                        SetCurrentDosingPosition(offsetFromVialRim);
                    }
                }
                catch (Spectra.BaseFramework.Exceptions.SpectraException exception)
                {
                    HandleDosingLiftNotWorkingError(exception);
                }
            }
            else
            {
                try
                {
                    decimal currentDosingPosition = _dosingLiftConfigurationService.GetCurrentPosition();
                    SetCurrentDosingPosition(currentDosingPosition);
                }
                catch (Spectra.BaseFramework.Exceptions.SpectraException exception)
                {
                    HandleDosingLiftNotWorkingError(exception);
                }
            }
        }

        /// <summary>
        /// Setting the moving state disables every button and hides the readout; a stale validation
        /// warning is removed because the position is about to change.
        /// </summary>
        private void UpdateViewForMovingLift(string statusBarText)
        {
            IsDosingLiftMoving = true;
            StatusText = statusBarText;
            HideValidationStatusBar();
        }

        /// <summary>
        /// CurrentDosingPosition is computed from this field, so the notification has to be raised
        /// by hand.
        /// </summary>
        private void SetCurrentDosingPosition(decimal? currentPosition)
        {
            _currentDosingPosition = currentPosition;
            OnPropertyChanged(nameof(CurrentDosingPosition));
        }

        /// <summary>
        /// Logging happens on the calling thread; the reset and the message box are queued on the
        /// GUI worker because this is also called from lift callbacks.
        /// </summary>
        private void HandleDosingLiftNotWorkingError(Spectra.BaseFramework.Exceptions.SpectraException exception)
        {
            Logger.LogSpectraException(log4net.Core.Level.Warn, "Exception occured while using dosing lift position wizard", exception);

            _guiWorker.DoTask(() =>
            {
                InitializeProperties();
                ShowDosingLiftNotWorkingMessage();
            });
        }

        /// <summary>
        /// The new box is opened before the old one is hidden, and its id replaces the stored one,
        /// so repeated errors leave a single box. Choosing ServiceRequest opens the service-request
        /// box; Close does nothing more.
        /// </summary>
        private void ShowDosingLiftNotWorkingMessage()
        {
            Guid currentMessageBoxId = _dosingLiftNotWorkingMessageBoxId;

            _dosingLiftNotWorkingMessageBoxId = _messageBoxGuiService.ShowSmallMessageBox(
                title: _localization.Translate("{SystemMessageTitleDosingLiftNotWorking}"),
                icon: MessageBoxIcon.Critical,
                primaryWorkaction: null,
                workactions: new[] { Workaction.Close, Workaction.ServiceRequest },
                content: new[] { new TextArea(new TextElement(_localization.Translate("{SystemMessageDescriptionDosingLiftNotWorking}"), 1, TextStyle.Normal)) },
                resultCallback: workaction =>
                {
                    if (workaction == Workaction.ServiceRequest)
                    {
                        string serviceContactInfoTitle = _localization.Translate("{ServiceRequestContactInfoTitle}");
                        _messageBoxGuiService.ShowServiceRequestMessageBox(serviceContactInfoTitle, true);
                    }
                });

            if (currentMessageBoxId != Guid.Empty)
            {
                _messageBoxGuiService.HideMessageBox(currentMessageBoxId);
            }
        }
    }
}
