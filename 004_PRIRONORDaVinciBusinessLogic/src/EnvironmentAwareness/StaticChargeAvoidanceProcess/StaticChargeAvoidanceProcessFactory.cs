/*
 * Builds the two static-charge-avoidance processes from an antistatic configuration. Each public
 * method creates reservers for the managed services its steps need, assembles an ordered list of
 * identifier-and-step pairs through the step factory, and passes that list and the reservers to
 * one of two injected process factories: the user factory for static detection and the automated
 * factory for the doors-closed process. Static detection steps and their reserver are added only
 * when the configured StaticDetectMode is Enabled. Steps that use the same service share one
 * reserver instance.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness.StaticChargeAvoidanceProcess
{
	public class StaticChargeAvoidanceProcessFactory : IStaticChargeAvoidanceProcessFactory
	{
		private readonly IStaticChargeAvoidanceStepFactory<StaticChargeAvoidanceProcessStepIdentifier> _stepFactory;
		/// <summary>
		/// Used only to ask whether the antistatic module is available. It is never reserved,
		/// unlike the service behind _antistaticServiceResourceManager.
		/// </summary>
		private readonly IAntistaticService _readOnlyAntistaticService;
		private readonly IResourceManager<IAntistaticService> _antistaticServiceResourceManager;
		private readonly IResourceManager<IStaticDetectionService> _staticDetectionServiceResourceManager;
		/// <summary>
		/// Both delegates take the ordered step list and the reservers and return a ready process.
		/// Which one is used decides the kind of process: the user factory for
		/// CreateStaticDetectionProcess and the automated factory for
		/// CreateOnAllDoorsClosedProcess.
		/// </summary>
		private readonly Factory<IList<KeyValuePair<StaticChargeAvoidanceProcessStepIdentifier, object>>, IEnumerable<IReserver>,
			IProcess<StaticChargeAvoidanceAbortReason, StaticChargeAvoidanceProcessStepIdentifier>> _userProcessFactory;
		private readonly Factory<IList<KeyValuePair<StaticChargeAvoidanceProcessStepIdentifier, object>>, IEnumerable<IReserver>,
			IProcess<StaticChargeAvoidanceAbortReason, StaticChargeAvoidanceProcessStepIdentifier>> _automatedProcessFactory;

		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures",
			Justification = "Convenience to facilitate testing.")]
		public StaticChargeAvoidanceProcessFactory(
			IStaticChargeAvoidanceStepFactory<StaticChargeAvoidanceProcessStepIdentifier> stepFactory,
			IAntistaticService readOnlyAntistaticService,
			IResourceManager<IAntistaticService> antistaticServiceResourceManager,
			IResourceManager<IStaticDetectionService> staticDetectionServiceResourceManager,
			Factory<IList<KeyValuePair<StaticChargeAvoidanceProcessStepIdentifier, object>>, IEnumerable<IReserver>,
			IProcess<StaticChargeAvoidanceAbortReason, StaticChargeAvoidanceProcessStepIdentifier>>
				userProcessFactory,
			Factory<IList<KeyValuePair<StaticChargeAvoidanceProcessStepIdentifier, object>>, IEnumerable<IReserver>,
			IProcess<StaticChargeAvoidanceAbortReason, StaticChargeAvoidanceProcessStepIdentifier>> automatedProcessFactory)
		{
			_stepFactory = ParameterHelper.ThrowIfNull(stepFactory, "stepFactory");
			_readOnlyAntistaticService = ParameterHelper.ThrowIfNull(readOnlyAntistaticService, "readOnlyAntistaticService");
			_antistaticServiceResourceManager =
				ParameterHelper.ThrowIfNull(antistaticServiceResourceManager, "antistaticServiceResourceManager");
			_staticDetectionServiceResourceManager =
				ParameterHelper.ThrowIfNull(staticDetectionServiceResourceManager, "staticDetectionServiceResourceManager");
			_userProcessFactory = ParameterHelper.ThrowIfNull(userProcessFactory, "userProcessFactory");
			_automatedProcessFactory = ParameterHelper.ThrowIfNull(automatedProcessFactory, "automatedProcessFactory");
		}

		public IProcess<StaticChargeAvoidanceAbortReason, StaticChargeAvoidanceProcessStepIdentifier>
			CreateStaticDetectionProcess(AntistaticConfiguration antistaticConfiguration)
		{
			// Collects every resource the process must reserve. The antistatic service is always
			// in it, and the static detection service is added only when detection is enabled.
			var reservers = new List<IReserver>();

			var managedAntistaticServiceResourceReserver =
				CreateManagedResourceReserver(_antistaticServiceResourceManager, "Antistatic service");
			reservers.Add(managedAntistaticServiceResourceReserver);

			// The list order is the order the process receives the steps: doors are closed before
			// the ionizers are stopped, and any detection step comes after both.
			var stepListEntries = new List<KeyValuePair<StaticChargeAvoidanceProcessStepIdentifier, object>>
			{
				CreateClosingMotorizedDoorsStep(),
				CreateStoppingAllIonizersStep(managedAntistaticServiceResourceReserver, antistaticConfiguration)
			};

			// When the mode is null or not Enabled, the process holds just the two steps above and
			// a single reserver.
			if (IsStaticDetectEnabled(antistaticConfiguration))
			{
				var managedStaticDetectionServiceResourceReserver =
					CreateManagedResourceReserver(_staticDetectionServiceResourceManager, "Static detection service");
				reservers.Add(managedStaticDetectionServiceResourceReserver);

				var determineStaticDetectionStateStepListEntry = CreateDeterminingStaticDetectionStateStep(
					managedStaticDetectionServiceResourceReserver, antistaticConfiguration,
					StaticChargeAvoidanceProcessStepIdentifier.DeterminingStaticDetectionStateStep);

				stepListEntries.Add(determineStaticDetectionStateStepListEntry);
			}

			var staticDetectionProcess = _userProcessFactory(stepListEntries, reservers);

			return staticDetectionProcess;
		}

		public IProcess<StaticChargeAvoidanceAbortReason, StaticChargeAvoidanceProcessStepIdentifier>
			CreateOnAllDoorsClosedProcess(AntistaticConfiguration antistaticConfiguration)
		{
			// Unlike the static detection process, this one has no door-closing step and starts by
			// stopping the ionizers.
			IList<IReserver> reservers = new List<IReserver>();

			var managedAntistaticServiceResourceReserver =
				CreateManagedResourceReserver(_antistaticServiceResourceManager, "Antistatic service");
			reservers.Add(managedAntistaticServiceResourceReserver);

			var stepListEntries = new List<KeyValuePair<StaticChargeAvoidanceProcessStepIdentifier, object>>
			{
				CreateStoppingAllIonizersStep(managedAntistaticServiceResourceReserver, antistaticConfiguration)
			};

			if (IsStaticDetectEnabled(antistaticConfiguration))
			{
				var managedStaticDetectionServiceResourceReserver =
					CreateManagedResourceReserver(_staticDetectionServiceResourceManager, "Static detection service");
				reservers.Add(managedStaticDetectionServiceResourceReserver);

				var determineStaticDetectionStateStepListEntry = CreateDeterminingStaticDetectionStateStep(
					managedStaticDetectionServiceResourceReserver, antistaticConfiguration,
					StaticChargeAvoidanceProcessStepIdentifier.DeterminingStaticDetectionStateStep);

				stepListEntries.Add(determineStaticDetectionStateStepListEntry);

				// Internal ionizing is considered only inside the detection branch. With detection
				// enabled, the module available and the ionizer enabled, the list holds five
				// entries: stop, detect, decision, ionize, re-detect. If the ionizer is disabled,
				// the list stops after detect.
				if (IsInternalIonizingAvailable(antistaticConfiguration))
				{
					// The decision is placed right before the ionizing step and is built with the
					// InternalIonizingStep identifier as its target, so that identifier must match
					// the entry added next.
					var ionizeAfterStaticDetectionDecisionStepListEntry = CreateIonizeAfterStaticDetectionDecision();
					stepListEntries.Add(ionizeAfterStaticDetectionDecisionStepListEntry);

					// Reuses the antistatic reserver from the stopping step, so both steps work on
					// the same reservation.
					var internalIonizingStepListEntry = CreateInternalIonizingStep(
						managedAntistaticServiceResourceReserver, antistaticConfiguration);
					stepListEntries.Add(internalIonizingStepListEntry);

					// Shares the first detection step's reserver but uses a different identifier,
					// so the two detection entries stay distinguishable in the process.
					var revalidateStaticDetectionStateStepListEntry = CreateDeterminingStaticDetectionStateStep(
						managedStaticDetectionServiceResourceReserver, antistaticConfiguration,
						StaticChargeAvoidanceProcessStepIdentifier.DeterminingStaticDetectionStateAfterIonizingStep);
					stepListEntries.Add(revalidateStaticDetectionStateStepListEntry);
				}
			}

			var onAllDoorsClosedProcess = _automatedProcessFactory(stepListEntries, reservers);

			return onAllDoorsClosedProcess;
		}

		/// <summary>
		/// The resource name is only a label handed to the reserver. The reserver itself comes from
		/// the given resource manager.
		/// </summary>
		private static ManagedResourceReserver<TManagedResource> CreateManagedResourceReserver<TManagedResource>(
			IResourceManager<TManagedResource> managedResourceManager, string resourceName) where TManagedResource : class
		{
			var managedResourceReserver = new ManagedResourceReserver<TManagedResource>(managedResourceManager, resourceName);

			return managedResourceReserver;
		}

		private KeyValuePair<StaticChargeAvoidanceProcessStepIdentifier, object> CreateClosingMotorizedDoorsStep()
		{
			var processStep = _stepFactory.CreateClosingMotorizedDoorsStep();

			return
				CreateStepListEntry(StaticChargeAvoidanceProcessStepIdentifier.ClosingMotorizedDoorsStep, processStep);
		}

		private KeyValuePair<StaticChargeAvoidanceProcessStepIdentifier, object> CreateStoppingAllIonizersStep(
			IReservationProvider<IAntistaticService> antistaticServiceResourceReserver,
			AntistaticConfiguration antistaticConfiguration)
		{
			// The raw nullable mode is passed on, so the step sees null as well as Enabled or
			// other values.
			var processStep = _stepFactory.CreateStoppingAllIonizersStep(
				antistaticServiceResourceReserver, antistaticConfiguration.StaticDetectMode);

			return CreateStepListEntry(StaticChargeAvoidanceProcessStepIdentifier.StoppingAllIonizersStep, processStep);
		}

		private KeyValuePair<StaticChargeAvoidanceProcessStepIdentifier, object> CreateDeterminingStaticDetectionStateStep(
			IReservationProvider<IStaticDetectionService> staticDetectionServiceResourceReserver,
			AntistaticConfiguration antistaticConfiguration,
			StaticChargeAvoidanceProcessStepIdentifier determiningStaticDetectionStateStepIdentifier)
		{
			// The configured threshold number is wrapped with a fixed unit cast in code, so the
			// configuration supplies only the magnitude and never the unit.
			var staticDetectionThreshold = Weight.Create(
				antistaticConfiguration.StaticDetectDetectionThreshold.Value, (WeightUnit)3);

			var processStep = _stepFactory.CreateDeterminingStaticDetectionStateStep(
				staticDetectionServiceResourceReserver, staticDetectionThreshold);

			return CreateStepListEntry(determiningStaticDetectionStateStepIdentifier, processStep);
		}

		private KeyValuePair<StaticChargeAvoidanceProcessStepIdentifier, object> CreateIonizeAfterStaticDetectionDecision()
		{
			// The decision receives the identifier of the step it can lead to, not the step object
			// itself.
			var processStep = _stepFactory.CreateIonizeAfterStaticDetectionDecision(
				StaticChargeAvoidanceProcessStepIdentifier.InternalIonizingStep);

			return CreateStepListEntry(StaticChargeAvoidanceProcessStepIdentifier.IonizeAfterStaticDetectionDecision, processStep);
		}

		private KeyValuePair<StaticChargeAvoidanceProcessStepIdentifier, object> CreateInternalIonizingStep(
			IReservationProvider<IAntistaticService> antistaticServiceResourceReserver, AntistaticConfiguration antistaticConfiguration)
		{
			// The configured value is passed as the step's maximum ionizing duration in seconds.
			var internalIonizingDurationInSeconds = antistaticConfiguration.InternalIonizerDuration.Value;
			var processStep = _stepFactory.CreateInternalIonizingStep(
				antistaticServiceResourceReserver, internalIonizingDurationInSeconds);

			return CreateStepListEntry(StaticChargeAvoidanceProcessStepIdentifier.InternalIonizingStep, processStep);
		}

		/// <summary>
		/// Entries are typed as object because the list mixes IStep instances and IDecision
		/// instances, which the step factory returns as different types.
		/// </summary>
		private static KeyValuePair<StaticChargeAvoidanceProcessStepIdentifier, object> CreateStepListEntry(
			StaticChargeAvoidanceProcessStepIdentifier stepIdentifier, object step)
		{
			return new KeyValuePair<StaticChargeAvoidanceProcessStepIdentifier, object>(stepIdentifier, step);
		}

		private static bool IsStaticDetectEnabled(AntistaticConfiguration antistaticConfiguration)
		{
			// A null mode counts as disabled, the same as any value other than Enabled.
			return antistaticConfiguration.StaticDetectMode.HasValue &&
				(antistaticConfiguration.StaticDetectMode.Value == StaticDetectMode.Enabled);
		}

		private bool IsInternalIonizingAvailable(AntistaticConfiguration antistaticConfiguration)
		{
			// Both conditions must hold: a missing module or a disabled ionizer leaves out the
			// decision, the ionizing step and the re-detection.
			var isAntistaticModuleAvailable = _readOnlyAntistaticService.IsAntistaticModuleAvailable;
			var isIonizerEnabled = antistaticConfiguration.IsIonizerEnabled;

			return isAntistaticModuleAvailable && isIonizerEnabled;
		}
	}
}
