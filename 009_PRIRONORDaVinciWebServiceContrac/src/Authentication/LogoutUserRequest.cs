using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Authentication
{
    /// <summary>Represents the parameters for the IAuthenticationService.LogoutUser request.</summary>
    [MessageContract(WrapperNamespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The parameters for the IAuthenticationService.LogoutUser request.")]
    public class LogoutUserRequest : BaseRequest
    {
    }
}
