namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  /// <summary>
  /// Indicates the state of a task.
  /// </summary>
  public enum TaskProcessState
  {
    /// <summary>
    /// The task is new, it has not been processed the first time, or it has been completed.
    /// </summary>
    NotAvailable,

    /// <summary>
    /// The task has been processed and could return to the start state.
    /// </summary>
    Running,

    /// <summary>
    /// The task has been processed and would return to the start state, but it is paused.
    /// </summary>
    Paused
  }
}
