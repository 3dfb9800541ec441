namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
	using System;
	using Spectra.BaseFramework;
	using PRIRONOR.DaVinci.Devices.Door;

	/// <summary>
	/// Adapter for retrieving DoorSettings when configuration and execution part are not composed correctly. This means either
	/// an incorrect configuration part was loaded, or the most current configuration is not retrieved from the device.
	/// The adapter prevents this by determining the correct setting when executing the automatic door action.
	/// </summary>
	public class DoorSettingsAdapter
    {
        /// <summary>
        /// Fixed at construction; every member below switches on it, so one adapter always answers
        /// for exactly one door.
        /// </summary>
        private readonly DoorIdentifier _doorIdentifier;

        private readonly IAutomaticDoorSettings _doorSettings;

		/// <summary>
		/// Initializes a new instance of the <see cref="DoorSettingsAdapter"/> class.
		/// </summary>
		/// <param name="doorSettings">The door settings.</param>
		/// <param name="doorIdentifier">The door identifier.</param>
		public DoorSettingsAdapter(IAutomaticDoorSettings doorSettings, DoorIdentifier doorIdentifier)
        {
            // A null settings object is rejected here, so the getters below can read it without
            // checks.
            this._doorSettings = ParameterHelper.ThrowIfNull(doorSettings, "doorSettings");
            this._doorIdentifier = doorIdentifier;
        }

		/// <summary>
		/// Gets the door identifier.
		/// </summary>
		/// <value>
		/// The identifier.
		/// </value>
		public DoorIdentifier Identifier
        {
            get { return this._doorIdentifier; }
        }

		/// <summary>
		/// Gets the mode of the door.
		/// </summary>
		/// <value>
		/// The door mode.
		/// </value>
		public AutomaticDoorMode DoorMode
        {
            get
            {
                // Inner doors are always reported as Automated whatever the configured mode is,
                // because the settings carry only one mode, which applies to the other doors.
                switch (this._doorIdentifier)
                {
                    case DoorIdentifier.LeftInner:
                    case DoorIdentifier.RightInner:
                        return AutomaticDoorMode.Automated;
                    default:
                        return this._doorSettings.DoorMode;
                }
            }
        }

		/// <summary>
		/// Gets the door automation aperture.
		/// </summary>
		/// <value>
		/// The door automation aperture.
		/// </value>
		/// <exception cref="System.InvalidOperationException">The <see cref="IAutomatedDoorSettings"/> current settings does not support Inner Apertures. Configuration and execution part are not composed correctly.</exception>
		public Int32 DoorAutomationAperture
        {
            get
            {
                switch (this._doorIdentifier)
                {
                    case DoorIdentifier.LeftInner:
                    case DoorIdentifier.RightInner:
                        // Settings without an inner aperture leave this null; reading the aperture
                        // for an inner door then fails instead of falling back to the outer
                        // aperture.
                        if (this._doorSettings.InnerDoorAutomationAperture != null)
                        {
                            return this._doorSettings.InnerDoorAutomationAperture.Value;
                        }
                        else
                        {
                            throw new InvalidOperationException("The current IAutomatedDoorSettings does not support InnerAperture. Configuration and execution part are not composed correctly.");
                        }
                    default:
                        // Every door that is not an inner door shares the single outer aperture.
                        return this._doorSettings.DoorAutomationAperture;
                }
            }
        }

		/// <summary>
		/// Gets the door automation action for trigger.
		/// </summary>
		/// <param name="trigger">The trigger.</param>
		/// <returns></returns>
		/// <exception cref="System.NotSupportedException">The trigger is unknown or not yet supported.</exception>
		public DoorAutomationAction GetDoorAutomationActionForTrigger(DoorTrigger trigger)
        {
            // Each trigger maps to exactly one configured action, so a new DoorTrigger value has
            // to be added here or it reaches the default and throws.
            switch (trigger)
            {
                case DoorTrigger.Device:
                    return this._doorSettings.DevicesAction;

                case DoorTrigger.HardKeyLeft:
                    return this._doorSettings.DoorKeyLeftAction;

                case DoorTrigger.HardKeyRight:
                    return this._doorSettings.DoorKeyRightAction;

                case DoorTrigger.SmartSensLeft:
                    return this._doorSettings.SmartSensLeftAction;

                case DoorTrigger.SmartSensRight:
                    return this._doorSettings.SmartSensRightAction;

                // These three triggers share one setting, so changing TareZeroResultAction changes
                // the reaction to all of them.
                case DoorTrigger.TareZeroAddResult:
				case DoorTrigger.WeightFetched:
                case DoorTrigger.StandbyOn:
                    return this._doorSettings.TareZeroResultAction;

                case DoorTrigger.SmartView:
                    return this._doorSettings.DoorKeySmartViewAction;

                default:
                    throw new NotSupportedException("The trigger is unknown or not yet supported.");
            }
        }

		/// <summary>
		/// Gets a value indicating whether [automatic door enabled].
		/// </summary>
		/// <value>
		/// <c>true</c> if [automatic door enabled]; otherwise, <c>false</c>.
		/// </value>
		public Boolean AutoDoorEnabled
        {
            // Only the tare/zero/result action is checked; a door that reacts only to keys or
            // sensors still reports false here.
            get { return this._doorSettings.TareZeroResultAction != DoorAutomationAction.NoAction; }
        }
    }
}
