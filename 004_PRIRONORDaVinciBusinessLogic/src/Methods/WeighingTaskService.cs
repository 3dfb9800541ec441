namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using log4net;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Collections;
    using PRIRONOR.DaVinci.Base.Events;
    using PRIRONOR.DaVinci.Base.Extensions;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Progress;
    using PRIRONOR.DaVinci.Base.Serialization;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Base.Utilities;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
    using PRIRONOR.DaVinci.BusinessLogic.OperationController;
    using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
    using PRIRONOR.DaVinci.BusinessLogic.Service;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.BusinessLogic.Utilities;
    using PRIRONOR.DaVinci.Database;

    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.BaseFramework.Transactions;

    using StateChangedEventArgs = PRIRONOR.DaVinci.Base.Events.StateChangedEventArgs<System.Boolean>;

    /// <summary>
    /// Owns the task list and the current task, and switches activation by import, suspension, GUI
    /// user, operation, block and service-mode state. Task list changes from saves are applied only
    /// when their transaction commits or rolls back.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal class WeighingTaskService :
        IInternalWeighingTaskService,
        IBatchStatisticsService,
        IItemChangeFinishedHandler
    {
        #region logging

        private static readonly ILog Logger = LogManager.GetLogger(typeof(WeighingTaskService));
        
        #endregion

        #region private fields

        private readonly IBatchStatisticsAccessService _batchStatisticsAccessService;
        private volatile bool _disposed;
        private bool _initialized;
        private bool _areTasksAlreadyLoaded;
        private bool _isActivated;
        private bool _isActivatedForServiceMode;
        private bool _isStartCompleteRunning;
        private bool _isStartAndFinishCompleteRunning;
        private bool _isImporting;
        private bool _tryStartLastUsedMethod;
        private bool _isAutomaticProceedAllowed;
        private readonly IMethodDal _methodDataAccessLayer;
        private readonly IDaVinciApplication _application;
        private readonly IOperationController _operationController;
        private readonly IServiceModeController _serviceModeController;
        private readonly IInternalWeighingMethodService _weighingMethodService;
        private readonly IWeighingDataOutput _weighingDataOutput;
        private readonly ILockTransactionScopeFactory _transactionScopeFactory;
        private readonly IMethodEntitiesCleaner _methodEntitiesCleaner;
        private readonly ITaskFactory _taskFactory;
        private readonly IWeighingItemWorkflowFactory _weighingItemWorkflowFactory;
        private readonly ISampleChangerWorkflowFactory _sampleChangerWorkflowFactory;
        private readonly IStaticChargeAvoidance _staticChargeAvoidance;
        private readonly IEnvironmentAwareWeighingService _environmentAwareWeighingService;
        private readonly IBatchStatisticsCalculator _batchStatisticsCalculator;
        private readonly ILocalization _localization;
        /// <summary>
        /// Used as a set of open suspension IDs; every stored value is true.
        /// </summary>
        private readonly Dictionary<Guid, bool> _suspendExecutionIds;

        private List<IInternalWeighingTask> _tasks;
        private IInternalWeighingTask _currentTask;
        private IInternalWeighingTaskWithResults _currentWeighingTaskWithResults;
        private IInternalWeighingItemWorkflow _currentItemWorkflow;
        private ISampleChangerWorkflow _currentSampleChangerWorkflow;
        private WorkflowState _currentWorkflowState;
        private IWeighingItem _currentItem;
        private BatchStatistics _batch1Statistics;
        private BatchStatistics _batch2Statistics;

        #endregion

        #region constructor

        public WeighingTaskService(
            IMethodDal methodDataAccessLayer,
            IDaVinciApplication application,
            IOperationController operationController,
            IServiceModeController serviceModeController,
            IInternalWeighingMethodService weighingMethodService,
            IWeighingDataOutput weighingDataOutput,
            ILockTransactionScopeFactory transactionScopeFactory,
            IMethodEntitiesCleaner methodEntitiesCleaner,
            ITaskFactory taskFactory,
            IWeighingItemWorkflowFactory weighingItemWorkflowFactory,
            ISampleChangerWorkflowFactory sampleChangerWorkflowFactory,
            IStaticChargeAvoidance staticChargeAvoidance,
            IEnvironmentAwareWeighingService environmentAwareWeighingService,
            IBatchStatisticsCalculator batchStatisticsCalculator,
            IBatchStatisticsAccessService batchStatisticsAccessService,
            ILocalization localization)
        {
            this._batchStatisticsAccessService = ParameterHelper.ThrowIfNull(batchStatisticsAccessService, "batchStatisticsAccessService");

            this._methodDataAccessLayer = ParameterHelper.ThrowIfNull(methodDataAccessLayer, "methodDataAccessLayer");
            this._application = ParameterHelper.ThrowIfNull(application, "application");
            this._operationController = ParameterHelper.ThrowIfNull(operationController, "operationController");
            this._serviceModeController = ParameterHelper.ThrowIfNull(serviceModeController, "serviceModeController");
            this._weighingMethodService = ParameterHelper.ThrowIfNull(weighingMethodService, "weighingMethodService");
            this._weighingDataOutput = ParameterHelper.ThrowIfNull(weighingDataOutput, "weighingDataOutput");
            this._transactionScopeFactory = ParameterHelper.ThrowIfNull(transactionScopeFactory, "transactionScopeFactory");
            this._methodEntitiesCleaner = ParameterHelper.ThrowIfNull(methodEntitiesCleaner, "methodEntitiesCleaner");
            this._taskFactory = ParameterHelper.ThrowIfNull(taskFactory, "taskFactory");
            this._weighingItemWorkflowFactory = ParameterHelper.ThrowIfNull(weighingItemWorkflowFactory, "weighingItemWorkflowFactory");
            this._sampleChangerWorkflowFactory = ParameterHelper.ThrowIfNull(sampleChangerWorkflowFactory, "sampleChangerWorkflowFactory");
            this._staticChargeAvoidance = ParameterHelper.ThrowIfNull(staticChargeAvoidance, "staticChargeAvoidance");
            this._environmentAwareWeighingService = ParameterHelper.ThrowIfNull(environmentAwareWeighingService, "environmentAwareWeighingService");
            this._batchStatisticsCalculator = ParameterHelper.ThrowIfNull(batchStatisticsCalculator, "batchStatisticsCalculator");
            this._localization = ParameterHelper.ThrowIfNull(localization, "localization");
            
            this._suspendExecutionIds = new Dictionary<Guid, bool>();

            // No workflow yet: process state NotAvailable and no result being added.
            this._currentWorkflowState = new WorkflowState(TaskProcessState.NotAvailable, false);
        }

        #endregion

        #region public events

        public event EventHandler ActivationChanged;

        public event EventHandler<WeighingResultAddedEventArgs> WorkflowAddResultReceived;

        public event EventHandler<ResultAddedEventArgs> ResultAdded;

        public event EventHandler<ResultDiscardedEventArgs> ResultDiscarded;

        public event EventHandler<ProgressEventArgs> OutputProgressChanged;

        public event EventHandler CurrentItemWorkflowChanged;

        public event EventHandler CurrentSampleChangerWorkflowChanged;
        
        public event EventHandler TaskCollectionChanged;

        public event EventHandler TaskStarted;

        public event EventHandler CurrentTaskChanged;

        public event EventHandler<PropertyChangedEventArgs> CurrentTasksPropertyChanged;

        public event EventHandler CurrentItemChanged;
        
        public event EventHandler<ItemChangedEventArgs> ItemChanged;

        public event EventHandler<StateChangedEventArgs<WorkflowState>> WorkflowStateChanged;

        public event EventHandler<TaskCompletionStateChangedEventArgs> TaskCompletionStateChanged;

        public event EventHandler CurrentBatchStatisticsHasChanged;
        
        #endregion

        #region service activation

        public bool IsActivated
        {
            get { return this._isActivated; }

            private set
            {
                if (value == this._isActivated)
                {
                    return;
                }

                this._isActivated = value;

                this.FireActivationChanged();
            }
        }
        #endregion

        #region IWeighingTaskService properties

        public bool CanSetPretareValue
        {
            get
            {
                using (var scope = new LockScope(ServiceLock.Instance))
                {
                    // With no task or method, pretare is allowed. A method without zero/tare
                    // configuration forbids it.
                    if (this.CurrentTask == null || this.CurrentTask.Method == null)
                    {
                        return true;
                    }

                    var method = this.CurrentTask.Method as IAutomaticZeroTareConfigurationProvider;
                    if (method == null)
                    {
                        return false;
                    }

                    IEnumerable<TareMode> availableTareModes = method.AutomaticZeroTareConfiguration.AvailableTareModes;
                    return availableTareModes.Contains(TareMode.PreTare);
                }
            }
        }

        public IEnumerable<IWeighingTask> Tasks
        {
            get
            {
                // Returns a copy, so callers can enumerate while the list changes. It is null
                // until tasks are loaded.
                return this._tasks != null ? this._tasks.Cast<IWeighingTask>().ToList() : null;
            }
        }

        public IWeighingTask CurrentTask
        {
            get { return this._currentTask; }
        }
        
        public IWeighingItem CurrentItem
        {
            get { return this._currentItem; }
        }
        
        /// <summary>
        /// Sets the current item. Will not work, if <paramref name="weighingItem"/> is <c>null</c>.
        /// </summary>
        /// <param name="weighingItem">The weighing item to set as the current one.</param>
        public void SetCurrentItem(IWeighingItem weighingItem)
        {
            // A null item is ignored with a warning, and the current task keeps its item.
            if (weighingItem == null)
            {
                Logger.Warn("Tried to set current item to null. This could lead to unexpected behavior and is therefore prevented.");
                return;
            }
            this.CurrentTask.SetCurrentItem(weighingItem);
        }

        public IWeighingItemWorkflow CurrentItemWorkflow
        {
            get { return this._currentItemWorkflow; }

            private set
            {
                if (ReferenceEquals(this._currentItemWorkflow, value))
                {
                    return;
                }

                // The old workflow is disposed before the new one is stored.
                this.ReleaseCurrentItemWorkflow();

                // A workflow that is not an IInternalWeighingItemWorkflow is stored as null.
                this._currentItemWorkflow = value as IInternalWeighingItemWorkflow;
                this.FireCurrentItemWorkflowChanged();
            }
        }

        public ISampleChangerWorkflow CurrentSampleChangerWorkflow
        {
            get { return this._currentSampleChangerWorkflow; }

            private set
            {
                if (ReferenceEquals(this._currentSampleChangerWorkflow, value))
                {
                    return;
                }

                // The process state is taken from the new workflow before anything is released; it
                // is NotAvailable when the workflow is cleared.
                TaskProcessState previousProcessState = value == null ? TaskProcessState.NotAvailable : value.ProcessState;

                this.ReleaseCurrentSampleChangerWorkflow();

                this._currentSampleChangerWorkflow = value;

                if (this._currentSampleChangerWorkflow != null)
                {
                    // Later state changes of the workflow reach WorkflowState through this
                    // handler.
                    this._currentSampleChangerWorkflow.ProcessStateChanged += this.OnCurrentSampleChangerWorkflowProcessStateChanged;
                }

                this.FireCurrentSampleChangerWorkflowChangedChanged();

                // WorkflowState is updated last, after listeners were told about the new workflow.
                this.WorkflowState = this.WorkflowState.ChangeProcessState(previousProcessState);
            }
        }
        
        private void OnCurrentSampleChangerWorkflowProcessStateChanged(object sender, StateChangedEventArgs<TaskProcessState> stateChangedEventArgs)
        {
            this.WorkflowState = this.WorkflowState.ChangeProcessState(stateChangedEventArgs.NewState);
        }

        #endregion

        #region execution suspension/resuming

        public void StartImporting(bool tryStartLastUsedMethod)
        {
            // Nested calls are ignored, so one EndImporting ends the import.
            if (this._isImporting)
            {
                return;
            }

            this._isImporting = true;
            this._tryStartLastUsedMethod = tryStartLastUsedMethod;

            // A dummy task replaces the discarded current task before deactivation, so Deactivate,
            // which reads the current task and its method, still finds one.
            this.CancelCurrentTaskAndSwitchToDummyTask();
            this.UpdateServiceState();
        }

        public void EndImporting()
        {
            this._isImporting = false;
            // The flag is cleared and the state re-evaluated before the dummy is replaced. The new
            // task is started with allowStartWithoutServiceActivation, since other reasons may
            // still keep the service deactivated.
            this.UpdateServiceState();
            this.DiscardDummyTaskAndStartInitialTask();
        }

        #endregion

        #region service activation

        public void Activate()
        {
            // Repeated calls and calls after disposal do nothing.
            if (this._disposed || this.IsActivated)
            {
                return;
            }

            Logger.Info("Activating weighing task service...");
            
            // IsActivated is set before initialization because the initial task start checks
            // activation and would otherwise be refused with TaskServiceIsDeactivated.
            // ActivationChanged is therefore raised before a task exists on first activation.
            this.IsActivated = true;

            this.EnsureInitialized();
            this.UpdateCurrentWeighingTaskWithResults();
            this.AttachToEventsForActivatedState();
            this._currentTask.SetIsExecuting(true);

            this.SetAntistaticConfiguration(true);
        }

        public void ActivateForServiceMode()
        {
            if (this._disposed || this._isActivatedForServiceMode)
            {
                return;
            }

            Logger.Info("Activating weighing task service for service mode...");
            
            // Service mode only loads the tasks. No task is started and no events are attached.
            this.CleanupAndLoadEntities();

            this._isActivatedForServiceMode = true;
        }

        public void Deactivate()
        {
            this.Deactivate("Called via public interface.");
        }

        private void Deactivate(string trigger)
        {
            if (this._disposed || !this.IsActivated)
            {
                return;
            }

            Logger.InfoFormat("Deactivating weighing task service...: {0}", trigger);

            // Null detaches the result handlers while deactivated; Activate attaches them again
            // for the current task.
            this.UpdateCurrentWeighingTaskWithResults(null);
            this.DetachFromEventsForActivatedState();
            this._currentTask.SetIsExecuting(false);

            this.SetAntistaticConfiguration(false);

            this.IsActivated = false;
        }

        private void EnsureInitialized()
        {
            if (this._initialized)
            {
                return;
            }

            Logger.Debug("Initializing weighing task service...");
            
            // Does nothing when service mode has already loaded the tasks.
            this.CleanupAndLoadEntities();

            this.StartInitialTask();

            // These handlers stay attached while the service is deactivated, since they drive
            // reactivation through UpdateServiceState. They are only detached on dispose.
            this.AttachToEventsForActivationStateChange();
            
            this.RegisterWeighingMethodServiceExtensions();

            this._initialized = true;
        }

        private void CleanupAndLoadEntities()
        {
            if (this._areTasksAlreadyLoaded)
            {
                return;
            }

            Logger.Debug("Clean up and load entities...");

            // Finished tasks are removed from storage before loading. Loading runs once per
            // service instance.
            this._methodEntitiesCleaner.RemoveFinishedTasks();
            this._tasks = this.LoadTasks();
            this._areTasksAlreadyLoaded = true;
        }

        private void AttachToEventsForActivationStateChange()
        {
            this._application.GuiUserChanged += this.OnApplicationGuiUserChanged;
            this._application.OperationStateChanged += this.OnApplicationOperationStateChanged;
            this._application.BlockStateChanged += this.OnApplicationBlockStateChanged;

            this._operationController.RunningOperationsChanged += this.OnOperationControllerRunningOperationsChanged;
            this._serviceModeController.IsLarsConnectedChanged += this.OnServiceModeControllerIsLarsConnectedChanged;
        }

        private void DetachFromEventsForActivationStateChange()
        {
            this._application.GuiUserChanged -= this.OnApplicationGuiUserChanged;
            this._application.OperationStateChanged -= this.OnApplicationOperationStateChanged;
            this._application.BlockStateChanged -= this.OnApplicationBlockStateChanged;

            this._operationController.RunningOperationsChanged -= this.OnOperationControllerRunningOperationsChanged;
            this._serviceModeController.IsLarsConnectedChanged -= this.OnServiceModeControllerIsLarsConnectedChanged;
        }

        private void RegisterWeighingMethodServiceExtensions()
        {
            this._weighingMethodService.ExtensionToEvaluateMethodUsage = this.OnWeighingMethodServiceEvaluateMethodUsage;
            this._weighingMethodService.ExtensionToSwitchCurrentTaskToNewMethodVersion = this.OnWeighingMethodServiceSwitchCurrentTaskToNewMethodVersion;
            this._weighingMethodService.ExtensionToPrepareDeletionOfMethod = this.OnWeighingMethodServicePrepareDeletionOfMethod;
            this._weighingMethodService.ExtensionToRetrieveMethodsOfTasks = this.OnWeighingMethodServiceRetrieveMethodsOfTasks;
        }

        private void UnregisterWeighingMethodServiceExtensions()
        {
            this._weighingMethodService.ExtensionToEvaluateMethodUsage = null;
            this._weighingMethodService.ExtensionToSwitchCurrentTaskToNewMethodVersion = null;
            this._weighingMethodService.ExtensionToPrepareDeletionOfMethod = null;
            this._weighingMethodService.ExtensionToRetrieveMethodsOfTasks = null;
        }

        private void AttachToEventsForActivatedState()
        {
            this._weighingDataOutput.OutputProgressChanged += this.OnOutputProgressChanged;
        }

        private void DetachFromEventsForActivatedState()
        {
            this._weighingDataOutput.OutputProgressChanged -= this.OnOutputProgressChanged;
        }

        #endregion

        #region public methods - Task control

        /// <summary>
        /// Changes the state of the current taks to continue.
        /// </summary>
        /// <param name="task">The task to continue</param>
        public StartTaskPreventionReason? ContinueTask(IWeighingTask task)
        {
            var weighingTask = (IInternalWeighingTask)ParameterHelper.ThrowIfNull(task, "task");

            return this.ContinueTaskInternal(weighingTask);
        }

        private StartTaskPreventionReason? ContinueTaskInternal(IInternalWeighingTask weighingTask, bool allowStartWithoutServiceActivation = false)
        {
            StartTaskPreventionReason? startTaskPreventionReason = this.GetStartTaskPreventionReasonIfAny(weighingTask.Method, allowStartWithoutServiceActivation);
            if (startTaskPreventionReason != null)
            {
                return startTaskPreventionReason;
            }

            Logger.InfoFormat("Continue Task for Method {0}", weighingTask.Method.MethodName);

            // Statistics are recalculated for the requested task, even when it is already current.
            this.UpdateBatchStatistics(weighingTask, true);

            // begin new or reactivate existing task
            switch (weighingTask.Status)
            {
                // Only Open and InCompletion tasks can become current; any other status throws.
                case TaskStatus.Open:
                case TaskStatus.InCompletion:
                    {
                        var oldTask = this._currentTask;

                        // Already current: nothing to switch.
                        if (oldTask == weighingTask)
                        {
                            return null;
                        }

                        // Item events move from the old task to the new one around the assignment,
                        // so only the current task's items are observed.
                        this.UnsubscribeCurrentTaskItems();

                        this._currentTask = weighingTask;

                        this.SubscribeCurrentTaskItems();

                        // Antistatic settings follow the new task's method and are cleared while
                        // deactivated.
                        this.SetAntistaticConfiguration(this.IsActivated);

                        if (oldTask != null)
                        {
                            // Task ID values carry over only between tasks with the same method
                            // ID, and only when the old task asks for it.
                            if (oldTask.PreserveTaskId && oldTask.Method.MethodId == this._currentTask.Method.MethodId)
                            {
                                CopyTaskIdValues(oldTask, this._currentTask);
                            }

                            oldTask.PropertyChanged -= this.OnCurrentTaskPropertyChanged;

                            // On this terminal type the old task is discarded and saved. Otherwise
                            // it is paused, which drops a temporary task unsaved and saves any
                            // other.
                            if (TypeDataSettings.IsXsrTerminal)
                            {
                                this.CancelTaskAndStartNewTaskIfRequired(oldTask, false);
                            }
                            else
                            {
                                this.PauseTask(oldTask);
                            }
                            
                            oldTask.FinalizeTask();
                        }

                        this.UpdateCurrentWeighingTaskWithResults();
                        this._currentTask.SetIsExecutingOnUserTrigger(this.IsActivated);
                        
                        // An InCompletion task becomes Open again when it is continued.
                        this._currentTask.Status = TaskStatus.Open;

                        // Remember last used method
                        SystemSettings.Balance.StartupMethod = this._currentTask.Method.MethodGroup;
                        
                        // A newly created task joins the list here, before it has been saved.
                        if (this._tasks != null && !this._tasks.Contains(this._currentTask))
                        {
                            this._tasks.Add(this._currentTask);
                            this.FireTaskCollectionChanged();
                        }

                        // Workflows are created after the switch because their factories read
                        // CurrentTask.
                        this.CreateNewWeighingItemWorkflowIfRequired();
                        this.CreateNewSampleChangerWorkflowIfRequired();

                        this._currentTask.PropertyChanged += this.OnCurrentTaskPropertyChanged;

                        this.UpdateCurrentItem();

                        this.FireCurrentTaskChanged();
                        this.FireCurrentItemChanged();
                        return null;
                    }

                default:
                    throw new ArgumentOutOfRangeException("weighingTask", "Task has invalid state and cannot be started!");
            }
        }

        /// <summary>
        /// Copies the TaskIdValues from an old task to a new one, if the TaskIdModes have to be preserved.
        /// </summary>
        /// <param name="previousTask">The previous task.</param>
        /// <param name="currentTask">The current task.</param>
        private static void CopyTaskIdValues(IInternalWeighingTask previousTask, IInternalWeighingTask currentTask)
        {
            IWeighingMethod method = currentTask.Method;

            // Timestamp-based IDs are not copied, so the new task keeps its own value. Every other
            // mode takes the previous task's value.
            if (method.TaskIdMode1 != IdentifierSuffix.Timestamp)
            {
                currentTask.TaskIdValue1 = previousTask.TaskIdValue1;
            }

            if (method.TaskIdMode2 != IdentifierSuffix.Timestamp)
            {
                currentTask.TaskIdValue2 = previousTask.TaskIdValue2;
            }

            if (method.TaskIdMode3 != IdentifierSuffix.Timestamp)
            {
                currentTask.TaskIdValue3 = previousTask.TaskIdValue3;
            }
        }

        private void UnsubscribeCurrentTaskItems()
        {
            if (this._currentTask == null)
            {
                return;
            }

            this._currentTask.ItemsCollectionChanged -= this.OnCurrentTaskItemsCollectionChanged;
            this._currentTask.PropertyOfItemChanged -= this.OnCurrentTaskItemPropertyChanged;
        }

        private void SubscribeCurrentTaskItems()
        {
            if (this._currentTask == null)
            {
                return;
            }

            this._currentTask.ItemsCollectionChanged += this.OnCurrentTaskItemsCollectionChanged;
            this._currentTask.PropertyOfItemChanged += this.OnCurrentTaskItemPropertyChanged;
        }

        private void OnCurrentTaskItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Excluding or including an item changes the batch statistics.
            if (e.PropertyName == "Excluded")
            {
                this.UpdateBatchStatistics((IInternalWeighingTask)this.CurrentTask, true);
            }
            
            this.FireItemChanged((IWeighingItem)sender);
        }

        private void UpdateCurrentItem()
        {
            if (this._currentItem != null)
            {
                this._currentItem.PropertyChanged -= this.OnCurrentItemPropertyChanged;
            }

            this._currentItem = this._currentTask.CurrentItem;

            if (this._currentItem != null)
            {
                this._currentItem.PropertyChanged += this.OnCurrentItemPropertyChanged;
            }
        }

        private void OnCurrentTaskPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An empty name means all properties changed: the current item is refreshed and the
            // event forwarded.
            if (string.IsNullOrEmpty(e.PropertyName))
            {
                this.UpdateCurrentItem();
                this.FireCurrentItemChanged();
                this.FireCurrentTasksPropertyChanged(e);

                return;
            }

            // CurrentItem changes are reported only as CurrentItemChanged, not forwarded.
            if (e.IsPropertyNotified("CurrentItem"))
            {
                this.UpdateCurrentItem();
                this.FireCurrentItemChanged();
                return;
            }

            this.FireCurrentTasksPropertyChanged(e);
        }

        private void OnCurrentItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.FireCurrentItemChanged();
        }

        private void SetAntistaticConfiguration(bool isActivated)
        {
            var antistaticConfigurationProvider = this._currentTask.Method as IAntistaticConfigurationProvider;

            // Both receivers always get the same configuration. It is null when deactivated or
            // when the method provides none.
            if (antistaticConfigurationProvider != null && isActivated)
            {
                this._staticChargeAvoidance.SetAntistaticConfiguration(antistaticConfigurationProvider.AntistaticConfiguration);
                this._environmentAwareWeighingService.SetAntistaticConfiguration(antistaticConfigurationProvider.AntistaticConfiguration);
                return;
            }

            this._staticChargeAvoidance.SetAntistaticConfiguration(null);
            this._environmentAwareWeighingService.SetAntistaticConfiguration(null);
        }

        private void PauseTask(IInternalWeighingTask task)
        {
            // Only InCompletion turns into Paused. An Open task stays Open, so the commit keeps it
            // in the list and it can be continued later.
            if (task.Status == TaskStatus.InCompletion)
            {
                task.Status = TaskStatus.Paused;
            }

            task.SetIsExecuting(false);

            // Temporary tasks are not saved; they are removed from the list and disposed at once.
            if (task.IsTemporary)
            {
                this._tasks.Remove(task);
                this.FireTaskCollectionChanged();
                task.Dispose();
            }
            else
            {
                this.SaveChanges(task);
            }
        }

        /// <summary>
        /// Gets the weighing running task(if it exists) of method.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <returns></returns>
        public IWeighingTask GetRunningTaskOfMethod(IWeighingMethod method)
        {
            // At most one Open task per method group is expected; SingleOrDefault throws when
            // there are more.
            var runningTaskOfMethod = this.Tasks.SingleOrDefault(
                    task => task.Method.MethodGroup == method.MethodGroup
                        && task.Status == TaskStatus.Open);
            return runningTaskOfMethod;
        }

        /// <summary>
        /// Starts the task by the given Method.
        /// </summary>
        /// <param name="weighingMethod">The weighing method .</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentOutOfRangeException">weighingMethod</exception>
        public StartTaskPreventionReason? StartTask(IWeighingMethod weighingMethod)
        {
            ParameterHelper.ThrowIfNull(weighingMethod, "method");

            return this.StartTaskInternal(weighingMethod);
        }

        private StartTaskPreventionReason? StartTaskInternal(IWeighingMethod weighingMethod, bool allowStartWithoutServiceActivation = false)
        {
            var startTaskPreventionReason = this.GetStartTaskPreventionReasonIfAny(weighingMethod, allowStartWithoutServiceActivation);

            if (startTaskPreventionReason != null)
            {
                return startTaskPreventionReason;
            }

            var existingTaskWithSameGroup = this.GetRunningTaskOfMethod(weighingMethod);
            bool existingTaskWithSameGroupFound = existingTaskWithSameGroup != null;

            if (existingTaskWithSameGroupFound)
            {
                bool isCurrentTask = this.CurrentTask != null && ReferenceEquals(this.CurrentTask, existingTaskWithSameGroup);

                // An open task of the same group is discarded. For the current task this re-enters
                // StartTask, which then finds no Open task and creates the new one, so nothing is
                // left to do here.
                this.CancelTaskAndStartNewTaskIfRequired(existingTaskWithSameGroup, isCurrentTask);
                if (isCurrentTask)
                {
                    //task has not been changed
                    return null;
                }
            }

            // 2. start the new task (both cases where for the task there is 
            // a) no existing one, b) a different one in the same group)
            IWeighingMethod newerMethod = this._weighingMethodService.Methods.First(method => method.MethodGroup == weighingMethod.MethodGroup);

            // The task is created for the first listed method of the same group, which need not be
            // the instance passed in.
            Logger.Info("Start task of method " + newerMethod.MethodName);

            var newTask = this._taskFactory.CreateTask((IInternalWeighingMethod)newerMethod, this);

            StartTaskPreventionReason? continueTaskPreventionReason = this.ContinueTaskInternal(newTask, allowStartWithoutServiceActivation);

            // A refusal from ContinueTaskInternal is only logged; the caller still gets null and
            // TaskStarted is raised.
            if (continueTaskPreventionReason.HasValue)
            {
                Logger.WarnFormat("Task could not be continued, because of the following reason '{0}'", continueTaskPreventionReason);
            }

            this.FireTaskStarted();

            return null;
        }

        /// <summary>
        /// Is able to evaluate if the Service can start a new Task.
        /// </summary>
        private StartTaskPreventionReason? GetStartTaskPreventionReasonIfAny(IWeighingMethod weighingMethod, bool allowStartWithoutServiceActivation = false)
        {
            // The module-unavailable reason blocks only a method other than the current task's own
            // instance, so the running task can still be continued. Any other reason value throws.
            StartMethodPreventionReason? startMethodPreventionReason = this._weighingMethodService.GetMethodStartPreventionReason(weighingMethod);
            if (startMethodPreventionReason.HasValue)
            {
                StartMethodPreventionReason startMethodPreventionReasonValue = startMethodPreventionReason.Value;
                if (startMethodPreventionReasonValue == StartMethodPreventionReason.RequiredQuantosModuleNotAvailable)
                {
                    if (this.CurrentTask == null || !ReferenceEquals(this.CurrentTask.Method, weighingMethod))
                    {
                        return StartTaskPreventionReason.RequiredQuantosModuleNotAvailable;
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Unknown StartMethodPreventionReason " + startMethodPreventionReason.Value);
                }
            }

            // 1. check if we can start a new task
            if (!this.IsActivated && !allowStartWithoutServiceActivation)
            {
                // Import and initial starts pass allowStartWithoutServiceActivation to get past
                // this check while deactivated.
                return StartTaskPreventionReason.TaskServiceIsDeactivated;
            }

            if (this.IsCurrentTaskCompleting())
            {
                return StartTaskPreventionReason.AnotherTaskIsCompleting;
            }
            return null;
        }

        /// <summary>
        /// A completion counts as running from StartCompleteTask until the current task leaves
        /// InCompletion.
        /// </summary>
        private bool IsCurrentTaskCompleting()
        {
            if (this._isStartCompleteRunning)
            {
                return true;
            }

            var currentTask = this.CurrentTask;
            if (currentTask != null && currentTask.Status == TaskStatus.InCompletion)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region public methods - Control of suspension/resuming of executor workflows

        public bool TrySuspendExecution(out Guid suspendId)
        {
            // Draw GUIDs until one is not already in use, so each suspension has its own key.
            do
            {
                suspendId = Guid.NewGuid();
            }
            while (this._suspendExecutionIds.ContainsKey(suspendId));
            
            // The ID is added before UpdateServiceState, so a non-empty ID set counts as a
            // deactivation reason.
            this._suspendExecutionIds.Add(suspendId, true);
            // Deactivation is only attempted when the workflows allow suspension.
            if (this.CanSuspendExecution)
            {
                this.UpdateServiceState();
            }

            // Still activated means the suspension did not take effect: the ID is withdrawn and
            // Guid.Empty returned. A service that was already deactivated always succeeds, even
            // when CanSuspendExecution is false.
            if (this.IsActivated)
            {
                this._suspendExecutionIds.Remove(suspendId);
                suspendId = Guid.Empty;
                Logger.InfoFormat("TrySuspendExecution failed - Number of suspension IDs: {0}", this._suspendExecutionIds.Count);
                return false;
            }

            Logger.InfoFormat("TrySuspendExecution succeeded - Number of suspension IDs: {0}", this._suspendExecutionIds.Count);
            return true;
        }

        /// <summary>
        /// Unknown or already removed IDs are ignored. The service only reactivates once every ID
        /// is gone and the other conditions in UpdateServiceState hold.
        /// </summary>
        public void ResumeExecution(Guid suspendId)
        {
            string msg = "not removed";
            if (this._suspendExecutionIds.ContainsKey(suspendId))
            {
                this._suspendExecutionIds.Remove(suspendId);
                this.UpdateServiceState();
                msg = "removed";
            }

            Logger.InfoFormat("ResumeExecution - Suspension ID {0}. Number of suspension IDs: {1}", msg, this._suspendExecutionIds.Count);
        }

        public bool CanSuspendExecution
        {
            get
            {
                // When a sample changer workflow exists it decides alone; running operations and
                // the item workflow are not consulted.
                if (this.CurrentSampleChangerWorkflow != null)
                {
                    return this.CurrentSampleChangerWorkflow.CanSuspendExecution;
                }

                if (this._operationController.IsOperationRunning<IWeighingTaskOperation>())
                {
                    return false;
                }

                if ((this.CurrentItemWorkflow != null)
                    && !(this.CurrentItemWorkflow.CanSuspendExecution))
                {
                    return false;
                }

                return true;
            }
        }

        #endregion

        #region public methods - Workflow methods

        public void HandleAutomaticProceedAllowed(bool isAllowed)
        {
            // Stored so that workflows created later get the same setting.
            this._isAutomaticProceedAllowed = isAllowed;
            this.UpdateIsAutomaticProceedAllowedOnSolutionWorkflow(isAllowed);
        }

        private void UpdateIsAutomaticProceedAllowedOnSolutionWorkflow(bool isAllowed)
        {
            var solutionSampleChangerWorkflow = this.CurrentSampleChangerWorkflow as ISolutionWorkflow;
            if (solutionSampleChangerWorkflow != null)
            {
                solutionSampleChangerWorkflow.UpdateIsAutomaticProceedAllowed(isAllowed);
            }
        }
        #endregion

        public WorkflowState WorkflowState
        {
            get { return this._currentWorkflowState; }

            private set
            {
                // Equal values raise no event.
                if (this._currentWorkflowState.Equals(value))
                {
                    return;
                }

                WorkflowState oldValue = this._currentWorkflowState;

                this._currentWorkflowState = value;

                this.WorkflowStateChanged.Raise(this, new StateChangedEventArgs<WorkflowState>(oldValue, this._currentWorkflowState));
            }
        }

        #region public methods - Finish Task

        public FinishTaskPreventionReason? CancelTask(IWeighingTask task)
        {
            // The current task must be replaced, so it goes through CancelAndStartTask. Canceling
            // it here would leave the service on a discarded task.
            if (ReferenceEquals(task, this.CurrentTask))
            {
                throw new InvalidOperationException("When the current task is canceled, CancelAndStartTask should be called instead!");
            }
            return this.CancelTaskAndStartNewTaskIfRequired(task, false);
        }

        public FinishTaskPreventionReason? CancelAndStartTask()
        {
            return this.CancelTaskAndStartNewTaskIfRequired(this.CurrentTask, true);
        }

        private FinishTaskPreventionReason? CancelTaskAndStartNewTaskIfRequired(IWeighingTask task, bool isNewTaskRequired)
        {
            var weighingTask = (IInternalWeighingTask)task;

            Logger.Info("CancelTask");

            if (this.IsCurrentTaskCompleting())
            {
                return FinishTaskPreventionReason.AnotherTaskIsCompleting;
            }

            if (!this._tasks.Contains(ParameterHelper.ThrowIfNull(weighingTask, "task")))
            {
                throw new ArgumentOutOfRangeException("task", "Task is not contained in list!");
            }

            var method = weighingTask.Method;
            if (method.LabelCuttingMode == LabelCuttingMode.AfterFinishingTask)
            {
                this._weighingDataOutput.CutLabel(() => { });
            }

            var wasNew = weighingTask.IsTemporary;
            weighingTask.Status = TaskStatus.Discarded;
            if (wasNew)
            {
                weighingTask.SetHasChanged(false);
            }

            // When a new task is required, the discarded task is not saved here. StartTask makes
            // it the previous task, and ContinueTaskInternal saves or drops it.
            if (isNewTaskRequired)
            {
                StartTaskPreventionReason? preventionReason = this.StartTask(weighingTask.Method);
                if (preventionReason != null)
                {
                    throw new InvalidOperationException(StringHelper.Format("Start task should not be prevented ('{0}' received), when current task is canceled!", preventionReason));
                }

                return null;
            }

            // Items of a discarded non-current task are unloaded after saving.
            this.SaveChanges(weighingTask);
            weighingTask.UnloadItems();

            return null;
        }

        public FinishTaskPreventionReason? StartCompleteTask(Action completionCallback)
        {
            Logger.Info("StartCompleteTask");

            if (this.IsCurrentTaskCompleting())
            {
                return FinishTaskPreventionReason.AnotherTaskIsCompleting;
            }
            
            // The task is captured so the callback works on this task even if the current task
            // changes meanwhile.
            var task = this.CurrentTask;

            // The flag is set before the status change and stays set until the output callback has
            // saved the task. Meanwhile IsCurrentTaskCompleting refuses starting, continuing and
            // canceling tasks.
            this._isStartCompleteRunning = true;

            // Completing covers the output phase. InCompletion is only set after the output result
            // has been processed.
            task.Status = TaskStatus.Completing;

            // The callback may run after this method returns, so each step takes ServiceLock
            // itself.
            this._weighingDataOutput.ExecuteAutomaticTaskCompletionOutput(
                weighingMethod: task.Method,
                weighingTask: task,
                completionCallback: () =>
                {
                    try
                    {
                        using (new LockScope(ServiceLock.Instance))
                        {
                            task.Status = TaskStatus.InCompletion;
                            this.SaveChanges(task);
                        }
                    }
                    finally
                    {
                        // The flag is cleared and completionCallback invoked even when saving
                        // throws, so a failed save does not leave completion blocked.
                        using (new LockScope(ServiceLock.Instance))
                        {
                            this._isStartCompleteRunning = false;
                        }
                        if (completionCallback != null)
                        {
                            completionCallback();
                        }
                    }
                });

            return null;
        }

        public void CancelCompleteTask()
        {
            Logger.Info("CancelCompleteTask");

            if (this._isStartCompleteRunning)
            {
                throw new InvalidOperationException("The start of a task completion is running!");
            }

            var task = this.CurrentTask;
            // An Open task has nothing to cancel. Only InCompletion returns to Open; any other
            // status throws.
            if (task.Status == TaskStatus.Open)
            {
                return;
            }

            if (task.Status != TaskStatus.InCompletion)
            {
                throw new InvalidOperationException("Current task is not InCompletion state!");
            }

            task.Status = TaskStatus.Open;

            this.SaveChanges(task);
        }

        public void FinishCompleteAndStartTask()
        {
            Logger.Info("Completed Task");

            // The completion output started by StartCompleteTask must have finished first.
            if (this._isStartCompleteRunning)
            {
                throw new InvalidOperationException("The start of a task completion is running!");
            }

            var task = this.CurrentTask;

            if (task.Status != TaskStatus.InCompletion)
            {
                throw new InvalidOperationException("Current task is not InCompletion state!");
            }

            var taskInternal = (IInternalWeighingTask)ParameterHelper.ThrowIfNull(task, "task");
            // Status must leave InCompletion before StartTask: otherwise IsCurrentTaskCompleting
            // reports AnotherTaskIsCompleting and the next task is refused. Paused also makes
            // GetRunningTaskOfMethod skip this task, so a new task is created. The commit drops
            // this task from the list once it is saved as the previous task.
            taskInternal.Status = TaskStatus.Paused;

            // Statistics are persisted from this task's items while it is still the current task,
            // before the next one starts.
            this.PersistBatchStatistics(taskInternal);

            this.StartTask(task.Method);
        }

        #endregion

        #region public methods -  Print

        public void StartPrintTaskLabel(Action completionCallback)
        {
            var task = this.CurrentTask;
            // completionCallback is invoked whatever the output result, so it must not be null.
            this._weighingDataOutput.PrintTaskLabel(task.Method, task, outputResult =>
            {
                completionCallback();
            });
        }

        public void StartPrintProtocol(Action completionCallback)
        {
            var task = this.CurrentTask;
            this._weighingDataOutput.PrintProtocol(task, outputResult =>
            {
                completionCallback();
            });
        }

        public void StartPrintBatchStatistics(BatchStatisticsIdentifier batchStatisticsIdentifier, Action completionCallback)
        {
            var weighingTask = this.CurrentTask;
            var batchStatistics = batchStatisticsIdentifier == BatchStatisticsIdentifier.Batch1 ? this.CurrentBatch1Statistics : this.CurrentBatch2Statistics;
            this._weighingDataOutput.PrintBatchStatistics(batchStatisticsIdentifier, batchStatistics, weighingTask, outputResult =>
            {
                completionCallback();
            });
        }

        public void CancelPrintOutput()
        {
            this._weighingDataOutput.CancelPrintOutput();
        }

        #endregion

        #region public methods

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "PRIRONOR.DaVinci.BusinessLogic.Methods.WeighingTaskService+TaskUpdateEnlistment")]
        public void SaveChanges(params IWeighingTask[] tasks)
        {
            // A null array does nothing; an empty array still opens and completes a transaction.
            if (tasks == null)
            {
                return;
            }

            var changedTasks = tasks.Cast<IInternalWeighingTask>().ToArray();

            Logger.Info("SaveChanges(tasks)");

            using (var scope = this._transactionScopeFactory.CreateLockTransactionScope())
            {
                // The enlistment is registered before any save, so the task list is updated in
                // Commit or Rollback of this same transaction, not here.
                var taskUpdateEnlistment = new TaskUpdateEnlistment(this, changedTasks);

                this._transactionScopeFactory.CurrentTransaction.EnlistVolatile(taskUpdateEnlistment, EnlistmentOptions.None);

                // Saves run in a fixed order: deletions of stored tasks, then stored tasks with
                // recursive changes, then inserts. A task that is both new and deleted is skipped.
                // A stored task without recursive changes is not written.
                foreach (var task in changedTasks.Where(m => !m.IsNew && m.IsDeleted))
                {
                    task.Save();
                }
                
                foreach (var task in changedTasks.Where(m => !m.IsNew && !m.IsDeleted && m.HasRecursiveChanged))
                {
                    task.Save();
                }

                foreach (var task in changedTasks.Where(m => m.IsNew && !m.IsDeleted))
                {
                    task.Save();
                }

                // Obsolete entities are removed inside the scope, so this is committed or rolled
                // back together with the task saves.
                this._methodEntitiesCleaner.RemoveObsoleteEntities(tasks);
                scope.Complete();
            }
        }
        
        /// <summary>
        /// Saves the task with method having <paramref name="methodName"/>.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="methodName"><see cref="string"/> - The name to save the task as.</param>
        /// <returns></returns>
        public IWeighingMethod SaveTaskAs(IWeighingTask task, string methodName)
        {
            Logger.InfoFormat("SaveTaskAs {0}", methodName);

            var weighingTask = (WeighingTask)ParameterHelper.ThrowIfNull(task, "task");
            var nameOfNewMethod = ParameterHelper.ThrowIfNullOrEmpty(methodName, "methodName");

            // Names must be unique across all methods. string.Equals compares ordinally and
            // case-sensitively.
            if (this._weighingMethodService.Methods.Any(existingMethod => nameOfNewMethod.Equals(existingMethod.MethodName)))
            {
                throw new ArgumentOutOfRangeException("methodName", "Name has to be unique!");
            }

            IWeighingMethod oldMethod = weighingTask.Method;
            IInternalWeighingMethod newMethod = (IInternalWeighingMethod)weighingTask.ExtractNewMethod();
            newMethod.MethodName = nameOfNewMethod;
            // The new method inherits the lock state of the old one.
            newMethod.SetLocked(oldMethod.Locked);

            // The method save, the task switch and the task save share one scope, so none of them
            // is kept alone.
            using (var scope = this._transactionScopeFactory.CreateLockTransactionScope())
            {
                this._weighingMethodService.SaveChanges(false, newMethod);
                weighingTask.SwitchToExtracted(newMethod);

                this.SaveChanges(weighingTask);

                if (oldMethod.Status == MethodStatus.Historicized)
                {
                    // Because the old method got saved before the new one, there may be kept a historicized instance of the method, which has to be deleted.
                    ((IInternalWeighingMethod)oldMethod).MarkAsDeleted();
                    ((IWeighingMethodService)this._weighingMethodService).SaveChanges(oldMethod);
                }

                scope.Complete();
            }

            return newMethod;
        }
        #endregion

        #region public methods - Workflow handling

        public void HandleItemChangeFinished()
        {
            // Completion starts only when automatic completion is enabled and every item has
            // results for all steps or is excluded. An empty item list counts as complete.
            if (!this.IsAutomaticTaskCompletionEnabled() || !this.AreAllItemsOfCurrentTaskCompleted())
            {
                return;
            }

            // Nothing happens while a workflow is still processing; a later call checks again.
            if (this._currentItemWorkflow != null && this._currentItemWorkflow.IsProcessing)
            {
                return;
            }

            var currentSampleChangerWorkflow = this._currentSampleChangerWorkflow;
            if (currentSampleChangerWorkflow != null && currentSampleChangerWorkflow.WorkflowState != null && currentSampleChangerWorkflow.WorkflowState.IsProcessing)
            {
                return;
            }

            using (new LockScope(ServiceLock.Instance))
            {
                this.StartAndFinishCompleteTaskAndFireStateChanged();
            }
        }

        private void StartAndFinishCompleteTaskAndFireStateChanged()
        {
            // Keeps a second item change from queueing another completion while one is pending or
            // running.
            if (this._isStartAndFinishCompleteRunning)
            {
                return;
            }

            this._isStartAndFinishCompleteRunning = true;

            // The work is queued, so this method returns while the caller still holds ServiceLock.
            // The queued code takes the lock on its own.
            BlUtilities.Task.QueueBusinessTask(
                delegate
                {
                    // Listeners learn that completion is running before the lock is taken.
                    this.FireTaskCompletionStateChanged(true);

                    Action finalAction;
                    FinishTaskPreventionReason? startFinishTaskPreventionReason;
                    using (new LockScope(ServiceLock.Instance))
                    {
                        // finalAction runs as StartCompleteTask's callback. It finishes the task
                        // and starts the next one, reports that completion is over, and clears the
                        // guard.
                        finalAction = () =>
                        {
                            using (new LockScope(ServiceLock.Instance))
                            {
                                this.FinishCompleteAndStartTask();
                            }

                            this.FireTaskCompletionStateChanged(false);

                            using (new LockScope(ServiceLock.Instance))
                            {
                                this._isStartAndFinishCompleteRunning = false;
                            }
                        };

                        startFinishTaskPreventionReason = this.StartCompleteTask(finalAction);
                    }

                    // When StartCompleteTask refused, finalAction never runs, so the running state
                    // and the guard are reset here instead.
                    if (startFinishTaskPreventionReason.HasValue)
                    {
                        this.FireTaskCompletionStateChanged(false);
                        using (new LockScope(ServiceLock.Instance))
                        {
                            this._isStartAndFinishCompleteRunning = false;
                        }
                    }
                },
                "WeighingTaskService.HandleItemChangeFinished");
        }

        private bool IsAutomaticTaskCompletionEnabled()
        {
            var currentMethodAutomaticTaskCompletionConfigurationProvider = this._currentTask.Method as IAutomaticTaskCompletionConfigurationProvider;
            return currentMethodAutomaticTaskCompletionConfigurationProvider != null
                && currentMethodAutomaticTaskCompletionConfigurationProvider.AutomaticTaskCompletionConfiguration.IsAutomaticTaskCompletionEnabled;
        }

        private bool AreAllItemsOfCurrentTaskCompleted()
        {
            bool allTasksAreCompleted = this._currentTask.Items.Cast<IInternalWeighingResultItem>().All(
                item => item.HasResultForAllWeighingSteps ||
                        item.Excluded);
            return allTasksAreCompleted;
        }
        #endregion

        #region private methods

        private List<IInternalWeighingTask> LoadTasks()
        {
            // Only Open and InCompletion tasks are loaded; Union keeps an entity returned by both
            // queries once.
            var taskEntities = this._methodDataAccessLayer.TaskEntityRepository.SelectByStatus((int)TaskStatus.Open).Union(
                               this._methodDataAccessLayer.TaskEntityRepository.SelectByStatus((int)TaskStatus.InCompletion));

            var weighingTasks = taskEntities.Select(taskEntity => this._taskFactory.CreateTaskFromEntity((IInternalWeighingMethod)this._weighingMethodService.LookupMethod(taskEntity.MethodId), taskEntity, this)).ToList();
            return weighingTasks;
        }
        
        private void StartInitialTask()
        {
            // Fallback order: last used method group, then the startup method, then the first
            // method by translated name that can be started.
            var tryStartLastUsedMethodSuccess = this.TryStartLastUsedTask();

            if (!tryStartLastUsedMethodSuccess)
            {
                var method = this.GetStartupMethod();

                var tryStartingAndContinuingMethodSuccess = this.StartOrContinueTaskByMethod(method);

                if (!tryStartingAndContinuingMethodSuccess)
                {
                    this.StartAlphabeticallyFirstTaskWhichCanBeStarted();
                }
            }
        }

        private IWeighingMethod GetStartupMethod()
        {
            // id.HasValue keeps a method without an ID from ever matching.
            var method = this._weighingMethodService.Methods.FirstOrDefault(
                m =>
                {
                    var id = m.MethodId;
                    var startupMethod = SystemSettings.Balance.StartupMethod;
                    return id == startupMethod && id.HasValue;
                });

            if (method != null)
            {
                return method;
            }

            var generalWeighingMethod = this._weighingMethodService.Methods.OfType<IGeneralWeighingMethod>().FirstOrDefault();

            if (generalWeighingMethod != null)
            {
                return generalWeighingMethod;
            }

            // First throws when no methods exist at all.
            IWeighingMethod firstMethod = this._weighingMethodService.Methods.First();

            return firstMethod;
        }

        private bool StartOrContinueTaskByMethod(IWeighingMethod method, bool allowStartWithoutServiceActivation = false)
        {
            // An existing task of the group is continued instead of creating a second one.
            var taskWithSameMethodGroup = this._tasks.FirstOrDefault(
                    task => task.Method.MethodGroup == ParameterHelper.ThrowIfNull(method, "method").MethodGroup);

            var success = false;

            if (taskWithSameMethodGroup != null)
            {
                var startTaskPreventionReason = this.ContinueTaskInternal(taskWithSameMethodGroup, allowStartWithoutServiceActivation);
                if (startTaskPreventionReason.HasValue)
                {
                    Logger.WarnFormat("The task of method '{0} (type: '{1}')' could not be continued: {2}", method.MethodName, method.MethodType, startTaskPreventionReason);
                }
                success = !startTaskPreventionReason.HasValue;
            }
            else
            {
                var startTaskPreventionReason = this.StartTaskInternal(method, allowStartWithoutServiceActivation);
                if (startTaskPreventionReason.HasValue)
                {
                    Logger.WarnFormat("The task of method '{0} (type: '{1}')' could not be started: {2}", method.MethodName, method.MethodType, startTaskPreventionReason);
                }
                success = !startTaskPreventionReason.HasValue;
            }

            return success;
        }

        private void CancelCurrentTaskAndSwitchToDummyTask()
        {
            Logger.Debug("PauseCurrentTaskAndSwitchToDummyTask");

            // Handlers are detached first so events of the canceled task no longer reach
            // listeners.
            this._currentTask.PropertyChanged -= this.OnCurrentTaskPropertyChanged;
            if (this._currentItem != null)
            {
                this._currentItem.PropertyChanged -= this.OnCurrentItemPropertyChanged;
            }

            // cancel the current task 
            var canceledTask = this._currentTask;

            // The dummy gets a clone of the method, so disposing it later leaves the real method
            // untouched.
            var clonedMethod = (IInternalWeighingMethod)canceledTask.Method.Clone();

            var newTask = this._taskFactory.CreateTask(clonedMethod, this);

            // The dummy becomes current before the save, so the commit treats the canceled task as
            // non-current: it unloads its items and disposes it.
            this._currentTask = newTask;

            canceledTask.Status = TaskStatus.Discarded;

            this.SaveChanges(canceledTask);

            this.ReleaseCurrentItemWorkflow();
            this.ReleaseCurrentSampleChangerWorkflow();

            canceledTask.UnloadItems();

            // The screens follow the dummy and leave the canceled task, whose method the import may
            // delete and dispose.
            this.FireCurrentTaskChanged();
        }

        private void DiscardDummyTaskAndStartInitialTask()
        {
            Logger.Debug("DiscardDummyTaskAndStartInitialTask");

            // Stop dummy task
            this._currentTask.PropertyChanged -= this.OnCurrentTaskPropertyChanged;
            if (this._currentItem != null)
            {
                this._currentItem.PropertyChanged -= this.OnCurrentItemPropertyChanged;
            }

            var initialTask = this._currentTask;
            var dummyTaskMethod = initialTask.Method;
            // Cleared before the new start, so ContinueTaskInternal finds no previous task to
            // pause or cancel.
            this._currentTask = null;
            initialTask.Dispose();
            // The dummy's method is the clone made for it and is disposed together with it.
            dummyTaskMethod.Dispose();

            // Start initial task
            if (this._tryStartLastUsedMethod)
            {
                // Only the last used group is tried here. The startup method step of
                // StartInitialTask is skipped.
                var tryStartLastUsedMethodSuccess = this.TryStartLastUsedTask(true);

                if (!tryStartLastUsedMethodSuccess)
                {
                    this.StartAlphabeticallyFirstTaskWhichCanBeStarted(true);
                }
            }
            else
            {
                this.StartAlphabeticallyFirstTaskWhichCanBeStarted(true);
            }
        }

        private void StartAlphabeticallyFirstTaskWhichCanBeStarted(bool allowStartWithoutServiceActivation = false)
        {
            // Methods are ordered by translated name, so the choice depends on the current
            // language. The first one that starts or continues wins.
            var orderedMethods = this._weighingMethodService.Methods
                                .OrderBy(method => this._localization.Translate(method.MethodName));

            using (var orderedMethodsEnumerator = orderedMethods.GetEnumerator())
            {
                var success = false;
                while (!success && orderedMethodsEnumerator.MoveNext())
                {
                    success = this.StartOrContinueTaskByMethod(orderedMethodsEnumerator.Current, allowStartWithoutServiceActivation);
                }

                // The service then has no new current task; this is only logged.
                if (!success)
                {
                    Logger.Error("No method is available which can be started!");
                }
            }
        }

        private bool TryStartLastUsedTask(bool allowStartWithoutServiceActivation = false)
        {
            bool success = false;

            var lastUsedMethod = this._weighingMethodService.Methods.FirstOrDefault(
                                    method => method.MethodGroup == SystemSettings.Balance.StartupMethod);

            if (lastUsedMethod != null)
            {
                success = this.StartOrContinueTaskByMethod(lastUsedMethod, allowStartWithoutServiceActivation);
            }

            return success;
        }

        private void UpdateServiceState()
        {
            // Any reason deactivates the service, with the reasons joined into the log trigger,
            // e.g. "_isImporting / _application.GuiUser == null". With no reason the service
            // activates, which includes the first initialization.
            var reasons = new List<string>();

            if (this._isImporting)
            {
                reasons.Add("_isImporting");
            }

            if (this._suspendExecutionIds.Count != 0)
            {
                reasons.Add("_suspendExecutionIds.Count != 0");
            }

            if (this._application.GuiUser == null)
            {
                reasons.Add("_application.GuiUser == null");
            }

            if (this._application.OperationState != OperationState.User)
            {
                reasons.Add("_application.OperationState != OperationState.User");
            }

            if (this._application.BlockState != BlockState.Unblocked)
            {
                reasons.Add("_application.BlockState != BlockState.Unblocked");
            }

            if (this._serviceModeController.IsLarsConnected)
            {
                reasons.Add("_serviceModeController.IsLarsConnected");
            }
            
            var shouldBeDeactivated = reasons.Any();

            if (shouldBeDeactivated)
            {
                var trigger = string.Join(" / ", reasons.ToArray());
                this.Deactivate(trigger);
            }
            else
            {
                this.Activate();
            }
        }

        private void UpdateCurrentWeighingTaskWithResults()
        {
            this.UpdateCurrentWeighingTaskWithResults(this.CurrentTask as IInternalWeighingTaskWithResults);
        }

        private void UpdateCurrentWeighingTaskWithResults(IInternalWeighingTaskWithResults weighingTaskWithResults)
        {
            if (ReferenceEquals(this._currentWeighingTaskWithResults, weighingTaskWithResults))
            {
                return;
            }

            if (this._currentWeighingTaskWithResults != null)
            {
                this._currentWeighingTaskWithResults.AddResultRunningChanged -= this.OnCurrentWeighingTaskWithResultAddResultRunningChanged;
                this._currentWeighingTaskWithResults.ResultAdded -= this.OnCurrentWeighingTaskWithResultsResultAdded;
                this._currentWeighingTaskWithResults.ResultDiscarded -= this.OnCurrentWeighingTaskWithResultsResultDiscarded;
                // The old task loses the process-result hook, so its results no longer trigger
                // automatic item label output here.
                this._currentWeighingTaskWithResults.ExtensionToProcessResult = null;
            }

            this._currentWeighingTaskWithResults = weighingTaskWithResults;

            if (this._currentWeighingTaskWithResults != null)
            {
                this._currentWeighingTaskWithResults.AddResultRunningChanged += this.OnCurrentWeighingTaskWithResultAddResultRunningChanged;
                this._currentWeighingTaskWithResults.ResultAdded += this.OnCurrentWeighingTaskWithResultsResultAdded;
                this._currentWeighingTaskWithResults.ResultDiscarded += this.OnCurrentWeighingTaskWithResultsResultDiscarded;
                this._currentWeighingTaskWithResults.ExtensionToProcessResult = this.OnCurrentWeighingTaskWithResultsProcessResult;
            }
        }

        private void CreateNewWeighingItemWorkflowIfRequired()
        {
            if (this.CurrentItemWorkflow != null)
            {
                this.CurrentItemWorkflow.WorkflowAddResultFinished -= this.OnWorkflowAddResultFinished;
                // Setting null disposes the old workflow through the setter.
                this.CurrentItemWorkflow = null;
            }

            var weighingItemWorkflow = this._weighingItemWorkflowFactory.CreateNewWeighingItemWorkflowIfRequired(this.CurrentTask, this, !this._initialized);
            this.CurrentItemWorkflow = weighingItemWorkflow;
            if (this.CurrentItemWorkflow != null)
            {
                this.CurrentItemWorkflow.WorkflowAddResultFinished += this.OnWorkflowAddResultFinished;
            }
        }

        private void OnWorkflowAddResultFinished(object sender, WeighingResultAddedEventArgs weighingResultAddedEventArgs)
        {
            if (this._disposed)
            {
                return;
            }

            this.FireWorkflowResultReceived(weighingResultAddedEventArgs);
        }

        private void CreateNewSampleChangerWorkflowIfRequired()
        {
            if (this.CurrentSampleChangerWorkflow != null)
            {
                this.CurrentSampleChangerWorkflow = null;
            }
            this.CurrentSampleChangerWorkflow = this._sampleChangerWorkflowFactory.CreateNewSampleChangerWorkflowIfRequired(this.CurrentTask, this);
            // A new solution workflow gets the stored automatic-proceed flag.
            this.UpdateIsAutomaticProceedAllowedOnSolutionWorkflow(this._isAutomaticProceedAllowed);
        }
        #endregion

        #region event handler

        private void OnOutputProgressChanged(object sender, ProgressEventArgs progressEventArgs)
        {
            if (this._disposed)
            {
                return;
            }

            this.FireOutputProgressChanged(progressEventArgs);
        }

        private void OnCurrentWeighingTaskWithResultAddResultRunningChanged(object sender, StateChangedEventArgs e)
        {
            if (this._disposed)
            {
                return;
            }

            this.WorkflowState = this.WorkflowState.ChangeAddResultRunning(e.NewState);
        }

        private void OnCurrentWeighingTaskWithResultsResultAdded(object sender, ResultAddedEventArgs resultAddedEventArgs)
        {
            if (this._disposed)
            {
                return;
            }
            this.UpdateBatchStatistics((IInternalWeighingTask)this.CurrentTask, true);
            this.FireResultAdded(resultAddedEventArgs);
        }

        private void OnCurrentWeighingTaskWithResultsResultDiscarded(object sender, ResultDiscardedEventArgs resultDiscardedEventArgs)
        {
            if (this._disposed)
            {
                return;
            }

            this.FireResultDiscarded(resultDiscardedEventArgs);
        }

        private void OnCurrentTaskItemsCollectionChanged(object sender, EventArgs e)
        {
            if (this._disposed)
            {
                return;
            }

            // Keeps the item workflow on the task's current item when the item collection changes.
            if (this._currentItemWorkflow != null)
            {
                this._currentItemWorkflow.UpdateCurrentItem(this._currentTask.CurrentItem);
            }
        }

        private void OnApplicationOperationStateChanged(object sender, OperationStateChangedEventArgs operationStateChangedEventArgs)
        {
            ServiceLock.Instance.DoSafe(this.UpdateServiceState);
        }

        private void OnApplicationBlockStateChanged(object sender, EventArgs args)
        {
            ServiceLock.Instance.DoSafe(this.UpdateServiceState);
        }

        private void OnApplicationGuiUserChanged(object sender, EventArgs e)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                Action action = null;
                // Evaluated first, so after logout the service is deactivated before the save is
                // queued.
                this.UpdateServiceState();
                var task = this.CurrentTask;
                // After logout (no GUI user), unsaved changes of the task or its items are saved
                // on the BusinessWorker. The task is captured now, and the lock is taken again
                // when the work runs.
                if (this._application != null && task != null && this._application.GuiUser == null
                    && (task.HasChanged || task.Items.Any(i => i.HasChanged)))
                {
                    IWorker worker = ServiceLocator.Default.GetInstance<IWorker>("BusinessWorker");
                    action = action ?? (Action)delegate
                    {
                        using (new LockScope(ServiceLock.Instance))
                        {
                            this.SaveChanges(task);
                        }
                    };
                    worker.DoTask(action);
                }
            }
        }

        private void OnOperationControllerRunningOperationsChanged(object sender, EventArgs args)
        {
            ServiceLock.Instance.DoSafe(this.UpdateServiceState);
        }

        private void OnServiceModeControllerIsLarsConnectedChanged(object sender, EventArgs args)
        {
            ServiceLock.Instance.DoSafe(this.UpdateServiceState);
        }
        
        private WeighingMethodUsage OnWeighingMethodServiceEvaluateMethodUsage(IWeighingMethod methodToBeEvaluated, bool considerMethodGroup)
        {
            foreach (var task in this.Tasks)
            {
                bool isMatching;
                // With considerMethodGroup any version of the group matches; otherwise only the
                // exact instance does. The first matching task decides.
                if (considerMethodGroup)
                {
                    isMatching = task.Method.MethodGroup == methodToBeEvaluated.MethodGroup;
                }
                else
                {
                    isMatching = ReferenceEquals(task.Method, methodToBeEvaluated);
                }

                if (isMatching)
                {
                    return ReferenceEquals(task, this.CurrentTask) ? WeighingMethodUsage.UsedByTheCurrentTask : WeighingMethodUsage.UsedByAPausedTask;
                }
            }

            return WeighingMethodUsage.NotUsedByAnyTask;
        }

        private void OnWeighingMethodServiceSwitchCurrentTaskToNewMethodVersion(IWeighingMethod newMethod)
        {
            var currentTask = (IInternalWeighingTask)this.CurrentTask;
            // Item change notifications are suspended during the switch and resumed bulked in
            // finally, even if the switch throws.
            ExecuteWithDelayedPropertyChangedNotification(
                                currentTask.Items.OfType<IDatabaseObject<ItemEntity>>().ToList(),
                                () => currentTask.DelayPropertyChangedNotificationFor(
                                    () =>
                                    {
                                        currentTask.SwitchToVersion(newMethod);

                                        // Temporary tasks are switched but not saved.
                                        if (!currentTask.IsTemporary)
                                        {
                                            this.SaveChanges(currentTask);
                                        }
                                    }));

            // Antistatic settings, item workflow and statistics are refreshed for the new method
            // version.
            this.SetAntistaticConfiguration(this.IsActivated);
            this.CreateNewWeighingItemWorkflowIfRequired();
            this.UpdateBatchStatistics(currentTask, true);
        }

        private static void ExecuteWithDelayedPropertyChangedNotification<TEntity>(IList<IDatabaseObject<TEntity>> dbObjects, Action action) where TEntity : class, new()
        {
            dbObjects.DoForEach(dbo => dbo.SuspendChangedNotifications());
            try
            {
                action.Invoke();
            }
            finally
            {
                dbObjects.DoForEach(dbo => dbo.ResumeChangedNotificationsBulked());
            }
        }

        private IWeighingMethod[] OnWeighingMethodServicePrepareDeletionOfMethod(IWeighingMethod methodToDelete)
        {
            var methods = new List<IWeighingMethod> { methodToDelete };
            var tasksToSave = new List<IWeighingTask>();

            // Every task of the group is marked deleted and saved; the commit then removes and
            // disposes them.
            foreach (WeighingTask task in this.Tasks.OfType<WeighingTask>().Where(task => task.Method.MethodGroup == methodToDelete.MethodGroup))
            {
                methods.Add(task.Method);
                task.MarkAsDeleted();
                tasksToSave.Add(task);
            }

            this.SaveChanges(tasksToSave.ToArray());

            // The result also holds the method versions used by these tasks, without duplicates.
            return methods.Distinct().ToArray();
        }

        private IWeighingMethod[] OnWeighingMethodServiceRetrieveMethodsOfTasks()
        {
            var weighingMethods = this.Tasks.Select(task => task.Method);
            return weighingMethods.Distinct().ToArray();
        }

        private void OnCurrentWeighingTaskWithResultsProcessResult(IWeighingMethod weighingMethod, IWeighingResultItem weighingResultItem, Action resultProcessedCallback)
        {
            this._weighingDataOutput.ExecuteAutomaticItemLabelOutput(weighingMethod, weighingResultItem, resultProcessedCallback);
        }
        #endregion

        #region safe events

        private void FireActivationChanged()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("OnActivationChanged()");
            }

            var handler = this.ActivationChanged;
            if (handler != null)
            {
                handler(this, null);
            }
        }
        
        private void FireTaskCollectionChanged()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("OnTaskCollectionChanged()");
            }

            var handler = this.TaskCollectionChanged;
            if (handler != null)
            {
                handler(this, null);
            }
        }

        private void FireTaskStarted()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("OnTaskStarted()");
            }

            var handler = this.TaskStarted;
            if (handler != null)
            {
                handler(this, null);
            }
        }

        private void FireCurrentTaskChanged()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("OnCurrentTaskChanged()");
            }

            var handler = this.CurrentTaskChanged;
            if (handler != null)
            {
                handler(this, null);
            }
        }

        private void FireCurrentTasksPropertyChanged(PropertyChangedEventArgs e)
        {
            Logger.Debug("OnCurrentTasksPropertyChanged()");
            this.CurrentTasksPropertyChanged.Raise(this, e);
        }

        private void FireCurrentItemChanged()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("OnCurrentItemChanged()");
            }

            var handler = this.CurrentItemChanged;
            if (handler != null)
            {
                handler(this, null);
            }
        }

        private void FireItemChanged(IWeighingItem weighingItem)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("OnItemChanged()");
            }

            var handler = this.ItemChanged;
            if (handler != null)
            {
                handler(this, new ItemChangedEventArgs(weighingItem.ItemId));
            }
        }

        private void FireResultAdded(ResultAddedEventArgs resultAddedEventArgs)
        {

            if (this.ResultAdded != null && !this._disposed)
            {
                this.ResultAdded(this, resultAddedEventArgs);
            }
        }

        private void FireResultDiscarded(ResultDiscardedEventArgs resultDiscardedEventArgs)
        {
            if (this.ResultDiscarded != null && !this._disposed)
            {
                this.ResultDiscarded(this, resultDiscardedEventArgs);
            }
        }

        private void FireOutputProgressChanged(ProgressEventArgs args)
        {
            if (this.OutputProgressChanged != null && !this._disposed)
            {
                this.OutputProgressChanged(this, args);
            }
        }

        private void FireCurrentItemWorkflowChanged()
        {
            if (this.CurrentItemWorkflowChanged != null && !this._disposed)
            {
                this.CurrentItemWorkflowChanged(this, new EventArgs());
            }
        }

        private void FireCurrentSampleChangerWorkflowChangedChanged()
        {
            if (this.CurrentSampleChangerWorkflowChanged != null && !this._disposed)
            {
                this.CurrentSampleChangerWorkflowChanged(this, new EventArgs());
            }
        }

        private void FireWorkflowResultReceived(WeighingResultAddedEventArgs weighingResultAddedEventArgs)
        {
            if (this.WorkflowAddResultReceived != null)
            {
                this.WorkflowAddResultReceived(this, weighingResultAddedEventArgs);
            }
        }

        private void FireTaskCompletionStateChanged(bool isRunning)
        {
            if (this.TaskCompletionStateChanged != null && !this._disposed)
            {
                this.TaskCompletionStateChanged(this, new TaskCompletionStateChangedEventArgs(isRunning));
            }
        }

        #endregion

        #region Dispose pattern
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region private Dispose methods

        private void Dispose(bool disposing)
        {            
            if (!this._disposed)
            {
                if (disposing)
                {
                    // The current task's handler is removed before deactivating.
                    if (this._currentTask != null)
                    {
                        this._currentTask.PropertyChanged -= this.OnCurrentTaskPropertyChanged;
                    }
                    
                    // Runs while _disposed is still false, since Deactivate does nothing once the
                    // flag is set.
                    this.Deactivate("Disposing.");

                    this.ReleaseCurrentItemWorkflow();
                    this.ReleaseCurrentSampleChangerWorkflow();

                    this.UnregisterWeighingMethodServiceExtensions();

                    this.DetachFromEventsForActivationStateChange();

                    this.ReleaseTasks();
                }
            }

            this._disposed = true;
        }

        private void ReleaseTasks()
        {
            if (this._tasks == null)
            {
                return;
            }

            // A copy is disposed after the list is cleared, so the list is already empty while the
            // tasks are disposed.
            var allTasks = this._tasks.ToList();

            this._tasks.Clear();

            foreach (IInternalWeighingTask task in allTasks)
            {
                task.Dispose();
            }
        }

        private void ReleaseCurrentItemWorkflow()
        {
            if (this._currentItemWorkflow == null)
            {
                return;
            }
            
            this._currentItemWorkflow.WorkflowAddResultFinished -= this.OnWorkflowAddResultFinished;
            this._currentItemWorkflow.Dispose();
            this._currentItemWorkflow = null;
        }

        private void ReleaseCurrentSampleChangerWorkflow()
        {
            if (this._currentSampleChangerWorkflow == null)
            {
                return;
            }
            
            this._currentSampleChangerWorkflow.ProcessStateChanged -= this.OnCurrentSampleChangerWorkflowProcessStateChanged;
            // The sample changer workflow must implement IDisposable, or the cast throws.
            var disposable = (IDisposable)this._currentSampleChangerWorkflow;
            disposable.Dispose();
            this._currentSampleChangerWorkflow = null;
        }
        #endregion

        #region IBatchStatisticsService

        /// <summary>
        /// Deletes the stored batch 1 statistic of the group and recalculates without raising the
        /// event. CurrentBatchStatisticsHasChanged is then raised once, even when both values are
        /// null.
        /// </summary>
        public void ResetBatch1StatisticOfMethod(Int64 methodGroup)
        {
            this._batchStatisticsAccessService.DeleteBatchStatistic(methodGroup, 1);

            var currentTask = (IInternalWeighingTask)this.CurrentTask;
            this.UpdateBatchStatistics(currentTask, false);

            this.CurrentBatchStatisticsHasChanged.WhenNotNull(handler => handler(this, new EventArgs()));
        }

        public void ResetBatch2StatisticOfMethod(Int64 methodGroup)
        {
            this._batchStatisticsAccessService.DeleteBatchStatistic(methodGroup, 2);

            var currentTask = (IInternalWeighingTask)this.CurrentTask;
            this.UpdateBatchStatistics(currentTask, false);

            this.CurrentBatchStatisticsHasChanged.WhenNotNull(handler => handler(this, new EventArgs()));
        }

        public BatchStatistics CurrentBatch1Statistics
        {
            get
            {
                return this._batch1Statistics;
            }
        }

        public BatchStatistics CurrentBatch2Statistics
        {
            get
            {
                return this._batch2Statistics;
            }
        }

        public bool HasActiveBatch1StatisticWithData(Int64 methodGroup)
        {
            return (this._batchStatisticsAccessService.GetBatchStatistic(methodGroup, 1) != null);
        }

        public bool HasActiveBatch2StatisticWithData(Int64 methodGroup)
        {
            return (this._batchStatisticsAccessService.GetBatchStatistic(methodGroup, 2) != null);
        }

        /// <summary>
        /// Statistics come from the given task's items only. A disabled batch leaves its field
        /// null: batch 1 on and batch 2 off gives _batch2Statistics == null. The event is raised
        /// only when at least one value is set.
        /// </summary>
        protected void UpdateBatchStatistics(IInternalWeighingTask task, bool sendChangedEvent)
        {
            var batch1Process = new BatchStatisticStatisticCalculateProcess(this._batchStatisticsCalculator);
            var batch2Process = new BatchStatisticStatisticCalculateProcess(this._batchStatisticsCalculator);

            var calculator = new BatchStatisticsStrategy(this._batchStatisticsCalculator, batch1Process, batch2Process);
            calculator.Process(task);

            this._batch1Statistics = batch1Process.BatchStatistics;
            this._batch2Statistics = batch2Process.BatchStatistics;

            if (sendChangedEvent)
            {
                if (this._batch1Statistics != null || this._batch2Statistics != null)
                {
                    this.CurrentBatchStatisticsHasChanged.WhenNotNull(handler => handler(this, new EventArgs()));
                }
            }
        }

        protected void PersistBatchStatistics(IInternalWeighingTask task)
        {
            var process = new BatchStatisticPersistProcess(this._batchStatisticsCalculator, this._batchStatisticsAccessService);
            // One process object serves both batches; it is told the batch number, 1 or 2.
            var calculator = new BatchStatisticsStrategy(this._batchStatisticsCalculator, process, process);
            calculator.Process(task);
        }

        #region BatchStatisticsStrategy

        private class BatchStatisticsStrategy
        {
            private readonly IBatchStatisticsCalculator _batchStatisticsCalculator;
            private readonly IBatchStatisticsStrategyProcess _batch1Process;
            private readonly IBatchStatisticsStrategyProcess _batch2Process;

            public BatchStatisticsStrategy(
                IBatchStatisticsCalculator batchStatisticsCalculator,
                IBatchStatisticsStrategyProcess batch1Process,
                IBatchStatisticsStrategyProcess batch2Process)
            {
                this._batchStatisticsCalculator = batchStatisticsCalculator;

                this._batch1Process = batch1Process;
                this._batch2Process = batch2Process;
            }

            public void Process(IInternalWeighingTask task)
            {
                // Tasks without results, and methods without statistics configuration, are
                // skipped.
                var taskWithResults = task as IWeighingTaskWithResults;

                var configuration = GetBatchStatisticsConfiguration(taskWithResults);

                if (configuration == null)
                {
                    return;
                }

                if (!configuration.IsBatch1StatisticEnabled && !configuration.IsBatch2StatisticEnabled)
                {
                    return;
                }

                // Both batches use the units of the first item's template. First throws when a
                // task with enabled statistics has no items.
                IWeighingResultItemTemplate template = (IWeighingResultItemTemplate)taskWithResults.Items.First().ItemTemplate;

                // The shared calculator is initialised with these units before either batch is
                // calculated.
                this._batchStatisticsCalculator.InitBatchStatisticsCalculator(template.DisplayUnit, template.CustomUnit);

                this.ProcessBatchStatistic1IfEnabled(configuration, taskWithResults);
                this.ProcessBatchStatistic2IfEnabled(configuration, taskWithResults);
            }

            private static BatchStatisticsConfiguration GetBatchStatisticsConfiguration(IWeighingTaskWithResults task)
            {
                if (task == null)
                {
                    return null;
                }

                var batchStatisticsConfigurationProvider = task.Method as IBatchStatisticsConfigurationProvider;

                if (batchStatisticsConfigurationProvider == null)
                {
                    return null;
                }

                return batchStatisticsConfigurationProvider.BatchStatisticsConfiguration;
            }

            private void ProcessBatchStatistic1IfEnabled(BatchStatisticsConfiguration configuration, IWeighingTaskWithResults task)
            {
                if (!configuration.IsBatch1StatisticEnabled)
                {
                    return;
                }

                if (this._batch1Process == null)
                {
                    return;
                }

                this._batch1Process.Process(task.Items.Cast<IWeighingResultItem>().ToList(), task.Method.MethodGroup, 1);
            }

            private void ProcessBatchStatistic2IfEnabled(BatchStatisticsConfiguration configuration, IWeighingTaskWithResults task)
            {
                if (!configuration.IsBatch2StatisticEnabled)
                {
                    return;
                }

                if (this._batch2Process == null)
                {
                    return;
                }

                this._batch2Process.Process(task.Items.Cast<IWeighingResultItem>().ToList(), task.Method.MethodGroup, 2);
            }
        }
        #endregion

        #region IBatchStatisticsStrategyProcess
        private interface IBatchStatisticsStrategyProcess
        {
            void Process(IList<IWeighingResultItem> items, Int64 methodGroup, Int32 batchNumber);
        }
        
        private class BatchStatisticStatisticCalculateProcess : IBatchStatisticsStrategyProcess
        {
            private readonly IBatchStatisticsCalculator _batchStatisticsCalculator;

            public BatchStatisticStatisticCalculateProcess(IBatchStatisticsCalculator batchStatisticsCalculator)
            {
                this._batchStatisticsCalculator = batchStatisticsCalculator;
            }

            public void Process(IList<IWeighingResultItem> items, Int64 methodGroup, Int32 batchNumber)
            {
                this.BatchStatistics = this._batchStatisticsCalculator.CalculateBatchStatistics(items, methodGroup, batchNumber);
            }

            public BatchStatistics BatchStatistics { get; private set; }
        }
        
        private class BatchStatisticPersistProcess : IBatchStatisticsStrategyProcess
        {
            private readonly IBatchStatisticsCalculator _batchStatisticsCalculator;
            private readonly IBatchStatisticsAccessService _accessService;

            public BatchStatisticPersistProcess(IBatchStatisticsCalculator batchStatisticsCalculator, IBatchStatisticsAccessService accessService)
            {
                this._batchStatisticsCalculator = batchStatisticsCalculator;
                this._accessService = accessService;
            }

            public void Process(IList<IWeighingResultItem> items, Int64 methodGroup, Int32 batchNumber)
            {
                // A stored row is ensured before the calculated entity is written as an update.
                this._accessService.EnsureBatchStatisticExists(methodGroup, batchNumber);
                var batchStatistic = this._batchStatisticsCalculator.CalculateBatchStatisticEntity(items, methodGroup, batchNumber);
                // Adds one to the count in the entity returned by the calculator, e.g. 4 becomes
                // 5, for each enabled batch.
                batchStatistic.TaskCount++;
                this._accessService.UpdateBatchStatistic(batchStatistic);
            }
        }
        #endregion
        #endregion

        #region TaskUpdateEnlistment
        private class TaskUpdateEnlistment : IEnlistmentNotification
        {
            private readonly WeighingTaskService _weighingTaskService;
            private readonly IList<IInternalWeighingTask> _tasksToUpdate;

            public TaskUpdateEnlistment(WeighingTaskService weighingTaskService, params IInternalWeighingTask[] tasksToUpdate)
            {
                this._weighingTaskService = weighingTaskService;
                this._tasksToUpdate = tasksToUpdate;
            }

            /// <summary>
            /// In doubt, the task list is left unchanged.
            /// </summary>
            public void InDoubt(IEnlistment enlistment)
            {
                enlistment.Done();
            }

            /// <summary>
            /// Always votes prepared; the task list only changes in Commit or Rollback.
            /// </summary>
            public void Prepare(IPreparingEnlistment preparingEnlistment)
            {
                preparingEnlistment.Prepared();
            }

            /// <summary>
            /// Runs only after the transaction commits, so the in-memory task list changes only for
            /// saves that reached storage. Deleted, discarded and paused tasks leave the list and
            /// are disposed. Any other task not yet listed is added.
            /// </summary>
            public void Commit(IEnlistment enlistment)
            {
                var tasksToDispose = new List<IDisposable>();

                var anyChanges = false;
                foreach (IInternalWeighingTask task in this._tasksToUpdate)
                {
                    if (ShouldRemoveFromList(task))
                    {
                        this._weighingTaskService._tasks.Remove(task);
                        tasksToDispose.Add(task);
                        anyChanges = true;
                    }
                    else if (!this._weighingTaskService._tasks.Contains(task))
                    {
                        this._weighingTaskService._tasks.Add(task);
                        anyChanges = true;
                    }

                    // Every task but the current one has its items unloaded; the current item is
                    // taken from the current task's items.
                    if (!ReferenceEquals(task, this._weighingTaskService.CurrentTask))
                    {
                        task.UnloadItems();
                    }
                }
                {
                    // A method of a removed task is disposed only when no remaining task uses that
                    // exact instance and its status is not Active.
                    var methods = tasksToDispose.OfType<IWeighingTask>().Select(task => task.Method).ToList();
                    foreach (IWeighingMethod method in methods.Where(ShouldDisposeMethod))
                    {
                        tasksToDispose.Add(method);
                    }

                    // The collection event is raised before disposal, so handlers still get task
                    // objects that are not yet disposed.
                    if (anyChanges)
                    {
                        this._weighingTaskService.FireTaskCollectionChanged();
                    }

                    foreach (IDisposable toDispose in tasksToDispose)
                    {
                        toDispose.Dispose();
                    }

                    enlistment.Done();
                }
            }

            public void Rollback(IEnlistment enlistment)
            {
                var tasksToDispose = new List<IDisposable>();

                var anyChanges = false;
                foreach (IInternalWeighingTask task in this._tasksToUpdate)
                {
                    // A new current task whose save was rolled back is replaced by a fresh one
                    // through CancelAndStartTask.
                    if (task.IsNew && ReferenceEquals(task, this._weighingTaskService.CurrentTask))
                    {
                        this._weighingTaskService.CancelAndStartTask();
                    }
                    else if (task.Status == TaskStatus.Discarded)
                    {
                        // Discarded tasks leave the list even on rollback and are disposed with
                        // the rest.
                        this._weighingTaskService._tasks.Remove(task);
                        tasksToDispose.Add(task);
                        anyChanges = true;
                    }
                }

                if (anyChanges)
                {
                    this._weighingTaskService.FireTaskCollectionChanged();
                }

                foreach (IDisposable toDispose in tasksToDispose)
                {
                    toDispose.Dispose();
                }

                enlistment.Done();
            }

            private bool ShouldDisposeMethod(IWeighingMethod method)
            {
                return method != null
                    && this._weighingTaskService.OnWeighingMethodServiceEvaluateMethodUsage(method, false) == WeighingMethodUsage.NotUsedByAnyTask
                    && method.Status != MethodStatus.Active;
            }

            private static bool ShouldRemoveFromList(IWeighingTask task)
            {
                return task.IsDeleted ||
                    task.Status == TaskStatus.Discarded ||
                    task.Status == TaskStatus.Paused;
            }
        }
        #endregion
    }
}
