/*
 * Builds settings for a right door with only an outer aperture. Automation follows the request's
 * Right flag. The aperture comes from the request's right outer width, from the default settings
 * of this type, or stays as it is.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService.DoorsConfiguration
{
    public class RightWithoutInnerDoorConfigurator : DoorConfigurator
    {
        public RightWithoutInnerDoorConfigurator(ILabXDoorAutomationConfiguration doorConfiguration)
            : base(doorConfiguration)
        {
            SettingsType = AutomaticDoorSettingsType.RightWithoutInner;
        }

        protected override bool IsAutomationActiveForDoor(SetAutomaticDoorModeRequest parameters)
        {
            // The Right flag alone decides; a top-only request may have had it set by the
            // controller.
            return parameters.Right;
        }

        protected override IAutomaticDoorSettings DoCreateAutomaticDoorSettings(SetAutomaticDoorConfigurationRequest parameters, DoorAutomationAction currentTareZeroResultAction)
        {
            var dictionary = new Dictionary<string, object>();
            // The active settings serve as the base for the clone; only the aperture key added
            // below is substituted.
            IAutomaticDoorSettings currentSettings = DoorConfiguration.GetActiveSettings(AutomaticDoorSettingsType.RightWithoutInner);

            if (parameters == null || parameters.DrafShieldConfiguration == null)
            {
                IAutomaticDoorSettings defaultSettings = DoorConfiguration.GetDefaultSettings(AutomaticDoorSettingsType.RightWithoutInner);
                // Without a draft shield configuration, the aperture is reset to the
                // RightWithoutInner default.
                dictionary.Add("DoorAutomationAperture", defaultSettings.DoorAutomationAperture);
            }
            else if (parameters.DrafShieldConfiguration.OpenRightDoor && currentSettings.TareZeroResultAction == DoorAutomationAction.Toggle)
            {
                // Taken from the request only when the right door opens and the current action is
                // Toggle; for example, OpenRightDoor true with action NoAction leaves the aperture
                // unchanged.
                dictionary.Add("DoorAutomationAperture", parameters.DrafShieldConfiguration.RightOuterOpeningWidth);
            }

            IAutomaticDoorSettings settings = DoorSettingsHelper.CloneAndSubstitute(currentSettings, dictionary);
            return settings;
        }
    }
}
