/*
 * Chooses the capture strategy for a get-weight request from its WeighingCaptureMode and passes it
 * the weighing service, settings, worker and result callback. Stable and Standard share one class,
 * told apart by a flag, while TimeInterval and WeightChange receive their mode-specific request
 * values unchecked. Those values are only checked later by the returned object's Validate.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
using PRIRONOR.Spectra.BaseFramework.Threading;


namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing.GetWeight
{
    internal class CaptureWeightFactory
    {
        /// <summary>
        /// The single-string ArgumentOutOfRangeException constructor used below treats its argument
        /// as the parameter name; the suppression covers that use.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
        public static ICaptureWeight CreateCaptureWeight(GetWeightBaseRequest request, IRemoteWeighingService weighingService,
                                                         ILoadcellSettings loadcellSettings, IWorker businessWorker,
                                                         Action<CaptureWeightResult, FullWeightSample> weightCapturedCallback)
        {
            // A request without a capture mode is handled as Stable.
            WeighingCaptureMode weighingCaptureMode = request.WeighingCaptureMode.HasValue
                                                                ? request.WeighingCaptureMode.Value
                                                                : WeighingCaptureMode.Stable;

            switch (weighingCaptureMode)
            {
                case WeighingCaptureMode.Stable:
                case WeighingCaptureMode.Standard:
                    // The flag is true only for Stable, so Standard reports samples whether or not
                    // they are stable.
                    bool isStableWeightRequested = (weighingCaptureMode == WeighingCaptureMode.Stable);
                    return new CaptureWeightStandard(weighingService, loadcellSettings, weightCapturedCallback, isStableWeightRequested);

                // The delay and duration are passed as nullable values; a missing duration is
                // reported by Validate and makes StartCapture throw.
                case WeighingCaptureMode.TimeInterval:
                    return new CaptureWeightTimeInterval(weighingService, loadcellSettings, businessWorker, weightCapturedCallback,
                                                         request.TimeIntervalCaptureDelay, request.TimeIntervalCaptureDuration);

                case WeighingCaptureMode.WeightChange:
                    return new CaptureWeightChange(weighingService, loadcellSettings, businessWorker, weightCapturedCallback,
                                                   request.WeightDetectionMode,
                                                   request.WeightChangeThreshold, request.WeightChangeThresholdUnit);

                // Only reachable for an enum value outside the four handled modes.
                default:
                    string message = string.Format(CultureInfo.InvariantCulture,
                                                   "Weighing capture mode {0} is not supported.",
                                                   weighingCaptureMode);
                    throw new ArgumentOutOfRangeException(message);
            }
        }
    }
}
