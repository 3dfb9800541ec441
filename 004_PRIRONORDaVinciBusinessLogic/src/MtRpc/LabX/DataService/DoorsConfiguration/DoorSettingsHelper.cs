/*
 * Builds a new set of door automation settings from an existing one, replacing chosen members with
 * values from a dictionary keyed by member name. CloneAndSubstitute asks
 * GetClonedValueOrSubstitution for each of the fourteen members in turn. That helper returns the
 * dictionary entry when its key is present, and otherwise reads the member from the source
 * settings through the name switch in GetSettingsValue. The transient builder assembles the
 * result, and the shown code never writes to the source settings.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService.DoorsConfiguration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PRIRONOR.DaVinci.BusinessLogic.Door;

    /// <summary>
    /// Helper class
    /// </summary>
    public static class DoorSettingsHelper
    {
        /// <summary>
        /// Clones the settings and substitutes the given values.
        /// </summary>
        /// <param name="settings">
        /// The settings.
        /// </param>
        /// <param name="substitutions">
        /// The substitutions.
        /// </param>
        /// <returns>
        /// A door automation settings.
        /// </returns>
        public static IAutomaticDoorSettings CloneAndSubstitute(IAutomaticDoorSettings settings, Dictionary<string, object> substitutions)
        {
            // Each fetched value is unboxed or cast to the builder's parameter type, so a
            // substitution must hold a compatible type. For example, a long stored under
            // "DoorAutomationAperture" throws InvalidCastException, while an int works. Null works
            // only for "InnerDoorAutomationAperture" and the enumerable members; for the other
            // value-typed members it throws on unboxing. The key "DoorKeyRightAction" feeds
            // WithDoorDoorKeyRightAction.
            var result =
                TransientAutomaticDoorSettingsBuilder.TransientAutomaticDoorSettings()
                  .WithSettingsType((AutomaticDoorSettingsType)GetClonedValueOrSubstitution("SettingsType", settings, substitutions))
                  .WithAvailableAutomationActions((IEnumerable<DoorAutomationAction>)GetClonedValueOrSubstitution("AvailableAutomationActions", settings, substitutions))
                  .WithAvailableAutomationActionsForDevices((IEnumerable<DoorAutomationAction>)GetClonedValueOrSubstitution("AvailableAutomationActionsForDevices", settings, substitutions))
                  .WithAvailableDoorModes((IEnumerable<AutomaticDoorMode>)GetClonedValueOrSubstitution("AvailableDoorModes", settings, substitutions))
                  .WithDevicesAction((DoorAutomationAction)GetClonedValueOrSubstitution("DevicesAction", settings, substitutions))
                  .WithDoorMode((AutomaticDoorMode)GetClonedValueOrSubstitution("DoorMode", settings, substitutions))
                  .WithDoorAutomationAperture((int)GetClonedValueOrSubstitution("DoorAutomationAperture", settings, substitutions))
                  .WithInnerDoorAutomationAperture((int?)GetClonedValueOrSubstitution("InnerDoorAutomationAperture", settings, substitutions))
                  .WithDoorKeyLeftAction((DoorAutomationAction)GetClonedValueOrSubstitution("DoorKeyLeftAction", settings, substitutions))
                  .WithDoorDoorKeyRightAction((DoorAutomationAction)GetClonedValueOrSubstitution("DoorKeyRightAction", settings, substitutions))
                  .WithDoorKeySmartViewAction((DoorAutomationAction)GetClonedValueOrSubstitution("DoorKeySmartViewAction", settings, substitutions))
                  .WithSmartSensLeftAction((DoorAutomationAction)GetClonedValueOrSubstitution("SmartSensLeftAction", settings, substitutions))
                  .WithSmartSensRightAction((DoorAutomationAction)GetClonedValueOrSubstitution("SmartSensRightAction", settings, substitutions))
                  .WithTareZeroResultAction((DoorAutomationAction)GetClonedValueOrSubstitution("TareZeroResultAction", settings, substitutions))
                  .Build();
            return result;
        }

        /// <summary>
        /// Gets the cloned value or substitution.
        /// </summary>
        /// <param name="memberName">
        /// Name of the member.
        /// </param>
        /// <param name="settings">
        /// The settings.
        /// </param>
        /// <param name="substitutions">
        /// The substitutions.
        /// </param>
        /// <returns>
        /// The value.
        /// </returns>
        private static object GetClonedValueOrSubstitution(string memberName, IAutomaticDoorSettings settings, Dictionary<string, object> substitutions)
        {
            // Dictionary keys that are not among the fourteen names requested above are never
            // looked up, so they are silently ignored rather than rejected.
            if (substitutions.Keys.Contains(memberName))
            {
                // A present key wins even when its value is null, and that null then goes to the
                // cast in CloneAndSubstitute.
                return substitutions[memberName];
            }
            else
            {
                // Members without a substitution are copied from the source; a null settings
                // argument reaching this branch throws NullReferenceException when the property is
                // read.
                return GetSettingsValue(memberName, settings);
            }
        }

        /// <summary>
        /// Gets the settings value.
        /// </summary>
        /// <param name="memberName">
        /// Name of the member.
        /// </param>
        /// <param name="settings">
        /// The settings.
        /// </param>
        /// <returns>
        /// The settings value.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// Member name is invalid
        /// </exception>
        private static object GetSettingsValue(string memberName, IAutomaticDoorSettings settings)
        {
            // Value-typed members come back boxed as object, which is why CloneAndSubstitute casts
            // every result. Names are matched exactly and with case, as C# string switches compare
            // ordinally.
            switch (memberName)
            {
                case "SettingsType":
                    return settings.SettingsType;
                case "InnerDoorAutomationAperture":
                    return settings.InnerDoorAutomationAperture;
                case "DoorMode":
                    return settings.DoorMode;
                case "AvailableDoorModes":
                    return settings.AvailableDoorModes;
                case "DoorAutomationAperture":
                    return settings.DoorAutomationAperture;
                case "DoorKeyLeftAction":
                    return settings.DoorKeyLeftAction;
                case "DoorKeyRightAction":
                    return settings.DoorKeyRightAction;
                case "DoorKeySmartViewAction":
                    return settings.DoorKeySmartViewAction;
                case "SmartSensLeftAction":
                    return settings.SmartSensLeftAction;
                case "SmartSensRightAction":
                    return settings.SmartSensRightAction;
                case "DevicesAction":
                    return settings.DevicesAction;
                case "TareZeroResultAction":
                    return settings.TareZeroResultAction;
                case "AvailableAutomationActions":
                    return settings.AvailableAutomationActions;
                case "AvailableAutomationActionsForDevices":
                    return settings.AvailableAutomationActionsForDevices;
                // Every name CloneAndSubstitute passes has a case above, so this branch is reached
                // only if a new member is added to the builder chain without a matching case here.
                default:
                    throw new ArgumentException("Member name is invalid");
            }
        }
    }
}
