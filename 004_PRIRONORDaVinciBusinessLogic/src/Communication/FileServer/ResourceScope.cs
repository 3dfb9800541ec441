using System.Diagnostics.CodeAnalysis;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer
{
	/// <summary>
	/// Scope of a search for network resources.
	/// Corresponds to the scope parameter of the WNetOpenEnum function.
	/// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames")]
    [Flags]
    public enum ResourceScope
    {
        /// <summary>
        /// Despite the Flags attribute these are plain values: Remembered equals Connected OR
        /// GlobalNet, so they must not be combined.
        /// </summary>
        Connected   = 0x00000001,
        GlobalNet   = 0x00000002,
        Remembered  = 0x00000003,
        Recent      = 0x00000004,
        Context     = 0x00000005,
    }
}
