namespace PRIRONOR.DaVinci.WebServiceContracts.Authentication
{
    using PRIRONOR.DaVinci.Tools.MultilineDescription;
    using PRIRONOR.DaVinci.WebServiceContracts.Basic;
    using PRIRONOR.Spectra.WebService;

    /// <summary>
    ///     The authentication service.
    /// </summary>
    [ServiceContract(
        Namespace = ServiceContractConstants.Namespace)]
    [XmlSerializerFormat(
        SupportFaults = true)]
    [MultilineDescription(
        Lines = new[] { "The authentication service." })]
    public interface IAuthenticationService
    {
        /// <summary>
        ///     Logs the user in.
        /// </summary>
        /// <param name="loginUserRequest">
        ///     The request.
        /// </param>
        /// <returns>
        ///     The response.
        /// </returns>
        [OperationContract(
            Action = "LoginUser",
            ReplyAction = "*")]
        [MultilineDescription(
            Lines = new[] { "Logs the user in." })]
        LoginUserResponse LoginUser(LoginUserRequest loginUserRequest);

        /// <summary>
        ///     Logs the user out.
        /// </summary>
        /// <param name="logoutUserRequest">
        ///     The request.
        /// </param>
        /// <returns>
        ///     The response.
        /// </returns>
        [OperationContract(
            Action = "LogoutUser",
            ReplyAction = "*")]
        [MultilineDescription(
            Lines = new[] { "Requests the user's logout." })]
        LogoutUserResponse LogoutUser(LogoutUserRequest logoutUserRequest);
    }
}
