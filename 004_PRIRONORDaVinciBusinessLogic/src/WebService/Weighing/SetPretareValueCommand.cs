/*
 * Handles a request to set a pretare. It turns the requested value and unit into a WeightValue. If
 * the weighing task facade currently allows a pretare, it passes that value to the remote weighing
 * service's SetTare on the business worker and returns success. When pretare is not allowed, or
 * the service rejects the value with one of the two handled exceptions, the caller gets an error
 * response with a message instead of an exception.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Common;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.Base.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing
{
    /// <summary>
    /// This command processes a <see cref="SetPretareValueRequest"/>.
    /// </summary>
    internal class SetPretareValueCommand : SyncCommand<SetPretareValueRequest, SetPretareValueResponse>
    {
        #region Members

        /// <summary>
        /// Queried on every Execute; its CanSetPretareValue flag decides whether the tare is sent
        /// at all.
        /// </summary>
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        /// <summary>
        /// Performs the actual SetTare, which is only ever called through the business worker.
        /// </summary>
        private readonly IRemoteWeighingService _weighingService;
        private readonly IWorker _businessWorker;

        #endregion Members

        #region C'tor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="weighingTaskApplicationFacade">The <see cref="IWeighingTaskApplicationFacade"/>. It cannot be null.</param>
        /// <param name="weighingService">The <see cref="IRemoteWeighingService"/> used for weighing operation. It cannot be null.</param>
        /// <param name="businessWorker">Worker which executes the weighing action.</param>
        public SetPretareValueCommand(IWeighingTaskApplicationFacade weighingTaskApplicationFacade, IRemoteWeighingService weighingService, IWorker businessWorker)
        {
            // A null argument fails here at construction, so Execute uses these fields without
            // further checks.
            _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
        }
        #endregion C'tor

        #region Implementation of SyncCommand<SetPretareValueRequest, SetPretareValueResponse>

        /// <summary>
        /// Executes the <see cref="SetPretareValueRequest"/>.
        /// </summary>
        /// <param name="request">The <see cref="SetPretareValueRequest"/> to be executed.</param>
        /// <returns>The <see cref="SetPretareValueResponse"/>.</returns>
        public override SetPretareValueResponse Execute(SetPretareValueRequest request)
        {
            // These conversions happen before the try block, so an exception from them is not
            // turned into an error response. For example, a Value of 1.5 becomes the double 1.5,
            // paired with the converted unit.
            decimal pretareValue = request.Value;
            WeightUnit unitOfMeasure = request.Unit.ToBlService();
            WeightValue weightValue = new WeightValue { Weight = Convert.ToDouble(pretareValue), Unit = unitOfMeasure };

            try
            {
                // When this is false, the weighing service is never called and the caller gets the
                // generic "not possible" message filled in with the pretare-specific reason.
                if (_weighingTaskApplicationFacade.CanSetPretareValue)
                {
                    // SyncTaskHelper wraps SetTare in a function that returns 0 and hands it to
                    // the worker's DoSyncTask, so the tare is set as a task of the business
                    // worker; exceptions that come back out of that call are handled below.
                    SyncTaskHelper.Execute(_businessWorker as ISyncWorker, () => _weighingService.SetTare(weightValue));
                    return CreateSuccessResponse();
                }
                else
                {
                    return CreateErrorResponse(WebServiceValidationResources.CommandExecutionNotPossible.FormatInvariant(WebServiceValidationResources.PretareNotAvailableByMethod));
                }
            }
            catch (OutOfLimitException)
            {
                // A value outside the allowed limits maps to a fixed resource message rather than
                // to the exception text.
                return CreateErrorResponse(WebServiceValidationResources.PretareWeightOutOfLimit);
            }
            catch (OperationRefusedException e)
            {
                // For a refusal, the exception's own message is passed back to the caller.
                // Exception types other than these two are not caught here.
                return CreateErrorResponse(e.Message);
            }
        }        
        #endregion
    }
}
