/*
 * Drives the weighing task work screen while it is the active navigation context, and turns target
 * and tolerance entries into values on the current result item. On entry, OnEnterContext looks up
 * any services it does not yet hold and creates the child view models once. It then re-activates
 * them, subscribes to service, facade and device events, shows the view and syncs its initial
 * state under ServiceLock. The event handlers here hand their work to the UI thread and refresh
 * task, item, method or command state there. OnLeaveContext discards open parameter edits, leaves
 * the workflow guidance contexts and calls ReleaseResources.
 */
namespace PRIRONOR.DaVinci.Gui
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using PRIRONOR.DaVinci.Base;
  using PRIRONOR.DaVinci.Base.Events;
  using PRIRONOR.DaVinci.Base.Helpers;
  using PRIRONOR.DaVinci.Base.Ioc;
  using PRIRONOR.DaVinci.Base.Threading;
  using PRIRONOR.DaVinci.BusinessLogic.Application;
  using PRIRONOR.DaVinci.BusinessLogic.Helpers;
  using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
  using PRIRONOR.DaVinci.BusinessLogic.Methods;
  using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
  using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
  using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
  using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
  using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
  using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
  using PRIRONOR.DaVinci.BusinessLogic.SystemIntegration;
  using PRIRONOR.DaVinci.BusinessLogic.Weighing;
  using PRIRONOR.DaVinci.Devices;
  using PRIRONOR.DaVinci.Devices.Helpers;
  using PRIRONOR.DaVinci.Devices.Loadcell;
  using PRIRONOR.DaVinci.Devices.Utilities;
  using PRIRONOR.DaVinci.Gui.GuiServices;
  using PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight;
  using PRIRONOR.DaVinci.Gui.GuiServices.Rfid;
  using PRIRONOR.DaVinci.Gui.GuiServices.StaticChargeAvoidance;
  using PRIRONOR.DaVinci.Gui.GuiServices.Weighing;
  using PRIRONOR.DaVinci.Gui.Navigation;
  using PRIRONOR.Spectra.BaseFramework.Ioc;
  using PRIRONOR.Spectra.BaseFramework.Threading;
  using PRIRONOR.Spectra.GuiFramework.Navigation;
  using PRIRONOR.Spectra.XamlBridge.Framework.Input;

  /// <summary>
  /// Class TaskWorkScreenViewModel.
  /// </summary>
  public partial class TaskWorkScreenViewModel : NavigatableViewModel, ICurrentCustomUnitProvider
  {
    /// <summary>
    /// Private setter compares strings by value and raises PropertyChanged only on a real change,
    /// so repeated assignments of the same text cause no view refresh.
    /// </summary>
    public string PurgeLiquidDosingHeadWorkactionColumn
    {
      get => _purgeLiquidDosingHeadWorkactionColumn;
      private set
      {
        if (_purgeLiquidDosingHeadWorkactionColumn == value)
        {
          return;
        }

        _purgeLiquidDosingHeadWorkactionColumn = value;
        OnPropertyChanged(nameof(PurgeLiquidDosingHeadWorkactionColumn));
      }
    }

    /// <summary>
    /// Reads the current item under ServiceLock and returns null when that item is not an
    /// IWeighingResultItem or has no custom unit. The target and tolerance validators built in
    /// InitializeWeightViewModels read this property, and the capture-weight service is given this
    /// instance as its provider.
    /// </summary>
    public CustomUnitDefinition CurrentCustomUnitDefinition
    {
      get
      {
        using (new LockScope(ServiceLock.Instance))
        {
          var item = _weighingTaskApplicationFacade.CurrentItem as IWeighingResultItem;
          var cud = item?.CustomUnit;
          return cud;
        }
      }
    }

    /// <summary>
    /// Each read recomputes and stores _isCancelEnabled as a side effect. It is true only when
    /// AreCommandsEnabled and the service's IsCancelTaskAllowed are both true.
    /// </summary>
    public bool IsCancelTaskEnabled
    {
      get
      {
        _isCancelEnabled = AreCommandsEnabled && _weighingTaskGuiService.IsCancelTaskAllowed;

        return _isCancelEnabled;
      }
    }

    /// <summary>
    /// Depends only on the service's allowance and ignores AreCommandsEnabled. For example, with
    /// commands disabled and cancel allowed, IsCancelTaskEnabled is false while IsCancelTaskLocked
    /// is also false.
    /// </summary>
    public bool IsCancelTaskLocked
    {
      get
      {
        return !_weighingTaskGuiService.IsCancelTaskAllowed;
      }
    }

    /// <summary>
    /// Same change-only notification as PurgeLiquidDosingHeadWorkactionColumn; the value is a
    /// visual state name for the instruction area.
    /// </summary>
    public string InstructionVisualState
    {
      get => _instructionVisualState;
      private set
      {
        if (_instructionVisualState == value)
        {
          return;
        }

        _instructionVisualState = value;
        OnPropertyChanged(nameof(InstructionVisualState));
      }
    }

    #region commands

    /// <summary>
    /// Command properties are bound by the view; their private setters mean only this class can
    /// replace them.
    /// </summary>
    public ICommand ShowWeightStatusCommand { get; private set; }
    public ICommand DisplayWeightCommand { get; private set; }
    public ICommand ShowInfoUnitSelectionCommand { get; private set; }
    public ICommand MoreCommand { get; private set; }
    public ICommand MoreParametersCommand { get; private set; }
    public ICommand MoreParametersCancelCommand { get; private set; }
    public ICommand MoreParametersConfirmCommand { get; private set; }
    public ICommand CancelTaskCommand { get; private set; }
    public ICommand ShowTaskSettingsCommand { get; private set; }
    public ICommand StartDischargeCommand { get; private set; }
    public ICommand StopDischargeCommand { get; private set; }
    public ICommand StartDetectStaticChargeCommand { get; private set; }
    public ICommand ViewRfidTagDataCommand { get; private set; }
    public ICommand CompleteTaskCommand { get; private set; }
    public ICommand AddResultCommand { get; private set; }
    public ICommand GoToHomeCommand { get; private set; }
    public ICommand SetDosingPositionCommand { get; private set; }
    public ICommand FineAdjustDosingPositionCommand { get; private set; }
    public ICommand ControlSampleChangerCommand { get; private set; }
    public ICommand PurgeLiquidDosingHeadCommand { get; private set; }

    #endregion

    /// <summary>
    /// Called when [enter context].
    /// </summary>
    /// <param name="navigationTicket">The navigation ticket.</param>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    public override void OnEnterContext(NavigationTicket navigationTicket)
    {
      // Runs before any state is touched, so a disposed instance does no work on entry.
      CheckDisposed();

      // Marks the screen active before the subscriptions below; OnLeaveContext sets it back to
      // false.
      _active = true;

      // Each service field is resolved only while it is null, so later entries reuse the instances
      // from the first entry. The two workers are looked up by their name keys.
      if (_guiWorker == null)
      {
        _guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
      }

      if (_businessWorker == null)
      {
        _businessWorker = ServiceLocator.Default.GetInstance<IWorker>("BusinessWorker");
      }

      if (_weighingTaskGuiService == null)
      {
        _weighingTaskGuiService = ServiceLocator.Default.GetInstance<IWeighingTaskGuiService>();
      }

      if (_weightStream == null)
      {
        _weightStream = ServiceLocator.Default.GetInstance<IGuiWeightStream>();
      }

      if (_application == null)
      {
        _application = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
      }

      if (_adjustmentService == null)
      {
        _adjustmentService = ServiceLocator.Default.GetInstance<IAdjustmentService>();
      }

      if (_staticChargeAvoidanceGuiService == null)
      {
        _staticChargeAvoidanceGuiService = ServiceLocator.Default.GetInstance<IStaticChargeAvoidanceGuiService>();
      }

      if (_accessRfidTagGuiService == null)
      {
        _accessRfidTagGuiService = ServiceLocator.Default.GetInstance<IAccessRfidTagGuiService>();
      }

      if (_barcodeGuiService == null)
      {
        _barcodeGuiService = ServiceLocator.Default.GetInstance<IBarcodeGuiService>();
      }

      if (_loadcell == null)
      {
        _loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();
      }

      if (_captureWeightGuiService == null)
      {
        _captureWeightGuiService = ServiceLocator.Default.GetInstance<ICaptureWeightGuiService>();
      }

      if (_loadcellSettings == null)
      {
        _loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
      }

      if (_qualityStateService == null)
      {
        _qualityStateService = ServiceLocator.Default.GetInstance<IQualityStateService>();
      }

      if (_weighingService == null)
      {
        _weighingService = ServiceLocator.Default.GetInstance<IDaVinciWeighingService>();
      }

      if (_weighingMethodService == null)
      {
        _weighingMethodService = ServiceLocator.Default.GetInstance<IWeighingMethodService>();
      }

      // Registers this view model as the source that the capture-weight service uses for
      // CurrentCustomUnitDefinition.
      _captureWeightGuiService.SetCurrentCustomUnitProvider(this);

      // Sets up the target and tolerance inputs with the current method's custom unit before the
      // weighing display is built; it runs on every entry.
      InitializeWeightViewModels();

      if (WeighingViewModel == null)
      {
        // Created only on the first entry. The GwpIconStatus factory lambda lets WeighingViewModel
        // build a new status object from the quality state service and load cell whenever it
        // invokes it.
        var weighingViewModel = new WeighingViewModel(
          _weightStream,
          _loadcellSettings,
          _weighingService,
          _weighingTaskApplicationFacade,
          () => new GwpIconStatus(_qualityStateService, _loadcell),
          _guiWorker);
        WeighingViewModel = weighingViewModel;
      }

      if (ToleranceProfileIndicatorViewModel == null)
      {
        ToleranceProfileIndicatorViewModel =
          new ToleranceProfileIndicatorViewModel(_weighingService, _guiWorker);
      }

      // The thresholds are reassigned on every entry, not just when the view model is created.
      WeighingViewModel.WeightLengthFirstThreshold = 8;
      WeighingViewModel.WeightLengthSecondThreshold = 9;

      // Scales the SmartTrac real width to a percentage of its display width. On an XSR terminal
      // this is 100 × 312 / 480 = 65; on other terminals it is 100 × 352 / 626 ≈ 56.2.
      var isXsrTerminal = TypeDataSettings.IsXsrTerminal;
      var smartTracDivWidth = isXsrTerminal ? 480f : 626f;
      var smartTracRealWidth = isXsrTerminal ? 312f : 352f;
      var realXsrWidth = 100f * smartTracRealWidth / smartTracDivWidth;

      // realXsrWidth is used only here, so the percentage is fixed when the SmartTrac view model
      // is first created.
      if (SmartTracViewModel == null)
      {
        var weighingInCalculatorFactory = ServiceLocator.Default.GetInstance<Factory<IWeighingInCalculator>>();

        SmartTracViewModel = new SmartTracViewModel(_weightStream, _guiWorker, realXsrWidth, weighingInCalculatorFactory.Invoke());
      }

      // The child view models are activated on every entry, including when they already existed.
      WeighingViewModel.Activate();
      ToleranceProfileIndicatorViewModel.Activate();
      SmartTracViewModel.Activate();

      // assigning width in the case the session shell doesn't act or acts too late upon screen reselection
      SmartTracViewModel.SmartTracWidth = smartTracDivWidth;

      // These handlers are added on every entry, so each one needs a matching removal on leaving.
      // Otherwise a later entry would attach a second copy and events would be handled twice.
      _weightStream.WeightStreamUpdate += OnWeightStreamUpdate;

      _weighingTaskGuiService.PropertyChanged += OnWeighingTaskGuiServicePropertyChanged;
      _weighingTaskApplicationFacade.TaskStarted += OnWeighingTaskApplicationFacadeTaskStarted;
      _weighingTaskApplicationFacade.CurrentTaskChanged += OnWeighingTaskApplicationFacadeCurrentTaskChanged;
      _weighingTaskApplicationFacade.CurrentTasksPropertyChanged += OnWeighingTaskApplicationFacadeCurrentTasksPropertyChanged;
      _weighingTaskApplicationFacade.CurrentItemChanged += OnWeighingTaskApplicationFacadeCurrentItemChanged;
      _weighingTaskApplicationFacade.WorkflowStateChanged += OnWeighingTaskApplicationFacadeWorkflowStateChanged;

      _adjustmentService.PropertyChanged += OnAdjustmentServicePropertyChanged;

      _application.BlockStateChanged += OnApplicationBlockStateChanged;

      _dosingJobListExecutor.ProcessStateChanged += OnDosingJobListStateChanged;

      // The display is resolved lazily like the services above, and its PropertyChanged is then
      // observed.
      _display = _display ?? ServiceLocator.Default.GetInstance<IDisplay>();
      _display.PropertyChanged += OnDisplayPropertyChanged;

      // The static charge event is subscribed only when a service instance is present.
      if (_staticChargeAvoidanceGuiService != null)
      {
        _staticChargeAvoidanceGuiService.StaticChargeEnvironmentStateChanged += OnStaticChargeEnvironmentStateChanged;
      }

      _barcodeGuiService.ProcessBarcode += OnBarcodeGuiServiceProcessBarcodePropertyChanged;

      _weighingItemWorkflowGuiService.WorkflowStateChanged += OnWeighingItemWorkflowStateChanged;

      _dosingHeadPurgeService.IsPurgingAvailableChanged += OnDosingHeadPurgeServiceIsPurgingAvailableChanged;

      // The current display text is applied right after the view is shown, so the screen has text
      // before any display PropertyChanged arrives.
      ShowView(ViewKeys.TaskWorkScreen, navigationTicket);

      UpdateDisplayMessage(_display.DisplayText);

      // Reads the add-result flag, updates the target weight visual state and starts the weighing
      // status display under one lock. The returned subscription id is kept in
      // _weighingStatusSubscriptionId. CurrentTask and its Method are dereferenced without checks,
      // so a current task must exist on entry.
      using (new LockScope(ServiceLock.Instance))
      {
        IsAddResultEnabled = _weighingTaskGuiService.IsAddResultEnabled;

        UpdateTargetWeightVisualState();

        _weighingStatusSubscriptionId = ServiceLocator.Default.GetInstance<IWeighingGuiService>().ShowStatus();

        // A historicized method still opens the screen, and the user is shown a popup about it.
        if (_weighingTaskApplicationFacade.CurrentTask.Method.Status == MethodStatus.Historicized)
        {
          _weighingTaskGuiService.ShowMethodHistoricizedPopup();
        }
      }

      // Runs outside the lock, after the add-result and target state above are set.
      UpdateInstructionVisualState();

      // show the actions on the Workflow guidance panel
      NavigationRoot.NavigateToContext(ScopeKeys.WeighingItemWorkflowGuidance, ContextKeys.WeighingItemWorkflowGuidance);

      // show XS quick actions
      if (TypeDataSettings.IsXsrTerminal)
      {
        // The XSR quick-action context entered here is left again in OnLeaveContext under the same
        // terminal check.
        NavigationRoot.NavigateToContext(ScopeKeys.WeighingItemWorkflowPrimaryActionXsr, ContextKeys.WeighingItemWorkflowPrimaryActionXsr);
      }

      // Runs last, after subscriptions and view setup. It passes true, as the current-task-changed
      // handler does, while a tasks property change passes false.
      UpdateCurrentTask(true);
    }

    /// <summary>
    /// Chooses the SmartTrac evaluation visibility provider in priority order. A solution item
    /// workflow comes first. Next is a dosing process state, taken from the sample changer workflow
    /// before the item workflow. Failing both, the target weight input is used as the default. A
    /// new provider is built and assigned on every call.
    /// </summary>
    private void UpdateSmartTracEvaluationStateProvider()
    {
      var currentItemWorkflow = _weighingTaskApplicationFacade.CurrentItemWorkflow;
      var currentSampleChangerWorkflow = _weighingTaskApplicationFacade.CurrentSampleChangerWorkflow;

      var solutionState = currentItemWorkflow as ISolutionWeighingItemWorkflow;
      if (solutionState != null)
      {
        var solutionWeighingItemWorkflowSmartTracEvaluationStateProvider = new SolutionWeighingItemWorkflowSmartTracEvaluationStateProvider(
          this.TargetWeightViewModel,
          solutionState,
          _guiWorker);

        this.SmartTracViewModel.AssignEvaluationVisibilityStateProvider(solutionWeighingItemWorkflowSmartTracEvaluationStateProvider);
        return;
      }

      // The sample changer workflow wins when it implements IDosingProcessStateProvider. Otherwise
      // the null-conditional gives null unless the item workflow is a dosing workflow, and it can
      // still be null if that workflow exposes no provider.
      var processState = currentSampleChangerWorkflow as BusinessLogic.DosingWorkflow.IDosingProcessStateProvider
                         ?? (currentItemWorkflow as IDosingWeighingItemWorkflow)?.DosingProcessStateProvider;

      if (processState != null)
      {
        var dosingProcessSmartTracEvaluationStateProvider = new DosingProcessSmartTracEvaluationStateProvider(
          this.TargetWeightViewModel,
          processState,
          _guiWorker);

        this.SmartTracViewModel.AssignEvaluationVisibilityStateProvider(dosingProcessSmartTracEvaluationStateProvider);
        return;
      }

      // default
      var weightInputViewModelSmartTracEvaluationStateProvider = new WeightInputViewModelSmartTracEvaluationStateProvider(this.TargetWeightViewModel);
      this.SmartTracViewModel.AssignEvaluationVisibilityStateProvider(weightInputViewModelSmartTracEvaluationStateProvider);
    }

    /// <summary>
    /// Purge availability can change on another thread; the dosing head commands are refreshed on
    /// the UI thread under the service lock.
    /// </summary>
    private void OnDosingHeadPurgeServiceIsPurgingAvailableChanged(object sender, EventArgs e)
    {
      ExecuteOnUiThread(nameof(OnDosingHeadPurgeServiceIsPurgingAvailableChanged), () =>
      {
        using (new LockScope(ServiceLock.Instance))
        {
          UpdateDosingHeadCommands();
        }
      });
    }

    /// <summary>
    /// Called when [weighing task application facade task started].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void OnWeighingTaskApplicationFacadeTaskStarted(object sender, EventArgs e)
    {
      // When the task starts and more parameters are required, the dialog opens with the
      // task-start flag set.
      ExecuteOnUiThread(nameof(OnWeighingTaskApplicationFacadeTaskStarted), () =>
      {
        using (new LockScope(ServiceLock.Instance))
        {
          if (IsMoreParametersDialogRequiredOnTaskStart())
          {
            ShowMoreParameters(areMoreParametersShownDuringTaskStart: true);
          }
        }
      });
    }

    /// <summary>
    /// Called when [weighing task application facade current tasks property changed].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
    private void OnWeighingTaskApplicationFacadeCurrentTasksPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only the AllowAddResult name takes the short path that refreshes IsAddResultEnabled and
      // returns. Any other name, including a null or empty one, leads to UpdateCurrentTask(false).
      if (!string.IsNullOrEmpty(e.PropertyName) && e.PropertyName.Equals("AllowAddResult"))
      {
        void Action()
        {
          using (new LockScope(ServiceLock.Instance))
          {
            IsAddResultEnabled = _weighingTaskGuiService.IsAddResultEnabled;
          }
        }

        ExecuteOnUiThread("OnWeighingTaskApplicationFacadeCurrentTasksPropertyChanged set IsAddResultEnabled", Action);

        return;
      }

      ExecuteOnUiThread(nameof(OnWeighingTaskApplicationFacadeCurrentTasksPropertyChanged), () =>
      {
        UpdateCurrentTask(false);
      });
    }

    /// <summary>
    /// Called when [weighing task application facade current task changed].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void OnWeighingTaskApplicationFacadeCurrentTaskChanged(object sender, EventArgs e)
    {
      // A new current task triggers the full update, called with true.
      ExecuteOnUiThread(nameof(OnWeighingTaskApplicationFacadeCurrentTaskChanged), () =>
      {
        UpdateCurrentTask(true);
      });
    }

    /// <summary>
    /// Called when [weighing task application facade current item changed].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void OnWeighingTaskApplicationFacadeCurrentItemChanged(object sender, EventArgs e)
    {
      // Item properties are refreshed first. The SmartTrac provider is rebuilt only when
      // UpdateCurrentMethod reports that the method changed.
      ExecuteOnUiThread(nameof(OnWeighingTaskApplicationFacadeCurrentItemChanged), () =>
      {
        using (new LockScope(ServiceLock.Instance))
        {
          UpdateItemProperties();

          var methodChanged = UpdateCurrentMethod();
          if (methodChanged)
          {
            UpdateSmartTracEvaluationStateProvider();
          }
        }
      });
    }

    /// <summary>
    /// Builds one unit string converter from the current task method's custom unit and shares it
    /// across all three inputs. Each input view model is created once, with a validator and a save
    /// callback. The converter and unit lists are reassigned on every call, so existing inputs pick
    /// up a changed custom unit.
    /// </summary>
    private void InitializeWeightViewModels()
    {
      CustomUnitDefinition customUnitDefinition;

      using (new LockScope(ServiceLock.Instance))
      {
        customUnitDefinition = _weighingTaskApplicationFacade.CurrentTask.Method.CurrentCustomUnitDefinition;
      }

      var weightUnitStringConverter = new DefaultWeightUnitStringConverter(customUnitDefinition);

      if (TargetWeightViewModel == null)
      {
        // Each validator runs EnsureMethodIsNotSqc first, then treats a null or empty message from
        // ValidationHelper as valid. It checks against CurrentCustomUnitDefinition, which is read
        // from the current item rather than from the task method used for the converter.
        TargetWeightViewModel = new WeightInputViewModel(
          (value, unit) =>
          {
            using (new LockScope(ServiceLock.Instance))
            {
              EnsureMethodIsNotSqc("Not allowed to change target weight in SQC.");

              return
                string.IsNullOrEmpty(
                  ValidationHelper.ValidateTargetWeight(value, unit, CurrentCustomUnitDefinition));
            }
          },
          (_) => SaveTargetWeightInput(),
          weightUnitStringConverter);

        // Subscribed only when the target input is created, so the handler is attached once
        // however often the context is entered.
        TargetWeightViewModel.PropertyChanged += OnTargetWeightViewModelPropertyChanged;
      }

      if (LowerTargetToleranceViewModel == null)
      {
        LowerTargetToleranceViewModel = new WeightInputViewModel(
          (value, unit) =>
          {
            using (new LockScope(ServiceLock.Instance))
            {
              EnsureMethodIsNotSqc("Not allowed to change lower target tolerance value in SQC.");

              return
                string.IsNullOrEmpty(
                  ValidationHelper.ValidateTolerance(value, unit, CurrentCustomUnitDefinition));
            }
          },
          (_) => SaveLowerToleranceInput(),
          weightUnitStringConverter);
      }

      if (UpperTargetToleranceViewModel == null)
      {
        UpperTargetToleranceViewModel = new WeightInputViewModel(
          (value, unit) =>
          {
            using (new LockScope(ServiceLock.Instance))
            {
              EnsureMethodIsNotSqc("Not allowed to change upper target tolerance value in SQC.");

              return
                string.IsNullOrEmpty(
                  ValidationHelper.ValidateTolerance(value, unit, CurrentCustomUnitDefinition));
            }
          },
          (_) => SaveUpperToleranceInput(),
          weightUnitStringConverter);
      }

      TargetWeightViewModel.SetWeightUnitStringConverter(weightUnitStringConverter);
      LowerTargetToleranceViewModel.SetWeightUnitStringConverter(weightUnitStringConverter);
      UpperTargetToleranceViewModel.SetWeightUnitStringConverter(weightUnitStringConverter);

      // Both tolerance inputs share one unit list, and the target input has its own.
      UpperTargetToleranceViewModel.AvailableUnits = _availableTargetToleranceUnits;
      LowerTargetToleranceViewModel.AvailableUnits = _availableTargetToleranceUnits;
      TargetWeightViewModel.AvailableUnits = _availableTargetUnits;
    }

    /// <summary>
    /// Called when [leave context].
    /// </summary>
    /// <param name="navigationTicket">The navigation ticket.</param>
    public override void OnLeaveContext(NavigationTicket navigationTicket)
    {
      // Pending more-parameter changes are discarded before the screen is marked inactive.
      CheckDisposed();

      CloseMoreParameters(confirmChanges: false);

      _active = false;

      // Leaves the same scopes that OnEnterContext entered, with the XSR scope again left only on
      // XSR terminals.
      NavigationRoot.LeaveContext(ScopeKeys.WeighingItemWorkflowGuidance);
      if (TypeDataSettings.IsXsrTerminal)
      {
        NavigationRoot.LeaveContext(ScopeKeys.WeighingItemWorkflowPrimaryActionXsr);
      }
      // Releases resources, then hides the overload and underload status bars if they are shown.
      ReleaseResources();
      HideOverloadStatusBarIfShown();
      HideUnderloadStatusBarIfShown();
    }

    #region InputWeight

    /// <summary>
    /// Captures the entered weight and unit, then passes SaveInput an action that writes them to a
    /// result item. The target is assigned only when it differs. When the target is null, the
    /// chosen display unit is still stored on the item.
    /// </summary>
    private void SaveTargetWeightInput()
    {
      var weight = TargetWeightViewModel.Weight;
      var displayUnit = TargetWeightViewModel.WeightUnit;

      var saveTarget = new Action<IWeighingResultItem, Weight>((resultItem, targetWeight) =>
      {
        if (resultItem.TargetWeight != targetWeight)
        {
          resultItem.TargetWeight = targetWeight;
        }

        if (targetWeight == null)
        {
          resultItem.DisplayUnit = displayUnit;
        }
      });

      SaveInput(saveTarget, weight);
    }

    /// <summary>
    /// A lower tolerance is passed on only when a target weight is set or was calculated. Otherwise
    /// null is passed in place of the entered value, and the action then clears a non-null
    /// tolerance on the item.
    /// </summary>
    private void SaveLowerToleranceInput()
    {
      var weight = TargetWeightViewModel.IsWeightSet || _isTargetWeightCalculated
                     ? LowerTargetToleranceViewModel.Weight
                     : null;

      var saveLowerTolerance = new Action<IWeighingResultItem, Weight>((resultItem, lowerTolerance) =>
      {
        if (resultItem.LowerTolerance != lowerTolerance)
        {
          resultItem.LowerTolerance = lowerTolerance;
        }
      });

      SaveInput(saveLowerTolerance, weight);
    }

    /// <summary>
    /// Mirrors SaveLowerToleranceInput for the upper tolerance, with the same
    /// target-set-or-calculated condition.
    /// </summary>
    private void SaveUpperToleranceInput()
    {
      var weight = TargetWeightViewModel.IsWeightSet || _isTargetWeightCalculated
                     ? UpperTargetToleranceViewModel.Weight
                     : null;

      var saveUpperTolerance = new Action<IWeighingResultItem, Weight>((resultItem, upperTolerance) =>
      {
        if (resultItem.UpperTolerance != upperTolerance)
        {
          resultItem.UpperTolerance = upperTolerance;
        }
      });

      SaveInput(saveUpperTolerance, weight);
    }

    #endregion
  }
}
