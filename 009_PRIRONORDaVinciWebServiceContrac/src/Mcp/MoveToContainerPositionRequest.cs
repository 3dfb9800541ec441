using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Mcp
{
    /// <summary>
    /// The parameters for the IMcpService.MoveToContainerPosition request.
    /// </summary>
    [MessageContract(WrapperNamespace = @"http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The parameters for the IMcpService.MoveToContainerPosition request.")]
    public class MoveToContainerPositionRequest : BaseRequest
    {
        /// <summary>
        /// Gets or sets the new container position.
        /// </summary>
        [MessageBodyMember(Order = 1)]
        [MultilineDescription("The new container position.")]
        public int ContainerPosition { get; set; }
    }
}
