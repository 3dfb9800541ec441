using System;
using PRIRONOR.DaVinci.Devices.Loadcell;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
  /// <summary>
  ///   Provides the base definition of weight values.
  /// </summary>
  public interface IWeightStreamProvider
  {
    // Provides an event raised when the main weight got updated.
    event EventHandler<MainWeightUpdateEventArgs> MainWeightUpdate;

    // Provides an event raised when the host weight got updated.
    event EventHandler<HostWeightUpdateEventArgs> HostWeightUpdate;
  }
}
