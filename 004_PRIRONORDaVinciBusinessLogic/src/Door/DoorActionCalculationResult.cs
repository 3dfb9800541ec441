namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
	using PRIRONOR.DaVinci.Devices.Door;

	/// <summary>
	/// Holds results of door action calculation.
	/// </summary>
	public class DoorActionCalculationResult
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="DoorActionCalculationResult"/> class.
		/// </summary>
		/// <param name="affectedDoorIdentifier">The affected door identifier.</param>
		/// <param name="actionToExecute">The action to execute.</param>
		public DoorActionCalculationResult(DoorIdentifier affectedDoorIdentifier, DoorAction actionToExecute)
        {
            // One result names one door and one action; a calculation yields one such result for
            // each door that has to move.
            this.AffectedDoorIdentifier = affectedDoorIdentifier;
            this.DoorActionToExecute = actionToExecute;
        }

		/// <summary>
		/// Gets the affected door identifier.
		/// </summary>
		/// <value>
		/// The affected door identifier.
		/// </value>
		public DoorIdentifier AffectedDoorIdentifier { get; private set; }

		/// <summary>
		/// Gets the door action to execute.
		/// </summary>
		/// <value>
		/// The door action to execute.
		/// </value>
		public DoorAction DoorActionToExecute { get; private set; }
    }
}
