/*
 * Source of door automation requests, raised through its single DoorAutomationRequested event.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    public interface IDoorAutomationTrigger
    {
        event EventHandler<DoorAutomationTriggerEventArgs> DoorAutomationRequested;
    }
}
