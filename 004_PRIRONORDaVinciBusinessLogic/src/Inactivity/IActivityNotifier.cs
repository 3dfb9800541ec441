using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Inactivity
{
  /// <summary>
  /// Provides functionality to register the IActivityNotifier to the InactivityService and provides an ActivityOccurred EventHandler
  /// </summary>
  public interface IActivityNotifier
  {
    /// <summary>
    /// Event to notify if the device is being used.
    /// </summary>
    event EventHandler ActivityOccurred;
  }
}
