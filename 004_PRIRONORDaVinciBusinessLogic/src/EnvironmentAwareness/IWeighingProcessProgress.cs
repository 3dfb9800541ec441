using PRIRONOR.DaVinci.Base.Progress;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
  /// <summary>
  /// Provides progress and completion information of an environment aware weighing process.
  /// </summary>
  /// <typeparam name="TWeighingResult">The type of the weighing result.</typeparam>
  public interface IWeighingProcessProgress<TWeighingResult> : IProcessProgress<EnvironmentAwareWeighingState, TWeighingResult, WeighingProcessAbortReason>,
                                                               IProgress<EnvironmentAwareWeighingState>
    where TWeighingResult : class
  {
    /// <summary>
    /// Gets if the bad environment has to be ignored.
    /// </summary>
    bool? IgnoreBadEnvironment { get; }

    /// <summary>
    /// Gets if the unknown environment has to be ignored.
    /// </summary>
    bool? IgnoreUnknownEnvironment { get; }
  }
}
