/*
 * Assembles a TransientAutomaticDoorSettings value through a chain of immutable steps. A static
 * entry point hands out an empty builder typed as ISettingsTypeHolder, and WithSettingsType starts
 * a fresh builder that holds only the settings type. Each later With* call returns a new builder
 * that copies every stored value and replaces one. No method shown mutates an existing instance,
 * so any intermediate builder can be kept and reused as a starting point. Build passes all
 * fourteen stored values, unchecked, to the TransientAutomaticDoorSettings constructor. Because
 * WithSettingsType copies nothing, it has to come first in a chain, or everything set before it is
 * lost.
 */
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    /// <summary>
    /// Implements both interfaces, so one class serves both the first step of the chain
    /// (ISettingsTypeHolder) and every later one (ITransientAutomaticDoorSettingsBuilder). The
    /// state lives in private auto-properties that only object initializers inside this class set.
    /// Adding a value therefore means adding it to every With* initializer and to Build; an
    /// initializer that leaves it out resets it to its default each time that With* method is
    /// called.
    /// </summary>
    public class TransientAutomaticDoorSettingsBuilder : ITransientAutomaticDoorSettingsBuilder, ISettingsTypeHolder
    {
        /// <summary>
        /// Set by WithSettingsType and carried unchanged through every other With* call.
        /// </summary>
        private AutomaticDoorSettingsType SettingsType { get; set; }
        /// <summary>
        /// Nullable, so a chain that never calls WithInnerDoorAutomationAperture, or that passes
        /// null to it, reaches Build with null rather than 0.
        /// </summary>
        private int? InnerDoorAutomationAperture { get; set; }
        private AutomaticDoorMode DoorMode { get; set; }
        /// <summary>
        /// Only the reference is stored and later handed on by Build; nothing here copies or
        /// enumerates the sequence, and null stays null.
        /// </summary>
        private IEnumerable<AutomaticDoorMode> AvailableDoorModes { get; set; }
        /// <summary>
        /// Not nullable, so if WithDoorAutomationAperture is never called, Build receives 0.
        /// </summary>
        private int DoorAutomationAperture { get; set; }
        /// <summary>
        /// This and the five action values below keep the enum's zero value until their With*
        /// method runs, so Build cannot tell an unset action from one set explicitly to that value.
        /// </summary>
        private DoorAutomationAction DoorKeyLeftAction { get; set; }
        private DoorAutomationAction DoorKeyRightAction { get; set; }
        private DoorAutomationAction DoorKeySmartViewAction { get; set; }
        private DoorAutomationAction SmartSensLeftAction { get; set; }
        private DoorAutomationAction SmartSensRightAction { get; set; }
        private DoorAutomationAction DevicesAction { get; set; }
        private DoorAutomationAction TareZeroResultAction { get; set; }
        /// <summary>
        /// General list of selectable actions, stored by reference like AvailableDoorModes and kept
        /// apart from the device list below, so each can be set without touching the other.
        /// </summary>
        private IEnumerable<DoorAutomationAction> AvailableAutomationActions { get; set; }
        /// <summary>
        /// Null until WithAvailableAutomationActionsForDevices is called.
        /// </summary>
        private IEnumerable<DoorAutomationAction> AvailableAutomationActionsForDevices { get; set; }

        /// <summary>
        /// Entry point of the chain. The empty builder it returns is typed as ISettingsTypeHolder
        /// instead of the full builder interface. All its values are at their defaults, and
        /// WithSettingsType, called on it, discards them anyway.
        /// </summary>
        public static ISettingsTypeHolder TransientAutomaticDoorSettings()
        {
            return new TransientAutomaticDoorSettingsBuilder();
        }

        /// <summary>
        /// Starts a new chain rather than extending this one: the new builder gets only
        /// settingsType, and every other value falls back to its default. Example:
        /// builder.WithDoorMode(m).WithSettingsType(t).Build() yields settings with t, but DoorMode
        /// is the enum's zero value instead of m. The receiver keeps its own values.
        /// </summary>
        public ITransientAutomaticDoorSettingsBuilder WithSettingsType(AutomaticDoorSettingsType settingsType)
        {
            return new TransientAutomaticDoorSettingsBuilder
            {
                SettingsType = settingsType
            };
        }

        /// <summary>
        /// Copies all fourteen values into a new builder and replaces only the inner aperture,
        /// leaving the receiver unchanged. Passing null clears a value set by an earlier call.
        /// </summary>
        public ITransientAutomaticDoorSettingsBuilder WithInnerDoorAutomationAperture(int? innerDoorAutomationAperture)
        {
            // Property order follows the declarations. Each With* method below repeats this full
            // list with one entry swapped for its parameter.
            return new TransientAutomaticDoorSettingsBuilder
            {
                SettingsType = SettingsType,
                InnerDoorAutomationAperture = innerDoorAutomationAperture,
                DoorMode = DoorMode,
                AvailableDoorModes = AvailableDoorModes,
                DoorAutomationAperture = DoorAutomationAperture,
                DoorKeyLeftAction = DoorKeyLeftAction,
                DoorKeyRightAction = DoorKeyRightAction,
                DoorKeySmartViewAction = DoorKeySmartViewAction,
                SmartSensLeftAction = SmartSensLeftAction,
                SmartSensRightAction = SmartSensRightAction,
                DevicesAction = DevicesAction,
                TareZeroResultAction = TareZeroResultAction,
                AvailableAutomationActions = AvailableAutomationActions,
                AvailableAutomationActionsForDevices = AvailableAutomationActionsForDevices
            };
        }

        /// <summary>
        /// Returns a copy with only DoorMode replaced. Because the receiver stays intact, one base
        /// builder can branch: with b = start.WithDoorMode(a), calling b.WithDoorMode(c) returns a
        /// builder holding c while b still builds with a. The mode is stored as given; it is not
        /// compared against AvailableDoorModes here.
        /// </summary>
        public ITransientAutomaticDoorSettingsBuilder WithDoorMode(AutomaticDoorMode doorMode)
        {
            return new TransientAutomaticDoorSettingsBuilder
            {
                SettingsType = SettingsType,
                InnerDoorAutomationAperture = InnerDoorAutomationAperture,
                DoorMode = doorMode,
                AvailableDoorModes = AvailableDoorModes,
                DoorAutomationAperture = DoorAutomationAperture,
                DoorKeyLeftAction = DoorKeyLeftAction,
                DoorKeyRightAction = DoorKeyRightAction,
                DoorKeySmartViewAction = DoorKeySmartViewAction,
                SmartSensLeftAction = SmartSensLeftAction,
                SmartSensRightAction = SmartSensRightAction,
                DevicesAction = DevicesAction,
                TareZeroResultAction = TareZeroResultAction,
                AvailableAutomationActions = AvailableAutomationActions,
                AvailableAutomationActionsForDevices = AvailableAutomationActionsForDevices
            };
        }

        /// <summary>
        /// Replaces the available modes and keeps the selected DoorMode as it was. Calling this and
        /// WithDoorMode in either order gives the same result, since each overwrites only its own
        /// value.
        /// </summary>
        public ITransientAutomaticDoorSettingsBuilder WithAvailableDoorModes(
            IEnumerable<AutomaticDoorMode> availableDoorModes)
        {
            return new TransientAutomaticDoorSettingsBuilder
            {
                SettingsType = SettingsType,
                InnerDoorAutomationAperture = InnerDoorAutomationAperture,
                DoorMode = DoorMode,
                AvailableDoorModes = availableDoorModes,
                DoorAutomationAperture = DoorAutomationAperture,
                DoorKeyLeftAction = DoorKeyLeftAction,
                DoorKeyRightAction = DoorKeyRightAction,
                DoorKeySmartViewAction = DoorKeySmartViewAction,
                SmartSensLeftAction = SmartSensLeftAction,
                SmartSensRightAction = SmartSensRightAction,
                DevicesAction = DevicesAction,
                TareZeroResultAction = TareZeroResultAction,
                AvailableAutomationActions = AvailableAutomationActions,
                AvailableAutomationActionsForDevices = AvailableAutomationActionsForDevices
            };
        }

        /// <summary>
        /// The outer aperture is a plain int, unlike InnerDoorAutomationAperture, so it cannot be
        /// cleared to null. No range is enforced here, and any int, including a negative one, goes
        /// through to Build.
        /// </summary>
        public ITransientAutomaticDoorSettingsBuilder WithDoorAutomationAperture(int doorAutomationAperture)
        {
            return new TransientAutomaticDoorSettingsBuilder
            {
                SettingsType = SettingsType,
                InnerDoorAutomationAperture = InnerDoorAutomationAperture,
                DoorMode = DoorMode,
                AvailableDoorModes = AvailableDoorModes,
                DoorAutomationAperture = doorAutomationAperture,
                DoorKeyLeftAction = DoorKeyLeftAction,
                DoorKeyRightAction = DoorKeyRightAction,
                DoorKeySmartViewAction = DoorKeySmartViewAction,
                SmartSensLeftAction = SmartSensLeftAction,
                SmartSensRightAction = SmartSensRightAction,
                DevicesAction = DevicesAction,
                TareZeroResultAction = TareZeroResultAction,
                AvailableAutomationActions = AvailableAutomationActions,
                AvailableAutomationActionsForDevices = AvailableAutomationActionsForDevices
            };
        }

        /// <summary>
        /// Returns a copy with the left door key action replaced. Repeated calls are
        /// last-write-wins: WithDoorKeyLeftAction(a).WithDoorKeyLeftAction(b) builds with b.
        /// </summary>
        public ITransientAutomaticDoorSettingsBuilder WithDoorKeyLeftAction(DoorAutomationAction doorKeyLeftAction)
        {
            return new TransientAutomaticDoorSettingsBuilder
            {
                SettingsType = SettingsType,
                InnerDoorAutomationAperture = InnerDoorAutomationAperture,
                DoorMode = DoorMode,
                AvailableDoorModes = AvailableDoorModes,
                DoorAutomationAperture = DoorAutomationAperture,
                DoorKeyLeftAction = doorKeyLeftAction,
                DoorKeyRightAction = DoorKeyRightAction,
                DoorKeySmartViewAction = DoorKeySmartViewAction,
                SmartSensLeftAction = SmartSensLeftAction,
                SmartSensRightAction = SmartSensRightAction,
                DevicesAction = DevicesAction,
                TareZeroResultAction = TareZeroResultAction,
                AvailableAutomationActions = AvailableAutomationActions,
                AvailableAutomationActionsForDevices = AvailableAutomationActionsForDevices
            };
        }

        /// <summary>
        /// Replaces only DoorKeyRightAction, the counterpart of WithDoorKeyLeftAction; every other
        /// value is copied as it is.
        /// </summary>
        public ITransientAutomaticDoorSettingsBuilder WithDoorDoorKeyRightAction(DoorAutomationAction doorKeyRightAction)
        {
            return new TransientAutomaticDoorSettingsBuilder
            {
                SettingsType = SettingsType,
                InnerDoorAutomationAperture = InnerDoorAutomationAperture,
                DoorMode = DoorMode,
                AvailableDoorModes = AvailableDoorModes,
                DoorAutomationAperture = DoorAutomationAperture,
                DoorKeyLeftAction = DoorKeyLeftAction,
                DoorKeyRightAction = doorKeyRightAction,
                DoorKeySmartViewAction = DoorKeySmartViewAction,
                SmartSensLeftAction = SmartSensLeftAction,
                SmartSensRightAction = SmartSensRightAction,
                DevicesAction = DevicesAction,
                TareZeroResultAction = TareZeroResultAction,
                AvailableAutomationActions = AvailableAutomationActions,
                AvailableAutomationActionsForDevices = AvailableAutomationActionsForDevices
            };
        }

        /// <summary>
        /// Replaces only the smart view key action; the left and right key actions and both
        /// SmartSens actions are copied unchanged.
        /// </summary>
        public ITransientAutomaticDoorSettingsBuilder WithDoorKeySmartViewAction(DoorAutomationAction doorKeySmartViewAction)
        {
            return new TransientAutomaticDoorSettingsBuilder
            {
                SettingsType = SettingsType,
                InnerDoorAutomationAperture = InnerDoorAutomationAperture,
                DoorMode = DoorMode,
                AvailableDoorModes = AvailableDoorModes,
                DoorAutomationAperture = DoorAutomationAperture,
                DoorKeyLeftAction = DoorKeyLeftAction,
                DoorKeyRightAction = DoorKeyRightAction,
                DoorKeySmartViewAction = doorKeySmartViewAction,
                SmartSensLeftAction = SmartSensLeftAction,
                SmartSensRightAction = SmartSensRightAction,
                DevicesAction = DevicesAction,
                TareZeroResultAction = TareZeroResultAction,
                AvailableAutomationActions = AvailableAutomationActions,
                AvailableAutomationActionsForDevices = AvailableAutomationActionsForDevices
            };
        }

        /// <summary>
        /// Replaces the left SmartSens action. Left and right are separate values, so setting one
        /// leaves the other at whatever earlier calls, or the default, gave it.
        /// </summary>
        public ITransientAutomaticDoorSettingsBuilder WithSmartSensLeftAction(DoorAutomationAction smartSensLeftAction)
        {
            return new TransientAutomaticDoorSettingsBuilder
            {
                SettingsType = SettingsType,
                InnerDoorAutomationAperture = InnerDoorAutomationAperture,
                DoorMode = DoorMode,
                AvailableDoorModes = AvailableDoorModes,
                DoorAutomationAperture = DoorAutomationAperture,
                DoorKeyLeftAction = DoorKeyLeftAction,
                DoorKeyRightAction = DoorKeyRightAction,
                DoorKeySmartViewAction = DoorKeySmartViewAction,
                SmartSensLeftAction = smartSensLeftAction,
                SmartSensRightAction = SmartSensRightAction,
                DevicesAction = DevicesAction,
                TareZeroResultAction = TareZeroResultAction,
                AvailableAutomationActions = AvailableAutomationActions,
                AvailableAutomationActionsForDevices = AvailableAutomationActionsForDevices
            };
        }

        /// <summary>
        /// Right-side counterpart of WithSmartSensLeftAction, using the same copy-all, replace-one
        /// pattern.
        /// </summary>
        public ITransientAutomaticDoorSettingsBuilder WithSmartSensRightAction(DoorAutomationAction smartSensRightAction)
        {
            return new TransientAutomaticDoorSettingsBuilder
            {
                SettingsType = SettingsType,
                InnerDoorAutomationAperture = InnerDoorAutomationAperture,
                DoorMode = DoorMode,
                AvailableDoorModes = AvailableDoorModes,
                DoorAutomationAperture = DoorAutomationAperture,
                DoorKeyLeftAction = DoorKeyLeftAction,
                DoorKeyRightAction = DoorKeyRightAction,
                DoorKeySmartViewAction = DoorKeySmartViewAction,
                SmartSensLeftAction = SmartSensLeftAction,
                SmartSensRightAction = smartSensRightAction,
                DevicesAction = DevicesAction,
                TareZeroResultAction = TareZeroResultAction,
                AvailableAutomationActions = AvailableAutomationActions,
                AvailableAutomationActionsForDevices = AvailableAutomationActionsForDevices
            };
        }

        /// <summary>
        /// Sets the devices action as given. It is not checked against
        /// AvailableAutomationActionsForDevices, which is set independently by its own method.
        /// </summary>
        public ITransientAutomaticDoorSettingsBuilder WithDevicesAction(DoorAutomationAction devicesAction)
        {
            return new TransientAutomaticDoorSettingsBuilder
            {
                SettingsType = SettingsType,
                InnerDoorAutomationAperture = InnerDoorAutomationAperture,
                DoorMode = DoorMode,
                AvailableDoorModes = AvailableDoorModes,
                DoorAutomationAperture = DoorAutomationAperture,
                DoorKeyLeftAction = DoorKeyLeftAction,
                DoorKeyRightAction = DoorKeyRightAction,
                DoorKeySmartViewAction = DoorKeySmartViewAction,
                SmartSensLeftAction = SmartSensLeftAction,
                SmartSensRightAction = SmartSensRightAction,
                DevicesAction = devicesAction,
                TareZeroResultAction = TareZeroResultAction,
                AvailableAutomationActions = AvailableAutomationActions,
                AvailableAutomationActionsForDevices = AvailableAutomationActionsForDevices
            };
        }

        /// <summary>
        /// Replaces only TareZeroResultAction. As with the other actions, if this is never called,
        /// Build receives the enum's zero value.
        /// </summary>
        public ITransientAutomaticDoorSettingsBuilder WithTareZeroResultAction(DoorAutomationAction tareZeroResultAction)
        {
            return new TransientAutomaticDoorSettingsBuilder
            {
                SettingsType = SettingsType,
                InnerDoorAutomationAperture = InnerDoorAutomationAperture,
                DoorMode = DoorMode,
                AvailableDoorModes = AvailableDoorModes,
                DoorAutomationAperture = DoorAutomationAperture,
                DoorKeyLeftAction = DoorKeyLeftAction,
                DoorKeyRightAction = DoorKeyRightAction,
                DoorKeySmartViewAction = DoorKeySmartViewAction,
                SmartSensLeftAction = SmartSensLeftAction,
                SmartSensRightAction = SmartSensRightAction,
                DevicesAction = DevicesAction,
                TareZeroResultAction = tareZeroResultAction,
                AvailableAutomationActions = AvailableAutomationActions,
                AvailableAutomationActionsForDevices = AvailableAutomationActionsForDevices
            };
        }

        /// <summary>
        /// Replaces the general list of available actions. The device list stays as it was, so
        /// setting one list never fills in the other.
        /// </summary>
        public ITransientAutomaticDoorSettingsBuilder WithAvailableAutomationActions(
            IEnumerable<DoorAutomationAction> availableAutomationActions)
        {
            return new TransientAutomaticDoorSettingsBuilder
            {
                SettingsType = SettingsType,
                InnerDoorAutomationAperture = InnerDoorAutomationAperture,
                DoorMode = DoorMode,
                AvailableDoorModes = AvailableDoorModes,
                DoorAutomationAperture = DoorAutomationAperture,
                DoorKeyLeftAction = DoorKeyLeftAction,
                DoorKeyRightAction = DoorKeyRightAction,
                DoorKeySmartViewAction = DoorKeySmartViewAction,
                SmartSensLeftAction = SmartSensLeftAction,
                SmartSensRightAction = SmartSensRightAction,
                DevicesAction = DevicesAction,
                TareZeroResultAction = TareZeroResultAction,
                AvailableAutomationActions = availableAutomationActions,
                AvailableAutomationActionsForDevices = AvailableAutomationActionsForDevices
            };
        }

        /// <summary>
        /// Replaces the device list of available actions. The reference is stored as passed, so
        /// null and an empty sequence both go through unchanged.
        /// </summary>
        public ITransientAutomaticDoorSettingsBuilder WithAvailableAutomationActionsForDevices(
            IEnumerable<DoorAutomationAction> availableAutomationActionsForDevices)
        {
            return new TransientAutomaticDoorSettingsBuilder
            {
                SettingsType = SettingsType,
                InnerDoorAutomationAperture = InnerDoorAutomationAperture,
                DoorMode = DoorMode,
                AvailableDoorModes = AvailableDoorModes,
                DoorAutomationAperture = DoorAutomationAperture,
                DoorKeyLeftAction = DoorKeyLeftAction,
                DoorKeyRightAction = DoorKeyRightAction,
                DoorKeySmartViewAction = DoorKeySmartViewAction,
                SmartSensLeftAction = SmartSensLeftAction,
                SmartSensRightAction = SmartSensRightAction,
                DevicesAction = DevicesAction,
                TareZeroResultAction = TareZeroResultAction,
                AvailableAutomationActions = AvailableAutomationActions,
                AvailableAutomationActionsForDevices = availableAutomationActionsForDevices
            };
        }

        /// <summary>
        /// Only reads state, so it can be called any number of times on any builder in the chain,
        /// and each call creates a new TransientAutomaticDoorSettings. Nothing is validated, so
        /// unset values arrive as defaults: null for InnerDoorAutomationAperture and the three
        /// sequences, 0 for DoorAutomationAperture, and the zero enum value for the rest.
        /// </summary>
        public TransientAutomaticDoorSettings Build()
        {
            // Arguments are passed by position in property declaration order. Seven are
            // DoorAutomationAction and two are IEnumerable<DoorAutomationAction>, so swapping two
            // same-typed arguments would still compile; this order must follow the constructor's
            // parameters.
            return new TransientAutomaticDoorSettings(
                SettingsType,
                InnerDoorAutomationAperture,
                DoorMode,
                AvailableDoorModes,
                DoorAutomationAperture,
                DoorKeyLeftAction,
                DoorKeyRightAction,
                DoorKeySmartViewAction,
                SmartSensLeftAction,
                SmartSensRightAction,
                DevicesAction,
                TareZeroResultAction,
                AvailableAutomationActions,
                AvailableAutomationActionsForDevices);
        }
    }
}
