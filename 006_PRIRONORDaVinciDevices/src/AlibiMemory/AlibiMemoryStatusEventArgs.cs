/*
 * Event data carrying a nullable alibi memory status, set once by the constructor and exposed
 * read-only.
 */
using System;

namespace PRIRONOR.DaVinci.Devices.AlibiMemory
{
    public class AlibiMemoryStatusEventArgs : EventArgs
    {
        public AlibiMemoryStatus? AlibiMemoryStatus { get; private set; }

        public AlibiMemoryStatusEventArgs(AlibiMemoryStatus? status)
        {
            AlibiMemoryStatus = status;
        }
    }
}
