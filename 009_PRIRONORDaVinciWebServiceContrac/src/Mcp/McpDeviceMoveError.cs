using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.Mcp
{
	/// <summary>The MCP-device movement.</summary>
	[MultilineDescription("The MCP-device movement.")]
	[XmlType(TypeName = "McpDeviceMoveError", Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03", IncludeInSchema = true)]
	public enum McpDeviceMoveError
	{
		/// <summary>The MCP-device is not attached or cannot be recognized.</summary>
		[MultilineDescription("The MCP-device is not attached or cannot be recognized.")]
		DeviceNotAvailable,

		/// <summary>The requested position is not valid. Valid positions are 0-12.</summary>
		[MultilineDescription("The requested position is not valid. Valid positions are 0-12.")]
		InvalidPosition,

		/// <summary>The request could not be executed because a movement is already in progress.</summary>
		[MultilineDescription("The request could not be executed because a movement is already in progress.")]
		DeviceInUse,

		/// <summary>The requested position could not be reached.</summary>
		[MultilineDescription("The requested position could not be reached.")]
		DeviceError,

		[MultilineDescription("An unspecified error occurred.")]
		Unspecified,

		[MultilineDescription("The communication with the MCP-device failed.")]
		Communication,

		[MultilineDescription("The container is on a wrong position.")]
		WrongContainerPosition,
	}
}
