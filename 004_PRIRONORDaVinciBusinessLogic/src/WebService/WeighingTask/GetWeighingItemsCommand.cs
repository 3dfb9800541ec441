/*
 * Returns the items of the currently active weighing task to a web-service caller, converted to
 * the contract format. Under the shared service lock it checks that a task with a method is active
 * and that the task carries results, then picks the items and runs each one through the injected
 * converter. Each refusal comes back as an error response with a localized message rather than as
 * an exception.
 */
using System;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.WeighingTask
{
    internal class GetWeighingItemsCommand : SyncCommand<GetWeighingItemsRequest, GetWeighingItemsResponse>
    {
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IWeighingResultItemConverter _weighingResultItemConverter;

        public GetWeighingItemsCommand(IWeighingTaskApplicationFacade weighingTaskApplicationFacade, IWeighingResultItemConverter weighingResultItemConverter)
        {
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade;
            _weighingResultItemConverter = weighingResultItemConverter;
        }

        #region Overrides of SyncCommand<GetWeighingItemsRequest,GetWeighingItemsResponse>

        /// <summary>
        /// Synchronisches Ausführen des Kommandos.
        /// </summary>
        /// <returns>Die zu übermittelnden Daten an den Aufrufer</returns>
        public override GetWeighingItemsResponse Execute(GetWeighingItemsRequest request)
        {
            // Holds ServiceLock.Instance for the whole read, the same lock
            // SetActiveWeighingItemCommand takes, so that command cannot run between the checks
            // and the conversion while this one holds it.
            using (new LockScope(ServiceLock.Instance))
            {
                var response = new GetWeighingItemsResponse { Outcome = Outcome.Success };

                if (_weighingTaskApplicationFacade.CurrentTask == null || _weighingTaskApplicationFacade.CurrentTask.Method == null)
                {
                    return CreateErrorResponse(WebServiceValidationResources.NoneWeighingTaskActive);
                }

                // Only tasks implementing IWeighingTaskWithResults expose result items; any other
                // task type gets its own error instead of an empty list.
                var weighingTaskWithResults = _weighingTaskApplicationFacade.CurrentTask as IWeighingTaskWithResults;
                if (weighingTaskWithResults == null)
                {
                    return CreateErrorResponse(WebServiceValidationResources.MethodTypeDoesNotSupportGetWeighingItems);
                }

                var isPredefinedItems = weighingTaskWithResults.Method.PredefinedItems;
                var isDensityDetermination = weighingTaskWithResults is IDensityDeterminationTask;
                // With predefined items or a density determination every item is sent, including
                // ones still without a result; otherwise only items whose HasResult is true.
                // OfType silently drops entries that are not IWeighingResultItem. Example: three
                // free items of which two are weighed yield two entries.
                var itemsToConvert = isPredefinedItems || isDensityDetermination
                    ? weighingTaskWithResults.Items.OfType<IWeighingResultItem>().ToList()
                    : weighingTaskWithResults.Items.OfType<IWeighingResultItem>().Where(item => item.HasResult).ToList();
                // An empty selection still gives a Success response with an empty array.
                response.WeighingItems = itemsToConvert.Select(item => _weighingResultItemConverter.Convert(item)).ToArray();

                return response;
            }
        }

        #endregion
    }
}
