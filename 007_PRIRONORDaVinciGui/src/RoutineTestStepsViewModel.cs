/*
 * Runs the routine test steps screen. On entering, it shows the header, list and footer views,
 * subscribes to the routine test service and builds one row per visible step of the executing
 * test. Changes flow from the service to the executing test to the executing step through three
 * PropertyChanged handlers. Each handler re-runs its update on the dispatcher thread under
 * ServiceLock. UpdateExecutingRoutineTest re-hooks the test and then calls UpdateExecutingStep,
 * which re-hooks the step, moves the selection and recomputes both command flags. Leaving the
 * context or disposing removes the handlers and clears the rows.
 */
namespace PRIRONOR.DaVinci.Gui {
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;
  using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
  using PRIRONOR.DaVinci.Base.Collections;
  using PRIRONOR.DaVinci.Base.Ioc;
  using PRIRONOR.DaVinci.Base.Threading;
  using PRIRONOR.DaVinci.BusinessLogic.Helpers;
  using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
  using PRIRONOR.DaVinci.Gui.Navigation;
  using PRIRONOR.Spectra.BaseFramework.Ioc;
  using PRIRONOR.Spectra.GuiFramework.Navigation;
  using PRIRONOR.Spectra.XamlBridge.Framework.Base;
  using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
  using PRIRONOR.Spectra.XamlBridge.Framework.Controller;
  using PRIRONOR.Spectra.XamlBridge.Framework.Input;
  using PRIRONOR.Spectra.XamlBridge.Framework.View;
  using ViewKeys = PRIRONOR.DaVinci.Gui.Navigation.ViewKeys;
  using RoutineTestResult = PRIRONOR.DaVinci.Database.RoutineTestResult;


  public class RoutineTestStepsViewModel : NavigatableViewModel {
    #region Constructors and Destructor

    /// <summary>
    /// The same control name is published through ListBoxName and passed to
    /// ScrollController.ScrollIntoView, so the two stay in step.
    /// </summary>
    private const string RoutineTestStepsListBox = "RoutineTestStepsListBox";

    
    private static readonly ITypeDescriptor<RoutineTestStepsViewModel> TypeDescriptor = GetTypeDescriptor<RoutineTestStepsViewModel>();
    private Dispatcher _dispatcher;
    private IRoutineTestService _routineTestService;
    private BaseRoutineTest _executingRoutineTest;
    private BaseRoutineTestStep _executingRoutineTestStep;
    private bool _isStepExecutable;
    private bool _isManuallyCompletable;
    /// <summary>
    /// Rows are matched to steps by reference during synchronization; they are cleared when no test
    /// is executing and on release.
    /// </summary>
    private ObservableCollection<RoutineTestStepsItemViewModelBase> _itemViewModels = new ObservableCollection<RoutineTestStepsItemViewModelBase>();
    private String _listBoxName;


    public RoutineTestStepsViewModel(IContext context, INavigationRoot navigationRoot)
      : base(TypeDescriptor, context, navigationRoot) { }

    #endregion


    #region Public Interface

    /// <param name="navigationTicket"></param>
    public override void OnEnterContext(NavigationTicket navigationTicket) {
      this.ListBoxName = RoutineTestStepsListBox;
      // The UI dispatcher is captured here; every change handler later uses it to get back onto
      // the UI thread.
      this._dispatcher = Application.Current.Dispatcher;
      this._routineTestService = ServiceLocator.Default.GetInstance<IRoutineTestService>();
      // This subscription is paired with the removal in ReleaseResources, which OnLeaveContext
      // calls.
      this._routineTestService.PropertyChanged += this.RoutineTestServiceOnPropertyChanged;
      this.ExecuteStepCommand = new RelayCommand(this.HandleExecuteStepCommand);
      this.CompleteTestCommand = new RelayCommand(this.HandleCompleteTestCommand);

      this.ShowView(ViewKeys.RoutineTestStepsHeader, navigationTicket);
      this.ShowView(ViewKeys.RoutineTestStepsList, navigationTicket);
      this.ShowView(ViewKeys.RoutineTestStepsFooter, navigationTicket);

      // The initial load runs under the service lock after the views are shown, so rows appear for
      // a test that is already executing.
      ServiceLock.Instance.DoSafe(this.UpdateExecutingRoutineTest);
    }


