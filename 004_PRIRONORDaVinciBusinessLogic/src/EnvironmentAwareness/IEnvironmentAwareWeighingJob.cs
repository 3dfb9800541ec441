using System;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Devices.Loadcell;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
  /// <summary>
  /// Provides functionality for the weighing jobs internally used by <see cref="IEnvironmentAwareWeighingService" />
  /// </summary>
  internal interface IEnvironmentAwareWeighingJob
  {
    /// <summary>
    /// Starts the weighing operation.
    /// </summary>
    /// <param name="onWeighingExecuted">
    /// Will be triggered as soon as the weighing was executed.</param>
    void StartWeighingOperation(Action onWeighingExecuted);

    /// <summary>
    /// Cancels the environment aware weighing job.
    /// </summary>
    void CancelJob();

    /// <summary>
    /// Aborts the weighing job with the command <paramref name="abortReason" />.
    /// </summary>
    /// <param name="abortReason">The reason why the weighing has to be aborted.</param>
    void AbortJob(WeighingProcessAbortReason abortReason);

    /// <summary>
    /// Aborts the weighing job with the excpetion <see param="exception" />.
    /// </summary>
    /// <param name="exception">The exception which occured when execution failed and which should be handled.</param>
    void AbortJobWithException(Exception exception);

    /// <summary>
    /// Notifies environment awareness service about the result of process execution.
    /// </summary>
    void NotifyJobOutcome();

    /// <summary>
    /// Gets the initiator.
    /// </summary>
    Initiator Initiator { get; }

    /// <summary>
    /// Gets if the bad environment has to be ignored.
    /// </summary>
    bool? IgnoreBadEnvironment { get; }

    /// <summary>
    /// Gets if the unknown environment has to be ignored.
    /// </summary>
    bool? IgnoreUnknownEnvironment { get; }

    /// <summary>
    /// Gets the outcome.
    /// </summary>
    ProcessOutcome? Outcome { get; }
  }
}
