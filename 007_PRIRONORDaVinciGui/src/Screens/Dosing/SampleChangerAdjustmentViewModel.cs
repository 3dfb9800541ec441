/*
 * Runs the sample changer adjustment screen. Button presses go to an adjustment workflow object,
 * progress shows in the status bar, and the workflow's current step is reflected in bindable flags
 * and an instruction text. Prepare must supply the workflow before OnEnterContext, which
 * subscribes to workflow and facade events, builds the sample changer display and then immediately
 * runs the Next action for the current step. Workflow and facade events may arrive on another
 * thread, so they are re-dispatched onto the GUI worker before any state is touched. Reaching the
 * adjustment position opens the dosing wizard dialog, and the position it saves is clamped and
 * handed back to the workflow. Finishing raises facade events that show and then hide a progress
 * entry before the screen leaves its own scope.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.DaVinci.Gui.GuiServices.Dosing;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Dosing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;

namespace PRIRONOR.DaVinci.Gui.Screens.Dosing
{
    /// <summary>
    /// All property setters are private and the state is recomputed from the workflow's current
    /// step, so the view only reads flags and invokes commands.
    /// </summary>
    public class SampleChangerAdjustmentViewModel : BaseNavigatableViewModel, ISampleChangerAdjustmentViewModel
    {
        #region Fields

        /// <summary>
        /// One descriptor is shared by every instance; the static constructor registers the
        /// bindable members on it, and it is passed to the base constructor.
        /// </summary>
        private static readonly ITypeDescriptor<SampleChangerAdjustmentViewModel> TypeDescriptor =
            GetTypeDescriptor<SampleChangerAdjustmentViewModel>();
        /// <summary>
        /// Resource keys whose translations are passed as the extra argument to Translate when
        /// building the place-vial and remove-service-head instruction texts.
        /// </summary>
        private const string WorkactionNext = "{GlobalWorkactionNext}";
        private const string WorkactionFinish = "{GlobalWorkactionFinalizationPageFinish}";
        private readonly ILocalization _localization;
        private readonly IStatusBarService _statusBarService;
        private readonly DosingPositionConfiguration _dosingPositionConfiguration;
        private readonly IDosingProcessFailureVisualizer _dosingProcessFailureVisualizer;
        private readonly ISampleChangerAdjustmentApplicationFacade _adjustmentApplicationFacade;
        /// <summary>
        /// Set by Prepare and cleared by ReleaseWorkflow; code reached from events checks it for
        /// null because queued GUI tasks can run after the workflow has been released.
        /// </summary>
        private ISampleChangerAdjustmentWorkflow _workflow;
        /// <summary>
        /// Resolved only in OnEnterContext; every handler that marshals to the GUI thread uses it,
        /// so none of them can run before the first OnEnterContext.
        /// </summary>
        private IWorker _guiWorker;
        private SampleChangerViewModel _sampleChangerViewModel;
        private bool _isAdjustPositionClockwiseEnabled;
        private bool _isAdjustPositionCounterclockwiseEnabled;
        private bool _isFineAdjustmentAvailable;
        /// <summary>
        /// Holds the id of the most recently shown progress entry; each ShowProgress call
        /// overwrites it, so only the latest entry can be hidden through this field.
        /// </summary>
        private Guid _statusBarId;
        private bool _isOperationInProgress;
        /// <summary>
        /// The last instruction that was turned into text; UpdateInstructionText compares against
        /// it to skip re-translating when the workflow reports the same instruction again.
        /// </summary>
        private SampleChangerAdjustmentInstruction _instruction;
        private string _instructionText;
        private bool _areAdjustPositionButtonsVisible;
        private bool _isDisconnectServiceHeadStep;
        private bool _isNextButtonVisible;
        private bool _isNextButtonEnabled;

        #endregion

        #region SmartBind

        /// <summary>
        /// Registers each bindable property and command under a string name; these strings match
        /// the names the setters pass to OnPropertyChanged, so a rename must change both places.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")] 
        static SampleChangerAdjustmentViewModel()
        {
            TypeDescriptor.MapProperty<bool>("IsAdjustPositionClockwiseEnabled", vm => vm.IsAdjustPositionClockwiseEnabled);
            TypeDescriptor.MapProperty<bool>("IsAdjustPositionCounterclockwiseEnabled", vm => vm.IsAdjustPositionCounterclockwiseEnabled);
            TypeDescriptor.MapProperty<bool>("IsFineAdjustmentAvailable", vm => vm.IsFineAdjustmentAvailable);
            TypeDescriptor.MapProperty<bool>("IsOperationInProgress", vm => vm.IsOperationInProgress);
            TypeDescriptor.MapProperty<bool>("IsNextButtonVisible", vm => vm.IsNextButtonVisible);
            TypeDescriptor.MapProperty<bool>("IsNextButtonEnabled", vm => vm.IsNextButtonEnabled);
            TypeDescriptor.MapProperty<bool>("IsDisconnectServiceHeadStep", vm => vm.IsDisconnectServiceHeadStep);
            TypeDescriptor.MapProperty<bool>("AreAdjustPositionButtonsVisible", vm => vm.AreAdjustPositionButtonsVisible);

            TypeDescriptor.MapProperty<string>("InstructionText", vm => vm.InstructionText);

            TypeDescriptor.MapProperty<ICommand>("SmallMoveClockwiseCommand", vm => vm.SmallMoveClockwiseCommand);
            TypeDescriptor.MapProperty<ICommand>("SmallMoveCounterclockwiseCommand", vm => vm.SmallMoveCounterclockwiseCommand);
            TypeDescriptor.MapProperty<ICommand>("BigMoveClockwiseCommand", vm => vm.BigMoveClockwiseCommand);
            TypeDescriptor.MapProperty<ICommand>("BigMoveCounterclockwiseCommand", vm => vm.BigMoveCounterclockwiseCommand);
            TypeDescriptor.MapProperty<ICommand>("CloseCommand", vm => vm.CloseCommand);
            TypeDescriptor.MapProperty<ICommand>("AdjustDosingHeadPositionPopupCommand", vm => vm.AdjustDosingHeadPositionPopupCommand);
            TypeDescriptor.MapProperty<ICommand>("NextCommand", vm => vm.NextCommand);
            TypeDescriptor.MapProperty<ICommand>("ConfirmCommand", vm => vm.ConfirmCommand);
        }

        #endregion
        
        #region c'tor

        /// <summary>
        /// Checks each injected service for null, except context and navigation root which go
        /// straight to the base. All commands are created here so the view can bind them before
        /// OnEnterContext runs.
        /// </summary>
        public SampleChangerAdjustmentViewModel(IContext context, INavigationRoot navigationRoot, ILocalization localization, IStatusBarService statusBarService,
            IDosingProcessFailureVisualizer dosingProcessFailureVisualizer, ISampleChangerAdjustmentApplicationFacade adjustmentApplicationFacade)
            : base(TypeDescriptor, context, navigationRoot)
        {
            _localization = localization.ThrowIfNull("localization");
            _statusBarService = statusBarService.ThrowIfNull("statusBarService");
            // A fresh configuration built from the defaults, owned by this screen, which the
            // dosing wizard fills in. Without vial detection: the saved position gives the safe
            // position (DosingLiftPositionHelper.CalculateSafePosition).
            var defaultsProvider = new DosingPositionConfigurationDefaultsProvider();
            _dosingPositionConfiguration = new DosingPositionConfiguration(defaultsProvider, false, false, defaultsProvider.DefaultIsSafePositionEnabled, defaultsProvider.DefaultDosingPosition, defaultsProvider.DefaultVialDetectPositionOffset);
            _dosingProcessFailureVisualizer = dosingProcessFailureVisualizer.ThrowIfNull("dosingProcessFailureVisualizer"); 
            _adjustmentApplicationFacade = adjustmentApplicationFacade.ThrowIfNull("adjustmentApplicationFacade");

            // The commands are built with only an action, so they carry no can-execute logic;
            // availability is exposed through the separate Is...Enabled and visibility flags
            // instead.
            SmallMoveClockwiseCommand = new RelayCommand(HandleSmallMoveClockwiseCommand);
            SmallMoveCounterclockwiseCommand = new RelayCommand(HandleSmallMoveCounterclockwiseCommand);
            BigMoveClockwiseCommand = new RelayCommand(HandleBigMoveClockwiseCommand);
            BigMoveCounterclockwiseCommand = new RelayCommand(HandleBigMoveCounterclockwiseCommand);
            CloseCommand = new RelayCommand(HandleCloseCommand);
            AdjustDosingHeadPositionPopupCommand = new RelayCommand(HandleAdjustDosingHeadPositionPopupCommand);
            NextCommand = new RelayCommand(HandleNextCommand);
            ConfirmCommand = new RelayCommand(HandleConfirmCommand);
        }

        #endregion

        #region Public methods / properties

        /// <summary>
        /// Must be called before OnEnterContext and again before every re-entry, because
        /// OnLeaveContext and Dispose both clear the stored workflow.
        /// </summary>
        internal void Prepare(ISampleChangerAdjustmentWorkflow workflow)
        {
            workflow.ThrowIfNull("workflow");
            _workflow = workflow;
        }

        public ICommand CloseCommand { get; private set; }
        public ICommand AdjustDosingHeadPositionPopupCommand { get; private set; }
        public ICommand SmallMoveClockwiseCommand { get; private set; }
        public ICommand SmallMoveCounterclockwiseCommand { get; private set; }
        public ICommand BigMoveClockwiseCommand { get; private set; }
        public ICommand BigMoveCounterclockwiseCommand { get; private set; }
        public ICommand NextCommand { get; private set; }
        public ICommand ConfirmCommand { get; private set; }

        /// <summary>
        /// The screen owns the assigned display model: replacing or clearing it disposes the
        /// previous one. A non-null value reads _workflow.TakeOutSide, so it can only be assigned
        /// while a workflow is held.
        /// </summary>
        public SampleChangerViewModel SampleChangerViewModel
        {
            get
            {
                return _sampleChangerViewModel;
            }
            private set
            {
                if (value != _sampleChangerViewModel)
                {
                    if (_sampleChangerViewModel != null)
                    {
                        _sampleChangerViewModel.Dispose();
                    }
                    _sampleChangerViewModel = value;
                    if (_sampleChangerViewModel != null)
                    {
                        _sampleChangerViewModel.SetVialOneColor(SampleChangerViewModel.GenericStatusRegularBrush);
                        _sampleChangerViewModel.SetTakeOutSide(_workflow.TakeOutSide);
                    }
                    OnPropertyChanged("SampleChangerViewModel");
                }
            }
        }

        /// <summary>
        /// Null when the instruction is None, otherwise the translated text built by
        /// UpdateInstructionText.
        /// </summary>
        public string InstructionText
        {
            get
            {
                return _instructionText;
            }
            private set
            {
                if (value == _instructionText)
                {
                    return;
                }
                _instructionText = value;
                OnPropertyChanged("InstructionText");
            }
        }

        /// <summary>
        /// Mirrors _workflow.CanAdjustPosition for the clockwise direction; it is refreshed on
        /// every step change.
        /// </summary>
        public bool IsAdjustPositionClockwiseEnabled
        {
            get
            {
                return _isAdjustPositionClockwiseEnabled;
            }
            private set
            {
                if (value == _isAdjustPositionClockwiseEnabled)
                {
                    return;
                }
                _isAdjustPositionClockwiseEnabled = value;
                OnPropertyChanged("IsAdjustPositionClockwiseEnabled");
            }
        }

        /// <summary>
        /// Mirrors _workflow.CanAdjustPosition for the counterclockwise direction; it is refreshed
        /// on every step change.
        /// </summary>
        public bool IsAdjustPositionCounterclockwiseEnabled
        {
            get
            {
                return _isAdjustPositionCounterclockwiseEnabled;
            }
            private set
            {
                if (value == _isAdjustPositionCounterclockwiseEnabled)
                {
                    return;
                }
                _isAdjustPositionCounterclockwiseEnabled = value;
                OnPropertyChanged("IsAdjustPositionCounterclockwiseEnabled");
            }
        }

        /// <summary>
        /// True for every step declared before AdjustPositionCanceled in the step enumeration.
        /// </summary>
        public bool AreAdjustPositionButtonsVisible
        {
            get
            {
                return _areAdjustPositionButtonsVisible;
            }
            private set
            {
                if (value == _areAdjustPositionButtonsVisible)
                {
                    return;
                }
                _areAdjustPositionButtonsVisible = value;
                OnPropertyChanged("AreAdjustPositionButtonsVisible");
            }
        }

        /// <summary>
        /// True only at WaitForServiceHeadDisconnected, the step where FinishAdjustment confirms
        /// the disconnection instead of finishing.
        /// </summary>
        public bool IsDisconnectServiceHeadStep
        {
            get
            {
                return _isDisconnectServiceHeadStep;
            }
            private set
            {
                if (value == _isDisconnectServiceHeadStep)
                {
                    return;
                }
                _isDisconnectServiceHeadStep = value;
                OnPropertyChanged("IsDisconnectServiceHeadStep");
            }
        }

        /// <summary>
        /// Taken directly from _workflow.IsNextStepAvailable.
        /// </summary>
        public bool IsNextButtonVisible
        {
            get
            {
                return _isNextButtonVisible;
            }
            private set
            {
                if (value == _isNextButtonVisible)
                {
                    return;
                }
                _isNextButtonVisible = value;
                OnPropertyChanged("IsNextButtonVisible");
            }
        }

        /// <summary>
        /// Disabled during any in-progress step and at HomePositionReached.
        /// </summary>
        public bool IsNextButtonEnabled
        {
            get
            {
                return _isNextButtonEnabled;
            }
            private set
            {
                if (value == _isNextButtonEnabled)
                {
                    return;
                }
                _isNextButtonEnabled = value;
                OnPropertyChanged("IsNextButtonEnabled");
            }
        }

        /// <summary>
        /// True from MovePositionOneToTakeOutPositionFinished up to, but not including,
        /// AdjustPositionCanceled.
        /// </summary>
        public bool IsFineAdjustmentAvailable
        {
            get
            {
                return _isFineAdjustmentAvailable;
            }
            private set
            {
                if (value == _isFineAdjustmentAvailable)
                {
                    return;
                }
                _isFineAdjustmentAvailable = value;
                OnPropertyChanged("IsFineAdjustmentAvailable");
            }
        }

        /// <summary>
        /// True for exactly five steps: the ones whose names end in InProgress, listed in
        /// UpdateButtonStates.
        /// </summary>
        public bool IsOperationInProgress
        {
            get
            {
                return _isOperationInProgress;
            }
            private set
            {
                if (value == _isOperationInProgress)
                {
                    return;
                }
                _isOperationInProgress = value;
                OnPropertyChanged("IsOperationInProgress");
            }
        }

        /// <summary>
        /// Order matters here. The GUI worker is resolved before the handlers are subscribed and
        /// before the display model is built, since both use it. The final HandleNextCommand starts
        /// the first action without a button press. For example, a workflow at AdjustmentStarted
        /// begins moving to the take-out position as soon as the screen appears.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            if (_workflow == null)
            {
                throw new InvalidOperationException("Call Prepare() first.");
            }

            _guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");

            _workflow.CurrentStepChanged += WorkflowOnCurrentStepChanged;
            _workflow.SampleChangerPositionChanged += WorkflowOnSampleChangerPositionChanged;

            // Created only after the null check above, because the setter reads
            // _workflow.TakeOutSide.
            SampleChangerViewModel = new SampleChangerViewModel(_guiWorker, _localization);

            _adjustmentApplicationFacade.OnFinishAdjustment += AdjustmentApplicationFacadeOnFinishAdjustment;
            _adjustmentApplicationFacade.AdjustmentFinished += AdjustmentApplicationFacadeOnAdjustmentFinished;

            // Reads the step once so the flags are computed from the same step the instruction
            // text was taken from.
            SampleChangerAdjustmentWorkflowStep step = _workflow.CurrentStep;
            UpdateInstructionText(_workflow.Instruction);
            UpdateButtonStates(step);
            UpdateCurrentSampleChangerPosition();

            ShowView(ViewKeys.SampleChangerAdjustmentControl, navigationTicket);

            HandleNextCommand();
        }

        /// <summary>
        /// Tears down in this order: close the wizard dialog if it is open, stop listening to the
        /// facade and the workflow, hide the view, and finally dispose the display model.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            CloseAdjustDosingHeadPositionPopup();

            UnregisterApplicationFacadeEvents();

            // After this, GUI tasks that are still queued see a null workflow and do nothing.
            ReleaseWorkflow();

            HideView(ViewKeys.SampleChangerAdjustmentControl, navigationTicket);

            // Assigning null disposes the current display model through the property setter.
            SampleChangerViewModel = null;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Leaves the dialog scope only when the dosing wizard is the active dialog, so any other
        /// dialog that is open stays in place.
        /// </summary>
        private void CloseAdjustDosingHeadPositionPopup()
        {
            string activeContextKey = NavigationRoot.GetActiveContextKey(ScopeKeys.Dialog);
            if (activeContextKey == ContextKeys.DosingWizard)
            {
                NavigationRoot.LeaveContext(ScopeKeys.Dialog);
            }
        }

        /// <summary>
        /// Always queued on the GUI worker rather than run inline. By the time the task runs the
        /// screen may have been left, which is why both fields are checked again inside it.
        /// </summary>
        private void WorkflowOnSampleChangerPositionChanged(object sender, EventArgs e)
        {
            _guiWorker.DoTask(() =>
            {
                if (_workflow != null && SampleChangerViewModel != null)
                {
                    UpdateCurrentSampleChangerPosition();
                }
            });
        }

        /// <summary>
        /// When called off the GUI thread, it re-invokes itself through the GUI worker and returns.
        /// On the GUI thread it shows a progress entry whose id is kept so that AdjustmentFinished
        /// can hide it.
        /// </summary>
        private void AdjustmentApplicationFacadeOnFinishAdjustment(object sender, EventArgs e)
        {
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => AdjustmentApplicationFacadeOnFinishAdjustment(sender, e));
                return;
            }

            _statusBarId = _statusBarService.ShowProgress(StatusBarMode.Progress, _localization.Translate("{SampleChangerAdjustFinishAdjustment}"));
        }

        /// <summary>
        /// Uses the same self-re-dispatch as above, then hides the finish progress and leaves this
        /// screen's scope.
        /// </summary>
        private void AdjustmentApplicationFacadeOnAdjustmentFinished(object sender, EventArgs e)
        {
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => AdjustmentApplicationFacadeOnAdjustmentFinished(sender, e));
                return;
            }

            HideStatusBar();
            NavigationRoot.LeaveContext(ScopeKey);
        }

        /// <summary>
        /// Unsubscribes both workflow events before dropping the reference; a second call does
        /// nothing because the field is already null.
        /// </summary>
        private void ReleaseWorkflow()
        {
            if (_workflow != null)
            {
                _workflow.CurrentStepChanged -= WorkflowOnCurrentStepChanged;
                _workflow.SampleChangerPositionChanged -= WorkflowOnSampleChangerPositionChanged;
                _workflow = null;
            }
        }

        /// <summary>
        /// Called from both OnLeaveContext and Dispose.
        /// </summary>
        private void UnregisterApplicationFacadeEvents()
        {
            _adjustmentApplicationFacade.OnFinishAdjustment -= AdjustmentApplicationFacadeOnFinishAdjustment;
            _adjustmentApplicationFacade.AdjustmentFinished -= AdjustmentApplicationFacadeOnAdjustmentFinished;
        }

        /// <summary>
        /// Re-dispatches to the GUI thread. The text is taken from _workflow.Instruction, while the
        /// flags use the step carried in the event data.
        /// </summary>
        private void WorkflowOnCurrentStepChanged(object sender, DataEventArgs<SampleChangerAdjustmentWorkflowStep> e)
        {
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => WorkflowOnCurrentStepChanged(sender, e));
                return;
            }

            if (_workflow != null)
            {
                UpdateInstructionText(_workflow.Instruction);
                UpdateButtonStates(e.Data);
            }
        }

        /// <summary>
        /// Builds the resource key from the enum name. For example, PlaceVialAtPositionOne gives
        /// {SampleChangerAdjustInstructionPlaceVialAtPositionOne}, because the doubled braces in
        /// the format string produce literal braces. A value with no case throws
        /// NotSupportedException, but only when it differs from the cached instruction.
        /// </summary>
        private void UpdateInstructionText(SampleChangerAdjustmentInstruction instruction)
        {
            if (instruction != _instruction)
            {
                _instruction = instruction;
                switch (instruction)
                {
                    case SampleChangerAdjustmentInstruction.None:
                        InstructionText = null;
                        break;
                    case SampleChangerAdjustmentInstruction.PlaceVialAtPositionOne:
                        InstructionText = _localization.Translate(String.Format(CultureInfo.InvariantCulture, "{{SampleChangerAdjustInstruction{0}}}", instruction), _localization.Translate(WorkactionNext));
                        break;
                    case SampleChangerAdjustmentInstruction.AdjustPositionAndConfirmWithNext:
                    case SampleChangerAdjustmentInstruction.AdjustPositionAndConfirmWithFinish:
                        InstructionText = _localization.Translate(String.Format(CultureInfo.InvariantCulture, "{{SampleChangerAdjustInstruction{0}}}", instruction));
                        break;
                    case SampleChangerAdjustmentInstruction.RemoveServiceHead:
                        InstructionText = _localization.Translate(String.Format(CultureInfo.InvariantCulture, "{{SampleChangerAdjustInstruction{0}}}", instruction), _localization.Translate(WorkactionFinish));
                        break;
                    default:
                        throw new NotSupportedException(String.Format(CultureInfo.InvariantCulture, "Value {0}.{1} is not yet supported", typeof(SampleChangerAdjustmentInstruction), instruction));
                }
            }
        }

        /// <summary>
        /// Recomputes every flag from the step and the workflow. Several checks compare steps with
        /// &lt; and &gt;=, so they depend on the declared order of
        /// SampleChangerAdjustmentWorkflowStep.
        /// </summary>
        private void UpdateButtonStates(SampleChangerAdjustmentWorkflowStep step)
        {
            IsAdjustPositionClockwiseEnabled = _workflow.CanAdjustPosition(MoveDirection.Clockwise);
            IsAdjustPositionCounterclockwiseEnabled = _workflow.CanAdjustPosition(MoveDirection.Counterclockwise);

            AreAdjustPositionButtonsVisible = step < SampleChangerAdjustmentWorkflowStep.AdjustPositionCanceled;

            IsOperationInProgress = step == SampleChangerAdjustmentWorkflowStep.StartAdjustmentInProgress ||
                                    step == SampleChangerAdjustmentWorkflowStep.MovePositionOneToHomePositionInProgress ||
                                    step == SampleChangerAdjustmentWorkflowStep.MovePositionOneToTakeOutPositionInProgress ||
                                    step == SampleChangerAdjustmentWorkflowStep.ManualAdjustmentInProgress ||
                                    step == SampleChangerAdjustmentWorkflowStep.FinishAdjustmentInProgress;

            IsNextButtonVisible = _workflow.IsNextStepAvailable;
            IsNextButtonEnabled = !IsOperationInProgress && step != SampleChangerAdjustmentWorkflowStep.HomePositionReached;

            IsFineAdjustmentAvailable = step >= SampleChangerAdjustmentWorkflowStep.MovePositionOneToTakeOutPositionFinished && step < SampleChangerAdjustmentWorkflowStep.AdjustPositionCanceled;
            IsDisconnectServiceHeadStep = step == SampleChangerAdjustmentWorkflowStep.WaitForServiceHeadDisconnected;
        }

        /// <summary>
        /// Shows a cancelable progress entry whose cancel action calls _workflow.CancelOperation,
        /// then starts the move. The completion callback is queued on the GUI worker, which hides
        /// the progress. A null abort reason means the move finished normally. A resistance error
        /// shows a warning, and any other reason throws on the GUI thread.
        /// </summary>
        private void MoveToTakeOutPosition()
        {
            // The cancel lambda reads _workflow when it is clicked, not when the entry is shown.
            _statusBarId = _statusBarService.ShowProgress(StatusBarMode.Progress, false, _localization.Translate("{SampleChangerAdjustMoveToTakeOutMessage}"), _localization.Translate("{GlobalMessageBoxWorkactionCancel}"), () => _workflow.CancelOperation());
            _workflow.MovePositionOneToTakeOutPosition(abortReason => _guiWorker.DoTask(() =>
            {
                _statusBarService.Hide(_statusBarId);
                switch (abortReason)
                {
                    case SampleChangerMoveAbortReason.TooStrongResistanceError:
                        _dosingProcessFailureVisualizer.ShowSampleChangerTooStrongResistanceWarningMessage();
                        break;
                    case null:
                        break;
                    default:
                        throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Unexpected {0}: {1}", typeof(SampleChangerMoveAbortReason), abortReason));
                }
            }));
        }

        /// <summary>
        /// Same progress-with-cancel pattern as MoveToTakeOutPosition. Here the result goes through
        /// the GUI worker's ProcessAsyncResult, with the method name as a label, and is handled in
        /// HandleMoveToAdjustmentPositionFinished.
        /// </summary>
        private void MoveToAdjustmentPositionAndShowAdjustDosingHeadPositionDialog()
        {
            _statusBarId = _statusBarService.ShowProgress(StatusBarMode.Progress, false, _localization.Translate("{SampleChangerAdjustMoveToAdjustmentPosition}"), _localization.Translate("{GlobalMessageBoxWorkactionCancel}"), () => _workflow.CancelOperation());
            _workflow.MoveToAdjustmentPosition(asyncResult => _guiWorker.ProcessAsyncResult("MoveToAdjustmentPositionAndShowAdjustDosingHeadPositionDialog", asyncResult, HandleMoveToAdjustmentPositionFinished));
        }

        /// <summary>
        /// Hides the progress in every case. On completion with no abort reason it opens the dosing
        /// wizard, and a resistance error shows a warning instead. A cancel does nothing.
        /// </summary>
        private void HandleMoveToAdjustmentPositionFinished(AsyncResult<SampleChangerMoveAbortReason?> asyncResult)
        {
            _statusBarService.Hide(_statusBarId);

            asyncResult.Handle(completed =>
            {
                switch (asyncResult.Result)
                {
                    case SampleChangerMoveAbortReason.TooStrongResistanceError:
                        _dosingProcessFailureVisualizer.ShowSampleChangerTooStrongResistanceWarningMessage();
                        break;
                    case null:
                        HandleAdjustDosingHeadPositionPopupCommand();
                        break;
                    default:
                        throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Unexpected {0}: {1}", typeof(SampleChangerMoveAbortReason), asyncResult.Result));
                }
            }, canceled => { },
            faulted =>
            {
                // Rethrows the stored failure so it can be filtered by type: SpectraException is
                // swallowed here, and any other exception type propagates out of the handler.
                try
                {
                    faulted.RethrowException();
                }
                catch (SpectraException)
                {
                }
            });
        }

        /// <summary>
        /// Moves the sample changer one step in the given direction and size behind a cancelable
        /// progress entry. The callback runs on the GUI worker, hides the progress and maps each
        /// lift or resistance abort reason to its own failure message; a null reason means the move
        /// succeeded.
        /// </summary>
        private void AdjustPosition(MoveDirection moveDirection, SampleChangerAdjustmentMoveSize moveSize)
        {
            _statusBarId = _statusBarService.ShowProgress(StatusBarMode.Progress, false, _localization.Translate("{SampleChangerAdjustAdjustingPosition}"), _localization.Translate("{GlobalMessageBoxWorkactionCancel}"), () => _workflow.CancelOperation());
            _workflow.AdjustPosition(moveDirection, moveSize, abortReason => _guiWorker.DoTask(() =>
            {
                _statusBarService.Hide(_statusBarId);
                switch (abortReason)
                {
                    case AdjustSampleChangerAbortReason.LiftOverload:
                        _dosingProcessFailureVisualizer.ShowDosingLiftOverloadCriticalMessage(null);
                        break;
                    case AdjustSampleChangerAbortReason.LiftBlocked:
                        _dosingProcessFailureVisualizer.ShowDosingLiftBlockedWarningMessage(null);
                        break;
                    case AdjustSampleChangerAbortReason.TooStrongResistanceError:
                        _dosingProcessFailureVisualizer.ShowSampleChangerTooStrongResistanceWarningMessage();
                        break;
                    case AdjustSampleChangerAbortReason.DosingLiftPositionNotReachable:
                        _dosingProcessFailureVisualizer.ShowPositionNotReachableCriticalMessage(null);
                        break;
                    case null:
                        break;
                    default:
                        throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Unexpected {0}: {1}", typeof(SampleChangerMoveAbortReason), abortReason));
                }
            }));
        }

        /// <summary>
        /// Each of the four move handlers fixes one combination of direction and size and passes it
        /// to AdjustPosition.
        /// </summary>
        private void HandleSmallMoveClockwiseCommand()
        {
            AdjustPosition(MoveDirection.Clockwise, SampleChangerAdjustmentMoveSize.Small);
        }

        private void HandleSmallMoveCounterclockwiseCommand()
        {
            AdjustPosition(MoveDirection.Counterclockwise, SampleChangerAdjustmentMoveSize.Small);
        }

        private void HandleBigMoveClockwiseCommand()
        {
            AdjustPosition(MoveDirection.Clockwise, SampleChangerAdjustmentMoveSize.Big);
        }

        private void HandleBigMoveCounterclockwiseCommand()
        {
            AdjustPosition(MoveDirection.Counterclockwise, SampleChangerAdjustmentMoveSize.Big);
        }

        /// <summary>
        /// Gets the wizard model registered for the dialog scope and primes it with this screen's
        /// configuration and a new lift configuration service from the facade. The save callback is
        /// registered before navigating, so the wizard is ready when it appears. The cast throws if
        /// the registered model has a different type.
        /// </summary>
        private void HandleAdjustDosingHeadPositionPopupCommand()
        {
            var contextViewModel = (PopupDosingPositionWizardViewModel)NavigationRoot.GetContextViewModel(ScopeKeys.Dialog, ContextKeys.DosingWizard);
            var dosingLiftConfigurationService = _adjustmentApplicationFacade.CreateDosingLiftConfigurationService();
            contextViewModel.PrepareWizard(_dosingPositionConfiguration, true, false, dosingLiftConfigurationService);
            contextViewModel.SaveDosingPositionCallback = SaveDosingPositionHandler;

            NavigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.DosingWizard);
        }

        /// <summary>
        /// Stores the chosen position, derives the low position from the configuration, and clamps
        /// it into the range 0 to dosingPosition before passing both to the workflow. For example,
        /// with dosingPosition 12, a computed -3 becomes 0 and a computed 15 becomes 12.
        /// </summary>
        private void SaveDosingPositionHandler(decimal dosingPosition)
        {
            _dosingPositionConfiguration.DosingPosition = dosingPosition;
            DosingLiftPositionHelper dosingLiftPositionHelper = new DosingLiftPositionHelper(_dosingPositionConfiguration);
            decimal lowPosition = dosingLiftPositionHelper.CalculateSafePosition();
            decimal safeLowPosition = Math.Min(Math.Max(0, lowPosition), dosingPosition);
            _workflow.DefineDosingLiftPositions(safeLowPosition, dosingPosition);
        }

        /// <summary>
        /// Chooses the action from the current step. At AdjustmentStarted it moves to the take-out
        /// position. At vial-placed confirmation or home position it moves to the adjustment
        /// position. At manual adjustment it finishes. Any other step does nothing.
        /// </summary>
        private void HandleNextCommand()
        {
            SampleChangerAdjustmentWorkflowStep step = _workflow.CurrentStep;
            if (step == SampleChangerAdjustmentWorkflowStep.AdjustmentStarted)
            {
                MoveToTakeOutPosition();
            }
            else if (step == SampleChangerAdjustmentWorkflowStep.WaitForVialPlacedConfirmation || step == SampleChangerAdjustmentWorkflowStep.HomePositionReached)
            {
                MoveToAdjustmentPositionAndShowAdjustDosingHeadPositionDialog();
            }
            else if (step == SampleChangerAdjustmentWorkflowStep.WaitForManualAdjustment)
            {
                FinishAdjustment();
            }
        }

        /// <summary>
        /// Confirm and Close both go through FinishAdjustment, so their effect also depends on the
        /// current step.
        /// </summary>
        private void HandleConfirmCommand()
        {
            FinishAdjustment();
        }

        private void HandleCloseCommand()
        {
            FinishAdjustment();
        }

        /// <summary>
        /// Returns at once after the workflow has been released. At the service-head step it
        /// confirms the disconnection; otherwise it asks the workflow to finish and ignores the
        /// callback, because progress and leaving the screen are driven by the facade events.
        /// </summary>
        private void FinishAdjustment()
        {
            if (_workflow == null)
            {
                return;
            }

            SampleChangerAdjustmentWorkflowStep step = _workflow.CurrentStep;
            if (step == SampleChangerAdjustmentWorkflowStep.WaitForServiceHeadDisconnected)
            {
                _workflow.ConfirmServiceHeadDisconnected();
            }
            else
            {
                _workflow.FinishAdjustment(isFinished => { });
            }
        }
        
        /// <summary>
        /// Hides only when an id has been stored, and clears it afterwards so a repeated call does
        /// not hide the same entry again.
        /// </summary>
        private void HideStatusBar()
        {
            if (_statusBarId != Guid.Empty)
            {
                _statusBarService.Hide(_statusBarId);
                _statusBarId = Guid.Empty;
            }
        }

        /// <summary>
        /// Requires both the workflow and the display model; callers from events check for null
        /// first.
        /// </summary>
        private void UpdateCurrentSampleChangerPosition()
        {
            int currentSampleChangerPosition = _workflow.GetCurrentSampleChangerPosition();
            SampleChangerViewModel.SetPosition(currentSampleChangerPosition);
        }

        /// <summary>
        /// Disposes the base first, then releases the workflow, disposes the display model by
        /// assigning null, and unsubscribes from the facade. Repeating these steps after
        /// OnLeaveContext already ran them has no further effect on the workflow or the display
        /// model.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                ReleaseWorkflow();
                SampleChangerViewModel = null;
                UnregisterApplicationFacadeEvents();
            }
        }

        #endregion
    }
}
