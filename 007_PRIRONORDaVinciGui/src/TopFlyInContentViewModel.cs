/*
 * A view model that switches between five lists (user-defined methods, manual operations, running
 * tasks, routine tests and user adjustments): setting any selection flag true clears the other
 * four and shows that list's work-actions view and list view. Entering the navigation context
 * first creates the GUI worker, event subscriptions and the manual operations list, then shows the
 * panel, then ResetView picks the starting list from the application block state. Leaving the
 * context or disposing releases all of this again. NavigateContent creates the other child list
 * view models on their first selection, and each child is disposed when it is replaced or
 * released. Culture, date/time format and block-setting events are sent to the GUI worker when
 * they arrive without access to it; there they either rebuild everything or only reset the
 * selection.
 */
using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Gui.GuiServices.Dosing;
using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
using PRIRONOR.DaVinci.Gui.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
  public class TopFlyInContentViewModel : NavigatableViewModel
  {
    #region Static and Constant Fields

    /// <summary>
    /// Built once in the static constructor and passed to the base class, so every instance shares
    /// the same property map.
    /// </summary>
    private static readonly ITypeDescriptor<TopFlyInContentViewModel> TypeDescriptor;

    #endregion

    #region Instance Fields

    /// <summary>
    /// Selection flags for the five lists. The setters keep at most one of them true.
    /// </summary>
    private bool _isUserDefinedMethodsListSelected;
    private bool _isManualOperationsListSelected;
    private bool _isRunningMethodsListSelected;
    private bool _isRoutineTestsListSelected;
    private bool _isUserAdjustmentsListSelected;
    private bool _isBlocked;
    private bool _areManualOperationsVisible;

    /// <summary>
    /// Volatile because event handlers read it on threads other than the one that runs Dispose.
    /// </summary>
    private volatile bool _disposed;

    private readonly IFlyInGuiService _flyInGuiService;
    private readonly IAdjustmentService _adjustmentService;
    /// <summary>
    /// Built in the constructor from the services that are checked there but not stored.
    /// NavigateContent passes it to the methods list it creates.
    /// </summary>
    private readonly MethodChangePreventionValidator _methodChangePreventionValidator;
    private readonly ILocalization _localization;

    private MethodsListViewModel _methodsListViewModel;
    private ManualOperationsListViewModel _manualOperationsListViewModel;
    private TasksListViewModel _tasksListViewModel;
    private RoutineTestsListViewModel _routineTestsListViewModel;
    private UserAdjustmentsListViewModel _userAdjustmentsListViewModel;

    /// <summary>
    /// Set by CreateResources and cleared by ReleaseResources. The event handlers treat null as
    /// "not active" and do nothing.
    /// </summary>
    private IWorker _guiWorker;
    private ILocalizationManager _localizationManager;
    private IDaVinciApplication _application;

    #endregion

    #region Constructors and Destructors

    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    static TopFlyInContentViewModel()
    {
      // The five selection flags are mapped with getters and setters, so the view can write them.
      // IsBlocked, AreManualOperationsVisible and the child list view models are mapped read-only.
      TypeDescriptor = GetTypeDescriptor<TopFlyInContentViewModel>();
      TypeDescriptor.MapProperty(
        @"IsUserDefinedMethodsListSelected", vm => vm.IsUserDefinedMethodsListSelected, (vm, value) => vm.IsUserDefinedMethodsListSelected = value);
      TypeDescriptor.MapProperty(
        @"IsManualOperationsListSelected", vm => vm.IsManualOperationsListSelected, (vm, value) => vm.IsManualOperationsListSelected = value);
      TypeDescriptor.MapProperty(
        @"IsRunningMethodsListSelected", vm => vm.IsRunningMethodsListSelected, (vm, value) => vm.IsRunningMethodsListSelected = value);
      TypeDescriptor.MapProperty(
        @"IsRoutineTestsListSelected", vm => vm.IsRoutineTestsListSelected, (vm, value) => vm.IsRoutineTestsListSelected = value);
      TypeDescriptor.MapProperty(
        @"IsUserAdjustmentsListSelected", vm => vm.IsUserAdjustmentsListSelected, (vm, value) => vm.IsUserAdjustmentsListSelected = value);
      TypeDescriptor.MapProperty(@"IsBlocked", vm => vm.IsBlocked);
      TypeDescriptor.MapProperty(@"AreManualOperationsVisible", vm => vm.AreManualOperationsVisible);

      TypeDescriptor.MapProperty(@"MethodsListViewModel", vm => vm.MethodsListViewModel);
      TypeDescriptor.MapProperty(@"ManualOperationsListViewModel", vm => vm.ManualOperationsListViewModel);
      TypeDescriptor.MapProperty(@"TasksListViewModel", vm => vm.TasksListViewModel);
      TypeDescriptor.MapProperty(@"RoutineTestsListViewModel", vm => vm.RoutineTestsListViewModel);
      TypeDescriptor.MapProperty(@"UserAdjustmentsListViewModel", vm => vm.UserAdjustmentsListViewModel);
    }

    public TopFlyInContentViewModel(
      IContext context,
      INavigationRoot navigationRoot,
      IFlyInGuiService flyInGuiService,
      IAdjustmentService adjustmentService,
      IBatchStatisticsService batchStatisticsService,
      IMessageBoxGuiService messageBoxGuiService,
      ILocalization localization,
      IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
      : base(TypeDescriptor, context, navigationRoot)
    {
      _flyInGuiService = ParameterHelper.ThrowIfNull(flyInGuiService, "flyInGuiService");
      _adjustmentService = ParameterHelper.ThrowIfNull(adjustmentService, "adjustmentService");
      // These three services are only validated here. After the null checks they are used just to
      // build the validator below.
      ParameterHelper.ThrowIfNull(batchStatisticsService, "batchStatisticsService");
      ParameterHelper.ThrowIfNull(messageBoxGuiService, "messageBoxGuiService");
      ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskServiceBase");
      _localization = ParameterHelper.ThrowIfNull(localization, "localization");

      _methodChangePreventionValidator = MethodChangePreventionValidator.CreateMethodChangePreventionForDeletionValidator(
        weighingTaskApplicationFacade,
        batchStatisticsService,
        localization,
        messageBoxGuiService);
    }

    #endregion

    #region Properties

    public MethodsListViewModel MethodsListViewModel
    {
      get
      {
        return _methodsListViewModel;
      }
      // Replacing the current instance disposes the old one first, and assigning the same
      // reference does nothing. Callers therefore hand over ownership of the value they assign.
      // The other four child properties follow the same rule.
      private set
      {
        if (_methodsListViewModel == value)
        {
          return;
        }

        if (_methodsListViewModel != null)
        {
          _methodsListViewModel.Dispose();
        }

        _methodsListViewModel = value;

        OnPropertyChanged("MethodsListViewModel");
      }
    }

    public ManualOperationsListViewModel ManualOperationsListViewModel
    {
      get
      {
        return _manualOperationsListViewModel;
      }
      private set
      {
        if (_manualOperationsListViewModel == value)
        {
          return;
        }

        if (_manualOperationsListViewModel != null)
        {
          _manualOperationsListViewModel.Dispose();
        }

        _manualOperationsListViewModel = value;

        OnPropertyChanged("ManualOperationsListViewModel");
      }
    }

    public TasksListViewModel TasksListViewModel
    {
      get
      {
        return _tasksListViewModel;
      }
      private set
      {
        if (_tasksListViewModel == value)
        {
          return;
        }

        if (_tasksListViewModel != null)
        {
          _tasksListViewModel.Dispose();
        }

        _tasksListViewModel = value;

        OnPropertyChanged("TasksListViewModel");
      }
    }

    public RoutineTestsListViewModel RoutineTestsListViewModel
    {
      get
      {
        return _routineTestsListViewModel;
      }
      private set
      {
        if (_routineTestsListViewModel == value)
        {
          return;
        }

        if (_routineTestsListViewModel != null)
        {
          _routineTestsListViewModel.Dispose();
        }

        _routineTestsListViewModel = value;

        OnPropertyChanged("RoutineTestsListViewModel");
      }
    }

    public UserAdjustmentsListViewModel UserAdjustmentsListViewModel
    {
      get
      {
        return _userAdjustmentsListViewModel;
      }
      private set
      {
        if (_userAdjustmentsListViewModel == value)
        {
          return;
        }

        if (_userAdjustmentsListViewModel != null)
        {
          _userAdjustmentsListViewModel.Dispose();
        }

        _userAdjustmentsListViewModel = value;

        OnPropertyChanged("UserAdjustmentsListViewModel");
      }
    }

    public bool IsUserDefinedMethodsListSelected
    {
      get
      {
        return _isUserDefinedMethodsListSelected;
      }
      // The field is written and the change raised before the other flags are touched. Clearing
      // another flag runs its setter only as far as the early return below, so navigation happens
      // once, for the flag that became true. For example, selecting routine tests while
      // user-defined methods are selected raises IsUserDefinedMethodsListSelected as false, then
      // navigates to routine tests.
      set
      {
        if (_isUserDefinedMethodsListSelected.Equals(value))
        {
          return;
        }

        _isUserDefinedMethodsListSelected = value;

        OnPropertyChanged("IsUserDefinedMethodsListSelected");

        // Deselecting only raises the change. The other flags stay false and nothing is navigated.
        if (!_isUserDefinedMethodsListSelected)
        {
          return;
        }

        IsRunningMethodsListSelected = false;
        IsManualOperationsListSelected = false;
        IsRoutineTestsListSelected = false;
        IsUserAdjustmentsListSelected = false;
        NavigateContent();
      }
    }

    public bool IsManualOperationsListSelected
    {
      get
      {
        return _isManualOperationsListSelected;
      }
      set
      {
        if (_isManualOperationsListSelected.Equals(value))
        {
          return;
        }

        _isManualOperationsListSelected = value;

        OnPropertyChanged("IsManualOperationsListSelected");

        if (!_isManualOperationsListSelected)
        {
          return;
        }

        IsUserDefinedMethodsListSelected = false;
        IsRunningMethodsListSelected = false;
        IsRoutineTestsListSelected = false;
        IsUserAdjustmentsListSelected = false;
        NavigateContent();
      }
    }

    public bool IsRunningMethodsListSelected
    {
      get
      {
        return _isRunningMethodsListSelected;
      }
      set
      {
        if (_isRunningMethodsListSelected.Equals(value))
        {
          return;
        }

        _isRunningMethodsListSelected = value;

        OnPropertyChanged("IsRunningMethodsListSelected");

        if (!_isRunningMethodsListSelected)
        {
          return;
        }

        IsUserDefinedMethodsListSelected = false;
        IsManualOperationsListSelected = false;
        IsRoutineTestsListSelected = false;
        IsUserAdjustmentsListSelected = false;
        NavigateContent();
      }
    }

    public bool IsRoutineTestsListSelected
    {
      get
      {
        return _isRoutineTestsListSelected;
      }
      set
      {
        if (_isRoutineTestsListSelected.Equals(value))
        {
          return;
        }

        _isRoutineTestsListSelected = value;

        OnPropertyChanged("IsRoutineTestsListSelected");

        if (!_isRoutineTestsListSelected)
        {
          return;
        }

        IsUserDefinedMethodsListSelected = false;
        IsManualOperationsListSelected = false;
        IsRunningMethodsListSelected = false;
        IsUserAdjustmentsListSelected = false;
        NavigateContent();
      }
    }

    public bool IsUserAdjustmentsListSelected
    {
      get
      {
        return _isUserAdjustmentsListSelected;
      }
      set
      {
        if (_isUserAdjustmentsListSelected.Equals(value))
        {
          return;
        }

        _isUserAdjustmentsListSelected = value;

        OnPropertyChanged("IsUserAdjustmentsListSelected");

        if (!_isUserAdjustmentsListSelected)
        {
          return;
        }

        IsUserDefinedMethodsListSelected = false;
        IsManualOperationsListSelected = false;
        IsRunningMethodsListSelected = false;
        IsRoutineTestsListSelected = false;
        NavigateContent();
      }
    }

    public bool IsBlocked
    {
      get
      {
        return _isBlocked;
      }
      set
      {
        if (_isBlocked.Equals(value))
        {
          return;
        }

        _isBlocked = value;

        OnPropertyChanged("IsBlocked");
      }
    }

    public bool AreManualOperationsVisible
    {
      get
      {
        return _areManualOperationsVisible;
      }
      // Derived only in ResetView. It is never written from the view.
      private set
      {
        if (_areManualOperationsVisible.Equals(value))
        {
          return;
        }

        _areManualOperationsVisible = value;

        OnPropertyChanged("AreManualOperationsVisible");
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Checks the flags in a fixed order and acts on the first one that is true. A child is
    /// activated before it is assigned, so the property change publishes an instance that is
    /// already active. The work-actions view is shown before the list view.
    /// </summary>
    private void NavigateContent()
    {
      if (IsUserDefinedMethodsListSelected)
      {
        // Created only on first selection. Later selections reuse the same instance and clear its
        // previous selection.
        if (MethodsListViewModel == null)
        {
          var methodsListViewModel = new MethodsListViewModel(
            NavigationRoot,
            _localization, 
            _methodChangePreventionValidator);

          methodsListViewModel.Activate();
          MethodsListViewModel = methodsListViewModel;
        }
        else
        {
          MethodsListViewModel.Activate();
          MethodsListViewModel.ClearSelection();
        }
        ShowView(ViewKeys.MethodsListWorkActions, new NavigationTicket());
        ShowView(ViewKeys.MethodsList, new NavigationTicket());
      }
      else if (IsManualOperationsListSelected)
      {
        ShowView(ViewKeys.ManualOperationsListWorkActions, new NavigationTicket());
        ShowView(ViewKeys.ManualOperationsList, new NavigationTicket());
      }
      else if (IsRunningMethodsListSelected)
      {
        if (TasksListViewModel == null)
        {
          var tasksListViewModel = new TasksListViewModel(
            ServiceLocator.Default.GetInstance<IBusyIndicatorService>(),
            ServiceLocator.Default.GetInstance<IFlyInGuiService>(),
            _guiWorker ?? ServiceLocator.Default.GetInstance<IWorker>("GuiWorker"),
            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>(),
            ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>(),
            ServiceLocator.Default.GetInstance<IOperationControllerGuiService>(),
            ServiceLocator.Default.GetInstance<IPermissionService>(),
            ServiceLocator.Default.GetInstance<ILocalization>());

          tasksListViewModel.Activate();
          TasksListViewModel = tasksListViewModel;
        }
        else
        {
          // Unlike the other reused lists, the tasks list is only reactivated and keeps its
          // selection.
          TasksListViewModel.Activate();
        }
        ShowView(ViewKeys.TasksListWorkActions, new NavigationTicket());
        ShowView(ViewKeys.TasksList, new NavigationTicket());
      }
      else if (IsRoutineTestsListSelected)
      {
        if (RoutineTestsListViewModel == null)
        {
          var routineTestsListViewModel = new RoutineTestsListViewModel();

          routineTestsListViewModel.Activate();
          RoutineTestsListViewModel = routineTestsListViewModel;
        }
        else
        {
          RoutineTestsListViewModel.Activate();
          RoutineTestsListViewModel.ClearSelection();
        }
        // Runs on every selection, both new and reused, so the status shown is fresh each time the
        // list appears.
        RoutineTestsListViewModel.RefreshAllStatusProperties();
        ShowView(ViewKeys.RoutineTestsWorkActions, new NavigationTicket());
        ShowView(ViewKeys.RoutineTestsList, new NavigationTicket());
      }
      else if (IsUserAdjustmentsListSelected)
      {
        if (UserAdjustmentsListViewModel == null)
        {
          var userAdjustmentsListViewModel = new UserAdjustmentsListViewModel(NavigationRoot, _adjustmentService);

          userAdjustmentsListViewModel.Activate();
          UserAdjustmentsListViewModel = userAdjustmentsListViewModel;
        }
        else
        {
          UserAdjustmentsListViewModel.Activate();
          UserAdjustmentsListViewModel.ClearSelection();
        }
        ShowView(ViewKeys.UserAdjustmentsListWorkActions, new NavigationTicket());
        ShowView(ViewKeys.UserAdjustmentsList, new NavigationTicket());
      }
    }

    /// <summary>
    /// The order matters. ResetView reads ManualOperationsListViewModel and triggers
    /// NavigateContent, and both depend on what CreateResources sets up.
    /// </summary>
    public override void OnEnterContext(NavigationTicket navigationTicket)
    {
      CreateResources();

      ShowView(ViewKeys.TopFlyInContent, navigationTicket);

      ResetView();
    }

    /// <summary>
    /// Calling this again without ReleaseResources first would subscribe the handlers twice and
    /// replace the manual operations list through its disposing setter. The rebuild handlers
    /// therefore always release first.
    /// </summary>
    private void CreateResources()
    {
      _guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");

      _localizationManager = ServiceLocator.Default.GetInstance<ILocalizationManager>();
      _localizationManager.CultureChanged += OnCultureChanged;

      SystemSettings.Balance.PropertyChanged += OnBalanceSystemSettingsChanged;
      SystemSettings.Security.PropertyChanged += SecuritySettingsOnPropertyChanged;

      _application = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
      _application.BlockStateChanged += ApplicationOnBlockStateChanged;

      // Assigning through the property disposes any instance still held from before.
      ManualOperationsListViewModel = new ManualOperationsListViewModel(
        ServiceLocator.Default.GetInstance<ISampleChangerAdjustmentApplicationFacade>(),
        ServiceLocator.Default.GetInstance<IManageDosingHeadDataGuiService>(),
        _flyInGuiService);
    }

    public override void OnLeaveContext(NavigationTicket navigationTicket)
    {
      ReleaseResources();
    }

    /// <summary>
    /// The _disposed flag makes a repeated Dispose(true) skip the release and only call the base
    /// class. It is set after ReleaseResources, and the event handlers check it before doing
    /// anything.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && !_disposed)
      {
        ReleaseResources();

        _disposed = true;
      }

      base.Dispose(disposing);
    }

    private void ReleaseResources()
    {
      // Clearing the flags first means a later ResetView sees them change from false to true, so
      // navigation runs again and new children are created. Setting them to false never navigates.
      IsRunningMethodsListSelected = false;
      IsUserDefinedMethodsListSelected = false;
      IsManualOperationsListSelected = false;
      IsRoutineTestsListSelected = false;
      IsUserAdjustmentsListSelected = false;

      // Cleared before the children are disposed. An event that fires from now on finds no worker
      // and returns without acting.
      _guiWorker = null;

      // The backing field is cleared and the change raised before Dispose is called on the detached
      // instance. The setter is bypassed so it does not dispose the instance too, and disposing the
      // local releases each instance exactly once.
      if (MethodsListViewModel != null)
      {
        var viewModel = MethodsListViewModel;
        _methodsListViewModel = null;
        OnPropertyChanged("MethodsListViewModel");
        viewModel.Dispose();
      }

      if (ManualOperationsListViewModel != null)
      {
        var viewModel = ManualOperationsListViewModel;
        _manualOperationsListViewModel = null;
        OnPropertyChanged("ManualOperationsListViewModel");
        viewModel.Dispose();
      }

      if (TasksListViewModel != null)
      {
        var viewModel = TasksListViewModel;
        _tasksListViewModel = null;
        OnPropertyChanged("TasksListViewModel");
        viewModel.Dispose();
      }

      if (RoutineTestsListViewModel != null)
      {
        var viewModel = RoutineTestsListViewModel;
        _routineTestsListViewModel = null;
        OnPropertyChanged("RoutineTestsListViewModel");
        viewModel.Dispose();
      }

      if (UserAdjustmentsListViewModel != null)
      {
        var viewModel = UserAdjustmentsListViewModel;
        _userAdjustmentsListViewModel = null;
        OnPropertyChanged("UserAdjustmentsListViewModel");
        viewModel.Dispose();
      }

      // These two are guarded because they are only set by CreateResources. Releasing without a
      // previous create skips them.
      if (_localizationManager != null)
      {
        _localizationManager.CultureChanged -= OnCultureChanged;
        _localizationManager = null;
      }

      if (_application != null)
      {
        _application.BlockStateChanged -= ApplicationOnBlockStateChanged;
        _application = null;
      }

      // Removed unconditionally, matching the unconditional subscription in CreateResources.
      SystemSettings.Balance.PropertyChanged -= OnBalanceSystemSettingsChanged;
      SystemSettings.Security.PropertyChanged -= SecuritySettingsOnPropertyChanged;
    }

    /// <summary>
    /// Any block state other than Unblocked counts as blocked. Blocked selects routine tests, and
    /// unblocked selects user-defined methods. The setters ignore unchanged values, so a reset that
    /// keeps the current selection does not navigate or clear that list's selection.
    /// </summary>
    private void ResetView()
    {
      IsBlocked = ServiceLocator.Default.GetInstance<IDaVinciApplication>().BlockState != BlockState.Unblocked;

      // When unblocked, this true assignment clears the manual operations flag too. When blocked,
      // the routine tests assignment two lines below does the same. That is why manual operations
      // needs no explicit reset.
      IsUserDefinedMethodsListSelected = !IsBlocked;
      IsRunningMethodsListSelected = false;
      IsRoutineTestsListSelected = IsBlocked;
      IsUserAdjustmentsListSelected = false;

      // Requires ManualOperationsListViewModel to be non-null, which holds only after
      // CreateResources has run.
      AreManualOperationsVisible = !TypeDataSettings.IsXsrTerminal && ManualOperationsListViewModel.AreAnyManualOperationsAvailable;
    }

    private void ApplicationOnBlockStateChanged(object sender, EventArgs args)
    {
      // The worker is read once into a local so the null check and the later calls use the same
      // reference, even if ReleaseResources clears the field in between.
      var worker = _guiWorker;
      if (_disposed || worker == null)
      {
        return;
      }

      if (worker.CheckAccess())
      {
        ResetView();
      }
      else
      {
        // Re-posts this same handler to the GUI worker. The disposed and null checks run again
        // when it executes, so a release that happens in between makes it a no-op.
        worker.DoTask(() => ApplicationOnBlockStateChanged(sender, args));
      }
    }

    private void OnCultureChanged(object sender, EventArgs e)
    {
      var worker = _guiWorker;
      if (_disposed || worker == null)
      {
        return;
      }

      if (!worker.CheckAccess())
      {
        worker.DoTask(() => OnCultureChanged(sender, e));
        return;
      }

      // A culture change rebuilds everything. The children are disposed and recreated, and the
      // reset re-selects a list, which creates that list again through NavigateContent.
      ReleaseResources();
      CreateResources();
      ResetView();
    }

    private void OnBalanceSystemSettingsChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
    {
      var worker = _guiWorker;
      // Only DateFormat and TimeFormat changes lead to the full rebuild. Other balance settings
      // are ignored.
      if (_disposed || worker == null || !args.IsPropertyNotified(@"DateFormat", @"TimeFormat"))
      {
        return;
      }

      if (!worker.CheckAccess())
      {
        worker.DoTask(() => OnBalanceSystemSettingsChanged(sender, args));
        return;
      }

      ReleaseResources();
      CreateResources();
      ResetView();
    }

    /// <summary>
    /// A BlockSettingsState change only re-evaluates the block state and selection. No resources
    /// are rebuilt.
    /// </summary>
    private void SecuritySettingsOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
    {
      var worker = _guiWorker;
      if (_disposed || worker == null || !args.IsPropertyNotified(@"BlockSettingsState"))
      {
        return;
      }

      if (!worker.CheckAccess())
      {
        worker.DoTask(() => SecuritySettingsOnPropertyChanged(sender, args));
        return;
      }

      ResetView();
    }

    #endregion
  }
}
