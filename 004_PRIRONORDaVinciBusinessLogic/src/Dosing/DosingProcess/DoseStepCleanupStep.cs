/*
 * Records a failed dosing after a dose step has run. It picks an exclusion-comment resource key
 * from the dose step's exception or abort reason and passes it to the persist delegate. Once
 * persisting finishes, it reports one process outcome. A successful persist yields Success, or
 * Canceled if Cancel was called in the meantime. A failed persist yields Abort with
 * PersistingFailed, or Exception.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
  using System;
  using PRIRONOR.DaVinci.Base.Progress;
  using PRIRONOR.DaVinci.Base.Process;
  using PRIRONOR.DaVinci.Base.Threading;
  using PRIRONOR.Spectra.BaseFramework;
  using PRIRONOR.Spectra.BaseFramework.Exceptions;
  using PRIRONOR.Spectra.BaseFramework.Transactions;

  public class DoseStepCleanupStep : IStep<DosingProcessAbortReason>
  {
    private const string HeadCouplingOperationErrorResourceKey = "{WeighingItemExclusionCommentHeadCouplingOperationError}";
    private const string CaptureWeightOverloadResourceKey = "{WeighingItemExclusionCommentCaptureWeightOverload}";
    private const string CaptureWeightUnderloadResourceKey = "{WeighingItemExclusionCommentCaptureWeightUnderload}";
    private const string CaptureWeightNotStableResourceKey = "{WeighingItemExclusionCommentCaptureWeightNotStable}";
    private const string DosingAbortedResourceKey = "{WeighingItemExclusionCommentDosingAborted}";
    private const string DosingCanceledResourceKey = "{WeighingItemExclusionCommentDosingCanceled}";

    private readonly PersistFailedDosing _persistFailedDosing;
    private readonly IStep<DosingProcessAbortReason> _doseStep;
    /// <summary>
    /// Set by Cancel and read when the persist callback succeeds, possibly on different threads, so
    /// both accesses go through _lock.
    /// </summary>
    private bool _isCanceled;
    private readonly object _lock = new object();

    public DoseStepCleanupStep(PersistFailedDosing persistFailedDosing, IStep<DosingProcessAbortReason> doseStep)
    {
      _persistFailedDosing = ParameterHelper.ThrowIfNull(persistFailedDosing, "persistFailedDosing");
      _doseStep = ParameterHelper.ThrowIfNull(doseStep, "doseStep");
    }

    public DosingProcessAbortReason? AbortReason { get; private set; }

    public Exception Exception { get; private set; }

    public void Execute(Action<ProcessOutcome> onExecutionFinished)
    {
      string exclusionCommentResourceKey;
      // The exception is checked first, so a dose step with both an exception and an abort reason
      // gets the aborted comment.
      if (_doseStep.Exception != null)
      {
        exclusionCommentResourceKey = DosingAbortedResourceKey;
      }
      else if (_doseStep.AbortReason != null)
      {
        switch (_doseStep.AbortReason.Value)
        {
          case DosingProcessAbortReason.HeadCouplingOperationError:
            exclusionCommentResourceKey = HeadCouplingOperationErrorResourceKey;
            break;
          case DosingProcessAbortReason.CaptureWeightOverload:
            exclusionCommentResourceKey = CaptureWeightOverloadResourceKey;
            break;
          case DosingProcessAbortReason.CaptureWeightUnderload:
            exclusionCommentResourceKey = CaptureWeightUnderloadResourceKey;
            break;
          case DosingProcessAbortReason.CaptureWeightNotStable:
            exclusionCommentResourceKey = CaptureWeightNotStableResourceKey;
            break;
          // Any abort reason without its own comment key falls back to the generic aborted
          // comment.
          default:
            exclusionCommentResourceKey = DosingAbortedResourceKey;
            break;
        }
      }
      else
      {
        // With neither an exception nor an abort reason, the dose step is treated as canceled.
        exclusionCommentResourceKey = DosingCanceledResourceKey;
      }

      // Execute returns without reporting anything; onExecutionFinished is called only from the
      // persist callback.
      _persistFailedDosing(exclusionCommentResourceKey, persistResult => OnDosingFailurePersisted(persistResult, onExecutionFinished));
    }

    public void Cancel()
    {
      lock (_lock)
      {
        _isCanceled = true;
      }
    }

    private void OnDosingFailurePersisted(AsyncResult persistResult, Action<ProcessOutcome> onExecutionFinished)
    {
      persistResult.HandleWithNotCompleted(
        completedResult => FinishStepSuccessfully(onExecutionFinished),
        failedResult => FinishStepWithFailure(failedResult, onExecutionFinished));
    }

    private void FinishStepSuccessfully(Action<ProcessOutcome> onExecutionFinished)
    {
      ProcessOutcome outcome = ProcessOutcome.Success;

      bool isCanceled;
      lock (_lock)
      {
        isCanceled = _isCanceled;
      }

      // Cancel does not stop persisting; it only turns a successful finish into Canceled.
      if (isCanceled)
      {
        outcome = ProcessOutcome.Canceled;
      }

      onExecutionFinished(outcome);
    }

    private void FinishStepWithFailure(AsyncResult failedResult, Action<ProcessOutcome> onExecutionFinished)
    {
      try
      {
        // Rethrowing lets the catch clauses sort the stored failure by type.
        failedResult.RethrowException();
      }
      catch (TransactionAbortedException)
      {
        // AbortReason is set before the callback so the caller can read it while handling the
        // Abort outcome.
        AbortReason = DosingProcessAbortReason.PersistingFailed;
        onExecutionFinished(ProcessOutcome.Abort);
      }
      catch (SpectraException exception)
      {
        Exception = exception;
        onExecutionFinished(ProcessOutcome.Exception);
      }
    }
  }
}
