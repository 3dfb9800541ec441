/*
 * Turns each captured weight result into at most one GetWeightAsyncNotification. On success it
 * stops the capture and converts the sample using the custom unit 1 definition. Timeout and error
 * set the matching outcome without a sample, and a cancellation sends nothing.
 */
using System;

using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;


namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing.GetWeight
{
    internal class GetWeightAsyncCommand : GetWeightBaseAsyncCommand<GetWeightAsyncRequest, GetWeightAsyncResponse, GetWeightAsyncNotification>
    {
        public GetWeightAsyncCommand(IRemoteWeighingService weighingService, ILoadcellSettings loadcellSettings, IWorker businessWorker)
                                      : base(weighingService, loadcellSettings, businessWorker)
        {}

        protected override void WeightCaptured(CaptureWeightResult captureWeightResult, FullWeightSample fullWeightSample)
        {
            var notification = new GetWeightAsyncNotification();
            switch (captureWeightResult)
            {
                case CaptureWeightResult.SuccessAndRunning:
                case CaptureWeightResult.SuccessAndFinished:
                    // Stopping after the first success keeps the continuous modes, Standard and
                    // WeightChange, from reporting further samples.
                    this.StopCapture();
                    // The definition of custom unit 1 names a sample shown in the custom unit, as
                    // the repeated command does.
                    CustomUnitDefinition customUnit = this.LoadcellSettings.GetCustomUnit(CustomUnit.CustomUnit1);
                    notification.WeightSample = WeighingTypesConverter.ToWeightSample(fullWeightSample, customUnit);
                    notification.Outcome = Outcome.Success;
                    break;

                case CaptureWeightResult.Timeout:
                    notification.Outcome = Outcome.Timeout;
                    break;

                case CaptureWeightResult.Error:
                    notification.Outcome = Outcome.Error;
                    break;

                // Cancellation ends the handling without a notification.
                case CaptureWeightResult.Canceled:
                    return;

                // Only reachable for a CaptureWeightResult value outside the five handled ones.
                default:
                    string message = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                   "Capture weight result {0} is not supported.",
                                                   captureWeightResult);
                    throw new ArgumentOutOfRangeException(message);
            }

            SendNotification(notification, true);
        }
    }
}
