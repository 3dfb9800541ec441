namespace PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow
{
  /// <summary>
  /// Defines the failures that can occur during a round of the substance processor.
  /// </summary>
  public enum SubstanceProcessorRoundFailure
  {
    /// <summary>
    /// No failure.
    /// </summary>
    None,

    /// <summary>
    /// Moving to home position failed because the lift is blocked.
    /// </summary>
    MoveToHomeFailedWithLiftBlocked,

    /// <summary>
    /// Moving to home position failed because of a decoupling error.
    /// </summary>
    MoveToHomeFailedWithDecouplingError,

    /// <summary>
    /// Moving the sample changer failed because of a too strong resistance.
    /// </summary>
    SampleChangerMoveFailedWithTooStrongResistance
  }
}
