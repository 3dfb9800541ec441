namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
  /// <summary>
  /// Provides functionality to make a provider environment aware.
  /// </summary>
  public interface IEnvironmentAware
  {
    /// <summary>
    /// Enables the environment awareness.
    /// </summary>
    void EnableEnvironmentAwareness();

    /// <summary>
    /// Disables the environment awareness.
    /// </summary>
    void DisableEnvironmentAwareness();

    /// <summary>
    /// Indicates if environment awareness is enabled.
    /// </summary>
    bool IsEnvironmentAwarenessEnabled { get; }
  }
}
