using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.Mcp
{
	/// <summary>The MCP-device error.</summary>
	[MultilineDescription("The MCP-device error.")]
	[XmlType(TypeName = "McpDeviceError", Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03", IncludeInSchema = true)]
	public enum McpDeviceError
	{
		/// <summary>The MCP-device is not attached or cannot be recognized.</summary>
		[MultilineDescription("The MCP-device is not attached or cannot be recognized.")]
		DeviceNotAvailable,

		/// <summary>The MCP-device container position could not be determined.</summary>
		[MultilineDescription("The MCP-device container position could not be determined.")]
		DeviceError,

		[MultilineDescription("An unspecified error occurred.")]
		Unspecified,

		[MultilineDescription("The communication with the MCP-device failed.")]
		Communication,
	}
}
