/*
 * Clears the tare for a web service request. It first checks, under the service lock, whether the
 * current item workflow allows taring. If it does, it runs the clear-tare call through the
 * business worker and returns a success response. If taring is not allowed, or the call is refused
 * with an OperationRefusedException, it returns an error response: the workflow-state text in the
 * first case, the exception's message in the second.
 */
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.Base.Threading;


namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing
{
    internal class ClearPretareValueCommand : SyncCommand<ClearPretareValueRequest, ClearPretareValueResponse>
    {
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IRemoteWeighingService _weighingService;
        private readonly IWorker _businessWorker;

        public ClearPretareValueCommand(IWeighingTaskApplicationFacade weighingTaskApplicationFacade, IRemoteWeighingService weighingService, IWorker businessWorker)
        {
            _weighingTaskApplicationFacade =  ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");
            _weighingService =  ParameterHelper.ThrowIfNull(weighingService, "weighingService");
            _businessWorker =  ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
        }

        public override ClearPretareValueResponse Execute(ClearPretareValueRequest request)
        {
            try
            {
                if (! IsTarePossible())
                {
                    return CreateErrorResponse(WebServiceValidationResources.NotPossibleDueToCurrentWeighingWorkflowState);
                }

                // The clear-tare call is routed through the business worker as a sync task rather
                // than made directly on the request thread.
                SyncTaskHelper.Execute(_businessWorker as ISyncWorker, () => _weighingService.ClearTare());
                return CreateSuccessResponse();
            }
            catch (OperationRefusedException e)
            {
                return CreateErrorResponse(e.Message);
            }
        }

        private bool IsTarePossible()
        {
            // The service lock is held across both reads of CurrentItemWorkflow, so the null check
            // and the property read see the same workflow as long as writers take the same lock.
            using (new LockScope(ServiceLock.Instance))
            {
                // With no current item workflow, taring is always allowed; otherwise the
                // workflow's own IsTarePossible decides.
                return _weighingTaskApplicationFacade.CurrentItemWorkflow == null ||
                       _weighingTaskApplicationFacade.CurrentItemWorkflow.IsTarePossible;
            }
        }
    }
}
