/*
 * Shows the weighing tasks held by the application facade as a list of entry view models, with the
 * current task first, and lets the user select one entry to cancel or continue it. Activate builds
 * the list and subscribes to facade, fly-in and permission events; Deactivate and Dispose
 * unsubscribe and dispose the entries again. Each event handler ignores events while inactive or
 * disposed, re-posts itself to the GUI worker when called from another thread, then resyncs the
 * list or refreshes bindings. The calls this class makes on the facade run inside a LockScope on
 * ServiceLock.Instance. Selection is kept consistent both ways: an entry's IsChecked change
 * updates SelectedTask, and setting SelectedTask unchecks every other entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;

namespace PRIRONOR.DaVinci.Gui
{
    public class TasksListViewModel : NotifyPropertyChangedBase, IActivatableViewModel
    {
        /// <summary>
        /// One descriptor shared by all instances; the static constructor registers the bindable
        /// properties on it before any instance passes it to the base class.
        /// </summary>
        private static readonly ITypeDescriptor<TasksListViewModel> TypeDescriptor = GetTypeDescriptor<TasksListViewModel>();

        /// <summary>
        /// Volatile because the event handlers read these flags before they switch to the GUI
        /// thread, so they may run on other threads.
        /// </summary>
        private volatile bool _disposed;
        private volatile bool _isActive;
        /// <summary>
        /// Written only by the IsLocked getter, which recomputes it on every read.
        /// </summary>
        private bool _isLocked;

        private readonly IBusyIndicatorService _busyIndicatorService;
        private readonly IFlyInGuiService _flyInGuiService;
        private readonly IWorker _guiWorker;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IOperationControllerGuiService _operationControllerGuiService;
        private readonly IPermissionService _permissionService;
        private readonly ILocalization _localization;

        private ObservableCollection<TasksListEntryViewModel> _tasks;
        private TasksListEntryViewModel _selectedTask;

        // Properties of this View Model.
        private static readonly MapPropertyFunc<TasksListViewModel, ObservableCollection<TasksListEntryViewModel>> FuncTasks = vm => vm.Tasks;
        private static readonly MapPropertyFunc<TasksListViewModel, bool> FuncIsTaskSelected = vm => vm.IsTaskSelected;
        private static readonly MapPropertyFunc<TasksListViewModel, bool> FuncIsTaskAllowedToBeCanceledSelected = vm => vm.IsTaskAllowedToBeCanceledSelected;
        private static readonly MapPropertyFunc<TasksListViewModel, bool> FuncIsLocked = vm => vm.IsLocked;
        private static readonly MapPropertyFunc<TasksListViewModel, ICommand> FuncCancelTaskCommand = vm => vm.CancelTaskCommand;
        private static readonly MapPropertyFunc<TasksListViewModel, ICommand> FuncContinueTaskCommand = vm => vm.ContinueTaskCommand;

        /// <summary>
        /// The names registered here are the same strings passed to OnPropertyChanged further down,
        /// so renaming a property means changing both places.
        /// </summary>
        static TasksListViewModel()
        {
            TypeDescriptor.MapProperty("Tasks", FuncTasks);
            TypeDescriptor.MapProperty("IsTaskSelected", FuncIsTaskSelected);
            TypeDescriptor.MapProperty("IsTaskAllowedToBeCanceledSelected", FuncIsTaskAllowedToBeCanceledSelected);
            TypeDescriptor.MapProperty("IsLocked", FuncIsLocked);
            TypeDescriptor.MapProperty("CancelTaskCommand", FuncCancelTaskCommand);
            TypeDescriptor.MapProperty("ContinueTaskCommand", FuncContinueTaskCommand);
        }

        /// <summary>
        ///     C'Tor
        /// </summary>
        public TasksListViewModel(
            IBusyIndicatorService busyIndicatorService,
            IFlyInGuiService flyInGuiService,
            IWorker guiWorker,
            IMessageBoxGuiService messageBoxGuiService,
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
            IOperationControllerGuiService operationControllerGuiService,
            IPermissionService permissionService,
            ILocalization localization)
            : base(TypeDescriptor)
        {
            // Each dependency is null-checked once here; ThrowIfNull hands the value back so it
            // can be assigned directly.
            _busyIndicatorService = busyIndicatorService.ThrowIfNull("busyIndicatorService");
            _flyInGuiService = flyInGuiService.ThrowIfNull("flyInGuiService");
            _guiWorker = guiWorker.ThrowIfNull("guiWorker");
            _messageBoxGuiService = messageBoxGuiService.ThrowIfNull("messageBoxGuiService");
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade.ThrowIfNull("weighingTaskApplicationFacade");
            _operationControllerGuiService = operationControllerGuiService.ThrowIfNull("operationControllerGuiService");
            _permissionService = permissionService.ThrowIfNull("permissionService");
            _localization = localization.ThrowIfNull("localization");

            // Both handlers dereference SelectedTask, so they need a task to be selected when they
            // are invoked.
            CancelTaskCommand = new RelayCommand(HandleCancelTaskCommand);
            ContinueTaskCommand = new RelayCommand(HandleContinueTaskCommand);
        }

        /// <summary>
        ///     The collection with all tasks.
        /// </summary>
        public ObservableCollection<TasksListEntryViewModel> Tasks
        {
            get { return _tasks; }

            private set
            {
                // The same instance raises no notification; only a different instance or null
                // does.
                if (ReferenceEquals(_tasks, value))
                {
                    return;
                }

                _tasks = value;
                OnPropertyChanged("Tasks");
            }
        }

        /// <summary>
        ///     The selected entry view model.
        /// </summary>
        public TasksListEntryViewModel SelectedTask
        {
            get { return _selectedTask; }

            private set
            {
                // Guarding on the reference also ends the round trip with ClearSelection:
                // ClearSelection sets SelectedTask to null again, but the field is already null by
                // then, so the setter returns here.
                if (ReferenceEquals(_selectedTask, value))
                {
                    return;
                }

                _selectedTask = value;

                // Clearing goes through ClearSelection so every entry ends up unchecked, not just
                // the one that was selected.
                if (value == null)
                {
                    ClearSelection();
                }
                else
                {
                    // The field is assigned before this loop, so if an entry reports its IsChecked
                    // change back through OnTaskViewModelPropertyChanged, the handler finds an
                    // unchecked entry that is not the selection and changes nothing.
                    foreach (var task in Tasks.Where(vm => vm.IsChecked && !ReferenceEquals(vm, _selectedTask)))
                    {
                        task.IsChecked = false;
                    }

                    // Checking the new selection may also come back through
                    // OnTaskViewModelPropertyChanged; it sets SelectedTask to the same instance,
                    // which the guard above ignores.
                    _selectedTask.IsChecked = true;
                }

                // Both derived flags depend on the selection, so they are raised on every change,
                // including when it is cleared.
                OnPropertyChanged("IsTaskSelected");
                OnPropertyChanged("IsTaskAllowedToBeCanceledSelected");
            }
        }

        /// <summary>
        ///     Indicates whether a task is currently selected.
        /// </summary>
        public bool IsTaskSelected
        {
            get { return SelectedTask != null; }
        }

        /// <summary>
        ///     Indicates whether a selected task is allowed to be cancelled.
        /// </summary>
        public bool IsTaskAllowedToBeCanceledSelected
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    // Short-circuiting means SelectedTask.Task is read only when a task is
                    // selected. For example, if the selected entry wraps the facade's current
                    // task, the result is false whatever the permission is; if it wraps another
                    // task and ListTask is permitted, the result is true.
                    return IsTaskSelected && _weighingTaskApplicationFacade != null &&
                           !ReferenceEquals(_weighingTaskApplicationFacade.CurrentTask, SelectedTask.Task) &&
                           _permissionService.IsPermitted(Operation.ListTask);
                }
            }
        }

        /// <summary>
        ///     Indicates whether this view should be locked against use.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    // Recomputed on each read because permissions change when users log in or out;
                    // code that notices such a change raises IsLocked so that bindings read it
                    // again.
                    _isLocked = !_permissionService.IsPermitted(Operation.ListTask);
                    return _isLocked;
                }
            }
        }

        /// <summary>
        ///     The command to cancel the selected task.
        /// </summary>
        public ICommand CancelTaskCommand { get; private set; }

        /// <summary>
        ///     The command to continue the selected task.
        /// </summary>
        public ICommand ContinueTaskCommand { get; private set; }

        /// <inheritdoc />
        public bool IsActive
        {
            get { return _isActive; }
        }

        /// <inheritdoc />
        public void Activate()
        {
            // A second Activate only refreshes the list and the selection, so the event handlers
            // are not subscribed twice.
            if (_isActive)
            {
                SynchronizeTasksAndClearSelection();
                return;
            }

            // CreateResources must come first because SynchronizeTasks writes into Tasks, which is
            // null while inactive. _isActive is set last, so handlers that fire during setup
            // return early and the direct sync covers them.
            CreateResources();
            SynchronizeTasksAndClearSelection();

            _isActive = true;
        }

        /// <summary>
        ///     Creates the resources for this view model.
        /// </summary>
        private void CreateResources()
        {
            // A new collection is created on each activation because ReleaseResources disposes the
            // old one and sets it to null.
            Tasks = new ObservableCollection<TasksListEntryViewModel>();

            // react on changes of the fly in state
            _flyInGuiService.PropertyChanged += OnFlyInGuiServicePropertyChanged;
            // Both facade events share one handler, which rebuilds the list in full rather than
            // reacting to a single change.
            _weighingTaskApplicationFacade.CurrentTaskChanged += OnWeighingTaskApplicationFacadePropertyChanged;
            _weighingTaskApplicationFacade.TaskCollectionChanged += OnWeighingTaskApplicationFacadePropertyChanged;

            // Listen to all changes of permissions.
            _permissionService.CurrentPermissionsChanged += OnPermissionServiceOnCurrentPermissionsChanged;
        }

        /// <summary>
        ///     Synchronizes the tasks list and clears the currently selected task.
        /// </summary>
        private void SynchronizeTasksAndClearSelection()
        {
            // Only the list sync reads the facade and needs the lock; ClearSelection and the
            // notification work on view model state alone.
            using (new LockScope(ServiceLock.Instance))
            {
                SynchronizeTasks();
            }
            ClearSelection();

            // The user might have logged in/out, which might affect the disabled state of the button.
            OnPropertyChanged("IsLocked");
        }

        /// <inheritdoc />
        public void Deactivate()
        {
            // Deactivating twice does nothing the second time, so resources are released only once
            // per activation.
            if (!_isActive)
            {
                return;
            }

            ReleaseResources();

            _isActive = false;
        }

        /// <summary>
        ///     Clears the current selection.
        /// </summary>
        public void ClearSelection()
        {
            // Tasks is null before activation and after release, and in that case there is nothing
            // to clear.
            if (Tasks == null)
            {
                return;
            }

            // Entries are unchecked first; if SelectedTask was already null, the setter below
            // returns early and raises no notifications.
            foreach (var vm in Tasks)
            {
                vm.IsChecked = false;
            }

            SelectedTask = null;
        }

        /// <summary>
        ///     Handles the cancel task command.
        /// </summary>
        private void HandleCancelTaskCommand()
        {
            // Cancels the running operation and executes the action when done.
            CancelOperationAndExecute(() =>
            {
                // Read when the queued action runs, after the running operation has been
                // cancelled, so the dialog and its callback use the task selected at that moment.
                var selectedTask = SelectedTask.Task;

                // Yes/No confirmation whose details line carries the task's method name, which is
                // translated as well.
                _messageBoxGuiService.ShowSmallMessageBox(LocalizationHelper.Translate("{PopupTasksListCancelTitle}"), "delete_titlebar_re", Workaction.Yes, Workaction.No, new List<TextArea>
                {
                    new TextArea(new TextElement(LocalizationHelper.Translate("{PopupTasksListCancelMessage}"))),
                    new TextArea(new TextElement(LocalizationHelper.Translate("{PopupTasksListCancelMessageDetails}", LocalizationHelper.Translate(selectedTask.Method.MethodName)))),
                    new TextArea(new TextElement(LocalizationHelper.Translate("{PopupTasksListCancelMessageWarning}"), 1, TextStyle.Emphasize))
                }, workaction =>
                {
                    if (workaction == Workaction.Yes)
                    {
                        // On Yes the selection is cleared first and the task is then cancelled
                        // under the service lock; any list change the facade reports afterwards
                        // comes back through the resync handler.
                        SelectedTask = null;
                        using (new LockScope(ServiceLock.Instance))
                        {
                            _weighingTaskApplicationFacade.CancelTask(selectedTask);
                        }
                    }
                });
            });
        }

        /// <summary>
        ///     Cancels the currently running operation and executes the given action when done.
        /// </summary>
        private void CancelOperationAndExecute(Action actionToExecute)
        {
            // The running operation is cancelled first, and its completion callback queues the
            // action on the GUI worker so the dialog is opened from the GUI thread.
            _operationControllerGuiService.Cancel(() => _guiWorker.DoTask(actionToExecute), false);
        }

        /// <summary>
        ///     Handles the continue task command.
        /// </summary>
        private void HandleContinueTaskCommand()
        {
            // The task is captured now, because the queued work below runs later, when the
            // selection may already have changed.
            var selectedMethodTask = SelectedTask.Task;

            // If the selected task is already the current task and its operation is running,
            // continuing it would change nothing, so the fly-in is just hidden.
            if (IsCurrentTaskSelectedAndHasRunningOperation(selectedMethodTask))
            {
                _flyInGuiService.TopFlyInState = FlyInState.Hidden;
            }
            else
            {
                // Otherwise the continue request runs on the GUI worker and the busy indicator is
                // shown while it is in progress.
                _guiWorker.DoTask(() => _busyIndicatorService.ShowDuringAction(() => ContinueTask(selectedMethodTask)));
            }
        }

        /// <summary>
        /// Determines whether the currently selected task may also be already the current running task and has got a 
        /// running operation.
        ///
        /// This is the situation in which the continue task is actually just redundant, since the task would nevertheless 
        /// get continued.
        /// </summary>
        private bool IsCurrentTaskSelectedAndHasRunningOperation(IWeighingTask selectedTask)
        {
            var isCurrentTaskSelected = false;
            using (new LockScope(ServiceLock.Instance))
            {
                // Only the facade read is locked; the operation controller query below runs
                // outside the lock.
                isCurrentTaskSelected = ReferenceEquals(selectedTask, _weighingTaskApplicationFacade.CurrentTask);
            }
            var currentTaskHasARunningOperation = _operationControllerGuiService.IsOperationRunning<WeighingTaskOperation>();

            // Same as isCurrentTaskSelected && currentTaskHasARunningOperation. For example, a
            // selected task that is not the current one gives false even while some operation is
            // running.
            return isCurrentTaskSelected ? currentTaskHasARunningOperation : false;
        }

        /// <summary>
        ///     Continues the given task and shows an appropriate dialog should the need arise.
        /// </summary>
        private void ContinueTask(IWeighingTask selectedMethodTask)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                // The callback gets a nullable reason: null means the task was continued and the
                // fly-in is hidden; RequiredQuantosModuleNotAvailable shows a message; any other
                // reason gets no feedback here. Both reactions are posted to the GUI worker
                // because the callback may arrive from outside the GUI thread.
                _weighingTaskApplicationFacade.ContinueTask(selectedMethodTask, continueTaskPreventionReason =>
                {
                    if (!continueTaskPreventionReason.HasValue)
                    {
                        // continuing the task was successfull
                        _guiWorker.DoTask(() => _flyInGuiService.TopFlyInState = FlyInState.Hidden);
                    }
                    else if (continueTaskPreventionReason == StartTaskPreventionReason.RequiredQuantosModuleNotAvailable)
                    {
                        // QuantosModuleNotAvailable
                        _guiWorker.DoTask(ShowQuantosNotAvailableMessage);
                    }
                }, false);
            }
        }

        /// <summary>
        ///     Shows the message that the quantos module is not available.
        /// </summary>
        private void ShowQuantosNotAvailableMessage()
        {
            // Offers Close and ServiceRequest; only ServiceRequest leads to a second box with the
            // service contact information.
            _messageBoxGuiService.ShowSmallMessageBox(_localization.Translate("{PopupQuantosModuleNotAvailableTitle}"), MessageBoxIcon.Information, null, new[] { Workaction.Close, Workaction.ServiceRequest }, new[]
            {
                new TextArea(new TextElement(_localization.Translate("{PopupQuantosModuleNotAvailableMessage}"))),
                new TextArea(new TextElement(_localization.Translate("{PopupQuantosModuleNotAvailableDetails}")))
            }, workaction =>
            {
                if (workaction == Workaction.ServiceRequest)
                {
                    var title = _localization.Translate("{ServiceRequestContactInfoTitle}");
                    _messageBoxGuiService.ShowServiceRequestMessageBox(title, true);
                }
            });
        }

        /// <summary>
        ///     Handles changes of the weighing task application facade's properties.
        /// </summary>
        private void OnWeighingTaskApplicationFacadePropertyChanged(object sender, EventArgs e)
        {
            // Events that arrive after disposal or while inactive are dropped, because Tasks may
            // be null or the entries already disposed.
            if (_disposed || !_isActive)
            {
                return;
            }

            if (!_guiWorker.CheckAccess())
            {
                // Re-posting this handler itself means the disposed/active guard is checked again
                // on the GUI thread, so a deactivation that happens in between still stops the
                // resync.
                _guiWorker.DoTask(() => OnWeighingTaskApplicationFacadePropertyChanged(sender, e));
                return;
            }
            using (new LockScope(ServiceLock.Instance))
            {
                SynchronizeTasks();
            }
        }

        /// <summary>
        ///     Handles changes of the task view model properties.
        /// </summary>
        private void OnTaskViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_disposed || !_isActive)
            {
                return;
            }

            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnTaskViewModelPropertyChanged(sender, e));
                return;
            }
            // Only IsChecked changes matter here. Unchecking the selected entry clears the
            // selection; checking any entry makes it the selection, and the setter then unchecks
            // the others.
            if (e.PropertyName == "IsChecked")
            {
                var task = sender as TasksListEntryViewModel;
                if (ReferenceEquals(task, SelectedTask) && !task.IsChecked)
                {
                    SelectedTask = null;
                }
                else if (task.IsChecked)
                {
                    SelectedTask = task;
                }
            }
        }

        /// <summary>
        ///     Handles changes of the fly in GUI service's properties.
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
            if (e.PropertyName == "TopFlyInState")
            {
                // Hiding the fly-in drops the selection, so reopening it starts without a selected
                // task.
                if (_flyInGuiService.TopFlyInState == FlyInState.Hidden)
                {
                    ClearSelection();
                }

                if (_flyInGuiService.TopFlyInState == FlyInState.Shown)
                {
                    // The user might have logged in/out, which might affect the disabled state of the button.
                    OnPropertyChanged("IsLocked");
                }
            }
        }

        /// <summary>
        ///     Synchronizes the task view model list according to the data in the service.
        /// </summary>
        private void SynchronizeTasks()
        {
            // Make sure the current task is listed first.
            var orderedTasks = _weighingTaskApplicationFacade.Tasks.OrderByDescending(task => task.CreatedAt).ToList();
            // The list is sorted newest first and the current task is moved to the front. For
            // example, tasks created at t3 > t2 > t1 with t1 current become [t1, t3, t2].
            var currentTask = _weighingTaskApplicationFacade.CurrentTask;
            if (currentTask != null && !ReferenceEquals(orderedTasks[0], currentTask))
            {
                orderedTasks.Remove(currentTask);
                orderedTasks.Insert(0, currentTask);
            }

            // Entries are matched to tasks by reference: tasks without an entry get a new
            // subscribed entry, and entries whose task is gone are unsubscribed and disposed.
            Tasks.SynchronizeFrom(orderedTasks, 
                (task, vm) => ReferenceEquals(vm.Task, task),
                task =>
                {
                    // Each entry receives the GUI worker and the facade; its IsChecked changes
                    // reach this view model through the handler subscribed on the next line.
                    var result = new TasksListEntryViewModel(task, _guiWorker, _weighingTaskApplicationFacade);
                    result.PropertyChanged += OnTaskViewModelPropertyChanged;
                    return result;
                },
                vm =>
                {
                    vm.PropertyChanged -= OnTaskViewModelPropertyChanged;
                    vm.Dispose();
                });
        }

        /// <summary>
        ///     Handles changes of the permission service's properties.
        /// </summary>
        private void OnPermissionServiceOnCurrentPermissionsChanged(object sender, EventArgs e)
        {
            if (_disposed || !_isActive)
            {
                return;
            }

            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnPermissionServiceOnCurrentPermissionsChanged(sender, e));
                return;
            }

            // Permissions affect both whether cancelling is allowed and whether the view is
            // locked, so both bindings are refreshed.
            OnPropertyChanged("IsTaskAllowedToBeCanceledSelected");
            OnPropertyChanged("IsLocked");
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Only the managed path releases anything, and _disposed makes sure it happens once;
            // the handlers check this flag to ignore late events.
            if (disposing)
            {
                if (!_disposed)
                {
                    ReleaseResources();
                    _disposed = true;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        ///     Releases the resources held by this view model.
        /// </summary>
        private void ReleaseResources()
        {
            // The field is cleared directly, skipping the setter, so no ClearSelection run or
            // notifications happen during teardown.
            _selectedTask = null;
            if (Tasks != null)
            {
                foreach (var task in Tasks)
                {
                    // Entries are unsubscribed before the collection is cleared and disposed, so
                    // their changes no longer reach this view model.
                    task.PropertyChanged -= OnTaskViewModelPropertyChanged;
                }
                Tasks.Clear(true);
                Tasks.Dispose();
                // Setting Tasks to null through the setter raises Tasks, and it marks the view
                // model as inactive for ClearSelection and for the next CreateResources.
                Tasks = null;
            }

            // These mirror the subscriptions made in CreateResources, so the services no longer
            // hold references to this view model's handlers.
            _flyInGuiService.PropertyChanged -= OnFlyInGuiServicePropertyChanged;
            _weighingTaskApplicationFacade.TaskCollectionChanged -= OnWeighingTaskApplicationFacadePropertyChanged;
            _weighingTaskApplicationFacade.CurrentTaskChanged -= OnWeighingTaskApplicationFacadePropertyChanged;
            _permissionService.CurrentPermissionsChanged -= OnPermissionServiceOnCurrentPermissionsChanged;
        }
    }
}
