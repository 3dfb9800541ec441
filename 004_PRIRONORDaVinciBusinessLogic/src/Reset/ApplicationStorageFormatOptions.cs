using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Reset
{
    /// <summary>
    /// Defines format options for the application's storages.
    /// </summary>
    /// <remarks>
    /// ResetService reads None, Application (database reset flag) and
    /// Partitions (format the application storage partitions), XA0002 passes Terminal and the
    /// factory reset passes All. The former members Terminal = 1, Bridge = 2 had no reader for
    /// Bridge; Terminal is kept as the application (terminal) reset.
    /// </remarks>
    [Flags]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames")]
    public enum ApplicationStorageFormatOptions
    {
        /// <summary>
        /// No option; rejected by PerformApplicationReset.
        /// </summary>
        None = 0,

        /// <summary>
        /// Resets the application data (database) at the next start.
        /// </summary>
        Application = 1,

        /// <summary>
        /// Formats the application storage partitions at the next start.
        /// </summary>
        Partitions = 2,

        /// <summary>
        /// Both bits: the factory reset formats everything in one reset.
        /// </summary>
        All = Application | Partitions,

        /// <summary>
        /// The terminal application reset (XA0002): the application data only.
        /// </summary>
        Terminal = Application,
    }
}
