/*
 * Handles a web-service request that sets the target weight and its lower and upper tolerances on
 * the item currently being weighed. Under the shared service lock it checks three things in order:
 * the current task has results, its current item is a weighing result item, and that item accepts
 * both a target weight and tolerances. It then has the injected validator check the request
 * against the task's allowed units and the method's custom unit definition. Only after both checks
 * pass are the weights built and written to the item. Every rejection comes back as an Error
 * response rather than an exception.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Common;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.WeighingTask
{
    /// <summary>
    /// Represents a command for setting target value and tolerances on current item.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "The SetTargetValueAndTolerancesCommand must handle their own dependencies.")]
    internal class SetTargetValueAndTolerancesCommand : SyncCommand<SetTargetValueAndTolerancesRequest, SetTargetValueAndTolerancesResponse>
    {
        /// <summary>
        /// The weighing task application facade
        /// </summary>
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        /// <summary>
        /// The target value and tolerance validator
        /// </summary>
        private readonly ITargetValueAndTolerancesValidator _targetValueAndTolerancesValidator;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetTargetValueAndTolerancesCommand"/> class.
        /// </summary>
        /// <param name="weighingTaskApplicationFacade">The weighing task application facade.</param>
        /// <param name="targetValueAndTolerancesValidator">The target value and tolerances validator.</param>
        public SetTargetValueAndTolerancesCommand(IWeighingTaskApplicationFacade weighingTaskApplicationFacade, ITargetValueAndTolerancesValidator targetValueAndTolerancesValidator)
        {
            // The facade supplies the current task and item; the validator only reports a message
            // and never writes, so all changes happen in this class.
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade;
            _targetValueAndTolerancesValidator = targetValueAndTolerancesValidator;
        }

        /// <summary>
        /// Executes the webservice command.
        /// </summary>
        /// <param name="request">The SetTargetValueAndToleranceRequest.</param>
        /// <returns>The SetTargetValueAndToleranceResponse</returns>
        public override SetTargetValueAndTolerancesResponse Execute(SetTargetValueAndTolerancesRequest request)
        {
            // The whole read-check-write sequence runs under the service-wide lock, so the current
            // task and item cannot change between validation and the writes.
            using (new LockScope(ServiceLock.Instance))
            {
                IWeighingResultItem currentWeighingResultItem = null;
                // A task without results yields null here, which leaves the item null. That makes
                // the guard below return early, so weighingTaskWithResults is never null past that
                // guard.
                IWeighingTaskWithResults weighingTaskWithResults = _weighingTaskApplicationFacade.CurrentTask as IWeighingTaskWithResults;
                if (weighingTaskWithResults != null)
                {
                    currentWeighingResultItem = weighingTaskWithResults.CurrentItem as IWeighingResultItem;
                }

                // The item must allow both the target and the tolerances. An item that allows only
                // one of them is rejected as a whole.
                if (currentWeighingResultItem == null || !currentWeighingResultItem.CanTargetWeightBeSet || !currentWeighingResultItem.CanTargetTolerancesBeSet)
                {
                    return CreateSetTargetValueAndToleranceResponseWithErrorMeessage(WebServiceValidationResources.MethodTypeDoesNotSupportTargetWeightAndTolerance);
                }

                // The same custom unit definition is used for validation and for building the
                // weights, so a request that passes validation is interpreted the same way when
                // applied.
                CustomUnitDefinition customUnitDefinition = weighingTaskWithResults.Method.CurrentCustomUnitDefinition;
                // Target units come from the task, but tolerance units come from the task's
                // method. An empty or null message means the request is acceptable.
                string validationMessage = _targetValueAndTolerancesValidator.ValidateTargetValueAndTolerances(request.TargetWeight, request.LowerTolerance, request.UpperTolerance, weighingTaskWithResults.AvailableTargetUnits,
                    weighingTaskWithResults.Method.AvailableToleranceUnits, customUnitDefinition);
                if (!string.IsNullOrEmpty(validationMessage))
                {
                    return CreateSetTargetValueAndToleranceResponseWithErrorMeessage(validationMessage);
                }

                // The writes happen only after every check has passed, so a rejected request
                // leaves the item unchanged.
                SetTargetAndTolerancesOnCurrentItem(request, customUnitDefinition, currentWeighingResultItem);
                return new SetTargetValueAndTolerancesResponse() { Outcome = WebServiceContracts.Responses.Outcome.Success };
            }
        }

        /// <summary>
        /// Sets the target and tolerances on current item.
        /// </summary>
        /// <param name="setTargetValueAndTolerancesRequest">The set target value and tolerances request.</param>
        /// <param name="customUnitDefinition">The custom unit definition.</param>
        /// <param name="currentItem">The current item.</param>
        private static void SetTargetAndTolerancesOnCurrentItem(SetTargetValueAndTolerancesRequest setTargetValueAndTolerancesRequest, CustomUnitDefinition customUnitDefinition, IWeighingResultItem currentItem)
        {
            // The target weight is always replaced. The request's unit is first mapped to the
            // business-logic unit by UnitConverter.ToBlService before the weight is created.
            Devices.Utilities.Weight targetWeight = Devices.Utilities.Weight.Create(setTargetValueAndTolerancesRequest.TargetWeight.Value, UnitConverter.ToBlService(setTargetValueAndTolerancesRequest.TargetWeight.Unit), customUnitDefinition);
            currentItem.TargetWeight = targetWeight;

            // A null tolerance is skipped and does not clear the item's existing value. A request
            // carrying only an upper tolerance changes the target and the upper tolerance, but
            // keeps the old lower tolerance.
            if (setTargetValueAndTolerancesRequest.LowerTolerance != null)
            {
                currentItem.LowerTolerance = Devices.Utilities.Weight.Create(setTargetValueAndTolerancesRequest.LowerTolerance.Value, UnitConverter.ToBlService(setTargetValueAndTolerancesRequest.LowerTolerance.Unit), customUnitDefinition);
            }

            if (setTargetValueAndTolerancesRequest.UpperTolerance != null)
            {
                currentItem.UpperTolerance = Devices.Utilities.Weight.Create(setTargetValueAndTolerancesRequest.UpperTolerance.Value, UnitConverter.ToBlService(setTargetValueAndTolerancesRequest.UpperTolerance.Unit), customUnitDefinition);
            }
        }

        /// <summary>
        /// Creates the set target value and tolerance response with error meessage.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <returns>The SetTargetValueAndToleranceResponse.</returns>
        private static SetTargetValueAndTolerancesResponse CreateSetTargetValueAndToleranceResponseWithErrorMeessage(string errorMessage)
        {
            // Both failure paths in Execute share this shape: Outcome Error plus the message text.
            return new SetTargetValueAndTolerancesResponse() { Outcome = WebServiceContracts.Responses.Outcome.Error, ErrorMessage = errorMessage };
        }
    }
}
