using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    /// <summary>
    /// Security settings, observable through INotifyPropertyChanged.
    /// </summary>
    public interface ISecuritySettings : IBaseSettings, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets a flag if the User Management is enabled.
        /// </summary>
        bool UserManagementEnabled { get; set; }

        /// <summary>
        /// Gets or sets a flag if the User shall be automatically logged off after a specified time is enabled.
        /// </summary>
        bool AutomaticLogOffEnabled { get; set; }

        /// <summary>
        /// Gets or sets the time in seconds, after that the user shall be automatically logged off if no user interaction be took place.
        /// </summary>
        int AutomaticLogOffTimeout { get; set; }

        /// <summary>
        /// Gets or sets a flag whether a user name shall be pre-selected or not.
        /// </summary>
        bool UsersProposalListEnabled { get; set; }

        /// <summary>
        /// Gets or sets the block settings state.
        /// </summary>
        BlockSettingsState BlockSettingsState { get; set; }

        /// <summary>
        /// Gets or sets the password reset allowed flag.
        /// </summary>
        bool PasswordResetAllowed { get; set; }

        /// <summary>
        /// Gets or Sets the data1 array
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        byte[] Data1 { get; set; }

        /// <summary>
        /// Gets or Sets the data2 array
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        byte[] Data2 { get; set; }

        /// <summary>
        /// Gets or Sets the data3 array
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        byte[] Data3 { get; set; }
    }
}
