namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
  /// <summary>
  /// Defines the states of the static charge environment.
  /// </summary>
  public enum StaticChargeEnvironmentState
  {
    /// <summary>
    /// The environment state is unknown.
    /// </summary>
    Unknown,

    /// <summary>
    /// The detection failed.
    /// </summary>
    DetectionFailed,

    /// <summary>
    /// The detection is running.
    /// </summary>
    Detecting,

    /// <summary>
    /// The environment is ok.
    /// </summary>
    Ok,

    /// <summary>
    /// The environment is not ok.
    /// </summary>
    NotOk,

    /// <summary>
    /// Static charges are being removed.
    /// </summary>
    Removing,

    /// <summary>
    /// Static charges are being removed by external ionizers only.
    /// </summary>
    RemovingOnlyExternal,

    /// <summary>
    /// Static charges are being removed by internal ionizers only.
    /// </summary>
    RemovingOnlyInternal
  }
}
