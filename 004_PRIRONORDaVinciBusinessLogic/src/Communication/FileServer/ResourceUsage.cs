using System.Diagnostics.CodeAnalysis;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer
{
	/// <summary>
	/// Usage of a network resource.
	/// Corresponds to the dwUsage parameter of WNetOpenEnum and the dwUsage member
	/// of the NETRESOURCE structure.
	/// </summary>
    [SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]
    [SuppressMessage("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames")]
    [Flags]
    public enum ResourceUsage : uint
    {
        Connectable = 0x00000001,
        Container = 0x00000002,
        NoLocalDevice = 0x00000004,
        Sibling = 0x00000008,
        Attached = 0x00000010,
        /// <summary>
        /// Leaves out NoLocalDevice and Sibling; the value is 0x13.
        /// </summary>
        All = (Connectable | Container | Attached),
    }

}
