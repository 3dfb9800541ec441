namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
	using System;
	using System.Globalization;
	using PRIRONOR.DaVinci.Devices.Door;
	using G = PRIRONOR.DaVinci.Devices.Door.Generated;

	/// <summary>
	/// Complete information about a specific door.
	/// </summary>
	public class DoorCalculationProperties
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="DoorCalculationProperties"/> class.
		/// </summary>
		/// <param name="affectedDoorIdentifier">The affected door identifier.</param>
		/// <param name="configuredDoorMode">The configured door mode.</param>
		/// <param name="isTriggerConfigured">if set to <c>true</c> [is trigger configured].</param>
		/// <param name="currentDoorStatus">The current door status.</param>
		public DoorCalculationProperties(
			DoorIdentifier affectedDoorIdentifier,
			AutomaticDoorMode configuredDoorMode,
			Boolean isTriggerConfigured,
			G.Status currentDoorStatus)
		{
			// All four values are fixed at construction; the calculator reads them as a snapshot
			// of one door at the moment of the trigger.
			this.AffectedDoorIdentifier = affectedDoorIdentifier;
			this.ConfiguredDoorMode = configuredDoorMode;
			// False means the trigger has no action configured for this door; the calculator then
			// leaves the door out entirely, whatever its status.
			this.IsTriggerConfigured = isTriggerConfigured;
			this.CurrentDoorStatus = currentDoorStatus;
		}

		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			// Formatted with the current culture, so this text is only meant for display or
			// logging, never for parsing.
			return string.Format(
				CultureInfo.CurrentCulture,
				"AffectedDoorIdentifier: {0}, ConfiguredDoorMode: {1}, IsTriggerConfigured: {2}, CurrentDoorStatus: {3}",
				this.AffectedDoorIdentifier,
				this.ConfiguredDoorMode,
				this.IsTriggerConfigured,
				this.CurrentDoorStatus);
		}

		/// <summary>
		/// Gets the affected door identifier.
		/// </summary>
		/// <value>
		/// The affected door identifier.
		/// </value>
		public DoorIdentifier AffectedDoorIdentifier { get; private set; }

		/// <summary>
		/// Gets the configured door mode.
		/// </summary>
		/// <value>
		/// The configured door mode.
		/// </value>
		public AutomaticDoorMode ConfiguredDoorMode { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this instance has trigger configured.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance has this instance has trigger configured; otherwise, <c>false</c>.
		/// </value>
		public Boolean IsTriggerConfigured { get; private set; }

		/// <summary>
		/// Gets the current door status.
		/// </summary>
		/// <value>
		/// The current door status.
		/// </value>
		public G.Status CurrentDoorStatus { get; private set; }
	}
}
