/*
 * Forwards each dosing-service event to the matching callback method on the LabX dosing callback
 * proxy. Each call goes through the base InvokeWithLog with the sending method's name and null as
 * its second argument.
 */
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService
{
    public class LabXDosingNotifier : LabXNotifier<ILabXDosingServiceCallbackProxy>, ILabXDosingNotifier
    {
        public void SendOnDosingStarted(StartDosingAnswer answer)
        {
            InvokeWithLog("SendOnDosingStarted", null, proxy => proxy.OnStartDosing(answer));
        }

        public void SendOnDosingCompleted(DosingCompletedNotification notification)
        {
            InvokeWithLog("SendOnDosingCompleted", null, proxy => proxy.OnDosingCompleted(notification));
        }

        public void SendOnMoveDosingHeadCompleted(MoveDosingHeadCompletedNotification notification)
        {
            InvokeWithLog("SendOnMoveDosingHeadCompleted", null, proxy => proxy.OnMoveDosingHeadCompleted(notification));
        }

        /// <summary>
        /// Called by the rack move executor's SendNotification, once per completed request unless
        /// that request was canceled.
        /// </summary>
        public void SendOnMoveRackCompletedNotification(MoveRackCompletedNotification notification)
        {
            InvokeWithLog("SendOnMoveRackCompletedNotification", null, proxy => proxy.OnMoveRackCompleted(notification));
        }

        public void SendOnDosingHeadUserDataChangedNotification(DosingHeadUserDataChangedNotification notification)
        {
            InvokeWithLog("SendOnDosingHeadUserDataChangedNotification", null, proxy => proxy.OnDosingHeadUserDataChanged(notification));
        }
    }
}
