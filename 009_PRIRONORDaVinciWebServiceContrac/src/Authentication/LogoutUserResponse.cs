using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Authentication
{
    /// <summary>Represents the response to the IAuthenticationService.LogoutUser request.</summary>
    [MessageContract(WrapperNamespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The response to the IAuthenticationService.LogoutUser request.")]
    public class LogoutUserResponse : BaseResponse
    {
    }
}
