/*
 * Builds a dosing process as two ordered lists of step entries, each pairing a
 * DosingProcessStepIdentifier with a step object: a dosing list and an abort list. Both lists go
 * to an injected process-construction delegate, together with the reservers that were created
 * here. The procedure chosen depends on the dosing module type, which is read when the process is
 * created. A Q3 module gets a lift-based powder or liquid sequence, and a QLX3 module gets only a
 * liquid sequence without the lift. Reservation handlers supplied by the caller are reused and
 * missing ones are created. All steps of one process share one DosingProcessInfo and one dosing
 * stream helper where the steps take them.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;

    using Antistatic;
    using Base;
    using Base.Helpers;
    using Base.Process;
    using Base.ResourceManagement;
    using DosingHead;
    using Devices.MtRpc.DosingModule;
    using Devices.MtRpc.DosingLift;
    using EnvironmentAwareness;
    using Spectra.BaseFramework;
    using StaticDetect;

    using AlgorithmType = Devices.MtRpc.DosingModule.AlgorithmType;

    /// <summary>
    /// Provides functionality to create new Dosing processes.
    /// </summary>
    public class DosingProcessFactory : IDosingProcessFactory
    {
        /// <summary>
        /// Builds every individual step object; this class only decides the order of the steps and
        /// the identifier each one is stored under.
        /// </summary>
        private readonly IDosingStepFactory _dosingStepFactory;
        private readonly PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.IPumpService _pumpService;
        private readonly IDosingModuleService _dosingModuleService;
        private readonly IDosingLiftService _dosingLiftService;
        private readonly IDosingHeadReserverFactory _dosingHeadReserverFactory;
        /// <summary>
        /// Used only to query whether the antistatic kit is connected; it is never wrapped in a
        /// reserver.
        /// </summary>
        private readonly IAntistaticService _readOnlyAntistaticService;
        /// <summary>
        /// Backs the managed-resource reserver that is created for the antistatic service whenever
        /// the caller supplies no antistatic reserver.
        /// </summary>
        private readonly IResourceManager<IAntistaticService> _antistaticServiceResourceManager;
        /// <summary>
        /// Backs the managed-resource reserver that is created for the static detection service
        /// whenever the caller supplies none.
        /// </summary>
        private readonly IResourceManager<IStaticDetectionService> _staticDetectionServiceResourceManager;
        /// <summary>
        /// Invoked with the dosing list, the abort list and the process-initiated reservers, in
        /// that order, to produce the final process.
        /// </summary>
        private readonly Factory<IList<KeyValuePair<DosingProcessStepIdentifier, object>>, IList<KeyValuePair<DosingProcessStepIdentifier, object>>, IEnumerable<IReserver>, IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier>> _processFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="DosingProcessFactory"/> class.
        /// </summary>
        /// <param name="dosingStepFactory">Creates new Dosing process steps.</param>
        /// <param name="pumpService">The Pump service component.</param>
        /// <param name="dosingModuleService">The Dosing module service component.</param>
        /// <param name="dosingLiftService">The Dosing lift service component.</param>
        /// <param name="dosingHeadReserverFactory">The dosing head reserver factory.</param>
        /// <param name="readOnlyAntistaticService">Antistatic stick control component.</param>
        /// <param name="antistaticServiceResourceManager">The resource manager for the <see cref="IAntistaticService"/>.</param>
        /// <param name="staticDetectionServiceResourceManager">The resource manager for the <see cref="IStaticDetectionService"/>.</param>
        /// <param name="processFactory">The process factory for constructing <see cref="IProcess{TAbortReason, TStepIdentifier}"/>
        /// from the steps.</param>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "Convenience to facilitate testing.")]
        public DosingProcessFactory(
            IDosingStepFactory dosingStepFactory,
            PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.IPumpService pumpService,
            IDosingModuleService dosingModuleService,
            IDosingLiftService dosingLiftService,
            IDosingHeadReserverFactory dosingHeadReserverFactory,
            IAntistaticService readOnlyAntistaticService,
            IResourceManager<IAntistaticService> antistaticServiceResourceManager,
            IResourceManager<IStaticDetectionService> staticDetectionServiceResourceManager,
            Factory<IList<KeyValuePair<DosingProcessStepIdentifier, object>>, IList<KeyValuePair<DosingProcessStepIdentifier, object>>, IEnumerable<IReserver>, IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier>> processFactory)
        {
            // Each dependency passes through ParameterHelper.ThrowIfNull and its result is stored,
            // so construction is where the null checks happen.
            this._dosingStepFactory = ParameterHelper.ThrowIfNull(dosingStepFactory, "dosingStepFactory");
            this._pumpService = ParameterHelper.ThrowIfNull(pumpService, "pumpService");
            this._dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
            this._dosingLiftService = ParameterHelper.ThrowIfNull(dosingLiftService, "dosingLiftService");
            this._dosingHeadReserverFactory = ParameterHelper.ThrowIfNull(dosingHeadReserverFactory, "dosingHeadReserverFactory");
            this._readOnlyAntistaticService = ParameterHelper.ThrowIfNull(readOnlyAntistaticService, "readOnlyAntistaticService");
            this._antistaticServiceResourceManager = ParameterHelper.ThrowIfNull(antistaticServiceResourceManager, "antistaticServiceResourceManager");
            this._staticDetectionServiceResourceManager = ParameterHelper.ThrowIfNull(staticDetectionServiceResourceManager, "staticDetectionServiceResourceManager");
            this._processFactory = ParameterHelper.ThrowIfNull(processFactory, "processFactory");
        }

        #region Implementation of IDosingProcessFactory
        /// <summary>
        /// Create an <see cref="ReservationHandlers"/> that already contain <see cref="IDosingHeadReserver"/>.
        /// </summary>
        /// <param name="dosingHeadType">
        /// Dosing head type to use when reserving.
        /// </param>
        /// <param name="dosingHeadId">
        /// Dosing head id to use when reserving.
        /// </param>
        /// <remarks>
        /// This method is used for call from outside DosingProcess.
        /// (e.g. non-abort-able, non dose-process related Dosing head operations).
        /// </remarks>
        /// <returns>
        /// <see cref="ReservationHandlers"/> containing the <see cref="IDosingHeadReserver"/>.
        /// </returns>
        public ReservationHandlers CreateReservationHandlers(DosingHeadType dosingHeadType, Guid dosingHeadId)
        {
            // Uses NullReservationHandlers as the base, so every reserver is newly created.
            // Because type and id are non-null here, a dosing head reserver is always requested
            // from the head reserver factory.
            return this.CreateReservationHandlers(dosingHeadType, dosingHeadId, ReservationHandlers.NullReservationHandlers);
        }

        /// <summary>
        /// Fills each reserver slot from the given handlers when that slot is non-null and creates
        /// a reserver otherwise. For example, on a Q3 module with only PumpReserver supplied and
        /// both head type and id given, the pump reserver is reused and the other five are created.
        /// The lift slot can stay null, and the module-type check inside it runs only when no lift
        /// reserver was supplied.
        /// </summary>
        private ReservationHandlers CreateReservationHandlers(DosingHeadType? dosingHeadType, Guid? dosingHeadId, ReservationHandlers reservationHandlers)
        {
            // Guid-keyed services are wrapped in ReservableResourceReserver; the string is the
            // resource name handed to the reserver.
            var dosingModuleReserver = reservationHandlers.DosingModuleReserver
                ?? new ReservableResourceReserver<Guid>(this._dosingModuleService, "Dosing module service");
            var pumpReserver = reservationHandlers.PumpReserver
                ?? new ReservableResourceReserver<Guid>(this._pumpService, "Pump service");
            // The antistatic and static detection services are reserved through their resource
            // managers rather than directly.
            var antistaticServiceReserver = reservationHandlers.AntistaticReserver
                ?? CreateManagedResourceReserver(this._antistaticServiceResourceManager, "Antistatic service");
            var dosingLiftReserver = reservationHandlers.DosingLiftReserver;
            if (dosingLiftReserver == null)
            {
                // The module type is read on every call, so the lift decision follows the
                // service's current module type.
                switch (this._dosingModuleService.ModuleType)
                {
                    // A QLX3 module has no lift, so its lift reserver stays null; the without-lift
                    // procedure never passes a lift reserver to any step.
                    case DosingModuleType.QLX3:
                        break;
                    case DosingModuleType.Q3:
                        dosingLiftReserver = new ReservableResourceReserver<Guid>(this._dosingLiftService, "Dosing lift service");
                        break;
                    // Any other module type fails here, but only when the caller did not already
                    // supply a lift reserver.
                    default:
                        var exceptionMessage = string.Format(CultureInfo.InvariantCulture, "ModuleType {0} is not supported", this._dosingModuleService.ModuleType);
                        throw new NotSupportedException(exceptionMessage);
                }
            }

            var dosingHeadReserver = reservationHandlers.DosingHeadReserver;
            if (dosingHeadReserver == null)
            {
                // Both type and id are required; if either one is null, no dosing head reserver
                // exists for this process.
                dosingHeadReserver = (dosingHeadType != null) && (dosingHeadId != null) ?
                    this._dosingHeadReserverFactory.CreateDosingHeadReserver(dosingHeadType.Value, dosingHeadId.Value) :
                    null;
            }

            var staticDetectionReserver = reservationHandlers.StaticDetectionReserver
                ?? CreateManagedResourceReserver(this._staticDetectionServiceResourceManager, "Static detection service");

            // The reservers are passed positionally in this order: antistatic, static detection,
            // dosing module, dosing lift, pump, dosing head.
            return new ReservationHandlers(antistaticServiceReserver, staticDetectionReserver, dosingModuleReserver, dosingLiftReserver, pumpReserver, dosingHeadReserver);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="IProcess{TAbortReason,TStepIdentifier}"/> interface.
        /// </summary>
        /// <param name="processParameters">Additional parameters that contain information about an external service
        /// that initiated the process.</param>
        /// <returns>New instance of <see cref="IProcess{TAbortReason,TStepIdentifier}"/>.</returns>
        /// <exception cref="InvalidOperationException">If an unsupported process type was passed.</exception>
        public IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> CreateDosingProcess(DosingProcessParameters processParameters)
        {
            // Checked before the module type is read, so a null argument fails before any reserver
            // is created.
            ParameterHelper.ThrowIfNull(processParameters, "processParameters");

            // A Q3 module accepts any process type at this point. An unknown process type fails
            // later in ToAlgorithmType with InvalidOperationException, after the reservation
            // handlers have been built.
            switch (this._dosingModuleService.ModuleType)
            {
                case DosingModuleType.Q3:
                    return this.CreateDosingProcessWithDosingLift(processParameters);
                case DosingModuleType.QLX3:
                    // A QLX3 module only doses liquid. Powder is rejected with
                    // InvalidOperationException, which differs from the NotSupportedException
                    // thrown for an unknown module type.
                    if (processParameters.ProcessType != DosingProcessType.Liquid)
                    {
                        throw new InvalidOperationException("Unexpected process type");
                    }   
                    return this.CreateLiquidDosingProcessWithoutDosingLift(processParameters);
                default:
                    var exceptionMessage = string.Format(CultureInfo.InvariantCulture, "ModuleType {0} is not supported", this._dosingModuleService.ModuleType);
                    throw new NotSupportedException(exceptionMessage);
            }
        }

        /// <summary>
        /// Liquid order is: suspend pressure release, build pressure, preparation, optional static
        /// detection, tare, move lift, liquid dose, optional persist, resume pressure release, and
        /// then completion or open doors. Powder order is: preparation, optional static detection,
        /// tare, move lift, tap (only with RFID access), powder dose, optional persist, and then
        /// completion or open doors.
        /// </summary>
        private IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> CreateDosingProcessWithDosingLift(DosingProcessParameters parameters)
        {
            // The caller's handlers are kept separately so that their reservers can be subtracted
            // from the ones handed to the process.
            var finalReservationHandlers = parameters.ReservationHandlers ?? ReservationHandlers.NullReservationHandlers;
            var reservationHandlers = this.CreateReservationHandlers(parameters.DosingHeadType, parameters.DosingHeadId, finalReservationHandlers);
            // One DosingProcessInfo instance goes to the preparation, move-lift, dose and
            // completion steps, and to the abort step when it moves to the last valid position, so
            // all of them share one object.
            var dosingProcessInfo = new DosingProcessInfo();
            
            // One stream helper is shared by the tare, move-lift and dose steps and the abort
            // step. It also maps the process type to an algorithm, which throws for an unknown
            // type before any step is built.
            var dosingStreamHelper = this.CreateDosingStreamHelper(reservationHandlers.DosingModuleReserver, ToAlgorithmType(parameters.ProcessType));

            var dosingProcedure = new List<KeyValuePair<DosingProcessStepIdentifier, object>>();
            // For liquid, pressure release is suspended and pressure is built before the
            // preparation step.
            if (parameters.ProcessType == DosingProcessType.Liquid)
            {
                dosingProcedure.Add(this.CreateSuspendAutomaticPressureReleaseStep(reservationHandlers.PumpReserver));
                dosingProcedure.Add(this.CreateBuildPressureStep(reservationHandlers.PumpReserver, reservationHandlers.DosingHeadReserver));
            }

            // Computed once and handed to the preparation and dose steps. It is true only when the
            // ionizer is enabled and the kit is connected at creation time.
            var isAntistaticKitAvailableAndEnabled = this.IsAntistaticKitAvailableAndEnabled(parameters.AntistaticConfiguration.IsIonizerEnabled);
            dosingProcedure.Add(this.CreatePreparationStep(reservationHandlers.DosingLiftReserver, reservationHandlers.AntistaticReserver, isAntistaticKitAvailableAndEnabled, parameters.DosingPositionConfiguration, parameters.UseLastVialDetectPositionIfVialDetectIsEnabled, dosingProcessInfo));
            // Nullable so the persist step and the abort cleanup can be built whether or not
            // static detection is part of the procedure.
            KeyValuePair<DosingProcessStepIdentifier, object>? staticChargeDetectionStepEntry = null;
            if (parameters.AntistaticConfiguration.IsStaticDetectionEnabled)
            {
                staticChargeDetectionStepEntry = this.CreateStaticChargeDetectionStep(reservationHandlers.StaticDetectionReserver, parameters.AntistaticConfiguration, parameters.AbortStaticChargeDetectionIfFailed);
                dosingProcedure.Add(staticChargeDetectionStepEntry.Value);
            }

            // The tare entry is kept because the tare cleanup in the abort list wraps this same
            // step object.
            var tareStepEntry = this.CreateTareStep(parameters.TargetWeightInG, parameters.UseZeroInsteadOfTare, parameters.InitiatorIsExternalSystem, dosingStreamHelper);
            dosingProcedure.Add(tareStepEntry);

            var moveLiftToDosingPositionStepEntry = this.CreateMoveLiftToDosingPositionStep(reservationHandlers.DosingLiftReserver, reservationHandlers.DosingHeadReserver, parameters.DosingPositionConfiguration, parameters.UseLastVialDetectPositionIfVialDetectIsEnabled, dosingProcessInfo, parameters.WithoutRfidAccess, ToAlgorithmType(parameters.ProcessType), dosingStreamHelper);
            dosingProcedure.Add(moveLiftToDosingPositionStepEntry);

            // Assigned in both supported branches; the default branch throws, so the entry is
            // always set when it is used below.
            KeyValuePair<DosingProcessStepIdentifier, object> doseStepEntry;
            switch (parameters.ProcessType)
            {
                case DosingProcessType.Powder:
                    // The tap step is added only when RFID access is allowed, and it sits directly
                    // between the move-lift step and the powder dose step.
                    if (!parameters.WithoutRfidAccess)
                    {
                        dosingProcedure.Add(this.CreateTapStep(reservationHandlers.DosingHeadReserver, reservationHandlers.DosingModuleReserver));
                    }

                    doseStepEntry = this.CreatePowderDoseStep(reservationHandlers.DosingHeadReserver, reservationHandlers.DosingModuleReserver, reservationHandlers.DosingLiftReserver, parameters.TargetWeightInG, parameters.LowerToleranceInPercent, parameters.UpperToleranceInPercent, parameters.DosingPositionConfiguration, dosingProcessInfo, parameters.WithoutRfidAccess, dosingStreamHelper, isAntistaticKitAvailableAndEnabled, parameters.SuppressAlibiId);
                    break;
                case DosingProcessType.Liquid:
                    doseStepEntry = this.CreateLiquidDoseStep(reservationHandlers.DosingHeadReserver, reservationHandlers.DosingModuleReserver, reservationHandlers.DosingLiftReserver, parameters.TargetWeightInG, parameters.LowerToleranceInPercent, parameters.UpperToleranceInPercent, parameters.DosingPositionConfiguration, dosingProcessInfo, parameters.WithoutRfidAccess, dosingStreamHelper, isAntistaticKitAvailableAndEnabled, parameters.SuppressAlibiId);
                    break;
                default:
                        var exceptionMessage = string.Format(CultureInfo.InvariantCulture, "DosingProcessType {0} is not supported", parameters.ProcessType);
                        throw new NotSupportedException(exceptionMessage);
            }

            dosingProcedure.Add(doseStepEntry);

            // Persistence follows the dose step and is given the dose step and static detection
            // step objects that run earlier in this list.
            if (parameters.PersistDosingResult != null)
            {
                dosingProcedure.Add(this.CreatePersistDosingResultStep(parameters.PersistDosingResult, staticChargeDetectionStepEntry, doseStepEntry));
            }

            // Pressure release is resumed only after the dose step and any persistence, and only
            // for liquid.
            if (parameters.ProcessType == DosingProcessType.Liquid)
            {
                dosingProcedure.Add(this.CreateResumeAutomaticPressureReleaseStep(reservationHandlers.PumpReserver));
            }

            // Passed to the completion and abort steps as their uncoupleHead argument, so the head
            // is uncoupled only for powder.
            var isPowderType = parameters.ProcessType == DosingProcessType.Powder;

            // Going home takes precedence. The completion step receives the open-doors flag
            // itself, so a separate open-doors step is added only when the process does not
            // conclude at home.
            if (parameters.ConcludingHome)
            {
                 dosingProcedure.Add(this.CreateCompletionStep(reservationHandlers.DosingModuleReserver, reservationHandlers.DosingLiftReserver, reservationHandlers.AntistaticReserver, parameters.AntistaticConfiguration.IonizingTimeoutOnDoorOpen, isPowderType, parameters.OpenAutoDoorsWhenFinished, dosingProcessInfo));
            }
            else if (parameters.OpenAutoDoorsWhenFinished)
            {
                dosingProcedure.Add(this.CreateOpenAutoDoorsStep(reservationHandlers.AntistaticReserver, parameters.AntistaticConfiguration.IonizingTimeoutOnDoorOpen));
            }

            // The common cleanup entries come first and the AbortStep entry is appended last. The
            // cleanup decisions name AbortStep as the target after the last cleanup block, so it
            // must keep that identifier.
            var abortProcedure = this.CreateCommonAbortSteps(parameters, reservationHandlers.PumpReserver, tareStepEntry, doseStepEntry, staticChargeDetectionStepEntry);
            abortProcedure.Add(this.CreateAbortStep(reservationHandlers.DosingModuleReserver, reservationHandlers.DosingLiftReserver, reservationHandlers.PumpReserver, parameters.AbortDosingLiftAction, dosingProcessInfo, dosingStreamHelper, reservationHandlers.AntistaticReserver, parameters.AntistaticConfiguration.IonizingTimeoutOnDoorOpen, isPowderType));

            // Reservers supplied by the caller are removed, so the process receives only the
            // reservers created in this call. With NullReservationHandlers as the base, every
            // created reserver is passed on.
            var processInitiatedReserversOnly = reservationHandlers.Reservers.Except(finalReservationHandlers.Reservers).ToList();

            var process = this._processFactory(dosingProcedure, abortProcedure, processInitiatedReserversOnly);
            return process;
        }

        /// <summary>
        /// The order is: suspend pressure release, build pressure, preparation without lift,
        /// optional static detection, tare, liquid dose without lift, optional persist, resume
        /// pressure release, and an optional open-doors step. ConcludingHome and the tap step play
        /// no part here.
        /// </summary>
        private IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> CreateLiquidDosingProcessWithoutDosingLift(DosingProcessParameters parameters)
        {
            var finalReservationHandlers = parameters.ReservationHandlers ?? ReservationHandlers.NullReservationHandlers;
            // On a QLX3 module the lift reserver is null, and no step built below receives it.
            var reservationHandlers = this.CreateReservationHandlers(parameters.DosingHeadType, parameters.DosingHeadId, finalReservationHandlers);

            var dosingStreamHelper = this.CreateDosingStreamHelper(reservationHandlers.DosingModuleReserver, ToAlgorithmType(parameters.ProcessType));

            // Pressure release is suspended and pressure is built unconditionally because this
            // path only handles liquid.
            var dosingProcedure = new List<KeyValuePair<DosingProcessStepIdentifier, object>>
            {
                this.CreateSuspendAutomaticPressureReleaseStep(reservationHandlers.PumpReserver),
                this.CreateBuildPressureStep(reservationHandlers.PumpReserver, reservationHandlers.DosingHeadReserver)
            };

            var isAntistaticKitAvailableAndEnabled = this.IsAntistaticKitAvailableAndEnabled(parameters.AntistaticConfiguration.IsIonizerEnabled);
            // The preparation step keeps the PreparationStep identifier but receives no lift
            // reserver, position configuration or shared process info.
            dosingProcedure.Add(this.CreatePreparationWithoutDosingLiftStep(reservationHandlers.AntistaticReserver, isAntistaticKitAvailableAndEnabled));
            KeyValuePair<DosingProcessStepIdentifier, object>? staticChargeDetectionStepEntry = null;
            if (parameters.AntistaticConfiguration.IsStaticDetectionEnabled)
            {
                staticChargeDetectionStepEntry = this.CreateStaticChargeDetectionStep(reservationHandlers.StaticDetectionReserver, parameters.AntistaticConfiguration, parameters.AbortStaticChargeDetectionIfFailed);
                dosingProcedure.Add(staticChargeDetectionStepEntry.Value);
            }

            var tareStepEntry = this.CreateTareStep(parameters.TargetWeightInG, parameters.UseZeroInsteadOfTare, parameters.InitiatorIsExternalSystem, dosingStreamHelper);
            dosingProcedure.Add(tareStepEntry);

            // No lift reserver, position configuration or DosingProcessInfo is passed, so this
            // dose step works without lift positioning.
            var doseStepEntry = this.CreateLiquidDoseWithoutDosingLiftStep(reservationHandlers.DosingHeadReserver, reservationHandlers.DosingModuleReserver, parameters.TargetWeightInG, parameters.LowerToleranceInPercent, parameters.UpperToleranceInPercent, parameters.WithoutRfidAccess, dosingStreamHelper, isAntistaticKitAvailableAndEnabled, parameters.SuppressAlibiId);
            dosingProcedure.Add(doseStepEntry);

            if (parameters.PersistDosingResult != null)
            {
                dosingProcedure.Add(this.CreatePersistDosingResultStep(parameters.PersistDosingResult, staticChargeDetectionStepEntry, doseStepEntry));
            }

            // Always added because this path is liquid-only; it follows persistence just as in the
            // lift-based procedure.
            dosingProcedure.Add(this.CreateResumeAutomaticPressureReleaseStep(reservationHandlers.PumpReserver));

            if (parameters.OpenAutoDoorsWhenFinished)
            {
                dosingProcedure.Add(this.CreateOpenAutoDoorsStep(reservationHandlers.AntistaticReserver, parameters.AntistaticConfiguration.IonizingTimeoutOnDoorOpen));
            }

            var abortProcedure = this.CreateCommonAbortSteps(parameters, reservationHandlers.PumpReserver, tareStepEntry, doseStepEntry, staticChargeDetectionStepEntry);
            // The abort step here ignores AbortDosingLiftAction and receives no module reserver.
            abortProcedure.Add(this.CreateAbortWithoutDosingLiftStep(reservationHandlers.PumpReserver, dosingStreamHelper, reservationHandlers.AntistaticReserver, parameters.AntistaticConfiguration.IonizingTimeoutOnDoorOpen));

            // The same subtraction as in the lift-based path: only the reservers created in this
            // call reach the process.
            var processInitiatedReserversOnly = reservationHandlers.Reservers.Except(finalReservationHandlers.Reservers);

            var process = this._processFactory(dosingProcedure, abortProcedure, processInitiatedReserversOnly);
            return process;
        }

        /// <summary>
        /// The feature flag is read each time a process is created, so a change affects only
        /// processes created afterwards.
        /// </summary>
        private IDosingStreamHelper CreateDosingStreamHelper(IReservationProvider<Guid> dosingModuleReservationProvider, AlgorithmType algorithmType)
        {
            // Read from the static FeatureFlags each time a process is created.
            var isExtendedDosingStreamDurationEnabled = FeatureFlags.IsExtendedDosingStreamDurationEnabled;  
            var result = new DosingStreamHelper(this._dosingModuleService, dosingModuleReservationProvider, isExtendedDosingStreamDurationEnabled, algorithmType);
            return result;
        }

        /// <summary>
        /// Each Create…Step helper below asks the step factory for a step and pairs it with the
        /// fixed identifier under which the process stores it.
        /// </summary>
        private KeyValuePair<DosingProcessStepIdentifier, object> CreateSuspendAutomaticPressureReleaseStep(IReservationProvider<Guid> pumpReservationProvider)
        {
            var step = this._dosingStepFactory.CreateSuspendAutomaticPressureReleaseStep(pumpReservationProvider);
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.SuspendAutomaticPressureReleaseStep, step);
        }

        private KeyValuePair<DosingProcessStepIdentifier, object> CreateResumeAutomaticPressureReleaseStep(IReservationProvider<Guid> pumpReservationProvider)
        {
            var step = this._dosingStepFactory.CreateResumeAutomaticPressureReleaseStep(pumpReservationProvider);
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.ResumeAutomaticPressureReleaseStep, step);
        }

        private KeyValuePair<DosingProcessStepIdentifier, object> CreateBuildPressureStep(IReservationProvider<Guid> pumpReservationProvider, IReservationProvider<Guid> dosingHeadReservationProvider)
        {
            var step = this._dosingStepFactory.CreateBuildPressureStep(pumpReservationProvider, dosingHeadReservationProvider);
            // Paired with the identifier named CreateBuildPressureStep.
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.CreateBuildPressureStep, step);
        }

        private KeyValuePair<DosingProcessStepIdentifier, object> CreatePreparationStep(
            IReservationProvider<Guid> dosingLiftReservationProvider, 
            IReservationProvider<IAntistaticService> antistaticServiceReservationProvider, 
            bool isAntistaticKitAvailableAndEnabled, 
            Dosing.Configuration.DosingPositionConfiguration dosingPositionConfiguration,
            bool useLastVialDetectPositionIfVialDetectIsEnabled,
            DosingProcessInfo dosingProcessInfo)
        {
            var step = this._dosingStepFactory.CreatePreparationStep(dosingLiftReservationProvider, antistaticServiceReservationProvider, isAntistaticKitAvailableAndEnabled, dosingPositionConfiguration, useLastVialDetectPositionIfVialDetectIsEnabled, dosingProcessInfo);
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.PreparationStep, step);
        }

         private KeyValuePair<DosingProcessStepIdentifier, object> CreatePreparationWithoutDosingLiftStep(
            IReservationProvider<IAntistaticService> antistaticServiceReservationProvider, 
            bool isAntistaticKitAvailableAndEnabled)
        {
            var step = this._dosingStepFactory.CreatePreparationWithoutDosingLiftStep(antistaticServiceReservationProvider, isAntistaticKitAvailableAndEnabled);
            // Uses the same PreparationStep identifier as the lift variant, so anything addressing
            // that identifier finds whichever preparation step was built.
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.PreparationStep, step);
        }
        
        private KeyValuePair<DosingProcessStepIdentifier, object> CreateStaticChargeDetectionStep(IReservationProvider<IStaticDetectionService> staticDetectionServiceResourceReserver, Configuration.AntistaticConfiguration antistaticConfiguration, bool abortStepIfFailed)
        {
            // The configured threshold is wrapped as a Weight in kilovolt units for the static
            // charge detection step.
            var staticDetectionThreshold = Devices.Utilities.Weight.Create(antistaticConfiguration.StaticDetectionThreshold.Value, Devices.MtRpc.Weighing.WeightUnit.KiloVolt);
            var step = this._dosingStepFactory.CreateStaticChargeDetectionStep(staticDetectionServiceResourceReserver, staticDetectionThreshold, abortStepIfFailed);
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.StaticChargeDetectionStep, step);
        }

        private KeyValuePair<DosingProcessStepIdentifier, object> CreateTareStep(decimal targetWeightInG, bool useZeroInsteadOfTare, bool initiatorIsExternalSystem, IDosingStreamHelper dosingStreamHelper)
        {
            var step = this._dosingStepFactory.CreateTareStep(targetWeightInG, useZeroInsteadOfTare, initiatorIsExternalSystem, dosingStreamHelper);
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.TareStep, step);
        }

        private KeyValuePair<DosingProcessStepIdentifier, object> CreateMoveLiftToDosingPositionStep(IReservationProvider<Guid> dosingLiftReservationProvider, IDosingHeadReserver dosingHeadReserver, Dosing.Configuration.DosingPositionConfiguration dosingPositionConfiguration, bool useLastVialDetectPositionIfVialDetectIsEnabled, DosingProcessInfo dosingProcessInfo, bool withoutRfidAccess, AlgorithmType algorithmType, IDosingStreamHelper dosingStreamHelper)
        {
            var step = this._dosingStepFactory.CreateMoveLiftToDosingPositionStep(dosingLiftReservationProvider, dosingHeadReserver, dosingPositionConfiguration, useLastVialDetectPositionIfVialDetectIsEnabled, dosingProcessInfo, withoutRfidAccess, algorithmType, dosingStreamHelper);
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.MoveLiftToDosingPositionStep, step);
        }

        private KeyValuePair<DosingProcessStepIdentifier, object> CreateTapStep(IDosingHeadReserver dosingHeadReserver, IReservationProvider<Guid> dosingModuleReservationProvider)
        {
            var step = this._dosingStepFactory.CreateTapStep(dosingHeadReserver, dosingModuleReservationProvider);
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.TapStep, step);
        }
        
        private KeyValuePair<DosingProcessStepIdentifier, object> CreatePowderDoseStep(IDosingHeadReserver dosingHeadReserver, IReservationProvider<Guid> dosingModuleReservationProvider, IReservationProvider<Guid> dosingLiftReservationProvider, decimal targetWeightInG, decimal lowerToleranceInPercent, decimal upperToleranceInPercent, Dosing.Configuration.DosingPositionConfiguration dosingPositionConfiguration, DosingProcessInfo dosingProcessInfo, bool withoutRfidAccess, IDosingStreamHelper dosingStreamHelper, bool isAntistaticKitAvailableAndEnabled, bool suppressAlibiId)
        {
            // Target weight, tolerances, the RFID flag and the stream helper are bundled into one
            // DoseStepParameter before the step factory is called.
            var doseStepParameter = new DoseStepParameter(targetWeightInG, lowerToleranceInPercent, upperToleranceInPercent, withoutRfidAccess, dosingStreamHelper);
            var step = this._dosingStepFactory.CreatePowderDoseStep(dosingHeadReserver, dosingModuleReservationProvider, dosingLiftReservationProvider, doseStepParameter, dosingPositionConfiguration, dosingProcessInfo, isAntistaticKitAvailableAndEnabled, suppressAlibiId);
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.PowderDoseStep, step);
        }

        private KeyValuePair<DosingProcessStepIdentifier, object> CreateLiquidDoseStep(IReservationProvider<Guid> dosingHeadReservationProvider, IReservationProvider<Guid> dosingModuleReservationProvider, IReservationProvider<Guid> dosingLiftReservationProvider, decimal targetWeightInG, decimal lowerToleranceInPercent, decimal upperToleranceInPercent, Dosing.Configuration.DosingPositionConfiguration dosingPositionConfiguration, DosingProcessInfo dosingProcessInfo, bool withoutRfidAccess, IDosingStreamHelper dosingStreamHelper, bool isAntistaticKitAvailableAndEnabled, bool suppressAlibiId)
        {
            var doseStepParameter = new DoseStepParameter(targetWeightInG, lowerToleranceInPercent, upperToleranceInPercent, withoutRfidAccess, dosingStreamHelper);
            // This liquid dose step receives the lift reserver, the dosing position configuration
            // and the shared process info.
            var step = this._dosingStepFactory.CreateLiquidDoseStep(dosingHeadReservationProvider, dosingModuleReservationProvider, dosingLiftReservationProvider, doseStepParameter, dosingPositionConfiguration, dosingProcessInfo, isAntistaticKitAvailableAndEnabled, suppressAlibiId);
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.LiquidDoseStep, step);
        }

         private KeyValuePair<DosingProcessStepIdentifier, object> CreateLiquidDoseWithoutDosingLiftStep(IReservationProvider<Guid> dosingHeadReservationProvider, IReservationProvider<Guid> dosingModuleReservationProvider, decimal targetWeightInG, decimal lowerToleranceInPercent, decimal upperToleranceInPercent, bool withoutRfidAccess, IDosingStreamHelper dosingStreamHelper, bool isAntistaticKitAvailableAndEnabled, bool suppressAlibiId)
        {
            var doseStepParameter = new DoseStepParameter(targetWeightInG, lowerToleranceInPercent, upperToleranceInPercent, withoutRfidAccess, dosingStreamHelper);
            var step = this._dosingStepFactory.CreateLiquidDoseWithoutDosingLiftStep(dosingHeadReservationProvider, dosingModuleReservationProvider, doseStepParameter, isAntistaticKitAvailableAndEnabled, suppressAlibiId);
            // Stored under LiquidDoseStep, the same identifier as the lift variant, so the abort
            // cleanup decision receives LiquidDoseStep on either path.
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.LiquidDoseStep, step);
        }

        private KeyValuePair<DosingProcessStepIdentifier, object> CreatePersistDosingResultStep(PersistDosingResult persistDosingResult, KeyValuePair<DosingProcessStepIdentifier, object>? staticChargeDetectionStepEntry, KeyValuePair<DosingProcessStepIdentifier, object> doseStepEntry)
        {
            // The dosing-list copy uses PersistDosingResultStep. The abort-list copy is built
            // through the overload below with PersistDosingResultStepCleanupStep, so the two
            // entries have distinct identifiers.
            return this.CreatePersistDosingResultStep(persistDosingResult, staticChargeDetectionStepEntry, doseStepEntry, DosingProcessStepIdentifier.PersistDosingResultStep);
        }

        private KeyValuePair<DosingProcessStepIdentifier, object> CreatePersistDosingResultStep(PersistDosingResult persistDosingResult, KeyValuePair<DosingProcessStepIdentifier, object>? staticChargeDetectionStepEntry, KeyValuePair<DosingProcessStepIdentifier, object> doseStepEntry, DosingProcessStepIdentifier dosingProcessStepIdentifier)
        {
            // The step objects are cast back to their result interfaces. A static detection step
            // must implement IStepResult<StaticDetectionResult> and a dose step must implement
            // IStepResult<DosingProcessResult>, otherwise an InvalidCastException is thrown while
            // the process is being built.
            var staticChargeDetectionStep = staticChargeDetectionStepEntry.HasValue ?
                (IStepResult<StaticDetectionResult>)staticChargeDetectionStepEntry.Value.Value :
                null;

            var doseStep = (IStepResult<DosingProcessResult>)doseStepEntry.Value;

            // The persist step receives the very step instances that run in the dosing list, not
            // copies of their results.
            var step = this._dosingStepFactory.CreatePersistDosingResultStep(persistDosingResult, staticChargeDetectionStep, doseStep);
            return new KeyValuePair<DosingProcessStepIdentifier, object>(dosingProcessStepIdentifier, step);
        }

        private KeyValuePair<DosingProcessStepIdentifier, object> CreateCompletionStep(IReservationProvider<Guid> dosingModuleReservationProvider, IReservationProvider<Guid> dosingLiftReservationProvider, IReservationProvider<IAntistaticService> antistaticServiceReservationProvider, int? ionizingOnDoorOpenTimeout, bool uncoupleHead, bool openDoorsWhenFinished, DosingProcessInfo dosingProcessInfo)
        {
            // openDoorsWhenFinished is passed through here, which is why no separate open-doors
            // step follows when the process concludes at home.
            var step = this._dosingStepFactory.CreateCompletionStep(dosingModuleReservationProvider, dosingLiftReservationProvider, antistaticServiceReservationProvider, ionizingOnDoorOpenTimeout, uncoupleHead, openDoorsWhenFinished, dosingProcessInfo);
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.CompletionStep, step);
        }

        private KeyValuePair<DosingProcessStepIdentifier, object> CreateOpenAutoDoorsStep(IReservationProvider<IAntistaticService> antistaticServiceReservationProvider, int? ionizingOnDoorOpenTimeout)
        {
            var step = this._dosingStepFactory.CreateOpenAutoDoorsStep(antistaticServiceReservationProvider, ionizingOnDoorOpenTimeout);
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.OpenAutoDoorsStep, step);
        }
        
        /// <summary>
        /// Each block is appended only when its callback exists, and each decision names the first
        /// step of the next present block, or AbortStep if none follows. For example, a liquid
        /// process with PersistDosingResult and PersistFailedDosing set but no PersistFailedTaring
        /// gives: pressure-release resume, persist decision (next: DoseStepCleanupStep), persist
        /// cleanup, dose decision (next: AbortStep), dose cleanup.
        /// </summary>
        private List<KeyValuePair<DosingProcessStepIdentifier, object>> CreateCommonAbortSteps(DosingProcessParameters parameters, IReservationProvider<Guid> pumpReservationProvider, KeyValuePair<DosingProcessStepIdentifier, object> tareStepEntry, KeyValuePair<DosingProcessStepIdentifier, object> doseStepEntry, KeyValuePair<DosingProcessStepIdentifier, object>? staticChargeDetectionStepEntry)
        {
            var abortProcedure = new List<KeyValuePair<DosingProcessStepIdentifier, object>>();
            // The abort path resumes pressure release first, under
            // AbortStepResumeAutomaticPressureRelease, so the identifier does not collide with the
            // normal resume step.
            if (parameters.ProcessType == DosingProcessType.Liquid)
            {
                abortProcedure.Add(this.CreateAbortStepResumeAutomaticPressureRelease(pumpReservationProvider));
            }

            var persistFailedDosing = parameters.PersistFailedDosing != null;
            var persistFailedTaring = parameters.PersistFailedTaring != null;

            if (parameters.PersistDosingResult != null)
            {
                // The persist cleanup's follow-up skips over absent blocks: dose cleanup if
                // present, else tare cleanup if present, else AbortStep.
                var stepAfterCleanupStepIdentifier = persistFailedDosing 
                    ? DosingProcessStepIdentifier.DoseStepCleanupStep 
                    : persistFailedTaring 
                        ? DosingProcessStepIdentifier.TareStepCleanupStep
                        : DosingProcessStepIdentifier.AbortStep;

                // The decision is added before the cleanup step it guards, and together they form
                // one block.
                abortProcedure.Add(CreateCleanupPersistResultStepDecision(stepAfterCleanupStepIdentifier));
                abortProcedure.Add(this.CreatePersistDosingResultStep(parameters.PersistDosingResult, staticChargeDetectionStepEntry, doseStepEntry, DosingProcessStepIdentifier.PersistDosingResultStepCleanupStep));
            }

            if (persistFailedDosing)
            {
                // The dose cleanup's follow-up is the tare cleanup if that exists, else AbortStep.
                var stepAfterCleanupStepIdentifier = persistFailedTaring
                    ? DosingProcessStepIdentifier.TareStepCleanupStep
                    : DosingProcessStepIdentifier.AbortStep;

                // The actual dose identifier (PowderDoseStep or LiquidDoseStep) is passed, so the
                // decision refers to whichever dose step was built.
                abortProcedure.Add(this.CreateCleanupDoseStepDecision(doseStepEntry.Key, stepAfterCleanupStepIdentifier));
                abortProcedure.Add(this.CreateDoseStepCleanupStep(parameters.PersistFailedDosing, doseStepEntry));
            }

            if (persistFailedTaring)
            {
                // The tare cleanup is always the last block, so its decision always continues with
                // AbortStep.
                abortProcedure.Add(this.CreateCleanupTareStepDecision(DosingProcessStepIdentifier.AbortStep));
                abortProcedure.Add(this.CreateTareStepCleanupStep(parameters.PersistFailedTaring, tareStepEntry));
            }

            return abortProcedure;
        }
        
        private KeyValuePair<DosingProcessStepIdentifier, object> CreateCleanupDoseStepDecision(DosingProcessStepIdentifier doseStepIdentifier, DosingProcessStepIdentifier stepAfterCleanupStepIdentifier)
        {
            var cleanupDoseStepDecision = this._dosingStepFactory.CreateCleanupDoseStepDecision(doseStepIdentifier, stepAfterCleanupStepIdentifier);
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.CleanupDoseStepDecision, cleanupDoseStepDecision);
        }

        private static KeyValuePair<DosingProcessStepIdentifier, object> CreateCleanupPersistResultStepDecision(DosingProcessStepIdentifier stepAfterCleanupStepIdentifier)
        {
            // Built directly rather than through the step factory. It is given the normal persist
            // identifier, its cleanup identifier and the step to continue with.
            var cleanupDoseStepDecision = new CleanupPersistResultStepDecision<DosingProcessStepIdentifier, DosingProcessAbortReason>(DosingProcessStepIdentifier.PersistDosingResultStep, DosingProcessStepIdentifier.PersistDosingResultStepCleanupStep, stepAfterCleanupStepIdentifier);
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.CleanupPersistDosingResultStepDecision, cleanupDoseStepDecision);
        }

        private KeyValuePair<DosingProcessStepIdentifier, object> CreateDoseStepCleanupStep(PersistFailedDosing persistFailedDosing, KeyValuePair<DosingProcessStepIdentifier, object> doseStepEntry)
        {
            // The dose step object must implement IStep<DosingProcessAbortReason> for this cast to
            // succeed; the cleanup step wraps that same instance.
            var doseStep = (IStep<DosingProcessAbortReason>)doseStepEntry.Value;
            var step = this._dosingStepFactory.CreateDoseStepCleanupStep(persistFailedDosing, doseStep);
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.DoseStepCleanupStep, step);
        }

        private KeyValuePair<DosingProcessStepIdentifier, object> CreateCleanupTareStepDecision(DosingProcessStepIdentifier stepAfterCleanupStepIdentifier)
        {
            var cleanupTareStepDecision = this._dosingStepFactory.CreateCleanupTareStepDecision(stepAfterCleanupStepIdentifier);
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.CleanupTareStepDecision, cleanupTareStepDecision);
        }

        private KeyValuePair<DosingProcessStepIdentifier, object> CreateTareStepCleanupStep(PersistFailedTaring persistFailedTaring, KeyValuePair<DosingProcessStepIdentifier, object> tareStepEntry)
        {
            // The tare step object must implement IStep<DosingProcessAbortReason>; the cleanup
            // step wraps the same instance that runs in the dosing list.
            var tareStep = (IStep<DosingProcessAbortReason>)tareStepEntry.Value;
            var step = this._dosingStepFactory.CreateTareStepCleanupStep(persistFailedTaring, tareStep);
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.TareStepCleanupStep, step);
        }

        private KeyValuePair<DosingProcessStepIdentifier, object> CreateAbortStepResumeAutomaticPressureRelease(IReservationProvider<Guid> pumpReservationProvider)
        {
            // This uses the same factory method as the normal resume step but is stored under the
            // abort-specific identifier.
            var step = this._dosingStepFactory.CreateResumeAutomaticPressureReleaseStep(pumpReservationProvider);
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.AbortStepResumeAutomaticPressureRelease, step);
        }
        
        private KeyValuePair<DosingProcessStepIdentifier, object> CreateAbortStep(IReservationProvider<Guid> dosingModuleReservationProvider, IReservationProvider<Guid> dosingLiftReservationProvider, IReservationProvider<Guid> pumpReservationProvider, DosingLiftAction abortDosingLiftAction, DosingProcessInfo dosingProcessInfo, IDosingStreamHelper dosingStreamHelper, IReservationProvider<IAntistaticService> antistaticServiceReservationProvider, int? ionizingOnDoorOpenTimeout, bool uncoupleHead)
        {
            // MoveToLastValidPosition captures the shared DosingProcessInfo, so the abort step
            // sees that object as it is when the delegate is called. MoveToHome returns a fresh
            // info with LastValidPosition 0 on every call. Any other action throws
            // ArgumentOutOfRangeException, so no process is created.
            GetDosingProcessInfoDelegate getDosingProcessInfo;
            switch (abortDosingLiftAction)
            {
                case DosingLiftAction.MoveToLastValidPosition:
                    getDosingProcessInfo = () => dosingProcessInfo;
                    break;
                case DosingLiftAction.MoveToHome:
                    getDosingProcessInfo = () => new DosingProcessInfo { LastValidPosition = 0m };
                    break;
                default:
                    throw new ArgumentOutOfRangeException("abortDosingLiftAction", "{0}.{1} is not supported yet.".FormatInvariant(typeof(DosingLiftAction).Name, abortDosingLiftAction));
            }

            var step = this._dosingStepFactory.CreateAbortStep(dosingModuleReservationProvider, dosingLiftReservationProvider, pumpReservationProvider, getDosingProcessInfo, dosingStreamHelper, antistaticServiceReservationProvider, ionizingOnDoorOpenTimeout, uncoupleHead);
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.AbortStep, step);
        }
        
        private KeyValuePair<DosingProcessStepIdentifier, object> CreateAbortWithoutDosingLiftStep(IReservationProvider<Guid> pumpReservationProvider, IDosingStreamHelper dosingStreamHelper, IReservationProvider<IAntistaticService> antistaticServiceReservationProvider, int? ionizingOnDoorOpenTimeout)
        {
            // The pump reserver, stream helper, antistatic reserver and ionizing timeout are the
            // only inputs; there is no lift or module reservation.
            var step = this._dosingStepFactory.CreateAbortWithoutDosingLiftStep(pumpReservationProvider, dosingStreamHelper, antistaticServiceReservationProvider, ionizingOnDoorOpenTimeout);
            return new KeyValuePair<DosingProcessStepIdentifier, object>(DosingProcessStepIdentifier.AbortStep, step);
        }

        /// <summary>
        /// For example, with the ionizer enabled but the kit disconnected, the result is false. The
        /// connection state is read once per process creation.
        /// </summary>
        private bool IsAntistaticKitAvailableAndEnabled(bool isIonizerEnabled)
        {
            var isAntistaticKitConnected = this._readOnlyAntistaticService.IsAntistaticKitConnected;
            return isIonizerEnabled && isAntistaticKitConnected;
        }

        /// <summary>
        /// Wraps a resource manager so that a managed service can sit in the same reservation
        /// handlers as the Guid-reserved services.
        /// </summary>
        private static IReservableResourceReserver<TManagedResource> CreateManagedResourceReserver<TManagedResource>(IResourceManager<TManagedResource> managedResourceManager, string resourceName)
            where TManagedResource : class
        {
            return new ManagedResourceReserver<TManagedResource>(managedResourceManager, resourceName);
        }

        /// <summary>
        /// Only Liquid and Powder map to an algorithm. Both procedure builders call this before
        /// creating any step, so an unsupported process type throws InvalidOperationException after
        /// the reservers are built but before any step exists.
        /// </summary>
        private static AlgorithmType ToAlgorithmType(DosingProcessType dosingProcessType)
        {
            switch (dosingProcessType)
            {
                case DosingProcessType.Liquid:
                    return AlgorithmType.Liquid;
                case DosingProcessType.Powder:
                    return AlgorithmType.Powder;
                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Not supported dosing process type: {0}", dosingProcessType));
            }
        }
        #endregion
    }
}
