/*
 * Base for asynchronous get-weight commands. Execute builds a capture object from the request
 * through CaptureWeightFactory, validates it, starts it only if validation passed, and returns a
 * response built from the validation text. Captured results reach derived classes through the
 * abstract WeightCaptured, which is handed to the factory as the callback. Cancel and StopCapture
 * forward to that capture object, so they depend on Execute having run, and Dispose releases it
 * once.
 */
using System;

using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Notification;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.WebServiceContracts.Notification;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;


namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing.GetWeight
{
    internal abstract class GetWeightBaseAsyncCommand<TRequest, TResponse, TNotification> : AsyncCommand<TRequest, TResponse, TNotification>, IDisposable
        where TRequest : GetWeightBaseRequest
        where TResponse : AsynchronousResponse, new()
        where TNotification : AsynchronousNotification

    {
        private readonly IRemoteWeighingService _weighingService;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly IWorker _businessWorker;
        /// <summary>
        /// Set by each Execute call, and set back to null by Dispose.
        /// </summary>
        private ICaptureWeight _captureWeight;
        /// <summary>
        /// Volatile, so a Dispose on another thread sees the flag set by an earlier one.
        /// </summary>
        private volatile bool _disposed;

        protected GetWeightBaseAsyncCommand(IRemoteWeighingService weighingService, ILoadcellSettings loadcellSettings,
                                            IWorker businessWorker)
        {
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
            _loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
        }

        protected ILoadcellSettings LoadcellSettings
        {
            get { return _loadcellSettings; }
        }

        /// <summary>
        /// Requires the capture object created by Execute; it is also called from WeightCaptured
        /// while the capture is delivering results.
        /// </summary>
        protected void StopCapture()
        {
            _captureWeight.StopCapture();
        }

        protected override TResponse Execute(TRequest request, INotificationProducer notificationProducer)
        {
            // A repeated Execute replaces the stored capture object without stopping or disposing
            // the previous one.
            _captureWeight = CaptureWeightFactory.CreateCaptureWeight(request, _weighingService, _loadcellSettings, _businessWorker, WeightCaptured);

            string validationResult = _captureWeight.Validate();
            // A null or empty validation text means the capture is started; any other text leaves
            // it unstarted and goes into the response.
            if (string.IsNullOrEmpty(validationResult))
            {
                _captureWeight.StartCapture();
            }

            return CreateResponse(validationResult);
        }

        protected override bool Cancel()
        {
            // Cancellation is always reported as accepted once the capture is asked to stop.
            _captureWeight.StopCapture();
            return true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // The flag is set only on the disposing path, which is the only path this
                    // class takes, so a second Dispose skips the release.
                    _disposed = true;

                    if (_captureWeight != null)
                    {
                        _captureWeight.Dispose();
                        _captureWeight = null;
                    }
                }
            }
        }

        protected abstract void WeightCaptured(CaptureWeightResult captureWeightResult, FullWeightSample fullWeightSample);
    }
}
