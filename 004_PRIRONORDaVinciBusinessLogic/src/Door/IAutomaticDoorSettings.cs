/*
 * Read-only view of one automatic door settings set, identified by SettingsType. It holds the
 * chosen door mode and apertures, the door action picked for each trigger source, and the lists of
 * modes and actions a user may choose from.
 */
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    public interface IAutomaticDoorSettings
    {
        AutomaticDoorSettingsType SettingsType { get; }
        /// <summary>
        /// Nullable, unlike DoorAutomationAperture, so a settings set may carry no inner door value
        /// at all.
        /// </summary>
        int?    InnerDoorAutomationAperture     { get; }
        AutomaticDoorMode DoorMode { get; }
        IEnumerable<AutomaticDoorMode> AvailableDoorModes { get; }
        int     DoorAutomationAperture          { get; }
        DoorAutomationAction DoorKeyLeftAction      { get; }
        DoorAutomationAction DoorKeyRightAction     { get; }
        DoorAutomationAction DoorKeySmartViewAction { get; }
        DoorAutomationAction SmartSensLeftAction    { get; }
        DoorAutomationAction SmartSensRightAction   { get; }
        DoorAutomationAction DevicesAction          { get; }
        DoorAutomationAction TareZeroResultAction   { get; }
        IEnumerable<DoorAutomationAction> AvailableAutomationActions { get; }
        IEnumerable<DoorAutomationAction> AvailableAutomationActionsForDevices { get; }
    }
}
