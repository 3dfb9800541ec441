/*
 * Serves tare and zero commands built on an IRemoteWeighingService that the constructor requires
 * and keeps for the command's lifetime. RequestCancel forwards to the service's cancel call, and
 * CreateResponse turns a finished environment-aware weighing process into a response. A process
 * that did not succeed goes to CreateFailedResponse without its result being read. A successful
 * one passes its adjustment state and an optional detection status to
 * CreateResponseFromAdjustmentAndDetectionState.
 */
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing
{
	/// <summary>
	/// Base command for tare and zero functionality. This class provides default implementation for RequestCancel and a utility
	/// method CreateResponse.
	/// </summary>
	/// <typeparam name="TRequest">Request parameter type.</typeparam>
	/// <typeparam name="TResponse">Response type.</typeparam>
	internal abstract partial class TareZeroBaseCommand<TRequest, TResponse> : SyncCommand<TRequest, TResponse>
		where TRequest : BaseRequest
		where TResponse : TareZeroBaseResponse, new()
	{
		protected IRemoteWeighingService WeighingService { get; private set; }

		protected TareZeroBaseCommand(IRemoteWeighingService weighingService)
		{
			// ThrowIfNull returns the value it checks, so the guard and the assignment happen in
			// one step.
			WeighingService = weighingService.ThrowIfNull("weighingService");
		}

		public override void RequestCancel()
		{
			// The call takes no argument naming this command's process, so it acts on the
			// environment-aware weighing of the whole service.
			WeighingService.CancelEnvironmentAwareWeighing();
		}

		protected static TResponse CreateResponse(
			IWeighingProcessProgress<EnvironmentAwareAdjustmentState> weighingProcessProgress,
			ProcessOutcome processOutcome)
		{
			// ProcessResult is read only on success; every other outcome is handed on together
			// with the progress object.
			if (processOutcome != ProcessOutcome.Success)
			{
				return CreateFailedResponse(weighingProcessProgress, processOutcome);
			}

			var adjustmentState = weighingProcessProgress.ProcessResult.AdjustmentState;
			// StaticDetectionResult is nullable. When it has no value, a null detection status is
			// passed on, as TareCommand also does on its exception paths.
			var detectionStatus = weighingProcessProgress.ProcessResult.StaticDetectionResult.HasValue
									? (DetectionStatus?)weighingProcessProgress.ProcessResult.StaticDetectionResult.Value.State
									: null;

			return CreateResponseFromAdjustmentAndDetectionState(adjustmentState, detectionStatus);
		}
	}
}
