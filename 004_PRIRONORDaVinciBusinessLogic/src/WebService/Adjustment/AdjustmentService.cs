/*
 * Serves the adjustment web-service contract by turning each request into a new command object and
 * running it through the command execution facade. Get and Set run through ExecuteSync, while
 * StartAdjustmentAsync runs through ExecuteAsync. The injected dependencies are kept in fields and
 * handed to each new command, so each call gets a new command.
 */
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.WebServiceContracts.Adjustment;
using PhysicalValues;
using PRIRONOR.DaVinci.WebServiceContracts.Common;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Adjustment
{
    /// <summary>
    /// Two interfaces share the name IAdjustmentService: the class implements the web-service
    /// contract and holds the QualityManagement one as a dependency, so both names must stay fully
    /// qualified.
    /// </summary>
    internal class AdjustmentService : WebServiceContracts.Adjustment.IAdjustmentService
    {
        #region Fiels

        private readonly IPermissionService _permissionService;
        private readonly QualityManagement.Adjustment.IAdjustmentService _adjustmentService;
        private readonly IAdjustmentLauncher _adjustmentLauncher;
        private readonly ICommandExecutionFacade _commandExecutionFacade;
        private readonly IGetAdjustmentStrategyResponseFactory _getAdjustmentStrategyResponseFactory;

        #endregion Fiels

        #region Cycle of lifetime

        /// <summary>
        /// Each dependency is checked with ThrowIfNull, so a missing one fails when the service is
        /// built rather than on the first request.
        /// </summary>
        public AdjustmentService(ICommandExecutionFacade commandExecutionFacade, IPermissionService permissionService, QualityManagement.Adjustment.IAdjustmentService adjustmentService, IAdjustmentLauncher adjustmentLauncher, IGetAdjustmentStrategyResponseFactory getAdjustmentStrategyResponseFactory)
        {
            _commandExecutionFacade = commandExecutionFacade.ThrowIfNull("commandExecutionFacade");
            _permissionService = permissionService.ThrowIfNull("permissionService");
            _adjustmentService = adjustmentService.ThrowIfNull("adjustmentService");
            _adjustmentLauncher = adjustmentLauncher.ThrowIfNull("adjustmentLauncher");
            _getAdjustmentStrategyResponseFactory = getAdjustmentStrategyResponseFactory.ThrowIfNull("getAdjustmentStrategyResponseFactory");
        }

        #endregion Cycle of lifetime

        #region Interface IAdjustmentService

        public GetAdjustmentStrategyResponse GetAdjustmentStrategy(GetAdjustmentStrategyRequest getAdjustmentStrategyRequest)
        {
            // Reading the strategy only needs the response factory; no permission service is
            // passed to this command.
            var command = new GetAdjustmentStrategyCommand(_getAdjustmentStrategyResponseFactory);
            var response = _commandExecutionFacade.ExecuteSync<GetAdjustmentStrategyRequest, GetAdjustmentStrategyResponse>(command, getAdjustmentStrategyRequest);
            return response;
        }
        public SetAdjustmentStrategyResponse SetAdjustmentStrategy(SetAdjustmentStrategyRequest setAdjustmentStrategyRequest)
        {
            // Changing the strategy gets the permission service and the business adjustment
            // service.
            var command = new SetAdjustmentStrategyCommand(_permissionService, _adjustmentService);
            var response = _commandExecutionFacade.ExecuteSync<SetAdjustmentStrategyRequest, SetAdjustmentStrategyResponse>(command, setAdjustmentStrategyRequest);
            return response;
        }

        public StartAdjustmentAsyncResponse StartAdjustmentAsync(StartAdjustmentAsyncRequest startAdjustmentAsyncRequest)
        {
            // Starting an adjustment also needs the launcher; the facade's response is returned
            // unchanged.
            var command = new StartAdjustmentAsyncCommand(_permissionService, _adjustmentService, _adjustmentLauncher);
            var response = _commandExecutionFacade.ExecuteAsync<StartAdjustmentAsyncRequest, StartAdjustmentAsyncResponse>(command, startAdjustmentAsyncRequest);
            return response;
        }
        #endregion Interface IAdjustmentService
    }
}
