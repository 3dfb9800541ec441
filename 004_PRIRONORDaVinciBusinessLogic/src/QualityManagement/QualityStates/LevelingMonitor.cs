/*
 * Turns the inclinometer's level status and the balance leveling-warning setting into four
 * observable flags: balance in level, leveling available, result creation allowed and method or
 * test execution allowed. Inclinometer, application-state and settings events post Update to the
 * business worker, and Update recomputes every flag and adds or removes the out-of-level and
 * sensor-error system messages. A one-shot timer is armed while the status is Unknown; if it fires
 * before a known status arrives, execution is blocked. Activate must run before events are
 * handled, Deactivate undoes it, and Dispose also releases the timer and references.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base.Log;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.Devices.Inclinometer;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;


namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
  public class LevelingMonitor : ILevelingMonitor
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(LevelingMonitor));

    private bool _disposed;
    private bool _attached;

    /// <summary>
    /// Tracks whether the one-shot timer is armed; _timeoutReached is set only from the timer
    /// callback and cleared when a known level status arrives or the timer is re-armed.
    /// </summary>
    private bool _timeoutTimerStarted;
    private bool _timeoutReached;

    private bool _balanceInLevel;
    private bool _levelingAvailable;
    private bool _resultCreationAllowed;
    private bool _methodOrTestExecutionAllowed;

    /// <summary>
    /// Each flag records that this instance added the matching message; the Remove methods act only
    /// while their flag is set, so repeated Updates add each message once.
    /// </summary>
    private bool _levelingErrorSystemMessageShown;
    private bool _levelingSensorErrorSystemMessageShown;

    private LevelingWarningMode _warningMode;
    private LevelStatus _lastLevelStatus;
    private readonly int _inclinometerTimeout;

    private readonly ITimerFactory _timerFactory;

    private IInclinometer _inclinometer;
    private readonly IWorker _businessWorker;
    private readonly System.Threading.Timer _timeoutTimer;
    private ISystemMessageService _systemMessageService;
    private IDaVinciApplication _daVinciApplication;
    private ValueChangeLogger<InclinometerStatus, float> _inclinometerStatusChangeLogger;

    /// <summary>
    /// Uses a 60000 ms timeout before a missing level status counts as a sensor error.
    /// </summary>
    public LevelingMonitor(ITimerFactory timerFactory) : this(60000, timerFactory)
    {
    }

    /// <summary>
    /// The last status starts as Unknown, so the first Update always writes a log entry unless the
    /// sensor already reports Unknown.
    /// </summary>
    public LevelingMonitor(int inclinometerTimeout, ITimerFactory timerFactory)
    {
      _inclinometerTimeout = inclinometerTimeout;
      _timerFactory = ParameterHelper.ThrowIfNull(timerFactory, nameof(timerFactory));
      _inclinometer = ServiceLocator.Default.GetInstance<IInclinometer>();
      // Due time Infinite creates the timer disarmed; it only fires after StartTimeoutTimer calls
      // Change.
      _timeoutTimer = new System.Threading.Timer(OnTimeoutTimer, null, Timeout.Infinite, Timeout.Infinite);
      _businessWorker = ServiceLocator.Default.GetInstance<IWorker>("BusinessWorker");
      _systemMessageService = ServiceLocator.Default.GetInstance<ISystemMessageService>();
      _daVinciApplication = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
      _lastLevelStatus = LevelStatus.Unknown;
      _warningMode = LevelingWarningMode.Off;
      _levelingAvailable = true;
    }

    public bool BalanceInLevel
    {
      get
      {
        return _balanceInLevel;
      }
      private set
      {
        if (_balanceInLevel == value)
        {
          return;
        }

        _balanceInLevel = value;
        OnPropertyChanged(nameof(BalanceInLevel));
      }
    }

    public bool IsLevelingAvailable
    {
      get
      {
        return _levelingAvailable;
      }
      private set
      {
        if (_levelingAvailable == value)
        {
          return;
        }

        _levelingAvailable = value;
        OnPropertyChanged(nameof(IsLevelingAvailable));
      }
    }

    public LevelingWarningMode WarningMode
    {
      get
      {
        return _warningMode;
      }
      // Setting the current value returns early without running Update, which is why Activate and
      // Deactivate call Update themselves.
      set
      {
        if (_warningMode == value)
        {
          return;
        }

        _warningMode = value;

        OnPropertyChanged(nameof(WarningMode));

        switch (_warningMode)
        {
          case LevelingWarningMode.Off:
            StopTimeoutTimer();
            break;

          case LevelingWarningMode.OptionalLeveling:
          case LevelingWarningMode.ForcedLeveling:
            // StartTimeoutTimer does nothing if the timer is already armed, so switching between
            // the two leveling modes keeps the running deadline.
            StartTimeoutTimer();
            break;

          default:
            throw new InvalidOperationException($"Unexpected leveling warning mode: {_warningMode}");
        }

        Update();
      }
    }

    public bool ResultCreationAllowed
    {
      get
      {
        return _resultCreationAllowed;
      }
      private set
      {
        if (_resultCreationAllowed == value)
        {
          return;
        }

        _resultCreationAllowed = value;
        OnPropertyChanged(nameof(ResultCreationAllowed));
      }
    }

    public bool MethodOrTestExecutionAllowed
    {
      get
      {
        return _methodOrTestExecutionAllowed;
      }
      private set
      {
        if (_methodOrTestExecutionAllowed == value)
        {
          return;
        }

        _methodOrTestExecutionAllowed = value;
        OnPropertyChanged(nameof(MethodOrTestExecutionAllowed));
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// The change logger is created before attaching because the StatusChanged handler writes into
    /// it. Passing null settings args counts as "all properties changed", so the warning mode is
    /// read from settings.
    /// </summary>
    public void Activate()
    {
      CreateInclinometerStatusChangeLogger();
      AttachToEvents();
      OnSettingsChanged(null, null);
      Update();
    }

    /// <summary>
    /// Detaching first stops new Updates from being queued. Forcing mode Off stops the timer, and
    /// the final Update then clears both system messages and allows results and execution.
    /// </summary>
    public void Deactivate()
    {
      DetachFromEvents();
      DisposeInclinometerStatusChangeLogger();
      WarningMode = LevelingWarningMode.Off;
      Update();
    }

    protected void OnPropertyChanged(string propertyName)
    {
      // Copying the delegate to a local keeps the null check and the call on the same delegate
      // even if a subscriber detaches in between.
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    private void AttachToEvents()
    {
      // Guarded by _attached so repeated Activate calls never subscribe twice and Detach is a
      // no-op when not attached.
      if (_attached)
      {
        return;
      }

      _inclinometer.PropertyChanged += OnInclinometerPropertyChanged;
      _inclinometer.StatusChanged += Inclinometer_StatusChanged;
      _daVinciApplication.OperationStateChanged += OnDaVinciApplicationOperationStateChanged;
      SystemSettings.Balance.PropertyChanged += OnSettingsChanged;
      _attached = true;
    }

    private void DetachFromEvents()
    {
      if (!_attached)
      {
        return;
      }

      _inclinometer.PropertyChanged -= OnInclinometerPropertyChanged;
      _inclinometer.StatusChanged -= Inclinometer_StatusChanged;
      _daVinciApplication.OperationStateChanged -= OnDaVinciApplicationOperationStateChanged;
      SystemSettings.Balance.PropertyChanged -= OnSettingsChanged;
      _attached = false;
    }

    private void CreateInclinometerStatusChangeLogger()
    {
      // Builds a logger over a four-hour span with a constant threshold, a difference function
      // that returns the absolute Tilt difference of two statuses, and the shared log-entry
      // formatter as the write callback.
      _inclinometerStatusChangeLogger = new ValueChangeLogger<InclinometerStatus, float>(
        _timerFactory, TimeSpan.FromHours(4),
        0.53333336f, (lastLogValue, currentValue) => (float)Math.Abs(lastLogValue.Tilt - currentValue.Tilt),
        CreateInclinometerStatusLogEntry);
    }

    private void OnInclinometerPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!_attached)
      {
        return;
      }

      // A null or empty property name is treated as "all properties changed"; the recalculation is
      // posted to the business worker instead of running on the sensor's thread.
      if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == "LevelStatus")
      {
        _businessWorker.DoTask(Update);
      }
    }

    private void Inclinometer_StatusChanged(object sender, PRIRONOR.DaVinci.Base.Events.DataEventArgs<PRIRONOR.DaVinci.Devices.Inclinometer.InclinometerStatus> e)
    {
      // Every status sample is forwarded to the change logger, which is only non-null between
      // Activate and Deactivate.
      _inclinometerStatusChangeLogger.UpdateCurrentValue(e.Data);
    }

    private void OnDaVinciApplicationOperationStateChanged(object sender, OperationStateChangedEventArgs e)
    {
      // A change into BridgeError queues no Update; Update itself clears the messages whenever it
      // runs during BridgeError.
      if (!_attached || e.CurrentState == OperationState.BridgeError)
      {
        return;
      }

      _businessWorker.DoTask(Update);
    }

    private void OnSettingsChanged(object sender, PropertyChangedEventArgs e)
    {
      // e is null when called from Activate.
      var isAllPropertiesChanged = e == null || string.IsNullOrEmpty(e.PropertyName);
      if (isAllPropertiesChanged || e.PropertyName == "LevelingWarning")
      {
        WarningMode = SystemSettings.Balance.GetLevelingWarningMode();
      }
    }

    /// <summary>
    /// Example: ForcedLeveling with OutOfLevel gives BalanceInLevel false and ResultCreationAllowed
    /// false and shows the out-of-level message, while execution stays allowed. With Unknown the
    /// timer is armed. When it fires 60 s later, _timeoutReached makes the next Update block
    /// execution and show the sensor error instead.
    /// </summary>
    private void Update()
    {
      var inclinometerStatus = _inclinometer.Status;
      var currentLevelStatus = inclinometerStatus.LevelStatus;

      // Logs on each level-status transition, separately from the tilt-based change logger.
      if (currentLevelStatus != _lastLevelStatus)
      {
        CreateInclinometerStatusLogEntry(inclinometerStatus);
        _lastLevelStatus = currentLevelStatus;
      }

      switch (currentLevelStatus)
      {
        case LevelStatus.Unknown:
          BalanceInLevel = false;
          IsLevelingAvailable = false;
          // Repeated Unknown updates do not push the deadline back because an armed timer is left
          // running.
          StartTimeoutTimer();
          break;

        case LevelStatus.PerfectlyInLevel:
        case LevelStatus.InLevel:
        case LevelStatus.InLegalLimits:
          BalanceInLevel = true;
          IsLevelingAvailable = true;
          StopTimeoutTimer();
          // A known status clears an earlier timeout, so execution is allowed again in the same
          // Update.
          _timeoutReached = false;
          break;

        case LevelStatus.OutOfLevel:
          BalanceInLevel = false;
          IsLevelingAvailable = true;
          StopTimeoutTimer();
          _timeoutReached = false;
          break;

        default:
          throw new InvalidOperationException($"Unexpected level status: {currentLevelStatus}");
      }

      if (!BalanceInLevel)
      {
        switch (_warningMode)
        {
          case LevelingWarningMode.Off:
            ResultCreationAllowed = true;
            RemoveLevelingErrorSystemMessage();
            break;

          case LevelingWarningMode.OptionalLeveling:
            ResultCreationAllowed = true;
            CreateLevelingErrorSystemMessage();
            break;

          case LevelingWarningMode.ForcedLeveling:
            ResultCreationAllowed = false;
            CreateLevelingErrorSystemMessage();
            break;

          default:
            throw new InvalidOperationException($"Unexpected leveling warning mode: {_warningMode}");
        }
      }
      else
      {
        ResultCreationAllowed = true;
        RemoveLevelingErrorSystemMessage();
      }

      if (_timeoutReached)
      {
        switch (_warningMode)
        {
          case LevelingWarningMode.Off:
            MethodOrTestExecutionAllowed = true;
            RemoveLevelingSensorErrorSystemMessage();
            break;

          case LevelingWarningMode.OptionalLeveling:
          case LevelingWarningMode.ForcedLeveling:
            MethodOrTestExecutionAllowed = false;
            CreateLevelingSensorErrorSystemMessage();
            break;

          default:
            throw new InvalidOperationException($"Unexpected leveling warning mode: {_warningMode}");
        }
      }
      else
      {
        MethodOrTestExecutionAllowed = true;
        RemoveLevelingSensorErrorSystemMessage();
      }

      // The Create methods already skip during BridgeError; this removes messages that were shown
      // before the bridge error began.
      if (_daVinciApplication.OperationState == OperationState.BridgeError)
      {
        RemoveLevelingErrorSystemMessage();
        RemoveLevelingSensorErrorSystemMessage();
      }
    }

    private void CreateLevelingErrorSystemMessage()
    {
      // While the sensor error is shown, the out-of-level message is suppressed so only one
      // leveling message is visible.
      if (_levelingErrorSystemMessageShown || _levelingSensorErrorSystemMessageShown || _daVinciApplication.OperationState == OperationState.BridgeError)
      {
        return;
      }

      _systemMessageService.Add(new InfoSystemMessage(InfoSystemMessageType.OutOfLevel));
      _levelingErrorSystemMessageShown = true;
    }

    private void CreateLevelingSensorErrorSystemMessage()
    {
      if (_levelingSensorErrorSystemMessageShown || _daVinciApplication.OperationState == OperationState.BridgeError)
      {
        return;
      }

      // The sensor error replaces any out-of-level message rather than appearing next to it.
      RemoveLevelingErrorSystemMessage();
      _systemMessageService.Add(new InfoSystemMessage(InfoSystemMessageType.LevelingSensorError));
      Log.Error("Leveling sensor error detected and displayed as system message.");
      _levelingSensorErrorSystemMessageShown = true;
    }

    private void RemoveLevelingErrorSystemMessage()
    {
      if (!_levelingErrorSystemMessageShown)
      {
        return;
      }

      // Removes every OutOfLevel info message in the service, not just one instance. ToList takes
      // a snapshot so Remove does not change the sequence being enumerated.
      var notAcknowledgedMessages = _systemMessageService.SystemMessages.OfType<InfoSystemMessage>().Where(m => m.InfoSystemMessageType == InfoSystemMessageType.OutOfLevel).ToList();
      foreach (var message in notAcknowledgedMessages)
      {
        _systemMessageService.Remove(message);
      }

      _levelingErrorSystemMessageShown = false;
    }

    private void RemoveLevelingSensorErrorSystemMessage()
    {
      if (!_levelingSensorErrorSystemMessageShown)
      {
        return;
      }

      var notAcknowledgedMessages = _systemMessageService.SystemMessages.OfType<InfoSystemMessage>().Where(m => m.InfoSystemMessageType == InfoSystemMessageType.LevelingSensorError).ToList();
      foreach (var message in notAcknowledgedMessages)
      {
        _systemMessageService.Remove(message);
      }

      _levelingSensorErrorSystemMessageShown = false;
    }

    private void StartTimeoutTimer()
    {
      if (_timeoutTimerStarted)
      {
        return;
      }

      // One-shot: the period Infinite means the callback fires at most once per arming.
      _timeoutTimer.Change(_inclinometerTimeout, Timeout.Infinite);
      _timeoutTimerStarted = true;
      // Re-arming clears an earlier timeout so blocking needs a fresh full interval.
      _timeoutReached = false;
    }

    private void StopTimeoutTimer()
    {
      if (!_timeoutTimerStarted)
      {
        return;
      }

      _timeoutTimer.Change(Timeout.Infinite, Timeout.Infinite);
      _timeoutTimerStarted = false;
    }

    /// <summary>
    /// Runs on a timer thread and posts to the business worker. The task rechecks
    /// _timeoutTimerStarted because a Stop may run after the timer fired but before the task
    /// executes, and then the timeout must not apply.
    /// </summary>
    private void OnTimeoutTimer(object state)
    {
      _businessWorker.DoTask(() =>
      {
        if (!_timeoutTimerStarted)
        {
          return;
        }

        _timeoutReached = true;
        Update();
      });
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases resources only on the first call with disposing true; later calls just keep
    /// _disposed set.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        if (disposing)
        {
          ReleaseResources();
        }
      }

      _disposed = true;
    }

    private void DisposeInclinometerStatusChangeLogger()
    {
      if (_inclinometerStatusChangeLogger != null)
      {
        _inclinometerStatusChangeLogger.Dispose();
        _inclinometerStatusChangeLogger = null;
      }
    }

    /// <summary>
    /// Detaches events and disposes the logger and timer, then drops the service references.
    /// </summary>
    private void ReleaseResources()
    {
      DetachFromEvents();
      DisposeInclinometerStatusChangeLogger();
      _timeoutTimer.Dispose();
      _inclinometer = null;
      _systemMessageService = null;
      _daVinciApplication = null;
    }

    /// <summary>
    /// Static so the change logger can use it as its write callback; tilt values are logged in per
    /// mil as the message text states.
    /// </summary>
    private static void CreateInclinometerStatusLogEntry(InclinometerStatus status)
    {
      Log.Info("Inclinometer status: {0} (X={1}, Y={2}, Tilt={3} [per mil])".FormatInvariant(status.LevelStatus, status.TiltX, status.TiltY, status.Tilt));
    }
  }
}
