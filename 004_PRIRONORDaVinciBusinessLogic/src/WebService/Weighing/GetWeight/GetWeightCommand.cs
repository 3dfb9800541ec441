/*
 * Serves a weighing request synchronously. It builds a capture object from the request and rejects
 * the request if that object's validation fails or an adjustment is running. Otherwise it starts
 * capture and blocks on an auto-reset event until the capture callback or a cancel signals it, or
 * the timeout passes. The callback writes into the same response object that Execute returns, so
 * the caller sees whatever was stored before the event was set. Dispose releases the capture
 * object and the event only once.
 */
using System.Diagnostics.CodeAnalysis;

using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using System;
using System.Globalization;
using System.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing.GetWeight
{
	internal class GetWeightCommand : SyncCommand<GetWeightRequest, GetWeightResponse>, IDisposable
	{
		private const Int32 DefaultGetWeightTimeoutInSeconds = 120;

		private readonly IAdjustmentService _adjustmentService;

		private readonly IRemoteWeighingService _weighingService;

		private readonly ILoadcellSettings _loadcellSettings;

		private readonly IWorker _worker;

		/// <summary>
		/// Set by WeightCaptured or RequestCancel to release the wait in Execute; an AutoResetEvent
		/// clears itself after releasing one waiter.
		/// </summary>
		private AutoResetEvent _captureWeightCallbackEvent = new AutoResetEvent(false);

		private ICaptureWeight _captureWeight;

		private volatile Boolean _disposed;

		public GetWeightCommand(IRemoteWeighingService weighingService, IAdjustmentService adjustmentService, ILoadcellSettings loadcellSettings, IWorker worker)
		{
			_weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
			_adjustmentService = ParameterHelper.ThrowIfNull(adjustmentService, "adjustmentService");
			_loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
			_worker = ParameterHelper.ThrowIfNull(worker, "worker");
		}

		public override GetWeightResponse Execute(GetWeightRequest request)
		{
			var response = new GetWeightResponse();
			// The delegate captures this call's response, so results reported from the capture
			// side land in the object that Execute later returns.
			_captureWeight = CaptureWeightFactory.CreateCaptureWeight(request, _weighingService, _loadcellSettings, _worker,
			                                                          delegate(CaptureWeightResult captureWeightResult,
			                                                                   FullWeightSample fullWeightSample)
				{ WeightCaptured(captureWeightResult, fullWeightSample, response); });

			String captureWeightValidationError = _captureWeight.Validate();
			if (!String.IsNullOrEmpty(captureWeightValidationError))
			{
				response.Outcome = Outcome.Error;
				response.ErrorMessage = captureWeightValidationError;
				return response;
			}

			if (_adjustmentService.IsExecuting)
			{
				String commandExecutionNotPossibleValidationError = StringHelper.Format(WebServiceValidationResources.CommandExecutionNotPossible,
				                                                                        WebServiceValidationResources.AdjustmentIsRunning);
				response.Outcome = Outcome.Error;
				response.ErrorMessage = commandExecutionNotPossibleValidationError;
				return response;
			}

			// With no timeout in the request, 120 seconds gives 120000 ms; checked turns a product
			// beyond Int32 range (more than 2147483 seconds) into an OverflowException instead of
			// a wrapped value.
			var timeoutInMilliseconds = checked(1000 * (request.TimeoutInSeconds.HasValue
			                                     	? request.TimeoutInSeconds.Value
			                                     	: DefaultGetWeightTimeoutInSeconds));

			_captureWeight.StartCapture();
			// Only a missed signal sets Timeout here; otherwise the response carries what the
			// callback wrote, and after a cancel the Outcome stays as constructed.
			if(!_captureWeightCallbackEvent.WaitOne(timeoutInMilliseconds, exitContext: false))
			{
				response.Outcome = Outcome.Timeout;
			}
			return response;
		}

		private void WeightCaptured(CaptureWeightResult captureWeightResult, FullWeightSample fullWeightSample,
		                            GetWeightResponse response)
		{
			switch (captureWeightResult)
			{
				case CaptureWeightResult.SuccessAndRunning:
				case CaptureWeightResult.SuccessAndFinished:
					// Capture is stopped after the first successful sample even when the device
					// reports it is still running, so one request yields one sample.
					_captureWeight.StopCapture();
					// The sample is converted using the first custom unit definition held in the
					// load cell settings.
					CustomUnitDefinition customUnit = _loadcellSettings.GetCustomUnit(CustomUnit.CustomUnit1);
					response.WeightSample = WeighingTypesConverter.ToWeightSample(fullWeightSample, customUnit);
					response.Outcome = Outcome.Success;
					break;
				case CaptureWeightResult.Timeout:
					response.Outcome = Outcome.Timeout;
					break;
				case CaptureWeightResult.Error:
					response.Outcome = Outcome.Error;
					break;
				case CaptureWeightResult.Canceled:
					// Returns without signalling, because RequestCancel sets the event itself
					// after stopping capture.
					return;
				default:
					throw new NotSupportedException(String.Format(CultureInfo.InvariantCulture, "captureWeightResult: {0}",
					                                              captureWeightResult.ToString()));
			}

			// Reached for the success, timeout and error results, waking the waiting Execute.
			_captureWeightCallbackEvent.Set();
		}

		public override void RequestCancel()
		{
			// Expects Execute to have assigned _captureWeight already; setting the event ends the
			// wait without a timeout outcome.
			_captureWeight.StopCapture();
			_captureWeightCallbackEvent.Set();
		}

		#region IDisposable members
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_captureWeightCallbackEvent")]
		private void Dispose(Boolean disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					// The flag is set before resources are released, so a second Dispose call
					// finds it set and does nothing.
					_disposed = true;

					if (_captureWeight != null)
					{
						_captureWeight.Dispose();
						_captureWeight = null;
					}

					if (_captureWeightCallbackEvent != null)
					{
						DisposeHelper.Dispose(_captureWeightCallbackEvent);
						_captureWeightCallbackEvent = null;
					}
				}
			}
		}
		#endregion
	}
}
