/*
 * Extends IDoor with the identifiers of the doors that are suspended.
 */
namespace PRIRONOR.DaVinci.Devices.Door
{
    using System.Collections.Generic;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.Door.Generated;

    public interface ISuspendedDoor : IDoor
    {
        IEnumerable<DoorIdentifier> SuspendedDoors { get; }
    }
}
