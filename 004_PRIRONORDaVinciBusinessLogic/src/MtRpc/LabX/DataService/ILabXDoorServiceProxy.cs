/*
 * Reports whether automatic doors are enabled, opens the draft shields, and closes them with a
 * callback for when they are closed.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    public interface ILabXDoorServiceProxy
    {
        bool IsAutoDoorsEnabled { get; }
        void OpenDraftShields();
        void CloseDraftShields(Action onDoorsClosed);
    }
}
