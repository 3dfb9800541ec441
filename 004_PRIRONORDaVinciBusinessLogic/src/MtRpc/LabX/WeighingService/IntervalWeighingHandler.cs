/*
 * Runs one interval-weighing session and streams its weight samples to a LabX client through the
 * notifier. Start sends the current tare, forces the host weight update rate to 1 and either arms
 * a start-weight detector (with an optional timeout) or goes straight to the delay step. The delay
 * step either waits on a one-shot timer or calls StartAquiring at once. StartAquiring arms the
 * optional stop detector, subscribes to the service's interval updates and buffers samples,
 * sending them in batches. Every end path (stop detection, errors, timeout, Cancel, Dispose) goes
 * through StopIntervalWeighing, which tears everything down, flushes the buffer, records the
 * outcome and calls the finish callback. Shared state is guarded by _lock, and timer callbacks and
 * Cancel run their work through the worker.
 */
#region using
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using DetectWeightResult = PRIRONOR.DaVinci.BusinessLogic.Loadcell.DetectWeightResult;
using IntervalWeighingSample = PRIRONOR.DaVinci.LabXContracts.Midl.IntervalWeighingSample;
#endregion

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.WeighingService
{
    internal class IntervalWeighingHandler : IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(IntervalWeighingHandler));
        /// <summary>
        /// Target length of one batch in seconds of loadcell samples; Start turns it into a sample
        /// count.
        /// </summary>
        private const double SendIntervalInSeconds = 5;
        /// <summary>
        /// Upper bound on the batch size, whatever the rates passed to Start.
        /// </summary>
        private const int MaxSamplesPerTransfer = 100;

        private readonly IWeighingService _weighingService;
        private readonly IWeightStreamProvider _weightStreamProvider;
        private readonly ILabXWeightNotifier _notifier;
        private readonly LabXWeighingProcessService _labXWeighingProcessService;
        private readonly IWorker _worker;
        private readonly object _lock = new object();
        private IDetectWeightHandler _startDetection;
        private int _startDelayInSeconds;
        private ITimer _startDelayTimer;
        private ITimer _startTimeoutTimer;
        private WeightDetectionParameters _stopDetectionParameters;
        private IDetectWeightHandler _stopDetection;
        private ushort _sampleRate;
        /// <summary>
        /// Read and written through State, whose setter also sends the state notification.
        /// </summary>
        private IntervalWeighingState _state;
        /// <summary>
        /// Cleared when StopIntervalWeighing takes it, so the finish callback runs at most once per
        /// Start.
        /// </summary>
        private Action _finishCallback;
        /// <summary>
        /// Number of buffered samples that triggers a send; computed in Start and always between 1
        /// and MaxSamplesPerTransfer.
        /// </summary>
        private int _samplesPerTransfer;
        /// <summary>
        /// Buffer of samples not yet sent; only touched under _lock and emptied by SendSamples.
        /// </summary>
        private readonly List<IntervalWeighingSample> _samples;
        private readonly byte _hostWeightUpdateRate;
        private readonly Func<IWeightStreamProvider, IWorker, IDetectWeightHandler> _detectWeightHandlerFactory;

        public IntervalWeighingHandler(IWeighingService loadcell, IWeightStreamProvider weighingService,
            ILabXWeightNotifier notifier, 
            LabXWeighingProcessService labXWeighingProcessService, 
            IWorker worker,
            Func<IWeightStreamProvider, IWorker, IDetectWeightHandler> detectWeightHandlerFactory)
        {
            _weighingService = loadcell.ThrowIfNull("loadcell");
            // Captured once here, not in Start, and written back by StopIntervalWeighing after
            // Start has forced the rate to 1.
            _hostWeightUpdateRate = _weighingService.HostWeightUpdateRate;
            _weightStreamProvider = weighingService.ThrowIfNull("weighingService");
            _notifier = notifier.ThrowIfNull("notifier");
            _labXWeighingProcessService = labXWeighingProcessService.ThrowIfNull("labXWeighingProcessService");
            _worker = worker.ThrowIfNull("worker");
            _detectWeightHandlerFactory = detectWeightHandlerFactory.ThrowIfNull("detectWeighHandlerFactory");
            _samples = new List<IntervalWeighingSample>();
        }

        public void Start(StartIntervalWeighingRequest parameters, decimal loadcellSampleRateInHz, Action finishCallback)
        {
            // Stored before the lock because it is needed both for the batch size below and later
            // for StartIntervalWeighingStream.
            _sampleRate = (ushort)parameters.SampleRate;
            // Batch size = floor(5 × loadcell rate / _sampleRate), kept at least 1. Example: 20 Hz
            // and 2 gives floor(5 × 10) = 50; 1 Hz and 10 gives floor(0.5) = 0, raised to 1.
            _samplesPerTransfer = Math.Max(1,
                (int)Math.Floor(SendIntervalInSeconds * ((double)loadcellSampleRateInHz / _sampleRate)));
            // Example: 100 Hz and 1 gives 500, cut to 100.
            _samplesPerTransfer = Math.Min(_samplesPerTransfer, MaxSamplesPerTransfer);
            // Sent before any state change, so the client receives the tare ahead of the first
            // state notification.
            SendStartInvervalWeighingNotification();
            lock (_lock)
            {
                _finishCallback = finishCallback;
                _weighingService.HostWeightUpdateRate = 1;
                // Assigned through the field, so no notification is sent for the reset.
                _state = IntervalWeighingState.Undefined;
                _startDetection = GetDetectionHandler(parameters.StartDetectionParameters);
                _stopDetectionParameters = parameters.StopDetectionParameters;
                _stopDetection = GetDetectionHandler(_stopDetectionParameters);
                _startDelayInSeconds = parameters.StartDelayInSeconds;
                // Created with an infinite due time, so it stays idle until StartDelay calls
                // Change; null when no delay was requested.
                _startDelayTimer = GetStartDelayTimer();
                if (_startDetection != null)
                {
                    State = IntervalWeighingState.DetectingWeight;
                    // Only the result is used; the detected sample is ignored, and the outcome is
                    // handled in HandleStartDetectionWeightDetected.
                    _startDetection.StartDetectionIgnoreOverUnderload(
                        LabXValueConverter.ToWeightDetectionMode(parameters.StartDetectionParameters.Mode),
                        parameters.StartDetectionParameters.Threshold.Value.ToDecimal(),
                        LabXValueConverter.ToWeightUnit(parameters.StartDetectionParameters.Threshold.Unit),
                        DetectWeightReferenceStream.DisplayWeight, (result, sample) => HandleStartDetectionWeightDetected(result));
                    // A zero or negative timeout means detection may wait indefinitely.
                    if (parameters.StartTimeoutInSeconds > 0)
                    {
                        // One-shot timer (period Infinite) that fires once after the given number
                        // of seconds.
                        _startTimeoutTimer = ServiceLocator.Default.GetInstance<ITimerFactory>().CreateTimer(state => OnStartTimeout(),
                            null, parameters.StartTimeoutInSeconds * 1000,
                            Timeout.Infinite);
                    }
                }
                else
                {
                    // No start detection was configured, so the session goes directly to the delay
                    // step.
                    StartDelay();
                }
            }
        }

        /// <summary>
        /// Ok moves on to the delay step. Error, overload, underload and undefined results end the
        /// session as Error, and a cancel ends it as Canceled.
        /// </summary>
        private void HandleStartDetectionWeightDetected(DetectWeightResult result)
        {
            switch (result)
            {
                case DetectWeightResult.Ok:
                    StartDelay();
                    break;
                case DetectWeightResult.Error:
                case DetectWeightResult.Overload:
                case DetectWeightResult.Underload:
                case DetectWeightResult.Undefined:
                    Log.ErrorFormat("DetectWeightHandler for start returned with result {0}.", result);
                    StopIntervalWeighing(IntervalWeighingState.Error);
                    break;
                case DetectWeightResult.Canceled:
                    StopIntervalWeighing(IntervalWeighingState.Canceled);
                    break;
                default:
                    Log.ErrorFormat("DetectWeightHandler for start returned with result {0}.", result);
                    throw new ArgumentOutOfRangeException("result");
            }
        }

        private void OnStartTimeout()
        {
            // Runs on the worker rather than the timer thread, like the other timer and cancel
            // paths.
            _worker.DoTask(() =>
            {
                // If detection has already succeeded and the session has moved on to delay or
                // acquiring, a late timeout is ignored.
                if (State == IntervalWeighingState.DetectingWeight)
                {
                    StopIntervalWeighing(IntervalWeighingState.Timeout);
                }
            });
        }

        private void SendStartInvervalWeighingNotification()
        {
            // The tare is read at the time Start is called; a missing timestamp stays null, and
            // otherwise it is converted to local time.
            var result = _weighingService.GetTare();
            _notifier.SendStartIntervalWeighingNotification(new StartIntervalWeighingAnswer
            {
                TareWeight = _labXWeighingProcessService.CreateWeightMeasurementValue(result.TareWeight),
                TareType = LabXValueConverter.ToTareType(result.TareWeight.Status),
                TareTimestamp = result.TareTimestamp == null ? null : result.TareTimestamp.ToDateTime().ToLocalTime().ToRpcDateTime()
            });
        }

        public void Cancel(Action completedCallback)
        {
            // The stop and the completion callback both run on the worker, so completedCallback
            // runs only after the teardown has finished.
            _worker.DoTask(() =>
            {
                StopIntervalWeighing(IntervalWeighingState.Canceled);
                completedCallback.WhenNotNull(callback => callback());
            });
        }

        private void StartDelay()
        {
            lock (_lock)
            {
                // Compares the enum's underlying values, so once the session has reached a state
                // ordered after DetectingWeight (delay, acquiring or finished), a late detection
                // result cannot restart it.
                if (State > IntervalWeighingState.DetectingWeight)
                {
                    return;
                }
                if (_startDelayTimer != null)
                {
                    State = IntervalWeighingState.Delay;
                    // Arms the idle timer to fire once; its callback ends up in StartAquiring on
                    // the worker.
                    _startDelayTimer.Change((int)_startDelayInSeconds * 1000, Timeout.Infinite);
                }
                else
                {
                    StartAquiring();
                }
            }
        }

        /// <summary>
        /// May be reached from StartDelay or from the delay timer; the state check makes any later
        /// call do nothing once acquiring or stopped.
        /// </summary>
        private void StartAquiring()
        {
            lock (_lock)
            {
                if (State > IntervalWeighingState.Delay)
                {
                    return;
                }
                // The stop detector is armed before the stream starts, so a stop condition can end
                // acquisition from the first samples on.
                if (_stopDetection != null)
                {
                    _stopDetection.StartDetectionIgnoreOverUnderload(
                        LabXValueConverter.ToWeightDetectionMode(_stopDetectionParameters.Mode),
                        _stopDetectionParameters.Threshold.Value.ToDecimal(),
                        LabXValueConverter.ToWeightUnit(_stopDetectionParameters.Threshold.Unit),
                        DetectWeightReferenceStream.DisplayWeight,
                        (result, sample) => HandleStopDetectionWeightDetected(result));
                }
                // Set before subscribing, because the update handler drops every sample unless the
                // state is Acquiring.
                State = IntervalWeighingState.Acquiring;
                _weighingService.IntervalWeighingUpdate += WeighingServiceOnIntervalWeighingUpdate;
                _weighingService.StartIntervalWeighingStream(_sampleRate);
            }
        }

        /// <summary>
        /// Ok here is the normal end of the session and records Done; the other results map the
        /// same way as for start detection.
        /// </summary>
        private void HandleStopDetectionWeightDetected(DetectWeightResult result)
        {
            switch (result)
            {
                case DetectWeightResult.Ok:
                    StopIntervalWeighing(IntervalWeighingState.Done);
                    break;
                case DetectWeightResult.Error:
                case DetectWeightResult.Overload:
                case DetectWeightResult.Underload:
                case DetectWeightResult.Undefined:
                    Log.ErrorFormat("DetectWeightHandler for stop returned with result {0}.", result);
                    StopIntervalWeighing(IntervalWeighingState.Error);
                    break;
                case DetectWeightResult.Canceled:
                    StopIntervalWeighing(IntervalWeighingState.Canceled);
                    break;
                default:
                    Log.ErrorFormat("DetectWeightHandler for stop returned with result {0}.", result);
                    throw new ArgumentOutOfRangeException("result");
            }
        }

        private void WeighingServiceOnIntervalWeighingUpdate(object sender, IntervalWeighingUpdateEventArgs loadcellSample)
        {
            lock (_lock)
            {
                // Updates arriving after stop or before acquiring are dropped; sample handling
                // below is also done under the lock.
                if (State != IntervalWeighingState.Acquiring)
                {
                    return;
                }
            }
            // SampleNumber is an int, so indexes above int.MaxValue cannot be stored and end the
            // session with Error.
            uint sampleNumber = loadcellSample.SampleIndex;
            if (sampleNumber > int.MaxValue)
            {
                Log.Error("Max sample index reached => stopping interval weighing.");
                StopIntervalWeighing(IntervalWeighingState.Error);
                return;
            }
            // Read once and used for both the mass unit and the resolution lookup, so both
            // describe the same unit.
            var unit = _weighingService.DisplayUnit;
            lock (_lock)
            {
                // Checked again because StopIntervalWeighing may have run between the two locks;
                // after a stop, a sample must not go into the buffer that was just flushed.
                if (State != IntervalWeighingState.Acquiring)
                {
                    return;
                }
                _samples.Add(new IntervalWeighingSample
                {
                    SampleNumber = (int)sampleNumber,
                    NetWeight = new MassValue
                    {
                        Value =
                            WeightHelper.GetWeightValueNormalized(loadcellSample.NetWeight.NetValue.Value).ToRpcDecimal(),
                        Unit = LabXValueConverter.ToMassUnit(unit)
                    },
                    Resolution =
                        _weighingService.GetUnitRangeResolution(unit, loadcellSample.NetWeight.NetValue.RangeIndex).ToRpcDecimal(),
                    WeightState = LabXValueConverter.ToWeightState(loadcellSample.NetWeight.NetValue.Status)
                });
                // Example: with a batch size of 50, the 50th buffered sample triggers a send and
                // the buffer starts again empty.
                if (_samples.Count >= _samplesPerTransfer)
                {
                    SendSamples();
                }
            }
        }

        /// <summary>
        /// Callers hold _lock. ToArray copies the buffer, so the Clear below does not affect the
        /// samples already handed to the notifier.
        /// </summary>
        private void SendSamples()
        {
            if (_samples.Any())
            {
                _notifier.SendIntervalDataNotification(new IntervalDataNotification
                {
                    Samples = _samples.ToArray()
                });
            }
            _samples.Clear();
        }

        /// <summary>
        /// Can run several times (stop detection, timeout, Cancel, Dispose). Each run stops the
        /// stream again and flushes, but the detectors, timers and callback are handled only the
        /// first time because they are nulled here.
        /// </summary>
        private void StopIntervalWeighing(IntervalWeighingState state)
        {
            Action callback;
            lock (_lock)
            {
                _weighingService.StopIntervalWeighingStream();
                _weighingService.IntervalWeighingUpdate -= WeighingServiceOnIntervalWeighingUpdate;
                _weighingService.HostWeightUpdateRate = _hostWeightUpdateRate;
                // Flushes a partial batch before the final state notification, so the last samples
                // come before the end state.
                SendSamples();
                // The state is replaced only while its value is below Done, so an outcome already
                // recorded at Done or later is kept by later calls.
                if (State < IntervalWeighingState.Done)
                {
                    State = state;
                }
                if (_startDetection != null)
                {
                    _startDetection.Dispose();
                    _startDetection = null;
                }
                if (_stopDetection != null)
                {
                    _stopDetection.Dispose();
                    _stopDetection = null;
                }
                if (_startDelayTimer != null)
                {
                    _startDelayTimer.Dispose();
                    _startDelayTimer = null;
                }
                if (_startTimeoutTimer != null)
                {
                    _startTimeoutTimer.Dispose();
                    _startTimeoutTimer = null;
                }
                // The callback is taken and cleared under the lock but invoked after releasing it,
                // so it runs once and never while _lock is held.
                callback = _finishCallback;
                _finishCallback = null;
            }
            callback.WhenNotNull(x => x());
        }

        private IntervalWeighingState State
        {
            get { return _state; }
            // A notification goes out only on a real change, and never for a change to Undefined.
            set
            {
                if (_state == value)
                {
                    return;
                }
                _state = value;
                if (_state != IntervalWeighingState.Undefined)
                {
                    _notifier.SendIntervalWeighingNotification(new IntervalWeighingNotification
                    {
                        State = _state
                    });
                }
            }
        }

        /// <summary>
        /// Returns null when the delay is zero or negative; StartDelay then starts acquiring at
        /// once.
        /// </summary>
        private ITimer GetStartDelayTimer()
        {
            if (_startDelayInSeconds <= 0)
            {
                return null;
            }
            return ServiceLocator.Default.GetInstance<ITimerFactory>().CreateTimer((_) => StartAquiringFromTimer(), null, Timeout.Infinite,
                Timeout.Infinite);
        }

        private void StartAquiringFromTimer()
        {
            // Moves the timer callback onto the worker; the lock is reentrant, so StartAquiring
            // can take it again.
            _worker.DoTask(() =>
            {
                lock (_lock)
                {
                    StartAquiring();
                }
            });
        }

        /// <summary>
        /// Null parameters or mode Undefined mean that no detection is used; otherwise each call
        /// gets a new handler from the factory, which StopIntervalWeighing later disposes.
        /// </summary>
        private IDetectWeightHandler GetDetectionHandler(WeightDetectionParameters parameters)
        {
            if (parameters == null || parameters.Mode == PRIRONOR.DaVinci.LabXContracts.Midl.WeightDetectionMode.Undefined)
            {
                return null;
            }
            return _detectWeightHandlerFactory(_weightStreamProvider, _worker);
        }

        public void Dispose()
        {
            // Disposing ends any running session as Canceled, and still restores the update rate
            // and calls the pending finish callback.
            StopIntervalWeighing(IntervalWeighingState.Canceled);
            GC.SuppressFinalize(this);
        }
    }
}
