using System;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.Inactivity
{
  /// <summary>
  /// Provides functionality to trigger standby mode, to send icon events to GUI
  /// and to provide information about standby state.
  /// </summary>
  /// <remarks>
  /// Invokes dialogs after standby timeout.
  /// </remarks>
  public interface IStandbyService : IDisposable, IActivatableService
  {
    /// <summary>
    /// Event to notify whether the device is standby or not.
    /// </summary>
    event EventHandler<StandbyEventArgs> Standby;

    /// <summary>
    /// Adds a condition under that the standby is active.
    /// </summary>
    /// <param name="condition">The condition under that the standby is active.</param>
    void AddStandbyCondition(Func<bool> condition);

    /// <summary>
    /// Adds a condition under that the automatic standby is active.
    /// </summary>
    /// <param name="condition">The condition under that the automatic standby is active.</param>
    /// <remarks>
    /// Condition is for active standby, not for standby icon.
    /// </remarks>
    void AddAutomaticStandbyCondition(Func<bool> condition);

    /// <summary>
    /// Gets a value indicating whether standby is active.
    /// </summary>
    bool IsStandbyActive { get; }

    /// <summary>
    /// Triggers standby.
    /// </summary>
    /// <param name="active"><see langword="true"/> to set standby active; otherwise <see langword="false"/>.</param>
    void TriggerStandby(bool active);

    /// <summary>
    /// Triggers standby with feedback.
    /// </summary>
    /// <param name="active"><see langword="true"/> to set standby active; otherwise <see langword="false"/>.</param>
    /// <param name="changedCallback">Callback with new standby state.</param>
    void TriggerStandbyWithFeedback(bool active, Action<bool> changedCallback);
  }
}
