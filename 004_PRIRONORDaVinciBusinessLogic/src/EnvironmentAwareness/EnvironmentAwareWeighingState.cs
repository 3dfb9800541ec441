using PRIRONOR.DaVinci.Base.Progress;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
  /// <summary>
  /// Defines the weighing state in which the weighing device is.
  /// </summary>
  public enum EnvironmentAwareWeighingState
  {
    /// <summary>
    /// Idle means the weighing device has no task to execute.
    /// </summary>
    Idle,

    /// <summary>
    /// The device is waiting until all customer accessible doors are closed.
    /// </summary>
    ClosingAutoDoors,

    /// <summary>
    /// The device is determining the static detection state.
    /// </summary>
    DeterminingStaticDetectionState,

    /// <summary>
    /// The device is determining the static detection state after internal ionizeing..
    /// </summary>
    EvaluatingStaticDetectionStateWithInternalIonizing,

    /// <summary>
    /// The device is determining the static detection state after internal ionizeing..
    /// </summary>
    DeterminingStaticDetectionStateAfterIonizing,

    /// <summary>
    /// The device is evaluating the static detection state.
    /// </summary>
    EvaluatingStaticDetectionState,

    /// <summary>
    /// The weighing is executed by the device.
    /// </summary>
    Weighing,

    /// <summary>
    /// Waiting for opening all doors.
    /// </summary>
    OpeningAutoDoors,

    /// <summary>
    /// Waiting until the doors openening was canceled.
    /// </summary>
    CancelingClosingAutoDoors,

    /// <summary>
    /// Waiting until the static detection state determination was canceled.
    /// </summary>
    CancelingDeterminingStaticDetectionState,

    /// <summary>
    /// Waiting until the determination of the static detection state after internal ionizeing was canceled.
    /// </summary>
    CancelingEvaluatingStaticDetectionStateWithInternalIonizing,

    /// <summary>
    /// Waiting until weighing is stopped.
    /// </summary>
    CancelingWeighing,

    /// <summary>
    /// Waiting until the evaluation of the static detection state was canceled.
    /// </summary>
    CancelingEvaluatingStaticDetectionState,
  }
}
