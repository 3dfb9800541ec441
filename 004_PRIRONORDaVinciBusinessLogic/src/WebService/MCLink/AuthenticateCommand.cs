/*
 * Checks a client's reply code against the request code stored earlier for its session. On a
 * match, it records the reply code so that later checks see the session as authenticated. The
 * stored request code is passed to the token wrapper to build a token, and that token's Validate
 * call judges the reply code.
 */
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.WebServiceContracts.MCLink;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.MCLink
{
    internal class AuthenticateCommand : SyncCommand<AuthenticateRequest, AuthenticationResponse>
    {
        private readonly IAuthenticationManager _authenticationManager;
        private readonly IWebServiceAuthenticationTokenWrapper _webServiceAuthenticationTokenWrapper;

        public AuthenticateCommand(IAuthenticationManager authenticationManager, IWebServiceAuthenticationTokenWrapper webServiceAuthenticationToken)
        {
            _authenticationManager = authenticationManager;
            _webServiceAuthenticationTokenWrapper = webServiceAuthenticationToken;
        }

        public override AuthenticationResponse Execute(AuthenticateRequest authenticateRequest)
        {
            string requestCode;
            // Without a stored request code there is nothing to validate against, so the call
            // fails with a message that names the session id.
            var requestCodeExists = _authenticationManager.TryGetRequestCode(authenticateRequest.SessionId, out requestCode);

            if (!requestCodeExists)
            {
                return new AuthenticationResponse
                {
                    Outcome = Outcome.Error,
                    ErrorMessage = StringHelper.Format(
                        Validation.WebServiceValidationResources.SessionDoesNotContainAuthenticationData, authenticateRequest.SessionId)
                };
            }

            var authenticatedSuccessfully = 
                _webServiceAuthenticationTokenWrapper.CreateAuthenticationToken(requestCode).Validate(authenticateRequest.ReplyCode);

            // Storing the reply code can still fail if the session's entry disappeared after the
            // lookup, for example through pruning of invalid sessions. That case also counts as a
            // failure.
            if (authenticatedSuccessfully)
            {
                authenticatedSuccessfully = _authenticationManager.AddReplyCode(authenticateRequest.SessionId, authenticateRequest.ReplyCode);
            }

            // Success leaves ErrorMessage null. Any failure after the lookup, whether a wrong code
            // or a lost entry, reports the wrong-reply-code message with the supplied code.
            return new AuthenticationResponse
                       {
                           Outcome = authenticatedSuccessfully ? Outcome.Success : Outcome.Error,
                           ErrorMessage = authenticatedSuccessfully
                                              ? null
                                              : StringHelper.Format(
                                                  Validation.WebServiceValidationResources.
                                                      AuthenticationWrongReplyCodeProvided, authenticateRequest.ReplyCode)
                       };
        }
    }
}
