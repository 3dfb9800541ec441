namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
  /// <summary>
  /// Defines the states of the static charge avoidance.
  /// </summary>
  public enum StaticChargeAvoidanceState
  {
    /// <summary>
    /// No process is running.
    /// </summary>
    Idle,

    /// <summary>
    /// The detection process is running.
    /// </summary>
    DetectionProcessRunning,

    /// <summary>
    /// The door automation process is running.
    /// </summary>
    DoorAutomationProcessRunning,

    /// <summary>
    /// Static charges are being removed.
    /// </summary>
    Removing,
  }
}
