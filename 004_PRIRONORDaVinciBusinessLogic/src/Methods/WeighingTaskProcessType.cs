namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  /// <summary>
  /// Summarize weighing task process types.
  /// </summary>
  public enum WeighingTaskProcessType
  {
    /// <summary>
    /// None means the task has no process controller.
    /// </summary>
    None,

    AutomaticFeeder,

    /// <summary>
    /// Interval weighing drives a stream of sampled weights.
    /// </summary>
    IntervalWeighing,
    Automatic,
  }
}
