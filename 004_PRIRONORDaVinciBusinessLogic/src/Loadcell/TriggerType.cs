namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
  /// <summary>
  /// Indicates the used trigger type.
  /// </summary>
  public enum TriggerType
  {
    // The weight has passed from underload through the threshold to be overpassed.
    ExceedThreshold,
    // The weight has passed from overload through the threshold to be below.
    FallingBelowThreshold
  }
}
