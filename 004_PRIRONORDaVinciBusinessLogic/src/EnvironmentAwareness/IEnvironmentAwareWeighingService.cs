using System;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
  /// <summary>
  /// Provides methods for environment aware weighing.
  /// </summary>
  public interface IEnvironmentAwareWeighingService : IEnvironmentAware, IDaVinciWeighingService, IWeightStreamProvider
  {
    /// <summary>
    /// Occurs when the current weighing state has been changed.
    /// </summary>
    event EventHandler EnvironmentAwareWeighingStateChanged;

    /// <summary>
    /// Gets current weighing state in that this weighing device is.
    /// </summary>
    EnvironmentAwareWeighingState EnvironmentAwareWeighingState { get; }

    /// <summary>
    /// Gets the environment aware process type that is currently performed.
    /// </summary>
    EnvironmentAwareWeighingProcessType CurrentEnvironmentAwareWeighingProcessType { get; }

    /// <summary>
    /// Creates the mean value result of the current environment aware weighing behaviour using a non stable interlock with a delay before capturing.
    /// </summary>
    /// <param name="initiator">The initiator of the request.</param>
    /// <param name="captureDelay">The time, in milliseconds, to wait before the values are captured. (Only for testing purpose)</param>
    /// <param name="captureDuration">The time, in milliseconds, to capture the values.</param>
    /// <param name="createMeanValueResultProcessProgress">Provides progress and completion information.</param>
    void CreateMeanValueResultEnvironmentAware(Initiator initiator,
                                               ushort captureDelay,
                                               ushort captureDuration,
                                               IWeighingProcessProgress<EnvironmentAwareMainResult> createMeanValueResultProcessProgress);

    /// <summary>
    /// Creates the main result of the current environment aware weighing behaviour.
    /// </summary>
    /// <param name="initiator">Initiator (Command, GUI, User) of the request.</param>
    /// <param name="timeout">The time, in milliseconds, to wait before the weighing process returns an error.</param>
    /// <param name="captureDelay">The time, in milliseconds, to wait before the values are captured. (Only for testing purpose)</param>
    /// <param name="suppressAlibiId">If true no alibi-ID for dispatch release is provided.</param>
    /// <param name="createMainResultProcessProgress">Provides progress and completion information.</param>
    void CreateMainResultEnvironmentAware(Initiator initiator,
                                          ushort timeout,
                                          int captureDelay,
                                          bool suppressAlibiId,
                                          IWeighingProcessProgress<EnvironmentAwareMainResult> createMainResultProcessProgress);

    /// <summary>
    /// Creates the main result of the current environment aware weighing behaviour and keeps the doors closed at the end.
    /// </summary>
    /// <param name="initiator">Initiator (Command, GUI, User) of the request.</param>
    /// <param name="timeout">The time, in milliseconds, to wait before the weighing process returns an error.</param>
    /// <param name="captureDelay">The time, in milliseconds, to wait before the values are captured. (Only for testing purpose)</param>
    /// <param name="suppressAlibiId">If true no alibi-ID for dispatch release is provided.</param>
    /// <param name="createMainResultProcessProgress">Provides progress and completion information.</param>
    void CreateMainResultEnvironmentAwareAndKeepDoorsClosedWhenFinished(Initiator initiator,
                                                                        ushort timeout,
                                                                        int captureDelay,
                                                                        bool suppressAlibiId,
                                                                        IWeighingProcessProgress<EnvironmentAwareMainResult> createMainResultProcessProgress);

    /// <summary>
    /// Creates a stable main result of the current environment aware weighing behaviour.
    /// </summary>
    /// <param name="initiator">The initiator of the request.</param>
    /// <param name="createMainResultProcessProgress">Provides progress and completion information.</param>
    void CreateStableMainResultAutoDoorAware(Initiator initiator,
                                             IWeighingProcessProgress<EnvironmentAwareMainResult> createMainResultProcessProgress);

    /// <summary>
    /// Creates the host result of the current environment aware weighing behaviour.
    /// </summary>
    /// <param name="initiator">Initiator (Command, GUI, User) of the request.</param>
    /// <param name="timeout">The time, in milliseconds, to wait before the weighing process returns an error.</param>
    /// <param name="captureDelay">The time, in milliseconds, to wait before the values are captured. (Only for testing purpose)</param>
    /// <param name="suppressAlibiId">If true no alibi-ID for dispatch release is provided.</param>
    /// <param name="createHostResultProcessProgress">Provides progress and completion information.</param>
    void CreateHostResultEnvironmentAware(Initiator initiator,
                                          ushort timeout,
                                          int captureDelay,
                                          bool suppressAlibiId,
                                          IWeighingProcessProgress<EnvironmentAwareHostResult> createHostResultProcessProgress);

    /// <summary>
    /// Starts tare execution.
    /// </summary>
    /// <param name="tareProcessProgress">Provides progress and completion information.</param>
    /// <param name="initiator">The initiator of the tare procedure.</param>
    void StartTareEnvironmentAware(IWeighingProcessProgress<EnvironmentAwareAdjustmentState> tareProcessProgress, Initiator initiator);

    /// <summary>
    /// Starts zero execution.
    /// </summary>
    /// <param name="zeroProcessProgress">Provides progress and completion information.</param>
    /// <param name="initiator">The initiator of the zero procedure.</param>
    void StartZeroEnvironmentAware(IWeighingProcessProgress<EnvironmentAwareAdjustmentState> zeroProcessProgress, Initiator initiator);

    /// <summary>
    /// Starts initial zero execution.
    /// </summary>
    /// <param name="initialZeroProcessProgress">Provides progress and completion information.</param>
    /// <param name="initiator">The initiator of the initial zero procedure.</param>
    void StartInitialZeroEnvironmentAware(IWeighingProcessProgress<EnvironmentAwareAdjustmentState> initialZeroProcessProgress, Initiator initiator);

    /// <summary>
    /// Sets the bad environment decider.
    /// </summary>
    /// <param name="badEnvironmentDecider">The bad environment decider.</param>
    void SetBadEnvironmentDecider(BadEnvironmentDecider badEnvironmentDecider);

    /// <summary>
    /// Sets the unknown environment decider.
    /// </summary>
    /// <param name="unknownEnvironmentDecider">The unknown environment decider.</param>
    /// <remarks>
    ///   <para>
    ///     Missing platform is also treated an unknown environment and the decision can be handled by the unknown environment decider.
    ///     In previous versions e.g. MT_DV_P2.3.5.0 missing platform was forwarded when a <see cref="DlcError.Overload" /> error occured.
    ///     Due to the fact that <see cref="DlcError.Overload" /> can be caused by a missing platform OR by generally overloading the balance
    ///     both errors are internally checked while an environment aware weighing process is running.
    ///     This leads to a delayed weighing results for overload weighing processes in all environments that are bad or unknown.
    ///   </para>
    /// </remarks>
    void SetUnknownEnvironmentDecider(UnknownEnvironmentDecider unknownEnvironmentDecider);

    /// <summary>
    /// Sets the antistatic configuration.
    /// </summary>
    /// <param name="antistaticConfiguration">The antistatic configuration.</param>
    void SetAntistaticConfiguration(AntistaticConfiguration antistaticConfiguration);

    /// <summary>
    /// Cancels the current environment aware weighing.
    /// </summary>
    void CancelEnvironmentAwareWeighing();

    /// <summary>
    /// Cancels the current environment aware weighing.
    /// </summary>
    /// <param name="onCancelFinished">
    /// Will be treiggered as soon as the cancellation is finished.
    /// Could be that trigger will be done after the normal finishing and not as result of a cancellation.</param>
    void CancelEnvironmentAwareWeighing(Action onCancelFinished);
  }
}
