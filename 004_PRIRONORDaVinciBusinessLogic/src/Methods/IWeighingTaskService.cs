using System;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Services;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  /// <summary>
  /// Provides methods for executing workflows to produce results for a weighing method.
  /// </summary>
  public interface IWeighingTaskService : IWeighingTaskServiceBase, INotifyActivationChanged, IDisposable, IServiceModeActivatableService
  {
    /// <summary>
    /// Cancels the specified weighing method.
    /// </summary>
    /// <param name="task">The weighing task to cancel.</param>
    FinishTaskPreventionReason? CancelTask(IWeighingTask task);

    /// <summary>
    /// Cancels the current task and start a new one.
    /// </summary>
    FinishTaskPreventionReason? CancelAndStartTask();

    /// <summary>
    /// Completes the current task and start a new one.
    /// </summary>
    /// <param name="completionCallback">Gets callet after completion was successful.</param>
    FinishTaskPreventionReason? StartCompleteTask(System.Action completionCallback);

    /// <summary>
    /// Starts a weighing task based on the specified weighing method.
    /// </summary>
    /// <param name="method">The weighing method to use for the task.</param>
    StartTaskPreventionReason? StartTask(IWeighingMethod method);

    /// <summary>
    /// Continues the specified weighing task.
    /// </summary>
    /// <param name="task">The weighing task to continue.</param>
    StartTaskPreventionReason? ContinueTask(IWeighingTask task);

    /// <summary>
    /// Starts the service; repeated calls do nothing.
    /// </summary>
    void Activate();

    /// <summary>
    /// Stops the service again.
    /// </summary>
    void Deactivate();
  }
}
