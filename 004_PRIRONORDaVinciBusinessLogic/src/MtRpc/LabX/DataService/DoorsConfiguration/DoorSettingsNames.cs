/*
 * String keys that name door settings in the public API, such as user settings and queries for
 * available door actions. Each constant's value equals its own name, so changing a value changes
 * the key that API clients see.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService.DoorsConfiguration
{
    /// <summary>
    /// Here are all settings names, which are used for public API (UserSettings, query for available door actions etc).
    /// </summary>
    public static class DoorSettingsNames
    {
        public const string SettingsType = "SettingsType";
        public const string InnerDoorAutomationAperture = "InnerDoorAutomationAperture";

        /// <summary>
        /// Keys from here on cover door mode, aperture, door key and sensor actions, device and
        /// tare/zero result actions.
        /// </summary>
        public const string DoorMode = "DoorMode";
        public const string AvailableDoorModes = "AvailableDoorModes";
        public const string DoorAutomationAperture = "DoorAutomationAperture";
        public const string DoorKeyLeftAction = "DoorKeyLeftAction";
        public const string DoorKeyRightAction = "DoorKeyRightAction";
        public const string DoorKeySmartViewAction = "DoorKeySmartViewAction";
        public const string SmartSensLeftAction = "SmartSensLeftAction";
        public const string SmartSensRightAction = "SmartSensRightAction";
        public const string DevicesAction = "DevicesAction";
        public const string TareZeroResultAction = "TareZeroResultAction";
        /// <summary>
        /// The two keys that begin with Available name queries for the automation actions that may
        /// be chosen, in general and for devices.
        /// </summary>
        public const string AvailableAutomationActions = "AvailableAutomationActions";
        public const string AvailableAutomationActionsForDevices = "AvailableAutomationActionsForDevices";
    }
}
