/*
 * Backs a methods list shown in a fly-in. It keeps an observable list of entry view models in step
 * with the weighing method service and treats the one checked entry as the selection. It exposes
 * state flags and relay commands for exiting, deleting, cloning, editing, adding, printing,
 * starting and continuing tasks. Services are resolved from the service locator and subscribed to
 * in Activate, then released in ReleaseResources on Deactivate or Dispose, so the service fields
 * are null while inactive. Each event handler drops calls after disposal or while inactive, and
 * re-posts itself to the GUI worker when called on another thread. Reads of service state are
 * wrapped in ServiceLock scopes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Services;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
namespace PRIRONOR.DaVinci.Gui
{
  public class MethodsListViewModel : NotifyPropertyChangedBase, IActivatableViewModel
  {
    /// <summary>
    /// Shared by all instances; the static constructor maps bindable property names to getters, and
    /// the instance constructor hands it to the base class.
    /// </summary>
    private static readonly ITypeDescriptor<MethodsListViewModel> TypeDescriptor;

    /// <summary>
    /// Volatile because the event handlers read it on whatever thread raised the event, before
    /// re-posting to the GUI worker; it is set once, in Dispose.
    /// </summary>
    private volatile bool _disposed;
    private bool _isExactlyOneMethodCreated;
    private ObservableCollection<MethodsListEntryViewModel> _methods;
    private MethodsListEntryViewModel _selectedMethod;

    /// <summary>
    /// These service fields are assigned only in Activate and set back to null in ReleaseResources,
    /// so anything that uses them needs the view model to be active.
    /// </summary>
    private IWorker _blockableBusinessWorker;
    private IBusyIndicatorService _busyIndicatorService;
    private IDaVinciApplication _daVinciApplication;
    private IFlyInGuiService _flyInGuiService;
    private IWorker _guiWorker;
    private IMessageBoxGuiService _messageBoxGuiService;
    private IWeighingMethodService _weighingMethodService;
    private IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
    private IMethodSettingsService _methodSettingsService;
    private IOperationControllerGuiService _operationControllerGuiService;
    private IPermissionService _permissionService;

    /// <summary>
    /// Supplied by the constructor and kept across deactivation, unlike the locator-resolved
    /// services above.
    /// </summary>
    private readonly INavigationRoot _navigationRoot;
    private readonly IMethodChangePreventionValidator _methodChangePreventionValidator;
    private readonly ILocalization _localization;
    
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    static MethodsListViewModel()
    {
      // The names mapped here are the same strings this class passes to OnPropertyChanged, so a
      // renamed property needs both places changed.
      TypeDescriptor = GetTypeDescriptor<MethodsListViewModel>();

      TypeDescriptor.MapProperty(
        "HasExactlyOneMethod",
        (MethodsListViewModel vm) => vm.HasExactlyOneMethod);
      
      TypeDescriptor.MapProperty(
        "AvailableMethodTypes",
        (MethodsListViewModel vm) => vm.AvailableMethodTypes);

      TypeDescriptor.MapProperty(
        "Methods",
        (MethodsListViewModel vm) => vm.Methods);

      TypeDescriptor.MapProperty(
        "IsMethodSelected",
        (MethodsListViewModel vm) => vm.IsMethodSelected);
      
      TypeDescriptor.MapProperty(
        "IsMethodAllowedToBeDeletedSelected",
        (MethodsListViewModel vm) => vm.IsMethodAllowedToBeDeletedSelected);

      TypeDescriptor.MapProperty(
        "IsMethodAllowedToBeClonedSelected",
        (MethodsListViewModel vm) => vm.IsMethodAllowedToBeClonedSelected);
      
      TypeDescriptor.MapProperty(
        "IsMethodAllowedToBeCreated",
        (MethodsListViewModel vm) => vm.IsMethodAllowedToBeCreated);

      TypeDescriptor.MapProperty(
        "IsMethodWithTaskToBeContinuedSelected",
        (MethodsListViewModel vm) => vm.IsMethodWithTaskToBeContinuedSelected);

      TypeDescriptor.MapProperty(
        "IsLocked",
        (MethodsListViewModel vm) => vm.IsLocked);

      TypeDescriptor.MapProperty(
        "ExitCommand",
        (MethodsListViewModel vm) => vm.ExitCommand);

      TypeDescriptor.MapProperty(
        "DeleteMethodCommand",
        (MethodsListViewModel vm) => vm.DeleteMethodCommand);

      TypeDescriptor.MapProperty(
        "CloneMethodCommand",
        (MethodsListViewModel vm) => vm.CloneMethodCommand);

      TypeDescriptor.MapProperty(
        "EditMethodCommand",
        (MethodsListViewModel vm) => vm.EditMethodCommand);

      TypeDescriptor.MapProperty(
        "AddMethodCommand",
        (MethodsListViewModel vm) => vm.AddMethodCommand);

      TypeDescriptor.MapProperty(
        "PrintMethodCommand",
        (MethodsListViewModel vm) => vm.PrintMethodCommand);

      TypeDescriptor.MapProperty(
        "StartTaskCommand",
        (MethodsListViewModel vm) => vm.StartTaskCommand);

      TypeDescriptor.MapProperty(
        "ContinueTaskCommand",
        (MethodsListViewModel vm) => vm.ContinueTaskCommand);

      TypeDescriptor.MapProperty(
        "MoreCommand",
        (MethodsListViewModel vm) => vm.MoreCommand);
    }

    /// <summary>
    /// Validates the three dependencies with ThrowIfNull and creates every command once; the
    /// commands exist before Activate, but their handlers use services that only Activate assigns.
    /// </summary>
    public MethodsListViewModel(
      INavigationRoot navigationRoot,
      ILocalization localization,
      IMethodChangePreventionValidator methodChangePreventionValidator)
      : base(TypeDescriptor)
    {
      _navigationRoot = navigationRoot.ThrowIfNull("navigationRoot");
      _localization = localization.ThrowIfNull("localization");

      ExitCommand = new RelayCommand(HandleExitCommand);
      DeleteMethodCommand = new RelayCommand(HandleDeleteMethodCommand);
      AddMethodCommand = new RelayCommand(HandleAddMethodCommand);
      PrintMethodCommand = new RelayCommand(HandlePrintMethodCommand);
      StartTaskCommand = new RelayCommand(HandleStartTaskCommand);
      ContinueTaskCommand = new RelayCommand(HandleContinueTaskCommand);
      EditMethodCommand = new RelayCommand(HandleEditMethodCommand);
      CloneMethodCommand = new RelayCommand(HandleCloneMethodCommand);
      MoreCommand = new RelayCommand(HandleMoreCommand);
      _methodChangePreventionValidator = methodChangePreventionValidator.ThrowIfNull("methodChangePreventionValidator");
    }

    public bool HasExactlyOneMethod
    {
      get
      {
        return _isExactlyOneMethodCreated;
      }
      
      // Raises the change only when the value differs; SynchronizeMethods writes it after each
      // reconciliation.
      private set
      {
        if (_isExactlyOneMethodCreated == value)
        {
          return;
        }
        
        _isExactlyOneMethodCreated = value;
        OnPropertyChanged("HasExactlyOneMethod");
      }
    }
    
    /// <summary>
    /// Filled once per activation from GetAvailableMethodTypes without raising a change
    /// notification.
    /// </summary>
    public string AvailableMethodTypes { get; private set; }
    
    public ObservableCollection<MethodsListEntryViewModel> Methods
    {
      get
      {
        return _methods;
      }

      // Compares by reference, so a new collection instance raises "Methods" even when its
      // contents match the old one.
      private set
      {
        if (ReferenceEquals(_methods, value))
        {
          return;
        }

        _methods = value;
        OnPropertyChanged("Methods");
      }
    }

    public MethodsListEntryViewModel SelectedMethod
    {
      get
      {
        return _selectedMethod;
      }

      // Keeps at most one entry checked. When the IsChecked writes below come back through
      // OnMethodViewModelPropertyChanged, the field already holds the new value. The entries being
      // unchecked are therefore not the selection and are ignored, and the newly checked entry
      // hits the reference check here, which ends the loop.
      private set
      {
        if (ReferenceEquals(_selectedMethod, value))
        {
          return;
        }

        _selectedMethod = value;

        if (value == null)
        {
          // The field is already null here, so ClearSelection only has to uncheck the entries.
          ClearSelection();
        }
        else
        {
          foreach(var methodVm in Methods.Where(vm => vm.IsChecked && !ReferenceEquals(vm, _selectedMethod)))
          {
            methodVm.IsChecked = false;
          }
          _selectedMethod.IsChecked = true;
        }
        
        // Only the flags that depend on the selection are raised; IsMethodAllowedToBeCreated does
        // not read the selection.
        OnPropertyChanged("IsMethodSelected");
        OnPropertyChanged("IsMethodAllowedToBeDeletedSelected");
        OnPropertyChanged("IsMethodAllowedToBeClonedSelected");
        OnPropertyChanged("IsMethodWithTaskToBeContinuedSelected");
      }
    }

    public bool IsMethodSelected
    {
      get
      {
        return SelectedMethod != null;
      }
    }

    public bool IsMethodAllowedToBeDeletedSelected
    {
      get
      {
        bool isMethodAllowed;
        // The short-circuit avoids calling AllowDelete when nothing is selected or the service has
        // been released. The call runs under the service lock.
        using (new LockScope(ServiceLock.Instance))
        {
          isMethodAllowed = IsMethodSelected && _weighingMethodService != null && _weighingMethodService.AllowDelete(_selectedMethod.Method);
        }
        return isMethodAllowed;
      }
    }

    public bool IsMethodAllowedToBeClonedSelected
    {
      get
      {
        // Cloning needs both a selection and the same rights as creating a new method.
        return IsMethodSelected && IsMethodAllowedToBeCreated;
      }
    }

    public bool IsMethodAllowedToBeCreated
    {
      get
      {
        // Requires a logged-in GUI user whose operations include MethodEdit; the user is read
        // outside the service lock, while the facade is read inside it.
        var isOperationAllowed = _daVinciApplication.GuiUser != null && _daVinciApplication.GuiUser.IsOperationAllowed(Operation.MethodEdit);

        bool hasWeighingTaskApplicationFacade;
        bool isWeighingTaskServiceActivated;

        using (new LockScope(ServiceLock.Instance))
        {
            hasWeighingTaskApplicationFacade = _weighingTaskApplicationFacade != null;
            isWeighingTaskServiceActivated = hasWeighingTaskApplicationFacade && _weighingTaskApplicationFacade.IsActivated;
        }

        // Example: an allowed user with a facade that is not activated gives false, and so does an
        // activated facade with no GUI user.
        bool isMethodAllowed =
                isWeighingTaskServiceActivated &&
                isOperationAllowed;

        return isMethodAllowed;
      }
    }

    public bool IsLocked
    {
      get
      {
        // Refreshed through OnPropertyChanged when the method service reports CanConfigureMethod
        // or IsActivated, and when the task facade's activation changes.
        return !_weighingMethodService.CanConfigureMethod;
      }
    }

    public bool IsMethodWithTaskToBeContinuedSelected
    {
      get
      {
        bool selectedMethodHasTask;
        using (new LockScope(ServiceLock.Instance))
        {
          // True when the facade reports a running task for the selected method;
          // CurrentTaskChanged re-raises this flag.
          selectedMethodHasTask = IsMethodSelected &&
                                  _weighingTaskApplicationFacade != null &&
                                  _weighingTaskApplicationFacade.GetRunningTaskOfMethod(SelectedMethod.Method) != null;
        }

        return selectedMethodHasTask;
      }
    }
    
    /// <summary>
    /// All commands are assigned once in the constructor and never replaced, so bindings need no
    /// change notification for them.
    /// </summary>
    public ICommand ExitCommand { get; private set; }
    
    public ICommand DeleteMethodCommand { get; private set; }

    public ICommand CloneMethodCommand { get; private set; }
    
    public ICommand EditMethodCommand { get; private set; }
    
    public ICommand AddMethodCommand { get; private set; }
    
    public ICommand PrintMethodCommand { get; private set; }
    
    public ICommand StartTaskCommand { get; private set; }

    public ICommand ContinueTaskCommand { get; private set; }
    
    public ICommand MoreCommand { get; private set; }
    
    #region IActivatableViewModel

    /// <summary>
    /// Checked first by every event handler so that events arriving before activation completes or
    /// after deactivation are ignored.
    /// </summary>
    public bool IsActive { get; private set; }

    public void Activate()
    {
      // Repeated activation is ignored, so services are not resolved twice and events are not
      // subscribed twice.
      if (IsActive)
      {
        return;
      }

      // A fresh collection is needed because ReleaseResources disposes and nulls the previous one.
      Methods = new ObservableCollection<MethodsListEntryViewModel>();
      
      // Two IWorker instances are resolved by different name keys: the blockable business worker
      // for long actions and the GUI worker for UI-thread work.
      _blockableBusinessWorker = ServiceLocator.Default.GetInstance<IWorker>("BlockableBusinessWorker");
      _busyIndicatorService = ServiceLocator.Default.GetInstance<IBusyIndicatorService>();
      _daVinciApplication = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
      _flyInGuiService = ServiceLocator.Default.GetInstance<IFlyInGuiService>();
      _guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
      _messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
      _weighingMethodService = ServiceLocator.Default.GetInstance<IWeighingMethodService>();
      _weighingTaskApplicationFacade = ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();
      _methodSettingsService = ServiceLocator.Default.GetInstance<IMethodSettingsService>();
      _operationControllerGuiService = ServiceLocator.Default.GetInstance<IOperationControllerGuiService>();
      _permissionService = ServiceLocator.Default.GetInstance<IPermissionService>();

      // Every subscription made here is undone in ReleaseResources; adding one here without
      // removing it there would keep this instance referenced by the service.
      _daVinciApplication.GuiUserChanged += ApplicationOnGuiUserChanged;
      _flyInGuiService.PropertyChanged += OnFlyInGuiServicePropertyChanged;
      
      _weighingMethodService.PropertyChanged += OnWeighingMethodServicePropertyChanged;
      _weighingTaskApplicationFacade.ActivationChanged += OnWeighingTaskApplicationFacadeActivationChanged;
      _weighingTaskApplicationFacade.CurrentTaskChanged += OnWeighingTaskApplicationFacadeCurrentTaskChanged;

      _permissionService.CurrentPermissionsChanged += OnPermissionServiceCurrentPermissionsChanged;
      
      // SynchronizeMethods reads the service's method list, so it runs inside the lock; it also
      // subscribes to each new entry's PropertyChanged.
      using (new LockScope(ServiceLock.Instance))
      {
        SynchronizeMethods();
      }

      // Entries start unchecked. No selection survives from a previous activation because
      // ReleaseResources nulled the field.
      ClearSelection();
      AvailableMethodTypes = GetAvailableMethodTypes;
      // Set last, so handlers that fire during the steps above return early.
      IsActive = true;
    }

    /// <summary>
    /// Releases services but leaves _disposed false, so the instance can be activated again later.
    /// </summary>
    public void Deactivate()
    {
      if (!IsActive)
      {
        return;
      }

      ReleaseResources();
      IsActive = false;
    }

    #endregion

    /// <summary>
    /// Only unchecks entries; if one of them was selected, its IsChecked change reaches
    /// OnMethodViewModelPropertyChanged, which then sets SelectedMethod to null. When Methods is
    /// null (inactive), nothing happens.
    /// </summary>
    public void ClearSelection()
    {
      if (Methods == null)
      {
        return;
      }

      foreach (var methodVm in Methods)
      {
        methodVm.IsChecked = false;
      }
    }
    
    private void HandleExitCommand()
    {
      // Hiding the fly-in also clears the selection through OnFlyInGuiServicePropertyChanged.
      _flyInGuiService.TopFlyInState = FlyInState.Hidden;
    }
    
    private void HandleDeleteMethodCommand()
    {
      // The running operation is cancelled first, and the delete flow runs on the GUI worker
      // afterwards.
      CancelOperationAndExecute(() =>
        {
          // Captured before the dialog, so the Yes answer deletes this method even if the
          // selection changes while the dialog is open.
          var method = SelectedMethod.Method;

          // SQC methods are first checked by the change-prevention validator for their method
          // group; when it reports the change is not possible, which informs the user, the delete
          // stops here.
          if (method is ISqcWeighingMethod
            && _methodChangePreventionValidator.CheckAndInformUserIfNotPossibleToChangeMethod(
              BatchStatisticsIdentifier.SpecificMethodGroup, method.MethodGroup))
          {
            return;
          }

          _messageBoxGuiService.ShowSmallMessageBox(
            _localization.Translate("{PopupMethodsListDeleteTitle}"),
            "delete_titlebar_re",
            Workaction.Yes,
            Workaction.No,
            new List<TextArea>
            {
              new TextArea(new TextElement(_localization.Translate("{PopupMethodsListDeleteMessage}"), 2, TextStyle.Normal)),
              new TextArea(
                new TextElement(
                  _localization.Translate("{PopupMethodsListDeleteMessageDetails}", LocalizationHelper.Translate(method.MethodName)),
                  1,
                  TextStyle.Normal)),
            },
            workaction =>
            {
              // Any answer other than Yes, including No, leaves the method untouched.
              if (workaction != Workaction.Yes)
              {
                return;
              }

              DeleteMethod(method);
            });
        });
    }

    private void DeleteMethod(IWeighingMethod method)
    {
      // The selection is cleared before deleting. When the service's Methods change triggers
      // SynchronizeMethods, no selected group is left to restore.
      SelectedMethod = null;
      // The delete runs under the service lock behind the busy indicator.
      _busyIndicatorService.ShowDuringAction(() =>
      {
        using (new LockScope(ServiceLock.Instance))
        {
          _weighingMethodService.Delete(method);
        }
      });
    }

    private void HandleCloneMethodCommand()
    {
      CancelOperationAndExecute(() =>
        {
          string newMethodName;
          // The limit check, name choice and clone creation share one lock scope, so the name is
          // chosen against the list the limit was checked on.
          using (new LockScope(ServiceLock.Instance))
          {
            if (_weighingMethodService.IsMethodLimitReached)
            {
              ShowMethodLimitReachedPopup(_weighingMethodService.MethodLimit);
              return;
            }

            // Picks a name that does not collide with any existing method name; see
            // DetermineClonedMethodName.
            newMethodName = DetermineClonedMethodName();

            var clonedMethod = SelectedMethod.Method.CreateClonedMethodWithNewName(newMethodName);

            var busyIndicatorService = ServiceLocator.Default.GetInstance<IBusyIndicatorService>();
            var blockableBusinessWorker = ServiceLocator.Default.GetInstance<IWorker>("BlockableBusinessWorker");
            // The save is handed to the blockable business worker and takes the lock again through
            // DoSafe rather than relying on the enclosing scope.
            busyIndicatorService.ShowDuringAction(blockableBusinessWorker, () =>
            {
              ServiceLock.Instance.DoSafe(() =>
                {
                  _weighingMethodService.SaveChanges(clonedMethod);
                });
            });
          }
        });
    }

    private void HandleEditMethodCommand()
    {
      // Does not cancel the running operation first, unlike delete, clone and print; the settings
      // service receives the selected method directly.
      _methodSettingsService.RequestStartShowSettingsOperation(SelectedMethod.Method);
    }

    private void HandleAddMethodCommand()
    {
      // The limit check happens before cancelling, so hitting the limit shows the popup without
      // disturbing the running operation.
      using (new LockScope(ServiceLock.Instance))
      {
        if (_weighingMethodService.IsMethodLimitReached)
        {
          ShowMethodLimitReachedPopup(_weighingMethodService.MethodLimit);
          return;
        }
      }

      // Only after cancellation completes is navigation to the method wizard overlay posted to the
      // GUI worker.
      _operationControllerGuiService.Cancel(() =>
        {
          _guiWorker.DoTask(() =>
            {
              _navigationRoot.NavigateToContext(ScopeKeys.Overlay, ContextKeys.MethodWizard);
            });
        });
    }

    private void HandlePrintMethodCommand()
    {
      CancelOperationAndExecute(() =>
        {
          IReportPart reportPart;
          using (new LockScope(ServiceLock.Instance))
          {
            // The report adapter is built under the lock because it reads the selected method's
            // settings.
            reportPart = new MethodSettingsReport(new MethodSettingsReportDataAdapter(SelectedMethod.Method, _localization));
          }

          var printService = ServiceLocator.Default.GetInstance<IPrintService>();

          // Printing happens outside the lock; the print job service receives the Report printer
          // category and a callback that prints the prepared report part.
          ServiceLocator.Default.GetInstance<IPrintJobGuiService>().Print(PrinterCategory.Report, () => printService.PrintReport(reportPart));
        });
    }

    private void HandleMoreCommand()
    {
      // Each workaction takes the current value of the matching flag when the menu opens, so later
      // state changes do not update an open menu.
      var workactions = new List<Workaction>();

      var  deleteMethod = new Workaction(
        "{MethodsListViewMethodsActionsDelete}",
        "delete_workaction_re",
        IsMethodAllowedToBeDeletedSelected);

      var  cloneMethod = new Workaction(
        "{MethodsListViewMethodsActionsClone}",
        "duplicate_workaction_re",
        IsMethodAllowedToBeClonedSelected);

      var printMethod = new Workaction(
        "{MethodsListViewMethodsActionsPrint}",
        "print_workaction_re",
        IsMethodSelected);

      workactions.Add(deleteMethod);
      workactions.Add(cloneMethod);
      workactions.Add(printMethod);

      // Choices are matched by reference against the three instances created here and routed to
      // the same handlers as the direct commands; an unmatched choice does nothing.
      Action<Workaction> handleWorkaction = workaction =>
        {
          if (workaction == deleteMethod)
          {
            HandleDeleteMethodCommand();
            return;
          }

          if (workaction == cloneMethod)
          {
            HandleCloneMethodCommand();
            return;
          }

          if (workaction == printMethod)
          {
            HandlePrintMethodCommand();
          }
        };

      _messageBoxGuiService.ShowMoreWorkactionMessageBox(workactions, handleWorkaction);
    }
    
    private void ShowMethodLimitReachedPopup(int methodLimit)
    {
      // The current limit value is inserted into the translated message text.
      _messageBoxGuiService.ShowExtraSmallMessageBox(
        _localization.Translate("{PopupMethodLimitReachedTitle}"),
        MessageBoxIcon.Warning,
        null,
        new[] { Workaction.Close },
        _localization.Translate("{PopupMethodLimitReachedMessage}", methodLimit), null);
    }
    
    private void HandleStartTaskCommand()
    {
      // The method is captured on the calling thread before posting, so a later selection change
      // does not alter which method is started.
      var selectedMethod = SelectedMethod.Method;
      // The work is posted to the GUI worker, which shows the busy indicator while StartTask runs
      // on the blockable business worker.
      _guiWorker.DoTask(() =>
        {
          _busyIndicatorService.ShowDuringAction(_blockableBusinessWorker, () =>
            {
              StartTask(selectedMethod);
            });
        });
    }
    
    private void HandleContinueTaskCommand()
    {
        IWeighingTask selectedMethodTask;
        using (new LockScope(ServiceLock.Instance))
        {
          // Tasks are matched to the selection by MethodGroup rather than by method reference.
          selectedMethodTask = _weighingTaskApplicationFacade.Tasks.FirstOrDefault(t => t.Method.MethodGroup == SelectedMethod.Method.MethodGroup);
        }

        // When the found task is already current with a weighing task operation running, the
        // fly-in is only hidden to return to it, and no continue is requested.
        if (IsCurrentTaskSelectedAndHasRunningOperation(selectedMethodTask))
        {
            _flyInGuiService.TopFlyInState = FlyInState.Hidden;
            return;
        }

        _guiWorker.DoTask(() =>
        {
            _busyIndicatorService.ShowDuringAction(_blockableBusinessWorker, () =>
            {
                ContinueTask(selectedMethodTask);
            });
        });
    }

    /// <summary>
    /// Shared by delete, clone and print: the operation controller cancels first, then the action
    /// is posted to the GUI worker.
    /// </summary>
    private void CancelOperationAndExecute(Action actionToExecute)
    {
      _operationControllerGuiService.Cancel(() => _guiWorker.DoTask(actionToExecute));
    }

    /// <summary>
    /// Returns true only when the task is the facade's current task and a WeighingTaskOperation is
    /// running. Example: current task but no running operation gives false; a running operation for
    /// a different task also gives false.
    /// </summary>
    private bool IsCurrentTaskSelectedAndHasRunningOperation(IWeighingTask selectedMethodTask)
    {
      bool isCurrentTaskAndIsSelected = false;
      using (new LockScope(ServiceLock.Instance))
      {
        isCurrentTaskAndIsSelected = ReferenceEquals(selectedMethodTask, _weighingTaskApplicationFacade.CurrentTask);
      }

      bool isWeighingTaskRunning = _operationControllerGuiService.IsOperationRunning<WeighingTaskOperation>();

      return isCurrentTaskAndIsSelected ? isWeighingTaskRunning : false;
    }

    private void OnWeighingMethodServicePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (_disposed || !IsActive)
      {
        return;
      }

      // Off the GUI thread, the same call is re-posted to the GUI worker and this one returns; the
      // re-posted call repeats the disposed and active checks. The other handlers below follow the
      // same pattern.
      if (!_guiWorker.CheckAccess())
      {
        _guiWorker.DoTask(() => OnWeighingMethodServicePropertyChanged(sender, e));
        return;
      }

      switch (e.PropertyName)
      {
        // A change to the service's method list triggers a full resync under the lock; this is
        // also how deletes and saved clones reach the list.
        case "Methods":
          using (new LockScope(ServiceLock.Instance))
          {
            SynchronizeMethods();
          }
          break;

        case "IsActivated":
          // Activation changes affect creation and cloning rights and the locked state together.
          OnPropertyChanged("IsMethodAllowedToBeCreated");
          OnPropertyChanged("IsLocked");
          OnPropertyChanged("IsMethodAllowedToBeClonedSelected");
          break;

        case "CanConfigureMethod":
          OnPropertyChanged("IsLocked");
          break;
      }
    }

    private void OnWeighingTaskApplicationFacadeActivationChanged(object sender, EventArgs e)
    {
      if (_disposed || !IsActive)
      {
        return;
      }

      if (!_guiWorker.CheckAccess())
      {
        _guiWorker.DoTask(() => OnWeighingTaskApplicationFacadeActivationChanged(sender, e));
        return;
      }

      // Mirrors the method service's "IsActivated" case, because IsMethodAllowedToBeCreated reads
      // the facade's IsActivated.
      OnPropertyChanged("IsMethodAllowedToBeCreated");
      OnPropertyChanged("IsLocked");
      OnPropertyChanged("IsMethodAllowedToBeClonedSelected");
    }

    private void OnWeighingTaskApplicationFacadeCurrentTaskChanged(object sender, EventArgs e)
    {
      if (_disposed || !IsActive)
      {
        return;
      }

      if (!_guiWorker.CheckAccess())
      {
        _guiWorker.DoTask(() => OnWeighingTaskApplicationFacadeCurrentTaskChanged(sender, e));
        return;
      }

      // Only the continue flag depends on which task is current.
      OnPropertyChanged("IsMethodWithTaskToBeContinuedSelected");
    }

    private void OnPermissionServiceCurrentPermissionsChanged(object sender, EventArgs eventArgs)
    {
      if (_disposed || !IsActive)
      {
        return;
      }

      if (!_guiWorker.CheckAccess())
      {
        _guiWorker.DoTask(() => OnPermissionServiceCurrentPermissionsChanged(sender, eventArgs));
        return;
      }

      // Only the creation flag is raised here, although IsMethodAllowedToBeClonedSelected also
      // depends on it.
      OnPropertyChanged("IsMethodAllowedToBeCreated");
    }

    private void ApplicationOnGuiUserChanged(object sender, GuiUserChangedEventArgs args)
    {
      if (_disposed || !IsActive)
      {
        return;
      }

      if (!_guiWorker.CheckAccess())
      {
        _guiWorker.DoTask(() => ApplicationOnGuiUserChanged(sender, args));
        return;
      }

      // A user change can grant or remove MethodEdit, which affects both creation and cloning.
      OnPropertyChanged("IsMethodAllowedToBeCreated");
      OnPropertyChanged("IsMethodAllowedToBeClonedSelected");
    }

    private void OnMethodViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (_disposed || !IsActive)
      {
        return;
      }

      if (!_guiWorker.CheckAccess())
      {
        _guiWorker.DoTask(() => OnMethodViewModelPropertyChanged(sender, e));
        return;
      }

      // Only IsChecked changes matter. Unchecking the selected entry clears the selection,
      // checking any entry selects it, and unchecking an entry that is not selected is ignored.
      if (e.PropertyName == "IsChecked")
      {
        var methodVm = sender as MethodsListEntryViewModel;
        if (ReferenceEquals(methodVm, SelectedMethod) && !methodVm.IsChecked)
        {
          SelectedMethod = null;
        }
        else if (methodVm.IsChecked)
        {
          SelectedMethod = methodVm;
        }
      }
    }

    private void OnFlyInGuiServicePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (_disposed || !IsActive)
      {
        return;
      }

      if (!_guiWorker.CheckAccess())
      {
        _guiWorker.DoTask(() => OnFlyInGuiServicePropertyChanged(sender, e));
        return;
      }

      // Whenever the top fly-in becomes hidden, all entries are unchecked, which in turn clears
      // SelectedMethod.
      if (e.PropertyName == "TopFlyInState" && _flyInGuiService.TopFlyInState == FlyInState.Hidden)
      {
        ClearSelection();
      }
    }
    
    private void SynchronizeMethods()
    {
      // -1 marks that nothing was selected; the selection is remembered by MethodGroup because the
      // entry view model may be replaced during the sync.
      var selectedMethodGroup = -1L;
      if (IsMethodSelected)
      {
        selectedMethodGroup = SelectedMethod.Method.MethodGroup;
      }

      // Sorted by translated name, so the list order follows the current language.
      var orderedMethods =
        _weighingMethodService
          .Methods
          .OrderBy(p => LocalizationHelper.Translate(p.MethodName))
          .ToList();

      // Entries are matched to methods by reference. New methods get an entry subscribed to this
      // handler; entries whose method is gone are unsubscribed before being disposed.
      Methods.SynchronizeFrom(orderedMethods,
        (method, vm) => ReferenceEquals(vm.Method, method),
        method =>
          {
            var methodEntryVm = new MethodsListEntryViewModel(method, _guiWorker);
            methodEntryVm.PropertyChanged += OnMethodViewModelPropertyChanged;
            return methodEntryVm;
          },
        vm =>
          {
            vm.PropertyChanged -= OnMethodViewModelPropertyChanged;
            vm.Dispose();
          });
      
      // Only positive groups are restored. If the remembered group no longer exists,
      // FirstOrDefault yields null and the selection is cleared; a matching group selects its
      // entry, even a newly created one.
      if (selectedMethodGroup > 0)
      {
        SelectedMethod = Methods.FirstOrDefault(vm => vm.Method.MethodGroup == selectedMethodGroup);
      }

      // An empty list and a list of two or more both give false.
      HasExactlyOneMethod = (Methods.Count == 1);
    }

    /// <summary>
    /// Starts from the translated header and appends one "\n - " line per type. Example: a header
    /// "Types:" with two keys gives "Types:\n - A\n - B".
    /// </summary>
    private string GetAvailableMethodTypes
    {
      get
      {
        var translationKeyMethodTypes = GetAvailableMethodTypesTranslationKeys();
        var availableMethodTypes = translationKeyMethodTypes.Aggregate(_localization.Translate("{AvailableMethodTypesHeader}"),
          (current, translationKey) => current + "\n - " + LocalizationHelper.Translate(translationKey));

        return availableMethodTypes;
      }
    }

    private IList<string> GetAvailableMethodTypesTranslationKeys()
    {
      var availableTranslationKeys = new List<string>();
      
      // Read once before the loop and used only for GeneralWeighing, which adds the dynamic
      // weighing key after its own.
      var isDynamicWeighingAvailable = _weighingMethodService.IsDynamicWeighingAvailable;
      var availableMethodTypes = _weighingMethodService.AvailableMethodTypes;
      foreach (var methodType in availableMethodTypes)
      {
        switch (methodType)
        {
          case MethodType.GeneralWeighing:
            availableTranslationKeys.Add("{AvailableMethodTypeGeneralWeighing}");

            if (isDynamicWeighingAvailable)
            {
              availableTranslationKeys.Add("{AvailableMethodTypeDynamicWeighing}");
            }
            break;
          case MethodType.SimpleFormulation:
            availableTranslationKeys.Add("{AvailableMethodTypeSimpleFormulation}");
            break;
          case MethodType.PieceCounting:
            availableTranslationKeys.Add("{AvailableMethodTypePieceCounting}");
            break;
          case MethodType.IntervalWeighing:
            availableTranslationKeys.Add("{AvailableMethodTypeIntervalWeighing}");
            break;
          case MethodType.Titration:
            availableTranslationKeys.Add("{AvailableMethodTypeTitration}");
            break;
          case MethodType.DensityDetermination:
            availableTranslationKeys.Add("{AvailableMethodTypeDensityDetermination}");
            break;
          case MethodType.AutomatedDosing:
            availableTranslationKeys.Add("{AvailableMethodTypeAutomatedDosing}");
            break;
          case MethodType.Solution:
            availableTranslationKeys.Add("{AvailableMethodTypeSolution}");
            break;
          case MethodType.Sqc:
            availableTranslationKeys.Add("{AvailableMethodTypeSqcWeighing}");
            break;
          default:
            // Any method type not listed above throws, so a new MethodType value needs its own
            // case here.
            throw new ArgumentOutOfRangeException("Unknown method type: " + methodType);
        }
      }

      return availableTranslationKeys;
    }
    
    /// <summary>
    /// Appends " n" to the selected name, starting at 1, and trims the base name until the result
    /// fits in 22 characters. Example: a 21-character name plus " 1" is 23 long, so one character
    /// is removed, giving 20 + 2 = 22. If that name already exists, ignoring case under the current
    /// culture, n becomes 2, and so on. The trimmed base carries over, so from n = 10 one more
    /// character is removed. It reads the service's method list, and the clone handler calls it
    /// inside the service lock.
    /// </summary>
    private string DetermineClonedMethodName()
    {
      string newMethodName;
      var methodNameWithDesiredLength = SelectedMethod.MethodName;
      int maximumNumber = 1;

      do
      {
        while ((methodNameWithDesiredLength + ' ' + maximumNumber).Length > 22)
        {
          methodNameWithDesiredLength = methodNameWithDesiredLength.Remove(methodNameWithDesiredLength.Length - 1, 1);
        }

        newMethodName = methodNameWithDesiredLength + ' ' + maximumNumber;
        
        maximumNumber++;
      }
      while (_weighingMethodService.Methods.Any(m => m.MethodName.Equals(newMethodName, StringComparison.CurrentCultureIgnoreCase)));

      return newMethodName;
    }

    /// <summary>
    /// Runs on the blockable worker behind the busy indicator. On an XSR terminal whose current
    /// task is not temporary, the user must confirm first; otherwise the task starts directly.
    /// </summary>
    private void StartTask(IWeighingMethod selectedMethod)
    {
      bool isCurrentTaskTemporary;

      using (new LockScope(ServiceLock.Instance))
      {
        isCurrentTaskTemporary = _weighingTaskApplicationFacade.CurrentTask.IsTemporary;
      }

      if (TypeDataSettings.IsXsrTerminal && !isCurrentTaskTemporary)
      {
        ConfirmStartTaskForXsr(selectedMethod);
        return;
      }

      StartTaskOfSelectedMethodAndHideTopFlyIn(selectedMethod);
    }

    private void ConfirmStartTaskForXsr(IWeighingMethod selectedMethod)
    {
      // Called from the blockable worker, so the dialog is re-posted to the GUI worker before it
      // is shown.
      if (!_guiWorker.CheckAccess())
      {
        _guiWorker.DoTask(() => ConfirmStartTaskForXsr(selectedMethod));
        return;
      }

      _messageBoxGuiService.ShowSmallMessageBox(
          _localization.Translate("{PopupTaskCancelTitle}"),
          "delete_titlebar_re",
          Workaction.Yes,
          Workaction.No,
          new[]
            {
              new TextArea(new TextElement(_localization.Translate("{PopupTaskCancelMessage}"), 1, TextStyle.Normal)),
              new TextArea(new TextElement(_localization.Translate("{PopupTaskCancelMessageWarning}"), 1, TextStyle.Emphasize))
            },
          workaction =>
          {
            // Only Yes starts the task; No keeps the current task.
            if (workaction == Workaction.Yes)
            {
              StartTaskOfSelectedMethodAndHideTopFlyIn(selectedMethod);
            }
          });
    }

    /// <summary>
    /// Reached either directly from StartTask or after Yes in the XSR confirmation. The facade call
    /// is made under the service lock.
    /// </summary>
    private void StartTaskOfSelectedMethodAndHideTopFlyIn(IWeighingMethod selectedMethod)
    {
      using (new LockScope(ServiceLock.Instance))
      {
        // The callback's thread is not assumed, so its GUI work is posted to the GUI worker. The
        // fly-in is hidden only on success. A missing Quantos module shows its message. Any other
        // prevention reason shows nothing.
        _weighingTaskApplicationFacade.StartTask(selectedMethod, startTaskPreventionReason =>
        {
          if (!startTaskPreventionReason.HasValue)
          {
            _guiWorker.DoTask(() => _flyInGuiService.TopFlyInState = FlyInState.Hidden);
          }
          else if (startTaskPreventionReason == StartTaskPreventionReason.QuantosPortNotAvailable)
          {
            _guiWorker.DoTask(ShowQuantosNotAvailableMessage);
          }
        },
        false);
      }
    }

    private void ShowQuantosNotAvailableMessage()
    {
      _messageBoxGuiService.ShowSmallMessageBox(
        _localization.Translate("{PopupQuantosModuleNotAvailableTitle}"),
        MessageBoxIcon.Critical,
        null,
        new[] { Workaction.Close, Workaction.ServiceRequest },
        new[]
          {
            new TextArea(new TextElement(_localization.Translate("{PopupQuantosModuleNotAvailableMessage}"), 1, TextStyle.Normal)),
            new TextArea(new TextElement(_localization.Translate("{PopupQuantosModuleNotAvailableDetails}"), 1, TextStyle.Normal))
          },
        workaction =>
        {
          // Close just dismisses the box; ServiceRequest opens the service request contact dialog
          // with a translated title.
          if (workaction == Workaction.ServiceRequest)
          {
            var dialogTitle = _localization.Translate("{ServiceRequestContactInfoTitle}");
            _messageBoxGuiService.ShowServiceRequestMessageBox(dialogTitle);
          }
        }
      );
    }

    /// <summary>
    /// Mirrors StartTaskOfSelectedMethodAndHideTopFlyIn for an existing task. Success hides the
    /// fly-in, and the port-not-available reason shows the same message, both posted to the GUI
    /// worker.
    /// </summary>
    private void ContinueTask(IWeighingTask selectedMethodTask)
    {
      using (new LockScope(ServiceLock.Instance))
      {
        _weighingTaskApplicationFacade.ContinueTask(selectedMethodTask, continueTaskPreventionReason =>
        {
          if (!continueTaskPreventionReason.HasValue)
          {
            _guiWorker.DoTask(() => _flyInGuiService.TopFlyInState = FlyInState.Hidden);
          }
          else if (continueTaskPreventionReason == StartTaskPreventionReason.QuantosPortNotAvailable)
          {
            _guiWorker.DoTask(ShowQuantosNotAvailableMessage);
          }
        }, false);
      }
    }

    protected override void Dispose(bool disposing)
    {
      // Releases resources only once, on explicit disposal. Every step in ReleaseResources checks
      // for null, so a later Deactivate that calls it again does no harm.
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

    private void ReleaseResources()
    {
      // The backing field is cleared directly rather than through SelectedMethod, so no entries
      // are unchecked and no selection flags are raised during teardown.
      _selectedMethod = null;

      if (Methods != null)
      {
        foreach (var methodVm in Methods)
        {
          // Unsubscribed first, so the IsChecked changes caused while the collection is cleared
          // and disposed do not reach this view model.
          methodVm.PropertyChanged -= OnMethodViewModelPropertyChanged;
        }

        Methods.Clear(true);
        Methods.Dispose();
        // Going through the Methods setter raises "Methods", so bindings see the list disappear.
        Methods = null;
      }

      _blockableBusinessWorker = null;
      _busyIndicatorService = null;

      if (_daVinciApplication != null)
      {
        _daVinciApplication.GuiUserChanged -= ApplicationOnGuiUserChanged;
        _daVinciApplication = null;
      }

      if (_flyInGuiService != null)
      {
        _flyInGuiService.PropertyChanged -= OnFlyInGuiServicePropertyChanged;
        _flyInGuiService = null;
      }

      _guiWorker = null;
      _messageBoxGuiService = null;

      if (_weighingMethodService != null)
      {
        _weighingMethodService.PropertyChanged -= OnWeighingMethodServicePropertyChanged;
        _weighingMethodService = null;
      }

      if (_weighingTaskApplicationFacade != null)
      {
        _weighingTaskApplicationFacade.ActivationChanged -= OnWeighingTaskApplicationFacadeActivationChanged;
        _weighingTaskApplicationFacade.CurrentTaskChanged -= OnWeighingTaskApplicationFacadeCurrentTaskChanged;
        _weighingTaskApplicationFacade = null;
      }

      if (_permissionService != null)
      {
        _permissionService.CurrentPermissionsChanged -= OnPermissionServiceCurrentPermissionsChanged;
        _permissionService = null;
      }

      _methodSettingsService = null;
      _operationControllerGuiService = null;
    }
  }
}
