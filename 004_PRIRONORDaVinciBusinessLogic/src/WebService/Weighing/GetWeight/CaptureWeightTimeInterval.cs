/*
 * Captures one mean weight over a time window. StartCapture queues CreateMeanValueResult on the
 * business worker with an optional delay and a required duration, and the result callback reports
 * the mapped state and display weight once, then clears _running. StopCapture cancels a
 * measurement still in progress. Validate requires a duration between 1 and 3600 and a weighing
 * service that can create mean values. StartCapture throws if the duration is missing.
 */
using System;
using System.Globalization;

using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;


namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing.GetWeight
{
    internal class CaptureWeightTimeInterval : CaptureWeight
    {
        private readonly object _lock = new object();
        private readonly IWorker _businessWorker;
        /// <summary>
        /// Optional; StartCapture treats a missing delay as 0.
        /// </summary>
        private readonly int? _timeIntervalCaptureDelay;
        private readonly int? _timeIntervalCaptureDuration;
        private bool _running;

        public CaptureWeightTimeInterval(IRemoteWeighingService weighingService, ILoadcellSettings loadcellSettings,
                                         IWorker businessWorker, Action<CaptureWeightResult,
                                         FullWeightSample> weightCapturedCallback,
                                         int? timeIntervalCaptureDelay, int? timeIntervalCaptureDuration)
            : base(weighingService, loadcellSettings, weightCapturedCallback)
        {
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
            _timeIntervalCaptureDelay = timeIntervalCaptureDelay;
            _timeIntervalCaptureDuration = timeIntervalCaptureDuration;
        }

        public override string Validate()
        {
            string errorMessage = WebServiceValidation.ValidateMandatoryValue("TimeIntervalCaptureDuration", _timeIntervalCaptureDuration);
            if (errorMessage == null)
            {
                // Runs only once the duration is present, checking it against the bounds 1 and
                // 3600.
                errorMessage = WebServiceValidation.Validate("TimeIntervalCaptureDuration", () => ValidationHelper.ValidateDecimalValue(_timeIntervalCaptureDuration.Value, 1m, 3600m));
                // Mean-value support is checked only after the duration has passed, and the error
                // is reported against WeighingCaptureMode rather than the duration.
                if (errorMessage == null && (!WeighingService.IsCreateMeanValueResultAvailable))
                {
                    errorMessage = WebServiceValidation.GetFormatedParameterError("WeighingCaptureMode", WebServiceValidationResources.TimeIntervalIsNotAvailable);
                }
            }

            return errorMessage;
        }

        public override void StartCapture()
        {
            if (!_timeIntervalCaptureDuration.HasValue)
            {
                throw new InvalidOperationException("TimeIntervalCaptureDuration object must have a value.");
            }

            lock (_lock)
            {
                if (_running)
                {
                    return;
                }

                _running = true;

                // The checked cast throws OverflowException for a delay outside 0 to 65535, for
                // example -1 or 70000; the delay itself is not covered by Validate.
                ushort timeIntervalCaptureDelay = _timeIntervalCaptureDelay.HasValue ? checked((ushort)_timeIntervalCaptureDelay.Value) : (ushort)0;

                // The duration is cast inside the queued task, so an out-of-range duration would
                // fail on the worker; after Validate it is at most 3600 and fits a ushort.
                _businessWorker.DoTask(() => WeighingService.CreateMeanValueResult(timeIntervalCaptureDelay, checked((ushort)_timeIntervalCaptureDuration.Value),
                                                                                  result =>
                                                                                      {
                                                                                          MainResult mainResult = result.MainResult;
                                                                                          WeightCapturedCallback(GetWeightResult(mainResult.Properties.State), mainResult.DisplayWeight);
                                                                                          // The callback above runs while _running is still
                                                                                          // true, so a StopCapture made from it still calls
                                                                                          // CancelMeanValueResult. Clearing the flag
                                                                                          // afterwards lets a later StartCapture queue a new
                                                                                          // measurement.
                                                                                          lock (_lock)
                                                                                          {
                                                                                              if (_running)
                                                                                              {
                                                                                                  _running = false;
                                                                                              }
                                                                                          }
                                                                                      }));
            }
        }

        public override void StopCapture()
        {
            lock (_lock)
            {
                if (_running)
                {
                    _running = false;
                    // Called only while a measurement is marked running, so a stop after the
                    // result arrived does nothing.
                    WeighingService.CancelMeanValueResult();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                StopCapture();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Ok maps to SuccessAndFinished because one mean value ends the capture. Cancel maps to
        /// Canceled and Overtime to Timeout. Undefined, NotAvailable and Overrun map to Error, and
        /// any other state throws.
        /// </summary>
        private static CaptureWeightResult GetWeightResult(ResultState resultState)
        {
            switch (resultState)
            {
                case ResultState.Ok:
                    return CaptureWeightResult.SuccessAndFinished;
                case ResultState.Cancel:
                    return CaptureWeightResult.Canceled;
                case ResultState.Overtime:
                    return CaptureWeightResult.Timeout;
                case ResultState.Undefined:
                case ResultState.NotAvailable:
                case ResultState.Overrun:
                    return CaptureWeightResult.Error;
                default:
                    string message = String.Format(CultureInfo.InvariantCulture, "Result state {0} is not supported.", resultState);
                    throw new ArgumentOutOfRangeException(message);
            }
        }
    }
}
