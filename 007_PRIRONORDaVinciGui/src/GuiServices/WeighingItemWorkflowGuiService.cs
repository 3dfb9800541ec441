using System;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Gui.GuiServices.StaticChargeAvoidance;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Gui.GuiServices
{
  /// <summary>
  ///   GUI service for a weighing item workflow.
  /// </summary>
  public partial class WeighingItemWorkflowGuiService : IWeighingItemWorkflowGuiService, IDisposable
  {
    /// <summary>
    ///   Status information about the dispose pattern.
    /// </summary>
    private bool _disposed;

    /// <summary>
    ///   Indicates whether the processing of the next workflow state is allowed.
    /// </summary>
    private bool _automaticProceedAllowed;

    /// <summary>
    ///   Visualizes the current workflow state.
    /// </summary>
    private IWeighingItemWorkflowStateVisualizer _currentWorkflowStateVisualizer;

    /// <summary>
    ///   Worker object of the GUI thread.
    /// </summary>
    private readonly IWorker _guiWorker;

    /// <summary>
    ///   Service for the application facade of the current weighing task.
    /// </summary>
    private readonly IWeighingTaskApplicationFacade _taskApplicationFacade;

    /// <summary>
    ///   Current weighing item workflow.
    /// </summary>
    private IWeighingItemWorkflow _currentItemWorkflow;

    /// <summary>
    ///   Service for message boxes in the GUI.
    /// </summary>
    private readonly IMessageBoxGuiService _messageBoxGuiService;

    /// <summary>
    ///   Service for static charge avoidances in GUI.
    /// </summary>
    private readonly IStaticChargeAvoidanceGuiService _staticChargeAvoidanceGuiService;

    /// <summary>
    ///   Factory for threading timers.
    /// </summary>
    private readonly ITimerFactory _timerFactory;

    /// <summary>
    ///   A threading timer that calls the 'GoToNextState'-Method.
    /// </summary>
    private ITimer _automaticGoToNextStateTimer;

    /// <summary>
    ///   Factory for process state visualizers.
    /// </summary>
    private readonly IProcessStateVisualizerFactory _processStateVisualizerFactory;

    /// <summary>
    ///   Visualizes process state (weight area, status area, unit area).
    /// </summary>
    private IDisposable _processStateVisualizer;

    /// <summary>
    ///   Factory for weighing item workflow visualizers.
    /// </summary>
    private readonly IWorkflowVisualizerFactory _weighingItemWorkflowVisualizerFactory;

    /// <summary>
    ///   Visualizes additional weighing item workflow information (HBarchart, Overload/Underload error info).
    /// </summary>
    private IDisposable _weighingItemWorkflowVisualizer;

    /// <summary>
    ///   Strategy for executing DaVinci application commands.
    /// </summary>
    private readonly ICommandExecutionStrategy _commandExecutionStrategy;

    /// <summary>
    /// Set and cleared by the validation-failure callbacks. While true, IsWorkflowStartPossible is
    /// false.
    /// </summary>
    private bool _isStatusBarVisible;

    /// <summary>
    ///   Logger for this class.
    /// </summary>
    private static readonly ILog Logger = LogManager.GetLogger(typeof(WeighingItemWorkflowGuiService));

    /// <summary>
    ///   Initializes a new instance of the WeighingItemWorkflowGuiService class.
    /// </summary>
    /// <param name="staticChargeAvoidanceGuiService">Service for static charge avoidances in GUI.</param>
    /// <param name="taskApplicationFacade">Service for the application facade of the current weighing task.</param>
    /// <param name="guiWorker">Worker object of the GUI thread.</param>
    /// <param name="messageBoxGuiService">Service for message boxes in the GUI.</param>
    /// <param name="timerFactory">Factory for threading timers.</param>
    /// <param name="processStateVisualizerFactory">Factory for process state visualizers.</param>
    /// <param name="weighingItemWorkflowVisualizerFactory">Factory for weighing item workflow visualizers.</param>
    /// <param name="commandExecutionStrategy">Strategy for executing DaVinci application commands.</param>
    public WeighingItemWorkflowGuiService(IStaticChargeAvoidanceGuiService staticChargeAvoidanceGuiService,
        IWeighingTaskApplicationFacade taskApplicationFacade,
        IWorker guiWorker,
        IMessageBoxGuiService messageBoxGuiService,
        ITimerFactory timerFactory,
        IProcessStateVisualizerFactory processStateVisualizerFactory,
        IWorkflowVisualizerFactory weighingItemWorkflowVisualizerFactory,
        ICommandExecutionStrategy commandExecutionStrategy)
    {
      // Every dependency is required, and construction fails on the first null one.
      _staticChargeAvoidanceGuiService = ParameterHelper.ThrowIfNull(staticChargeAvoidanceGuiService, nameof(staticChargeAvoidanceGuiService));
      _taskApplicationFacade = ParameterHelper.ThrowIfNull(taskApplicationFacade, nameof(taskApplicationFacade));
      _guiWorker = ParameterHelper.ThrowIfNull(guiWorker, nameof(guiWorker));
      _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, nameof(messageBoxGuiService));
      _timerFactory = ParameterHelper.ThrowIfNull(timerFactory, nameof(timerFactory));
      _processStateVisualizerFactory = ParameterHelper.ThrowIfNull(processStateVisualizerFactory, nameof(processStateVisualizerFactory));
      _weighingItemWorkflowVisualizerFactory = ParameterHelper.ThrowIfNull(weighingItemWorkflowVisualizerFactory, nameof(weighingItemWorkflowVisualizerFactory));
      _commandExecutionStrategy = ParameterHelper.ThrowIfNull(commandExecutionStrategy, nameof(commandExecutionStrategy));

      // Goes through the property setter, so the initial workflow is subscribed and visualized
      // just as a later change would be.
      CurrentWeighingItemWorkflow = _taskApplicationFacade.CurrentItemWorkflow;
      // Subscribed after the initial assignment, so the constructor itself never runs the change
      // handler.
      _taskApplicationFacade.CurrentItemWorkflowChanged += OnCurrentItemWorkflowChanged;
    }

    /// <summary>
    ///   Current weighing item workflow or null.
    /// </summary>
    public IWeighingItemWorkflow CurrentWeighingItemWorkflow
    {
      get => _currentItemWorkflow;
      private set
      {
        // Assigning the same workflow again is a no-op. There is no re-subscription, no visualizer
        // update and no WorkflowChanged.
        if (ReferenceEquals(_currentItemWorkflow, value))
        {
          return;
        }

        // Detach from the old workflow before replacing it, so its later state changes no longer
        // drive this service.
        if (_currentItemWorkflow != null)
        {
          _currentItemWorkflow.StateChanged -= OnWeighingItemWorkflowStateChanged;
        }

        _currentItemWorkflow = value;

        UpdateVisualizers();

        // Subscribes only after UpdateVisualizers, so state-change handling finds visualizers that
        // belong to the new workflow.
        if (_currentItemWorkflow != null)
        {
          _currentItemWorkflow.StateChanged += OnWeighingItemWorkflowStateChanged;
        }

        // State-dependent members are refreshed, and the auto-advance timer is possibly started,
        // before listeners learn that the workflow itself changed.
        UpdateAll();
        FireWorkflowChanged();
      }
    }

    /// <summary>
    ///   Event that is raised when the current workflow changes.
    /// </summary>
    public event EventHandler WorkflowChanged;

    /// <summary>
    ///   Event that is raised when the current workflow state changes.
    /// </summary>
    public event EventHandler WorkflowStateChanged;

    /// <summary>
    ///   Gets a value indicating whether a workflow is currently available.
    /// </summary>
    public bool IsWorkflowAvailable => CurrentWeighingItemWorkflow != null;

    /// <summary>
    ///   Gets a value indicating whether the current workflow state is an error state.
    /// </summary>
    public bool IsErrorState => IsWorkflowAvailable && _currentWorkflowStateVisualizer.IsErrorState;

    /// <summary>
    ///   Gets a value indicating whether parameters should be shown for user confirmation.
    /// </summary>
    public bool ShowParametersForConfirmation => IsWorkflowAvailable && _currentWorkflowStateVisualizer.ShowParametersForConfirmation;

    /// <summary>
    ///   Gets the path of the image that should be shown in the guidance area or an empty string if no image is available.
    /// </summary>
    public string GuidanceImagePath => IsWorkflowAvailable ? _currentWorkflowStateVisualizer.GuidanceImagePath : string.Empty;

    /// <summary>
    ///   Gets the text of the image title that should be shown in the guidance area or an empty string if none is available.
    /// </summary>
    public string GuidanceImageTitle => IsWorkflowAvailable ? _currentWorkflowStateVisualizer.GuidanceImageTitle : string.Empty;

    /// <summary>
    ///   Gets the text of the image that should be shown in the guidance area or an empty string if none is available.
    /// </summary>
    public string GuidanceImageText => IsWorkflowAvailable ? _currentWorkflowStateVisualizer.GuidanceImageText : string.Empty;

    /// <summary>
    ///   Gets the text of the instruction that should be shown in the guidance area or an empty string if none is available.
    /// </summary>
    public string GuidanceInstruction => IsWorkflowAvailable ? _currentWorkflowStateVisualizer.GuidanceInstruction : string.Empty;

    /// <summary>
    ///   Gets the text of the comment instruction that should be shown in the guidance area or an empty string if none is available.
    /// </summary>
    public string GuidanceInstructionComment => IsWorkflowAvailable ? _currentWorkflowStateVisualizer.GuidanceInstructionComment : string.Empty;

    /// <summary>
    ///   Gets a value indicating whether an instruction or information can be displayed.
    /// </summary>
    public bool IsGuidanceInstructionAvailable => string.IsNullOrEmpty(GuidanceInstruction) == false
                                                 || string.IsNullOrEmpty(GuidanceInstructionComment) == false
                                                 || IsCancelWorkflowPossible;

    /// <summary>
    ///   Gets a value indicating whether the current workflow started (not initial state).
    /// </summary>
    public bool IsWorkflowStarted
    {
      get
      {
        bool result;
        // Workflow state is read under the shared service lock that also guards every call into
        // the workflow.
        using (new LockScope(ServiceLock.Instance))
        {
          result = IsWorkflowAvailable && CurrentWeighingItemWorkflow.IsStarted;
        }

        return result;
      }
    }

    /// <summary>
    ///   Gets a value indicating whether the current workflow can be started.
    /// </summary>
    public bool IsWorkflowStartPossible
    {
      get
      {
        bool result;
        using (new LockScope(ServiceLock.Instance))
        {
          // Starting is blocked while a validation status bar is shown.
          result = IsWorkflowAvailable && CurrentWeighingItemWorkflow.IsStartPossible && !IsStatusBarVisible;
        }

        return result;
      }
    }

    /// <summary>
    ///   Gets a value indicating whether proceeding to the next state of the current workflow is allowed.
    /// </summary>
    public bool IsGoToNextWorkflowStatePossible
    {
      get
      {
        bool result;
        using (new LockScope(ServiceLock.Instance))
        {
          result = IsWorkflowAvailable && CurrentWeighingItemWorkflow.IsGoToNextStatePossible;
        }

        return result;
      }
    }

    /// <summary>
    ///   Gets a value indicating whether the cancellation of the current workflow is possible.
    /// </summary>
    public bool IsCancelWorkflowPossible
    {
      get
      {
        bool result;
        using (new LockScope(ServiceLock.Instance))
        {
          result = IsWorkflowAvailable && CurrentWeighingItemWorkflow.IsCancelPossible;
        }

        return result;
      }
    }

    /// <summary>
    ///   Gets a value indicating whether retry for the current workflow is possible.
    /// </summary>
    public bool IsRetryPossible
    {
      get
      {
        bool result;
        using (new LockScope(ServiceLock.Instance))
        {
          result = IsWorkflowAvailable && CurrentWeighingItemWorkflow.IsRetryPossible;
        }

        return result;
      }
    }

    private bool IsStatusBarVisible
    {
      get => _isStatusBarVisible;
      set
      {
        if (_isStatusBarVisible == value)
        {
          return;
        }

        // The event fires only on a real change, so bound controls re-read IsWorkflowStartPossible
        // exactly when it can differ.
        _isStatusBarVisible = value;
        FireWorkflowStateChanged();
      }
    }

    /// <summary>
    ///   Gets a value indicating whether displaying the antistatic controls is allowed.
    /// </summary>
    public bool AreAntistaticActionsPossible
    {
      get
      {
        bool showSection = IsWorkflowAvailable && _currentWorkflowStateVisualizer.ShowAntistaticActionsIfConfigured;
        if (showSection == false)
        {
          return false;
        }

        var antistaticConfig = GetAntistaticConfiguration();
        if (antistaticConfig == null)
        {
          return false;
        }

        // With the ionizer enabled the actions are always shown. Without it they are shown only
        // when static detection uses the discharger resistive pattern.
        if (!antistaticConfig.IsIonizerEnabled)
        {
          return antistaticConfig.StaticDetectMode == StaticDetectMode.UseDischargerResistivePattern;
        }

        return true;
      }
    }

    private AntistaticConfiguration GetAntistaticConfiguration()
    {
      // Methods that do not provide an antistatic configuration yield null, which hides all
      // antistatic actions.
      var method = _taskApplicationFacade.CurrentTask.Method;
      var antistaticConfigurationProvider = method as IAntistaticConfigurationProvider;
      if (antistaticConfigurationProvider == null)
      {
        return null;
      }

      return antistaticConfigurationProvider.AntistaticConfiguration;
    }

    /// <summary>
    /// Gets a string to show in view area like 'Step 5 of 28'.
    /// </summary>
    public string StateText => IsWorkflowAvailable && _currentWorkflowStateVisualizer != null ? _currentWorkflowStateVisualizer.StateText : String.Empty;

    /// <summary>
    ///   Starts the current workflow.
    /// </summary>
    public void StartWorkflow()
    {
      // Must be called on the GUI thread.
      _guiWorker.EnsureAccess();
      // Throws InvalidOperationException when no workflow is current.
      EnsureWorkflowIsAvailable();

      // Checked before taking the lock. A refused start only writes a debug log and gives the
      // caller no other signal.
      if (_commandExecutionStrategy.IsProceedItemWorkflowAllowed == false)
      {
        Logger.DebugFormat("StartWorkflow not executed because proceeding the workflow is not allowed (_commandExecutionStrategy: {0})",
            _commandExecutionStrategy.IsProceedItemWorkflowAllowed);
        return;
      }

      using (new LockScope(ServiceLock.Instance))
      {
        // The callback receives validation errors. The two actions passed to the visualizer set
        // and clear the status bar flag, which in turn gates starting.
        CurrentWeighingItemWorkflow.StartAsync((object validationErrors) =>
        {
          _currentWorkflowStateVisualizer.ValidationFailed(validationErrors,
              () =>
              {
                IsStatusBarVisible = true;
              },
              () =>
              {
                IsStatusBarVisible = false;
              });
        });
      }
    }

    /// <summary>
    ///   Proceeds to the next state of the current workflow.
    /// </summary>
    public void GoToNextWorkflowState()
    {
      _guiWorker.EnsureAccess();
      EnsureWorkflowIsAvailable();

      if (_commandExecutionStrategy.IsProceedItemWorkflowAllowed == false)
      {
        Logger.DebugFormat("GoToNextWorkflowState not executed because proceeding the workflow is not allowed (_commandExecutionStrategy: {0})",
            _commandExecutionStrategy.IsProceedItemWorkflowAllowed);
        return;
      }

      using (new LockScope(ServiceLock.Instance))
      {
        // Same validation handling as StartWorkflow, so a failed advance also blocks starting
        // while its status bar is shown.
        CurrentWeighingItemWorkflow.GoToNextStateAsync((object validationErrors) =>
        {
          _currentWorkflowStateVisualizer.ValidationFailed(validationErrors,
              () =>
              {
                IsStatusBarVisible = true;
              },
              () =>
              {
                IsStatusBarVisible = false;
              });
        });
      }
    }

    /// <summary>
    ///   Cancels the current workflow.
    /// </summary>
    public void CancelWorkflow()
    {
      _guiWorker.EnsureAccess();
      EnsureWorkflowIsAvailable();

      _currentWorkflowStateVisualizer.ConfirmCancelWorkflow((Workaction workaction) =>
      {
        // Only Yes and DestructiveYes cancel. Any other answer leaves the workflow running.
        if (workaction == Workaction.DestructiveYes || workaction == Workaction.Yes)
        {
          using (new LockScope(ServiceLock.Instance))
          {
            // Reads the field when the user answers, so it acts on whatever workflow is current at
            // that moment.
            _currentItemWorkflow.CancelAsync();
          }
        }
      });
    }

    /// <summary>
    ///   Retries to run the current workflow.
    /// </summary>
    public void Retry()
    {
      _guiWorker.EnsureAccess();
      EnsureWorkflowIsAvailable();

      // Unlike start and advance, retry is not gated by the command execution strategy.
      using (new LockScope(ServiceLock.Instance))
      {
        CurrentWeighingItemWorkflow.RetryAsync();
      }
    }

    /// <summary>
    ///   Shows the antistatic options to the user.
    /// </summary>
    public void ShowAntistaticActionsPopup()
    {
      _guiWorker.EnsureAccess();

      bool isDetectWorkactionAvailable = false;
      bool isDischargeWorkactionAvailable = false;
      bool isStopDischargeWorkactionAvailable = false;
      var antistaticConfiguration = GetAntistaticConfiguration();

      if (antistaticConfiguration != null)
      {
        isDetectWorkactionAvailable = antistaticConfiguration.StaticDetectMode == StaticDetectMode.UseDischargerResistivePattern;

        if (antistaticConfiguration.IsIonizerEnabled)
        {
          var state = _staticChargeAvoidanceGuiService.StaticChargeEnvironmentState;
          // Discharge is offered unless removal is running on both or on one ionizer. Stop is
          // offered exactly in those three states. Without an enabled ionizer neither is offered.
          isDischargeWorkactionAvailable = state != StaticChargeEnvironmentState.Removing
                                           && state != StaticChargeEnvironmentState.RemovingOnlyExternal
                                           && state != StaticChargeEnvironmentState.RemovingOnlyInternal;
          isStopDischargeWorkactionAvailable = !isDischargeWorkactionAvailable;
        }
      }

      // Entries are added in the order discharge, stop, detect. The list is empty when the method
      // has no antistatic configuration.
      var workactions = new List<Workaction>();
      var discharge = new Workaction("{TaskWorkScreenWorkActionStartDischarge}", "esd_discharge_workaction_re");
      var stopDischarge = new Workaction("{TaskWorkScreenWorkActionStopDischarge}", "esd_discharge_stop_workaction_re");
      var detect = new Workaction("{TaskWorkScreenWorkActionStartDetectStaticCharge}", "esd_detect_workaction_re");

      if (isDischargeWorkactionAvailable)
      {
        workactions.Add(discharge);
      }

      if (isStopDischargeWorkactionAvailable)
      {
        workactions.Add(stopDischarge);
      }

      if (isDetectWorkactionAvailable)
      {
        workactions.Add(detect);
      }

      var workaction = new Action<Workaction>((Workaction selectedWorkaction) =>
      {
        // The selection is matched against the three instances built above, so the chosen entry
        // must be one of those objects.
        if (selectedWorkaction == discharge)
        {
          _staticChargeAvoidanceGuiService.StartRemoval();
          return;
        }

        if (selectedWorkaction == stopDischarge)
        {
          _staticChargeAvoidanceGuiService.StopRemoval();
          return;
        }

        if (selectedWorkaction == detect)
        {
          _staticChargeAvoidanceGuiService.StartDetection();
        }
      });

      _messageBoxGuiService.ShowMoreWorkactionMessageBox(workactions, workaction);
    }

    /// <summary>
    ///   Updates the semi-automatic flag for processing all workflow states.
    /// </summary>
    /// <param name="value">Enables or disables automatic state processing.</param>
    public void UpdateAutomaticProceedAllowed(bool value)
    {
      _guiWorker.EnsureAccess();

      // Stored even when no workflow is available, so that OnCurrentItemWorkflowChanged can hand
      // the flag to the next workflow.
      _automaticProceedAllowed = value;

      if (IsWorkflowAvailable)
      {
        using (new LockScope(ServiceLock.Instance))
        {
          CurrentWeighingItemWorkflow.UpdateAutomaticProceedAllowed(_automaticProceedAllowed);
        }
      }
    }

    /// <summary>
    ///   Checks whether a workflow is available and throws an exception if not.
    /// </summary>
    /// <exception cref="InvalidOperationException">No current item workflow available.</exception>
    private void EnsureWorkflowIsAvailable()
    {
      if (!IsWorkflowAvailable)
      {
        throw new InvalidOperationException("There is no current item workflow!");
      }
    }

    /// <summary>
    ///   Called when the current weighing item workflow changes.
    /// </summary>
    /// <param name="sender">Origin of the change.</param>
    /// <param name="e">Event arguments.</param>
    private void OnCurrentItemWorkflowChanged(object sender, EventArgs e)
    {
      // Notifications can still arrive after disposal, for example calls queued through DoTask
      // earlier. They are ignored.
      if (_disposed)
      {
        return;
      }

      if (!_guiWorker.CheckAccess())
      {
        // Re-enters on the GUI thread. The disposed check runs again there.
        _guiWorker.DoTask(() => OnCurrentItemWorkflowChanged(sender, e));
      }
      else
      {
        using (new LockScope(ServiceLock.Instance))
        {
          // The setter runs under the service lock, so WorkflowChanged and WorkflowStateChanged
          // handlers are invoked while it is held.
          CurrentWeighingItemWorkflow = _taskApplicationFacade.CurrentItemWorkflow;
          if (CurrentWeighingItemWorkflow != null)
          {
            // A newly assigned workflow inherits the automatic-proceed flag last set through
            // UpdateAutomaticProceedAllowed.
            CurrentWeighingItemWorkflow.UpdateAutomaticProceedAllowed(_automaticProceedAllowed);
          }
        }
      }
    }

    /// <summary>
    ///   Called when the current weighing item workflow state changes.
    /// </summary>
    /// <param name="sender">Origin of the change.</param>
    /// <param name="e">Event arguments.</param>
    private void OnWeighingItemWorkflowStateChanged(object sender, EventArgs e)
    {
      if (_disposed)
      {
        return;
      }

      if (!_guiWorker.CheckAccess())
      {
        _guiWorker.DoTask(() => OnWeighingItemWorkflowStateChanged(sender, e));
      }
      else
      {
        UpdateAll();
      }
    }

    /// <summary>
    ///   Called when the workflow state visualizer detected the need of a refresh.
    /// </summary>
    /// <param name="sender">Origin of the change.</param>
    /// <param name="e">Event arguments.</param>
    private void OnWorkflowStateVisualizerRefreshRequired(object sender, EventArgs e)
    {
      if (_disposed)
      {
        return;
      }

      if (!_guiWorker.CheckAccess())
      {
        _guiWorker.DoTask(() => OnWorkflowStateVisualizerRefreshRequired(sender, e));
      }
      else
      {
        UpdateAll();
      }
    }

    /// <summary>
    ///   Updates all GUI components.
    /// </summary>
    private void UpdateAll()
    {
      if (_disposed)
      {
        return;
      }

      FireWorkflowStateChanged();

      StartAutomaticGoToNextStateTimerIfRequired();
    }

    /// <summary>
    ///   Starts the automatic state handling timer if required for the current workflow state.
    /// </summary>
    /// <remarks>
    ///   As the timer should work in a one-shot mode and the state might not change, we won't
    ///   stop the timer in all cases (fire and forget). Instead the timer will stay in the rare
    ///   case where the weighing item workflow takes more than 2 seconds to check the environment.
    /// </remarks>
    private void StartAutomaticGoToNextStateTimerIfRequired()
    {
      // A non-null timer means a one-shot advance is still pending. Creating a second one would
      // advance twice for the same state.
      if (_automaticGoToNextStateTimer != null)
      {
        // already started and still active
        return;
      }

      using (new LockScope(ServiceLock.Instance))
      {
        // The timer is only needed when the workflow expects the user interface to trigger the
        // next state itself.
        if ((CurrentWeighingItemWorkflow == null) || CurrentWeighingItemWorkflow.IsAutomaticGoToNextStateByUserInterfaceExpected == false)
        {
          return;
        }
      }

      // Due time 2000 ms with period Infinite makes the timer fire once.
      _automaticGoToNextStateTimer = _timerFactory.CreateTimer(OnAutomaticGoToNextStateTimerTimeout, null, 2000, System.Threading.Timeout.Infinite);
    }

    /// <summary>
    ///   Called when the automatic go to next state timer callback is called.
    /// </summary>
    /// <param name="state">Ignored state object.</param>
    private void OnAutomaticGoToNextStateTimerTimeout(object state)
    {
      // Stops and releases the one-shot timer before advancing. The state change that follows
      // calls UpdateAll, which can then create a fresh timer because the field is null again. This
      // callback comes from the timer, not through the GUI worker.
      _automaticGoToNextStateTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);

      ReleaseAutomaticGoToNextStateTimer();

      using (new LockScope(ServiceLock.Instance))
      {
        // Checked again under the lock because the workflow or its state may have changed during
        // the 2 second delay. The command execution strategy is not consulted on this path.
        if ((CurrentWeighingItemWorkflow != null) && CurrentWeighingItemWorkflow.IsAutomaticGoToNextStateByUserInterfaceExpected)
        {
          CurrentWeighingItemWorkflow.GoToNextStateAsync((validationErrors) =>
          {
            // Writes the backing field directly, so unlike the IsStatusBarVisible setter no
            // WorkflowStateChanged is raised from here.
            _currentWorkflowStateVisualizer.ValidationFailed(validationErrors, () => { _isStatusBarVisible = true; }, () => { _isStatusBarVisible = false; });
          });
        }
      }
    }

    /// <summary>
    ///   Raises the WorkflowChanged event.
    /// </summary>
    private void FireWorkflowChanged()
    {
      // Copied to a local so an unsubscription between the null check and the call cannot leave a
      // null delegate.
      EventHandler handler = WorkflowChanged;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }

    /// <summary>
    ///   Raises the WorkflowStateChanged event.
    /// </summary>
    private void FireWorkflowStateChanged()
    {
      EventHandler handler = WorkflowStateChanged;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }

    #region Dispose

    /// <summary>
    ///   Disposes the managed resources.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    ///   Disposes the managed resources.
    /// </summary>
    /// <param name="disposing">Dispose pattern parameter.</param>
    protected virtual void Dispose(bool disposing)
    {
      // Only an explicit Dispose does any work, and a second call is a no-op.
      if (!disposing || _disposed)
      {
        return;
      }

      // Set before releasing, so handlers that fire during teardown return early.
      _disposed = true;
      ReleaseResources();
    }

    /// <summary>
    ///   Releases all managed resources.
    /// </summary>
    /// <remarks>Member variables should be disposed in the same order as they have been created (or higher level components first).</remarks>
    private void ReleaseResources()
    {
      if (_processStateVisualizer != null)
      {
        _processStateVisualizer.Dispose();
      }

      ReleaseVisualizers();
      ReleaseAutomaticGoToNextStateTimer();

      // After this the facade no longer delivers workflow changes to this instance.
      _taskApplicationFacade.CurrentItemWorkflowChanged -= OnCurrentItemWorkflowChanged;

      if (_currentItemWorkflow != null)
      {
        _currentItemWorkflow.StateChanged -= OnWeighingItemWorkflowStateChanged;
        _currentItemWorkflow = null;
      }
    }

    /// <summary>
    ///   Releases the visualizers.
    /// </summary>
    private void ReleaseVisualizers()
    {
      if (_currentWorkflowStateVisualizer != null)
      {
        // Detached before disposal so the disposing visualizer cannot trigger UpdateAll on this
        // service.
        _currentWorkflowStateVisualizer.RefreshRequired -= OnWorkflowStateVisualizerRefreshRequired;

        var disposableVisualizer = _currentWorkflowStateVisualizer as IDisposable;
        // The field is cleared before Dispose runs, so code reached during that disposal no longer
        // finds the visualizer.
        _currentWorkflowStateVisualizer = null;
        if (disposableVisualizer != null)
        {
          disposableVisualizer.Dispose();
        }
      }

      if (_weighingItemWorkflowVisualizer != null)
      {
        _weighingItemWorkflowVisualizer.Dispose();
      }

      _weighingItemWorkflowVisualizer = null;

      if (_processStateVisualizer != null)
      {
        _processStateVisualizer.Dispose();
      }

      _processStateVisualizer = null;
    }

    /// <summary>
    ///   Releases the automatic go to next state timer.
    /// </summary>
    private void ReleaseAutomaticGoToNextStateTimer()
    {
      if (_automaticGoToNextStateTimer != null)
      {
        // Nulled so a later StartAutomaticGoToNextStateTimerIfRequired does not treat a disposed
        // timer as pending.
        _automaticGoToNextStateTimer.Dispose();
        _automaticGoToNextStateTimer = null;
      }
    }

    #endregion Dispose
  }
}
