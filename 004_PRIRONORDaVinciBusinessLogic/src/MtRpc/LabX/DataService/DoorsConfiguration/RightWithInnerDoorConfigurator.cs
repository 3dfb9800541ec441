/*
 * Builds settings for a right door that has both an outer and an inner aperture. The controller
 * calls it alongside the other available configurators. Automation follows the request's Right
 * flag, and the apertures come from the request or from the default settings of this type.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService.DoorsConfiguration
{
    public class RightWithInnerDoorConfigurator : DoorConfigurator
    {
        public RightWithInnerDoorConfigurator(ILabXDoorAutomationConfiguration doorConfiguration)
            : base(doorConfiguration)
        {
            SettingsType = AutomaticDoorSettingsType.RightWithInner;
        }

        protected override bool IsAutomationActiveForDoor(SetAutomaticDoorModeRequest parameters)
        {
            // The Right flag alone decides; the controller sets it for a top-only request unless
            // only left door types exist.
            return parameters.Right;
        }

        protected override IAutomaticDoorSettings DoCreateAutomaticDoorSettings(SetAutomaticDoorConfigurationRequest parameters, DoorAutomationAction currentTareZeroResultAction)
        {
            var dictionary = new Dictionary<string, object>();
            // The active settings are cloned, and only the keys placed in the dictionary below are
            // substituted.
            IAutomaticDoorSettings currentSettings = DoorConfiguration.GetActiveSettings(AutomaticDoorSettingsType.RightWithInner);

            if (parameters == null || parameters.DrafShieldConfiguration == null)
            {
                // With no draft shield configuration, both apertures return to the default
                // settings of RightWithInner.
                IAutomaticDoorSettings defaultSettings = DoorConfiguration.GetDefaultSettings(AutomaticDoorSettingsType.RightWithInner);
                dictionary.Add("DoorAutomationAperture", defaultSettings.DoorAutomationAperture);
                dictionary.Add("InnerDoorAutomationAperture", defaultSettings.InnerDoorAutomationAperture);
            }
            else if (parameters.DrafShieldConfiguration.OpenRightDoor && currentSettings.TareZeroResultAction == DoorAutomationAction.Toggle)
            {
                // Both request widths are used only when the right door opens and the current
                // action is Toggle; otherwise nothing is substituted and the active settings pass
                // through.
                dictionary.Add("DoorAutomationAperture", parameters.DrafShieldConfiguration.RightOuterOpeningWidth);
                dictionary.Add("InnerDoorAutomationAperture", parameters.DrafShieldConfiguration.RightInnerOpeningWidth);
            }

            IAutomaticDoorSettings settings = DoorSettingsHelper.CloneAndSubstitute(currentSettings, dictionary);
            return settings;
        }
    }
}
