namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  /// <summary>
  ///   Summary code of why the result has been discarded
  /// </summary>
  public enum ResultDiscardedReason
  {
    // The weigh process cannot be continued in current state.
    LevelNotOk,
    // The current process were canceled.
    Cancel,
    // The current process were thrown an overload.
    Overload,
    // The current process were thrown an underload.
    Underload,
    // The weigh process did not stabilize until a specific timeout.
    Timeout,
    // Some requirements were not fulfilled to continue the process.
    Failed
  }
}
