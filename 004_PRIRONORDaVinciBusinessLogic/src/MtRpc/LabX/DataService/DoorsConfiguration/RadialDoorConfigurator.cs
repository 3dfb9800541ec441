/*
 * Builds settings for a radial door whose tare/zero action can toggle either the left or the right
 * side. Unlike the side configurators, it overrides EnableAutomationSettings so that the Left and
 * Right flags are turned into a DoorMode and a ToggleLeft, ToggleRight or NoAction choice. Its
 * aperture is taken from the outer width of whichever side matches the current action.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using AutomaticDoorMode = PRIRONOR.DaVinci.BusinessLogic.Door.AutomaticDoorMode;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService.DoorsConfiguration
{
    public class RadialDoorConfigurator : DoorConfigurator
    {
        public RadialDoorConfigurator(ILabXDoorAutomationConfiguration doorConfiguration)
            : base(doorConfiguration)
        {
            SettingsType = AutomaticDoorSettingsType.Radial;
        }

        protected override bool IsAutomationActiveForDoor(SetAutomaticDoorModeRequest parameters)
        {
            // Returns false only when both Left and Right are false; Top is not read. For example,
            // Left true and Right false gives true, both false gives false, and Right true gives
            // true whatever Left is.
            bool isAutomationActiveForDoor = false;
            if ((parameters.Left && !parameters.Right))
            {
                isAutomationActiveForDoor = true;
            }
            else if (!parameters.Left && !parameters.Right)
            {
                isAutomationActiveForDoor = false;
            }
            else
            {
                isAutomationActiveForDoor = true;
            }

            return isAutomationActiveForDoor;
        }

        protected override IAutomaticDoorSettings EnableAutomationSettings(SetAutomaticDoorModeRequest parameters, IAutomaticDoorSettings settings)
        {
            // DoorMode is always set to Automated here, and the side is carried by
            // TareZeroResultAction. Because these settings are cloned, the settings object passed
            // in is not changed here.
            var dictionary = new Dictionary<string, object> { { "DoorMode", AutomaticDoorMode.Automated } };
            if ((parameters.Left && !parameters.Right))
            {
                // Only when Left is set and Right is not does the left side toggle; when both are
                // set, the else branch below chooses ToggleRight.
                dictionary.Add("TareZeroResultAction", DoorAutomationAction.ToggleLeft);
            }
            else if (!parameters.Left && !parameters.Right)
            {
                // Neither side was requested, so the mode stays Automated but the tare/zero result
                // triggers no door action.
                dictionary.Add("TareZeroResultAction", DoorAutomationAction.NoAction);
            }
            else
            {
                dictionary.Add("TareZeroResultAction", DoorAutomationAction.ToggleRight);
            }

            settings = DoorSettingsHelper.CloneAndSubstitute(settings, dictionary);
            return settings;
        }

        protected override IAutomaticDoorSettings DoCreateAutomaticDoorSettings(SetAutomaticDoorConfigurationRequest parameters, DoorAutomationAction currentTareZeroResultAction)
        {
            var dictionary = new Dictionary<string, object>();
            IAutomaticDoorSettings currentSettings = DoorConfiguration.GetActiveSettings(AutomaticDoorSettingsType.Radial);

            if (parameters == null || parameters.DrafShieldConfiguration == null)
            {
                IAutomaticDoorSettings defaultSettings = DoorConfiguration.GetDefaultSettings(AutomaticDoorSettingsType.Radial);
                // With no draft shield configuration, the aperture falls back to the default
                // settings for Radial.
                dictionary.Add("DoorAutomationAperture", defaultSettings.DoorAutomationAperture);
            }
            else if (parameters.DrafShieldConfiguration.OpenRightDoor && currentSettings.TareZeroResultAction == DoorAutomationAction.ToggleRight)
            {
                // Right takes priority: when the right door opens and the current action is
                // ToggleRight, the right outer width is used even if the left door opens too.
                dictionary.Add("DoorAutomationAperture", parameters.DrafShieldConfiguration.RightOuterOpeningWidth);
            }
            else if (!parameters.DrafShieldConfiguration.OpenRightDoor && parameters.DrafShieldConfiguration.OpenLeftDoor && currentSettings.TareZeroResultAction == DoorAutomationAction.ToggleLeft)
            {
                // The left outer width is used only when the right door stays closed, the left one
                // opens and the current action is ToggleLeft. Any other mix, such as a right
                // opening with action ToggleLeft, leaves the aperture unchanged.
                dictionary.Add("DoorAutomationAperture", parameters.DrafShieldConfiguration.LeftOuterOpeningWidth);
            }

            IAutomaticDoorSettings settings = DoorSettingsHelper.CloneAndSubstitute(currentSettings, dictionary);
            return settings;
        }
    }
}
