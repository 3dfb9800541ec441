/*
 * Creates the concrete step and decision objects for the static-charge-avoidance processes. Each
 * method builds one new object from its arguments. The only state held here is the injected door
 * automation service, which every door-closing step created by this factory shares. The class is
 * generic over the step identifier so that the decision can name the step it routes to.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness.StaticChargeAvoidanceProcess.Steps;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness.StaticChargeAvoidanceProcess
{
	public class StaticChargeAvoidanceStepFactory<TStepIdentifier> :
		IStaticChargeAvoidanceStepFactory<TStepIdentifier> where TStepIdentifier : struct
	{
		/// <summary>
		/// Checked for null once here, so a step created later never receives a null service.
		/// </summary>
		private readonly IDoorAutomationService _doorAutomationService;

		public StaticChargeAvoidanceStepFactory(IDoorAutomationService doorAutomationService)
		{
			_doorAutomationService = ParameterHelper.ThrowIfNull(doorAutomationService, "doorAutomationService");
		}

		public IStep<StaticChargeAvoidanceAbortReason> CreateClosingMotorizedDoorsStep()
		{
			var step = new ClosingAutoDoorsStep(_doorAutomationService);

			return step;
		}

		/// <summary>
		/// The nullable detect mode is forwarded unchanged. Whether a null mode is allowed is left
		/// to the step.
		/// </summary>
		public IStep<StaticChargeAvoidanceAbortReason> CreateStoppingAllIonizersStep(
			IReservationProvider<IAntistaticService> antistaticServiceReservationProvider, StaticDetectMode? staticDetectMode)
		{
			var step = new StoppingAllIonizersStep(antistaticServiceReservationProvider, staticDetectMode);

			return step;
		}

		public IStep<StaticChargeAvoidanceAbortReason> CreateDeterminingStaticDetectionStateStep(
			IReservationProvider<IStaticDetectionService> staticDetectionServiceReservationProvider,
			Weight staticDetectionThreshold)
		{
			var step = new DeterminingStaticDetectionStateStep(
				staticDetectionServiceReservationProvider, staticDetectionThreshold);

			return step;
		}

		public IStep<StaticChargeAvoidanceAbortReason> CreateInternalIonizingStep(
			IReservationProvider<IAntistaticService> antistaticServiceReservationProvider, int maxIonizingDurationInSeconds)
		{
			var step = new InternalIonizingStep(antistaticServiceReservationProvider, maxIonizingDurationInSeconds);

			return step;
		}

		/// <summary>
		/// The identifier is stored in the decision as its jump target. The returned type is
		/// IDecision rather than IStep, which is why callers keep steps as object.
		/// </summary>
		public IDecision<TStepIdentifier, StaticChargeAvoidanceAbortReason> CreateIonizeAfterStaticDetectionDecision(
			TStepIdentifier internalIonizingStepIdentifier)
		{
			var decision = new IonizeAfterStaticDetectionDecision<TStepIdentifier,
				StaticChargeAvoidanceAbortReason>(internalIonizingStepIdentifier);

			return decision;
		}
	}
}
