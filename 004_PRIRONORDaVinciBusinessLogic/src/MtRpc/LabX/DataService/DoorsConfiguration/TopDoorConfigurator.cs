/*
 * Builds settings for a top door. Automation follows the request's Top flag. The aperture comes
 * from the request's top width, from the default settings of this type, or stays as it is.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService.DoorsConfiguration
{
    public class TopDoorConfigurator : DoorConfigurator
    {
        public TopDoorConfigurator(ILabXDoorAutomationConfiguration doorConfiguration)
            : base(doorConfiguration)
        {
            SettingsType = AutomaticDoorSettingsType.Top;
        }

        protected override bool IsAutomationActiveForDoor(SetAutomaticDoorModeRequest parameters)
        {
            // The Top flag alone decides; the controller moves top-only requests elsewhere only
            // when this configurator is absent.
            return parameters.Top;
        }

        protected override IAutomaticDoorSettings DoCreateAutomaticDoorSettings(SetAutomaticDoorConfigurationRequest parameters, DoorAutomationAction currentTareZeroResultAction)
        {
            var dictionary = new Dictionary<string, object>();
            // The active Top settings are the base for the clone; only the aperture key added
            // below is substituted.
            IAutomaticDoorSettings currentSettings = DoorConfiguration.GetActiveSettings(AutomaticDoorSettingsType.Top);

            if (parameters == null || parameters.DrafShieldConfiguration == null)
            {
                IAutomaticDoorSettings defaultSettings = DoorConfiguration.GetDefaultSettings(AutomaticDoorSettingsType.Top);
                // Without a draft shield configuration, the aperture is reset to the default for
                // Top.
                dictionary.Add("DoorAutomationAperture", defaultSettings.DoorAutomationAperture);
            }
            else if (parameters.DrafShieldConfiguration.OpenTopDoor && currentSettings.TareZeroResultAction == DoorAutomationAction.Toggle)
            {
                // The top width is taken only when the top door opens and the current action is
                // Toggle; in any other case the active settings are returned with nothing
                // substituted.
                dictionary.Add("DoorAutomationAperture", parameters.DrafShieldConfiguration.TopDoorOpeningWidth);
            }

            IAutomaticDoorSettings settings = DoorSettingsHelper.CloneAndSubstitute(currentSettings, dictionary);
            return settings;
        }
    }
}
