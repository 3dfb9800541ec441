namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
  /// <summary>
  /// Provides the decision handler for unknown environment situations.
  /// </summary>
  /// <param name="failureReason">The reason why the static detection failed.</param>
  /// <param name="decisionHandler">
  /// The decision handler has to be called with a boolean as parameter that indicates if the unknown environment has to be ignored.
  /// </param>
  public delegate void UnknownEnvironmentDecider(StaticDetectionFailureReason failureReason, BadOrUnknownEnvironmentDecisionHandler decisionHandler);
}
