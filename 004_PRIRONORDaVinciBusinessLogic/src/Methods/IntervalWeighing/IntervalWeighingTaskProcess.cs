/*
 * Runs one interval weighing on a worker thread and records the samples into the task's current
 * item. Start checks the task's down-sampling ratio, records the start time and leveling,
 * subscribes to the weighing service's update event and starts its stream. Each update is moved
 * onto the worker and stored as a capture result until the requested count is reached, which
 * finishes the process. Stop, Cancel, the measuring-not-allowed handler and Dispose all stop the
 * stream through one routine, guarded by a running flag so the stream is stopped at most once.
 * Public members other than Pause, Resume and Dispose must be called on the worker thread.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing
{
    internal class IntervalWeighingTaskProcess : IWeighingTaskProcess
    {
        private readonly IWorker _worker;
        private readonly WorkerDispatcher _dispatcher;
        private IDateTimeAccess _dateTimeAccess;
        private IEnvironmentAwareWeighingService _environmentAwareWeighingService;
        private IDaVinciApplication _daVinciApplication;

        private IIntervalWeighingTask _intervalWeighingTask;
        private bool _disposed;
        private bool _intervalWeighingIsRunning;

        private ILevelingMonitor _levelingMonitor;

        public IntervalWeighingTaskProcess(IWorker worker,
            IDateTimeAccess dateTimeAccess,
            IEnvironmentAwareWeighingService environmentAwareWeighingService,
            ILevelingMonitor levelingMonitor,
            IIntervalWeighingTask relatedWeighingTask,
            IDaVinciApplication daVinciApplication)
        {
            _worker = ParameterHelper.ThrowIfNull(worker, "worker");
            // The lambda lets the dispatcher read the disposed flag whenever it dispatches, not a
            // value copied at construction.
            _dispatcher = new WorkerDispatcher(_worker, () => _disposed);
            _dateTimeAccess = ParameterHelper.ThrowIfNull(dateTimeAccess, "dateTimeAccess");
            _environmentAwareWeighingService = ParameterHelper.ThrowIfNull(environmentAwareWeighingService, "environmentAwareWeighingService");
            _daVinciApplication = ParameterHelper.ThrowIfNull(daVinciApplication, "daVinciApplication");
            _levelingMonitor = ParameterHelper.ThrowIfNull(levelingMonitor, "levelingMonitor");
            _intervalWeighingTask = ParameterHelper.ThrowIfNull(relatedWeighingTask, "relatedWeighingTask");
            // This subscription makes the task hold a reference to this process until
            // ReleaseResources removes it.
            _intervalWeighingTask.PropertyChanged += OnIntervalWeighingTaskPropertyChanged;

            // State is assigned directly, so no StateChanged is raised here, and Start's first
            // UpdateState(StartPending) raises nothing either.
            State = WeighingTaskProcessState.StartPending;
            ErrorState = WeighingTaskProcessErrorState.NotAvailable;
            TareError = null;
            // TotalSteps is kept in step with the task by OnIntervalWeighingTaskPropertyChanged.
            TotalSteps = _intervalWeighingTask.RequestedNumberOfMeasurements;
        }

        public event EventHandler<ProgressEventArgs> ProgressChanged;
        public event EventHandler<EventArgs> StateChanged;

        public WeighingTaskProcessState State { get; private set; }
        public WeighingTaskProcessErrorState ErrorState { get; private set; }
        public WeighingTaskProcessTareError? TareError { get; private set; }
        public int TotalSteps { get; private set; }

        public bool IsStartingPreconditionFulfilled()
        {
            // There is no precondition to check, but the thread rule is still enforced.
            AssertWorkerThread();
            return true;
        }

        public void Start()
        {
            AssertWorkerThread();
            UpdateState(WeighingTaskProcessState.StartPending);
            // Validation runs before any timestamp, subscription or stream start, so a bad ratio
            // such as 70000 (above 65535) throws with nothing changed.
            ValidateSampleRatioRange(_intervalWeighingTask.LoadcellStreamDownSamplingRatio);

            StartIntervalWeighing(_intervalWeighingTask.LoadcellStreamDownSamplingRatio);

            UpdateState(WeighingTaskProcessState.Running);
            FireProgressChanged();
        }

        private static void ValidateSampleRatioRange(int sampleRatio)
        {
            if (sampleRatio > ushort.MaxValue)
            {
                string message = string.Format(CultureInfo.InvariantCulture, "'SampleRatio' of {0} is too big. Maximum is {1}", sampleRatio, ushort.MaxValue);
                throw new ArgumentOutOfRangeException(message);
            }

            // ushort.MinValue is 0, so only negative ratios are rejected here and zero passes.
            if (sampleRatio < ushort.MinValue)
            {
                string message = string.Format(CultureInfo.InvariantCulture, "'SampleRatio' of {0} is too small. Minimum is {1}", sampleRatio, ushort.MinValue);
                throw new ArgumentOutOfRangeException(message);
            }
        }

        private void StartIntervalWeighing(int sampleRatio)
        {
            _intervalWeighingTask.ProcessStartTimestamp = _dateTimeAccess.Now;
            _intervalWeighingTask.InLevelAtStart = GetBalanceInLevel();
            // The handler is subscribed before the stream starts so that no early update is
            // missed.
            _environmentAwareWeighingService.IntervalWeighingUpdate += HandleIntervalWeighingUpdate;
            // After ValidateSampleRatioRange this checked cast cannot overflow.
            _environmentAwareWeighingService.StartIntervalWeighingStream(checked((ushort)sampleRatio));
            _intervalWeighingIsRunning = true;
        }

        private void HandleIntervalWeighingUpdate(object sender, IntervalWeighingUpdateEventArgs intervalWeighingUpdateEventArgs)
        {
            // Updates may arrive on any thread; dispatching keeps every access to the task and the
            // running flag on the worker.
            _dispatcher.DispatchToWorker(() =>
            {
                // Updates still queued after the stream was stopped are ignored.
                if (!_intervalWeighingIsRunning)
                {
                    return;
                }
                // Adding before checking lets the sample that reaches the requested count finish
                // the process in the same dispatch.
                AddCaptureResultIfNotEnoughSamplesCaptured(intervalWeighingUpdateEventArgs);
                StopIntervalWeighingIfEnoughSamplesCaptured();
            });
        }

        private void AddCaptureResultIfNotEnoughSamplesCaptured(IntervalWeighingUpdateEventArgs intervalWeighingUpdateEventArgs)
        {
            // Updates that arrive after the count is reached but before the stream stops are
            // dropped here.
            if (!EnoughSamplesCaptured())
            {
                IntervalWeighingCaptureResult captureResult = CreateIntervalWeighingCaptureResult(intervalWeighingUpdateEventArgs.SampleIndex,
                    intervalWeighingUpdateEventArgs.NetWeight);
                // The cast throws InvalidCastException if the current item is not an interval
                // weighing item.
                var currentItem = (IIntervalWeighingItem)_intervalWeighingTask.CurrentItem;
                currentItem.AddIntervalWeighingCaptureResult(captureResult);
                FireProgressChanged();
            }
        }

        private IntervalWeighingCaptureResult CreateIntervalWeighingCaptureResult(uint sampleIndex, NetWeightSample intervalWeighingSample)
        {
            // Sample indices are taken as 1-based: index 3 with an interval of 0.5 gives
            // (3-1)*0.5*1000 = 1000, and the int cast drops any fraction. Index 0 makes the
            // checked subtraction throw OverflowException, and a null calculated interval makes
            // .Value throw.
            var result = new IntervalWeighingCaptureResult
            {
                NetWeightValue = intervalWeighingSample.NetValue.Value,
                TimeIntervalSinceProcessStart =
                    (int)(checked(sampleIndex - 1u) * _intervalWeighingTask.CalculatedActualIntervalBetweenWeights.Value * 1000m),
                Unit = intervalWeighingSample.Properties.Unit,
                WeightStatus = intervalWeighingSample.NetValue.Status
            };

            return result;
        }

        private void FireProgressChanged()
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a NullReferenceException.
            EventHandler<ProgressEventArgs> handler = ProgressChanged;
            if (handler != null)
            {
                // Progress uses the task's own counts, not TotalSteps.
                var eventArgs = new ProgressEventArgs(_intervalWeighingTask.RequestedNumberOfMeasurements, _intervalWeighingTask.CurrentNumberOfMeasurements);
                handler(this, eventArgs);
            }
        }

        private void StopIntervalWeighingIfEnoughSamplesCaptured()
        {
            if (EnoughSamplesCaptured())
            {
                CompleteProcess();
            }
        }

        private bool EnoughSamplesCaptured()
        {
            // Using >= means a requested count lowered below the current count completes the
            // process on the next update.
            return _intervalWeighingTask.CurrentNumberOfMeasurements >= _intervalWeighingTask.RequestedNumberOfMeasurements;
        }
        
        public void Pause()
        {
            throw new NotSupportedException("Interval weighing task process can't be paused.");
        }

        public void Resume()
        {
            throw new NotSupportedException("Interval weighing task process can't be resumed.");
        }

        public void Stop()
        {
            AssertWorkerThread();
            // Stop ends in Finished, not Canceled, and records the end leveling like a normal
            // completion.
            CompleteProcess();
        }

        public void Cancel()
        {
            AssertWorkerThread();
            // Unlike CompleteProcess, Cancel does not record InLevelAtEnd.
            StopIntervalWeighingIfRunning();
            UpdateState(WeighingTaskProcessState.Canceled);
        }

        public void HandleMeasuringNotAllowedOrTaskEntersInCompletionState()
        {
            AssertWorkerThread();
            // Only a running process is completed; one still pending, finished or canceled is left
            // unchanged.
            if (State == WeighingTaskProcessState.Running)
            {
                CompleteProcess();
            }
        }

        private void AssertWorkerThread()
        {
            if (!_worker.CheckAccess())
            {
                throw new InvalidOperationException("Must be called on worker thread!");
            }
        }

        private void CompleteProcess()
        {
            // Because the stop is guarded by the running flag, CompleteProcess can be reached from
            // both the update path and Stop without stopping the stream twice.
            StopIntervalWeighingIfRunning();
            _intervalWeighingTask.InLevelAtEnd = GetBalanceInLevel();
            UpdateState(WeighingTaskProcessState.Finished);
        }

        private void StopIntervalWeighingIfRunning()
        {
            if (_intervalWeighingIsRunning)
            {
                // Clearing the flag first makes updates already queued on the worker return
                // without effect.
                _intervalWeighingIsRunning = false;
                _environmentAwareWeighingService.IntervalWeighingUpdate -= HandleIntervalWeighingUpdate;
                // During a bridge error the stop command is not sent to the service, but the
                // handler is still removed.
                if (_daVinciApplication.OperationState != OperationState.BridgeError)
                {
                    _environmentAwareWeighingService.StopIntervalWeighingStream();
                }
            }
        }

        /// <summary>
        /// Null means leveling cannot be determined, as distinct from out of level (false).
        /// </summary>
        private bool? GetBalanceInLevel()
        {
            if (_levelingMonitor.IsLevelingAvailable)
            {
                return _levelingMonitor.BalanceInLevel;
            }
            return null;
        }

        private void UpdateState(WeighingTaskProcessState weighingTaskProcessState)
        {
            // StateChanged is raised only when the state actually changes.
            if (State != weighingTaskProcessState)
            {
                State = weighingTaskProcessState;
                EventHandler<EventArgs> handler = StateChanged;
                if (handler != null)
                {
                    handler(this, new EventArgs());
                }
            }
        }

        private void OnIntervalWeighingTaskPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _dispatcher.DispatchToWorker(() =>
            {
                // The literal has to match the task's property name exactly, or count changes are
                // ignored.
                if (e.PropertyName == "RequestedNumberOfMeasurements")
                {
                    // Only the step count and progress are refreshed; completion is checked again
                    // only when the next sample arrives.
                    TotalSteps = _intervalWeighingTask.RequestedNumberOfMeasurements;
                    FireProgressChanged();
                }
            });
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // A second Dispose call does nothing.
            if (disposing && !_disposed)
            {
                _disposed = true;
                ReleaseResources();
            }
        }

        private void ReleaseResources()
        {
            // The stream is stopped before the service reference is cleared, because the stop
            // routine needs the service and the application state.
            StopIntervalWeighingIfRunning();
            _dateTimeAccess = null;
            _daVinciApplication = null;
            _levelingMonitor = null;
            _environmentAwareWeighingService = null;
            if (_intervalWeighingTask != null)
            {
                _intervalWeighingTask.PropertyChanged -= OnIntervalWeighingTaskPropertyChanged;
                _intervalWeighingTask = null;
            }
        }
    }
}
