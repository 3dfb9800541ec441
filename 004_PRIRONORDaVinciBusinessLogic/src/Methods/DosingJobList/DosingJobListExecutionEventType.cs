/*
 * Lists dosing job list execution events: requests to place or remove a dosing head or vial, job
 * or list completion, cancellation, and waiting for an adjustment.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList
{
    public enum DosingJobListExecutionEventType
    {
        PlaceDosingHeadRequested,
        RemoveDosingHeadRequested,
        PlaceVialRequested,
        RemoveVialRequested,
        ExecutionOfJobFinished,
        ExecutionOfJobListCancelled,
        ExecutionOfJobListFinished,
        WaitForAdjustmentToFinish
    }
}
