/*
 * Handles a web-service zero request for the balance. It first checks, under the service lock,
 * whether the current item workflow allows zeroing. It then starts either an environment-aware
 * zero or an immediate zero on the business worker. The environment-aware path blocks the calling
 * thread until the progress callback delivers the response. Limit and refusal exceptions thrown
 * along either path become failed adjustment responses instead of propagating.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    internal class ZeroCommand : TareZeroBaseCommand<ZeroRequest, ZeroResponse>
    {
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        private readonly bool _isLegalForTradeConfigured;

        private readonly IWorker _businessWorker;

        public ZeroCommand(
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
            IRemoteWeighingService weighingService,
            bool isLegalForTradeConfigured,
            IWorker businessWorker)
            : base(weighingService)
        {
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade;
            _isLegalForTradeConfigured = isLegalForTradeConfigured;
            _businessWorker = businessWorker;
        }

        public override ZeroResponse Execute(ZeroRequest request)
        {
            try
            {
                // The workflow check comes before any device call, so a refused zero never reaches
                // the weighing service.
                if (!IsZeroPossible())
                {
                    return CreateErrorReponse(TareZeroError.NotPossibleDueToCurrentWeighingWorkflowState);
                }

                // A missing ZeroImmediately flag is treated like false and selects the normal,
                // environment-aware zero.
                if (request.ZeroImmediately == null || !request.ZeroImmediately.Value)
                {
                    return this.Zero();
                }

                return this.ZeroImmediately();
            }
            catch (OutOfLimitException ole)
            {
                // Only Limit.Zero counts as too large; every other limit value is reported as too
                // small.
                AdjustmentState adjustmentState = ole.Limit == Limit.Zero
                                                      ? AdjustmentState.FailedZeroTooLarge
                                                      : AdjustmentState.FailedZeroTooSmall;
                return CreateResponseFromAdjustmentAndDetectionState(adjustmentState, null);
            }
            catch (OperationRefusedException)
            {
                // A refused operation is reported to the client as an unstable-weight failure.
                return CreateResponseFromAdjustmentAndDetectionState(
                    AdjustmentState.FailedUnstable, null);
            }
        }

        /// <summary>
        /// The delegate runs through SyncTaskHelper on the business worker. The outcome callback of
        /// the progress object stores the response in the captured local and signals the event.
        /// WaitOne has no timeout, so this method returns only once that callback has fired.
        /// </summary>
        private ZeroResponse Zero()
        {
            ZeroResponse response = null;

            using (var waitHandle = new AutoResetEvent(false))
            {
                var syncWorker = _businessWorker as ISyncWorker;
                SyncTaskHelper.Execute(syncWorker, delegate
                    {
                        var progress = new WeighingProcessProgress<EnvironmentAwareAdjustmentState>(
                            (p, outcome) =>
                                {
                                    // The callback's progress argument is cast back to the
                                    // environment-aware progress interface to build the response.
                                    response = CreateResponse((IWeighingProcessProgress<EnvironmentAwareAdjustmentState>)p, outcome);
                                    waitHandle.Set();
                                },
                            true,
                            true);

                        WeighingService.StartZeroEnvironmentAware(progress);
                    });

                waitHandle.WaitOne();
            }

            return response;
        }

        /// <summary>
        /// Once ZeroImmediately returns without an exception, the response is Done; no progress
        /// object is involved.
        /// </summary>
        private ZeroResponse ZeroImmediately()
        {
            if (_isLegalForTradeConfigured)
            {
                return CreateErrorResponse(WebServiceValidationResources.ZeroImmediateCannotBeExecutedOnLftBalance);
            }

            SyncTaskHelper.Execute(_businessWorker as ISyncWorker, delegate { this.WeighingService.ZeroImmediately(); });

            ZeroResponse response = CreateResponseFromAdjustmentAndDetectionState(AdjustmentState.Done, null);
            return response;
        }

        /// <summary>
        /// A null CurrentItemWorkflow means no item is running, so zero is allowed. Both reads of
        /// the workflow happen while the service lock is held.
        /// </summary>
        private bool IsZeroPossible()
        {
            using (var l = new LockScope(ServiceLock.Instance))
            {
                bool isZeroPossible = _weighingTaskApplicationFacade.CurrentItemWorkflow == null
                    || _weighingTaskApplicationFacade.CurrentItemWorkflow.IsZeroPossible;
                return isZeroPossible;
            }
        }
    }
}
