/*
 * Builds settings for a left door that has both an outer and an inner aperture. The controller
 * calls it alongside every other available configurator. Automation follows the request's Left
 * flag, and the apertures come from the request or from the default settings of this type.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService.DoorsConfiguration
{
    public class LeftWithInnerDoorConfigurator : DoorConfigurator
    {
        public LeftWithInnerDoorConfigurator(ILabXDoorAutomationConfiguration doorConfiguration)
            : base(doorConfiguration)
        {
            SettingsType = AutomaticDoorSettingsType.LeftWithInner;
        }

        protected override bool IsAutomationActiveForDoor(SetAutomaticDoorModeRequest parameters)
        {
            // The Left flag alone decides; the controller may have set it for a top-only request
            // on a device without a Top door.
            return parameters.Left;
        }

        protected override IAutomaticDoorSettings DoCreateAutomaticDoorSettings(SetAutomaticDoorConfigurationRequest parameters, DoorAutomationAction currentTareZeroResultAction)
        {
            var dictionary = new Dictionary<string, object>();
            // The active settings are the base that is cloned; only keys added to the dictionary
            // below are substituted into them.
            IAutomaticDoorSettings currentSettings = DoorConfiguration.GetActiveSettings(AutomaticDoorSettingsType.LeftWithInner);

            // With no draft shield configuration, both the outer and the inner aperture fall back
            // to the default settings of this type.
            if (parameters == null || parameters.DrafShieldConfiguration == null)
            {
                IAutomaticDoorSettings defaultSettings = DoorConfiguration.GetDefaultSettings(AutomaticDoorSettingsType.LeftWithInner);
                dictionary.Add("DoorAutomationAperture", defaultSettings.DoorAutomationAperture);
                dictionary.Add("InnerDoorAutomationAperture", defaultSettings.InnerDoorAutomationAperture);
            }
            else if (parameters.DrafShieldConfiguration.OpenLeftDoor && currentSettings.TareZeroResultAction == DoorAutomationAction.Toggle)
            {
                // Request widths are used only when the left door is to open and the current
                // action is Toggle. Otherwise the dictionary stays empty and the current settings
                // pass through unchanged; for example, OpenLeftDoor true with action NoAction
                // changes nothing.
                dictionary.Add("DoorAutomationAperture", parameters.DrafShieldConfiguration.LeftOuterOpeningWidth);
                dictionary.Add("InnerDoorAutomationAperture", parameters.DrafShieldConfiguration.LeftInnerOpeningWidth);
            }

            IAutomaticDoorSettings settings = DoorSettingsHelper.CloneAndSubstitute(currentSettings, dictionary);
            return settings;
        }
    }
}
