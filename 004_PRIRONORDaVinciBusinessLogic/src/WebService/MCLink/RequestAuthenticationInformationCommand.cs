/*
 * Registers a new request code for the caller's session and returns it. The wrapper creates an
 * authentication token and only its request code is kept. The authentication manager stores that
 * code under the request's session id, and the code is then sent back in a success response.
 */
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.WebServiceContracts.MCLink;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.MCLink
{
    internal class RequestAuthenticationInformationCommand : SyncCommand<RequestAuthenticationInformationRequest, RequestAuthenticationInformationResponse>
    {
        private readonly IAuthenticationManager _authenticationManager;

        private readonly IWebServiceAuthenticationTokenWrapper _webServiceAuthenticationTokenWrapper;

        public RequestAuthenticationInformationCommand(IAuthenticationManager authenticationManager, IWebServiceAuthenticationTokenWrapper webServiceAuthenticationTokenWrapper)
        {
            _authenticationManager = authenticationManager;
            _webServiceAuthenticationTokenWrapper = webServiceAuthenticationTokenWrapper;
        }

        public override RequestAuthenticationInformationResponse Execute(RequestAuthenticationInformationRequest request)
        {
            // With the wrapper implementation shown here, the request code is a new GUID formatted
            // with hyphens ("D" format).
            string requestCode = _webServiceAuthenticationTokenWrapper.CreateAuthenticationToken().RequestCode;
                
            // Registration happens before the response is built. No failure path is handled here,
            // so the response always reports Success.
            _authenticationManager.AddRequestCode(request.SessionId, requestCode);

            return new RequestAuthenticationInformationResponse
                   {
                       Outcome = Outcome.Success,
                       RequestCode = requestCode
                   };
        }
    }
}
