/*
 * A view model that drives an overlay of four workflow buttons (OK, Start, Pause, Resume) for
 * whichever sample changer workflow the application facade currently holds. Initialize stores the
 * GUI worker, reads the current workflow and subscribes to workflow-change notifications.
 * OnEnterContext then subscribes to that workflow's state events and computes which button is
 * shown. Every event handler first moves itself onto the GUI worker, then re-evaluates the button
 * state under ServiceLock. Button commands call the workflow under the same lock and route its
 * asynchronous results to the visualizers on the GUI worker. OnLeaveContext, Cleanup and Dispose
 * drop all subscriptions and clear the initialized flag, so Initialize must run again before the
 * instance is reused.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using ISampleChangerWorkflow = PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger.ISampleChangerWorkflow;
using WorkflowStartResult = PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger.WorkflowStartResult;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Exactly one of the four buttons is visible after any SetUiState call. Which one is visible,
    /// and whether it is enabled, comes from the workflow's state and preconditions. Only one
    /// workflow is followed at a time, and the automated dosing workflow takes precedence over the
    /// solution workflow.
    /// </summary>
    public class SampleChangerWorkflowActionButtonViewModel : NavigatableViewModel
    {
        #region static

        // ReSharper disable InconsistentNaming
        // ReSharper disable CSharpWarnings::CS1591
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public enum UiDisplayState
        {
            /// <summary>
            /// Each value names the single visible button and whether it is enabled. SetUiState
            /// turns a value into the eight flags, and the UiState getter turns the flags back into
            /// a value.
            /// </summary>
            OkEnabled, OkDisabled,
            StartEnabled, StartDisabled,
            PauseEnabled, PauseDisabled,
            ResumeEnabled, ResumeDisabled
        }

        // ReSharper restore InconsistentNaming
        // ReSharper restore CSharpWarnings::CS1591

        private static readonly log4net.ILog Logger =
            log4net.LogManager.GetLogger(typeof(SampleChangerWorkflowActionButtonViewModel));

        /// <summary>
        /// Shared by all instances and passed to the base constructor. The static constructor fills
        /// it with name-to-getter pairs for every exposed property.
        /// </summary>
        private static readonly ITypeDescriptor<SampleChangerWorkflowActionButtonViewModel> TypeDescriptor =
            GetTypeDescriptor<SampleChangerWorkflowActionButtonViewModel>();

        #endregion

        #region fields

        /// <summary>
        /// Volatile because event handlers read it before they move to the GUI worker, possibly on
        /// another thread. It is set once, in Dispose.
        /// </summary>
        private volatile bool _disposed;
        /// <summary>
        /// True only between Initialize and ReleaseResources. Event handlers return quietly when it
        /// is false, while commands and OnEnterContext throw.
        /// </summary>
        private volatile bool _initialized;
        /// <summary>
        /// Prevents a second subscription to the current workflow. It becomes false again only when
        /// UnregisterWorkflowEventHandler detaches a non-null workflow.
        /// </summary>
        private bool _listening;

        /// <summary>
        /// Remembers whether the overlay was last shown, so UpdateVisibility calls ShowView or
        /// HideView only on a transition. ReleaseResources resets it without hiding the view.
        /// </summary>
        private bool _isOverlayButtonVisible;
        /// <summary>
        /// The eight button flags start out all false, and UiState then reports OkDisabled. They
        /// are written only through the private setters, which SetUiState drives.
        /// </summary>
        private bool _isOkWorkflowButtonEnabled;
        private bool _isOkWorkflowButtonVisible;
        private bool _isStartWorkflowButtonEnabled;
        private bool _isStartWorkflowButtonVisible;
        private bool _isPauseWorkflowButtonVisible;
        private bool _isPauseWorkflowButtonEnabled;
        private bool _isResumeWorkflowButtonVisible;
        private bool _isResumeWorkflowButtonEnabled;

        private readonly IWeighingTaskApplicationFacade _applicationFacade;

        /// <summary>
        /// Assigned in Initialize and set to null in Dispose. Asynchronous result callbacks copy it
        /// into a local and stop when it is null.
        /// </summary>
        private IWorker _guiWorker;
        /// <summary>
        /// This field and the next are both cast from the same current workflow with as, so either
        /// one or both may be null. When both are set, every branch in this class checks the
        /// automated dosing workflow first.
        /// </summary>
        private ISolutionWorkflow _solutionWorkflow;
        private IAutomatedDosingWorkflow _automatedDosingWorkflow;

        /// <summary>
        /// Receives the validation errors returned by the OK, Start and Resume results. An empty
        /// list shows nothing.
        /// </summary>
        private readonly IDosingValidationErrorVisualizer _workflowActionResultVisualizer;
        private readonly ISampleChangerWorkflowErrorVisualizer _sampleChangerWorkflowErrorVisualizer;
        /// <summary>
        /// Only IsAddResultAllowed is read, and it gates the Start command.
        /// </summary>
        private readonly ICommandExecutionStrategy _commandExecutionStrategy;

        #endregion

        #region construction

        /// <summary>
        /// Runs once per type and registers a getter for each button flag and each command under
        /// its property name.
        /// </summary>
        static SampleChangerWorkflowActionButtonViewModel()
        {
            TypeDescriptor.MapProperty("IsOkWorkflowButtonEnabled", vm => vm.IsOkWorkflowButtonEnabled);
            TypeDescriptor.MapProperty("IsOkWorkflowButtonVisible", vm => vm.IsOkWorkflowButtonVisible);

            TypeDescriptor.MapProperty("IsStartWorkflowButtonEnabled", vm => vm.IsStartWorkflowButtonEnabled);
            TypeDescriptor.MapProperty("IsStartWorkflowButtonVisible", vm => vm.IsStartWorkflowButtonVisible);

            TypeDescriptor.MapProperty("IsPauseWorkflowButtonEnabled", vm => vm.IsPauseWorkflowButtonEnabled);
            TypeDescriptor.MapProperty("IsPauseWorkflowButtonVisible", vm => vm.IsPauseWorkflowButtonVisible);

            TypeDescriptor.MapProperty("IsResumeWorkflowButtonEnabled", vm => vm.IsResumeWorkflowButtonEnabled);
            TypeDescriptor.MapProperty("IsResumeWorkflowButtonVisible", vm => vm.IsResumeWorkflowButtonVisible);

            TypeDescriptor.MapProperty("OkWorkflowCommand", vm => vm.OkWorkflowCommand);
            TypeDescriptor.MapProperty("StartWorkflowCommand", vm => vm.StartWorkflowCommand);
            TypeDescriptor.MapProperty("PauseWorkflowCommand", vm => vm.PauseWorkflowCommand);
            TypeDescriptor.MapProperty("ResumeWorkflowCommand", vm => vm.ResumeWorkflowCommand);
        }

        /// <summary>
        /// Only stores dependencies and builds the commands. No workflow is read and no event is
        /// subscribed until Initialize runs.
        /// </summary>
        public SampleChangerWorkflowActionButtonViewModel(IContext context, INavigationRoot navigationRoot,
            IWeighingTaskApplicationFacade applicationFacade, IDosingValidationErrorVisualizer
                dosingValidationErrorVisualizer, ISampleChangerWorkflowErrorVisualizer
                sampleChangerWorkflowErrorVisualizer, ICommandExecutionStrategy commandExecutionStrategy)
            : base(TypeDescriptor, context, navigationRoot)
        {
            Logger.DebugElapsedMilliseconds("SampleChangerWorkflowActionButtonViewModel - Start");

            // The commands are built with an action only; whether each button can be used is
            // exposed separately through the Is…Enabled properties.
            OkWorkflowCommand = new RelayCommand(HandleOkWorkflowCommand);
            StartWorkflowCommand = new RelayCommand(HandleStartWorkflowCommand);
            PauseWorkflowCommand = new RelayCommand(HandlePauseWorkflowCommand);
            ResumeWorkflowCommand = new RelayCommand(HandleResumeWorkflowCommand);

            _applicationFacade = ParameterHelper.ThrowIfNull(applicationFacade, "applicationFacade");
            _workflowActionResultVisualizer =
                ParameterHelper.ThrowIfNull(dosingValidationErrorVisualizer, "dosingValidationErrorVisualizer");
            _sampleChangerWorkflowErrorVisualizer =
                ParameterHelper.ThrowIfNull(sampleChangerWorkflowErrorVisualizer, "sampleChangerWorkflowErrorVisualizer");
            _commandExecutionStrategy =
                ParameterHelper.ThrowIfNull(commandExecutionStrategy, "commandExecutionStrategy");

            Logger.DebugElapsedMilliseconds("SampleChangerWorkflowActionButtonViewModel - End");
        }

        #endregion

        #region singleton

        /// <summary>
        /// Must be called exactly once before OnEnterContext or any command, and again after every
        /// ReleaseResources. It throws if the instance is disposed or already initialized. It does
        /// not subscribe to workflow state events; OnEnterContext or a workflow change does that.
        /// </summary>
        public void Initialize(IWorker guiWorker)
        {
            CheckNotDisposed().CheckNotInitialized();

            _guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");

            // The facade's current workflow is read only while ServiceLock is held, here and in
            // the change handler.
            using (new LockScope(ServiceLock.Instance))
            {
                _automatedDosingWorkflow = _applicationFacade.CurrentSampleChangerWorkflow
                    as IAutomatedDosingWorkflow;
                _solutionWorkflow = _applicationFacade.CurrentSampleChangerWorkflow
                    as ISolutionWorkflow;
            }
            // The handler ignores events until _initialized is set on the next line.
            _applicationFacade.CurrentSampleChangerWorkflowChanged += OnCurrentSampleChangerWorkflowChanged;
            _initialized = true;

            // Default state until OnEnterContext evaluates the real workflow state.
            SetUiState(UiDisplayState.OkDisabled);
        }

        /// <summary>
        /// After this call, OnEnterContext and the commands throw until Initialize is called again.
        /// </summary>
        public void Cleanup()
        {
            ReleaseResources();
        }

        #endregion

        #region navigation / initialization

        /// <summary>
        /// Requires Initialize. With no current workflow, UpdateUiState leaves the buttons as they
        /// are and UpdateVisibility hides the overlay if it was shown.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            CheckNotDisposed().CheckInitialized();

            RegisterWorkflowEventHandler();

            UpdateUiState();
            UpdateVisibility();
        }

        /// <summary>
        /// Attaches to at most one workflow. The automated dosing workflow wins when both fields
        /// are set. Both workflow kinds share OnPreconditionStateChanged, but each has its own
        /// state handler. _listening stops a duplicate subscription when this runs from both
        /// OnEnterContext and the change handler.
        /// </summary>
        private void RegisterWorkflowEventHandler()
        {
            if (_automatedDosingWorkflow != null && !_listening)
            {
                _automatedDosingWorkflow.WorkflowStateChanged += OnAutomatedDosingStateChanged;
                _automatedDosingWorkflow.PreconditionStateChanged += OnPreconditionStateChanged;
                _listening = true;
            }
            else if (_solutionWorkflow != null && !_listening)
            {
                _solutionWorkflow.WorkflowStateChanged += OnSolutionStateChanged;
                _solutionWorkflow.PreconditionStateChanged += OnPreconditionStateChanged;
                _listening = true;
            }
        }

        /// <summary>
        /// Puts the buttons back to OkDisabled, hides the view and releases every subscription.
        /// Unlike UpdateVisibility, it hides the view regardless of the terminal setting.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            CheckNotDisposed().CheckInitialized();

            SetUiState(UiDisplayState.OkDisabled);

            HideView(Gui.Navigation.ViewKeys.SampleChangerWorkflowActionButton);

            ReleaseResources();
            // Asserts that ReleaseResources cleared _initialized; from here on, Initialize must be
            // called again.
            CheckNotInitialized();
        }

        /// <summary>
        /// The _disposed guard makes a second call only forward to the base class. _guiWorker is
        /// nulled before _disposed is set, so late result callbacks stop at their null check.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                ReleaseResources();

                _guiWorker = null;

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Clears _initialized first, so handlers that fire during or after the release return
        /// early. Clearing _isOverlayButtonVisible without hiding means the next UpdateVisibility
        /// with a workflow present calls ShowView again.
        /// </summary>
        private void ReleaseResources()
        {
            _initialized = false;
            _isOverlayButtonVisible = false;

            UnregisterWorkflowEventHandler();

            _applicationFacade.CurrentSampleChangerWorkflowChanged -= OnCurrentSampleChangerWorkflowChanged;
        }

        /// <summary>
        /// Detaches and nulls both workflow fields without checking _listening. Afterwards no
        /// workflow is held, and _listening is false whenever a workflow was held.
        /// </summary>
        private void UnregisterWorkflowEventHandler()
        {
            if (_automatedDosingWorkflow != null)
            {
                _automatedDosingWorkflow.WorkflowStateChanged -= OnAutomatedDosingStateChanged;
                _automatedDosingWorkflow.PreconditionStateChanged -= OnPreconditionStateChanged;
                _automatedDosingWorkflow = null;
                _listening = false;
            }
            if (_solutionWorkflow != null)
            {
                _solutionWorkflow.WorkflowStateChanged -= OnSolutionStateChanged;
                _solutionWorkflow.PreconditionStateChanged -= OnPreconditionStateChanged;
                _solutionWorkflow = null;
                _listening = false;
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Rebuilds the state from the flags in the priority order OK, Start, Pause, Resume.
        /// Because SetUiState leaves exactly one button visible, SetUiState(x) followed by reading
        /// this property returns x. When no button is visible, for example right after
        /// construction, it reports OkDisabled.
        /// </summary>
        public UiDisplayState UiState
        {
            get
            {
                if (_isOkWorkflowButtonVisible)
                {
                    if (!_isOkWorkflowButtonEnabled)
                        return UiDisplayState.OkDisabled;
                    return UiDisplayState.OkEnabled;
                }
                if (_isStartWorkflowButtonVisible)
                {
                    if (!_isStartWorkflowButtonEnabled)
                        return UiDisplayState.StartDisabled;
                    return UiDisplayState.StartEnabled;
                }
                if (_isPauseWorkflowButtonVisible)
                {
                    if (!_isPauseWorkflowButtonEnabled)
                        return UiDisplayState.PauseDisabled;
                    return UiDisplayState.PauseEnabled;
                }
                if (_isResumeWorkflowButtonVisible)
                {
                    if (!_isResumeWorkflowButtonEnabled)
                        return UiDisplayState.ResumeDisabled;
                    return UiDisplayState.ResumeEnabled;
                }

                return UiDisplayState.OkDisabled;
            }
        }

        public bool IsOkWorkflowButtonEnabled
        {
            get { return _isOkWorkflowButtonEnabled; }
            // Each setter raises PropertyChanged only when the value really changes. SetUiState
            // can therefore assign all eight flags while notifying only for the ones that moved.
            private set
            {
                if (_isOkWorkflowButtonEnabled == value) return;
                _isOkWorkflowButtonEnabled = value;
                OnPropertyChanged("IsOkWorkflowButtonEnabled");
            }
        }

        public bool IsOkWorkflowButtonVisible
        {
            get { return _isOkWorkflowButtonVisible; }
            private set
            {
                if (_isOkWorkflowButtonVisible == value) return;
                _isOkWorkflowButtonVisible = value;
                OnPropertyChanged("IsOkWorkflowButtonVisible");
            }
        }

        public bool IsStartWorkflowButtonEnabled
        {
            get { return _isStartWorkflowButtonEnabled; }
            private set
            {
                if (_isStartWorkflowButtonEnabled == value) return;
                _isStartWorkflowButtonEnabled = value;
                OnPropertyChanged("IsStartWorkflowButtonEnabled");
            }
        }

        public bool IsStartWorkflowButtonVisible
        {
            get { return _isStartWorkflowButtonVisible; }
            private set
            {
                if (_isStartWorkflowButtonVisible == value) return;
                _isStartWorkflowButtonVisible = value;
                OnPropertyChanged("IsStartWorkflowButtonVisible");
            }
        }

        public bool IsPauseWorkflowButtonEnabled
        {
            get { return _isPauseWorkflowButtonEnabled; }
            private set
            {
                if (_isPauseWorkflowButtonEnabled == value) return;
                _isPauseWorkflowButtonEnabled = value;
                OnPropertyChanged("IsPauseWorkflowButtonEnabled");
            }
        }

        public bool IsPauseWorkflowButtonVisible
        {
            get { return _isPauseWorkflowButtonVisible; }
            private set
            {
                if (_isPauseWorkflowButtonVisible == value) return;
                _isPauseWorkflowButtonVisible = value;
                OnPropertyChanged("IsPauseWorkflowButtonVisible");
            }
        }

        public bool IsResumeWorkflowButtonVisible
        {
            get { return _isResumeWorkflowButtonVisible; }
            private set
            {
                if (_isResumeWorkflowButtonVisible == value) return;
                _isResumeWorkflowButtonVisible = value;
                OnPropertyChanged("IsResumeWorkflowButtonVisible");
            }
        }

        public bool IsResumeWorkflowButtonEnabled
        {
            get { return _isResumeWorkflowButtonEnabled; }
            private set
            {
                if (_isResumeWorkflowButtonEnabled == value) return;
                _isResumeWorkflowButtonEnabled = value;
                OnPropertyChanged("IsResumeWorkflowButtonEnabled");
            }
        }

        /// <summary>
        /// The four commands are assigned once in the constructor and never replaced.
        /// </summary>
        public ICommand OkWorkflowCommand { get; private set; }

        public ICommand StartWorkflowCommand { get; private set; }

        public ICommand PauseWorkflowCommand { get; private set; }

        public ICommand ResumeWorkflowCommand { get; private set; }

        #endregion

        #region event handler

        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers", Justification = "Reviewed.")]
        private void OnCurrentSampleChangerWorkflowChanged(object sender, EventArgs e)
        {
            if (_disposed || !_initialized) return;

            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnCurrentSampleChangerWorkflowChanged(sender, e));
                return;
            }
            // The old workflow is detached first, so it stops notifying this instance and
            // _listening drops to false, which lets RegisterWorkflowEventHandler attach to the new
            // one.
            UnregisterWorkflowEventHandler();

            ISampleChangerWorkflow currentSampleChangerWorkflow;
            using (new LockScope(ServiceLock.Instance))
            {
                currentSampleChangerWorkflow = ((IWeighingTaskService)sender).CurrentSampleChangerWorkflow;
            }

            _automatedDosingWorkflow = currentSampleChangerWorkflow as IAutomatedDosingWorkflow;
            _solutionWorkflow = currentSampleChangerWorkflow as ISolutionWorkflow;

            RegisterWorkflowEventHandler();
            // Here visibility is updated before the button state, which is the reverse of
            // OnEnterContext.
            UpdateVisibility();
            UpdateUiState();
        }

        /// <summary>
        /// Disables OK at once; later workflow events re-enable it. For automated dosing, it throws
        /// NotSupportedException after disabling, because that workflow's state evaluation never
        /// produces OkEnabled either. With no workflow, the only effect is the disabled button.
        /// </summary>
        private void HandleOkWorkflowCommand()
        {
            CheckNotDisposed().CheckInitialized();

            SetUiState(UiDisplayState.OkDisabled);

            if (_automatedDosingWorkflow != null)
            {
                throw new NotSupportedException("AutomatedDosingWorkflow does not support the OK command.");
            }

            if (_solutionWorkflow != null)
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    // The completed branch shows the validation errors carried by the result. The
                    // failed branch logs the failure under the name ValidateTargetData.
                    _solutionWorkflow.ValidateTargetData(result =>
                        result.HandleWithNotCompleted(completedResult => HandleValidationErrors(completedResult.Result),
                            failedResult => HandleWorkflowCommandFailed(failedResult, "ValidateTargetData")));
                }
            }
        }

        /// <summary>
        /// Returns without changing any button when the execution strategy does not allow adding
        /// results. Otherwise, Start is disabled before the call and stays disabled until a
        /// workflow event re-evaluates the state.
        /// </summary>
        private void HandleStartWorkflowCommand()
        {
            CheckNotDisposed().CheckInitialized();

            if (!_commandExecutionStrategy.IsAddResultAllowed) return;

            SetUiState(UiDisplayState.StartDisabled);

            using (new LockScope(ServiceLock.Instance))
            {
                if (_automatedDosingWorkflow != null)
                {
                    // The completed result carries a WorkflowStartResult, which is checked for
                    // sample changer readiness and validation errors.
                    _automatedDosingWorkflow.Start(result =>
                        result.HandleWithNotCompleted(completedResult => HandleWorkflowStartResult(completedResult.Result),
                            failedResult => HandleWorkflowCommandFailed(failedResult, "Start")));
                }
                else if (_solutionWorkflow != null)
                {
                    _solutionWorkflow.Start(result =>
                        result.HandleWithNotCompleted(completedResult => HandleWorkflowStartResult(completedResult.Result),
                            failedResult => HandleWorkflowCommandFailed(failedResult, "Start")));
                }
            }
        }

        /// <summary>
        /// Rethrows the stored exception only to catch it by type. A SpectraException is logged as
        /// a warning with the command name, and any other exception type leaves this method.
        /// </summary>
        private static void HandleWorkflowCommandFailed(AsyncResult failedResult, string commandName)
        {
            try
            {
                failedResult.RethrowException();
            }
            catch (SpectraException e)
            {
                Logger.Warn(
                    StringHelper.Format("Workflow command '{0}' has failed.", commandName), e);
            }
        }

        /// <summary>
        /// May be invoked from a non-GUI thread. The local copy protects against Dispose nulling
        /// _guiWorker between the check and the use, and IsDisposed is checked again once on the
        /// GUI worker.
        /// </summary>
        private void HandleWorkflowStartResult(WorkflowStartResult workflowStartResult)
        {
            var guiWorker = _guiWorker;
            if (guiWorker == null) return;
            if (!guiWorker.CheckAccess())
            {
                guiWorker.DoTask(() => HandleWorkflowStartResult(workflowStartResult));
                return;
            }
            if (IsDisposed) return;

            // Readiness is handled before validation errors. An unsupported status throws here, so
            // the validation errors of that result are not shown.
            HandleSampleChangerReadiness(workflowStartResult.SampleChangerStatus);
            HandleValidationErrors(workflowStartResult.DosingWorkflowValidationErrors);
        }

        /// <summary>
        /// Busy shows the initialize warning, Off shows the not-ready message, and Ready shows
        /// nothing. Any other status throws NotSupportedException, with a message that names the
        /// enum and the value.
        /// </summary>
        private void HandleSampleChangerReadiness(Devices.SampleChanger.SampleChangerStatus sampleChangerStatus)
        {
            switch (sampleChangerStatus)
            {
                case Devices.SampleChanger.SampleChangerStatus.Busy:
                    _sampleChangerWorkflowErrorVisualizer.ShowSampleChangerInitializeWarningMessage(null);
                    return;

                case Devices.SampleChanger.SampleChangerStatus.Off:
                    _sampleChangerWorkflowErrorVisualizer.ShowSampleChangerNotReadyMessage(null);
                    return;

                case Devices.SampleChanger.SampleChangerStatus.Ready:
                    // Do nothing due to SC is ready
                    return;

                default:
                    throw new NotSupportedException(
                        "Value {0}.{1} is not yet supported.".FormatInvariant(
                            nameof(Devices.SampleChanger.SampleChangerStatus), sampleChangerStatus));
            }
        }

        /// <summary>
        /// Changes no button itself. The Pausing state later shows Pause disabled, and Paused
        /// switches the button to Resume. Pause takes no result callback.
        /// </summary>
        private void HandlePauseWorkflowCommand()
        {
            CheckNotDisposed().CheckInitialized();

            using (new LockScope(ServiceLock.Instance))
            {
                if (_automatedDosingWorkflow != null)
                    _automatedDosingWorkflow.Pause();
                else if (_solutionWorkflow != null)
                    _solutionWorkflow.Pause();
            }
        }

        /// <summary>
        /// Unlike Start, Resume does not disable its button first. The completed result carries
        /// validation errors, and failures are logged under the name Resume.
        /// </summary>
        private void HandleResumeWorkflowCommand()
        {
            CheckNotDisposed().CheckInitialized();

            using (new LockScope(ServiceLock.Instance))
            {
                if (_automatedDosingWorkflow != null)
                {
                    _automatedDosingWorkflow.Resume(result =>
                        result.HandleWithNotCompleted(completedResult => HandleValidationErrors(completedResult.Result),
                            failedResult => HandleWorkflowCommandFailed(failedResult, "Resume")));
                }
                else if (_solutionWorkflow != null)
                {
                    _solutionWorkflow.Resume(result =>
                        result.HandleWithNotCompleted(completedResult => HandleValidationErrors(completedResult.Result),
                            failedResult => HandleWorkflowCommandFailed(failedResult, "Resume")));
                }
            }
        }

        /// <summary>
        /// Returns early when _guiWorker is null, posts itself to the GUI worker when called from
        /// elsewhere, and stops if disposed. The sequence is read once into a list, so it is
        /// enumerated a single time and the same list reaches the visualizer.
        /// </summary>
        private void HandleValidationErrors(IEnumerable<DosingWorkflowValidationError> validationErrors)
        {
            var guiWorker = _guiWorker;
            if (guiWorker == null) return;
            if (!guiWorker.CheckAccess())
            {
                guiWorker.DoTask(() => HandleValidationErrors(validationErrors));
                return;
            }
            if (IsDisposed) return;
            var validationErrorList = System.Linq.Enumerable.ToList(validationErrors);
            if (System.Linq.Enumerable.Any(validationErrorList))
            {
                _workflowActionResultVisualizer.ShowValidationErrors(validationErrorList, null, null);
            }
        }

        /// <summary>
        /// The event arguments are not used; the whole button state is evaluated again from the
        /// workflow.
        /// </summary>
        private void OnPreconditionStateChanged(object sender,
            StateChangedEventArgs<DosingWorkflowPreconditionState> stateChangedEventArgs)
        {
            if (_disposed || !_initialized) return;

            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnPreconditionStateChanged(sender, stateChangedEventArgs));
                return;
            }
            UpdateUiState();
        }

        /// <summary>
        /// Same steps as the precondition handler. Only automated dosing workflows raise this
        /// through the subscription in RegisterWorkflowEventHandler.
        /// </summary>
        private void OnAutomatedDosingStateChanged(object sender, EventArgs e)
        {
            if (_disposed || !_initialized) return;

            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnAutomatedDosingStateChanged(sender, e));
                return;
            }

            UpdateUiState();
        }

        /// <summary>
        /// Same steps for the solution workflow's state changes.
        /// </summary>
        private void OnSolutionStateChanged(object sender, EventArgs e)
        {
            if (_disposed || !_initialized) return;

            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnSolutionStateChanged(sender, e));
                return;
            }

            UpdateUiState();
        }

        #endregion

        #region ui state

        /// <summary>
        /// Called from UpdateUiState while ServiceLock is held. Preparing with CurrentSample 0
        /// offers Start, and any later sample offers Resume. For example, Preparing with sample 0,
        /// the head connected and processing possible gives StartEnabled. Preparing with sample 3
        /// and the head disconnected gives ResumeDisabled.
        /// </summary>
        private UiDisplayState EvalUiStateForAutomatedDosing()
        {
            // The null check must come first, because AreDosingPreconditionsFulfilled reads
            // PreconditionState without checking it.
            if (_automatedDosingWorkflow.WorkflowState == null ||
                _automatedDosingWorkflow.PreconditionState == null)
            {
                return UiDisplayState.OkDisabled;
            }
            var isDosingPossible = AreDosingPreconditionsFulfilled(
                _automatedDosingWorkflow, _automatedDosingWorkflow);

            switch (_automatedDosingWorkflow.WorkflowState.WorkflowState)
            {
                case AutomatedDosingWorkflowState.Preparing:
                    if (_automatedDosingWorkflow.WorkflowState.CurrentSample == 0)
                    {
                        return isDosingPossible ? UiDisplayState.StartEnabled : UiDisplayState.StartDisabled;
                    }
                    // ReSharper disable once ConvertIfStatementToReturnStatement - better readability
                    if (isDosingPossible)
                        return UiDisplayState.ResumeEnabled;
                    // Dosing conditions are not fulfilled, but there was already someone weight -> Show Resume disabled
                    return UiDisplayState.ResumeDisabled;

                // Every active state offers an enabled Pause.
                case AutomatedDosingWorkflowState.Start:
                case AutomatedDosingWorkflowState.Running:
                case AutomatedDosingWorkflowState.MovingSampleChanger:
                case AutomatedDosingWorkflowState.DosingSubstance:
                    return UiDisplayState.PauseEnabled;

                // While pausing, Pause stays visible but disabled until the workflow reaches
                // Paused.
                case AutomatedDosingWorkflowState.Pausing:
                    return UiDisplayState.PauseDisabled;

                case AutomatedDosingWorkflowState.Paused:
                    return isDosingPossible ? UiDisplayState.ResumeEnabled : UiDisplayState.ResumeDisabled;

                // Any state not listed falls back to a disabled OK button.
                default:
                    return UiDisplayState.OkDisabled;
            }
        }

        /// <summary>
        /// Called under ServiceLock from UpdateUiState. Only this workflow can produce an enabled
        /// OK, through EnteringTargetData and IsMeasuringAllowed, whatever the dosing head's
        /// status. For example, Preparing with the second component and sample 0 offers Resume
        /// rather than Start.
        /// </summary>
        private UiDisplayState EvalUiStateForSolution()
        {
            if (_solutionWorkflow.WorkflowState == null || _solutionWorkflow.PreconditionState == null)
                return UiDisplayState.OkDisabled;

            var isDosingPossible = AreDosingPreconditionsFulfilled(
                _solutionWorkflow, _solutionWorkflow);

            switch (_solutionWorkflow.WorkflowState.WorkflowState)
            {
                case SolutionWorkflowState.EnteringTargetData:
                    return _solutionWorkflow.PreconditionState.IsMeasuringAllowed
                        ? UiDisplayState.OkEnabled
                        : UiDisplayState.OkDisabled;

                case SolutionWorkflowState.Preparing:
                    // Start is offered only at the very beginning: first component and sample 0.
                    // Any later position means work already happened, so Resume is offered
                    // instead.
                    if (_solutionWorkflow.WorkflowState.Component == Component.FirstComponent &&
                        _solutionWorkflow.WorkflowState.CurrentSample == 0)
                    {
                        return isDosingPossible ? UiDisplayState.StartEnabled : UiDisplayState.StartDisabled;
                    }
                    // ReSharper disable once ConvertIfStatementToReturnStatement - better readability
                    if (isDosingPossible)
                        return UiDisplayState.ResumeEnabled;
                    // Dosing conditions are not fulfilled, but there was already someone weight -> Show Resume disabled
                    return UiDisplayState.ResumeDisabled;

                case SolutionWorkflowState.Main:
                case SolutionWorkflowState.Flush:
                case SolutionWorkflowState.MovingSampleChanger:
                case SolutionWorkflowState.DosingSubstance:
                    return UiDisplayState.PauseEnabled;

                // AutoAdd keeps Pause visible but disabled, the same as Pausing.
                case SolutionWorkflowState.AutoAdd:
                case SolutionWorkflowState.Pausing:
                    return UiDisplayState.PauseDisabled;

                case SolutionWorkflowState.Paused:
                    return isDosingPossible ? UiDisplayState.ResumeEnabled : UiDisplayState.ResumeDisabled;

                default:
                    return UiDisplayState.OkDisabled;
            }
        }

        /// <summary>
        /// Both callers pass the same workflow object for both parameters. The result is true only
        /// when the dosing head is connected and the precondition state reports that processing is
        /// possible.
        /// </summary>
        private static bool AreDosingPreconditionsFulfilled(IDosingWorkflowPreconditionStateProvider sampleChangerWorkflow,
            IDosingHeadInformationProvider dosingHeadInformationProvider)
        {
            var uiState = dosingHeadInformationProvider.ConnectionStatus.IsDosingHeadConnected &&
                     sampleChangerWorkflow.PreconditionState.IsProcessingPossible;

            return uiState;
        }

        /// <summary>
        /// Writes all eight flags in the order OK, Start, Pause, Resume, so listeners can briefly
        /// see no button visible. For example, going from OkEnabled to StartEnabled hides OK before
        /// Start becomes visible. A value outside the enum matches no case and changes nothing.
        /// </summary>
        private void SetUiState(UiDisplayState state)
        {
            switch (state)
            {
                case UiDisplayState.OkEnabled:
                    IsOkWorkflowButtonVisible = true;
                    IsOkWorkflowButtonEnabled = true;
                    IsStartWorkflowButtonVisible = false;
                    IsStartWorkflowButtonEnabled = false;
                    IsPauseWorkflowButtonVisible = false;
                    IsPauseWorkflowButtonEnabled = false;
                    IsResumeWorkflowButtonVisible = false;
                    IsResumeWorkflowButtonEnabled = false;
                    break;

                case UiDisplayState.OkDisabled:
                    IsOkWorkflowButtonVisible = true;
                    IsOkWorkflowButtonEnabled = false;
                    IsStartWorkflowButtonVisible = false;
                    IsStartWorkflowButtonEnabled = false;
                    IsPauseWorkflowButtonVisible = false;
                    IsPauseWorkflowButtonEnabled = false;
                    IsResumeWorkflowButtonVisible = false;
                    IsResumeWorkflowButtonEnabled = false;
                    break;

                case UiDisplayState.StartEnabled:
                    IsOkWorkflowButtonVisible = false;
                    IsOkWorkflowButtonEnabled = false;
                    IsStartWorkflowButtonVisible = true;
                    IsStartWorkflowButtonEnabled = true;
                    IsPauseWorkflowButtonVisible = false;
                    IsPauseWorkflowButtonEnabled = false;
                    IsResumeWorkflowButtonVisible = false;
                    IsResumeWorkflowButtonEnabled = false;
                    break;

                case UiDisplayState.StartDisabled:
                    IsOkWorkflowButtonVisible = false;
                    IsOkWorkflowButtonEnabled = false;
                    IsStartWorkflowButtonVisible = true;
                    IsStartWorkflowButtonEnabled = false;
                    IsPauseWorkflowButtonVisible = false;
                    IsPauseWorkflowButtonEnabled = false;
                    IsResumeWorkflowButtonVisible = false;
                    IsResumeWorkflowButtonEnabled = false;
                    break;

                case UiDisplayState.PauseEnabled:
                    IsOkWorkflowButtonVisible = false;
                    IsOkWorkflowButtonEnabled = false;
                    IsStartWorkflowButtonVisible = false;
                    IsStartWorkflowButtonEnabled = false;
                    IsPauseWorkflowButtonVisible = true;
                    IsPauseWorkflowButtonEnabled = true;
                    IsResumeWorkflowButtonVisible = false;
                    IsResumeWorkflowButtonEnabled = false;
                    break;

                case UiDisplayState.PauseDisabled:
                    IsOkWorkflowButtonVisible = false;
                    IsOkWorkflowButtonEnabled = false;
                    IsStartWorkflowButtonVisible = false;
                    IsStartWorkflowButtonEnabled = false;
                    IsPauseWorkflowButtonVisible = true;
                    IsPauseWorkflowButtonEnabled = false;
                    IsResumeWorkflowButtonVisible = false;
                    IsResumeWorkflowButtonEnabled = false;
                    break;

                case UiDisplayState.ResumeEnabled:
                    IsOkWorkflowButtonVisible = false;
                    IsOkWorkflowButtonEnabled = false;
                    IsStartWorkflowButtonVisible = false;
                    IsStartWorkflowButtonEnabled = false;
                    IsPauseWorkflowButtonVisible = false;
                    IsPauseWorkflowButtonEnabled = false;
                    IsResumeWorkflowButtonVisible = true;
                    IsResumeWorkflowButtonEnabled = true;
                    break;

                case UiDisplayState.ResumeDisabled:
                    IsOkWorkflowButtonVisible = false;
                    IsOkWorkflowButtonEnabled = false;
                    IsStartWorkflowButtonVisible = false;
                    IsStartWorkflowButtonEnabled = false;
                    IsPauseWorkflowButtonVisible = false;
                    IsPauseWorkflowButtonEnabled = false;
                    IsResumeWorkflowButtonVisible = true;
                    IsResumeWorkflowButtonEnabled = false;
                    break;
            }
        }

        /// <summary>
        /// The workflow state is read while ServiceLock is held, and the flags are set after the
        /// lock is released. The nullable type separates "no workflow" from OkDisabled, so with
        /// neither workflow the buttons keep whatever they showed before.
        /// </summary>
        private void UpdateUiState()
        {
            UiDisplayState? possibleUiDisplayState = null;

            using (new LockScope(ServiceLock.Instance))
            {
                if (_automatedDosingWorkflow != null)
                    possibleUiDisplayState = EvalUiStateForAutomatedDosing();
                else if (_solutionWorkflow != null)
                    possibleUiDisplayState = EvalUiStateForSolution();
            }

            if (possibleUiDisplayState.HasValue)
                SetUiState(possibleUiDisplayState.Value);
        }

        #endregion

        #region visibility

        /// <summary>
        /// The overlay should be shown whenever either workflow field is set. The flag is toggled
        /// even when the terminal setting skips ShowView or HideView, so later transitions are
        /// still detected.
        /// </summary>
        private void UpdateVisibility()
        {
            var shouldBeVisible = _automatedDosingWorkflow != null || _solutionWorkflow != null;
            if (_isOverlayButtonVisible == shouldBeVisible) return;

            if (shouldBeVisible)
            {
                // Don't show ok/start workflow visualizer when running at the XSR terminal
                if (!TypeDataSettings.IsXsrTerminal)
                    ShowView(Gui.Navigation.ViewKeys.SampleChangerWorkflowActionButton,
                        NavigationTicket.EmptyTicket);
                _isOverlayButtonVisible = true;
            }
            else
            {
                // Don't show ok/start workflow visualizer when running at the XSR terminal
                if (!TypeDataSettings.IsXsrTerminal)
                    HideView(Gui.Navigation.ViewKeys.SampleChangerWorkflowActionButton);
                _isOverlayButtonVisible = false;
            }
        }

        #endregion

        #region checks

        /// <summary>
        /// Each check returns this, so calls can be chained; callers always check for disposal
        /// before initialization.
        /// </summary>
        private SampleChangerWorkflowActionButtonViewModel CheckInitialized()
        {
            if (!_initialized)
                throw new InvalidOperationException(
                    "SampleChangerWorkflowActionButtonViewModel is not initialized.");
            return this;
        }

        /// <summary>
        /// Used by Initialize to reject a second call, and by OnLeaveContext to confirm the
        /// release.
        /// </summary>
        private SampleChangerWorkflowActionButtonViewModel CheckNotInitialized()
        {
            if (_initialized)
                throw new InvalidOperationException(
                    "SampleChangerWorkflowActionButtonViewModel is already initialized.");
            return this;
        }

        /// <summary>
        /// Runs before the initialization check in every caller. A disposed instance therefore
        /// reports ObjectDisposedException, even though Dispose also clears _initialized.
        /// </summary>
        private SampleChangerWorkflowActionButtonViewModel CheckNotDisposed()
        {
            if (_disposed)
                throw new ObjectDisposedException("SampleChangerWorkflowActionButtonViewModel");
            return this;
        }

        #endregion
    }
}