    /// <param name="navigationTicket"></param>
    public override void OnLeaveContext(NavigationTicket navigationTicket) {
      this.ReleaseResources();
    }


    public ICommand ExecuteStepCommand { get; private set; }


    public ICommand CompleteTestCommand { get; private set; }


    public Boolean IsStepExecutable {
      get {
        return _isStepExecutable;
      }
      private set {
        // The property-changed notice is raised only on a real change, so repeated recomputation
        // with the same result causes no UI update.
        if (_isStepExecutable != value) {
          _isStepExecutable = value;
          this.OnPropertyChanged("IsStepExecutable");
        }
      }
    }


    public Boolean IsManuallyCompletable {
      get {
        return _isManuallyCompletable;
      }
      private set {
        if (_isManuallyCompletable != value) {
          _isManuallyCompletable = value;
          this.OnPropertyChanged("IsManuallyCompletable");
        }
      }
    }


    public String ListBoxName {
      get {
        return _listBoxName;
      }
      set {
        if (_listBoxName != value) {
          _listBoxName = value;
          this.OnPropertyChanged("ListBoxName");
        }
      }
    }


    public IEnumerable<RoutineTestStepsItemViewModelBase> ItemViewModels {
      get {
        return _itemViewModels;
      }
    }

    #endregion

    #region Non-Public Interface

    /// <summary>
    /// The handler is detached from the previous test before the current one is read, so a replaced
    /// test no longer drives this view.
    /// </summary>
    private void UpdateExecutingRoutineTest() {
      if (_executingRoutineTest != null) {
        _executingRoutineTest.PropertyChanged -= this.ExecutingRoutineTestOnPropertyChanged;
      }

      _executingRoutineTest = _routineTestService.ExecutingTest;

      if (_executingRoutineTest != null) {
        _executingRoutineTest.PropertyChanged += this.ExecutingRoutineTestOnPropertyChanged;
        // Only steps passing IsStepVisibleInProtocolView get rows. A step without a matching row
        // gets one from OnCreate.
        _itemViewModels.SynchronizeFrom(_executingRoutineTest.TestSteps.Where(IsStepVisibleInProtocolView), (step, model) => step == model.Step, this.OnCreate);
      }
      else {
        // With no executing test, every row is cleared; SelectStep relies on this when it
        // dereferences the test.
        _itemViewModels.Clear(true);
      }

      // The step update always follows, because the executing step belongs to the test just read.
      this.UpdateExecutingStep();
    }


    /// <summary>
    /// Zero steps and the container, vial and finish phases of powder dosing have no row in the
    /// protocol list; any other step type must be handled by OnCreate.
    /// </summary>
    private static Boolean IsStepVisibleInProtocolView(BaseRoutineTestStep step) {
      if (step is ZeroTestStep) return false;
      if (step is PowderDosingPlaceContainerTestStep) return false;
      if (step is PowderDosingMoveVialOneTestStep) return false;
      if (step is PowderDosingFinishTestStep) return false;

      return true;
    }


