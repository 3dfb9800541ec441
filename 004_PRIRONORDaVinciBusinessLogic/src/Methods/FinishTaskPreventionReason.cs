namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  /// <summary>
  /// Summarizes reasons that could prevent the finish task operation.
  /// </summary>
  public enum FinishTaskPreventionReason
  {
    /// <summary>
    /// It is not allowed to complete multiple tasks parallel.
    /// </summary>
    AnotherTaskIsCompleting
  }
}
