namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
	using System.Collections.Generic;

	/// <summary>
	/// A plain value holder for IAutomaticDoorSettings; every value is set once in the constructor
	/// and never changes afterwards.
	/// </summary>
	public class TransientAutomaticDoorSettings : IAutomaticDoorSettings
    {
        /// <summary>
        /// No argument is checked, so a null sequence stays null until someone enumerates it.
        /// </summary>
        public TransientAutomaticDoorSettings(
            AutomaticDoorSettingsType settingsType,
            int? innerAperture,
            AutomaticDoorMode doorMode,
            IEnumerable<AutomaticDoorMode> availableDoorModes,
            int doorAperture,
            DoorAutomationAction doorKeyLeftAction,
            DoorAutomationAction doorKeyRightAction,
            DoorAutomationAction doorKeySmartViewAction,
            DoorAutomationAction smartSensLeftAction,
            DoorAutomationAction smartSensRightAction,
            DoorAutomationAction devicesAction,
            DoorAutomationAction tareZeroResultAction,
            IEnumerable<DoorAutomationAction> availableAutomationActions,
            IEnumerable<DoorAutomationAction> availableAutomationActionsForDevices)
        {
            this.SettingsType = settingsType;
            // Pass null when the device has no inner doors; DoorSettingsAdapter then throws if an
            // inner door asks for its aperture.
            this.InnerDoorAutomationAperture = innerAperture;
            this.DoorMode = doorMode;
            // The sequences are stored by reference, so a list passed in that is later changed is
            // seen through these properties.
            this.AvailableDoorModes = availableDoorModes;
            // This aperture is used for every door except the inner ones, which take
            // InnerDoorAutomationAperture instead.
            this.DoorAutomationAperture = doorAperture;

            this.DoorKeyLeftAction = doorKeyLeftAction;
            this.DoorKeyRightAction = doorKeyRightAction;
            this.DoorKeySmartViewAction = doorKeySmartViewAction;
            this.SmartSensLeftAction = smartSensLeftAction;
            this.SmartSensRightAction = smartSensRightAction;
            this.DevicesAction = devicesAction;
            // This one value answers the TareZeroAddResult, WeightFetched and StandbyOn triggers
            // in DoorSettingsAdapter, and also decides AutoDoorEnabled.
            this.TareZeroResultAction = tareZeroResultAction;

            // The two lists of allowed actions are kept apart because the devices trigger may
            // offer a different set of actions than the keys and sensors.
            this.AvailableAutomationActions = availableAutomationActions;
            this.AvailableAutomationActionsForDevices = availableAutomationActionsForDevices;
        }

		/// <summary>
		/// Gets the settings type.
		/// </summary>
		/// <value>
		/// The type of the settings.
		/// </value>
		public AutomaticDoorSettingsType SettingsType { get; private set; }

		/// <summary>
		/// Gets the inner door automation aperture.
		/// </summary>
		/// <value>
		/// The inner door automation aperture.
		/// </value>
		public int? InnerDoorAutomationAperture { get; private set; }

		/// <summary>
		/// Gets the door mode.
		/// </summary>
		/// <value>
		/// The door mode.
		/// </value>
		public AutomaticDoorMode DoorMode { get; private set; }

		/// <summary>
		/// Gets the available door modes.
		/// </summary>
		/// <value>
		/// The available door modes.
		/// </value>
		public IEnumerable<AutomaticDoorMode> AvailableDoorModes { get; private set; }

		/// <summary>
		/// Gets the door automation aperture.
		/// </summary>
		/// <value>
		/// The door automation aperture.
		/// </value>
		public int DoorAutomationAperture { get; private set; }

		/// <summary>
		/// Gets the action door key left. Defines what the door automation should do when this condition occurs.
		/// </summary>
		/// <value>
		/// The door key left action.
		/// </value>
		public DoorAutomationAction DoorKeyLeftAction { get; private set; }

		/// <summary>
		/// Gets the door key right action. Defines what the door automation should do when this condition occurs.
		/// </summary>
		/// <value>
		/// The door key right action.
		/// </value>
		public DoorAutomationAction DoorKeyRightAction { get; private set; }

		/// <summary>
		/// Gets the door key smart view action. Defines what the door automation should do when this condition occurs.
		/// </summary>
		/// <value>
		/// The door key smart view action.
		/// </value>
		public DoorAutomationAction DoorKeySmartViewAction { get; private set; }

		/// <summary>
		/// Gets the smart sens left door action. Defines what the door automation should do when this action occurs.
		/// </summary>
		/// <value>
		/// The smart sens left action.
		/// </value>
		public DoorAutomationAction SmartSensLeftAction { get; private set; }

		/// <summary>
		/// Gets the smart sens right door action.
		/// </summary>
		/// <value>
		/// The smart sens right action.
		/// </value>
		public DoorAutomationAction SmartSensRightAction { get; private set; }

		/// <summary>
		/// Gets the devices action. The action that occurs when there are new devices.
		/// </summary>
		/// <value>
		/// The devices action.
		/// </value>
		public DoorAutomationAction DevicesAction { get; private set; }

		/// <summary>
		/// Gets the tare zero result action. The action that occurs when there is a zero or tare action or the net weight got fetched.
		/// </summary>
		/// <value>
		/// The tare zero result action.
		/// </value>
		public DoorAutomationAction TareZeroResultAction { get; private set; }

		/// <summary>
		/// Gets the available automation actions.
		/// </summary>
		/// <value>
		/// The available automation actions.
		/// </value>
		public IEnumerable<DoorAutomationAction> AvailableAutomationActions { get; private set; }

		/// <summary>
		/// Gets the available automation actions for devices.
		/// </summary>
		/// <value>
		/// The available automation actions for devices.
		/// </value>
		public IEnumerable<DoorAutomationAction> AvailableAutomationActionsForDevices { get; private set; }
    }
}
