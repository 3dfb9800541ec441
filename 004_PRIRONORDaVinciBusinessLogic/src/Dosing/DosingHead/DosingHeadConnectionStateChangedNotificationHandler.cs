/*
 * Callback signature that receives one dosing head connection state change notification.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    public delegate void DosingHeadConnectionStateChangedNotificationHandler(
        DosingHeadConnectionStateChangedNotification dosingHeadConnectionStateChangedNotification);
}
