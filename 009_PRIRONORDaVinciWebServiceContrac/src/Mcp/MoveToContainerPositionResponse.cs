using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Mcp
{
    /// <summary>
    /// The response to the IMcpService.MoveToContainerPosition request.
    /// </summary>
    [MessageContract]
    [MultilineDescription("The response to the IMcpService.MoveToContainerPosition request.")]
    public class MoveToContainerPositionResponse : BaseResponse
    {
        /// <summary>
        /// Gets or sets the error of the container movement.
        /// </summary>
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("The error of the container movement.")]
        public McpDeviceMoveError? McpDeviceMoveError { get; set; }
    }
}
