using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  /// <summary>
  /// Common definition for creator types that are also activators.
  /// </summary>
  public interface ICreatorAndActivator : ICreator
  {
    /// <summary>
    /// Activates all services that have to be started after the services were instatiated.
    /// </summary>
    /// <param name="callback">The callback provider</param>
    void Activate(AsyncCallback callback);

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
