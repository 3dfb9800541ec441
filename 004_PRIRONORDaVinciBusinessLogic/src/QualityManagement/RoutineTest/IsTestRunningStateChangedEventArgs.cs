using System;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
  /// <summary>
  /// Event args for test running state changed event
  /// </summary>
  public class IsTestRunningStateChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="IsTestRunningStateChangedEventArgs"/> class.
    /// </summary>
    /// <param name="running">if set to <c>true</c> running.</param>
    public IsTestRunningStateChangedEventArgs(bool running)
    {
      // True when a test has started running, false when it has stopped.
      Running = running;
    }
    /// <summary>
    /// Gets a value indicating whether this <see cref="IsTestRunningStateChangedEventArgs"/> is running.
    /// </summary>
    /// <value>
    ///   <c>true</c> if running; otherwise, <c>false</c>.
    /// </value>
    public bool Running { get; private set; }
  }
}
