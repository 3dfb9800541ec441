/*
 * Names the kinds of environment aware weighing process that can be running.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
  /// <summary>
  /// Defines the weighing process types.
  /// </summary>
  public enum EnvironmentAwareWeighingProcessType
  {
    /// <summary>
    /// Value zero, so the default for unset fields.
    /// </summary>
    None,
    CreateResultStableWeight,
    CreateResultImmediate,
    CreateResultDelayed,
    CreateMeanValueResultImmediate,
    CreateMeanValueResultDelayed,
    Tare,
    Zero,
    InitialZero,
  }
}
