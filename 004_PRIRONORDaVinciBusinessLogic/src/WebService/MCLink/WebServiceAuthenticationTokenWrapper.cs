/*
 * Instance adapter over the static factories of WebServiceAuthenticationToken. Each of its four
 * methods forwards to the static method of the same name and signature. Callers such as
 * RequestAuthenticationInformationCommand can then depend on IWebServiceAuthenticationTokenWrapper
 * instead of static calls.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.MCLink
{
    internal class WebServiceAuthenticationTokenWrapper : IWebServiceAuthenticationTokenWrapper
    {
        public WebServiceAuthenticationToken CreateAuthenticationToken()
        {
            return WebServiceAuthenticationToken.CreateAuthenticationToken();
        }

        public WebServiceAuthenticationToken CreateAuthenticationToken(string requestCode)
        {
            return WebServiceAuthenticationToken.CreateAuthenticationToken(requestCode);
        }

        public WebServiceAuthenticationToken CreateShortAuthenticationToken()
        {
            return WebServiceAuthenticationToken.CreateShortAuthenticationToken();
        }

        /// <summary>
        /// Forwards unchanged, so the supplied code is not masked, matching the static overload.
        /// </summary>
        public WebServiceAuthenticationToken CreateShortAuthenticationToken(string requestCode)
        {
            return WebServiceAuthenticationToken.CreateShortAuthenticationToken(requestCode);
        }
    }
}
