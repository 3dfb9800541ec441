namespace PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow
{
  /// <summary>
  /// Defines the reasons why the substance processor has been paused.
  /// </summary>
  public enum SubstanceProcessorPausedReason
  {
    /// <summary>
    /// Not paused.
    /// </summary>
    None,

    /// <summary>
    /// Paused by the user.
    /// </summary>
    ByUser,

    /// <summary>
    /// Paused because an adjustment failed.
    /// </summary>
    AdjustmentFailed,
  }
}
