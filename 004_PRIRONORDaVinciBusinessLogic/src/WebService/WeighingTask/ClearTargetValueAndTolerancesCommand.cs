/*
 * Clears the target weight and both tolerances of the current weighing item on a web-service
 * request, all inside the service lock. The item changes only when a current task exists, its
 * current item is a weighing result item, and that item allows both a target weight and tolerances
 * to be set. In any other case the command returns an error and clears nothing.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;
using PRIRONOR.DaVinci.Base.Threading;
using Outcome = PRIRONOR.DaVinci.WebServiceContracts.Responses.Outcome;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.WeighingTask
{
    internal class ClearTargetValueAndTolerancesCommand : SyncCommand<ClearTargetValueAndTolerancesRequest, ClearTargetValueAndTolerancesResponse>
    {
        readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        public ClearTargetValueAndTolerancesCommand(IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
        {
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade;
        }

        public override ClearTargetValueAndTolerancesResponse Execute(ClearTargetValueAndTolerancesRequest request)
        {
            // The lock is held across both the check and the writes, and the using block releases
            // it on either return.
            using (new LockScope(ServiceLock.Instance))
            {
                Methods.Fundamentals.IWeighingResultItem currentItem = null;

                // The type test guards the cast. A null task or another item type leaves
                // currentItem null, which leads to the error path.
                if (_weighingTaskApplicationFacade.CurrentTask != null && _weighingTaskApplicationFacade.CurrentTask.CurrentItem is Methods.Fundamentals.IWeighingResultItem)
                {
                    currentItem = (Methods.Fundamentals.IWeighingResultItem) _weighingTaskApplicationFacade.CurrentTask.CurrentItem;
                }

                // Both flags must be true, so an item that takes a target weight but not
                // tolerances is rejected whole rather than partly cleared.
                if (currentItem == null || !currentItem.CanTargetWeightBeSet || !currentItem.CanTargetTolerancesBeSet)
                {
                    return new ClearTargetValueAndTolerancesResponse
                    {
                        Outcome = Outcome.Error,
                        ErrorMessage = WebServiceValidationResources.MethodTypeDoesNotSupportTargetWeightAndTolerance
                    };
                }

                // Null removes each value rather than setting it to zero.
                currentItem.TargetWeight = null;
                currentItem.LowerTolerance = null;
                currentItem.UpperTolerance = null;

                return new ClearTargetValueAndTolerancesResponse { Outcome = Outcome.Success };
            }
        }
    }
}
