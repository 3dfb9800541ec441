namespace PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow
{
  /// <summary>
  /// Defines the states of the substance processor.
  /// </summary>
  public enum SubstanceProcessorState
  {
    /// <summary>
    /// Initial state.
    /// </summary>
    Initial,

    /// <summary>
    /// Moving to the vial.
    /// </summary>
    MovingToVial,

    /// <summary>
    /// Dosing into the vial.
    /// </summary>
    Dosing,

    /// <summary>
    /// Pause is pending after the move is finished.
    /// </summary>
    PausePendingAfterMove,

    /// <summary>
    /// Pause is pending after the dosing is finished.
    /// </summary>
    PausePendingAfterDosing,

    /// <summary>
    /// Waiting for resume before moving to the next vial.
    /// </summary>
    WaitingForResumeBeforeMovingToNextVial,

    /// <summary>
    /// Executing an internal adjustment before moving to the next vial.
    /// </summary>
    ExecutingInternalAdjustmentBeforeMovingToNextVial,

    /// <summary>
    /// Executing an internal adjustment while waiting to move to the next vial.
    /// </summary>
    ExecutingInternalAdjustmentWhileWaitingToMoveToNextVial
  }
}
