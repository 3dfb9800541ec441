/*
 * Supplies a fixed door automation configuration: the constructor builds one settings object per
 * door settings type, and lookups hand back those same objects for the life of the instance. Every
 * object uses the automated mode, a full-open value of 100 and shared lists of allowed modes and
 * actions. The types differ only in the initial aperture and in the seven positional action
 * arguments. Nothing in the class replaces a settings object after construction.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Door;

namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    public class LarsConnectedModeDoorAutomationConfiguration : IReadOnlyDoorAutomationConfiguration
    {
        /// <summary>
        /// Passed to every settings object as the full-open value, and used as the initial aperture
        /// only for the two types that have an inner door.
        /// </summary>
        private const int FullOpenAperture = 100;
        private const AutomaticDoorMode AutomatedDoorMode = AutomaticDoorMode.Automated;
        /// <summary>
        /// Shorthand used by the left and right builders: Enabled is Toggle and Disabled is
        /// NoAction, so the order of these two names in an argument list decides which positions
        /// toggle.
        /// </summary>
        private const DoorAutomationAction Enabled = DoorAutomationAction.Toggle;
        private const DoorAutomationAction Disabled = DoorAutomationAction.NoAction;

        /// <summary>
        /// One object per settings type, set once in the constructor; because the fields are
        /// readonly, GetActiveSettings returns the same instance for a given type on every call.
        /// </summary>
        private readonly IAutomaticDoorSettings _leftWithInnerDoorSettings;
        private readonly IAutomaticDoorSettings _leftWithoutInnerDoorSettings;
        private readonly IAutomaticDoorSettings _rightWithInnerDoorSettings;
        private readonly IAutomaticDoorSettings _rightWithoutInnerDoorSettings;
        private readonly IAutomaticDoorSettings _topDoorSettings;
        private readonly IAutomaticDoorSettings _radialDoorSettings;
        private readonly IAutomaticDoorSettings _flapDoorSettings;

        public LarsConnectedModeDoorAutomationConfiguration()
        {
            // The left and right builders each serve two types and choose the aperture from the
            // type passed in; a type from the other side would get this side's action pattern with
            // a null aperture.
            _leftWithInnerDoorSettings = CreateLeftDoorSettings(AutomaticDoorSettingsType.LeftWithInner);
            _leftWithoutInnerDoorSettings = CreateLeftDoorSettings(AutomaticDoorSettingsType.LeftWithoutInner);
            _rightWithInnerDoorSettings = CreateRightDoorSettings(AutomaticDoorSettingsType.RightWithInner);
            _rightWithoutInnerDoorSettings = CreateRightDoorSettings(AutomaticDoorSettingsType.RightWithoutInner);
            _topDoorSettings = CreateTopDoorSettings();
            _radialDoorSettings = CreateRadialDoorSettings();
            _flapDoorSettings = CreateFlapDoorSettings();

            var handler = ActiveSettingsChanged;
            if (handler != null) handler(this, null);
        }

        public event EventHandler ActiveSettingsChanged;

        /// <summary>
        /// Maps a settings type to its prebuilt object. Any value outside the seven handled cases,
        /// such as an undefined enum value cast from an integer, throws InvalidOperationException
        /// rather than returning null.
        /// </summary>
        public IAutomaticDoorSettings GetActiveSettings(AutomaticDoorSettingsType settingsType)
        {
            switch (settingsType)
            {
                case AutomaticDoorSettingsType.LeftWithInner:
                    return _leftWithInnerDoorSettings;
                case AutomaticDoorSettingsType.LeftWithoutInner:
                    return _leftWithoutInnerDoorSettings;
                case AutomaticDoorSettingsType.RightWithInner:
                    return _rightWithInnerDoorSettings;
                case AutomaticDoorSettingsType.RightWithoutInner:
                    return _rightWithoutInnerDoorSettings;
                case AutomaticDoorSettingsType.Top:
                    return _topDoorSettings;
                case AutomaticDoorSettingsType.Radial:
                    return _radialDoorSettings;
                case AutomaticDoorSettingsType.Flap:
                    return _flapDoorSettings;
                default:
                    throw new InvalidOperationException("Unknown door settings type is not handled.");
            }
        }

        /// <summary>
        /// No separate default set is kept, so the default and the active settings for a type are
        /// the same object.
        /// </summary>
        public IAutomaticDoorSettings GetActiveDefaultSettings(AutomaticDoorSettingsType settingsType)
        {
            return GetActiveSettings(settingsType);
        }

        /// <summary>
        /// Static initializers run before the first instance constructor, so these lists are ready
        /// when the constructor calls the static builders even though they are declared below it.
        /// Every builder passes these same list instances; the radial builder substitutes its own
        /// list only in place of AvailableDoorActions.
        /// </summary>
        private static readonly List<AutomaticDoorMode> AvailableDoorModes = new List<AutomaticDoorMode>
        {
            AutomaticDoorMode.Automated
        };

        private static readonly List<DoorAutomationAction> AvailableDoorActions = new List<DoorAutomationAction>
        {
            DoorAutomationAction.Toggle,
            DoorAutomationAction.NoAction
        };

        /// <summary>
        /// Holds only NoAction and is passed as the last argument of every builder.
        /// </summary>
        private static readonly List<DoorAutomationAction> AvailableDoorActionsForDevices = new List<DoorAutomationAction>
        {
            DoorAutomationAction.NoAction
        };

        private static TransientAutomaticDoorSettings CreateLeftDoorSettings(AutomaticDoorSettingsType settingsType)
        {
            // The cast gives the conditional a common int? type. For example, LeftWithInner yields
            // an aperture of 100 and LeftWithoutInner yields null.
            int? aperture = settingsType == AutomaticDoorSettingsType.LeftWithInner ? FullOpenAperture : (int?)null;

            // Of the seven action arguments, only the first and fourth are Toggle; the rest are
            // NoAction.
            return new TransientAutomaticDoorSettings(
                settingsType,
                aperture,
                AutomatedDoorMode,
                AvailableDoorModes,
                FullOpenAperture,
                Enabled,
                Disabled,
                Disabled,
                Enabled,
                Disabled,
                Disabled,
                Disabled,
                AvailableDoorActions,
                AvailableDoorActionsForDevices);
        }

        private static TransientAutomaticDoorSettings CreateRightDoorSettings(AutomaticDoorSettingsType settingsType)
        {
            int? aperture = settingsType == AutomaticDoorSettingsType.RightWithInner ? FullOpenAperture : (int?)null;

            // Mirror of the left pattern: the second and fifth of the seven action arguments are
            // Toggle, and the rest are NoAction.
            return new TransientAutomaticDoorSettings(
                settingsType,
                aperture,
                AutomatedDoorMode,
                AvailableDoorModes,
                FullOpenAperture,
                Disabled,
                Enabled,
                Disabled,
                Disabled,
                Enabled,
                Disabled,
                Disabled,
                AvailableDoorActions,
                AvailableDoorActionsForDevices);
        }

        private static TransientAutomaticDoorSettings CreateTopDoorSettings()
        {
            AutomaticDoorSettingsType settingsType = AutomaticDoorSettingsType.Top;
            // Null aperture, and all seven action arguments are NoAction.
            return new TransientAutomaticDoorSettings(
                settingsType,
                null,
                AutomatedDoorMode,
                AvailableDoorModes,
                FullOpenAperture,
                Disabled,
                Disabled,
                Disabled,
                Disabled,
                Disabled,
                Disabled,
                Disabled,
                AvailableDoorActions,
                AvailableDoorActionsForDevices);
        }

        private static TransientAutomaticDoorSettings CreateRadialDoorSettings()
        {
            AutomaticDoorSettingsType settingsType = AutomaticDoorSettingsType.Radial;
            // Uses directional actions: ToggleLeft in the first and fourth positions, ToggleRight
            // in the second, third, fifth and sixth, and NoAction in the seventh. Its own action
            // list offers exactly those three values.
            return new TransientAutomaticDoorSettings(
                settingsType,
                null,
                AutomatedDoorMode,
                AvailableDoorModes,
                FullOpenAperture,
                DoorAutomationAction.ToggleLeft,
                DoorAutomationAction.ToggleRight,
                DoorAutomationAction.ToggleRight,
                DoorAutomationAction.ToggleLeft,
                DoorAutomationAction.ToggleRight,
                DoorAutomationAction.ToggleRight,
                DoorAutomationAction.NoAction,
                new List<DoorAutomationAction>
                {
                    DoorAutomationAction.ToggleLeft,
                    DoorAutomationAction.ToggleRight,
                    DoorAutomationAction.NoAction
                },
                AvailableDoorActionsForDevices);
        }

        private static TransientAutomaticDoorSettings CreateFlapDoorSettings()
        {
            AutomaticDoorSettingsType settingsType = AutomaticDoorSettingsType.Flap;
            // Toggle in the first, second and sixth action positions and NoAction elsewhere; the
            // values are written out directly rather than through Enabled and Disabled.
            return new TransientAutomaticDoorSettings(
                settingsType,
                null,
                AutomatedDoorMode,
                AvailableDoorModes,
                FullOpenAperture,
                DoorAutomationAction.Toggle,
                DoorAutomationAction.Toggle,
                DoorAutomationAction.NoAction,
                DoorAutomationAction.NoAction,
                DoorAutomationAction.NoAction,
                DoorAutomationAction.Toggle,
                DoorAutomationAction.NoAction,
                AvailableDoorActions,
                AvailableDoorActionsForDevices);
        }
    }
}
