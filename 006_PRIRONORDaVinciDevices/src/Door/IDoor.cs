/*
 * Combines radial and analytical door control with initialization, a door state cache refresh, and
 * events for status changes and for command start and finish.
 */
namespace PRIRONOR.DaVinci.Devices.Door
{
    using System;

    public interface IDoor : IRadialDoor, IAnalyticalDoor
    {
        void Initialize();

        void Close();

        event EventHandler<DoorStatusChangedEventArgs> DoorStatusChanged;

        void UpdateDoorStateCache();

        event EventHandler<DoorCommandEventArgs> DoorCommandFinished;
        
        event EventHandler<DoorCommandEventArgs> DoorCommandStarted;
    }
}
