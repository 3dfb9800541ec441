/*
 * Wraps a weighing operation in a job that records how it ended and later reports that outcome to
 * a progress adapter, attaching a static-detection snapshot to successful results. The abstract
 * base keeps the outcome, abort reason and exception under LockObject, while subclasses start and
 * cancel the device operation and report success. Cancel, abort and exception calls may arrive
 * while the operation runs, and each overwrites the stored outcome. NotifyJobOutcome dispatches on
 * the last stored outcome and throws if none was stored. EnvironmentAwareCreateHostResultJob
 * requests a host result from the weighing service and pairs it with the detection state read when
 * it completes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading.LongProcess;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
  /// <summary>
  /// Pairs an adjustment state with a static detection result taken alongside it; the result may be
  /// null.
  /// </summary>
  public class EnvironmentAwareAdjustmentState
  {
    public EnvironmentAwareAdjustmentState(AdjustmentState adjustmentState, StaticDetectionResult? staticDetectionResult)
    {
      AdjustmentState = adjustmentState;
      StaticDetectionResult = staticDetectionResult;
    }

    public AdjustmentState AdjustmentState { get; private set; }

    public StaticDetectionResult? StaticDetectionResult { get; private set; }
  }

  internal abstract class EnvironmentAwareWeighingJob : IEnvironmentAwareWeighingJob
  {
    /// <summary>
    /// Fixed at construction; when false, GetCurrentStaticDetectionResult returns null without
    /// touching the detection service.
    /// </summary>
    private readonly Boolean _isStaticDetectionEnabled;
    private readonly EnvironmentAwareWeighingProcessProgressAdapter _environmentAwareWeighingProcessProgressAdapter;
    /// <summary>
    /// Only the read-only view of the resource is kept; it is used to read the detection status and
    /// the weighing error.
    /// </summary>
    private readonly IStaticDetectionService _readOnlyStaticDetectionService;

    /// <summary>
    /// Null until a success, cancel, abort or exception is recorded; the last writer wins.
    /// </summary>
    private ProcessOutcome? _processOutcome;
    private WeighingProcessAbortReason? _weighingProcessAbortReason;
    private Exception _exception;
    /// <summary>
    /// Lets AbortJob skip CancelSpecificWeighingOperation when no device operation has been started
    /// yet.
    /// </summary>
    private Boolean _isWeighingOperationStarted;
    protected readonly Object LockObject = new Object();

    /// <summary>
    /// Checked by subclass completion callbacks, so a result that arrives after a cancel or abort
    /// is not stored as a success.
    /// </summary>
    protected Boolean IsJobAborted { get; private set; }

    protected abstract void StartSpecificWeighingOperation(Action onWeighingExecuted);

    protected abstract void CancelSpecificWeighingOperation();

    protected abstract void NotifySuccess();

    protected EnvironmentAwareWeighingJob(Initiator initiator, IResourceManager<IStaticDetectionService> staticDetectionServiceResourceManager, Boolean isStaticDetectionEnabled, EnvironmentAwareWeighingProcessProgressAdapter environmentAwareWeighingProcessProgressAdapter)
    {
      Initiator = initiator;
      staticDetectionServiceResourceManager.ThrowIfNull("staticDetectionServiceResourceManager");

      _readOnlyStaticDetectionService = staticDetectionServiceResourceManager.ReadOnlyResource;
      _isStaticDetectionEnabled = isStaticDetectionEnabled;
      _environmentAwareWeighingProcessProgressAdapter = environmentAwareWeighingProcessProgressAdapter.ThrowIfNull("environmentAwareWeighingProcessProgressAdapter");
    }

    public void StartWeighingOperation(Action onWeighingExecuted)
    {
      lock (LockObject)
      {
        // Set before the subclass call, so an abort that comes while the operation is being
        // started sees the flag and cancels it.
        _isWeighingOperationStarted = true;
      }

      StartSpecificWeighingOperation(onWeighingExecuted);
    }

    public void CancelJob()
    {
      // Cancels the device work first, then records CancelRequested, overwriting any earlier
      // outcome, including Successful.
      AbortJob();

      lock (LockObject)
      {
        _processOutcome = ProcessOutcome.CancelRequested;
      }
    }

    public void AbortJob(WeighingProcessAbortReason abortReason)
    {
      AbortJob();

      lock (LockObject)
      {
        _processOutcome = ProcessOutcome.Aborted;
        // Stored together with Aborted, so NotifyJobOutcome can read the reason's Value without it
        // being null.
        _weighingProcessAbortReason = abortReason;
      }
    }

    private void AbortJob()
    {
      // Set before cancelling, so any completion callback that runs after this point sees the job
      // as aborted.
      IsJobAborted = true;

      Boolean isWeighingOperationStarted;
      lock (LockObject)
      {
        isWeighingOperationStarted = _isWeighingOperationStarted;
      }

      if (isWeighingOperationStarted)
      {
        CancelSpecificWeighingOperation();
      }
    }

    /// <summary>
    /// Does not set IsJobAborted or cancel anything; it only records the failure for
    /// NotifyJobOutcome.
    /// </summary>
    public void AbortJobWithException(Exception exception)
    {
      lock (LockObject)
      {
        _processOutcome = ProcessOutcome.FailedWithException;
        _exception = exception;
      }
    }

    public void NotifyJobOutcome()
    {
      ProcessOutcome? processOutcome;
      WeighingProcessAbortReason? weighingProcessAbortReason;
      Exception exception;

      // Copies the three fields under one lock so the dispatch below works on a consistent
      // snapshot.
      lock (LockObject)
      {
        processOutcome = _processOutcome;
        weighingProcessAbortReason = _weighingProcessAbortReason;
        exception = _exception;
      }

      if (!processOutcome.HasValue)
      {
        throw new InvalidOperationException("Process outcome has not been set!");
      }

      switch (processOutcome.Value)
      {
        case ProcessOutcome.Successful:
          NotifySuccess();
          break;
        case ProcessOutcome.CancelRequested:
          _environmentAwareWeighingProcessProgressAdapter.NotifyCanceled();
          break;
        case ProcessOutcome.Aborted:
          _environmentAwareWeighingProcessProgressAdapter.NotifyAbort(weighingProcessAbortReason.Value);
          break;
        case ProcessOutcome.FailedWithException:
          _environmentAwareWeighingProcessProgressAdapter.NotifyException(exception);
          break;
        default:
          throw new InvalidOperationException("Progress outcome value is not supported: " + processOutcome);
      }
    }

    protected void SetSuccessfulOutcome()
    {
      lock (LockObject)
      {
        _processOutcome = ProcessOutcome.Successful;
      }
    }

    public Initiator Initiator { get; private set; }

    public Boolean? IgnoreBadEnvironment
    {
      get { return _environmentAwareWeighingProcessProgressAdapter.IgnoreBadEnvironment; }
    }

    public Boolean? IgnoreUnknownEnvironment
    {
      get { return _environmentAwareWeighingProcessProgressAdapter.IgnoreUnknownEnvironment; }
    }

    public ProcessOutcome? Outcome
    {
      get
      {
        lock (LockObject)
        {
          return _processOutcome;
        }
      }
    }

    /// <summary>
    /// Returns the detection status and weighing error as they are at call time, or null when
    /// static detection is disabled.
    /// </summary>
    protected StaticDetectionResult? GetCurrentStaticDetectionResult()
    {
      Boolean isStaticDetectionEnabled;

      lock (LockObject)
      {
        isStaticDetectionEnabled = _isStaticDetectionEnabled;
      }

      StaticDetectionResult? staticDetectionResult = null;
      if (isStaticDetectionEnabled)
      {
        DetectionStatus weighingState = _readOnlyStaticDetectionService.DetectionStatus;
        Weight weighingError = _readOnlyStaticDetectionService.WeighingError;

        staticDetectionResult = new StaticDetectionResult(weighingState, weighingError);
      }

      return staticDetectionResult;
    }
  }

  internal class EnvironmentAwareCreateHostResultJob : EnvironmentAwareWeighingJob
  {
    private readonly IWeighingService _weighingService;
    private readonly UInt16 _timeout;
    private readonly Int32 _captureDelay;
    private readonly Boolean _suppressAlibiId;
    private readonly IWeighingProcessProgress<EnvironmentAwareHostResult> _createHostResultProcessProgress;
    private EnvironmentAwareHostResult _environmentAwareHostResult;

    /// <summary>
    /// The progress object is used twice: wrapped in the adapter for cancel, abort and exception
    /// reports, and used directly to report the result.
    /// </summary>
    public EnvironmentAwareCreateHostResultJob(
      Initiator initiator, 
      IWeighingService weighingService,
      IResourceManager<IStaticDetectionService> staticDetectionServiceResourceManager,
      Boolean isStaticDetectionEnabled,
      UInt16 timeout,
      Int32 captureDelay,
      Boolean suppressAlibiId,
      IWeighingProcessProgress<EnvironmentAwareHostResult> createHostResultProcessProgress)
      :base(
          initiator, 
          staticDetectionServiceResourceManager,
          isStaticDetectionEnabled,
          EnvironmentAwareWeighingProcessProgressAdapter.Create(createHostResultProcessProgress))
    {
      _weighingService = weighingService.ThrowIfNull("weighingService");
      _timeout = timeout;
      _captureDelay = captureDelay;
      _suppressAlibiId = suppressAlibiId;
      _createHostResultProcessProgress = createHostResultProcessProgress.ThrowIfNull("createHostResultProcessProgress");
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are handed over to process initiator, who is responsible of handling it.")]
    protected override void StartSpecificWeighingOperation(Action onWeighingExecuted)
    {
      // A synchronous throw from CreateHostResult becomes a FailedWithException outcome, and
      // onWeighingExecuted is still called so the caller learns the operation has ended.
      try
      {
        _weighingService.CreateHostResult(_timeout,
          _captureDelay,
          _suppressAlibiId,
          delegate(HostResult hostResult)
          {
            OnCreateHostResultFinished(onWeighingExecuted, hostResult);
          });
      }
      catch (Exception exception)
      {
        AbortJobWithException(exception);
        onWeighingExecuted();
      }
    }

    private void OnCreateHostResultFinished(Action onWeighingExecuted, HostResult hostResult)
    {
      // A result arriving after a cancel or abort is dropped, leaving the recorded cancel or abort
      // outcome in place.
      if (!IsJobAborted)
      {
        lock (LockObject)
        {
          // Monitor locks are reentrant, so GetCurrentStaticDetectionResult taking LockObject
          // again inside this block does not block.
          _environmentAwareHostResult = new EnvironmentAwareHostResult(hostResult, GetCurrentStaticDetectionResult());
        }

        SetSuccessfulOutcome();
      }

      // Called on both paths, so the caller is told the operation finished whether or not the
      // result was kept.
      onWeighingExecuted();
    }

    protected override void CancelSpecificWeighingOperation()
    {
      // Called by the base class only once the operation has been started.
      _weighingService.CancelHostResult();
    }

    protected override void NotifySuccess()
    {
      EnvironmentAwareHostResult environmentAwareHostResult;
      lock (LockObject)
      {
        // Successful is set only after OnCreateHostResultFinished stores the result, so this reads
        // the wrapped host result.
        environmentAwareHostResult = _environmentAwareHostResult;
      }

      _createHostResultProcessProgress.ReportResult(environmentAwareHostResult);
    }
  }
}
