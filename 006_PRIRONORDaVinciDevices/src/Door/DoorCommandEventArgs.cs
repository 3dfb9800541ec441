namespace PRIRONOR.DaVinci.Devices.Door
{
    using System;

    /// <summary>
    /// Represents a door command event args.
    /// </summary>
    public class DoorCommandEventArgs : EventArgs
    {
        #region inits

        /// <summary>
        /// Initializes a new instance of the <see cref="DoorCommandEventArgs"/> class.
        /// </summary>
        /// <param name="doorIdentifier">The door identifier.</param>
        /// <param name="doorCommandType">Type of the door command.</param>
        public DoorCommandEventArgs(DoorIdentifier doorIdentifier, DoorCommandType doorCommandType)
        {
            // Set once here; both properties have private setters, so the args cannot change after
            // the event is raised.
            this.DoorIdentifier = doorIdentifier;
            this.DoorCommandType = doorCommandType;
        }

        #endregion inits

        #region properties

        /// <summary>
        /// Gets the identifier of the door.
        /// </summary>
        public DoorIdentifier DoorIdentifier { get; private set; }

        /// <summary>
        /// Gets the type of the door command.
        /// </summary>
        public DoorCommandType DoorCommandType { get; private set; }

        #endregion properties
    }
}
