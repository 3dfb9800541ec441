namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
  /// <summary>
  /// Defines the reasons why the static detection failed.
  /// </summary>
  public enum StaticDetectionFailureReason
  {
    /// <summary>
    /// An error occurred.
    /// </summary>
    Error,

    /// <summary>
    /// The state is unknown.
    /// </summary>
    UnknownState,

    /// <summary>
    /// The environment is unstable.
    /// </summary>
    UnstableEnvironment,

    /// <summary>
    /// The upper contact is open.
    /// </summary>
    UpperContactOpen,

    /// <summary>
    /// The lower contact is open.
    /// </summary>
    LowerContactOpen,

    /// <summary>
    /// The static detection cannot be executed.
    /// </summary>
    StaticDetectionCannotBeExecuted,

    /// <summary>
    /// A wrong drip tray is mounted.
    /// </summary>
    WrongDripTrayMounted,

    // The names the screens read, by the texts they show for them.
    ProbeResistanceToLow = LowerContactOpen,
    BalanceModelNotSupported = WrongDripTrayMounted,
    DetectionNotDoneYet = UnknownState,
    InternalStateFailure = Error,
    NoDetectableMaterialOnBalance = StaticDetectionCannotBeExecuted,
    ProbeResistanceToHigh = UpperContactOpen,
    SinkVoltageError = UpperContactOpen,
    SourceVoltageError = LowerContactOpen,
    StaticIndicatorIsNotStable = UnstableEnvironment,
    StaticMeasurementWithSmartsampleNotPossible = WrongDripTrayMounted,
    StaticValueIsToReceiving = Error,
    UnstableWeighingResult = UnstableEnvironment,
  }
}
