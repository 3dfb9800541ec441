namespace PRIRONOR.DaVinci.BusinessLogic.WebService.MCLink
{
    /// <summary>
    /// Creates full or short authentication tokens.
    /// </summary>
    interface IWebServiceAuthenticationTokenWrapper
    {
        WebServiceAuthenticationToken CreateAuthenticationToken();

        /// <param name="requestCode">Standard code for complete authentication process.</param>
        WebServiceAuthenticationToken CreateAuthenticationToken(string requestCode);

        /// <summary>
        /// Short variant, per its parameter note, for cases where only short authentication is
        /// possible.
        /// </summary>
        WebServiceAuthenticationToken CreateShortAuthenticationToken();

        /// <param name="requestCode">Special code for some exceptional cases, when only short authentication is possible.</param>
        WebServiceAuthenticationToken CreateShortAuthenticationToken(string requestCode);
    }
}
