using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer
{
	/// <summary>
	/// Connection options for <see cref="NetworkConnection"/> instances.
	/// Corresponds to (a subset of) the dwFlags parameter of the WNetAddConnection2 function.
	/// </summary>
    [SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]
    [Flags]
    public enum ConnectionFlags : uint
	{
		/// <summary>
		/// The values mirror the Win32 flag bits and must not be renumbered; they are combined with
		/// a bitwise OR.
		/// </summary>
		UpdateProfile = 0x00000001,
		UpdateRecent = 0x00000002,
		Temporary = 0x00000004,
		Interactive = 0x00000008,
		Prompt = 0x00000010,
		NeedDrive = 0x00000020,
		RefCount = 0x00000040,
		Redirect = 0x00000080,
		LocalDrive = 0x00000100,
		CurrentMedia = 0x00000200,
		Deferred = 0x00000400,
		CommandLine = 0x00000800,
	}
}
