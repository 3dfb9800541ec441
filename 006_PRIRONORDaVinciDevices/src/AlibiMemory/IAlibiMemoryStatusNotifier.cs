/*
 * Exposes the current alibi memory status and an event raised when it changes.
 */
namespace PRIRONOR.DaVinci.Devices.AlibiMemory
{
    using System;

    public interface IAlibiMemoryStatusNotifier
    {
        event EventHandler<AlibiMemoryStatusEventArgs> AlibiMemoryStatusChanged;

        AlibiMemoryStatus AlibiMemoryStatus { get; }
    }
}
