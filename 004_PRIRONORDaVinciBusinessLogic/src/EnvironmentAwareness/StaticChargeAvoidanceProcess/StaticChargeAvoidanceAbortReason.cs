namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness.StaticChargeAvoidanceProcess
{
  /// <summary>
  /// The reasons for the aborting of a static charge avoidance process.
  /// </summary>
  public enum StaticChargeAvoidanceAbortReason
  {
    /// <summary>
    /// No reason to abort.
    /// </summary>
    None
  }
}
