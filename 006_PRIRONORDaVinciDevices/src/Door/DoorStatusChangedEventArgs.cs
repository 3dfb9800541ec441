/*
 * Carries one door's new status together with the identifier of that door. It also records whether
 * a push-pull action triggered the change. All three values are set once in the constructor and
 * are read-only to consumers.
 */
using System;
using PRIRONOR.DaVinci.Devices.Door.Generated;

namespace PRIRONOR.DaVinci.Devices.Door
{
    public class DoorStatusChangedEventArgs : EventArgs
    {
        public DoorStatusChangedEventArgs(DoorIdentifier doorIdentifier, Generated.Status status, bool isPushPullTriggered)
        {
            DoorIdentifier = doorIdentifier;
            DoorStatus = status;
            IsPushPullTriggered = isPushPullTriggered;
        }

        #region Public properties

        public bool IsPushPullTriggered { get; private set; }

        public DoorIdentifier DoorIdentifier { get; private set; }

        public Generated.Status DoorStatus { get; private set; }

        #endregion
    }
}
