using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  // Defines a monitor that monitors a LFT method.
  public interface ILftMethodMonitor : IDisposable
  {
    /// <summary>
    /// Changes the state (deactivated/activated) of the service.
    /// </summary>
    void UpdateActivationState();
  }
}
