/*
 * Read side of the door configuration. It returns the active settings and the active default
 * settings for a settings type, and announces changes through ActiveSettingsChanged.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    public interface IReadOnlyDoorAutomationConfiguration
    {
        event EventHandler ActiveSettingsChanged;
        IAutomaticDoorSettings GetActiveSettings(AutomaticDoorSettingsType settingsType);
        IAutomaticDoorSettings GetActiveDefaultSettings(AutomaticDoorSettingsType settingsType);
    }
}
