using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer
{
	/// <summary>
	/// Type of a network resource.
	/// Corresponds to the dwType parameter of WNetOpenEnum and the dwType member
	/// of the NETRESOURCE structure.
	/// </summary>
    [SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]
    public enum ResourceType : uint
	{
		/// <summary>
		/// Values are passed straight to the Win32 API.
		/// </summary>
		Any = 0x00000000,
		Disk = 0x00000001,
		Print = 0x00000002
	}
}
