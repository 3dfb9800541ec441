using System.Collections.Generic;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Display.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    /// <summary>
    /// Represents the settings group _general_/_devicesettings_.
    /// </summary>
    public interface IBalanceSettings : IBaseSettings, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the balance identifier which is a number that identifies the terminal.
        /// This property is used for the getter/setter function _balance.id_ and _device.id_. The
        /// balanceid is set to string.empty when a get is performed.
        /// </summary>
        string BalanceId { get; set; }

        /// <summary>
        /// Gets or sets how transfer of files is done.
        /// </summary>
        FileTransferType ExportFileTransferType { get; set; }

        /// <summary>
        /// Export path used together with ExportFileTransferType, so its meaning depends on which
        /// transfer type is selected.
        /// </summary>
        string ExportPath { get; set; }

        /// <summary>
        /// Gets or sets whether the automatic standby function is activated.
        /// </summary>
        bool StandbyEnabled { get; set; }

        /// <summary>
        /// Gets or sets the time span whether the standby function is performed automatically.
        /// </summary>
        int StandbyTimeout { get; set; }

        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        /// <value>The language.</value>
        PRIRONOR.DaVinci.Base.Language Language { get; set; }

        /// <summary>
        /// Gets the available time formats.
        /// </summary>
        IList<string> AvailableTimeFormats { get; }

        /// <summary>
        /// Gets the available date formats.
        /// </summary>
        IList<string> AvailableDateFormats { get; }

        /// <summary>
        /// Time format string, which should be one of AvailableTimeFormats; IsTimeFormatMeridiem is
        /// derived from it.
        /// </summary>
        string TimeFormat { get; set; }

        /// <summary>
        /// Gets a value indicating whether the time format uses a meridiem designator.
        /// </summary>
        bool IsTimeFormatMeridiem { get; }

        /// <summary>
        /// Gets or sets the date format.
        /// </summary>
        /// <value>The date format.</value>
        string DateFormat { get; set; }
        
        /// <summary>
        /// Gets or sets the time zone.
        /// </summary>
        /// <value>The time zone.</value>
        string TimeZone { get; set; }

        /// <summary>
        /// Gets or sets the keyboard layout.
        /// </summary>
        /// <value>The keyboard layout.</value>
        string KeyboardLayout { get; set; }

        /// <summary>
        /// Gets or sets the current M37 value.
        /// </summary>
        /// <value>The current M37 value.</value>
        WsActionOpeningWith CurrentM37Value { get; set; }

        /// <summary>
        /// Gets or sets the current M40 value.
        /// </summary>
        /// <value>The current M40 value.</value>
        WsActionOpeningWith CurrentM40Value { get; set; }
        
        /// <summary>
        /// Gets or sets the leveling warning.
        /// </summary>
        /// <value>The leveling warning.</value>
        LevelingWarningMode? LevelingWarning { get; set; }

        /// <summary>
        /// Gets or sets the display brightness.
        /// </summary>
        /// <value>The display brightness.</value>
        int DisplayBrightness { get; set; }

        /// <summary>
        /// Gets or sets the sound volume.
        /// </summary>
        /// <value>The sound volume.</value>
        int SoundVolume { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [play sound on error].
        /// </summary>
        /// <value><c>true</c> if [play sound on error]; otherwise, <c>false</c>.</value>
        bool PlaySoundOnError { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [play sound on warning].
        /// </summary>
        /// <value><c>true</c> if [play sound on warning]; otherwise, <c>false</c>.</value>
        bool PlaySoundOnWarning { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [play sound on info].
        /// </summary>
        /// <value><c>true</c> if [play sound on info]; otherwise, <c>false</c>.</value>
        bool PlaySoundOnInfo { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [play sound on key press].
        /// </summary>
        /// <value><c>true</c> if [play sound on key press]; otherwise, <c>false</c>.</value>
        bool PlaySoundOnKeyPress { get; set; }

        /// <summary>
        /// Gets or sets the status light mode.
        /// </summary>
        /// <value>The status light mode.</value>
        StatusLightMode StatusLightMode { get; set; }

        /// <summary>
        /// Gets or sets the status light brightness.
        /// </summary>
        /// <value>The status light brightness.</value>
        int StatusLightBrightness { get; set; }

        /// <summary>
        /// Gets or sets the block info.
        /// </summary>
        /// <value>The block info.</value>
        string BlockInfo { get; set; }

        /// <summary>
        /// Identifier of the method started at startup, stored as a long so that it can hold a
        /// database key.
        /// </summary>
        long StartupMethod { get; set; }

        /// <summary>
        /// When true, the terminal display orientation is rotated.
        /// </summary>
        bool IsTerminalOrientationRotated { get; set; }
    }
}
