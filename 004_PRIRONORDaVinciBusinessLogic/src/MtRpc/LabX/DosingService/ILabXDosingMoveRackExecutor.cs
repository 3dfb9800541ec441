/*
 * Executes a LabX move-rack request with a completion callback, can cancel it, and sends
 * notifications with the result state, absolute position and vial availability.
 */
using PRIRONOR.DaVinci.LabXContracts.Midl;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService
{
    public interface ILabXDosingMoveRackExecutor
    {
        void Execute(MoveRackRequest parameters, Action completedCallback);
        void Cancel();
        void SendNotification(MoveRackResultState resultState, int absolutePosition, bool isVialAvailable);
    }
}
