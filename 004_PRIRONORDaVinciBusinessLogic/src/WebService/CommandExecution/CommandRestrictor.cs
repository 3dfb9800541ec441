/*
 * Gates web service requests by the current operating mode. A null result means the caller may
 * execute the request; otherwise the caller gets a ready-made error response of the requested
 * type.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
    using PRIRONOR.DaVinci.WebServiceContracts;
    using PRIRONOR.DaVinci.WebServiceContracts.Requests;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;
    
    using PRIRONOR.Spectra.BaseFramework;

    internal class CommandRestrictor : ICommandRestrictor
    {
        private readonly ICommandSetManager<WebServiceOperatingMode> _commandSetManager;

        public CommandRestrictor(ICommandSetManager<WebServiceOperatingMode> commandSetManager)
        {
            _commandSetManager = commandSetManager.ThrowIfNull("commandSetManager");
        }

        /// <summary>
        /// The check is delegated to the command set manager, which throws if the request belongs
        /// to no mode at all. That exception is not caught here.
        /// </summary>
        public TResponse GetErrorResponseIfNotAllowedToExecute<TResponse>(Request request)
            where TResponse : BaseResponse, new()
        {
            if (_commandSetManager.IsCommandInCurrentOperatingModeAllowed(request))
            {
                return null;
            }

            // The new() constraint lets an error response be built for any response type, carrying
            // Outcome Error and the not-allowed resource message.
            var response = new TResponse();

            response.Outcome = Outcome.Error;
            response.ErrorMessage = WebServiceValidationResources.CommandNotAllowed;

            return response;
        }
    }
}
