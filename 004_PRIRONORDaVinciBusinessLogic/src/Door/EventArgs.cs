namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
	using System;
	using PRIRONOR.DaVinci.Devices.Door;

	/// <summary>
	/// Event arguments for informing the subscriber about an automated door command start.
	/// </summary>
	public class AutomatedDoorCommandStartedEventArgs : EventArgs
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="AutomatedDoorCommandStartedEventArgs"/> class.
		/// </summary>
		/// <param name="doorCommandType">Type of the door command.</param>
		public AutomatedDoorCommandStartedEventArgs(DoorCommandType doorCommandType)
        {
            // Sent when an automated command begins, before any door has finished moving.
            this.DoorCommandType = doorCommandType;
        }

		/// <summary>
		/// Gets the type of the door command.
		/// </summary>
		/// <value>
		/// The type of the door command.
		/// </value>
		public DoorCommandType DoorCommandType { get; private set; }
    }

	/// <summary>
	/// Event arguments for informing the subscriber about an automated door command completion.
	/// </summary>
	public class AutomatedDoorCommandFinishedEventArgs : EventArgs
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="AutomatedDoorCommandFinishedEventArgs"/> class.
		/// </summary>
		/// <param name="doorCommandType">Type of the door command.</param>
		/// <param name="haveAllDoorsFinished">if set to <c>true</c> [have all doors finished].</param>
		public AutomatedDoorCommandFinishedEventArgs(DoorCommandType doorCommandType, Boolean haveAllDoorsFinished)
        {
            // A command can cover several doors, so this event may be raised before all of them
            // are done; HaveAllDoorsFinished tells the last one apart.
            this.DoorCommandType = doorCommandType;
            this.HaveAllDoorsFinished = haveAllDoorsFinished;
        }

		/// <summary>
		/// Gets the type of the door command.
		/// </summary>
		/// <value>
		/// The type of the door command.
		/// </value>
		public DoorCommandType DoorCommandType { get; private set; }

		/// <summary>
		/// Gets a value indicating whether [have all doors finished].
		/// </summary>
		/// <value>
		/// <c>true</c> if [have all doors finished]; otherwise, <c>false</c>.
		/// </value>
		public Boolean HaveAllDoorsFinished { get; private set; }
    }

	/// <summary>
	/// Event arguments class to inform subscribers about the occurrence of a door automation trigger (like a <see cref="DoorTrigger"/>).
	/// </summary>
	public class DoorAutomationTriggerEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DoorAutomationTriggerEventArgs"/> class.
		/// </summary>
		/// <param name="trigger">The trigger.</param>
		public DoorAutomationTriggerEventArgs(DoorTrigger trigger)
		{
			// Carries only the trigger kind; the receiver looks up the configured action through
			// DoorSettingsAdapter.
			this.Trigger = trigger;
		}

		/// <summary>
		/// Gets the trigger.
		/// </summary>
		/// <value>
		/// The trigger.
		/// </value>
		public DoorTrigger Trigger { get; private set; }
	}
}
