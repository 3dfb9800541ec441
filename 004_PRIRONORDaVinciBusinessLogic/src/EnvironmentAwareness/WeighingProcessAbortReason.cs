namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
  /// <summary>
  /// Defines the reasons why an environment aware weighing process was aborted.
  /// </summary>
  public enum WeighingProcessAbortReason
  {
    /// <summary>
    /// Adding a result is not allowed.
    /// </summary>
    AddResultNotAllowed,

    /// <summary>
    /// The alibi failed.
    /// </summary>
    AlibiFailed,

    /// <summary>
    /// The task is not executing.
    /// </summary>
    TaskNotExecuting,

    /// <summary>
    /// The required resources are not available.
    /// </summary>
    ResourcesNotAvailable,

    /// <summary>
    /// Another weighing process is already running.
    /// </summary>
    OtherWeighingProcessAlreadyRunning,

    /// <summary>
    /// Initial zero is not allowed.
    /// </summary>
    InitialZeroNotAllowed
  }
}
