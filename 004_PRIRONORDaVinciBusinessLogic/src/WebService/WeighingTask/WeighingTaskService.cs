/*
 * Exposes the weighing-task web service operations as thin adapters. Each of the fourteen methods
 * builds a fresh command object from the injected services, hands it with the incoming request to
 * the command execution facade's ExecuteSync, and returns whatever response comes back. No method
 * here inspects the request or the response, so validation, permission checks and error responses
 * are left to the commands and the facade. The only state shared between calls is the six
 * read-only service references set in the constructor. Commands and result-item converters are
 * created per call, so nothing from one request carries over into the next.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;
using PRIRONOR.Spectra.BaseFramework;
using IWeighingTaskService = PRIRONOR.DaVinci.WebServiceContracts.WeighingTask.IWeighingTaskService;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.WeighingTask
{
    /// <summary>
    /// Web service providing methods to execute individual weighing tasks.
    /// </summary>
    internal class WeighingTaskService : IWeighingTaskService
    {
        #region Members

        /// <summary>
        /// Handed only to the commands that cancel the current task, set task and result ids, and
        /// set the unit; no other operation receives it.
        /// </summary>
        private readonly IPermissionService _permissionService;
        /// <summary>
        /// Every operation runs its command through this facade's ExecuteSync. The facade therefore
        /// decides how commands are executed and is the single source of every response this
        /// service returns.
        /// </summary>
        private readonly ICommandExecutionFacade _commandExecutionFacade;
        /// <summary>
        /// Used by the commands that list methods, start a task, set task and result ids, and set
        /// the unit.
        /// </summary>
        private readonly IWeighingMethodService _weighingMethodService;
        /// <summary>
        /// Passed to every command except the one that lists methods, so all task-level operations
        /// act on this one shared facade instance.
        /// </summary>
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        /// <summary>
        /// Only the command that sets the target value and tolerances receives this validator;
        /// clearing or reading them does not use it.
        /// </summary>
        private readonly ITargetValueAndTolerancesValidator _targetValueAndTolerancesValidator;
        /// <summary>
        /// Given only to the start, cancel, complete and resume task commands, which covers the
        /// whole task lifecycle.
        /// </summary>
        private readonly IAdjustmentService _adjustmentService;

        #endregion Members

        #region C'tors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="commandExecutionFacade">The <see cref="CommandManagementFacade" />. It cannot be null.</param>
        /// <param name="weighingMethodService">The <see cref="WeighingMethodService" />. It cannot be null.</param>
        /// <param name="weighingTaskApplicationFacade">The <see cref="WeighingTaskApplicationFacade" />. It cannot be null.</param>
        /// <param name="targetValueAndTolerancesValidator">Guard to assure, that values are between minimum and maximum brutto load.</param>
        /// <param name="permissionService">The <see cref="IPermissionService"/>. It cannot be null.</param>
        /// <param name="adjustmentService">The <see cref="IAdjustmentService"/>. It cannot be null.</param>
        public WeighingTaskService(ICommandExecutionFacade commandExecutionFacade, IWeighingMethodService weighingMethodService, IWeighingTaskApplicationFacade weighingTaskApplicationFacade, ITargetValueAndTolerancesValidator targetValueAndTolerancesValidator, IPermissionService permissionService, IAdjustmentService adjustmentService)
        {
            // Each dependency is checked as it is stored. A null argument therefore makes
            // construction fail at once instead of surfacing later inside a command, and every
            // command built below can rely on non-null services.
            _commandExecutionFacade = ParameterHelper.ThrowIfNull(commandExecutionFacade, "commandExecutionFacade");
            _weighingMethodService = ParameterHelper.ThrowIfNull(weighingMethodService, "weighingMethodService");
            _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");
            _targetValueAndTolerancesValidator = ParameterHelper.ThrowIfNull(targetValueAndTolerancesValidator, "setTargetValueAndTolerancesValidator");
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
            _adjustmentService = ParameterHelper.ThrowIfNull(adjustmentService, "adjustmentService");
        }
        #endregion

        #region IWeighingTaskService

        /// <summary>
        /// Implementation of <see cref="IWeighingTaskService.GetListOfMethods" />
        /// </summary>
        public GetListOfMethodsResponse GetListOfMethods(GetListOfMethodsRequest getListOfMethodsRequest)
        {
            // Instantiate command
            var getListOfMethodsCommand = new GetListOfMethodsCommand(_weighingMethodService);

            // Execute it
            var getListOfMethodsResponse = _commandExecutionFacade.ExecuteSync<GetListOfMethodsRequest, GetListOfMethodsResponse>(getListOfMethodsCommand, getListOfMethodsRequest);

            // The facade's result is returned unchanged. Listing methods is the only operation
            // whose command does not get the task facade; it needs the weighing method service
            // alone.
            return getListOfMethodsResponse;
        }

        /// <summary>
        /// Implementation of <see cref="IWeighingTaskService.StartTask" />
        /// </summary>
        public StartTaskResponse StartTask(StartTaskRequest startTaskRequest)
        {
            // Instantiate command
            var startTaskCommand = new StartTaskCommand(_weighingTaskApplicationFacade, _weighingMethodService, _adjustmentService);

            // Execute command
            var startTaskResponse = _commandExecutionFacade.ExecuteSync<StartTaskRequest, StartTaskResponse>(startTaskCommand, startTaskRequest);

            // Starting a task brings the task facade, the method service and the adjustment
            // service together in one command, and its response is passed back as is.
            return startTaskResponse;
        }

        /// <summary>
        /// Implementation of <see cref="IWeighingTaskService.CancelCurrentTask" />
        /// </summary>
        public CancelCurrentTaskResponse CancelCurrentTask(CancelCurrentTaskRequest cancelCurrentTaskRequest)
        {
            // Instantiate command
            var cancelCurrentTaskCommand = new CancelCurrentTaskCommand(_weighingTaskApplicationFacade, _adjustmentService, _permissionService);

            // Execute command
            var cancelCurrentTaskResponse = _commandExecutionFacade.ExecuteSync<CancelCurrentTaskRequest, CancelCurrentTaskResponse>(cancelCurrentTaskCommand, cancelCurrentTaskRequest);

            // Of the four task lifecycle operations, cancelling is the only one that also receives
            // the permission service, so any permission check for it happens inside the command.
            return cancelCurrentTaskResponse;
        }

        /// <summary>
        /// Implementation of <see cref="IWeighingTaskService.CompleteCurrentTask" />
        /// </summary>
        public CompleteCurrentTaskResponse CompleteCurrentTask(CompleteCurrentTaskRequest completeCurrentTaskRequest)
        {
            // Instantiate command
            var weighingResultItemConverter = new WeighingResultItemConverter();
            // A new converter is created on every call and given to the command, so no conversion
            // state is shared between requests. AddToProtocol and GetWeighingItems follow the same
            // pattern with their own fresh converter.
            var completeCurrentTaskCommand = new CompleteCurrentTaskCommand(_weighingTaskApplicationFacade, weighingResultItemConverter, _adjustmentService);

            // Execute command
            var completeCurrentTaskResponse = _commandExecutionFacade.ExecuteSync<CompleteCurrentTaskRequest, CompleteCurrentTaskResponse>(completeCurrentTaskCommand, completeCurrentTaskRequest);

            // Returned without changes, like every other response of this service; an error is
            // reported only through the response the facade produced.
            return completeCurrentTaskResponse;
        }

        /// <summary>
        /// Implementation of <see cref="IWeighingTaskService.ResumeTask" />
        /// </summary>
        public ResumeTaskResponse ResumeTask(ResumeTaskRequest resumeTaskRequest)
        {
            // Instantiate command
            var resumeTaskCommand = new ResumeTaskCommand(_weighingTaskApplicationFacade, _adjustmentService);

            // Execute command
            var resumeTaskResponse = _commandExecutionFacade.ExecuteSync<ResumeTaskRequest, ResumeTaskResponse>(resumeTaskCommand, resumeTaskRequest);

            // Resuming needs only the task facade and the adjustment service, unlike starting,
            // which also needs the method service.
            return resumeTaskResponse;
        }

        /// <summary>
        /// Implementation of <see cref="IWeighingTaskService.GetTargetValueAndTolerances"/>
        /// </summary>
        public GetTargetValueAndTolerancesResponse GetTargetValueAndTolerances(GetTargetValueAndTolerancesRequest getTargetValueAndTolerancesRequest)
        {
            // Instantiate command
            var getTargetValueAndTolerancesCommand = new GetTargetValueAndTolerancesCommand(_weighingTaskApplicationFacade);

            // Execute command
            var getTargetValueAndTolerancesResponse = _commandExecutionFacade.ExecuteSync<GetTargetValueAndTolerancesRequest, GetTargetValueAndTolerancesResponse>(getTargetValueAndTolerancesCommand, getTargetValueAndTolerancesRequest);

            // Reading the target value and tolerances uses only the task facade, whereas setting
            // them below also takes the validator.
            return getTargetValueAndTolerancesResponse;
        }

        /// <summary>
        /// Implementation of <see cref="IWeighingTaskService.SetTargetValueAndTolerances"/>
        /// </summary>
        public SetTargetValueAndTolerancesResponse SetTargetValueAndTolerances(SetTargetValueAndTolerancesRequest setTargetValueAndTolerancesRequest)
        {
            // Instantiate command
            var setTargetValueAndTolerancesCommand = new SetTargetValueAndTolerancesCommand(_weighingTaskApplicationFacade, _targetValueAndTolerancesValidator);

            // Execute command
            var setTargetValueAndTolerancesResponse = _commandExecutionFacade.ExecuteSync<SetTargetValueAndTolerancesRequest, SetTargetValueAndTolerancesResponse>(setTargetValueAndTolerancesCommand, setTargetValueAndTolerancesRequest);

            // Whether the new values are accepted is decided inside the command and the facade, so
            // this response is the only outcome the caller sees.
            return setTargetValueAndTolerancesResponse;
        }

        /// <summary>
        /// Implementation of <see cref="IWeighingTaskService.ClearTargetValueAndTolerances"/>
        /// </summary>
        public ClearTargetValueAndTolerancesResponse ClearTargetValueAndTolerances(ClearTargetValueAndTolerancesRequest clearTargetValueAndTolerancesRequest)
        {
            // Instantiate command
            var clearTargetValueAndTolerancesCommand = new ClearTargetValueAndTolerancesCommand(_weighingTaskApplicationFacade);

            // Execute command
            var msg = _commandExecutionFacade.ExecuteSync<ClearTargetValueAndTolerancesRequest, ClearTargetValueAndTolerancesResponse>(clearTargetValueAndTolerancesCommand, clearTargetValueAndTolerancesRequest);

            // Clearing the target value and tolerances needs neither the validator nor the
            // permission service, only the task facade.
            return msg;
        }

        /// <summary>
        /// Implementation of <see cref="IWeighingTaskService.GetTaskAndResultIds" />
        /// </summary>
        public GetTaskAndResultIdsResponse GetTaskAndResultIds(GetTaskAndResultIdsRequest getTaskAndResultIdsRequest)
        {
            // Instantiate the command
            var getTaskAndResultIdsCommand = new GetTaskAndResultIdsCommand(_weighingTaskApplicationFacade);

            // Execute command
            var getTaskAndResultIdsResponse = _commandExecutionFacade.ExecuteSync<GetTaskAndResultIdsRequest, GetTaskAndResultIdsResponse>(getTaskAndResultIdsCommand, getTaskAndResultIdsRequest);

            // Reading the task and result ids needs only the task facade, while setting them below
            // also brings in the method and permission services.
            return getTaskAndResultIdsResponse;
        }

        /// <summary>
        /// Implementation of <see cref="IWeighingTaskService.SetTaskAndResultIds" />
        /// </summary>
        public SetTaskAndResultIdsResponse SetTaskAndResultIds(SetTaskAndResultIdsRequest setTaskAndResultIdsRequest)
        {
            // Instantiate the command
            var setTaskAndResultIdsCommand = new SetTaskAndResultIdsCommand(_weighingTaskApplicationFacade, _weighingMethodService, _permissionService);

            // Execute command
            var setTaskAndResultIdsResponse = _commandExecutionFacade.ExecuteSync<SetTaskAndResultIdsRequest, SetTaskAndResultIdsResponse>(setTaskAndResultIdsCommand, setTaskAndResultIdsRequest);

            // SetTaskAndResultIds and SetUnit take the same three services: the task facade, the
            // method service and the permission service.
            return setTaskAndResultIdsResponse;
        }

        /// <summary>
        /// Implementation of <see cref="IWeighingTaskService.SetUnit"/>
        /// </summary>
        public SetUnitResponse SetUnit(SetUnitRequest setUnitRequest)
        {
            // Instantiate the command
            var setUnitCommand = new SetUnitCommand(_weighingTaskApplicationFacade, _weighingMethodService, _permissionService);

            // Execute command
            var setUnitResponse = _commandExecutionFacade.ExecuteSync<SetUnitRequest, SetUnitResponse>(setUnitCommand, setUnitRequest);
            // The unit change is carried out by the command under the facade's control; this
            // method adds nothing to the response it returns.
            return setUnitResponse;
        }

        /// <summary>
        /// Implementation of <see cref="IWeighingTaskService.AddToProtocol"/>
        /// </summary>
        public AddToProtocolResponse AddToProtocol(AddToProtocolRequest addToProtocolRequest)
        {
            // Instantiate command
            var weighingResultItemConverter = new WeighingResultItemConverter();
            // The protocol command receives a freshly created result-item converter along with the
            // task facade, and nothing else.
            var addToProtocolCommand = new AddToProtocolCommand(_weighingTaskApplicationFacade, weighingResultItemConverter);

            // Execute command
            var addToProtocolResponse = _commandExecutionFacade.ExecuteSync<AddToProtocolRequest, AddToProtocolResponse>(addToProtocolCommand, addToProtocolRequest);

            // As everywhere in this service, the response from ExecuteSync is returned directly,
            // with no extra handling of failures.
            return addToProtocolResponse;
        }

        /// <summary>
        /// Implementation of <see cref="IWeighingTaskService.GetWeighingItems"/>
        /// </summary>
        public GetWeighingItemsResponse GetWeighingItems(GetWeighingItemsRequest getWeighingItemsRequest)
        {
            // Instantiate command
            var weighingResultItemConverter = new WeighingResultItemConverter();
            // Despite the local variable names, this builds a GetWeighingItemsCommand, which also
            // gets its own new converter for each request.
            var setWeighingItemListCommand = new GetWeighingItemsCommand(_weighingTaskApplicationFacade, weighingResultItemConverter);

            // Execute command
            var setWeighingItemListResponse = _commandExecutionFacade.ExecuteSync<GetWeighingItemsRequest, GetWeighingItemsResponse>(setWeighingItemListCommand, getWeighingItemsRequest);

            // The item list comes back exactly as the command and the facade produced it.
            return setWeighingItemListResponse;
        }

        /// <summary>
        /// Implementation of <see cref="IWeighingTaskService.SetActiveWeighingItem"/>
        /// </summary>
        public SetActiveWeighingItemResponse SetActiveWeighingItem(SetActiveWeighingItemRequest setActiveWeighingItemRequest)
        {
            // Instantiate command
            var setActiveWeighingItemCommand = new SetActiveWeighingItemCommand(_weighingTaskApplicationFacade);

            // Execute command
            var setActiveWeighingItemResponse = _commandExecutionFacade.ExecuteSync<SetActiveWeighingItemRequest, SetActiveWeighingItemResponse>(setActiveWeighingItemCommand, setActiveWeighingItemRequest);

            // Setting the active weighing item goes through the same ExecuteSync path and needs
            // only the task facade.
            return setActiveWeighingItemResponse;
        }
        #endregion IWeighingTaskService
    }
}
