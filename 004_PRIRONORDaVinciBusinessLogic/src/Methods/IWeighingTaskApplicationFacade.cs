using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Services;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  /// <summary>
  /// Provides an interface to the weighing task service for business logic execution.
  /// </summary>
  /// <remarks>
  /// The main idea is, that methods can not be started if a task is completing.
  /// </remarks>
  public interface IWeighingTaskApplicationFacade : IWeighingTaskServiceBase, INotifyActivationChanged
  {
    /// <summary>
    /// Cancels the current task and start a new one.
    /// </summary>
    FinishTaskPreventionReason? CancelAndStartTask();

    /// <summary>
    /// Cancels the specified weighing method.
    /// </summary>
    /// <param name="task">The weighing task.</param>
    FinishTaskPreventionReason? CancelTask(IWeighingTask task);

    /// <summary>
    /// Completes the current task and start a new one.
    /// </summary>
    /// <param name="completionCallback">Gets callet after completion was successful.</param>
    FinishTaskPreventionReason? StartCompleteTask(System.Action completionCallback);

    /// <summary>
    /// Starts a weighing task based on the specified weighing method.
    /// </summary>
    /// <param name="method">The weighing method to use for the task.</param>
    /// <param name="callback">Gets called if any operation fails.</param>
    /// <param name="forceCancel">Indicates whether concurrent, cancelable operation shall be aborted to enable this execution.</param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Nested generic type (Nullable<>) is 'hidden'. null is used to indicate success.")]
    void StartTask(IWeighingMethod method, System.Action<StartTaskPreventionReason?> callback, bool forceCancel);

    /// <summary>
    /// Continues the specified weighing task.
    /// </summary>
    /// <param name="task">The weighing task to continue.</param>
    /// <param name="callback">Gets called if any operation fails.</param>
    /// <param name="forceCancel">Indicates whether concurrent, cancelable operation shall be aborted to enable this execution.</param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Nested generic type (Nullable<>) is 'hidden'. null is used to indicate success.")]
    void ContinueTask(IWeighingTask task, System.Action<StartTaskPreventionReason?> callback, bool forceCancel);
  }
}
