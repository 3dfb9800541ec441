/*
 * Exposes the MCLink web-service operations: requesting authentication information, authenticating
 * and controlling internal weights. Each call builds a fresh command from the injected
 * dependencies, runs it synchronously through the command execution facade and returns its
 * response unchanged. One authentication manager instance is shared by all three commands. The
 * request code stored for a session, the reply code added by Authenticate and the resulting
 * authenticated state therefore carry over to later calls. Authenticate can only succeed for a
 * session that already has a request code in that manager.
 */
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.WebServiceContracts.MCLink;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.MCLink
{
    internal class MCLinkService : IMCLinkService
    {
        private readonly IWorker _businessWorker;
        private readonly ITimerFactory _timerFactory;
        private readonly IRemoteWeighingService _weighingService;
        private readonly IAuthenticationManager _authenticationManager;
        private readonly IWebServiceAuthenticationTokenWrapper _webServiceAuthenticationTokenWrapper;
        private readonly ICommandExecutionFacade _commandExecutionFacade;

        public MCLinkService(ICommandExecutionFacade commandExecutionFacade, IRemoteWeighingService weighingService, IWorker businessWorker, ITimerFactory timerFactory, 
            IAuthenticationManager authenticationManager, IWebServiceAuthenticationTokenWrapper webServiceAuthenticationTokenWrapper)
        {
            // The business worker is stored without a null check, unlike each other dependency, so
            // a null worker reaches ControlInternalWeightsCommand as is.
            _businessWorker = businessWorker;
            _commandExecutionFacade = ParameterHelper.ThrowIfNull(commandExecutionFacade, "commandExecutionFacade");
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
            _timerFactory = ParameterHelper.ThrowIfNull(timerFactory, "timerFactory");
            _authenticationManager = ParameterHelper.ThrowIfNull(authenticationManager, "authenticationManager");
            _webServiceAuthenticationTokenWrapper = ParameterHelper.ThrowIfNull(webServiceAuthenticationTokenWrapper, "webServiceAuthenticationTokenWrapper");
        }



        public RequestAuthenticationInformationResponse RequestAuthenticationInformation(RequestAuthenticationInformationRequest requestAuthenticationInformationRequest)
        {
            // This command receives the same manager and token wrapper that Authenticate later
            // uses, so both calls work on the same stored session state.
            var command = new RequestAuthenticationInformationCommand(_authenticationManager, _webServiceAuthenticationTokenWrapper);
            var response = _commandExecutionFacade.ExecuteSync<RequestAuthenticationInformationRequest, RequestAuthenticationInformationResponse>(command, requestAuthenticationInformationRequest);

            return response;
        }

        public AuthenticationResponse Authenticate(AuthenticateRequest authenticateRequest)
        {
            var command = new AuthenticateCommand(_authenticationManager, _webServiceAuthenticationTokenWrapper);
            var response = _commandExecutionFacade.ExecuteSync<AuthenticateRequest, AuthenticationResponse>(command, authenticateRequest);

            return response;
        }

        public ControlInternalWeightsResponse ControlInternalWeights(ControlInternalWeightsRequest controlInternalWeightsRequest)
        {
            // Only this operation receives the weighing service, worker and timer factory, and it
            // is also handed the shared authentication manager.
            var command = new ControlInternalWeightsCommand(_weighingService, _businessWorker, _timerFactory, _authenticationManager);
            var response = _commandExecutionFacade.ExecuteSync<ControlInternalWeightsRequest, ControlInternalWeightsResponse>(command, controlInternalWeightsRequest);

            return response;
        }
    }
}
