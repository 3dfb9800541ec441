using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Inactivity
{
  /// <summary>
  /// Contains relevant methods for using the inactivity service.
  /// </summary>
  public interface IInactivityService : IDisposable
  {
    /// <summary>
    /// Starts the service.
    /// </summary>
    void Start();

    /// <summary>
    /// Adds a IActivityNotifier to the WorkerManager.
    /// </summary>
    /// <param name="activityNotifier">The IActivityNotifier which should be added.</param>
    void AddActivityNotifier(IActivityNotifier activityNotifier);

    /// <summary>
    /// Removes a IActivityNotifier from the WorkerManager.
    /// </summary>
    /// <param name="activityNotifier">The IActivityNotifier which should be removed.</param>
    void RemoveActivityNotifier(IActivityNotifier activityNotifier);

    /// <summary>
    /// Event to notify if the device is in standby.
    /// </summary>
    event EventHandler<InactivityEventArgs> Inactivity;

    /// <summary>
    /// Gets the inactivity time.
    /// </summary>
    int InactivityTimeInMinutes { get; }
  }
}
