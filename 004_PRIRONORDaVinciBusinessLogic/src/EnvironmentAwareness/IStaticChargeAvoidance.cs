using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
  /// <summary>
  /// Provides functionality to execute the static charge avoidance process and determine the current state of it.
  /// </summary>
  public interface IStaticChargeAvoidance : IEnvironmentAware, IActivatableService
  {
    /// <summary>
    /// Occurs when the state of the static charge avoidance has been changed.
    /// </summary>
    event EventHandler StateChanged;

    /// <summary>
    /// Gets the current static charge avoidance state.
    /// </summary>
    StaticChargeAvoidanceState State { get; }

    /// <summary>
    /// Occurs when the current static charge environment state has been changed.
    /// </summary>
    event EventHandler StaticChargeEnvironmentStateChanged;

    /// <summary>
    /// Gets current static charge environment state.
    /// </summary>
    StaticChargeEnvironmentState StaticChargeEnvironmentState { get; }

    /// <summary>
    /// Gets reason why the static detection failed, <c>null</c> if detection passed
    /// </summary>
    StaticDetectionFailureReason? DetectionFailureReason { get; }

    /// <summary>
    /// Gets the calculated approximate weighing error depending on static detection limit threshold and tilt error threshold.
    /// </summary>
    /// <remarks>
    ///   <para>This value will be <see langword="null"/> when there is no result of a static charge detection available or
    ///   this static detection result does not apply to the current setup (e.g. the platform was changed).</para>
    /// </remarks>
    Weight ApproximateWeighingError { get; }

    /// <summary>
    /// Gets a value indicating whether there is any ionizer connected to the balance.
    /// </summary>
    bool IsAnyIonizerConnected { get; }

    /// <summary>
    /// Starts the static detection and waits for finishing the process.
    /// </summary>
    void StartDetection();

    /// <summary>
    /// Cancels the running process.
    /// </summary>
    void CancelRunningProcess();

    /// <summary>
    /// Starts the removal of static charged.
    /// </summary>
    void StartRemoval();

    /// <summary>
    /// Stops the removal of static charges.
    /// </summary>
    void StopRemoval();

    /// <summary>
    /// Sets the antistatic configuration.
    /// </summary>
    /// <param name="antistaticConfiguration">The antistatic configuration.</param>
    void SetAntistaticConfiguration(AntistaticConfiguration antistaticConfiguration);
  }
}
