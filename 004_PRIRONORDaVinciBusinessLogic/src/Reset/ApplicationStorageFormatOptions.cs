using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Reset
{
    /// <summary>
    /// Defines format options for the application's storages.
    /// </summary>
    [Flags]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames")]
    public enum ApplicationStorageFormatOptions
    {
        /// <summary>
        /// Single bit of a flags value; All combines this with Bridge so both storages are
        /// formatted in one reset.
        /// </summary>
        Terminal = 1,
        Bridge = 2,
        All = Terminal | Bridge,
    }
}
