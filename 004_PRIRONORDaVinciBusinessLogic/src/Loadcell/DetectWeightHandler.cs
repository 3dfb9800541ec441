/*
 * Watches the main weight stream for a condition on the weight, such as a change from a start
 * value or a crossing of a threshold, and reports the outcome through a callback. A Start method
 * stores the mode, threshold and reference stream, clears the start, previous and
 * converted-threshold state, and subscribes to the stream's update event. Each update is queued
 * onto the worker. There the sample's status, unit and value are read from the gram or display
 * stream, the threshold is converted into the sample's unit, and CheckCondition decides whether it
 * matches. In single-shot mode a match, an invalid status or a stopped stream unsubscribes and
 * calls the callback once, then drops it. In continuous mode every match calls the callback and
 * the subscription stays.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
    using System;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Devices.Helpers;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using Base.Helpers;
    using log4net;

    /// <summary>
    /// Stream handling runs in tasks queued on the worker passed in, while the Start methods set
    /// the same detection fields on the caller's thread.
    /// </summary>
    internal class DetectWeightHandler : IDetectWeightHandler
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DetectWeightHandler));

        private readonly IWeightStreamProvider _weightStreamProvider;
        private readonly IWorker _workerThread;

        private WeightDetectionMode _detectionMode;
        private decimal _detectionThreshold;
        private WeightUnit _detectionThresholdUnit;
        private DetectWeightReferenceStream _detectionReferenceStream;
        /// <summary>
        /// When true, single-shot detection skips samples whose status maps to Overload or
        /// Underload instead of ending with that result.
        /// </summary>
        private bool _ignoreOverUnderload;
        /// <summary>
        /// When true, a match leaves the subscription and callback in place, and invalid samples or
        /// a stopped stream do not end detection.
        /// </summary>
        private bool _continuousDetection;
        private Action<DetectWeightResult, FullWeightSample> _callback;
        /// <summary>
        /// Sample value seen by the first CheckCondition call after a start; the delta modes
        /// measure from it.
        /// </summary>
        private decimal? _startWeightValue;
        /// <summary>
        /// Value from the previous CheckCondition call. The transition modes need it, so the first
        /// sample after a start can never satisfy them.
        /// </summary>
        private decimal? _previousWeightValue;
        /// <summary>
        /// Threshold expressed in the unit of the latest sample. It is cached together with
        /// _convertedThresholdUnit, so conversion runs again only when the sample unit changes or a
        /// start clears it.
        /// </summary>
        private decimal? _convertedThresholdValue;
        private WeightUnit _convertedThresholdUnit;

        public DetectWeightHandler(IWeightStreamProvider weightStreamProvider, IWorker workerThread)
        {
            _weightStreamProvider = weightStreamProvider;
            _workerThread = workerThread;
        }

        /// <summary>
        /// Single-shot detection that ends with an Overload or Underload result when such a status
        /// arrives.
        /// </summary>
        public void StartDetection(
            WeightDetectionMode detectionMode,
            decimal threshold,
            WeightUnit thresholdUnit,
            DetectWeightReferenceStream referenceStream,
            Action<DetectWeightResult, FullWeightSample> detectedCallback)
        {
            _startWeightValue = null;
            _previousWeightValue = null;
            _convertedThresholdValue = null;
            _continuousDetection = false;
            _detectionMode = detectionMode;
            _detectionThreshold = threshold;
            _detectionThresholdUnit = thresholdUnit;
            _detectionReferenceStream = referenceStream;
            _callback = ParameterHelper.ThrowIfNull(detectedCallback, "detectedCallback");

            // From here each stream update queues MainWeightUpdateHandler on the worker until
            // StopDetection removes it.
            _weightStreamProvider.MainWeightUpdate += MainWeightUpdateHandler;

            // default value is false
            _ignoreOverUnderload = false;
        }

        /// <summary>
        /// Same setup as StartDetection, but out-of-range statuses are skipped. Detection then ends
        /// only on a match, another invalid status, a failed threshold conversion or a stopped
        /// stream.
        /// </summary>
        public void StartDetectionIgnoreOverUnderload(
            WeightDetectionMode detectionMode,
            decimal threshold,
            WeightUnit thresholdUnit,
            DetectWeightReferenceStream referenceStream,
            Action<DetectWeightResult, FullWeightSample> detectedCallback)
        {
            _startWeightValue = null;
            _previousWeightValue = null;
            _convertedThresholdValue = null;
            _continuousDetection = false;
            _detectionMode = detectionMode;
            _detectionThreshold = threshold;
            _detectionThresholdUnit = thresholdUnit;
            _detectionReferenceStream = referenceStream;
            _callback = ParameterHelper.ThrowIfNull(detectedCallback, "detectedCallback");

            _weightStreamProvider.MainWeightUpdate += MainWeightUpdateHandler;

            _ignoreOverUnderload = true;
        }

        /// <summary>
        /// Sets both flags, so every matching sample calls the callback with Ok and detection keeps
        /// running. In the handler only a failed threshold conversion ends it; otherwise
        /// CancelDetection or Dispose must stop it.
        /// </summary>
        public void StartContinuousDetectionIgnoreOverUnderload(
            WeightDetectionMode detectionMode,
            decimal threshold,
            WeightUnit thresholdUnit,
            DetectWeightReferenceStream referenceStream,
            Action<DetectWeightResult, FullWeightSample> detectedCallback)
        {
            _startWeightValue = null;
            _previousWeightValue = null;
            _convertedThresholdValue = null;
            _detectionMode = detectionMode;
            _detectionThreshold = threshold;
            _detectionThresholdUnit = thresholdUnit;
            _detectionReferenceStream = referenceStream;
            _callback = ParameterHelper.ThrowIfNull(detectedCallback, "detectedCallback");

            _weightStreamProvider.MainWeightUpdate += MainWeightUpdateHandler;

            _ignoreOverUnderload = true;
            _continuousDetection = true;
        }

        /// <summary>
        /// Unsubscribes at once on the caller's thread, then queues the Canceled report on the
        /// worker. If an update task that runs earlier has already ended detection, _callback is
        /// null and only completedCallback runs.
        /// </summary>
        public void CancelDetection(Action completedCallback)
        {
            StopDetection();
            _workerThread.DoTask(
                () =>
                {
                    _callback.WhenNotNull(clb => clb(DetectWeightResult.Canceled, (FullWeightSample)null));
                    _callback = null;

                    completedCallback.WhenNotNull(clb => clb());
                });
        }

        /// <summary>
        /// Only unsubscribes; unlike CancelDetection, it calls no callback.
        /// </summary>
        public void Dispose()
        {
            StopDetection();
            GC.SuppressFinalize(this);
        }

        private void StopDetection()
        {
            _weightStreamProvider.MainWeightUpdate -= MainWeightUpdateHandler;
        }

        /// <summary>
        /// The work is moved to the worker so that state updates and callbacks run there, not on
        /// the thread raising the event. Samples without a display weight, and stream states other
        /// than Running and Stopped, are ignored.
        /// </summary>
        private void MainWeightUpdateHandler(object sender, MainWeightUpdateEventArgs eventArgs)
        {
            _workerThread.DoTask(
                () =>
                {
                    if (eventArgs.StreamState == StreamState.Running)
                    {
                        if (eventArgs.DisplayWeight != null)
                        {
                            WeightStatus weightStatus = GetSampleWeightStatus(eventArgs);
                            WeightUnit weightUnit = GetSampleWeightUnit(eventArgs);
                            string weightValue = GetSampleWeightValue(eventArgs);

                            // If the value fails to parse but the status is usable, the else
                            // branch maps that status to Ok, so single-shot detection ends by
                            // reporting Ok.
                            decimal? parsedValue = NumberHelper.ParseDecimalNormalized(weightValue);
                            if (parsedValue.HasValue && IsWeightValid(weightStatus, parsedValue))
                            {
                                // Converts using the current sample's unit and the stream's custom
                                // unit definition; see ConvertThreshold for the caching.
                                decimal? convertedThresholdValue = ConvertThreshold(weightUnit, eventArgs.CustomUnit);
                                if (convertedThresholdValue.HasValue)
                                {
                                    if (CheckCondition(parsedValue.Value, convertedThresholdValue.Value))
                                    {
                                        if (_continuousDetection)
                                        {
                                            // The subscription and callback stay, so every later
                                            // matching sample reports again.
                                            _callback.WhenNotNull(clb => clb(DetectWeightResult.Ok, eventArgs.DisplayWeight));
                                        }
                                        else
                                        {
                                            Log.DebugFormat("Ending weight detection, condition was satisfied with value {0} {1}", weightValue, weightUnit);
                                            StopDetection();
                                            _callback.WhenNotNull(clb => clb(DetectWeightResult.Ok, eventArgs.DisplayWeight));
                                            _callback = null;
                                        }
                                    }
                                }
                                else
                                {
                                    Log.ErrorFormat("Canceling weight detection, could not convert threshold value from unit {0} to {1}", _detectionThresholdUnit, weightUnit);
                                    StopDetection();
                                    _callback.WhenNotNull(clb => clb(DetectWeightResult.Error, (FullWeightSample)null));
                                    _callback = null;
                                }
                            }
                            else
                            {
                                // In continuous mode, invalid or unparsable samples are dropped
                                // without any report.
                                if (!_continuousDetection)
                                {
                                    DetectWeightResult status = GetWeightResult(weightStatus);

                                    // With the ignore flag, only Underload and Overload are
                                    // skipped and detection keeps waiting; an Error result, or Ok
                                    // from an unparsable value, still ends it.
                                    if (_ignoreOverUnderload)
                                    {
                                        if (status == DetectWeightResult.Underload || status == DetectWeightResult.Overload)
                                        {
                                            return;
                                        }
                                    }

                                    Log.ErrorFormat("Stopping weight detection, {0} was detected", weightStatus);
                                    StopDetection();
                                    _callback.WhenNotNull(clb => clb(status, eventArgs.DisplayWeight));
                                    _callback = null;
                                }
                            }
                        }
                    }
                    else if (!_continuousDetection && eventArgs.StreamState == StreamState.Stopped)
                    {
                        // Reached only in single-shot mode; a stopped stream ends detection with
                        // Error and no sample.
                        Log.Error("Canceling weight detection, weighing stream was stopped");
                        StopDetection();
                        _callback.WhenNotNull(clb => clb(DetectWeightResult.Error, (FullWeightSample)null));
                        _callback = null;
                    }
                });
        }

        /// <summary>
        /// With the gram reference stream, the net gram weight is used. Otherwise the display net
        /// value is used, falling back to the gross value when net is null. The result is a string
        /// that the handler parses.
        /// </summary>
        private string GetSampleWeightValue(MainWeightUpdateEventArgs eventArgs)
        {
            var weightValue = _detectionReferenceStream == DetectWeightReferenceStream.GramWeight
                                ? eventArgs.WeightInGram.NetWeight
                                : (eventArgs.DisplayWeight.NetValue ?? eventArgs.DisplayWeight.GrossValue).Value;

            return weightValue;
        }

        private WeightUnit GetSampleWeightUnit(MainWeightUpdateEventArgs eventArgs)
        {
            WeightUnit weightUnit = _detectionReferenceStream == DetectWeightReferenceStream.GramWeight
                                 ? eventArgs.WeightInGram.Unit
                                 : eventArgs.DisplayWeight.Properties.Unit;

            return weightUnit;
        }

        /// <summary>
        /// For the display stream, the status always comes from the gross value, even when the net
        /// value supplies the number.
        /// </summary>
        private WeightStatus GetSampleWeightStatus(MainWeightUpdateEventArgs eventArgs)
        {
            WeightStatus weightStatus = _detectionReferenceStream == DetectWeightReferenceStream.GramWeight
                                    ? eventArgs.WeightInGram.Status
                                    : eventArgs.DisplayWeight.GrossValue.Status;

            return weightStatus;
        }

        /// <summary>
        /// Ok, Inexact and BelowMinWeight count as usable; any other status sends the sample to the
        /// handler's else branch.
        /// </summary>
        private static bool IsWeightValid(WeightStatus weightStatus, decimal? parsedValue)
        {
            var valid = (weightStatus == WeightStatus.Ok || weightStatus == WeightStatus.Inexact || weightStatus == WeightStatus.BelowMinWeight)
                      && parsedValue != null;

            return valid;
        }

        /// <summary>
        /// Maps each listed status to a detection result. Any other status throws
        /// ArgumentOutOfRangeException inside the worker task instead of producing a callback.
        /// </summary>
        private static DetectWeightResult GetWeightResult(WeightStatus value)
        {
            switch (value)
            {
                case WeightStatus.Inexact:
                case WeightStatus.Ok:
                case WeightStatus.BelowMinWeight:
                    return DetectWeightResult.Ok;

                case WeightStatus.TypeOver:
                case WeightStatus.Overload:
                    return DetectWeightResult.Overload;

                case WeightStatus.TypeUnder:
                case WeightStatus.Underload:
                    return DetectWeightResult.Underload;

                case WeightStatus.Undefined:
                case WeightStatus.Startup:
                    return DetectWeightResult.Error;

                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Recomputes only when nothing is cached or the target unit differs from the cached one.
        /// If the custom unit changes while the unit stays the same, the cached value is reused. A
        /// null result is stored, so the next call converts again.
        /// </summary>
        private decimal? ConvertThreshold(WeightUnit targetUnit, CustomUnitDefinition customUnit)
        {
            if (_convertedThresholdValue == null || _convertedThresholdUnit != targetUnit)
            {
                _convertedThresholdValue = _detectionThresholdUnit.ConvertTo(targetUnit, _detectionThreshold, customUnit);
                _convertedThresholdUnit = targetUnit;
            }

            return _convertedThresholdValue;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Evaluation has many checks but is not complex")]
        private bool CheckCondition(decimal value, decimal threshold)
        {
            var conditionSatisfied = false;
            // The first checked sample becomes the start value and stays until a Start method
            // clears it. Example: start 100 and threshold 5; PositiveDelta matches at 105 or more,
            // NegativeDelta at 95 or less, and AnyDelta at either.
            _startWeightValue = _startWeightValue ?? value;

            switch (_detectionMode)
            {
                case WeightDetectionMode.AnyDelta:

                    conditionSatisfied = value >= _startWeightValue + threshold ||
                                         value <= _startWeightValue - threshold;
                    break;

                case WeightDetectionMode.NegativeDelta:
                    conditionSatisfied = value <= _startWeightValue - threshold;
                    break;

                case WeightDetectionMode.PositiveDelta:
                    conditionSatisfied = value >= _startWeightValue + threshold;
                    break;

                // Example with threshold 10: previous 10 then 11 matches upward, and previous 10
                // then 9 matches downward. A value equal to the threshold never completes a
                // crossing by itself.
                case WeightDetectionMode.AnyTransition:
                    if (_previousWeightValue != null)
                    {
                        conditionSatisfied = _previousWeightValue.Value <= threshold && value > threshold ||
                                             _previousWeightValue.Value >= threshold && value < threshold;
                    }

                    break;

                case WeightDetectionMode.NegativeTransition:
                    if (_previousWeightValue != null)
                    {
                        conditionSatisfied = _previousWeightValue.Value >= threshold && value < threshold;
                    }

                    break;

                case WeightDetectionMode.PositiveTransition:
                    if (_previousWeightValue != null)
                    {
                        conditionSatisfied = _previousWeightValue.Value <= threshold && value > threshold;
                    }

                    break;

                // The absolute modes compare directly with the converted threshold, so even the
                // first sample can match.
                case WeightDetectionMode.BelowOrEqual:
                    conditionSatisfied = value <= threshold;
                    break;

                case WeightDetectionMode.AboveOrEqual:
                    conditionSatisfied = value >= threshold;
                    break;
            }

            // Recorded after every evaluation, whatever the mode. A mode missing from the switch
            // leaves the result false.
            _previousWeightValue = value;
            return conditionSatisfied;
        }
    }
}
