/*
 * Converts a step's abort reason into the process's abort reason type.
 */
namespace PRIRONOR.DaVinci.Base.Process
{
   public delegate TProcessAbortReason AbortReasonMapper<TStepAbortReason, TProcessAbortReason>(TStepAbortReason stepAbortReason);
}
