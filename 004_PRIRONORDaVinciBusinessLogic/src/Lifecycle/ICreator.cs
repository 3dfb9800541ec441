using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  /// <summary>
  /// Common definition for creator types. Creators are used to setup business logic framework services.
  /// </summary>
  public interface ICreator : IDisposable
  {
    /// <summary>
    /// Instantiates the services the creator creates for the business logic framework.
    /// </summary>
    void Create();
  }
}
