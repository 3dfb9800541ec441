/*
 * Drives the task protocol screen: a list with one entry per weighing item of the current task
 * plus task-level entries (a process or task-statistics entry and up to two batch-statistics
 * entries), a details pane shown while the right fly-in is in high detail, and commands forwarded
 * to the weighing task GUI service. OnEnterContext resolves services, subscribes to events, builds
 * the list under ServiceLock and only then marks the model active. OnLeaveContext and Dispose undo
 * this through ReleaseResources. All event handlers except the culture handler drop events while
 * inactive or disposed and re-post themselves onto the GUI worker, so list and selection state
 * change only on that thread.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using log4net;
using log4net.Core;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Methods.NestedViewModels;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

#endregion

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Screen model for the protocol of the current weighing task. _selectedListEntry holds the
    /// entry whose details are shown, and each entry's IsSelected flag mirrors it. For predefined
    /// methods the facade's current item mirrors it as well. Two list modes exist: predefined or
    /// ad-hoc-visible tasks show every item and follow the model's current item, while other ad-hoc
    /// tasks list only items with a result or an exclusion and follow the user's selection.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class TaskProtocolViewModel : NavigatableViewModel
    {
        #region static

        /// <summary>
        /// Shared descriptor passed to the base class; the static constructor fills it with the
        /// bindable properties.
        /// </summary>
        private static readonly ITypeDescriptor<TaskProtocolViewModel> TypeDescriptor;
        private static readonly ILog Logger;

        /// <summary>
        /// Registers every bindable property with the type descriptor by name and getter. Each name
        /// must match the string passed to OnPropertyChanged, or bindings to that property will not
        /// refresh.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        static TaskProtocolViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<TaskProtocolViewModel>();
            Logger = LogManager.GetLogger(typeof(TaskProtocolViewModel));

            TypeDescriptor.MapProperty("TaskProtocolWeighingItemEntryDetailsViewModel", (TaskProtocolViewModel vm) => vm.TaskProtocolWeighingItemEntryDetailsViewModel);
            TypeDescriptor.MapProperty("TaskProtocolWeighingTaskEntryDetailsViewModel", (TaskProtocolViewModel vm) => vm.TaskProtocolWeighingTaskEntryDetailsViewModel);
            TypeDescriptor.MapProperty("TaskProtocolWeighingBatchStatisticsEntryDetailsViewModel", (TaskProtocolViewModel vm) => vm.TaskProtocolWeighingBatchStatisticsEntryDetailsViewModel);
            TypeDescriptor.MapProperty("ListEntries", (TaskProtocolViewModel vm) => vm.ListEntries);
            TypeDescriptor.MapProperty("IsHighDetail", (TaskProtocolViewModel vm) => vm.IsHighDetail);
            TypeDescriptor.MapProperty("MethodName", (TaskProtocolViewModel vm) => vm.MethodName);
            TypeDescriptor.MapProperty("IsAddResultEnabled", (TaskProtocolViewModel vm) => vm.IsAddResultEnabled);
            TypeDescriptor.MapProperty("IsCancelTaskEnabled", (TaskProtocolViewModel vm) => vm.IsCancelTaskEnabled);
            TypeDescriptor.MapProperty("IsCancelTaskLocked", (TaskProtocolViewModel vm) => vm.IsCancelTaskLocked);
            TypeDescriptor.MapProperty("IsExcludeItemEnabled", (TaskProtocolViewModel vm) => vm.IsExcludeItemEnabled);
            TypeDescriptor.MapProperty("IsExcludeItemLocked", (TaskProtocolViewModel vm) => vm.IsExcludeItemLocked);
            TypeDescriptor.MapProperty("ListBoxName", (TaskProtocolViewModel vm) => vm.ListBoxName);
            TypeDescriptor.MapProperty("AreCommandsEnabled", (TaskProtocolViewModel vm) => vm.AreCommandsEnabled);
            TypeDescriptor.MapProperty("AreCommandsEnabledAndNoProcessStarted", (TaskProtocolViewModel vm) => vm.AreCommandsEnabledAndNoProcessStarted);
            TypeDescriptor.MapProperty("IsAutomaticFeederProcessActive", (TaskProtocolViewModel vm) => vm.IsAutomaticFeederProcessActive);
            TypeDescriptor.MapProperty("IsIntervalWeighingTaskProcessActive", (TaskProtocolViewModel vm) => vm.IsIntervalWeighingTaskProcessActive);
            TypeDescriptor.MapProperty("IsWeighingTaskProcessStartPending", (TaskProtocolViewModel vm) => vm.IsWeighingTaskProcessStartPending);
            TypeDescriptor.MapProperty("IsWeighingTaskProcessControlEnabled", (TaskProtocolViewModel vm) => vm.IsWeighingTaskProcessControlEnabled);
            TypeDescriptor.MapProperty("IsWeighingTaskProcessFinished", (TaskProtocolViewModel vm) => vm.IsWeighingTaskProcessFinished);
            TypeDescriptor.MapProperty("IsWeighingTaskProcessPaused", (TaskProtocolViewModel vm) => vm.IsWeighingTaskProcessPaused);
            TypeDescriptor.MapProperty("IsWeighingTaskProcessRunningOrFinished", (TaskProtocolViewModel vm) => vm.IsWeighingTaskProcessRunningOrFinished);
            TypeDescriptor.MapProperty("IsWeighingTaskProcessStarted", (TaskProtocolViewModel vm) => vm.IsWeighingTaskProcessStarted);
            TypeDescriptor.MapProperty("IsBatchStatistics", (TaskProtocolViewModel vm) => vm.IsBatchStatistics);
            TypeDescriptor.MapProperty("IsPrintStatisticsEnabled", (TaskProtocolViewModel vm) => vm.IsPrintStatisticsEnabled);
            TypeDescriptor.MapProperty("IsPrintStatisticsLocked", (TaskProtocolViewModel vm) => vm.IsPrintStatisticsLocked);
            TypeDescriptor.MapProperty("IsResetStatisticsEnabled", (TaskProtocolViewModel vm) => vm.IsResetStatisticsEnabled);
            TypeDescriptor.MapProperty("IsResetStatisticsLocked", (TaskProtocolViewModel vm) => vm.IsResetStatisticsLocked);
            TypeDescriptor.MapProperty("IsSampleChangerTakeOutItemLeftButtonVisible", (TaskProtocolViewModel vm) => vm.IsSampleChangerTakeOutItemLeftButtonVisible);
            TypeDescriptor.MapProperty("IsSampleChangerTakeOutItemRightButtonVisible", (TaskProtocolViewModel vm) => vm.IsSampleChangerTakeOutItemRightButtonVisible);
            TypeDescriptor.MapProperty("AddResultCommand", (TaskProtocolViewModel vm) => vm.AddResultCommand);
            TypeDescriptor.MapProperty("ExitCommand", (TaskProtocolViewModel vm) => vm.ExitCommand);
            TypeDescriptor.MapProperty("ResetProtocolCommand", (TaskProtocolViewModel vm) => vm.ResetProtocolCommand);
            TypeDescriptor.MapProperty("ExcludeItemCommand", (TaskProtocolViewModel vm) => vm.ExcludeItemCommand);
            TypeDescriptor.MapProperty("SampleChangerTakeOutItemLeftCommand", (TaskProtocolViewModel vm) => vm.SampleChangerTakeOutItemLeftCommand);
            TypeDescriptor.MapProperty("SampleChangerTakeOutItemRightCommand", (TaskProtocolViewModel vm) => vm.SampleChangerTakeOutItemRightCommand);
            TypeDescriptor.MapProperty("ResetStatisticsCommand", (TaskProtocolViewModel vm) => vm.ResetStatisticsCommand);
            TypeDescriptor.MapProperty("PrintStatisticsCommand", (TaskProtocolViewModel vm) => vm.PrintStatisticsCommand);
            TypeDescriptor.MapProperty("MoreCommand", (TaskProtocolViewModel vm) => vm.MoreCommand);
            TypeDescriptor.MapProperty("CompleteTaskCommand", (TaskProtocolViewModel vm) => vm.CompleteTaskCommand);
            TypeDescriptor.MapProperty("StartWeighingTaskProcessCommand", (TaskProtocolViewModel vm) => vm.StartWeighingTaskProcessCommand);
            TypeDescriptor.MapProperty("PauseWeighingTaskProcessCommand", (TaskProtocolViewModel vm) => vm.PauseWeighingTaskProcessCommand);
            TypeDescriptor.MapProperty("ResumeWeighingTaskProcessCommand", (TaskProtocolViewModel vm) => vm.ResumeWeighingTaskProcessCommand);
            TypeDescriptor.MapProperty("StopWeighingTaskProcessCommand", (TaskProtocolViewModel vm) => vm.StopWeighingTaskProcessCommand);
        }

        #endregion

        #region fields

        /// <summary>
        /// Injected services are null-checked once in the constructor and never replaced. The
        /// fields below them are resolved lazily in OnEnterContext and cleared again in
        /// ReleaseResources.
        /// </summary>
        private readonly ILocalization _localization;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly ISampleChangerControlService _sampleChangerControlService;
        private readonly IDosingProcessFailureVisualizer _dosingProcessFailureVisualizer;
        private readonly ILockTransactionScopeFactory _lockTransactionScopeFactory;
        /// <summary>
        /// Volatile because event handlers read it before they marshal to the GUI worker, which may
        /// be on another thread; it is set once in Dispose and never reset.
        /// </summary>
        private volatile bool _disposed;
        /// <summary>
        /// True only between the end of OnEnterContext and the start of OnLeaveContext. Scrolling
        /// and every guarded event handler do nothing while it is false.
        /// </summary>
        private bool _isActive;
        private bool _isHighDetail;
        private string _listBoxName;
        /// <summary>
        /// True while the facade reports a current sample changer workflow; together with the
        /// service's take-out side it decides which take-out button is visible.
        /// </summary>
        private bool _sampleChangerWorkflowActive;
        /// <summary>
        /// Copied from the current task's Method.PredefinedItems in UpdateTask; it selects between
        /// the two list modes.
        /// </summary>
        private bool _isPredefined;
        /// <summary>
        /// True for ad-hoc density determination and solution tasks, whose item being created is
        /// listed before it has a result.
        /// </summary>
        private bool _isAdhocWithItemVisibleDuringCreation;
        /// <summary>
        /// Raw exclude flag for the selected item; the public IsExcludeItemEnabled also requires
        /// enabled commands and an unlocked exclude.
        /// </summary>
        private bool _isExcludeItemEnabled;
        private bool _areCommandsEnabled;
        /// <summary>
        /// Last computed blocking state for weighing item entries; newly created item entries copy
        /// it.
        /// </summary>
        private bool _isWeighingItemInteractionBlocked;
        /// <summary>
        /// Number of list rows handed to the scrolling helper: 3 on the XSR terminal, 7 otherwise.
        /// </summary>
        private int _maxItemsAtOnce;
        private TaskProtocolEntryViewModelBase _selectedListEntry;
        private bool _isBatchStatistics;
        /// <summary>
        /// Set by the sample changer workflow state handlers while a workflow is physically
        /// working; it feeds UpdateInteractionBlocking.
        /// </summary>
        private bool _isSampleChangerProcessing;
        /// <summary>
        /// Last seen value of the service's AreAllMeasurementsCompleted, so UpdateFinalState reacts
        /// only to transitions.
        /// </summary>
        private bool _areAllMeasurementCompleted;
        private IWeighingTaskGuiService _weighingTaskGuiService;
        private ObservableCollection<TaskProtocolEntryViewModelBase> _listEntries;
        private ILocalizationManager _localizationManager;
        private IFlyInGuiService _flyInGuiService;
        private IWorker _guiWorker;
        private IWorker _businessWorker;
        private IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private TaskProtocolWeighingItemEntryDetailsViewModelBase _taskProtocolWeighingItemEntryDetailsViewModelBase;
        /// <summary>
        /// At most one of these two item details models exists at a time;
        /// UpdateItemEntryDetailsViewModel disposes both before creating the one matching the task
        /// type.
        /// </summary>
        private TaskProtocolWeighingItemEntryDetailsViewModel _weighingItemEntryDetailsViewModel;
        private TaskProtocolDensityDeterminationItemEntryDetailsViewModel _densityDeterminationItemEntryDetailsViewModel;
        private TaskProtocolWeighingTaskEntryDetailsViewModel _taskProtocolWeighingTaskEntryDetailsViewModel;
        private TaskProtocolWeighingBatchStatisticsEntryDetailsViewModel _taskProtocolWeighingBatchStatisticsEntryDetailsViewModel;
        private ICommandService _commandService;
        private IDaVinciApplication _application;
        private IStatusBarService _standaloneStatusBarService;
        private IWeighingItemWorkflowGuiService _weighingItemWorkflowGuiService;
        private IBatchStatisticsService _batchStatisticStatisticsService;
        private IBatchStatisticsResetHandler _batchStatisticsResetHandler;
        private IAutomatedDosingWorkflow _automatedDosingWorkflow;
        private ISolutionWorkflow _solutionWorkflow;

        #endregion fields

        #region ctor

        /// <summary>
        /// Only validates and stores the injected services, resolves the GUI worker and creates the
        /// commands. All task-dependent state is built later in OnEnterContext, so the model is
        /// unusable until then.
        /// </summary>
        public TaskProtocolViewModel(IContext context, INavigationRoot navigationRoot, ILocalization localization,
            IMessageBoxGuiService messageBoxGuiService, ISampleChangerControlService sampleChangerControlService, IDosingProcessFailureVisualizer dosingProcessFailureVisualizer,
            ILockTransactionScopeFactory lockTransactionScopeFactory)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // ThrowIfNull returns its argument, so validation and assignment happen in one step.
            _localization = localization.ThrowIfNull("localization");
            _guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
            _messageBoxGuiService = messageBoxGuiService.ThrowIfNull("messageBoxGuiService");
            _sampleChangerControlService = sampleChangerControlService.ThrowIfNull("sampleChangerControlService");
            _dosingProcessFailureVisualizer = dosingProcessFailureVisualizer.ThrowIfNull("dosingProcessFailureVisualizer");
            _lockTransactionScopeFactory = lockTransactionScopeFactory.ThrowIfNull("lockTransactionScopeFactory");
            AddResultCommand = new RelayCommand(HandleAddResultCommand);
            ExitCommand = new RelayCommand(HandleExitCommand);
            ResetProtocolCommand = new RelayCommand(HandleResetProtocolCommand);
            ExcludeItemCommand = new RelayCommand(HandleExcludeItemCommand);
            // Left and right take-out commands share one handler; the side only matters for which
            // button is visible.
            SampleChangerTakeOutItemLeftCommand = new RelayCommand(HandleSampleChangerTakeOutItemCommand);
            SampleChangerTakeOutItemRightCommand = new RelayCommand(HandleSampleChangerTakeOutItemCommand);
            ResetStatisticsCommand = new RelayCommand(HandleResetStatisticsCommand);
            PrintStatisticsCommand = new RelayCommand(HandlePrintStatisticsCommand);
            MoreCommand = new RelayCommand(HandleMoreCommand);
            CompleteTaskCommand = new RelayCommand(HandleCompleteTaskCommand);
            StartWeighingTaskProcessCommand = new RelayCommand(HandleStartWeighingTaskProcessCommand);
            PauseWeighingTaskProcessCommand = new RelayCommand(HandlePauseWeighingTaskProcessCommand);
            ResumeWeighingTaskProcessCommand = new RelayCommand(HandleResumeWeighingTaskProcessCommand);
            StopWeighingTaskProcessCommand = new RelayCommand(HandleStopWeighingTaskProcessCommand);
        }

        #endregion ctor

        #region properties

        /// <summary>
        /// Details model for the selected item entry; it is the density-determination variant or
        /// the general weighing variant, depending on the current task.
        /// </summary>
        public TaskProtocolWeighingItemEntryDetailsViewModelBase TaskProtocolWeighingItemEntryDetailsViewModel
        {
            get
            {
                return _taskProtocolWeighingItemEntryDetailsViewModelBase;
            }

            // Raises PropertyChanged only when the reference actually changes, so reassigning the
            // same details model does not rebind the view.
            private set
            {
                if (_taskProtocolWeighingItemEntryDetailsViewModelBase == value)
                {
                    return;
                }
                _taskProtocolWeighingItemEntryDetailsViewModelBase = value;
                OnPropertyChanged("TaskProtocolWeighingItemEntryDetailsViewModel");
            }
        }

        public TaskProtocolWeighingTaskEntryDetailsViewModel TaskProtocolWeighingTaskEntryDetailsViewModel
        {
            get
            {
                return _taskProtocolWeighingTaskEntryDetailsViewModel;
            }

            private set
            {
                if (_taskProtocolWeighingTaskEntryDetailsViewModel == value)
                {
                    return;
                }
                _taskProtocolWeighingTaskEntryDetailsViewModel = value;
                OnPropertyChanged("TaskProtocolWeighingTaskEntryDetailsViewModel");
            }
        }

        public TaskProtocolWeighingBatchStatisticsEntryDetailsViewModel TaskProtocolWeighingBatchStatisticsEntryDetailsViewModel
        {
            get
            {
                return _taskProtocolWeighingBatchStatisticsEntryDetailsViewModel;
            }

            private set
            {
                if (_taskProtocolWeighingBatchStatisticsEntryDetailsViewModel == value)
                {
                    return;
                }
                _taskProtocolWeighingBatchStatisticsEntryDetailsViewModel = value;
                OnPropertyChanged("TaskProtocolWeighingBatchStatisticsEntryDetailsViewModel");
            }
        }

        /// <summary>
        /// Collection shown by the list box. It holds item entries first, followed by the
        /// task-level entries that SynchronizeListEntries appends. It is null before the first
        /// entry into the context and after ReleaseResources.
        /// </summary>
        public ObservableCollection<TaskProtocolEntryViewModelBase> ListEntries
        {
            get
            {
                return _listEntries;
            }

            private set
            {
                if (_listEntries == value)
                {
                    return;
                }
                _listEntries = value;
                OnPropertyChanged("ListEntries");
            }
        }

        /// <summary>
        /// Mirrors the right fly-in state: true for HighDetail, false for LowDetail, unchanged for
        /// the other states.
        /// </summary>
        public virtual bool IsHighDetail
        {
            get
            {
                return _isHighDetail;
            }

            // On an actual change it notifies the bound properties, then runs
            // ApplyHighDetailChange to show or hide details and re-apply selection. Setting the
            // same value does nothing.
            private set
            {
                if (_isHighDetail == value)
                {
                    return;
                }
                _isHighDetail = value;
                OnPropertyChanged("IsHighDetail");
                OnPropertyChanged("IsSampleChangerTakeOutItemLeftButtonVisible");
                OnPropertyChanged("IsSampleChangerTakeOutItemRightButtonVisible");
                ApplyHighDetailChange();
            }
        }

        public string ListBoxName
        {
            get
            {
                return _listBoxName;
            }

            set
            {
                if (_listBoxName == value)
                {
                    return;
                }
                _listBoxName = value;
                OnPropertyChanged("ListBoxName");
            }
        }

        /// <summary>
        /// Reads the current task's method name under ServiceLock and translates it; it needs the
        /// facade, so it is valid only while the context is entered.
        /// </summary>
        public string MethodName
        {
            get
            {
                string result;
                using (new LockScope(ServiceLock.Instance))
                {
                    result = LocalizationHelper.Translate(_weighingTaskApplicationFacade.CurrentTask.Method.MethodName);
                }
                return result;
            }
        }

        public bool AreCommandsEnabled
        {
            get
            {
                return _areCommandsEnabled;
            }

            // Commands are enabled only while the application is unblocked (see
            // ApplyRightFlyInStateFromService). Every enabled or locked property that uses this
            // flag is re-notified here.
            private set
            {
                if (_areCommandsEnabled == value)
                {
                    return;
                }
                _areCommandsEnabled = value;
                OnPropertyChanged("AreCommandsEnabled");
                OnPropertyChanged("AreCommandsEnabledAndNoProcessStarted");
                OnPropertyChanged("IsExcludeItemEnabled");
                OnPropertyChanged("IsExcludeItemLocked");
                OnPropertyChanged("IsCancelTaskEnabled");
                OnPropertyChanged("IsCancelTaskLocked");
                OnPropertyChanged("IsResetStatisticsEnabled");
                OnPropertyChanged("IsResetStatisticsLocked");
                OnPropertyChanged("IsPrintStatisticsEnabled");
                OnPropertyChanged("IsPrintStatisticsLocked");
            }
        }

        /// <summary>
        /// Used by controls that must be disabled once a weighing task process has started, even if
        /// commands are otherwise enabled.
        /// </summary>
        public bool AreCommandsEnabledAndNoProcessStarted
        {
            get
            {
                return AreCommandsEnabled && !IsWeighingTaskProcessStarted;
            }
        }

        /// <summary>
        /// Read under ServiceLock because the GUI service's value comes from business state shared
        /// with other threads.
        /// </summary>
        public bool IsAddResultEnabled
        {
            get
            {
                bool result;
                using (new LockScope(ServiceLock.Instance))
                {
                    result = _weighingTaskGuiService.IsAddResultEnabled;
                }
                return result;
            }
        }

        public bool IsWeighingTaskProcessControlEnabled
        {
            get
            {
                bool result;
                using (new LockScope(ServiceLock.Instance))
                {
                    result = _weighingTaskGuiService.IsWeighingTaskProcessControlEnabled;
                }
                return result;
            }
        }

        /// <summary>
        /// Combines three conditions. For example, with the raw flag true but the application
        /// blocked, AreCommandsEnabled is false and this returns false.
        /// </summary>
        public bool IsExcludeItemEnabled
        {
            get
            {
                return _isExcludeItemEnabled && AreCommandsEnabled && !IsExcludeItemLocked;
            }

            // Compares against the raw field only, so the exposed value can still change when
            // AreCommandsEnabled or the lock changes; those changes raise their own notifications.
            private set
            {
                if (_isExcludeItemEnabled == value)
                {
                    return;
                }
                _isExcludeItemEnabled = value;
                OnPropertyChanged("IsExcludeItemEnabled");
                OnPropertyChanged("IsExcludeItemLocked");
            }
        }

        /// <summary>
        /// Has no null check, so it relies on the GUI service resolved in OnEnterContext.
        /// </summary>
        public bool IsExcludeItemLocked
        {
            get
            {
                return !_weighingTaskGuiService.IsExcludeItemAllowed;
            }
        }

        /// <summary>
        /// At most one of the two take-out buttons is visible, and neither is visible without an
        /// active sample changer workflow.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "IsSampleChangerTakeOutItemLeftButtonVisible")]
        public bool IsSampleChangerTakeOutItemLeftButtonVisible
        {
            get
            {
                return _sampleChangerWorkflowActive && _sampleChangerControlService.TakeOutSide == TakeOutSide.Left;
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "IsSampleChangerTakeOutItemRightButtonVisible")]
        public bool IsSampleChangerTakeOutItemRightButtonVisible
        {
            get
            {
                return _sampleChangerWorkflowActive && _sampleChangerControlService.TakeOutSide == TakeOutSide.Right;
            }
        }

        public bool IsBatchStatistics
        {
            get
            {
                return _isBatchStatistics;
            }

            private set
            {
                if (_isBatchStatistics == value)
                {
                    return;
                }
                _isBatchStatistics = value;
                OnPropertyChanged("IsBatchStatistics");
                OnPropertyChanged("IsResetStatisticsEnabled");
                OnPropertyChanged("IsPrintStatisticsEnabled");
            }
        }

        /// <summary>
        /// Reset applies only to batch statistics, so a selected task statistics or process entry
        /// keeps it disabled.
        /// </summary>
        public bool IsResetStatisticsEnabled
        {
            get
            {
                return _isBatchStatistics && AreCommandsEnabled && !IsResetStatisticsLocked;
            }
        }

        public bool IsResetStatisticsLocked
        {
            get
            {
                return !_weighingTaskGuiService.IsResetStatisticsAllowed;
            }
        }

        public bool IsPrintStatisticsEnabled
        {
            get
            {
                return _isBatchStatistics && AreCommandsEnabled && !IsPrintStatisticsLocked;
            }
        }

        /// <summary>
        /// Always false, so print enablement depends only on IsBatchStatistics and
        /// AreCommandsEnabled.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public bool IsPrintStatisticsLocked
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The process-related properties below return false while the GUI service is unresolved or
        /// released instead of throwing.
        /// </summary>
        public bool IsAutomaticFeederProcessActive
        {
            get
            {
                return _weighingTaskGuiService != null && _weighingTaskGuiService.WeighingTaskProcessType == WeighingTaskProcessType.Automatic;
            }
        }

        public bool IsIntervalWeighingTaskProcessActive
        {
            get
            {
                return _weighingTaskGuiService != null && _weighingTaskGuiService.WeighingTaskProcessType == WeighingTaskProcessType.IntervalWeighing;
            }
        }

        public bool IsWeighingTaskProcessStartPending
        {
            get
            {
                return _weighingTaskGuiService != null && _weighingTaskGuiService.WeighingTaskProcessState == WeighingTaskProcessState.StartPending;
            }
        }

        public bool IsWeighingTaskProcessRunningOrFinished
        {
            get
            {
                return _weighingTaskGuiService != null && (_weighingTaskGuiService.WeighingTaskProcessState == WeighingTaskProcessState.Running ||
                    _weighingTaskGuiService.WeighingTaskProcessState == WeighingTaskProcessState.Finished);
            }
        }

        public bool IsWeighingTaskProcessFinished
        {
            get
            {
                return _weighingTaskGuiService != null && _weighingTaskGuiService.WeighingTaskProcessState == WeighingTaskProcessState.Finished;
            }
        }

        public bool IsWeighingTaskProcessPaused
        {
            get
            {
                // True for the Pausing state, the transition into a pause.
                return _weighingTaskGuiService != null && _weighingTaskGuiService.WeighingTaskProcessState == WeighingTaskProcessState.Pausing;
            }
        }

        public bool IsWeighingTaskProcessStarted
        {
            get
            {
                return _weighingTaskGuiService != null && _weighingTaskGuiService.IsWeighingTaskProcessStarted;
            }
        }

        /// <summary>
        /// No null check: it needs the GUI service and is meaningful only while the context is
        /// entered.
        /// </summary>
        public bool IsCancelTaskEnabled
        {
            get
            {
                bool result = AreCommandsEnabled && _weighingTaskGuiService.IsCancelTaskAllowed;
                return result;
            }
        }

        public bool IsCancelTaskLocked
        {
            get
            {
                return !_weighingTaskGuiService.IsCancelTaskAllowed;
            }
        }

        public ICommand AddResultCommand { get; private set; }

        public ICommand ExitCommand { get; private set; }

        public ICommand ResetProtocolCommand { get; private set; }

        public ICommand ExcludeItemCommand { get; private set; }

        public ICommand SampleChangerTakeOutItemLeftCommand { get; private set; }

        public ICommand SampleChangerTakeOutItemRightCommand { get; private set; }

        public ICommand ResetStatisticsCommand { get; private set; }

        public ICommand PrintStatisticsCommand { get; private set; }

        public ICommand MoreCommand { get; private set; }

        public ICommand CompleteTaskCommand { get; private set; }

        public ICommand StartWeighingTaskProcessCommand { get; private set; }

        public ICommand PauseWeighingTaskProcessCommand { get;  private set; }

        public ICommand ResumeWeighingTaskProcessCommand { get; private set; }
        public ICommand StopWeighingTaskProcessCommand { get; private set; }

        /// <summary>
        /// Resolved on first use and then cached.
        /// </summary>
        private ICommandService CommandService
        {
            get
            {
                return _commandService ?? (_commandService = ServiceLocator.Default.GetInstance<ICommandService>());
            }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Runs when the screen is entered. The order matters: services first, then subscriptions,
        /// then the list built under ServiceLock, then the fly-in state, and only then _isActive.
        /// Scroll calls made while the list is built or the fly-in state is applied therefore
        /// return early, and the single ScrollToSelectedEntry(true) after activation scrolls and
        /// fills the details pane.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            ListBoxName = "TaskProtocolListViewListBox";

            // Fewer rows fit on the XSR terminal, so it scrolls with 3 rows instead of 7.
            _maxItemsAtOnce = TypeDataSettings.IsXsrTerminal ? 3 : 7;

            // ReleaseResources nulls the GUI worker and the services, so a second entry after
            // leaving resolves them again here.
            if (_guiWorker == null)
            {
                _guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
            }
            if (_localizationManager == null)
            {
                _localizationManager = ServiceLocator.Default.GetInstance<ILocalizationManager>();
            }
            if (_application == null)
            {
                _application = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
            }
            if (_weighingTaskGuiService == null)
            {
                _weighingTaskGuiService = ServiceLocator.Default.GetInstance<IWeighingTaskGuiService>();
            }
            if (_flyInGuiService == null)
            {
                _flyInGuiService = ServiceLocator.Default.GetInstance<IFlyInGuiService>();
            }
            if (_standaloneStatusBarService == null)
            {
                _standaloneStatusBarService = ServiceLocator.Default.GetInstance<IStatusBarService>("StatusBarServiceStandalone");
            }
            // The workflow-changed subscription is added only when the facade is resolved here,
            // paired with its removal in ReleaseResources, which also nulls the facade.
            if (_weighingTaskApplicationFacade == null)
            {
                _weighingTaskApplicationFacade = ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();
                _weighingTaskApplicationFacade.CurrentSampleChangerWorkflowChanged += OnCurrentSampleChangerWorkflowChanged;
            }
            else
            {
                // When the facade was already resolved, the flag is cleared here;
                // RegisterSampleChangerWorkflowEvents below sets it again from the current
                // workflow.
                _sampleChangerWorkflowActive = false;
            }
            if (_weighingItemWorkflowGuiService == null)
            {
                _weighingItemWorkflowGuiService = ServiceLocator.Default.GetInstance<IWeighingItemWorkflowGuiService>();
            }
            if (_batchStatisticStatisticsService == null)
            {
                _batchStatisticStatisticsService = ServiceLocator.Default.GetInstance<IBatchStatisticsService>();
            }
            if (_batchStatisticsResetHandler == null)
            {
                _batchStatisticsResetHandler = ServiceLocator.Default.GetInstance<IBatchStatisticsResetHandler>();
            }
            if (_businessWorker == null)
            {
                _businessWorker = ServiceLocator.Default.GetInstance<IWorker>("BusinessWorker");
            }

            // Fresh task and batch statistics details models on each entry; ReleaseResources
            // disposes them on leave.
            TaskProtocolWeighingTaskEntryDetailsViewModel = new TaskProtocolWeighingTaskEntryDetailsViewModel(_weighingTaskGuiService, _localization, _guiWorker);
            TaskProtocolWeighingBatchStatisticsEntryDetailsViewModel = new TaskProtocolWeighingBatchStatisticsEntryDetailsViewModel(_weighingTaskGuiService, _localization, _guiWorker);

            // These subscriptions are removed in ReleaseResources; until _isActive is set below,
            // their handlers ignore any event.
            _localizationManager.CultureChanged += OnCultureChanged;
            _weighingTaskGuiService.PropertyChanged += OnWeighingTaskGuiServicePropertyChanged;
            _weighingTaskApplicationFacade.CurrentTaskChanged += OnWeighingTaskApplicationFacadeCurrentTaskChanged;
            _weighingTaskApplicationFacade.CurrentTasksPropertyChanged += OnWeighingTaskApplicationFacadeCurrentTasksPropertyChanged;
            _weighingTaskApplicationFacade.CurrentItemChanged += OnWeighingTaskApplicationFacadeCurrentItemChanged;
            _flyInGuiService.PropertyChanged += OnFlyInGuiServicePropertyChanged;

            ISampleChangerWorkflow currentSampleChangerWorkflow;
            // One lock covers registering the workflow events, reading the workflow and rebuilding
            // the task state, so all three see the same business state.
            using (new LockScope(ServiceLock.Instance))
            {
                RegisterSampleChangerWorkflowEvents();
                currentSampleChangerWorkflow = _weighingTaskApplicationFacade.CurrentSampleChangerWorkflow;

                // false: the new blocking state is stored but not pushed to existing list entries;
                // entries created during this update take it from the field.
                UpdateTask(false);
            }

            // Sets AreCommandsEnabled and IsHighDetail from the current services before the views
            // bind.
            ApplyRightFlyInStateFromService();
            _isActive = true;

            ShowView(ViewKeys.TaskProtocolHeader, navigationTicket);
            ShowView(ViewKeys.TaskProtocolList, navigationTicket);
            ShowView(ViewKeys.TaskProtocolFooter, navigationTicket);

            // First call that can scroll, because _isActive is now true; it also fills the details
            // pane for an entry that is already selected.
            ScrollToSelectedEntry(true);

            // On non-XSR terminals the primary action area shows the sample changer button while a
            // sample changer workflow exists, and the weighing item workflow action otherwise.
            if (!TypeDataSettings.IsXsrTerminal)
            {
                var sampleChangerWorkflowActionButtonViewModel = (SampleChangerWorkflowActionButtonViewModel)NavigationRoot.GetContextViewModel(ScopeKeys.SampleChangerWorkflowActionButton, ContextKeys.SampleChangerWorkflowActionButton);
                if (sampleChangerWorkflowActionButtonViewModel != null)
                {
                    sampleChangerWorkflowActionButtonViewModel.Initialize(_guiWorker);
                }

                if (currentSampleChangerWorkflow != null)
                {
                    NavigationRoot.NavigateToContext(ScopeKeys.SampleChangerWorkflowActionButton, ContextKeys.SampleChangerWorkflowActionButton);
                }
                else
                {
                    NavigationRoot.NavigateToContext(ScopeKeys.WeighingItemWorkflowPrimaryActionXpr, ContextKeys.WeighingItemWorkflowPrimaryActionXpr);
                }
            }
        }

        /// <summary>
        /// Chooses the item details model by task type: density determination tasks get the density
        /// model, all others the weighing model. Switching type disposes the old model through
        /// ReleaseItemEntryDetailsViewModel before creating the new one. If the matching model
        /// already exists it is reused and only reassigned.
        /// </summary>
        private void UpdateItemEntryDetailsViewModel()
        {
            bool isDensityDeterminationTask;
            using (new LockScope(ServiceLock.Instance))
            {
                isDensityDeterminationTask = _weighingTaskApplicationFacade.CurrentTask is IDensityDeterminationTask;
            }
            if (isDensityDeterminationTask)
            {
                if (_densityDeterminationItemEntryDetailsViewModel == null)
                {
                    ReleaseItemEntryDetailsViewModel();
                    _densityDeterminationItemEntryDetailsViewModel = new TaskProtocolDensityDeterminationItemEntryDetailsViewModel();
                }
                TaskProtocolWeighingItemEntryDetailsViewModel = _densityDeterminationItemEntryDetailsViewModel;
            }
            else
            {
                if (_weighingItemEntryDetailsViewModel == null)
                {
                    ReleaseItemEntryDetailsViewModel();
                    _weighingItemEntryDetailsViewModel = new TaskProtocolWeighingItemEntryDetailsViewModel();
                }
                TaskProtocolWeighingItemEntryDetailsViewModel = _weighingItemEntryDetailsViewModel;
            }
        }

        /// <summary>
        /// Rebuilds everything that depends on the current task: the mode flags, a cleared
        /// selection, interaction blocking, a closed fly-in with hidden details, and then the list
        /// and notifications. Callers hold ServiceLock; the lock here is taken again inside that
        /// scope.
        /// </summary>
        private void UpdateTask(bool propagateInteractionBlockingToListEntries)
        {
            // Cleared first so no exclude stays enabled for an entry of the previous task.
            IsExcludeItemEnabled = false;

            IWeighingTask task;
            using (new LockScope(ServiceLock.Instance))
            {
                task = _weighingTaskApplicationFacade.CurrentTask;

                _isPredefined = task.Method.PredefinedItems;
                // Ad-hoc density determination and solution tasks show their item while it is
                // being created. Any predefined task, or an ad-hoc task of another type, leaves
                // this false.
                _isAdhocWithItemVisibleDuringCreation = !_isPredefined && (task is IDensityDeterminationTask || task is ISolutionTask);
            }

            // Dropped before the list is rebuilt; SynchronizeSelectedListEntryFromModel chooses it
            // again from the model's current item.
            _selectedListEntry = null;
            UpdateInteractionBlocking(propagateInteractionBlockingToListEntries);
            // Sets the fly-in to low detail, so a new task always starts with the list view.
            CloseFlyIn();
            HideDetailsView();
            UpdateTasksProperties();
        }

        /// <summary>
        /// Order matters: the details model must match the task type before entries exist, the list
        /// must be rebuilt before selection can be resolved against it, and the notifications come
        /// last so bindings read the final state.
        /// </summary>
        private void UpdateTasksProperties()
        {
            UpdateItemEntryDetailsViewModel();
            SynchronizeListEntries();
            SynchronizeSelectedListEntryFromModel();
            SynchronizeSelectedListEntryToListSelection();
            UpdateTaskGuiServiceProperties();
            UpdateMethodProperties();
        }

        /// <summary>
        /// Re-applies selection and details after IsHighDetail changes. In predefined or
        /// ad-hoc-visible mode the selection follows the model: high detail shows the selected
        /// item's details, and low detail re-reads the current item and hides the pane. In the
        /// other ad-hoc mode the selection is only a browsing aid: high detail ensures something is
        /// selected, and low detail clears it and scrolls to the newest entry.
        /// </summary>
        private void ApplyHighDetailChange()
        {
            if (_isPredefined || _isAdhocWithItemVisibleDuringCreation)
            {
                if (IsHighDetail)
                {
                    SynchronizeSelectedListEntryToListSelection();
                    ShowDetailsView();
                }
                else
                {
                    SynchronizeSelectedListEntryFromModel();
                    SynchronizeSelectedListEntryToListSelection();
                    HideDetailsView();
                }
                // Both branches end here because the blocking depends on IsHighDetail.
                UpdateInteractionBlocking(true);
            }
            else
            {
                if (IsHighDetail)
                {
                    // Example: three item entries plus a statistics entry, none selected; the
                    // third item entry is selected. With no item entries the first task-level
                    // entry is chosen.
                    if (_selectedListEntry == null && ListEntries.Any())
                    {
                        var weighingItemEntries = ListEntries.OfType<TaskProtocolWeighingItemEntryViewModel>().ToList();
                        if (weighingItemEntries.Any())
                        {
                            // Setting IsSelected reaches OnListEntryPropertyChanged when the entry
                            // raises PropertyChanged; that handler records _selectedListEntry and
                            // shows the details.
                            weighingItemEntries.Last().IsSelected = true;
                        }
                        else
                        {
                            ListEntries.First().IsSelected = true;
                        }
                    }
                    ScrollToSelectedEntry(false);
                    ShowDetailsView();
                }
                else
                {
                    // Clearing the field before RemoveSelection means no entry stays recorded as
                    // selected once IsSelected is false.
                    _selectedListEntry = null;
                    RemoveSelection();
                    ScrollToEnd();
                    HideDetailsView();
                }
                UpdateInteractionBlocking(true);
            }
        }

        /// <summary>
        /// Hides all four details views, because the caller does not track which one is open.
        /// </summary>
        private void HideDetailsView()
        {
            HideView(ViewKeys.TaskProtocolWeighingItemDetails);
            HideView(ViewKeys.TaskProtocolDensityDeterminationItemDetails);
            HideView(ViewKeys.TaskProtocolWeighingTaskStatisticsDetails);
            HideView(ViewKeys.TaskProtocolWeighingBatchStatisticsDetails);
        }

        /// <summary>
        /// Picks the details view from the selected entry's type: item entries get the density or
        /// weighing item view by task type. Batch statistics entries get the batch view. Task
        /// statistics and process entries share the task statistics view. Any other entry type
        /// throws InvalidOperationException. With nothing selected it does nothing.
        /// </summary>
        private void ShowDetailsView()
        {
            if (_selectedListEntry == null)
            {
                return;
            }

            string viewKey;
            if (_selectedListEntry is TaskProtocolWeighingItemEntryViewModel)
            {
                bool isDensityDeterminationTask;
                using (new LockScope(ServiceLock.Instance))
                {
                    isDensityDeterminationTask = _weighingTaskApplicationFacade.CurrentTask is IDensityDeterminationTask;
                }
                if (isDensityDeterminationTask)
                {
                    viewKey = ViewKeys.TaskProtocolDensityDeterminationItemDetails;
                }
                else
                {
                    viewKey = ViewKeys.TaskProtocolWeighingItemDetails;
                }
            }
            else if (_selectedListEntry is TaskProtocolStatisticsEntryViewModel ||
                _selectedListEntry is TaskProtocolWeighingTaskProcessEntryViewModel)
            {
                // A process entry is not a statistics entry, so the cast gives null and the task
                // statistics view is chosen.
                var statisticEntryViewModel = _selectedListEntry as TaskProtocolStatisticsEntryViewModel;
                if (statisticEntryViewModel != null && !statisticEntryViewModel.IsTaskStatistics)
                {
                    viewKey = ViewKeys.TaskProtocolWeighingBatchStatisticsDetails;
                }
                else
                {
                    viewKey = ViewKeys.TaskProtocolWeighingTaskStatisticsDetails;
                }
            }
            else
            {
                throw new InvalidOperationException("Unknown list entry type " + _selectedListEntry);
            }
            ShowView(viewKey, new NavigationTicket());
        }

        /// <summary>
        /// Item entries are blocked only in low detail, and only when the task is ad-hoc or the
        /// sample changer is working. Example: a predefined task with no sample changer activity is
        /// never blocked; an ad-hoc task is blocked in low detail and unblocked in high detail. The
        /// condition binds as (ad-hoc or processing) ? low detail : false.
        /// </summary>
        private void UpdateInteractionBlocking(bool propagateToListEntries)
        {
            bool isPredefinedNotInteractable = !_isPredefined;
            bool isHighDetailNotInteractable = !IsHighDetail;

            bool isWeighingItemInteractionBlocked = isPredefinedNotInteractable || _isSampleChangerProcessing
                                                    ? isHighDetailNotInteractable
                                                    : false;
            // The field is updated even when nothing is propagated, so entries created later copy
            // the new state.
            bool hasBlockerStateChanged = _isWeighingItemInteractionBlocked != isWeighingItemInteractionBlocked;
            _isWeighingItemInteractionBlocked = isWeighingItemInteractionBlocked;

            // Existing entries are touched only when the state changed and the caller asks for it;
            // task-level entries are never blocked.
            if (!hasBlockerStateChanged || !propagateToListEntries)
            {
                return;
            }

            foreach (var listEntratyViewModel in ListEntries)
            {
                if (listEntratyViewModel is TaskProtocolWeighingItemEntryViewModel)
                {
                    listEntratyViewModel.IsInteractionBlocked = _isWeighingItemInteractionBlocked;
                }
            }
        }

        /// <summary>
        /// These properties read the GUI service directly and have no backing fields, so after a
        /// task change their notifications must be raised by hand.
        /// </summary>
        private void UpdateTaskGuiServiceProperties()
        {
            OnPropertyChanged("IsAddResultEnabled");
            OnPropertyChanged("IsCancelTaskEnabled");
            OnPropertyChanged("IsCancelTaskLocked");
            OnPropertyChanged("IsWeighingTaskProcessControlEnabled");
            OnPropertyChanged("IsExcludeItemEnabled");
            OnPropertyChanged("IsExcludeItemLocked");
            OnPropertyChanged("IsResetStatisticsEnabled");
            OnPropertyChanged("IsResetStatisticsLocked");
            OnPropertyChanged("IsPrintStatisticsEnabled");
            OnPropertyChanged("IsPrintStatisticsLocked");
        }

        private void UpdateMethodProperties()
        {
            OnPropertyChanged("MethodName");
            UpdateWeighingTaskEntryAvailability();
        }

        /// <summary>
        /// Compares which task-level entries exist with which the method now requires, and rebuilds
        /// the list only when they differ. Example: if batch 2 statistics get enabled while only a
        /// batch 1 entry exists, batch2StatisticsEntryExist is false but IsBatch2StatisticsEnabled
        /// is true, so SynchronizeListEntries appends the missing entry.
        /// </summary>
        private void UpdateWeighingTaskEntryAvailability()
        {
            var weighingTaskProcessEntryExist = ListEntries.OfType<TaskProtocolWeighingTaskProcessEntryViewModel>().Any();
            bool taskStatisticsEntryExist = false;
            bool batch1StatisticsEntryExist = false;
            bool batch2StatisticsEntryExist = false;
            var statisticEntryViewModel = ListEntries.OfType<TaskProtocolStatisticsEntryViewModel>().ToList();
            // A statistics entry counts as task statistics when IsTaskStatistics is set, otherwise
            // as batch 1 or batch 2 by UseFirstBatchStatistics.
            foreach (var entryViewModel in statisticEntryViewModel)
            {
                if (entryViewModel.IsTaskStatistics)
                {
                    taskStatisticsEntryExist = true;
                }
                else if (entryViewModel.UseFirstBatchStatistics)
                {
                    batch1StatisticsEntryExist = true;
                }
                else
                {
                    batch2StatisticsEntryExist = true;
                }
            }

            if (weighingTaskProcessEntryExist != IsWeighingTaskProcessEntryRequired ||
                taskStatisticsEntryExist != IsTaskStatisticsEntryRequired ||
                batch1StatisticsEntryExist != IsBatch1StatisticsEnabled ||
                batch2StatisticsEntryExist != IsBatch2StatisticsEnabled)
            {
                SynchronizeListEntries();
            }
        }

        /// <summary>
        /// Reacts only to a change of AreAllMeasurementsCompleted. On the change to true it selects
        /// the process entry (if one exists) in place of the current selection and opens the fly-in
        /// in high detail, so the finished process is shown. On the change to false it only records
        /// the new value.
        /// </summary>
        private void UpdateFinalState()
        {
            bool allMeasurementsCompleted = _weighingTaskGuiService.AreAllMeasurementsCompleted;
            if (_areAllMeasurementCompleted == allMeasurementsCompleted)
            {
                return;
            }
            _areAllMeasurementCompleted = allMeasurementsCompleted;
            if (allMeasurementsCompleted)
            {
                var processViewModel = ListEntries.OfType<TaskProtocolWeighingTaskProcessEntryViewModel>().FirstOrDefault();
                if (processViewModel != null)
                {
                    if (_selectedListEntry != null)
                    {
                        _selectedListEntry.IsSelected = false;
                    }
                    processViewModel.IsSelected = true;
                }
                _flyInGuiService.RightFlyInState = RightFlyInState.HighDetail;
            }
        }

        /// <summary>
        /// A process entry is required when the method supports an automatic feeder, when the task
        /// has a sample series state, or when the task is an interval weighing task. The reads
        /// happen under ServiceLock.
        /// </summary>
        private bool IsWeighingTaskProcessEntryRequired
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    var currentTask = _weighingTaskApplicationFacade.CurrentTask;
                    var automaticFeederConfigurationProvider = currentTask.Method as IAutomaticFeederConfigurationProvider;
                    if (automaticFeederConfigurationProvider != null && automaticFeederConfigurationProvider.AutomaticFeederConfiguration.AutomaticFeederSupport)
                    {
                        return true;
                    }

                    var sampleSeriesStateProvider = currentTask as ISampleSeriesStateProvider;
                    if (sampleSeriesStateProvider != null && sampleSeriesStateProvider.SampleSeriesState != null)
                    {
                        return true;
                    }

                    return currentTask is IIntervalWeighingTask;
                }
            }
        }

        /// <summary>
        /// The process entry takes the place of the task statistics entry: both are never required
        /// at the same time.
        /// </summary>
        private bool IsTaskStatisticsEntryRequired
        {
            get
            {
                return !IsWeighingTaskProcessEntryRequired && IsTaskStatisticsEnabled;
            }
        }

        /// <summary>
        /// False when the method does not provide a task statistics configuration.
        /// CreateTaskStatisticsEntry relies on this to dereference the provider without a check.
        /// </summary>
        private bool IsTaskStatisticsEnabled
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    var taskStatisticConfigurationProvider = _weighingTaskApplicationFacade.CurrentTask.Method as ITaskStatisticsConfigurationProvider;
                    return taskStatisticConfigurationProvider != null && taskStatisticConfigurationProvider.TaskStatisticsConfiguration.IsTaskStatisticEnabled;
                }
            }
        }

        /// <summary>
        /// False when the method has no batch statistics configuration. This guarantees
        /// CreateBatchStatisticsEntry a non-null provider.
        /// </summary>
        private bool IsBatch1StatisticsEnabled
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    var batchStatisticConfigurationProvider = _weighingTaskApplicationFacade.CurrentTask.Method as IBatchStatisticsConfigurationProvider;
                    return batchStatisticConfigurationProvider != null && batchStatisticConfigurationProvider.BatchStatisticsConfiguration.IsBatch1StatisticEnabled;
                }
            }
        }

        private bool IsBatch2StatisticsEnabled
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    var batchStatisticConfigurationProvider = _weighingTaskApplicationFacade.CurrentTask.Method as IBatchStatisticsConfigurationProvider;
                    return batchStatisticConfigurationProvider != null && batchStatisticConfigurationProvider.BatchStatisticsConfiguration.IsBatch2StatisticEnabled;
                }
            }
        }

        /// <summary>
        /// Rebuilds the list in three steps. Task-level entries are removed while the kind of a
        /// selected one is remembered. Item entries are then synchronized with the task's items,
        /// and the task-level entries are appended again with the remembered kind re-selected. The
        /// result is item entries first, then the process or task statistics entry, then batch 1
        /// and batch 2.
        /// </summary>
        private void SynchronizeListEntries()
        {
            if (ListEntries == null)
            {
                ListEntries = new ObservableCollection<TaskProtocolEntryViewModelBase>();
            }

            // Must run before the item synchronization, whose matcher casts every compared entry
            // to an item entry.
            TaskProtocolEntryKind? desiredSelectedEntryKind = RemoveExistingWeighingTaskEntries();

            SynchronizeWeighingItemEntriesAndSelectedListEntry();
            AddWeighingTaskEntriesIfRequired(desiredSelectedEntryKind);
            // In ad-hoc mode new results are appended at the end, so the list scrolls there;
            // predefined lists keep their position.
            if (!_isPredefined)
            {
                ScrollToEnd();
            }
        }

        /// <summary>
        /// Makes the item entries match the task's items under ServiceLock. The matcher compares by
        /// WeighingItem reference. The factory creates an entry with the current blocking state and
        /// keeps the selection when the selected entry referred to the same item. The remover
        /// clears the selection if needed, unsubscribes and disposes the entry.
        /// </summary>
        private void SynchronizeWeighingItemEntriesAndSelectedListEntry()
        {
            IWeighingTask task;
            List<IWeighingResultItem> itemsOfTask;
            using (new LockScope(ServiceLock.Instance))
            {
                task = _weighingTaskApplicationFacade.CurrentTask;
                //when the method is predefined or the task is an adhoc density determination, all IWeighingItems are shown
                //else only those values which have a result or are excluded are shown --> CurrentItem is non-adhoc
                itemsOfTask = _isPredefined || _isAdhocWithItemVisibleDuringCreation
                    ? task.Items.OfType<IWeighingResultItem>().ToList()
                    : task.Items.OfType<IWeighingResultItem>().Where(item => item.HasResult || item.Excluded).ToList();

                ListEntries.SynchronizeFrom(
                    itemsOfTask,
                    (item, vm) => ((TaskProtocolWeighingItemEntryViewModel)vm).WeighingItem == item,
                    item =>
                        {
                            var viewModel = new TaskProtocolWeighingItemEntryViewModel
                                (item, _guiWorker, _weighingItemWorkflowGuiService, _weighingTaskApplicationFacade)
                            {
                                IsInteractionBlocked = _isWeighingItemInteractionBlocked
                            };
                            viewModel.PropertyChanged += OnListEntryPropertyChanged;

                            var selectedItemEntryViewModel = _selectedListEntry as TaskProtocolWeighingItemEntryViewModel;
                            if (selectedItemEntryViewModel != null && selectedItemEntryViewModel.WeighingItem == item)
                            {
                                _selectedListEntry = viewModel;
                            }
                            return viewModel;
                        },
                    vm =>
                        {
                            if (vm == _selectedListEntry)
                            {
                                _selectedListEntry = null;
                            }
                            vm.PropertyChanged -= OnListEntryPropertyChanged;
                            vm.Dispose();
                        });
            }
        }

        /// <summary>
        /// Removes, unsubscribes and disposes every statistics and process entry. It returns the
        /// EntryKind of the first of them that was selected, or null when none was selected, so
        /// AddWeighingTaskEntriesIfRequired can restore that selection.
        /// </summary>
        private TaskProtocolEntryKind? RemoveExistingWeighingTaskEntries()
        {
            var desiredSelectedEntryKind = default(TaskProtocolEntryKind?);
            var weighingTaskEntries = ListEntries
                .Where(entry => entry is TaskProtocolStatisticsEntryViewModel || entry is TaskProtocolWeighingTaskProcessEntryViewModel)
                .ToList();

            foreach (var viewModelProtocolEntry in weighingTaskEntries)
            {
                if (!desiredSelectedEntryKind.HasValue && viewModelProtocolEntry.IsSelected)
                {
                    desiredSelectedEntryKind = viewModelProtocolEntry.EntryKind;
                }
                ListEntries.Remove(viewModelProtocolEntry);
                if (_selectedListEntry == viewModelProtocolEntry)
                {
                    _selectedListEntry = null;
                }
                viewModelProtocolEntry.PropertyChanged -= OnListEntryPropertyChanged;
                viewModelProtocolEntry.Dispose();
            }

            return desiredSelectedEntryKind;
        }

        /// <summary>
        /// Appends at most one of the process and task statistics entries, then the batch 1 and
        /// batch 2 entries as their configuration allows.
        /// </summary>
        private void AddWeighingTaskEntriesIfRequired(TaskProtocolEntryKind? entryKindToSelect)
        {
            if (IsWeighingTaskProcessEntryRequired)
            {
                bool isSqcWeighingTask = _weighingTaskApplicationFacade.CurrentTask is ISqcWeighingTask;

                var processEntryViewModel = new TaskProtocolWeighingTaskProcessEntryViewModel(_weighingTaskGuiService, isSqcWeighingTask)
                {
                    IsInteractionBlocked = false,
                };
                processEntryViewModel.PropertyChanged += OnListEntryPropertyChanged;
                // The HasValue check is needed because GetValueOrDefault returns the enum's
                // default for null, which could equal this entry's kind; with null nothing is
                // selected.
                processEntryViewModel.IsSelected = processEntryViewModel.EntryKind == entryKindToSelect.GetValueOrDefault() && entryKindToSelect.HasValue;
                ListEntries.Add(processEntryViewModel);
            }
            else if (IsTaskStatisticsEntryRequired)
            {
                CreateTaskStatisticsEntry(entryKindToSelect);
            }

            if (IsBatch1StatisticsEnabled)
            {
                CreateBatchStatisticsEntry(entryKindToSelect, BatchStatisticsIdentifier.Batch1);
            }

            if (IsBatch2StatisticsEnabled)
            {
                CreateBatchStatisticsEntry(entryKindToSelect, BatchStatisticsIdentifier.Batch2);
            }
        }

        /// <summary>
        /// Builds the task statistics entry from the current task's statistics provider and a
        /// display mode taken from the method: Average when IsAverageUsedAsItemDisplay is set,
        /// Total otherwise. It is called only when IsTaskStatisticsEntryRequired holds, which
        /// guarantees a configuration provider.
        /// </summary>
        private void CreateTaskStatisticsEntry(TaskProtocolEntryKind? entryKindToSelect)
        {
            ITaskStatisticsProvider taskStatisticProvider;
            ITaskStatisticsConfigurationProvider taskStatisticsConfigurationProvider;
            bool isGeneralWeighing;
            using (new LockScope(ServiceLock.Instance))
            {
                var weighingTask = _weighingTaskApplicationFacade.CurrentTask;
                taskStatisticProvider = _weighingTaskApplicationFacade.CurrentTask as ITaskStatisticsProvider;
                taskStatisticsConfigurationProvider = _weighingTaskApplicationFacade.CurrentTask.Method as ITaskStatisticsConfigurationProvider;
                isGeneralWeighing = weighingTask is IGeneralWeighingTask;
            }

            var statisticsEntryViewModel = new TaskProtocolStatisticsEntryViewModel(taskStatisticProvider, isGeneralWeighing,
                taskStatisticsConfigurationProvider.TaskStatisticsConfiguration.IsAverageUsedAsItemDisplay
                    ? TaskProtocolStatisticsEntryTaskStatisticDisplay.Average : TaskProtocolStatisticsEntryTaskStatisticDisplay.Total,
                _localization)
            {
                IsInteractionBlocked = false
            };

            statisticsEntryViewModel.PropertyChanged += OnListEntryPropertyChanged;
            statisticsEntryViewModel.IsSelected = statisticsEntryViewModel.EntryKind == entryKindToSelect.GetValueOrDefault() && entryKindToSelect.HasValue;
            ListEntries.Add(statisticsEntryViewModel);
        }

        /// <summary>
        /// Builds a batch statistics entry for the given batch, named from Batch1StatisticName or
        /// Batch2StatisticName of the method's configuration. It is reached only when the matching
        /// IsBatchNStatisticsEnabled check passed, so the provider is not null.
        /// </summary>
        private void CreateBatchStatisticsEntry(TaskProtocolEntryKind? entryKindToSelect, BatchStatisticsIdentifier batchStatisticsIdentifier)
        {
            IBatchStatisticsConfigurationProvider batchStatisticConfigurationProvider;
            using (new LockScope(ServiceLock.Instance))
            {
                batchStatisticConfigurationProvider = _weighingTaskApplicationFacade.CurrentTask.Method as IBatchStatisticsConfigurationProvider;

            }
            var statisticsEntryViewModel = new TaskProtocolStatisticsEntryViewModel(_batchStatisticStatisticsService, batchStatisticsIdentifier,
                batchStatisticsIdentifier == BatchStatisticsIdentifier.Batch1 ? batchStatisticConfigurationProvider.BatchStatisticsConfiguration.Batch1StatisticName : batchStatisticConfigurationProvider.BatchStatisticsConfiguration.Batch2StatisticName,
                _localization)
            {
                IsInteractionBlocked = false
            };

            statisticsEntryViewModel.PropertyChanged += OnListEntryPropertyChanged;
            statisticsEntryViewModel.IsSelected = statisticsEntryViewModel.EntryKind == entryKindToSelect.GetValueOrDefault() && entryKindToSelect.HasValue;
            ListEntries.Add(statisticsEntryViewModel);
        }

        /// <summary>
        /// Makes the list's IsSelected flags match _selectedListEntry, in predefined and
        /// ad-hoc-visible mode only. If the first selected entry already is that entry, it only
        /// scrolls. Otherwise it clears every flag, selects the matching item entry (none when
        /// _selectedListEntry is null or a task-level entry), and scrolls with a details update.
        /// </summary>
        private void SynchronizeSelectedListEntryToListSelection()
        {
            if (!_isPredefined && !_isAdhocWithItemVisibleDuringCreation)
            {
                return;
            }
            var selectedEntry = ListEntries.FirstOrDefault(vm => vm.IsSelected);
            if (selectedEntry != null && selectedEntry == _selectedListEntry)
            {
                ScrollToSelectedEntry(false);
                return;
            }

            RemoveSelection();
            foreach (var itemEntryViewModel in ListEntries.OfType<TaskProtocolWeighingItemEntryViewModel>())
            {
                if (itemEntryViewModel == _selectedListEntry)
                {
                    itemEntryViewModel.IsSelected = true;
                    break;
                }
            }
            ScrollToSelectedEntry(true);
        }

        /// <summary>
        /// Chooses the item entry of the facade's current item as the selection, or null when no
        /// entry shows that item. Like the method above it does nothing in the other ad-hoc mode.
        /// </summary>
        private void SynchronizeSelectedListEntryFromModel()
        {
            if (!_isPredefined && !_isAdhocWithItemVisibleDuringCreation)
            {
                return;
            }

            using (new LockScope(ServiceLock.Instance))
            {
                _selectedListEntry = ListEntries
                    .OfType<TaskProtocolWeighingItemEntryViewModel>()
                    .FirstOrDefault(entry => entry.WeighingItem == _weighingTaskApplicationFacade.CurrentItem);
            }
        }

        /// <summary>
        /// Pushes a selected item entry to the facade as its current item. This happens for
        /// predefined methods only, so browsing an ad-hoc list never changes which item is being
        /// weighed.
        /// </summary>
        private void SynchronizeSelectedListEntryToModel()
        {
            if (!_isPredefined)
            {
                return;
            }
            var selectedEntry = _selectedListEntry as TaskProtocolWeighingItemEntryViewModel;
            if (selectedEntry != null)
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    _weighingTaskApplicationFacade.SetCurrentItem(selectedEntry.WeighingItem);
                }
            }
        }

        private void RemoveSelection()
        {
            foreach (var viewModelProtocolEntry in ListEntries)
            {
                viewModelProtocolEntry.IsSelected = false;
            }
        }

        /// <summary>
        /// Scrolls the first selected entry into view; it does nothing while inactive or when
        /// nothing is selected. With updateDetailsView it also refreshes the exclude state and the
        /// matching details model. An entry that is neither an item, statistics nor process entry
        /// throws InvalidOperationException.
        /// </summary>
        private void ScrollToSelectedEntry(bool updateDetailsView)
        {
            if (!_isActive)
            {
                return;
            }

            var weighingTaskProtocolEntriesViewModel = ListEntries.FirstOrDefault(vm => vm.IsSelected);
            if (weighingTaskProtocolEntriesViewModel == null)
            {
                return;
            }
            ScrollToPosition(ListEntries.IndexOf(weighingTaskProtocolEntriesViewModel));
            if (updateDetailsView)
            {
                var weighingItemEntryViewModel = weighingTaskProtocolEntriesViewModel as TaskProtocolWeighingItemEntryViewModel;
                if (weighingItemEntryViewModel != null)
                {
                    IsExcludeItemEnabled = CheckCanExcludeItem(weighingItemEntryViewModel.WeighingItem);
                    TaskProtocolWeighingItemEntryDetailsViewModel.UpdateEntryDetails(weighingItemEntryViewModel.WeighingItem);
                }
                else
                {
                    // Reset first so a process or task statistics entry never leaves the
                    // batch-only commands enabled.
                    IsBatchStatistics = false;
                    var statisticsEntryViewModel = weighingTaskProtocolEntriesViewModel as TaskProtocolStatisticsEntryViewModel;
                    if (statisticsEntryViewModel != null || weighingTaskProtocolEntriesViewModel is TaskProtocolWeighingTaskProcessEntryViewModel)
                    {
                        IsBatchStatistics = statisticsEntryViewModel != null && !statisticsEntryViewModel.IsTaskStatistics;

                        // UpdateStatisticDetails reads task state and expects its caller to hold
                        // ServiceLock.
                        using (new LockScope(ServiceLock.Instance))
                        {
                            UpdateStatisticDetails();
                        }
                    }
                    else
                    {
                        throw new InvalidOperationException("Unknown list entry type " + weighingTaskProtocolEntriesViewModel);
                    }
                }
            }
        }

        /// <summary>
        /// Scrolls to the last entry; with 5 entries it scrolls to position 4. An inactive model or
        /// an empty list leaves the view unchanged.
        /// </summary>
        private void ScrollToEnd()
        {
            if (!_isActive)
            {
                return;
            }
            if (ListEntries.Count == 0)
            {
                return;
            }
            ScrollToPosition(ListEntries.Count - 1);
        }

        private void ScrollToPosition(int scrollPosition)
        {
            // The fixed value and _maxItemsAtOnce are passed to the helper together with the list
            // box name bound in the view.
            ScrollingHelper.ScrollListBoxVerticalToPosition(ListBoxName, scrollPosition, 52, _maxItemsAtOnce);
        }

        /// <summary>
        /// Only asks the fly-in service for low detail; IsHighDetail follows when the service
        /// reports the new state through OnFlyInGuiServicePropertyChanged.
        /// </summary>
        private void CloseFlyIn()
        {
            _flyInGuiService.RightFlyInState = RightFlyInState.LowDetail;
        }

        private void HandleAddResultCommand()
        {
            // Forwards an AddResult key press as a system request, only while the screen is active.
            if (_isActive)
            {
                CommandService.Execute(Key.AddResult, RequestSource.System);
            }
        }

        private void HandleExitCommand()
        {
            CloseFlyIn();
        }

        /// <summary>
        /// Forwards to CancelTask of the GUI service.
        /// </summary>
        private void HandleResetProtocolCommand()
        {
            _weighingTaskGuiService.CancelTask();
        }

        /// <summary>
        /// Excludes the selected item after the user confirms. It throws when no item entry is
        /// selected. The prompt shows the item as "Line1: Line2", with "---" for an empty second
        /// line; for example Line1Text "3" and an empty Line2Text give "3: ---".
        /// </summary>
        private void HandleExcludeItemCommand()
        {
            var viewModelOfSelectedItem = ListEntries.OfType<TaskProtocolWeighingItemEntryViewModel>().FirstOrDefault(vm => vm.IsSelected);
            if (viewModelOfSelectedItem == null)
            {
                throw new InvalidOperationException("No weighing item selected to be excluded.");
            }
            var itemIdentifications = StringHelper.Format("{0}: {1}", viewModelOfSelectedItem.Line1Text, String.IsNullOrEmpty(viewModelOfSelectedItem.Line2Text) ? "---" : viewModelOfSelectedItem.Line2Text);

            _messageBoxGuiService.ShowSmallMessageBox(
                LocalizationHelper.Translate("{PopupTaskExcludeItemTitle}"),
                "exclude_item_titlebar_re",
                Workaction.Accept, Workaction.Cancel,
                new List<TextArea>
                {
                    new TextArea(new TextElement(LocalizationHelper.Translate("{PopupTaskExcludeItemMessage}"), 1, TextStyle.Normal)), 
                    new TextArea(new TextElement(itemIdentifications, 1, TextStyle.Normal)), 
                    new TextArea(new TextElement(LocalizationHelper.Translate("{PopupTaskExcludeItemMessageWarning}"), 1, TextStyle.Emphasize))
                }, workaction =>
                {
                    // Cancel or any other work action leaves the item unchanged and the exclude
                    // button as it was.
                    if (workaction != Workaction.Accept)
                    {
                        return;
                    }
                    using (new LockScope(ServiceLock.Instance))
                    {
                        IWeighingResultItem selectedItem = viewModelOfSelectedItem.WeighingItem;
                        IWeighingTask currentTask = _weighingTaskApplicationFacade.CurrentTask;
                        var currentSolutionTask = currentTask as ISolutionTask;
                        // An ad-hoc solution item that has a first result but no second weighing
                        // step result is excluded through the solution task's asynchronous
                        // ExcludeItems; any other item is marked Excluded and saved directly.
                        bool solutionTaskInSecondStep = currentSolutionTask != null && 
                                                        !currentTask.Method.PredefinedItems && 
                                                        selectedItem.HasResult && 
                                                        ((ISolutionItem)selectedItem).ResultOfSecondWeighingStep == null;
                        if (solutionTaskInSecondStep)
                        {
                            var itemsToBeExcluded = new List<IWeighingResultItem> { selectedItem };
                            currentSolutionTask.ExcludeItems(itemsToBeExcluded, OnItemExcluded, string.Empty);
                        }
                        else
                        {
                            // The flag change and the save run in one lock transaction scope.
                            DoActionInsideLockTransactionScope(() =>
                            {
                                selectedItem.Excluded = true;
                                _weighingTaskApplicationFacade.SaveChanges(currentTask);
                            });
                        }
                    }
                    // Runs after either path, so the button is disabled at once, even while the
                    // asynchronous exclusion is still pending.
                    IsExcludeItemEnabled = false;
                });
        }

        /// <summary>
        /// Runs the action in a new lock transaction scope and completes it only after the action
        /// returns; an exception skips Complete and the scope is disposed uncompleted.
        /// </summary>
        private void DoActionInsideLockTransactionScope(Action action)
        {
            using (var lockTransactionScope = _lockTransactionScopeFactory.CreateLockTransactionScope())
            {
                action.Invoke();
                lockTransactionScope.Complete();
            }
        }

        /// <summary>
        /// Completion callback for the asynchronous solution exclusion. When the screen is already
        /// closed, the outcome is only rethrown so that an aborted transaction can be logged as a
        /// warning. Otherwise the result is inherited and handled on the GUI worker, where any
        /// fault shows the persistence warning.
        /// </summary>
        private void OnItemExcluded(AsyncResult itemExcludedResult)
        {
            if (_disposed || !_isActive)
            {
                try
                {
                    // Only a TransactionAbortedException is caught here; any other exception
                    // leaves the callback.
                    itemExcludedResult.RethrowException();
                }
                catch (TransactionAbortedException ex)
                {
                    Logger.Warn(StringHelper.Format("Excluding of item has failed and user was not informed anymore as TaskProtocolViewModel has already been closed."), ex);
                }
                return;
            }

            // The inherited result is what the GUI-thread lambda owns and disposes with its using
            // block.
            AsyncResult inheritedResult = itemExcludedResult.Inherit();
            _guiWorker.DoTask(() =>
            {
                using (inheritedResult)
                {
                    inheritedResult.Handle(
                        completedResult => { },
                        canceledResult => { },
                        faultedResult =>
                        {
                            // An aborted transaction is logged before the warning; other exception
                            // types leave the lambda and the warning is not shown.
                            try
                            {
                                faultedResult.RethrowException();
                            }
                            catch (TransactionAbortedException ex)
                            {
                                Logger.Warn(StringHelper.Format("Excluding of item has failed."), ex);
                            }
                            _dosingProcessFailureVisualizer.ShowPersistenceWarning();
                        });
                }
            });
        }

        /// <summary>
        /// Moves the vial of the selected item to the take-out position. Nothing moves when the
        /// selected entry's item is not a sample changer item or has no sample position. Both
        /// exception types that the call can raise synchronously are logged, not rethrown.
        /// </summary>
        private void HandleSampleChangerTakeOutItemCommand()
        {
            var selectedSampleChangerItem = ListEntries.OfType<TaskProtocolWeighingItemEntryViewModel>().FirstOrDefault(vm => vm.IsSelected);

            if (selectedSampleChangerItem != null)
            {
                var sampleChangerItem = selectedSampleChangerItem.WeighingItem as ISampleChangerItem;
                if (sampleChangerItem != null && sampleChangerItem.SamplePosition.HasValue)
                {
                    try
                    {
                        _sampleChangerControlService.MoveVialToTakeOutPosition(sampleChangerItem.SamplePosition.Value, OnSampleChangerMoveFinished);
                    }
                    catch (InvalidOperationException ex)
                    {
                        Logger.Error("Sample changer not moved to take out position.", ex);
                    }
                    catch (PRIRONOR.Spectra.BaseFramework.Exceptions.SpectraOperationFailedException ex)
                    {
                        Logger.LogSpectraException(Level.Error, "Sample changer not moved to take out position.", ex);
                    }
                }
            }
            else
            {
                Logger.Info("No weighing item selected to be taken out.");
            }
        }

        /// <summary>
        /// Static because it only logs the outcome of the move.
        /// </summary>
        private static void OnSampleChangerMoveFinished(AsyncResult<SampleChangerMoveAbortReason?> moveResult)
        {
            moveResult.Handle(
                completedResult =>
                {
                    // A move that ended with ResistanceMonitoring as its abort reason is logged at
                    // info level; any other completed result needs no action.
                    if (completedResult.Result == SampleChangerMoveAbortReason.ResistanceMonitoring && completedResult.Result.HasValue)
                    {
                        Logger.Info("Sample changer not moved to take out position not moved to take out position due to too strong resistance.");
                    }
                },
                canceledResult => { },
                faultedResult =>
                {
                    try
                    {
                        // Only the framework's own exceptions are caught and logged; other
                        // exception types leave the callback.
                        faultedResult.RethrowException();
                    }
                    catch (PRIRONOR.Spectra.BaseFramework.Exceptions.SpectraException ex)
                    {
                        Logger.LogSpectraException(Level.Error, "Sample changer not moved to take out position.", ex);
                    }
                });
        }

        /// <summary>
        /// Resets the batch statistics of the selected batch entry. It throws
        /// InvalidOperationException when the selection is not a batch statistics entry. The method
        /// group, batch and display name are read under ServiceLock, and the reset handler is
        /// called after the lock is released.
        /// </summary>
        private void HandleResetStatisticsCommand()
        {
            string statisticName;
            long? methodGroup;
            BatchStatisticsIdentifier batchStatisticsIdentifier;
            using (new LockScope(ServiceLock.Instance))
            {
                methodGroup = _weighingTaskApplicationFacade.CurrentTask.Method.MethodGroup;
                var taskStatisticsEntryViewModel = _selectedListEntry as TaskProtocolStatisticsEntryViewModel;
                if (taskStatisticsEntryViewModel == null || taskStatisticsEntryViewModel.IsTaskStatistics)
                {
                    throw new InvalidOperationException();
                }
                batchStatisticsIdentifier = taskStatisticsEntryViewModel.UseFirstBatchStatistics ? BatchStatisticsIdentifier.Batch1 : BatchStatisticsIdentifier.Batch2;
                // The entry's first text line is used as the statistic name that is passed to the
                // reset handler.
                statisticName = taskStatisticsEntryViewModel.Line1Text;
            }
            _batchStatisticsResetHandler.ResetBatchStatisticsOrInformUserIfTaskHasToBeCompleted(batchStatisticsIdentifier, methodGroup, statisticName);
        }

        /// <summary>
        /// Prints the selected batch statistics; like reset, it throws unless a batch statistics
        /// entry is selected.
        /// </summary>
        private void HandlePrintStatisticsCommand()
        {
            var statisticsEntryViewModel = _selectedListEntry as TaskProtocolStatisticsEntryViewModel;
            if (statisticsEntryViewModel == null || statisticsEntryViewModel.IsTaskStatistics)
            {
                throw new InvalidOperationException();
            }
            BatchStatisticsIdentifier batchStatisticsIdentifier = statisticsEntryViewModel.UseFirstBatchStatistics
                ? BatchStatisticsIdentifier.Batch1
                : BatchStatisticsIdentifier.Batch2;
            _weighingTaskGuiService.PrintBatchStatistics(batchStatisticsIdentifier);
        }

        #region weighing task process

        /// <summary>
        /// The commands in this region pass straight to the GUI service, which decides whether the
        /// action is allowed.
        /// </summary>
        private void HandleMoreCommand()
        {
            _weighingTaskGuiService.ShowMoreTaskActionsPopup();
        }

        private void HandleCompleteTaskCommand()
        {
            _weighingTaskGuiService.CompleteTask();
        }

        private void HandleStartWeighingTaskProcessCommand()
        {
            _weighingTaskGuiService.StartWeighingTaskProcess();
        }

        private void HandlePauseWeighingTaskProcessCommand()
        {
            _weighingTaskGuiService.PauseWeighingTaskProcess();
        }

        
        private void HandleResumeWeighingTaskProcessCommand()
        {
            _weighingTaskGuiService.ResumeWeighingTaskProcess();
        }

        private void HandleStopWeighingTaskProcessCommand()
        {
            _weighingTaskGuiService.StopWeighingTaskProcess();
        }

        #endregion weighing task process

        /// <summary>
        /// Reacts when an entry becomes selected; deselection and all other property changes are
        /// ignored. Under ServiceLock it first discards stale events: an item entry of a task that
        /// is no longer current, or a task-level entry that was removed. It then records the
        /// selection, updates the exclude state and the details model, and shows the details view
        /// when high detail is on.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void OnListEntryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_disposed || !_isActive)
            {
                return;
            }
            // Re-posts itself on the GUI worker and returns, so the rest always runs on the GUI
            // thread.
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnListEntryPropertyChanged(sender, e));
                return;
            }
            if (e.PropertyName != "IsSelected")
            {
                return;
            }
            var changedListEntry = sender as TaskProtocolEntryViewModelBase;
            if (changedListEntry == null || !changedListEntry.IsSelected)
            {
                return;
            }

            using (new LockScope(ServiceLock.Instance))
            {
                //if the entry was deselected while waiting on the ui-thread or while another entry was created
                //then the event should not be considered
                var currentTask = _weighingTaskApplicationFacade.CurrentTask;
                var weighingItemEntryViewModel = changedListEntry as TaskProtocolWeighingItemEntryViewModel;
                if (weighingItemEntryViewModel != null)
                {
                    if (weighingItemEntryViewModel.WeighingItem.Task != currentTask)
                    {
                        return;
                    }
                }
                else if (!ListEntries.Contains(changedListEntry))
                {
                    return;
                }

                _selectedListEntry = changedListEntry;
                var statisticsEntryViewModel = changedListEntry as TaskProtocolStatisticsEntryViewModel;
                IsBatchStatistics = false;
                if (weighingItemEntryViewModel != null)
                {
                    // For an item entry the model's current item follows the selection (predefined
                    // only), and the details model is matched to the task type before it is
                    // filled.
                    SynchronizeSelectedListEntryToModel();
                    IsExcludeItemEnabled = CheckCanExcludeItem(weighingItemEntryViewModel.WeighingItem);
                    UpdateItemEntryDetailsViewModel();
                    TaskProtocolWeighingItemEntryDetailsViewModel.UpdateEntryDetails(weighingItemEntryViewModel.WeighingItem);
                }
                else if (statisticsEntryViewModel != null || changedListEntry is TaskProtocolWeighingTaskProcessEntryViewModel)
                {
                    IsExcludeItemEnabled = false;
                    // Selecting a statistics or process entry opens the fly-in in high detail,
                    // because these entries are mostly useful with their details.
                    _flyInGuiService.RightFlyInState = RightFlyInState.HighDetail;
                    IsBatchStatistics = statisticsEntryViewModel != null && !statisticsEntryViewModel.IsTaskStatistics;
                    UpdateStatisticDetails();
                }
                else
                {
                    throw new InvalidOperationException("Unknown entry type" + changedListEntry);
                }
                if (IsHighDetail)
                {
                    ShowDetailsView();
                }
            }
        }

        /// <summary>
        /// Fills the details model for the selected statistics or process entry; it expects the
        /// caller to hold ServiceLock. A batch entry fills the batch details. Any other selection
        /// fills the task details, with the statistics provider passed only when task statistics
        /// are enabled, so a process entry of a task without task statistics gets null.
        /// </summary>
        private void UpdateStatisticDetails()
        {
            var task = _weighingTaskApplicationFacade.CurrentTask;
            var batchStatisticsEntryViewModel = _selectedListEntry as TaskProtocolStatisticsEntryViewModel;
            if (batchStatisticsEntryViewModel != null && !batchStatisticsEntryViewModel.IsTaskStatistics)
            {
                var batchStatisticsConfigurationProvider = task.Method as IBatchStatisticsConfigurationProvider;
                TaskProtocolWeighingBatchStatisticsEntryDetailsViewModel.UpdateEntryDetails(
                    _batchStatisticStatisticsService,
                    batchStatisticsConfigurationProvider,
                    batchStatisticsEntryViewModel.UseFirstBatchStatistics,
                    task);
            }
            else
            {
                var taskStatisticsProvider = IsTaskStatisticsEnabled ? task as ITaskStatisticsProvider : null;
                var taskStatisticsConfigurationProvider = task.Method as ITaskStatisticsConfigurationProvider;
                TaskProtocolWeighingTaskEntryDetailsViewModel.UpdateEntryDetails(taskStatisticsProvider, taskStatisticsConfigurationProvider, task);
            }           
        }

        /// <summary>
        /// Decides whether the given item may be excluded. It returns false for an item already
        /// excluded or when the service forbids exclusion. In ad-hoc-visible mode a solution item
        /// needs a result, and a density determination item must not be the facade's current item,
        /// the one being created. All other cases return true.
        /// </summary>
        private bool CheckCanExcludeItem(IWeighingItem weighingItem)
        {
            if (weighingItem.Excluded)
            {
                return false;
            }
            if (!_weighingTaskGuiService.IsExcludeItemAllowed)
            {
                return false;
            }
            using (new LockScope(ServiceLock.Instance))
            {
                if (_isAdhocWithItemVisibleDuringCreation)
                {
                    return _weighingTaskApplicationFacade.CurrentTask is ISolutionTask ? ((ISolutionItem)weighingItem).HasResult : weighingItem != _weighingTaskApplicationFacade.CurrentItem;
                }
            }
            return true;
        }

        /// <summary>
        /// Deactivates first, so events arriving during teardown are ignored. On non-XSR terminals
        /// it leaves the action context that OnEnterContext opened, chosen by whether a sample
        /// changer workflow exists, and cleans up the sample changer button model when none does.
        /// ReleaseResources then drops all subscriptions, entries and details models.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            _isActive = false;
            if (!TypeDataSettings.IsXsrTerminal)
            {
                ISampleChangerWorkflow sampleChangerWorkflow;
                using (new LockScope(ServiceLock.Instance))
                {
                    sampleChangerWorkflow = _weighingTaskApplicationFacade.CurrentSampleChangerWorkflow;
                }
                if (sampleChangerWorkflow == null)
                {
                    var sampleChangerWorkflowActionButtonViewModel = (SampleChangerWorkflowActionButtonViewModel)NavigationRoot.GetContextViewModel(ScopeKeys.SampleChangerWorkflowActionButton, ContextKeys.SampleChangerWorkflowActionButton);
                    if (sampleChangerWorkflowActionButtonViewModel != null)
                    {
                        sampleChangerWorkflowActionButtonViewModel.Cleanup();
                    }
                    NavigationRoot.LeaveContext(ScopeKeys.WeighingItemWorkflowPrimaryActionXpr);
                }
                else
                {
                    NavigationRoot.LeaveContext(ScopeKeys.SampleChangerWorkflowActionButton);
                }
            }

            ListBoxName = null;
            _sampleChangerWorkflowActive = false;

            ReleaseResources();
        }

        /// <summary>
        /// Makes every entry re-raise its properties so localized texts are read again; it has no
        /// active or thread check.
        /// </summary>
        private void OnCultureChanged(object sender, EventArgs e)
        {
            if (ListEntries != null)
            {
                foreach (var viewModelProtocolEntry in ListEntries)
                {
                    viewModelProtocolEntry.RefreshAllProperties();
                }
            }
        }

        /// <summary>
        /// Translates GUI service property names into the dependent properties of this model. Names
        /// not listed are forwarded as they are, which fits the properties that share the service's
        /// name, such as IsAddResultEnabled.
        /// </summary>
        private void OnWeighingTaskGuiServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_disposed || !_isActive)
            {
                return;
            }
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnWeighingTaskGuiServicePropertyChanged(sender, e));
                return;
            }
            switch (e.PropertyName)
            {
                case "IsWeighingTaskProcessStarted":
                    OnPropertyChanged("AreCommandsEnabledAndNoProcessStarted");
                    OnPropertyChanged(e.PropertyName);
                    break;

                case "WeighingTaskProcessType":
                    OnPropertyChanged("IsAutomaticFeederProcessActive");
                    OnPropertyChanged("IsIntervalWeighingTaskProcessActive");
                    break;

                case "WeighingTaskProcessState":
                    OnPropertyChanged("IsWeighingTaskProcessStartPending");
                    OnPropertyChanged("IsWeighingTaskProcessFinished");
                    OnPropertyChanged("IsWeighingTaskProcessPaused");
                    OnPropertyChanged("IsWeighingTaskProcessRunningOrFinished");
                    break;

                case "AreAllMeasurementsCompleted":
                    UpdateFinalState();
                    break;

                case "IsCancelTaskAllowed":
                    OnPropertyChanged("IsCancelTaskEnabled");
                    OnPropertyChanged("IsCancelTaskLocked");
                    break;

                // The raw flag is recomputed for the selected item entry, then both exclude
                // properties are notified even if the raw flag did not change, because the lock
                // state changed.
                case "IsExcludeItemAllowed":
                    var viewModelProtocolEntry = _selectedListEntry as TaskProtocolWeighingItemEntryViewModel;
                    if (viewModelProtocolEntry != null)
                    {
                        IsExcludeItemEnabled = CheckCanExcludeItem(viewModelProtocolEntry.WeighingItem);
                    }
                    OnPropertyChanged("IsExcludeItemEnabled");
                    OnPropertyChanged("IsExcludeItemLocked");
                    break;

                default:
                    OnPropertyChanged(e.PropertyName);
                    break;
            }
        }

        /// <summary>
        /// A new current task needs a full rebuild; false keeps the new blocking state off existing
        /// entries, which are mostly replaced by the rebuild.
        /// </summary>
        private void OnWeighingTaskApplicationFacadeCurrentTaskChanged(object sender, EventArgs e)
        {
            if (_disposed || !_isActive)
            {
                return;
            }
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnWeighingTaskApplicationFacadeCurrentTaskChanged(sender, e));
                return;
            }
            using (new LockScope(ServiceLock.Instance))
            {
                UpdateTask(false);
            }
        }

        /// <summary>
        /// AllowAddResult only affects IsAddResultEnabled, so it returns early. When the method's
        /// PredefinedItems flag changed, the list mode changes and UpdateTask(true) rebuilds
        /// everything and pushes the blocking state. Example: a task switching from ad-hoc to
        /// predefined items rebuilds fully; any other property change only refreshes list and
        /// notifications.
        /// </summary>
        private void OnWeighingTaskApplicationFacadeCurrentTasksPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_disposed || !_isActive)
            {
                return;
            }
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnWeighingTaskApplicationFacadeCurrentTasksPropertyChanged(sender, e));
                return;
            }
            if (!string.IsNullOrEmpty(e.PropertyName) && e.PropertyName.Equals("AllowAddResult"))
            {
                OnPropertyChanged("IsAddResultEnabled");
                return;
            }

            using (new LockScope(ServiceLock.Instance))
            {
                IWeighingTask task = _weighingTaskApplicationFacade.CurrentTask;
                if (task.Method.PredefinedItems != _isPredefined)
                {
                    UpdateTask(true);
                }
                else
                {
                    UpdateTasksProperties();
                }
            }
        }

        /// <summary>
        /// On a new current item it updates the primary action context on non-XSR terminals. In
        /// ad-hoc-visible mode it rebuilds the list so the new item appears. It then selects the
        /// new item's entry and refreshes the exclude state for it.
        /// </summary>
        private void OnWeighingTaskApplicationFacadeCurrentItemChanged(object sender, EventArgs e)
        {
            if (_disposed || !_isActive)
            {
                return;
            }
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnWeighingTaskApplicationFacadeCurrentItemChanged(sender, e));
                return;
            }
            if (!TypeDataSettings.IsXsrTerminal)
            {
                ISampleChangerWorkflow currentSampleChangerWorkflow;
                using (new LockScope(ServiceLock.Instance))
                {
                    currentSampleChangerWorkflow = _weighingTaskApplicationFacade.CurrentSampleChangerWorkflow;
                }
                if (currentSampleChangerWorkflow != null)
                {
                    NavigationRoot.NavigateToContext(ScopeKeys.SampleChangerWorkflowActionButton, ContextKeys.SampleChangerWorkflowActionButton);
                }
                else
                {
                    NavigationRoot.NavigateToContext(ScopeKeys.WeighingItemWorkflowPrimaryActionXpr, ContextKeys.WeighingItemWorkflowPrimaryActionXpr);
                }
            }

            using (new LockScope(ServiceLock.Instance))
            {
                if (_isAdhocWithItemVisibleDuringCreation)
                {
                    SynchronizeListEntries();
                }
                SynchronizeSelectedListEntryFromModel();
                SynchronizeSelectedListEntryToListSelection();
                var viewModelProtocolEntry = _selectedListEntry as TaskProtocolWeighingItemEntryViewModel;
                if (viewModelProtocolEntry != null)
                {
                    IsExcludeItemEnabled = CheckCanExcludeItem(viewModelProtocolEntry.WeighingItem);
                }
            }
        }

        /// <summary>
        /// Only RightFlyInState changes matter; they are applied through
        /// ApplyRightFlyInStateFromService.
        /// </summary>
        private void OnFlyInGuiServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_disposed || !_isActive)
            {
                return;
            }
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnFlyInGuiServicePropertyChanged(sender, e));
                return;
            }
            if (e.PropertyName == "RightFlyInState")
            {
                ApplyRightFlyInStateFromService();
            }
        }

        /// <summary>
        /// Also re-reads the application's block state on every call, so AreCommandsEnabled is
        /// updated together with the fly-in state. Hidden and Intermediate keep the previous detail
        /// level; a value outside the four known states throws InvalidOperationException.
        /// </summary>
        private void ApplyRightFlyInStateFromService()
        {
            RightFlyInState rightFlyInState = _flyInGuiService.RightFlyInState;
            AreCommandsEnabled = _application.BlockState == BlockState.Unblocked;
            switch (rightFlyInState)
            {
                case RightFlyInState.LowDetail:
                    IsHighDetail = false;
                    break;

                case RightFlyInState.HighDetail:
                    IsHighDetail = true;
                    break;

                case RightFlyInState.Hidden:
                    break;

                case RightFlyInState.Intermediate:
                    break;

                default:
                    throw new InvalidOperationException("Unknown RightFlyInState: " + rightFlyInState);
            }
        }

        /// <summary>
        /// Moves the state-change subscriptions from the old workflow to the new one and
        /// re-notifies the take-out buttons, whose visibility depends on an active workflow.
        /// </summary>
        private void OnCurrentSampleChangerWorkflowChanged(object sender, EventArgs e)
        {
            if (_disposed || !_isActive)
            {
                return;
            }
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnCurrentSampleChangerWorkflowChanged(sender, e));
                return;
            }
            ReleaseSampleChangerWorkflows();
            using (new LockScope(ServiceLock.Instance))
            {
                RegisterSampleChangerWorkflowEvents();
            }
            OnPropertyChanged("IsSampleChangerTakeOutItemLeftButtonVisible");
            OnPropertyChanged("IsSampleChangerTakeOutItemRightButtonVisible");
        }

        /// <summary>
        /// Stores and subscribes to the current workflow; callers hold ServiceLock. One workflow
        /// can match both interfaces, so each is checked and subscribed separately, and a null
        /// workflow leaves both fields null and the flag false.
        /// </summary>
        private void RegisterSampleChangerWorkflowEvents()
        {
            ISampleChangerWorkflow sampleChangerWorkflow = _weighingTaskApplicationFacade.CurrentSampleChangerWorkflow;
            _automatedDosingWorkflow = sampleChangerWorkflow as IAutomatedDosingWorkflow;
            _solutionWorkflow = sampleChangerWorkflow as ISolutionWorkflow;
            _sampleChangerWorkflowActive = sampleChangerWorkflow != null;
            if (_automatedDosingWorkflow != null)
            {
                _automatedDosingWorkflow.WorkflowStateChanged += OnAutomatedDosingWorkflowWorkflowStateChanged;
            }
            if (_solutionWorkflow != null)
            {
                _solutionWorkflow.WorkflowStateChanged += OnSolutionWorkflowWorkflowStateChanged;
            }
        }

        /// <summary>
        /// Unsubscribes and forgets both workflow references so a replaced workflow no longer
        /// reaches this model.
        /// </summary>
        private void ReleaseSampleChangerWorkflows()
        {
            if (_automatedDosingWorkflow != null)
            {
                _automatedDosingWorkflow.WorkflowStateChanged -= OnAutomatedDosingWorkflowWorkflowStateChanged;
                _automatedDosingWorkflow = null;
            }
            if (_solutionWorkflow != null)
            {
                _solutionWorkflow.WorkflowStateChanged -= OnSolutionWorkflowWorkflowStateChanged;
                _solutionWorkflow = null;
            }
        }

        /// <summary>
        /// Converts the automated dosing workflow state into _isSampleChangerProcessing and pushes
        /// the resulting blocking to the list entries.
        /// </summary>
        private void OnAutomatedDosingWorkflowWorkflowStateChanged(object sender, StateChangedEventArgs<SampleChangerWorkflowState<AutomatedDosingWorkflowState>> eventArgs)
        {
            if (_disposed || !_isActive)
            {
                return;
            }
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnAutomatedDosingWorkflowWorkflowStateChanged(sender, eventArgs));
                return;
            }
            var newAutomatedDosingWorkflowState = eventArgs.NewState.WorkflowState;
            switch (newAutomatedDosingWorkflowState)
            {
                // Preparing, Failure and Paused release the blocking. The working states hold it.
                // Any other value throws.
                case AutomatedDosingWorkflowState.Preparing:
                case AutomatedDosingWorkflowState.Failure:
                case AutomatedDosingWorkflowState.Paused:
                    _isSampleChangerProcessing = false;
                    break;

                case AutomatedDosingWorkflowState.Receiving:
                case AutomatedDosingWorkflowState.DosingSubstance:
                case AutomatedDosingWorkflowState.Delivering:
                case AutomatedDosingWorkflowState.MovingSampleChanger:
                case AutomatedDosingWorkflowState.Pausing:
                    _isSampleChangerProcessing = true;
                    break;

                default:
                    throw new ArgumentOutOfRangeException(StringHelper.Format("Value '{0}' of '{1}' is not allowed.",
                        newAutomatedDosingWorkflowState,
                        typeof(AutomatedDosingWorkflowState)));
            }
            UpdateInteractionBlocking(true);
        }

        /// <summary>
        /// Same as the automated dosing handler, for the solution workflow's states.
        /// </summary>
        private void OnSolutionWorkflowWorkflowStateChanged(object sender, StateChangedEventArgs<SampleChangerWorkflowState<SolutionWorkflowState>> eventArgs)
        {
            if (_disposed || !_isActive)
            {
                return;
            }
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnSolutionWorkflowWorkflowStateChanged(sender, eventArgs));
                return;
            }
            var newSolutionWorkflowState = eventArgs.NewState.WorkflowState;
            switch (newSolutionWorkflowState)
            {
                // Target data entry, preparing, item change, Failure and Paused release the blocking.
                // Receiving, Delivering, Canceling and the working states hold it.
                case SolutionWorkflowState.EnteringTargetData:
                case SolutionWorkflowState.DuringItemChanged:
                case SolutionWorkflowState.Failure:
                case SolutionWorkflowState.Preparing:
                case SolutionWorkflowState.Paused:
                    _isSampleChangerProcessing = false;
                    break;

                case SolutionWorkflowState.Receiving:
                case SolutionWorkflowState.Delivering:
                case SolutionWorkflowState.Canceling:
                case SolutionWorkflowState.MovingSampleChanger:
                case SolutionWorkflowState.DosingSubstance:
                case SolutionWorkflowState.Pausing:
                    _isSampleChangerProcessing = true;
                    break;

                default:
                    throw new ArgumentOutOfRangeException(StringHelper.Format("Value '{0}' of '{1}' is not allowed.",
                        newSolutionWorkflowState,
                        typeof(AutomatedDosingWorkflowState)));
            }
            UpdateInteractionBlocking(true);
        }

        /// <summary>
        /// Marks the model disposed before releasing, so handlers already queued on the GUI worker
        /// return without touching released state; a second call skips the release.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;
                ReleaseResources();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shared teardown for OnLeaveContext and Dispose. It drops the services, unsubscribes
        /// every handler and disposes the list and all details models. Each step is guarded by a
        /// null check, so a run after OnLeaveContext has already released everything does nothing
        /// more. The next OnEnterContext resolves the services again.
        /// </summary>
        private void ReleaseResources()
        {
            _guiWorker = null;
            _application = null;
            _standaloneStatusBarService = null;
            _batchStatisticStatisticsService = null;

            ReleaseSampleChangerWorkflows();

            if (_weighingTaskApplicationFacade != null)
            {
                _weighingTaskApplicationFacade.CurrentItemChanged -= OnWeighingTaskApplicationFacadeCurrentItemChanged;
                _weighingTaskApplicationFacade.CurrentTasksPropertyChanged -= OnWeighingTaskApplicationFacadeCurrentTasksPropertyChanged;
                _weighingTaskApplicationFacade.CurrentTaskChanged -= OnWeighingTaskApplicationFacadeCurrentTaskChanged;
                _weighingTaskApplicationFacade.CurrentSampleChangerWorkflowChanged -= OnCurrentSampleChangerWorkflowChanged;
                _weighingTaskApplicationFacade = null;
            }
            if (_localizationManager != null)
            {
                _localizationManager.CultureChanged -= OnCultureChanged;
                _localizationManager = null;
            }
            if (_weighingTaskGuiService != null)
            {
                _weighingTaskGuiService.PropertyChanged -= OnWeighingTaskGuiServicePropertyChanged;
                _weighingTaskGuiService = null;
            }
            if (_flyInGuiService != null)
            {
                _flyInGuiService.PropertyChanged -= OnFlyInGuiServicePropertyChanged;
                _flyInGuiService = null;
            }
            if (ListEntries != null)
            {
                // Handlers are removed before the entries are cleared and disposed, so no entry
                // can call back into this model during its disposal.
                foreach (var viewModelProtocolEntry in ListEntries)
                {
                    viewModelProtocolEntry.PropertyChanged -= OnListEntryPropertyChanged;
                }
                ListEntries.Clear(true);
                ListEntries.Dispose();
                // Assigning null through the setter notifies bindings that the list is gone.
                ListEntries = null;
            }

            ReleaseItemEntryDetailsViewModel();

            if (_taskProtocolWeighingTaskEntryDetailsViewModel != null)
            {
                _taskProtocolWeighingTaskEntryDetailsViewModel.Dispose();
                _taskProtocolWeighingTaskEntryDetailsViewModel = null;
            }
            if (_taskProtocolWeighingBatchStatisticsEntryDetailsViewModel != null)
            {
                _taskProtocolWeighingBatchStatisticsEntryDetailsViewModel.Dispose();
                _taskProtocolWeighingBatchStatisticsEntryDetailsViewModel = null;
            }
            _selectedListEntry = null;
        }

        /// <summary>
        /// Disposes whichever item details model exists and forgets both, so
        /// UpdateItemEntryDetailsViewModel creates a new one on its next call.
        /// </summary>
        private void ReleaseItemEntryDetailsViewModel()
        {
            if (_weighingItemEntryDetailsViewModel != null)
            {
                _weighingItemEntryDetailsViewModel.Dispose();
                _weighingItemEntryDetailsViewModel = null;
            }
            if (_densityDeterminationItemEntryDetailsViewModel != null)
            {
                _densityDeterminationItemEntryDetailsViewModel.Dispose();
                _densityDeterminationItemEntryDetailsViewModel = null;
            }
        } 

        #endregion methods
    }
}
