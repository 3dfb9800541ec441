using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Mcp
{
    /// <summary>
    /// The response to the IMcpService.GetContainerPosition request.
    /// </summary>
    [MultilineDescription("The response to the IMcpService.GetContainerPosition request.")]
    [MessageContract]
    public class GetContainerPositionResponse : BaseResponse
    {
        /// <summary>
        /// Gets or sets the current container position.
        /// </summary>
        [MultilineDescription("The current container position.")]
        [MessageBodyMember(Order = 2)]
        public int? ContainerPosition { get; set; }

        /// <summary>
        /// Gets or sets the error of the MCP-device.
        /// </summary>
        [MessageBodyMember(Order = 3)]
        [MultilineDescription("The error of the MCP-device.")]
        public McpDeviceError? McpDeviceError { get; set; }
    }
}
