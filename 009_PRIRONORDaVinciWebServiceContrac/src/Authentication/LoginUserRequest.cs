using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Authentication
{
    /// <summary>Represents the parameters for the IAuthenticationService.LoginUser request.</summary>
    [MessageContract(WrapperNamespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The parameters for the IAuthenticationService.LoginUser request.")]
    public class LoginUserRequest : BaseRequest
    {
        /// <summary>Gets or sets the login credentials.</summary>
        [MessageBodyMember(Order = 1)]
        [MultilineDescription("The login credentials.")]
        public LoginCredentials LoginCredentials { get; set; }
    }
}