    private void UpdateExecutingStep() {
      if (_executingRoutineTestStep != null) {
        _executingRoutineTestStep.PropertyChanged -= this.ExecutingRoutineTestStepOnPropertyChanged;
      }

      _executingRoutineTestStep = _executingRoutineTest != null ? _executingRoutineTest.ExecutingStep : null;

      if ((_executingRoutineTest != null) && (_executingRoutineTestStep != null)) {
        _executingRoutineTestStep.PropertyChanged += this.ExecutingRoutineTestStepOnPropertyChanged;

        // A ZeroTestStep has no row, so the step before it is selected instead. For example, a
        // zero step at index 3 selects the step at index 2, and a zero step at index 0 selects
        // nothing.
        if (_executingRoutineTestStep is ZeroTestStep) {
          var index = _executingRoutineTest.TestSteps.IndexOf(step => _executingRoutineTestStep == step);
          this.SelectStep(index == 0 ? null : _executingRoutineTest.TestSteps.ElementAt(index - 1));
        }
        else {
          this.SelectStep(_executingRoutineTest.ExecutingStep);
        }

        // Manual completion is never offered while a step is still executing.
        this.IsManuallyCompletable = false;
      }
      else {
        this.SelectStep(null);
        // With no executing step, manual completion is offered only for attended runs whose test
        // result is Ok or Warning.
        this.IsManuallyCompletable = this.IsAttendedExecution && (_executingRoutineTest != null) && (_executingRoutineTest.ResultData != null) && ((_executingRoutineTest.ResultData.Result == RoutineTestResult.Ok) || (_executingRoutineTest.ResultData.Result == RoutineTestResult.Warning));
      }

      this.UpdateExecutingRoutineTestStepProperties();
    }


    /// <summary>
    /// Marks as selected only the row whose Step equals the argument, and scrolls to a row when it
    /// becomes newly selected; a null argument deselects every row.
    /// </summary>
    private void SelectStep(BaseRoutineTestStep step) {
      var isAnySelected = false;

      foreach (var itemViewModel in _itemViewModels) {
        var isSelected = itemViewModel.Step == step;
        var changed = isSelected && !itemViewModel.IsSelected;

        itemViewModel.IsSelected = isSelected;
        isAnySelected |= isSelected;

        if (changed) {
          // The index comes from the selection flags, which are already updated for this row, with
          // 0 as the fallback.
          var index = _itemViewModels.IndexOf(item => item.IsSelected);
          ScrollController.ScrollIntoView(RoutineTestStepsListBox, index >= 0 ? index : 0);
        }
      }

      // With no row selected, the list scrolls to the top while a step is still executing,
      // otherwise to the last row. The test is non-null here because rows exist only while a test
      // is set.
      if (!isAnySelected && (_itemViewModels.Count > 0)) {
        ScrollController.ScrollIntoView(RoutineTestStepsListBox, _executingRoutineTest.ExecutingStep != null ? 0 : _itemViewModels.Count - 1);
      }
    }


    private void HandleExecuteStepCommand(Object o) {
      // Both command handlers resolve the GUI service on each call and leave the execution itself
      // to it.
      ServiceLocator.Default.GetInstance<IRoutineTestGuiService>().ExecuteStep();
    }


    private void HandleCompleteTestCommand() {
      ServiceLocator.Default.GetInstance<IRoutineTestGuiService>().ExecuteTestCompletion();
    }


    /// <summary>
    /// A step is executable only in an attended run, when a step exists and reports IsExecutable
    /// and the test is not already processing.
    /// </summary>
    private void UpdateExecutingRoutineTestStepProperties() {
      this.IsStepExecutable = 
        this.IsAttendedExecution &&
        (_executingRoutineTestStep != null) && 
        _executingRoutineTestStep.IsExecutable &&
        (_executingRoutineTest != null) && 
        !_executingRoutineTest.IsProcessing;
    }


    private Boolean IsAttendedExecution {
      get {
        return (_executingRoutineTest != null) && !_executingRoutineTest.UnattendedExecution;
      }
    }


    /// <summary>
    /// The step type picks the row type, and each new row is activated under the lock. The first
    /// matching cast wins. Any other type throws InvalidOperationException naming the type, so a
    /// new visible step type needs a branch here or a filter in IsStepVisibleInProtocolView.
    /// </summary>
    private RoutineTestStepsItemViewModelBase OnCreate(BaseRoutineTestStep baseRoutineTestStep) {
      using (new LockScope(ServiceLock.Instance)) {
        var weightTestStep = baseRoutineTestStep as WeightTestStep;

        if (weightTestStep != null) {
          var result = new RoutineTestStepsWeightItemViewModel(weightTestStep, _dispatcher);
          result.Activate();
          return result;
        }

        var tareTestStep = baseRoutineTestStep as TareTestStep;

        if (tareTestStep != null) {
          var result = new RoutineTestStepsTareItemViewModel(tareTestStep, _dispatcher);
          result.Activate();
          return result;
        }

        var powderDosingTestStep = baseRoutineTestStep as PowderDosingTestStep;

        if (powderDosingTestStep != null) {
          var result = new RoutineTestStepsDosingItemViewModel(powderDosingTestStep, _dispatcher);
          result.Activate();
          return result;
        }
      }

      throw new InvalidOperationException("Unknown routine test step type: " + baseRoutineTestStep.GetType().Name);
    }


