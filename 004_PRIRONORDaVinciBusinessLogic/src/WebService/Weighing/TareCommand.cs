using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Linq;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing
{
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	internal class TareCommand : TareZeroBaseCommand<TareRequest, TareResponse>
	{
		private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
		private readonly bool _isLegalForTradeConfigured;
		private readonly IWorker _businessWorker;

		public TareCommand(IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
			IRemoteWeighingService weighingService, bool isLegalForTradeConfigured, IWorker businessWorker) : base(weighingService)
		{
			_weighingTaskApplicationFacade = weighingTaskApplicationFacade;
			_isLegalForTradeConfigured = isLegalForTradeConfigured;
			_businessWorker = businessWorker;
		}

		public override TareResponse Execute(TareRequest request)
		{
			try
			{
				if (!IsTarePossible())
				{
					// Tare through the MT-RPC Weighing TareValueFeature will request the last weighing value from the balance. DaVinci JOBS 
					// that are in editing mode (DataEntryParameters) set the weighing value as much later as possible, just before saving the deviceData 
					// or after the user commits. Both in GLP and TaskManager balances. So for DaVinci the value of a potential DataEntryParameter
					// weighing value is lost and will be always 0.
					// The result is that TareValueContainer.TryTare fails with DAVINCI_WEIGHT_WITH_PRECISION_LOWER_THAN_ZERO.
					// Changing this at code level would mean that the UI and General VirtualBalance scenarios also shouldn't allow Tare.
					// Fixing this communicating DaVinci at MT-RPC level would imply that MT-RPC controllers should know that a DataEntry
					// value is being edited and should have access to  all DataEntryParameters of the current workflow.
					// This is too much for just allowing Tare though RemoteClient (WeighingService).
					return CreateErrorReponse(TareZeroError.WeighingMethodDoesNotAllowTare);
				}

				// A missing TareImmediately flag is treated as false, so the default is the tare
				// that waits for stable conditions.
				if (!request.TareImmediately.HasValue || !request.TareImmediately.Value)
				{
					return Tare();
				}

				return TareImmediately();
			}
			catch (PRIRONOR.DaVinci.Devices.Loadcell.OutOfLimitException ex)
			{
				// Only Limit.Max maps to the above-max state; every other limit value is reported
				// as below the minimum operational limit.
				var outOfLimitAdjustmentState = ex.Limit == Limit.Max
													? AdjustmentState.WeighingAboveMaxOperationalLimit
													: AdjustmentState.WeighingBelowMinOperationalLimit;

				return CreateResponseFromAdjustmentAndDetectionState(outOfLimitAdjustmentState, null);
			}
			catch (PRIRONOR.DaVinci.Devices.Loadcell.OperationRefusedException)
			{
				// A refused loadcell operation is reported as a legal-for-trade adjustment state
				// rather than rethrown.
				return CreateResponseFromAdjustmentAndDetectionState(AdjustmentState.WeighingNotAdjustedLegalForTrade, null);
			}
		}

		private TareResponse Tare()
		{
			TareResponse response = null;

			// The tare is started on the business worker and finishes through a callback, so this
			// thread blocks on the event until the callback has stored the response.
			using (var waitHandle = new AutoResetEvent(false))
			{
				var syncWorker = _businessWorker as ISyncWorker;

				SyncTaskHelper.Execute(syncWorker, () =>
				{
					var weighingProcessProgress = new WeighingProcessProgress<EnvironmentAwareAdjustmentState>(
						new ProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareAdjustmentState,
							WeighingProcessAbortReason>.ProcessFinishedNotifier(
							(progress, outcome) =>
							{
								// The response must be assigned before Set; the waiting thread
								// reads it as soon as the event is signalled.
								response = CreateResponse((IWeighingProcessProgress<EnvironmentAwareAdjustmentState>)progress, outcome);

								waitHandle.Set();
							}), true, true);

					WeighingService.StartTareEnvironmentAware(weighingProcessProgress);
				});

				// Waits with no timeout, so this returns only once the process reports an outcome,
				// including a cancelled one.
				waitHandle.WaitOne();
			}

			return response;
		}

		private TareResponse TareImmediately()
		{
			// On a legal-for-trade balance immediate tare is rejected and the balance is left
			// untouched.
			if (_isLegalForTradeConfigured)
			{
				return CreateErrorResponse(WebServiceValidationResources.TareImmediateCannotBeExecutedOnLftBalance);
			}

			SyncTaskHelper.Execute(_businessWorker as ISyncWorker, () => WeighingService.TareImmediately());

			// Success is reported as WeighingAdjusted with no detection status, since no stability
			// check runs here.
			return CreateResponseFromAdjustmentAndDetectionState(AdjustmentState.WeighingAdjusted, null);
		}

		private bool IsTarePossible()
		{
			// The current item workflow is read under the service lock so it cannot change between
			// the null check and the IsTarePossible read.
			using (new Base.Threading.LockScope(Base.Threading.ServiceLock.Instance))
			{
				// With no workflow running, tare is always allowed.
				return _weighingTaskApplicationFacade.CurrentItemWorkflow == null || _weighingTaskApplicationFacade.CurrentItemWorkflow.IsTarePossible;
			}
		}
	}
}
