namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness.StaticChargeAvoidanceProcess
{
  /// <summary>
  /// Defines the identifiers of the steps in the static charge avoidance process(es).
  /// </summary>
  public enum StaticChargeAvoidanceProcessStepIdentifier
  {
    /// <summary>
    /// Identifier of the step that closes the motorized door (chamber dust protection, keyboard drawer)
    /// </summary>
    ClosingMotorizedDoorsStep,

    /// <summary>
    /// Identifier of the step that stops all ionizers.
    /// </summary>
    StoppingAllIonizersStep,

    /// <summary>
    /// Identifier of static detection state determination step.
    /// </summary>
    DeterminingStaticDetectionStateStep,

    /// <summary>
    /// Identifier of step that decides about ionizing after the static detection.
    /// </summary>
    IonizeAfterStaticDetectionDecision,
    
    /// <summary>
    /// Identifier of internal ionizing step.
    /// </summary>
    InternalIonizingStep,

    /// <summary>
    /// Identifier of the step that performs the static charge evaluation after ionizing.
    /// </summary>
    DeterminingStaticDetectionStateAfterIonizingStep
  }
}
