/*
 * Web service entry point for MCP operations. Each call logs a debug line and builds a new command
 * around the shared remote MCP service. It then hands that command and the request to the command
 * execution facade to run synchronously, and returns whatever response the facade gives back. Both
 * dependencies are rejected at construction if null, so the commands never receive a null service
 * from here.
 */
using PRIRONOR.DaVinci.BusinessLogic.SystemIntegration;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.WebServiceContracts.Mcp;
using PRIRONOR.Spectra.BaseFramework;
using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Mcp
{
    internal class McpService : IMcpService
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(McpService));

        private readonly ICommandExecutionFacade _commandExecutionFacade;

        private readonly IRemoteMcpService _remoteMcpService;

        public McpService(ICommandExecutionFacade commandExecutionFacade, IRemoteMcpService remoteMcpService)
        {
            _commandExecutionFacade = ParameterHelper.ThrowIfNull(commandExecutionFacade, "commandExecutionFacade");
            _remoteMcpService = ParameterHelper.ThrowIfNull(remoteMcpService, "remoteMcpService");
        }

        public GetContainerPositionResponse GetContainerPosition(GetContainerPositionRequest getContainerPositionRequest)
        {
            Logger.Debug("Start GetContainerPosition.");

            // A fresh command per call keeps any per-request state from being shared between
            // calls.
            var getContainerPositionCommand = new GetContainerPositionCommand(_remoteMcpService);

            GetContainerPositionResponse response = _commandExecutionFacade.ExecuteSync<GetContainerPositionRequest, GetContainerPositionResponse>(getContainerPositionCommand, getContainerPositionRequest);

            return response;
        }

        public MoveToContainerPositionResponse MoveToContainerPosition(MoveToContainerPositionRequest moveContainerRequest)
        {
            Logger.Debug("Start MoveToContainerPosition.");

            // A new instance is required each time. MoveToContainerPositionCommand keeps its
            // result object and wait event per instance, so reuse would return a previous move's
            // outcome.
            MoveToContainerPositionCommand moveToContainerPositionCommand = new MoveToContainerPositionCommand(_remoteMcpService);
            MoveToContainerPositionResponse response = _commandExecutionFacade.ExecuteSync<MoveToContainerPositionRequest, MoveToContainerPositionResponse>(moveToContainerPositionCommand, moveContainerRequest);

            return response;
        }
    }
}
