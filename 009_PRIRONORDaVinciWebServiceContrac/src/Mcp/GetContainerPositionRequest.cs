using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Mcp
{
    /// <summary>
    /// The parameters for the IMcpService.GetContainerPosition request.
    /// </summary>
    [MultilineDescription("The parameters for the IMcpService.GetContainerPosition request.")]
    [MessageContract(WrapperNamespace = @"http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class GetContainerPositionRequest : BaseRequest
    {
    }
}
