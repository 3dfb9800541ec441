/*
 * Builds settings for a left door with only an outer aperture. Automation follows the request's
 * Left flag. The aperture comes from the request, from the default settings of this type, or is
 * left as it is.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService.DoorsConfiguration
{
    public class LeftWithoutInnerDoorConfigurator : DoorConfigurator
    {
        public LeftWithoutInnerDoorConfigurator(ILabXDoorAutomationConfiguration doorConfiguration)
            : base(doorConfiguration)
        {
            SettingsType = AutomaticDoorSettingsType.LeftWithoutInner;
        }

        protected override bool IsAutomationActiveForDoor(SetAutomaticDoorModeRequest parameters)
        {
            // The Left flag alone decides; the controller sets it when a top-only request is moved
            // to the left side.
            return parameters.Left;
        }

        protected override IAutomaticDoorSettings DoCreateAutomaticDoorSettings(SetAutomaticDoorConfigurationRequest parameters, DoorAutomationAction currentTareZeroResultAction)
        {
            var dictionary = new Dictionary<string, object>();
            // The active settings are the base for the clone; only the aperture key added below
            // can replace a value.
            IAutomaticDoorSettings currentSettings = DoorConfiguration.GetActiveSettings(AutomaticDoorSettingsType.LeftWithoutInner);

            if (parameters == null || parameters.DrafShieldConfiguration == null)
            {
                // Without a draft shield configuration, the aperture is reset to the default for
                // this type.
                IAutomaticDoorSettings defaultSettings = DoorConfiguration.GetDefaultSettings(AutomaticDoorSettingsType.LeftWithoutInner);
                dictionary.Add("DoorAutomationAperture", defaultSettings.DoorAutomationAperture);
            }
            else if (parameters.DrafShieldConfiguration.OpenLeftDoor && currentSettings.TareZeroResultAction == DoorAutomationAction.Toggle)
            {
                // Taken from the request only when the left door opens and the current action is
                // Toggle; in any other case the dictionary is empty and the active settings are
                // returned unchanged.
                dictionary.Add("DoorAutomationAperture", parameters.DrafShieldConfiguration.LeftOuterOpeningWidth);
            }

            IAutomaticDoorSettings settings = DoorSettingsHelper.CloneAndSubstitute(currentSettings, dictionary);
            return settings;
        }
    }
}
