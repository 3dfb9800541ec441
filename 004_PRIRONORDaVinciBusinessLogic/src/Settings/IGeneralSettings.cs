using System.ComponentModel;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    /// <summary>
    /// Represents the settings group _general_/_other settings_ .
    /// </summary>
    public interface IGeneralSettings : IBaseSettings, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets a value indicating whether production terminal is enabled.
        /// </summary>
        /// <value><c>true</c> if production mode is enabled; otherwise, <c>false</c>.</value>
        bool ProductionTerminalEnabled { get; }

        /// <summary>
        /// Gets or sets the production bubble rotation. 
        /// </summary>
        /// <value>The production bubble rotation.</value>
        int ProductionBubbleRotation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is license agreed.
        /// </summary>
        /// <value><c>true</c> if this instance is license agreed; otherwise, <c>false</c>.</value>
        bool IsLicenseAgreed { get; set; }

        /// <summary>
        /// Read-only flag that enables system messages about memory usage.
        /// </summary>
        bool MemoryUsageSystemMessagesEnabled { get; }
    }
}
