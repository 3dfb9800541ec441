using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness.StaticChargeAvoidanceProcess
{
  /// <summary>
  /// Common definition for static charge avoidance process factories.
  /// </summary>
  public interface IStaticChargeAvoidanceProcessFactory
  {
    /// <summary>
    /// Creates a process for the static detection.
    /// </summary>
    /// <param name="antistaticConfiguration">The antistatic configuration.</param>
    /// <returns>A new instance of <see cref="IProcess{TAbortReason,TStepIdentifier}">process</see>.</returns>
    IProcess<StaticChargeAvoidanceAbortReason, StaticChargeAvoidanceProcessStepIdentifier> CreateStaticDetectionProcess(AntistaticConfiguration antistaticConfiguration);

    /// <summary>
    /// Creates a process that starts when all doors are closed.
    /// </summary>
    /// <param name="antistaticConfiguration">The antistatic configuration.</param>
    /// <returns>A new instance of <see cref="IProcess{TAbortReason,TStepIdentifier}">process</see>.</returns>
    IProcess<StaticChargeAvoidanceAbortReason, StaticChargeAvoidanceProcessStepIdentifier> CreateOnAllDoorsClosedProcess(AntistaticConfiguration antistaticConfiguration);
  }
}
