/*
 * Handles a web-service request to cancel the current weighing task. It first checks that the
 * caller may cancel tasks and that no adjustment is running. Only then does it ask the facade to
 * cancel and start a task, through the shared service lock. The optional failure reason that comes
 * back is turned into a success or an error response. A request that fails validation returns
 * before the lock is taken and leaves the task untouched.
 */
using System.Globalization;

using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.WeighingTask
{
    /// <summary>
    /// Cancels the weighing task of the current DaVinci, if cancelling the current task is permitted.
    /// </summary>
    internal class CancelCurrentTaskCommand : SyncCommand<CancelCurrentTaskRequest, CancelCurrentTaskResponse>
    {
        readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        readonly IAdjustmentService _adjustmentService;
        readonly IPermissionService _permissionService;

        public CancelCurrentTaskCommand(IWeighingTaskApplicationFacade weighingTaskApplicationFacade, IAdjustmentService adjustmentService, IPermissionService permissionService)
        {
            _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");
            _adjustmentService = ParameterHelper.ThrowIfNull(adjustmentService, "adjustmentService");
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
        }

        public override CancelCurrentTaskResponse Execute(CancelCurrentTaskRequest request)
        {
            // A null result means every constraint passed; any other value is the error text sent
            // back unchanged.
            string errorReason = ValidateExecutionConstraints();

            if(null != errorReason)
                return CreateErrorResponse(errorReason);

            // A result without a value means the cancel succeeded; a value carries the reason it
            // was prevented.
            var failureReason = ServiceLock.Instance.DoSafe(() => _weighingTaskApplicationFacade.CancelAndStartTask());

            if(!failureReason.HasValue)
                return CreateSuccessResponse();

            // The prevention reason is turned into readable text, with the generic "cancelling not
            // possible" resource as the message template.
            errorReason = PreventionMessageProvider.GetPreventionErrorMessage(failureReason.Value, WebServiceValidationResources.CancelingOfTaskNotPossible);

            return CreateErrorResponse(errorReason);

        }

        string ValidateExecutionConstraints()
        {
            // Permission is checked first. A user without permission gets the permission message
            // even while an adjustment runs.
            string result = (_permissionService.IsPermitted(Operation.CancelTask)) ? null : WebServiceValidationResources.CurrentUserDoesNotHavePermissionToCancelTask;

            if(null == result && _adjustmentService.IsExecuting)
            {
                // The running-adjustment reason is placed into the generic "cancelling not
                // possible" format.
                result = string.Format(CultureInfo.InvariantCulture, WebServiceValidationResources.CancelingOfTaskNotPossible, WebServiceValidationResources.AdjustmentIsRunning);
                return result;
            }

            return result;
        }
    }
}
