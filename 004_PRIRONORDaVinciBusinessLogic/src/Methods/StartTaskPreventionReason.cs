namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  /// <summary>
  /// Summarizes reasons that could prevent the start task operation.
  /// </summary>
  public enum StartTaskPreventionReason
  {
    /// <summary>
    /// It is not allowed to start a new task while completing an existing one.
    /// </summary>
    AnotherTaskIsCompleting,

    /// <summary>
    /// Returned when the task service is not activated. Starting is refused until the service is
    /// activated again.
    /// </summary>
    TaskServiceIsDeactivated,

    /// <summary>
    /// Returned when a running cancelable operation refused to stop. Retry with forceCancel set to
    /// abort it.
    /// </summary>
    OperationCouldNotBeCanceled,

    // A quantos backend module needs to be available, but is not.
    RequiredQuantosModuleNotAvailable,
    QuantosPortNotAvailable = RequiredQuantosModuleNotAvailable,
  }
}
