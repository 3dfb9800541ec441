namespace PRIRONOR.DaVinci.Gui.GuiServices {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport;
    using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
    using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Gui.GuiServices.AdjustmentGuiService;
    using PRIRONOR.DaVinci.Gui.GuiServices.BusyIndicatorGuiService;
    using PRIRONOR.DaVinci.Gui.GuiServices.Dosing;
    using PRIRONOR.DaVinci.Gui.GuiServices.FileGuiService;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// The work screen of the running weighing task as seen by its buttons: which commands are
    /// enabled, the state of the weighing task process (automatic measurement series) and the
    /// actions behind the buttons (cancel, complete, add result, print, popups). Changes of the
    /// task, the process and the command strategy raise PropertyChanged on the GUI worker.
    /// </summary>
    public class WeighingTaskGuiService : IWeighingTaskGuiService {
        private readonly INavigationRoot _navigationRoot;
        private readonly IBusyIndicatorService _busyIndicatorService;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly ICommandExecutionStrategy _commandExecutionStrategy;
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IWeighingTaskProcessController _weighingTaskProcessController;
        private readonly ISyncWorker _guiWorker;
        private readonly IWorker _businessWorker;
        private readonly IPermissionService _permissionService;
        private readonly IWeighingProtocolExporter _weighingProtocolExporter;
        private readonly IMethodSettingsService _methodSettingsService;
        private ISampleChangerWorkflowUiCoordinator _sampleChangerWorkflowUiCoordinator;
        private bool _isMoreParametersPopupShownOnTaskWorkScreen;
        private int? _currentWeighingTaskProcessStep;
        private bool _isActivated;
        private bool _disposed;

        public WeighingTaskGuiService(
            INavigationRoot navigationRoot,
            IBusyIndicatorService busyIndicatorService,
            IMessageBoxGuiService messageBoxGuiService,
            IDaVinciApplication daVinciApplication,
            IFileGuiService fileGuiService,
            ILoadcellSettings loadcellSettings,
            IOperationalDataExporter operationalDataExporter,
            IWeighingProtocolExporter weighingProtocolExporter,
            ICommandExecutionStrategy commandExecutionStrategy,
            ILevelingMonitor levelingMonitor,
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
            IStaticChargeAvoidance staticChargeAvoidance,
            IWeighingMethodService weighingMethodService,
            IMethodSettingsService methodSettingsService,
            IWeighingTaskProcessController weighingTaskProcessController,
            ISyncWorker guiWorker,
            IWorker businessWorker,
            IPermissionService permissionService,
            IAdjustmentService adjustmentService,
            IAdjustmentGuiService adjustmentGuiService,
            IEnvironmentAwareWeighingService environmentAwareWeighingService,
            IDosingProcessFailureVisualizer dosingProcessFailureVisualizer,
            IAutomaticWeighingService automaticWeighingService,
            IManageDosingHeadDataGuiService manageDosingHeadDataGuiService) {
            _navigationRoot = navigationRoot;
            _busyIndicatorService = busyIndicatorService;
            _messageBoxGuiService = messageBoxGuiService;
            _commandExecutionStrategy = commandExecutionStrategy;
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade;
            _weighingTaskProcessController = weighingTaskProcessController;
            _guiWorker = guiWorker;
            _businessWorker = businessWorker;
            _permissionService = permissionService;
            _weighingProtocolExporter = weighingProtocolExporter;
            _methodSettingsService = methodSettingsService;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsMoreParametersPopupShownOnTaskWorkScreen {
            get { return _isMoreParametersPopupShownOnTaskWorkScreen; }
            set {
                if (_isMoreParametersPopupShownOnTaskWorkScreen != value) {
                    _isMoreParametersPopupShownOnTaskWorkScreen = value;
                    RaisePropertyChanged("IsMoreParametersPopupShownOnTaskWorkScreen");
                }
            }
        }

        public bool IsWeighingTaskProcessStarted {
            get {
                var state = WeighingTaskProcessState;
                return state == WeighingTaskProcessState.StartPending || state == WeighingTaskProcessState.Running || state == WeighingTaskProcessState.Paused;
            }
        }

        public bool AreAllMeasurementsCompleted {
            get {
                return TotalWeighingTaskProcessSteps.HasValue && CurrentWeighingTaskProcessStep.HasValue
                       && CurrentWeighingTaskProcessStep.Value >= TotalWeighingTaskProcessSteps.Value;
            }
        }

        public WeighingTaskProcessType WeighingTaskProcessType {
            get { return _weighingTaskProcessController.ProcessType; }
        }

        public WeighingTaskProcessState WeighingTaskProcessState {
            get { return _weighingTaskProcessController.ProcessState; }
        }

        public int? TotalWeighingTaskProcessSteps {
            get { return _weighingTaskProcessController.TotalWeighingTaskProcessSteps; }
        }

        public int? CurrentWeighingTaskProcessStep {
            get { return _currentWeighingTaskProcessStep; }
        }

        public bool IsAddResultEnabled {
            get { return HasCurrentTask && _commandExecutionStrategy.IsAddResultAllowed && !IsWeighingTaskProcessStarted; }
        }

        public bool IsWeighingTaskProcessControlEnabled {
            get { return HasCurrentTask && _commandExecutionStrategy.IsProceedItemWorkflowAllowed; }
        }

        public bool IsCancelTaskAllowed {
            get { return HasCurrentTask && _permissionService.IsPermitted(Operation.CancelTask); }
        }

        public bool IsExcludeItemAllowed {
            get { return _permissionService.IsPermitted(Operation.ExcludeOverwriteResult); }
        }

        public bool IsResetStatisticsAllowed {
            get { return _permissionService.IsPermitted(Operation.ResetBatchStatistics); }
        }

        private bool HasCurrentTask {
            get { return _weighingTaskApplicationFacade.CurrentTask != null; }
        }

        public void Activate() {
            if (_isActivated || _disposed) {
                return;
            }

            _isActivated = true;
            _weighingTaskProcessController.ProcessStateChanged += OnProcessStateChanged;
            _weighingTaskProcessController.ProcessProgressChanged += OnProcessProgressChanged;
            _weighingTaskApplicationFacade.TaskCollectionChanged += OnTaskChanged;
            _weighingTaskApplicationFacade.TaskStarted += OnTaskChanged;
            _commandExecutionStrategy.PropertyChanged += OnCommandExecutionStrategyPropertyChanged;
            _permissionService.CurrentPermissionsChanged += OnTaskChanged;
        }

        public void CancelTask() {
            var task = _weighingTaskApplicationFacade.CurrentTask;
            if (task != null && IsCancelTaskAllowed) {
                _businessWorker.DoTask(() => ServiceLock.Instance.DoSafe(() => _weighingTaskApplicationFacade.CancelAndStartTask()));
            }
        }

        public void ShowTaskSettings() {
            var task = _weighingTaskApplicationFacade.CurrentTask;
            if (task != null) {
                _methodSettingsService.RequestStartShowSettingsOperation(task.Method);
            }
        }

        public void CompleteTask() {
            var busyIndicatorId = _busyIndicatorService.Show();
            _businessWorker.DoTask(() => {
                var preventionReason = _weighingTaskApplicationFacade.StartCompleteTask(() => {
                    _busyIndicatorService.Hide(busyIndicatorId);
                    // The task waits in completion until the popup finishes or cancels it.
                    OnGui(() => _navigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.PopupTaskCompletion));
                });
                if (preventionReason.HasValue) {
                    _busyIndicatorService.Hide(busyIndicatorId);
                }
            });
        }

        public void AddResult() {
            var task = _weighingTaskApplicationFacade.CurrentTask as IWeighingTaskWithResults;
            if (IsAddResultEnabled && task != null) {
                _businessWorker.DoTask(() => ServiceLock.Instance.DoSafe(() => task.StartAddResult(new WeighingProcessProgress<AddToProtocolResult>((progress, outcome) => { }), Initiator.User)));
            }
        }

        public void ShowMethodHistoricizedPopup() {
            _messageBoxGuiService.ShowExtraSmallMessageBox(
                LocalizationHelper.Translate("{MethodHistoricizedPopupTitle}"),
                MessageBoxIcon.Information,
                Workaction.Accept,
                new Workaction[0],
                LocalizationHelper.Translate("{MethodHistoricizedPopupMessage}"));
        }

        public void ShowMoreTaskActionsPopup() {
            ShowMoreTaskActionsPopup(Enumerable.Empty<MovableTaskWorkaction>());
        }

        /// <summary>
        /// Offers the task actions that do not fit the work action bar: task settings, cancel
        /// task and those moved out of the bar.
        /// </summary>
        public void ShowMoreTaskActionsPopup(IEnumerable<MovableTaskWorkaction> movedTaskWorkactions) {
            var actions = new Dictionary<Workaction, Action>();
            var moved = movedTaskWorkactions.ToList();
            if (!moved.Contains(MovableTaskWorkaction.ShowTaskSettings)) {
                moved.Insert(0, MovableTaskWorkaction.ShowTaskSettings);
            }

            if (IsCancelTaskAllowed && !moved.Contains(MovableTaskWorkaction.CancelTask)) {
                moved.Add(MovableTaskWorkaction.CancelTask);
            }

            foreach (var taskWorkaction in moved) {
                switch (taskWorkaction) {
                    case MovableTaskWorkaction.CancelTask:
                        actions.Add(new Workaction("{TaskWorkScreenWorkactionCancelTask}", "cancel_contentbtn_re", IsCancelTaskAllowed), CancelTask);
                        break;
                    case MovableTaskWorkaction.ShowTaskSettings:
                        actions.Add(new Workaction("{TaskWorkScreenWorkactionTaskSettings}", "settings_contentbtn_re"), ShowTaskSettings);
                        break;
                }
            }

            _messageBoxGuiService.ShowMoreWorkactionMessageBox(actions.Keys, workaction => {
                Action action;
                if (workaction != null && actions.TryGetValue(workaction, out action)) {
                    action();
                }
            });
        }

        public void ShowToleranceProfileAndDisplayUnitSelection() {
            _navigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.PopupToleranceProfileAndDisplayUnitSelection);
        }

        public void ShowInfoUnitSelection() {
            _navigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.PopupInfoUnitSelection);
        }

        public ParameterState EvaluateGlobalMethodParameterState() {
            var task = _weighingTaskApplicationFacade.CurrentTask;
            if (task == null) {
                return ParameterState.NotAvailable;
            }

            if (task.Method.Locked) {
                return ParameterState.Locked;
            }

            return _permissionService.IsPermitted(Operation.ConfigureMethods) ? ParameterState.Editable : ParameterState.NotEditable;
        }

        public ParameterState EvaluateGlobalTaskParameterState() {
            if (!HasCurrentTask) {
                return ParameterState.NotAvailable;
            }

            return IsWeighingTaskProcessStarted ? ParameterState.NotEditable : ParameterState.Editable;
        }

        public ParameterState EvaluateGlobalItemParameterState() {
            if (_weighingTaskApplicationFacade.CurrentItem == null) {
                return ParameterState.NotAvailable;
            }

            return IsWeighingTaskProcessStarted ? ParameterState.NotEditable : ParameterState.Editable;
        }

        public void PrintProtocol() {
            RunOutput(_weighingTaskApplicationFacade.StartPrintProtocol);
        }

        public void PrintBatchStatistics(BatchStatisticsIdentifier batchStatisticsIdentifier) {
            RunOutput(completion => _weighingTaskApplicationFacade.StartPrintBatchStatistics(batchStatisticsIdentifier, completion));
        }

        public void PrintTaskLabel() {
            RunOutput(_weighingTaskApplicationFacade.StartPrintTaskLabel);
        }

        public void ExportProtocol() {
            var task = _weighingTaskApplicationFacade.CurrentTask;
            if (task == null) {
                return;
            }

            RunOutput(completion => _weighingProtocolExporter.ExportWeighingProtocol(task, result => completion()));
        }

        public void StartWeighingTaskProcess() {
            _businessWorker.DoTask(() => _weighingTaskProcessController.StartProcessAsync(isStarted => RaiseProcessProperties()));
        }

        public void PauseWeighingTaskProcess() {
            _businessWorker.DoTask(_weighingTaskProcessController.PauseProcessAsync);
        }

        public void ResumeWeighingTaskProcess() {
            _businessWorker.DoTask(_weighingTaskProcessController.ResumeProcessAsync);
        }

        public void StopWeighingTaskProcess() {
            _businessWorker.DoTask(_weighingTaskProcessController.StopProcessAsync);
        }

        public void SetSampleChangerWorkflowUiCoordinator(ISampleChangerWorkflowUiCoordinator sampleChangerWorkflowUiCoordinator) {
            _sampleChangerWorkflowUiCoordinator = sampleChangerWorkflowUiCoordinator;
        }

        public void Dispose() {
            if (_disposed) {
                return;
            }

            _disposed = true;
            if (_isActivated) {
                _weighingTaskProcessController.ProcessStateChanged -= OnProcessStateChanged;
                _weighingTaskProcessController.ProcessProgressChanged -= OnProcessProgressChanged;
                _weighingTaskApplicationFacade.TaskCollectionChanged -= OnTaskChanged;
                _weighingTaskApplicationFacade.TaskStarted -= OnTaskChanged;
                _commandExecutionStrategy.PropertyChanged -= OnCommandExecutionStrategyPropertyChanged;
                _permissionService.CurrentPermissionsChanged -= OnTaskChanged;
            }
        }

        private void RunOutput(Action<Action> startOutput) {
            var busyIndicatorId = _busyIndicatorService.Show();
            _businessWorker.DoTask(() => startOutput(() => _busyIndicatorService.Hide(busyIndicatorId)));
        }

        private void OnProcessStateChanged(object sender, WeighingTaskProcessStateChangedEventArgs e) {
            OnGui(RaiseProcessProperties);
        }

        private void OnProcessProgressChanged(object sender, PRIRONOR.DaVinci.Base.Progress.ProgressEventArgs e) {
            var currentStep = e.CurrentStep;
            OnGui(() => {
                _currentWeighingTaskProcessStep = currentStep;
                RaisePropertyChanged("CurrentWeighingTaskProcessStep");
                RaisePropertyChanged("AreAllMeasurementsCompleted");
            });
        }

        private void OnTaskChanged(object sender, EventArgs e) {
            OnGui(() => RaisePropertyChanged(string.Empty));
        }

        private void OnCommandExecutionStrategyPropertyChanged(object sender, PropertyChangedEventArgs e) {
            OnGui(() => {
                RaisePropertyChanged("IsAddResultEnabled");
                RaisePropertyChanged("IsWeighingTaskProcessControlEnabled");
            });
        }

        private void RaiseProcessProperties() {
            if (!IsWeighingTaskProcessStarted) {
                _currentWeighingTaskProcessStep = null;
            }

            RaisePropertyChanged("WeighingTaskProcessType");
            RaisePropertyChanged("WeighingTaskProcessState");
            RaisePropertyChanged("IsWeighingTaskProcessStarted");
            RaisePropertyChanged("TotalWeighingTaskProcessSteps");
            RaisePropertyChanged("CurrentWeighingTaskProcessStep");
            RaisePropertyChanged("AreAllMeasurementsCompleted");
            RaisePropertyChanged("IsAddResultEnabled");
        }

        private void OnGui(Action action) {
            if (_disposed) {
                return;
            }

            if (_guiWorker.CheckAccess()) {
                action();
            } else {
                _guiWorker.DoTask(action);
            }
        }

        private void RaisePropertyChanged(string propertyName) {
            var handler = PropertyChanged;
            if (handler != null) {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