    private void RoutineTestServiceOnPropertyChanged(Object sender, PropertyChangedEventArgs args) {
      // A null or empty property name means all properties changed and also triggers a refresh.
      // Off the UI thread, the whole handler is posted to the dispatcher and evaluated again
      // there.
      if ((args.PropertyName == "ExecutingTest") || (String.IsNullOrEmpty(args.PropertyName))) {
        if (_dispatcher.CheckAccess()) {
          ServiceLock.Instance.DoSafe(this.UpdateExecutingRoutineTest);
        }
        else {
          _dispatcher.BeginInvoke(() => this.RoutineTestServiceOnPropertyChanged(sender, args));
        }
      }
    }


    private void ExecutingRoutineTestOnPropertyChanged(Object sender, PropertyChangedEventArgs args) {
      if ((args.PropertyName == "ExecutingStep") || (String.IsNullOrEmpty(args.PropertyName))) {
        if (_dispatcher.CheckAccess()) {
          ServiceLock.Instance.DoSafe(this.UpdateExecutingStep);
        }
        else {
          _dispatcher.BeginInvoke(() => this.ExecutingRoutineTestOnPropertyChanged(sender, args));
        }
      }

      // IsProcessing is always posted with BeginInvoke, even on the UI thread, so the flag is
      // recomputed asynchronously. An empty property name triggers both branches.
      if ((args.PropertyName == "IsProcessing") || (String.IsNullOrEmpty(args.PropertyName))) {
        _dispatcher.BeginInvoke(() => ServiceLock.Instance.DoSafe(this.UpdateExecutingRoutineTestStepProperties));
      }
    }


    private void ExecutingRoutineTestStepOnPropertyChanged(Object sender, PropertyChangedEventArgs args) {
      if ((args.PropertyName == "IsExecutable") || (String.IsNullOrEmpty(args.PropertyName))) {
        if (_dispatcher.CheckAccess()) {
          ServiceLock.Instance.DoSafe(this.UpdateExecutingRoutineTestStepProperties);
        }
        else {
          _dispatcher.BeginInvoke(() => this.ExecutingRoutineTestStepOnPropertyChanged(sender, args));
        }
      }
    }
    #endregion

    #region Destructor

    /// <summary>
    /// ReleaseResources runs first, so handlers are removed while the references are still set; the
    /// fields are nulled only afterward.
    /// </summary>
    protected override void Dispose(Boolean disposing) {
      if (disposing) {
        this.ReleaseResources();

        _executingRoutineTestStep = null;
        _executingRoutineTest = null;
        _routineTestService = null;

        if (_itemViewModels != null) {
          _itemViewModels.Dispose();
          _itemViewModels = null;
        }
      }

      base.Dispose(disposing);
    }


    /// <summary>
    /// Called by both OnLeaveContext and Dispose. Each step checks for null, so it can still run
    /// after Dispose has cleared the fields, and removing a handler that is not attached has no
    /// effect.
    /// </summary>
    private void ReleaseResources() {
      if (_routineTestService != null) {
        _routineTestService.PropertyChanged -= this.RoutineTestServiceOnPropertyChanged;
      }

      if (_executingRoutineTest != null) {
        _executingRoutineTest.PropertyChanged -= this.ExecutingRoutineTestOnPropertyChanged;
      }

      if (_executingRoutineTestStep != null) {
        _executingRoutineTestStep.PropertyChanged -= this.ExecutingRoutineTestStepOnPropertyChanged;
      }

      if (_itemViewModels != null) {
        _itemViewModels.Clear(true);
      }

      this.ListBoxName = null;
    }

    #endregion
  }
}
