/*
 * Captures weights whenever the displayed weight changes by a given threshold, using a
 * DetectWeightHandler that runs continuous detection on the worker. Validate checks the three
 * request values that StartCapture later requires, and StartCapture throws if any of them is
 * missing, so Validate is meant to run first. A _running flag guarded by _lock makes repeated
 * starts and stops harmless. Stopping cancels detection and disposes the handler once cancellation
 * completes. Each detection result is mapped to a CaptureWeightResult and passed, with its sample,
 * to the callback held by the base class.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Common;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using WeightDetectionMode = PRIRONOR.DaVinci.WebServiceContracts.Weighing.WeightDetectionMode;


namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing.GetWeight
{
    internal class CaptureWeightChange : CaptureWeight
    {
        private readonly object _lock = new object();
        private bool _running;
        private readonly IWorker _worker;
        /// <summary>
        /// Created anew on each start, and cleared only by the callback that runs after
        /// cancellation.
        /// </summary>
        private IDetectWeightHandler _detectWeightHandler;
        private readonly WeightDetectionMode? _weightDetectionMode;
        private readonly decimal? _weightChangeThreshold;
        private readonly Unit? _weightChangeThresholdUnit;

        public CaptureWeightChange(IRemoteWeighingService weighingService, ILoadcellSettings loadcellSettings, IWorker worker,
                                   Action<CaptureWeightResult, FullWeightSample> weightCapturedCallback,
                                   WeightDetectionMode? weightDetectionMode,
                                   decimal? weightChangeThreshold,
                                   Unit? weightChangeThresholdUnit)
            : base(weighingService, loadcellSettings, weightCapturedCallback)
        {
            _worker = ParameterHelper.ThrowIfNull(worker, "worker");
            _weightDetectionMode = weightDetectionMode;
            _weightChangeThreshold = weightChangeThreshold;
            _weightChangeThresholdUnit = weightChangeThresholdUnit;
        }

        public override string Validate()
        {
            string errorMessage = WebServiceValidation.ValidateMandatoryValue("WeightDetectionMode", _weightDetectionMode);
            if (errorMessage != null)
            {
                return errorMessage;
            }

            errorMessage = WebServiceValidation.ValidateMandatoryValue("WeightChangeThreshold", _weightChangeThreshold);
            if (errorMessage != null)
            {
                return errorMessage;
            }

            errorMessage = WebServiceValidation.ValidateMandatoryValue("WeightChangeThresholdUnit", _weightChangeThresholdUnit);
            if (errorMessage != null)
            {
                return errorMessage;
            }

            // Unit.Automatic is rejected as a threshold unit, and the error names that value; any
            // other unit passes.
            if (_weightChangeThresholdUnit.HasValue && _weightChangeThresholdUnit.Value == Unit.Automatic)
            {
                errorMessage = WebServiceValidation.GetFormatedParameterError("WeightChangeThresholdUnit", WebServiceValidationResources.WeightUnitNotSupported, Unit.Automatic);
                return errorMessage;
            }

            return null;
        }

        public override void StartCapture()
        {
            if ( ! _weightDetectionMode.HasValue)
            {
                throw new InvalidOperationException("WeightDetectionMode object must have a value.");
            }

            if (! _weightChangeThreshold.HasValue)
            {
                throw new InvalidOperationException("WeightChangeThreshold object must have a value.");
            }

            if (! _weightChangeThresholdUnit.HasValue)
            {
                throw new InvalidOperationException("WeightChangeThresholdUnit object must have a value.");
            }

            lock (_lock)
            {
                // A second start while detection is already running is ignored, so no second
                // handler is created.
                if (_running)
                {
                    return;
                }

                _running = true;

                _detectWeightHandler = new DetectWeightHandler(WeighingService, _worker);

                // Detection compares against the display weight stream and keeps running after
                // each hit, which is why a successful result maps to SuccessAndRunning rather than
                // to a finished state.
                _detectWeightHandler.StartContinuousDetectionIgnoreOverUnderload(WeighingTypesConverter.ToBlService(_weightDetectionMode.Value),
                                                       _weightChangeThreshold.Value,
                                                       UnitConverter.ToBlService(_weightChangeThresholdUnit.Value),
                                                       DetectWeightReferenceStream.DisplayWeight,
                                                       WeightDetectedCallback);
            }
        }

        public override void StopCapture()
        {
            lock (_lock)
            {
                if (_running)
                {
                    _running = false;

                    // Disposal is deferred to the callback passed to CancelDetection, so the
                    // handler is released after cancellation instead of while detection may still
                    // be active; the null check skips disposal if the field was already cleared.
                    _detectWeightHandler.CancelDetection(() =>
                    {
                        if (_detectWeightHandler != null)
                        {
                            _detectWeightHandler.Dispose();
                            _detectWeightHandler = null;
                        }
                    });
                };
            }
        }

        /// <summary>
        /// The handler is not disposed directly here: StopCapture disposes it through the
        /// cancellation callback, and the suppression covers that.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_detectWeightHandler")]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                StopCapture();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs on whatever thread the handler reports from and forwards to the base callback
        /// without taking _lock.
        /// </summary>
        private void WeightDetectedCallback(DetectWeightResult detectWeightResult, FullWeightSample fullWeightSample)
        {
            CaptureWeightResult captureWeightResult = GetCaptureWeightResult(detectWeightResult);
            this.WeightCapturedCallback(captureWeightResult, fullWeightSample);
        }

        /// <summary>
        /// Example: Ok yields SuccessAndRunning, Canceled yields Canceled, and Undefined, Overload,
        /// Underload and Error all yield Error. Any other value throws ArgumentOutOfRangeException.
        /// </summary>
        private static CaptureWeightResult GetCaptureWeightResult(DetectWeightResult detectWeightResult)
        {
            switch (detectWeightResult)
            {
                case DetectWeightResult.Ok:
                    return CaptureWeightResult.SuccessAndRunning;
                case DetectWeightResult.Canceled:
                    return CaptureWeightResult.Canceled;
                case DetectWeightResult.Undefined:
                case DetectWeightResult.Overload:
                case DetectWeightResult.Underload:
                case DetectWeightResult.Error:
                    return CaptureWeightResult.Error;
                default:
                    string message = String.Format(CultureInfo.InvariantCulture, "Detect weight result {0} is not supported.", detectWeightResult);
                    throw new ArgumentOutOfRangeException(message);
            }
        }
    }
}
