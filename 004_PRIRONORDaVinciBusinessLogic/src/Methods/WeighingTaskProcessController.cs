using System;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  /// <summary>
  /// Class to handle everything regarding the weighing task processing.
  /// </summary>
  internal class WeighingTaskProcessController : IWeighingTaskProcessController, IDisposable, IActivatableService
  {
    #region private fields

    private static readonly ILog Logger = LogManager.GetLogger(typeof(WeighingTaskProcessController));

    private readonly IWeighingTaskService _weighingTaskService;
    private readonly IWorker _worker;
    private readonly WorkerDispatcher _dispatcher;
    private readonly IOperationController _operationController;
    private readonly IWeighingTaskProcessFactory _weighingTaskProcessFactory;
    private readonly WeighingTaskOperation _weighingTaskOperation;
    /// <summary>
    /// Volatile because it is read from worker tasks and the dispatcher delegate on other threads.
    /// </summary>
    private volatile bool _disposed;
    private bool _isActivated;

    private IWeighingTaskProcess _weighingTaskProcess;

    private StartProcessCallback _startProcessCallback;
    private CancelWeighingTaskOperationCallback _cancelWeighingTaskOperationCallback;

    #endregion

    #region ctor

    public WeighingTaskProcessController(IWeighingTaskService weighingTaskService, IWorker worker,
                                         IOperationController operationController,
                                         IWeighingTaskProcessFactory weighingTaskProcessFactory)
    {
      _weighingTaskService = ParameterHelper.ThrowIfNull(weighingTaskService, "weighingTaskService");
      _worker = ParameterHelper.ThrowIfNull(worker, "worker");
      // The dispatcher gets a delegate that reads _disposed at call time, so it sees disposal that
      // happens after construction.
      _dispatcher = new WorkerDispatcher(worker, () => _disposed);
      _operationController = ParameterHelper.ThrowIfNull(operationController, "operationController");
      _weighingTaskProcessFactory = ParameterHelper.ThrowIfNull(weighingTaskProcessFactory, "WeighingTaskProcessFactory");
      // The operation calls OnCancelWeighingTaskOperation whenever it is asked to cancel, with or
      // without force.
      _weighingTaskOperation = new WeighingTaskOperation(OnCancelWeighingTaskOperation);
    }

    #endregion

    #region public events

    /// <summary>
    /// Event which fires as soon as the progress of the weighing task process has changed.
    /// </summary>
    public event EventHandler<ProgressEventArgs> ProcessProgressChanged;

    /// <summary>
    /// Event which fires as soon as the weighing task process has changed its state.
    /// </summary>
    public event EventHandler<WeighingTaskProcessStateChangedEventArgs> ProcessStateChanged;

    /// <summary>
    /// Event which fires as soon as the weighing task process wants to cancel the current task (depends on the sqc control configuration).
    /// </summary>
    public event EventHandler<EventArgs> WeighingTaskProcessCancelRequested;

    #endregion

    #region private properties

    private IWeighingTaskProcess WeighingTaskProcess
    {
      get { return _weighingTaskProcess; }
      set
      {
        // Assigning the same instance is a no-op, so it is never disposed or subscribed twice.
        if (_weighingTaskProcess == value)
        {
          return;
        }
        if (_weighingTaskProcess != null)
        {
          // Handlers are removed before Dispose so a process being torn down can no longer raise
          // events into this controller; the controller owns and disposes every process it
          // replaces.
          _weighingTaskProcess.ProgressChanged -= OnWeighingTaskProcessProgressChanged;
          _weighingTaskProcess.StateChanged -= OnWeighingTaskProcessStateChanged;
          _weighingTaskProcess.Dispose();
        }
        _weighingTaskProcess = value;
        if (_weighingTaskProcess != null)
        {
          _weighingTaskProcess.ProgressChanged += OnWeighingTaskProcessProgressChanged;
          _weighingTaskProcess.StateChanged += OnWeighingTaskProcessStateChanged;
        }
      }
    }

    #endregion

    #region public properties

    /// <summary>
    /// The process type to get the states of.
    /// </summary>
    public WeighingTaskProcessType ProcessType { get; private set; }

    /// <summary>
    /// Gets the process state which is the last state the process was in. If no process exists then it returns VALUE_NOT_AVAILABLE.
    /// </summary>
    public WeighingTaskProcessState ProcessState
    {
      get { return _weighingTaskProcess != null ? _weighingTaskProcess.State : WeighingTaskProcessState.NotAvailable; }
    }

    /// <summary>
    /// Gets the process' error state.
    /// </summary>
    public WeighingTaskProcessErrorState ProcessErrorState
    {
      get { return _weighingTaskProcess != null ? _weighingTaskProcess.ErrorState : WeighingTaskProcessErrorState.NotAvailable; }
    }

    /// <summary>
    /// Gets the specific tare error.
    /// </summary>
    public WeighingTaskProcessTareError? ProcessTareError
    {
      get { return _weighingTaskProcess != null ? _weighingTaskProcess.TareError : default(WeighingTaskProcessTareError?); }
    }

    /// <summary>
    /// Gets the total weighing task process steps for the process type to get the state of.
    /// If no process is present it returns null.
    /// </summary>
    public int? TotalWeighingTaskProcessSteps { get; private set; }

    #endregion

    #region public methods

    /// <summary>
    /// Activates the weighing task process controller.
    /// </summary>
    public void Activate()
    {
      // Activation is idempotent and has no effect after disposal.
      if (_disposed || _isActivated)
      {
        return;
      }
      Logger.Debug("Activating weighing task process controller...");

      // Handlers are attached before the initial update, so a task change in between is still
      // handled afterwards.
      _weighingTaskService.CurrentTaskChanged += OnWeighingTaskServiceCurrentTaskChanged;
      _weighingTaskService.CurrentTasksPropertyChanged += OnWeighingTaskServiceCurrentTaskPropertyChanged;
      UpdateCurrentTask();

      _isActivated = true;
    }

    /// <summary>
    /// Deactivates the weighing task process controller.
    /// </summary>
    public void Deactivate()
    {
      if (_disposed || !_isActivated)
      {
        return;
      }
      Logger.Info("Deactivating weighing task process controller...");

      _weighingTaskService.CurrentTaskChanged -= OnWeighingTaskServiceCurrentTaskChanged;
      _weighingTaskService.CurrentTasksPropertyChanged -= OnWeighingTaskServiceCurrentTaskPropertyChanged;

      _isActivated = false;
    }

    /// <summary>
    /// Starts the current process asynchronously.
    /// </summary>
    /// <param name="startProcessCallback">The given start process callback.</param>
    public void StartProcessAsync(StartProcessCallback startProcessCallback)
    {
      _dispatcher.DispatchToWorker(() =>
      {
        using (new LockScope(ServiceLock.Instance))
        {
          // Only one start callback is kept; a later call replaces an earlier one that has not
          // been answered yet.
          _startProcessCallback = startProcessCallback;

          _operationController.Start(() =>
          {
            // only start the weighing task operation if no other weighing task operation is already running
            // AND when the weighing task process is ready to start
            // (NOTE: this precondition should usually always be fulfilled, but it is possible that the asynchronous starting of the process
            //        is canceled before the process can be started or that starting it is deferred (via OperationController) to a later point
            //        because the weighing task operation is still stopping)
            var isWeighingTaskOperationRunning = _operationController.IsOperationRunning<WeighingTaskOperation>();
            // The precondition can be evaluated later than this dispatch, outside the surrounding
            // lock scope, so it takes the service lock on its own.
            var isStartingFulfilled = ServiceLock.Instance.DoSafe(() => _weighingTaskProcess.IsStartingPreconditionFulfilled());
            var isPreconditionFulfilled = !isWeighingTaskOperationRunning && isStartingFulfilled;

            return PreconditionResult.GetResult(isPreconditionFulfilled);
          }, _weighingTaskOperation, true, OnStartWeighingTaskOperationCallback);
        }
      });
    }

    private void OnStartWeighingTaskOperationCallback(RequestState state, PreconditionResult preconditionResult)
    {
      // Nothing is started or reported after disposal or when the precondition did not match.
      if (_disposed || state == RequestState.AbortedPrecondition)
      {
        return;
      }

      _dispatcher.DispatchToWorker(() =>
      {
        // Every request state other than Executed is reported to the caller as not started.
        var isStarted = state == RequestState.Executed;
        if (isStarted)
        {
          ServiceLock.Instance.DoSafe(() => WeighingTaskProcess.Start());
        }
        if (_startProcessCallback != null)
        {
          _startProcessCallback(isStarted);
          _startProcessCallback = null;
        }
      });
    }

    /// <summary>
    /// Pauses the current process asynchronously.
    /// Corresponding to the process type and the current state the process could be in this method could have no effect at all.
    /// </summary>
    public void PauseProcessAsync()
    {
      _dispatcher.DispatchToWorker(() => ServiceLock.Instance.DoSafe(() => WeighingTaskProcess.Pause()));
    }

    /// <summary>
    /// Resumes the current process asynchronously.
    /// Corresponding to the process type and the current state the process could be in this method could have no effect at all.
    /// </summary>
    public void ResumeProcessAsync()
    {
      _dispatcher.DispatchToWorker(() => ServiceLock.Instance.DoSafe(() => WeighingTaskProcess.Resume()));
    }

    /// <summary>
    /// Stops the current process asynchronously.
    /// Corresponding to the process type and the current state the process could be in this method could have no effect at all.
    /// </summary>
    public void StopProcessAsync()
    {
      _dispatcher.DispatchToWorker(() => ServiceLock.Instance.DoSafe(() => WeighingTaskProcess.Stop()));
    }

    #endregion

    #region private methods

    private void FireProcessStateChanged()
    {
      var handler = ProcessStateChanged;
      if (handler != null)
      {
        handler(this, new WeighingTaskProcessStateChangedEventArgs(ProcessType, ProcessState, ProcessErrorState, ProcessTareError));
      }
    }

    private void UpdateCurrentTask()
    {
      // Cancelling first is what lets the state check in UpdateProcessTypeAndProgress replace the
      // process once it reports Canceled; any other state would keep the old one.
      EnsureProcessAndOperationAreTerminated();
      UpdateProcessTypeAndProgress();
    }

    private void EnsureProcessAndOperationAreTerminated()
    {
      if (WeighingTaskProcess != null)
      {
        WeighingTaskProcess.Cancel();
        _weighingTaskOperation.Stop();
      }
    }

    private void UpdateProcessTypeAndProgress()
    {
      var newProcessType = GetProcessTypeFromCurrentMethod();

      // A process that is in any state other than NotAvailable, Canceled or StartPending is kept,
      // and ProcessType stays unchanged even if the method now maps to another type.
      if (WeighingTaskProcess != null &&
          WeighingTaskProcess.State != WeighingTaskProcessState.NotAvailable && // if the process has already started
          WeighingTaskProcess.State != WeighingTaskProcessState.Canceled && // or it was canceled
          WeighingTaskProcess.State != WeighingTaskProcessState.StartPending) // or still is registered for starting
      {
        // do not create a new process ("updating" it), e.g. because the weighing task has suddenly changed maybe because of a cancellation,
        // because we want to keep the current process and stop it "gracefully"
        return;
      }

      ProcessType = newProcessType;
      // The setter disposes the previous process, so the old one must no longer be needed here.
      WeighingTaskProcess = _weighingTaskProcessFactory.CreateWeighingTaskProcess(newProcessType, _weighingTaskService.CurrentTask);
      // Listeners receive the state of the new process before its initial progress.
      FireProcessStateChanged();

      // With no process type, TotalWeighingTaskProcessSteps becomes null and no progress event is
      // raised.
      if (newProcessType == WeighingTaskProcessType.None)
      {
        TotalWeighingTaskProcessSteps = null;
        return;
      }
      // A freshly created process starts its progress report at zero steps.
      UpdateProcessProgress(new ProgressEventArgs(WeighingTaskProcess.TotalSteps, 0));
    }

    private WeighingTaskProcessType GetProcessTypeFromCurrentMethod()
    {
      // Requires a current task with a method; both are dereferenced without a check.
      var currentMethod = _weighingTaskService.CurrentTask.Method;

      switch (currentMethod.MethodType)
      {
        case MethodType.IntervalWeighing:
          return WeighingTaskProcessType.IntervalWeighing;
        case MethodType.GeneralWeighing:
        case MethodType.Sqc:
          // GeneralWeighing and Sqc methods must implement IAutomaticFeederConfigurationProvider,
          // otherwise this cast throws InvalidCastException.
          var automaticFeederConfigurationProvider = (IAutomaticFeederConfigurationProvider) currentMethod;
          var useAutomaticFeeder = false;
          // A missing feeder configuration counts as no automatic feeder.
          if (automaticFeederConfigurationProvider.AutomaticFeederConfiguration != null)
          {
            useAutomaticFeeder = automaticFeederConfigurationProvider.AutomaticFeederConfiguration.AutomaticFeederSupport;
          }
          if (!useAutomaticFeeder)
          {
            return WeighingTaskProcessType.None; // no automatic feeder configured
          }
          return WeighingTaskProcessType.AutomaticFeeder;
      }

      // Every other method type runs without an automated process.
      return WeighingTaskProcessType.None;
    }

    private void OnWeighingTaskServiceCurrentTaskChanged(object sender, EventArgs e)
    {
      // execute this method always asynchronously to make sure that we continue WITHOUT the locking of the outer weighing task service 
      // to prevent deadlocks (e.g. when the updating of the task process causes a process action which itself has to lock the service)
      _worker.DoTask(() =>
      {
        using (new LockScope(ServiceLock.Instance))
        {
          if (_disposed)
          {
            return;
          }
          UpdateCurrentTask();
        }
      });
    }

    private void OnWeighingTaskServiceCurrentTaskPropertyChanged(object sender, EventArgs e)
    {
      // execute this method always asynchronously to make sure that we continue WITHOUT the locking of the outer weighing task service 
      // to prevent deadlocks (e.g. when the updating of the task process causes a process action which itself has to lock the service)
      _worker.DoTask(() =>
      {
        using (new LockScope(ServiceLock.Instance))
        {
          if (_disposed)
          {
            return;
          }
          // Taken before UpdateProcessTypeAndProgress, which may swap the process; the values
          // describe the task that triggered this event.
          var currentTask = _weighingTaskService.CurrentTask;
          var isMeasuringAllowed = currentTask.IsMeasuringAllowed;
          var status = currentTask.Status;

          // Unlike a task change, a property change does not cancel the running process first, so
          // a busy process is kept.
          UpdateProcessTypeAndProgress();
          UpdateIsMeasuringAllowedAndTaskStatus(isMeasuringAllowed, status);
        }
      });
    }

    private void UpdateIsMeasuringAllowedAndTaskStatus(bool isMeasuringAllowed, TaskStatus status)
    {
      if (WeighingTaskProcess == null)
      {
        return;
      }

      // Aborted takes precedence: the process is cancelled even if measuring is still allowed.
      if (status == TaskStatus.Aborted)
      {
        WeighingTaskProcess.Cancel();
      }
      else if (!isMeasuringAllowed || status == TaskStatus.Completed)
      {
        WeighingTaskProcess.HandleMeasuringNotAllowedOrTaskEntersInCompletionState();
      }
    }

    private void OnWeighingTaskProcessProgressChanged(object sender, ProgressEventArgs progressEventArgs)
    {
      // Progress is forwarded on the worker under the service lock, not on the thread of the
      // process that raised it.
      _worker.DoTask(() =>
      {
        using (new LockScope(ServiceLock.Instance))
        {
          if (_disposed)
          {
            return;
          }
          UpdateProcessProgress(progressEventArgs);
        }
      });
    }

    private void UpdateProcessProgress(ProgressEventArgs progressEventArgs)
    {
      TotalWeighingTaskProcessSteps = progressEventArgs.TotalSteps;
      FireProcessProgressChanged(progressEventArgs);
    }

    private void FireProcessProgressChanged(ProgressEventArgs progressEventArgs)
    {
      var handler = ProcessProgressChanged;
      if (handler != null)
      {
        handler(this, progressEventArgs);
      }
    }

    private void OnWeighingTaskProcessStateChanged(object sender, EventArgs eventArgs)
    {
      _worker.DoTask(() =>
      {
        if (_disposed)
        {
          return;
        }
        FireProcessStateChanged();
      });
    }

    private void OnCancelWeighingTaskOperation(bool forceCancel, CancelWeighingTaskOperationCallback cancelWeighingTaskOperationCallback)
    {
      // execute asynchronously the old way just to be sure
      _dispatcher.DispatchToWorker(() =>
      {
        using (new LockScope(ServiceLock.Instance))
        {
          // The stored callback is answered either right away when forced or later by
          // AnswerCancelRequest.
          _cancelWeighingTaskOperationCallback = cancelWeighingTaskOperationCallback;

          if (forceCancel)
          {
            CancelWeighingTaskProcessAndTask();
            CallAndResetCancelWeighingTaskOperationCallback(true);
          }
          else
          {
            // Without force, the cancellation waits for AnswerCancelRequest from whoever handles
            // this event.
            FireWeighingTaskProcessCancelRequested();
          }
        }
      });
    }

    private void FireWeighingTaskProcessCancelRequested()
    {
      var handler = WeighingTaskProcessCancelRequested;
      if (handler != null)
      {
        handler(this, new EventArgs());
      }
    }

    /// <summary>
    /// Answers a cancel request.
    /// </summary>
    /// <param name="isCancelConfirmed">True, if the request got confirmed, otherwise false.</param>
    public void AnswerCancelRequest(bool isCancelConfirmed)
    {
      _dispatcher.DispatchToWorker(() =>
      {
        using (new LockScope(ServiceLock.Instance))
        {
          if (isCancelConfirmed)
          {
            CancelWeighingTaskProcessAndTask();
          }
          // The callback gets both answers; a rejected request leaves process and task running.
          CallAndResetCancelWeighingTaskOperationCallback(isCancelConfirmed);
        }
      });
    }

    private void CancelWeighingTaskProcessAndTask()
    {
      // The process is cancelled before the task service cancels and starts the next task.
      WeighingTaskProcess.Cancel();
      _weighingTaskService.CancelAndStartTask();
    }

    private void CallAndResetCancelWeighingTaskOperationCallback(bool isCancelConfirmed)
    {
      // Requires a pending cancel request; with none stored the delegate is null and the call
      // throws NullReferenceException.
      _cancelWeighingTaskOperationCallback(isCancelConfirmed);
      _cancelWeighingTaskOperationCallback = null;
    }

    #endregion

    #region implement disposable

    /// <summary>
    /// Implementation of the disposable pattern.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      if (disposing && !_disposed)
      {
        // Deactivate must run before _disposed is set, because it returns early once the
        // controller is marked disposed and would leave the task service handlers attached.
        Deactivate();

        // Set before the process is released so that worker tasks still queued see the flag and
        // return instead of touching a disposed process.
        _disposed = true;

        // Going through the property unhooks the process events and disposes the current process.
        WeighingTaskProcess = null;
        _startProcessCallback = null;
        _cancelWeighingTaskOperationCallback = null;
      }
    }

    #endregion
  }
}
