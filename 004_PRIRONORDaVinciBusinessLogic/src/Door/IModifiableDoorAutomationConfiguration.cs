/*
 * Editable door automation configuration that keeps default and user settings for each available
 * settings type. A caller replaces the values of one settings set through ChangeSettings and then
 * either saves or discards all changed settings together. AreUserSettingsAvailable and
 * AreAnySettingsChanged expose its state, and it also takes part in user settings handling as an
 * IUserSettingsExtender.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;

namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    public interface IModifiableDoorAutomationConfiguration : IDisposable, IActivatableService, IUserSettingsExtender
    {
        bool AreUserSettingsAvailable { get;  }
        bool AreAnySettingsChanged { get; }
        IEnumerable<AutomaticDoorSettingsType> AvailableDoorSettingsTypes { get;  }

        IAutomaticDoorSettings GetUserSettings(AutomaticDoorSettingsType settingsType);
        IAutomaticDoorSettings GetDefaultSettings(AutomaticDoorSettingsType settingsType);

        /// <summary>
        /// Every editable value is a required parameter. A caller that changes one field must
        /// therefore pass the current values of all the others, taken from settingsToChange.
        /// </summary>
        void ChangeSettings(
            IAutomaticDoorSettings settingsToChange,
            int? innerDoorAutomationAperture,
            AutomaticDoorMode doorMode,
            int doorAutomationAperture,
            DoorAutomationAction doorKeyLeftAction,
            DoorAutomationAction doorKeyRightAction,
            DoorAutomationAction doorKeySmartViewAction,
            DoorAutomationAction smartSensLeftAction,
            DoorAutomationAction smartSensRightAction,
            DoorAutomationAction devicesAction,
            DoorAutomationAction tareZeroResultAction
        );

        /// <summary>
        /// Neither call takes a settings type, so both act on all changed settings at once.
        /// </summary>
        void SaveAllChangedSettings();
        void DiscardAllChangedSettings();
    }
}
