using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
  /// <summary>
  ///   Provides services to observe an object for a specific weight value and may execute methods when a trigger is hit.
  /// </summary>
  public interface IWeightTrigger : IDisposable
  {
    // Starts to monitor the weight.
    void Start();

    // Starts to monitor the weight.
    void Start(bool armed);

    /// <summary>
    /// Indicates if the weight trigger is suspended.
    /// </summary>
    /// <returns>
    ///   <c>True</c> if the weight trigger is suspended, <c>false</c> otherwise.
    /// </returns>
    bool IsSuspended { get; }

    /// <summary>
    /// Suspends the weight trigger.
    /// </summary>
    void Suspend();

    /// <summary>
    /// Resumes the weight trigger.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Resume")]
    void Resume();

    // Resets the trigger state to <code>false</code> for a new hit detection.
    void Reset();
  }
}
