using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness.StaticChargeAvoidanceProcess
{
  /// <summary>
  /// Creates the steps for processes using antistatic functionality.
  /// </summary>
  /// <typeparam name="TStepIdentifier">Type of the internal steps
  /// (see <see cref="IStep{TAbortReason}.Name"/>).</typeparam>
  public interface IStaticChargeAvoidanceStepFactory<TStepIdentifier>
    where TStepIdentifier : struct
  {
    /// <summary>
    /// Creates a step that closes all customer accessible motorized doors.
    /// </summary>
    /// <returns>A new instance of an <see cref="IStep{TAbortReason}"/> that closes all motorized doors.</returns>
    IStep<StaticChargeAvoidanceAbortReason> CreateClosingMotorizedDoorsStep();

    /// <summary>
    /// Creates a step that stops all connected ionizers.
    /// </summary>
    /// <param name="antistaticServiceReservationProvider">Provides reservation of the <see cref="IAntistaticService"/>.
    /// The reservation will be released when the step finishes.</param>
    /// <param name="staticDetectMode">The <see cref="StaticDetectMode"/>.
    /// If set to <see langword="null"/> the ionizers will be stopped.</param>
    /// <returns>A new instance of <see cref="IStep{TAbortReason}"/> that stops the ionizers before static detect.</returns>
    IStep<StaticChargeAvoidanceAbortReason> CreateStoppingAllIonizersStep(
      IReservationProvider<IAntistaticService> antistaticServiceReservationProvider,
      StaticDetectMode? staticDetectMode);

    /// <summary>
    /// Creates a step that determines the static detection state.
    /// </summary>
    /// <param name="staticDetectionServiceReservationProvider">Provides reservation of the <see cref="IStaticDetectionService"/>.
    /// The reservation will be released when the operation ends.</param>
    /// <param name="staticDetectionThreshold">The static detection static detection threshold hysteresis.</param>
    /// <returns>A new instance of an <see cref="IStep{TAbortReason}"/> that determines the static detection state before internal
    /// ionizing. If any error is detected the <see cref="StaticChargeAvoidanceAbortReason.None"/> reason will be returned according
    /// to the specification MT_DV_P2.3.0.0_DD_F002_Statische_Aufladungen_vermeiden_Anlage_DD200201_30Sep2016.docx, requirement <c>FD_019</c>.</returns>
    IStep<StaticChargeAvoidanceAbortReason> CreateDeterminingStaticDetectionStateStep(
      IReservationProvider<IStaticDetectionService> staticDetectionServiceReservationProvider,
      Weight staticDetectionThreshold);

    /// <summary>
    /// Creates a step that does the internal ionizing.
    /// </summary>
    /// <param name="antistaticServiceReservationProvider">Provides reservation of the <see cref="IAntistaticService"/>.
    /// The reservation will be kept during the whole process until all ionizers are stopped.</param>
    /// <param name="maxIonizingDurationInSeconds">Duration in seconds until internal ionizing is aborted.</param>
    /// <returns>A new instance of <see cref="IStep{TAbortReason}"/> that initializes all internal ionizers.</returns>
    IStep<StaticChargeAvoidanceAbortReason> CreateInternalIonizingStep(
      IReservationProvider<IAntistaticService> antistaticServiceReservationProvider,
      int maxIonizingDurationInSeconds);

    /// <summary>
    /// Creates a decision that decides if ionizing has to be performed depending on the result of the static detection.
    /// </summary>
    /// <param name="internalIonizingStepIdentifier">The name of the <see cref="CreateInternalIonizingStep"/>.</param>
    /// <returns>A new instance of an <see cref="IDecision{TStepIdentifier,TAbortReason}"/> that decides if ionizing has to be applied.</returns>
    IDecision<TStepIdentifier, StaticChargeAvoidanceAbortReason> CreateIonizeAfterStaticDetectionDecision(TStepIdentifier internalIonizingStepIdentifier);
  }
}
