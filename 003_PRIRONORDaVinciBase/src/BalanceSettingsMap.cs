/*
 * Holds the PropertyMap entries for device-wide balance settings, such as export, display, sound,
 * status light and startup behaviour. A static constructor creates each entry once, and the
 * private setters keep them fixed after that. All entries except BlockInfo use their property name
 * as the database key.
 */
using System;

namespace PRIRONOR.DaVinci.Base
{
    /// <summary>
    /// Callers read these static properties to get the name and key pair for a balance setting. The
    /// class holds no logic beyond building the entries.
    /// </summary>
    public static class BalanceSettingsMap
    {
        public static PropertyMap BalanceId { get; private set; }
        public static PropertyMap ExportFileTransferType { get; private set; }
        public static PropertyMap ExportPath { get; private set; }
        public static PropertyMap StandbyEnabled { get; private set; }
        public static PropertyMap StandbyTimeout { get; private set; }
        public static PropertyMap Language { get; private set; }
        public static PropertyMap TimeFormat { get; private set; }
        public static PropertyMap DateFormat { get; private set; }
        public static PropertyMap TimeZone { get; private set; }
        public static PropertyMap KeyboardLayout { get; private set; }
        public static PropertyMap LevelingWarning { get; private set; }
        public static PropertyMap DisplayBrightness { get; private set; }
        public static PropertyMap SoundVolume { get; private set; }
        public static PropertyMap PlaySoundOnError { get; private set; }
        public static PropertyMap PlaySoundOnWarning { get; private set; }
        public static PropertyMap PlaySoundOnInfo { get; private set; }
        public static PropertyMap PlaySoundOnKeyPress { get; private set; }
        public static PropertyMap StatusLightMode { get; private set; }
        public static PropertyMap StatusLightBrightness { get; private set; }
        public static PropertyMap BlockInfo { get; private set; }
        public static PropertyMap StartupMethod { get; private set; }
        public static PropertyMap IsTerminalOrientationRotated { get; private set; }

        /// <summary>
        /// Runs once before the first access to any property, so every entry is already set when it
        /// is read.
        /// </summary>
        static BalanceSettingsMap()
        {
            BalanceId = new PropertyMap(propertyName: "BalanceId");
            ExportFileTransferType = new PropertyMap(propertyName: "ExportFileTransferType");
            ExportPath = new PropertyMap(propertyName: "ExportPath");
            StandbyEnabled = new PropertyMap(propertyName: "StandbyEnabled");
            StandbyTimeout = new PropertyMap(propertyName: "StandbyTimeout");
            Language = new PropertyMap(propertyName: "Language");
            TimeFormat = new PropertyMap(propertyName: "TimeFormat");
            DateFormat = new PropertyMap(propertyName: "DateFormat");
            TimeZone = new PropertyMap(propertyName: "TimeZone");
            KeyboardLayout = new PropertyMap(propertyName: "KeyboardLayout");
            LevelingWarning = new PropertyMap(propertyName: "LevelingWarning");
            DisplayBrightness = new PropertyMap(propertyName: "DisplayBrightness");
            SoundVolume = new PropertyMap(propertyName: "SoundVolume");
            PlaySoundOnError = new PropertyMap(propertyName: "PlaySoundOnError");
            PlaySoundOnWarning = new PropertyMap(propertyName: "PlaySoundOnWarning");
            PlaySoundOnInfo = new PropertyMap(propertyName: "PlaySoundOnInfo");
            PlaySoundOnKeyPress = new PropertyMap(propertyName: "PlaySoundOnKeyPress");
            StatusLightMode = new PropertyMap(propertyName: "StatusLightMode");
            StatusLightBrightness = new PropertyMap(propertyName: "StatusLightBrightness");
            // This is the one entry here with a different stored key. Code that reads stored data
            // must look for "BlockState", not "BlockInfo".
            BlockInfo = new PropertyMap(propertyName: "BlockInfo", databaseKey: "BlockState");
            StartupMethod = new PropertyMap(propertyName: "StartupMethod");
            IsTerminalOrientationRotated = new PropertyMap(propertyName: "IsTerminalOrientationRotated");
        }
    }
}
