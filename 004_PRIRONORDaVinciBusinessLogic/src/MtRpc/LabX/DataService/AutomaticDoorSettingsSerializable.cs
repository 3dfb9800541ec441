namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using PRIRONOR.DaVinci.BusinessLogic.Door;

    /// <summary>
    /// Serializable version of AutomaticDoorSettings.
    /// </summary>
    public class AutomaticDoorSettingsSerializable
    {
        /// <summary>
        /// Maps to object.
        /// </summary>
        /// <returns>AutomaticDoorSettings</returns>
        public IAutomaticDoorSettings MapToObject()
        {
            // Every field is passed through the builder, including the lists, which may be null
            // when their elements were missing from the XML. Any field added to this class has to
            // be added both here and in MapToSerializable, or it is lost on one direction of the
            // round trip.
            return TransientAutomaticDoorSettingsBuilder.TransientAutomaticDoorSettings()
                .WithSettingsType(SettingsType)
                .WithAvailableAutomationActions(AvailableAutomationActions)
                .WithAvailableAutomationActionsForDevices(AvailableAutomationActionsForDevices)
                .WithAvailableDoorModes(AvailableDoorModes)
                .WithDevicesAction(DevicesAction)
                .WithDoorMode(DoorMode)
                .WithDoorAutomationAperture(DoorAutomationAperture)
                .WithInnerDoorAutomationAperture(InnerDoorAutomationAperture)
                .WithDoorKeyLeftAction(DoorKeyLeftAction)
                .WithDoorDoorKeyRightAction(DoorKeyRightAction)
                .WithDoorKeySmartViewAction(DoorKeySmartViewAction)
                .WithSmartSensLeftAction(SmartSensLeftAction)
                .WithSmartSensRightAction(SmartSensRightAction)
                .WithTareZeroResultAction(TareZeroResultAction)
                .Build();
        }

        /// <summary>
        /// Maps to serializable.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns>A serializable version of the AutomaticDoorSettings object.</returns>
        public static AutomaticDoorSettingsSerializable MapToSerializable(IAutomaticDoorSettings settings)
        {
            // The available lists are copied into new collections, so later changes to the source
            // settings do not show up in the serialized object. A null list stays null and is not
            // turned into an empty one. A null settings argument throws.
            return new AutomaticDoorSettingsSerializable
                       {
                           SettingsType = settings.SettingsType,
                           InnerDoorAutomationAperture = settings.InnerDoorAutomationAperture,
                           DoorMode = settings.DoorMode,
                           AvailableDoorModes =
                               settings.AvailableDoorModes != null
                                   ? new Collection<AutomaticDoorMode>(settings.AvailableDoorModes.ToList())
                                   : null,
                           DoorAutomationAperture = settings.DoorAutomationAperture,
                           DoorKeyLeftAction = settings.DoorKeyLeftAction,
                           DoorKeyRightAction = settings.DoorKeyRightAction,
                           DoorKeySmartViewAction = settings.DoorKeySmartViewAction,
                           SmartSensLeftAction = settings.SmartSensLeftAction,
                           SmartSensRightAction = settings.SmartSensRightAction,
                           DevicesAction = settings.DevicesAction,
                           TareZeroResultAction = settings.TareZeroResultAction,
                           AvailableAutomationActions =
                               settings.AvailableAutomationActions != null
                                   ? new Collection<DoorAutomationAction>(settings.AvailableAutomationActions.ToList())
                                   : null,
                           AvailableAutomationActionsForDevices =
                           settings.AvailableAutomationActionsForDevices != null
                                   ? new Collection<DoorAutomationAction>(settings.AvailableAutomationActionsForDevices.ToList())
                                   : null
                       };
        }

        /// <summary>
        /// Gets or sets the type of the settings.
        /// </summary>
        /// <value>
        /// The type of the settings.
        /// </value>
        public AutomaticDoorSettingsType SettingsType { get; set; }

        /// <summary>
        /// Gets or sets the inner door automation aperture.
        /// </summary>
        /// <value>
        /// The inner door automation aperture.
        /// </value>
        public int? InnerDoorAutomationAperture { get; set; }

        /// <summary>
        /// Gets or sets the current automatic door mode.
        /// </summary>
        /// <value>
        /// The current automatic door mode.
        /// </value>
        public AutomaticDoorMode DoorMode { get; set; }

        /// <summary>
        /// Gets or sets the available automatic door modes.
        /// </summary>
        /// <value>
        /// The available automatic door modes.
        /// </value>
        [SuppressMessage("Microsoft.Usage","CA2227:CollectionPropertiesShouldBeReadOnly")]
        public Collection<AutomaticDoorMode> AvailableDoorModes { get; set; }

        /// <summary>
        /// Gets or sets the door automation aperture.
        /// </summary>
        /// <value>
        /// The door automation aperture.
        /// </value>
        public int DoorAutomationAperture { get; set; }

        /// <summary>
        /// Gets or sets the door key left action.
        /// </summary>
        /// <value>
        /// The door key left action.
        /// </value>
        public DoorAutomationAction DoorKeyLeftAction { get; set; }

        /// <summary>
        /// Gets or sets the door key right action.
        /// </summary>
        /// <value>
        /// The door key right action.
        /// </value>
        public DoorAutomationAction DoorKeyRightAction { get; set; }

        /// <summary>
        /// Gets or sets the door key smart view action.
        /// </summary>
        /// <value>
        /// The door key smart view action.
        /// </value>
        public DoorAutomationAction DoorKeySmartViewAction { get; set; }

        /// <summary>
        /// Gets or sets the smart sens left action.
        /// </summary>
        /// <value>
        /// The smart sens left action.
        /// </value>
        public DoorAutomationAction SmartSensLeftAction { get; set; }

        /// <summary>
        /// Gets or sets the smart sens right action.
        /// </summary>
        /// <value>
        /// The smart sens right action.
        /// </value>
        public DoorAutomationAction SmartSensRightAction { get; set; }

        /// <summary>
        /// Gets or sets the devices action.
        /// </summary>
        /// <value>
        /// The devices action.
        /// </value>
        public DoorAutomationAction DevicesAction { get; set; }

        /// <summary>
        /// Gets or sets the tare zero result action.
        /// </summary>
        /// <value>
        /// The tare zero result action.
        /// </value>
        public DoorAutomationAction TareZeroResultAction { get; set; }

        /// <summary>
        /// Gets or sets the available automation actions.
        /// </summary>
        /// <value>
        /// The available automation actions.
        /// </value>
        [SuppressMessage("Microsoft.Usage","CA2227:CollectionPropertiesShouldBeReadOnly")]
        public Collection<DoorAutomationAction> AvailableAutomationActions { get; set; }

        /// <summary>
        /// Gets or sets the available automation actions for devices.
        /// </summary>
        /// <value>
        /// The available automation actions for devices.
        /// </value>
        [SuppressMessage("Microsoft.Usage","CA2227:CollectionPropertiesShouldBeReadOnly")]
        public Collection<DoorAutomationAction> AvailableAutomationActionsForDevices { get; set; }
    }
}
