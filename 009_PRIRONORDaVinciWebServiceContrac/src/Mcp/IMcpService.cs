using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Mcp
{
	/// <summary>The multichannel pipette (MCP) service.</summary>
	[MultilineDescription("The multichannel pipette (MCP) service.")]
	[ServiceContract(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
	[XmlSerializerFormat(SupportFaults = true)]
	public interface IMcpService
	{
		/// <summary>Gets the current container position.</summary>
		/// <param name="getContainerPositionRequest">The request.</param>
		/// <returns>The response.</returns>
		[OperationContract(Action = "GetContainerPosition", ReplyAction = "")]
		[MultilineDescription("Gets the current container position.")]
		GetContainerPositionResponse GetContainerPosition(GetContainerPositionRequest getContainerPositionRequest);

		/// <summary>Move the container to a position.</summary>
		/// <param name="moveToContainerPositionRequest">The request.</param>
		/// <returns>The response.</returns>
		[OperationContract(Action = "MoveToContainerPosition", ReplyAction = "")]
		[MultilineDescription("Move the container to a position.")]
		MoveToContainerPositionResponse MoveToContainerPosition(MoveToContainerPositionRequest moveToContainerPositionRequest);
	}
}
