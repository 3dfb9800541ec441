/*
 * Outcome of a cancel request: process not started, canceled, or none available.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService
{
    public enum CancelProcessResult
    {
        ProcessNotStarted,
        ProcessCanceled,
        NoProcessAvailable
    }
}
