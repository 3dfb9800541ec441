using System;
using PRIRONOR.DaVinci.Devices.Door.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    /// <summary>
    /// Event args of door motion finished events.
    /// </summary>
    public class DoorMotionFinishedEventArgs : EventArgs
    {
        /// <summary>
        /// Status is stored as given; no check is made on its value.
        /// </summary>
        public DoorMotionFinishedEventArgs(Status doorStatus)
        {
            DoorStatus = doorStatus;
        }

        /// <summary>
        /// Determines the door status.
        /// </summary>
        /// <value>The door status.</value>
        public Status DoorStatus { get; private set; }
    }
}
