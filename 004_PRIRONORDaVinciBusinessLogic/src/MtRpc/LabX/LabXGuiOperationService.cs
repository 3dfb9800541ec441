/*
 * Delegates for LabX GUI operations; SendingNotificationEventHandler returns a bool that decides
 * whether a notification is actually sent.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    public delegate void AdjustmentStartedCallback(bool success);

    public delegate void CanceledCallback();

    public delegate bool SendingNotificationEventHandler(SendingNotificationEventArgs args);

    public delegate void RoutineTestStartedCallback(bool success);
}
