/*
 * Serves draft shield position requests by wrapping each request in a new command built on the
 * door service. Each command runs synchronously through the command execution facade, which
 * returns the response. Both dependencies are set once in the constructor and shared by every
 * call.
 */
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.WebServiceContracts.DraftShields;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.DraftShields
{
    internal class DraftShieldsService : IDraftShieldsService
    {
        private readonly ICommandExecutionFacade   _commandExecutionFacade;
        private readonly IDoorService              _doorService;
        public DraftShieldsService(ICommandExecutionFacade commandExecutionFacade,IDoorService doorService)
        {
            // Each dependency passes through ThrowIfNull, and the value it returns is the one
            // stored.
            _commandExecutionFacade = commandExecutionFacade.ThrowIfNull("commandExecutionFacade");
            _doorService            = doorService           .ThrowIfNull("doorService");
        }
        public GetPositionResponse GetPosition(GetPositionRequest getPositionRequest) 
        {
            var cmd = new GetPositionCommand(_doorService);
            return _commandExecutionFacade.ExecuteSync<GetPositionRequest, GetPositionResponse>(cmd, getPositionRequest);
        }

        public SetPositionResponse SetPosition(SetPositionRequest setPositionRequest) 
        {
            // The using block disposes the set command after ExecuteSync returns or throws, so the
            // response is produced before disposal.
            using (var cmd = new SetPositionCommand(_doorService))
            {
                return _commandExecutionFacade.ExecuteSync<SetPositionRequest, SetPositionResponse>(cmd, setPositionRequest);
            }
        }
    }
}
