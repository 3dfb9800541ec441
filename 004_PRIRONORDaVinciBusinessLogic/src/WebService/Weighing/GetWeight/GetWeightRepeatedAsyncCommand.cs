using System;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing.Types;
using System.Globalization;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing.GetWeight
{
    /// <summary>
    /// Command that implements the asynchronous weighing.
    /// Note: This class must have internal visibility because it is parameterized with internal types. Moq always builds classes in a new namespace and cannot access internal names in that case...
    /// </summary>
    internal class GetWeightRepeatedAsyncCommand
        : GetWeightBaseAsyncCommand<GetWeightRepeatedAsyncRequest, GetWeightRepeatedAsyncResponse, GetWeightRepeatedAsyncNotification>
    {
        #region C'tors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="weighingService">The <see cref="IRemoteWeighingService"/> to use for asynchronous weighing.</param>
        /// <param name="loadcellSettings">The settings for <see cref="LoadcellUnitOfMeasure"/>.</param>
        /// <param name="businessWorker">The <see cref="IWorker"/> to be used for business operations.</param>
        public GetWeightRepeatedAsyncCommand(IRemoteWeighingService weighingService, ILoadcellSettings loadcellSettings, IWorker businessWorker)
            : base(weighingService, loadcellSettings, businessWorker)
        {
        }
        #endregion

        #region Implementation of GetWeightBaseAsyncCommand

        /// <summary>
        /// Called when a weight has been captured.
        /// </summary>
        /// <param name="captureWeightResult">The result of one weighing operation step.</param>
        /// <param name="fullWeightSample">The weight sample.</param>
        protected override void WeightCaptured(CaptureWeightResult captureWeightResult, FullWeightSample fullWeightSample)
        {
            // One notification is built per captured weight; only the success cases fill in a
            // weight sample, the timeout and error cases carry just an outcome.
            GetWeightRepeatedAsyncNotification getWeightAsyncNotification = new GetWeightRepeatedAsyncNotification();
            CustomUnitDefinition customUnitDefinition;
            bool isLastNotificationForAsyncRequest;

            switch (captureWeightResult)
            {
                case CaptureWeightResult.SuccessAndRunning:
                case CaptureWeightResult.SuccessAndFinished:
                    // The sample is converted with the definition of CustomUnit1 read at each
                    // capture, so a change to that custom unit shows up in the next notification
                    // of a running request.
                    customUnitDefinition = LoadcellSettings.GetCustomUnit(CustomUnit.CustomUnit1);
                    getWeightAsyncNotification.WeightSample = fullWeightSample.ToWeightSample(customUnitDefinition);
                    getWeightAsyncNotification.Outcome = Outcome.Success;
                    break;
                case CaptureWeightResult.Timeout:
                    getWeightAsyncNotification.Outcome = Outcome.Timeout;
                    break;
                case CaptureWeightResult.Error:
                    getWeightAsyncNotification.Outcome = Outcome.Error;
                    break;
                // A canceled capture sends nothing at all, not even a final notification, so the
                // request is not closed through this method in that case.
                case CaptureWeightResult.Canceled:
                    return;
                default:
                    // Any capture result added later must get its own case here, otherwise every
                    // capture of that kind throws instead of notifying.
                    string message = string.Format(CultureInfo.InvariantCulture, "Capture weight result {0} is not supported.", captureWeightResult);
                    throw new ArgumentOutOfRangeException(message);
            }

            // Only SuccessAndRunning keeps the request open; finished, timeout and error each end
            // the stream with their notification.
            isLastNotificationForAsyncRequest = captureWeightResult != CaptureWeightResult.SuccessAndRunning;
            SendNotification(getWeightAsyncNotification, isLastNotificationForAsyncRequest);
        }
        #endregion
    }
}
