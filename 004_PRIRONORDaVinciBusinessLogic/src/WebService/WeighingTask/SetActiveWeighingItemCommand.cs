/*
 * Lets a web-service caller choose which predefined item of the active weighing task becomes the
 * current one, addressing it by its one-based position in the result protocol. Under the shared
 * service lock it checks that a task with a method is active and uses predefined items, turns the
 * position into a zero-based index, looks the item up and hands it to the task's SetCurrentItem.
 * Every refusal is returned as an error response carrying a localized message.
 */
using System;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.WeighingTask
{
    internal class SetActiveWeighingItemCommand : SyncCommand<SetActiveWeighingItemRequest, SetActiveWeighingItemResponse>
    {
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        public SetActiveWeighingItemCommand(IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
        {
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade;
        }

        #region Overrides of SyncCommand<SetActiveWeighingItemRequest,SetActiveWeighingItemResponse>

        /// <summary>
        /// Synchronisches Ausführen des Kommandos.
        /// </summary>
        /// <returns>Die zu übermittelnden Daten an den Aufrufer</returns>
        public override SetActiveWeighingItemResponse Execute(SetActiveWeighingItemRequest setActiveWeighingItemRequest)
        {
            // Taken for the whole command, so the item list cannot be reordered by
            // GetWeighingItemsCommand or another call between lookup and activation.
            using (new LockScope(ServiceLock.Instance))
            {
                var response = new SetActiveWeighingItemResponse { Outcome = Outcome.Success };

                if (_weighingTaskApplicationFacade.CurrentTask == null || _weighingTaskApplicationFacade.CurrentTask.Method == null)
                {
                    return CreateErrorResponse(WebServiceValidationResources.NoneWeighingTaskActive);
                }

                var weighingTaskWithResults = _weighingTaskApplicationFacade.CurrentTask as IWeighingTaskWithResults;
                // Selecting by position is only permitted when the method has predefined items; a
                // task lacking results is refused with the same message.
                if (weighingTaskWithResults == null || !weighingTaskWithResults.Method.PredefinedItems)
                {
                    return
                        CreateErrorResponse(
                            WebServiceValidationResources.SetActiveWeighingItemNotAllowedForMethodWithoutPredefinedItems);
                }

                // checked makes an underflow of the subtraction throw OverflowException instead of
                // wrapping around. Example: protocol number 3 gives index 2.
                var indexOfItemToActivate = checked(setActiveWeighingItemRequest.NumberOfItemInResultProtocol - 1); // Deswegen -1, weil die Positionen in der Resultatprotokollliste immer um 1 größer sind als die Indizes welche intern verwendet werden
                // Cast, unlike OfType, throws if any entry is not an IWeighingResultItem. Each
                // item's position from Items.IndexOf is compared with the wanted index, so a
                // number beyond the end of the list matches nothing and leads to the not-found
                // error below.
                var item = weighingTaskWithResults.Items.Cast<IWeighingResultItem>().SingleOrDefault(i => weighingTaskWithResults.Items.IndexOf(i) == indexOfItemToActivate);
                if (item == null)
                {
                    var errorMessage = String.Format(CultureInfo.InvariantCulture, WebServiceValidationResources.IndexNotFoundInResultProtocol, setActiveWeighingItemRequest.NumberOfItemInResultProtocol);
                    return CreateErrorResponse(errorMessage);
                }

                // Activates the item on the same task object that was checked above.
                _weighingTaskApplicationFacade.CurrentTask.SetCurrentItem(item);
                return response;
            }
        }

        #endregion
    }
}
