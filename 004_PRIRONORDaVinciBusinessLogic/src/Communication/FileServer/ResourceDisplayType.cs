using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer
{
	/// <summary>
	/// Type of a network resource.
	/// Corresponds to the dwDisplayType member in a NETRESOURCE structure.
	/// </summary>
	
    public enum ResourceDisplayType
	{
        /// <summary>
        /// The values mirror the NETRESOURCE constants and must stay as they are.
        /// </summary>
        Generic = 0x00000000,
        Domain = 0x00000001,
        Server = 0x00000002,
        Share = 0x00000003,
        File = 0x00000004,
        Group = 0x00000005,
        Network = 0x00000006,
        Root = 0x00000007,
        ShareAdmin = 0x00000008,
        Directory = 0x00000009,
        Tree = 0x0000000a,
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Nds")]
		NdsContainer = 0x0000000b,
	}
}
