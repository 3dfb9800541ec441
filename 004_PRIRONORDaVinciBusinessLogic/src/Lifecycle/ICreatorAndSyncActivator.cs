namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  /// <summary>
  /// Common definition for creator types that are also activators witout the need for a callback.
  /// </summary>
  public interface ICreatorAndSyncActivator : ICreator
  {
    /// <summary>
    /// Activates all services that have to be started after the services were instatiated.
    /// </summary>
    void Activate();

    /// <summary>
    /// Deactivates the services on different levels before the services are being disposed.
    /// </summary>
    /// <remarks>
    /// The very same activator that the services were activated with is going to deactivate them.
    /// This is a precondition if a later activation should be possible again after the deactivation.
    /// </remarks>
    void Deactivate();
  }
}
