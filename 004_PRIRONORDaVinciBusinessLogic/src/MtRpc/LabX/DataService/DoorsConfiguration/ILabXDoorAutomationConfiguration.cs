/*
 * Door automation configuration for LabX that can be both read and modified, and that accepts user
 * settings, method settings, or a reset to factory defaults.
 */
using PRIRONOR.DaVinci.BusinessLogic.Door;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService.DoorsConfiguration
{
    public interface ILabXDoorAutomationConfiguration :
        IModifiableDoorAutomationConfiguration,
        IReadOnlyDoorAutomationConfiguration
    {
        void ApplyUserSettings(IEnumerable<IAutomaticDoorSettings> settings);
        void ApplyMethodSettings(IAutomaticDoorSettings settings);
        void ResetToFactoryDefaults();
    }
}
