/*
 * Reads the current container position from the remote MCP service synchronously and maps it to a
 * web response. An InvalidOperationException becomes an Unspecified device error and a
 * SpectraException becomes a Communication error, both logged first. A reported Error position
 * state also gives Communication. Otherwise the position is returned with Success.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.SystemIntegration;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.Devices.Mcp;
using PRIRONOR.DaVinci.WebServiceContracts.Mcp;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Mcp
{
    internal class GetContainerPositionCommand : SyncCommand<GetContainerPositionRequest, GetContainerPositionResponse>
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(GetContainerPositionCommand));

        private readonly IRemoteMcpService _remoteMcpService;

        public GetContainerPositionCommand(IRemoteMcpService remoteMcpService)
        {
            _remoteMcpService = remoteMcpService;
        }

        public override GetContainerPositionResponse Execute(GetContainerPositionRequest getContainerPositionRequest)
        {
            McpPositionAndState mcpPositionAndState;
            try
            {
                mcpPositionAndState = _remoteMcpService.GetContainerPosition();
            }
            catch (InvalidOperationException exception)
            {
                LogError("GetContainerPosition", exception);
                        
                return CreateErrorResponse(McpDeviceError.Unspecified);
            }
            catch (SpectraException exception)
            {
                LogError("GetContainerPosition", exception);
                        
                return CreateErrorResponse(McpDeviceError.Communication);
            }

            // An Error state returned without an exception is treated like a communication
            // failure, but unlike the exception paths it is not logged.
            if (mcpPositionAndState.PositionState == McpPositionState.Error)
            {
                return CreateErrorResponse(McpDeviceError.Communication);
            }

            return new GetContainerPositionResponse
                   {
                       Outcome = Outcome.Success,
                       ContainerPosition = mcpPositionAndState.Position
                   };
        }

        private static GetContainerPositionResponse CreateErrorResponse(McpDeviceError error)
        {
            // Uses the base class helper with an empty message, then attaches the device-specific
            // error code to the response it returns.
            GetContainerPositionResponse errorResponse = CreateErrorResponse(string.Empty);

            errorResponse.McpDeviceError = error;

            return errorResponse;
        }

        private static void LogError(string failingOperation, System.Exception exception)
        {
            // Passes the exception itself as well as its message, so log4net records the stack
            // trace alongside the formatted text.
            Logger.Error(StringHelper.Format("{0} failed with the following error: {1}", failingOperation, exception.Message), exception);
        }
    }
}
