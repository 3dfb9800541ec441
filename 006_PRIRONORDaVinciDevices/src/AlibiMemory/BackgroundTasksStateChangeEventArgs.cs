/*
 * Event data carrying one BackgroundTasksState, assigned by the constructor and read-only to event
 * handlers afterward.
 */
using System;

namespace PRIRONOR.DaVinci.Devices.AlibiMemory
{
    public class BackgroundTasksStateChangeEventArgs : EventArgs
    {
        public BackgroundTasksState NewState { get; private set; }

        public BackgroundTasksStateChangeEventArgs(BackgroundTasksState newState)
        {
            NewState = newState;
        }
    }
}
