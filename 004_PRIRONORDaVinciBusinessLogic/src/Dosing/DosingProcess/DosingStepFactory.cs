/*
 * Builds each step and decision that a dosing process runs, on request from the caller. The
 * constructor checks and holds thirteen long-lived services. Each Create method pairs some of
 * those services with the caller's per-run arguments, such as reservation providers, position
 * configuration, process info and flags, and returns a new object, so the factory keeps no per-run
 * state of its own. Powder and liquid dosing both yield the same DoseStep type; they differ in the
 * strategy and algorithm type passed in. Powder head data comes from
 * GetPowderDosingHeadDataService, keyed by the reserver's head type.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    #region Using

    using System;

    using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
    using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
    using PRIRONOR.DaVinci.BusinessLogic.Door;
    using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
    using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
    using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Process;
    using PRIRONOR.DaVinci.Base.ResourceManagement;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    #endregion

    public class DosingStepFactory : IDosingStepFactory
    {
        #region Fields

        /// <summary>
        /// Read only by CreateTareStep, which derives the balance capacity in grams from the total
        /// range maximum.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;

        private readonly IDosingLiftService _dosingLiftService;

        private readonly IDosingModuleService _dosingModuleService;

        private readonly IPumpService _pumpService;

        private readonly IPowderDosingHeadDataService _powderDosingHeadDataService;

        /// <summary>
        /// Handed to powder-related steps instead of the regular powder service when the reserver's
        /// head type is PowderTest.
        /// </summary>
        private readonly IPowderDosingTestHeadDataService _powderDosingTestHeadDataService;

        /// <summary>
        /// Used by the build-pressure step and both liquid dose strategies, regardless of any head
        /// type.
        /// </summary>
        private readonly ILiquidDosingHeadDataService _liquidDosingHeadDataService;

        private readonly IDoorAutomationService _doorAutomationService;

        private readonly IWeighingService _weighingService;

        /// <summary>
        /// Given to the preparation steps (with and without lift) and to the tap step.
        /// </summary>
        private readonly ITimerFactory _timerFactory;

        /// <summary>
        /// Passed only to DoseStep, in all three dose variants.
        /// </summary>
        private readonly IDateTimeAccess _dateTimeAccess;

        /// <summary>
        /// Shared by the preparation, tap and automatic pressure release steps, so the steps it is
        /// given use the same worker instance.
        /// </summary>
        private readonly IWorker _businessWorker;

        /// <summary>
        /// Passed to every DoseStep this factory creates; whether an alibi entry is suppressed is
        /// decided per call through suppressAlibiId.
        /// </summary>
        private readonly IAlibiMemoryService _alibiMemory;

        #endregion

        /// <summary>
        /// Each dependency goes through ParameterHelper.ThrowIfNull before it is stored.
        /// </summary>
        public DosingStepFactory(
            ILoadcellSettings loadcellSettings,
            IDosingLiftService dosingLiftService,
            IDosingModuleService dosingModuleService,
            IPumpService pumpService,
            IPowderDosingHeadDataService powderDosingHeadDataService,
            IPowderDosingTestHeadDataService powderDosingTestHeadDataService,
            ILiquidDosingHeadDataService liquidDosingHeadDataService,
            IDoorAutomationService doorAutomationService,
            IWeighingService weighingService,
            ITimerFactory timerFactory,
            IDateTimeAccess dateTimeAccess,
            IWorker businessWorker,
            IAlibiMemoryService alibiMemory)
        {
            _loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
            _dosingLiftService = ParameterHelper.ThrowIfNull(dosingLiftService, "dosingLiftService");
            _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
            _pumpService = ParameterHelper.ThrowIfNull(pumpService, "pumpService");
            _powderDosingHeadDataService = ParameterHelper.ThrowIfNull(powderDosingHeadDataService, "powderDosingHeadDataService");
            _powderDosingTestHeadDataService = ParameterHelper.ThrowIfNull(powderDosingTestHeadDataService, "powderDosingTestHeadDataService");
            _liquidDosingHeadDataService = ParameterHelper.ThrowIfNull(liquidDosingHeadDataService, "liquidDosingHeadDataService");
            _doorAutomationService = ParameterHelper.ThrowIfNull(doorAutomationService, "doorAutomationService");
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
            _timerFactory = ParameterHelper.ThrowIfNull(timerFactory, "timerFactory");
            _dateTimeAccess = ParameterHelper.ThrowIfNull(dateTimeAccess, "dateTimeAccess");
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
            _alibiMemory = ParameterHelper.ThrowIfNull(alibiMemory, "alibiMemory");
        }

        /// <summary>
        /// Wires the pump reservation and the dosing head reservation to the pump service and the
        /// liquid head data service; the caller owns and supplies both reservations.
        /// </summary>
        public IStep<DosingProcessAbortReason> CreateBuildPressureStep(
            IReservationProvider<Guid> pumpReservationProvider, IReservationProvider<Guid> dosingHeadReservationProvider)
        {
            var result = new BuildPressureStep(pumpReservationProvider, _pumpService, dosingHeadReservationProvider, _liquidDosingHeadDataService);
            return result;
        }

        /// <summary>
        /// Only the door, lift, timer and worker services come from the factory; the antistatic,
        /// position and vial-detect settings and the process info are taken per call.
        /// </summary>
        public IStep<DosingProcessAbortReason> CreatePreparationStep(
            IReservationProvider<Guid> dosingLiftReservationProvider, 
            IReservationProvider<IAntistaticService> antistaticServiceReservationProvider,
            bool isAntistaticKitAvailableAndEnabled,
            DosingPositionConfiguration dosingPositionConfiguration,
            bool useLastVialDetectPositionIfVialDetectIsEnabled,
            DosingProcessInfo dosingProcessInfo)
        {
            var result = new PreparationStep(_doorAutomationService, _dosingLiftService, dosingLiftReservationProvider, antistaticServiceReservationProvider, _timerFactory, _businessWorker, isAntistaticKitAvailableAndEnabled, dosingPositionConfiguration, useLastVialDetectPositionIfVialDetectIsEnabled, dosingProcessInfo);
            return result;
        }

        /// <summary>
        /// Differs from CreatePreparationStep in having no lift service, lift reservation, position
        /// configuration or process info.
        /// </summary>
        public IStep<DosingProcessAbortReason> CreatePreparationWithoutDosingLiftStep(
            IReservationProvider<IAntistaticService> antistaticServiceReservationProvider,
            bool isAntistaticKitAvailableAndEnabled)
        {
            var result = new PreparationWithoutDosingLiftStep(
                _doorAutomationService,
                antistaticServiceReservationProvider,
                _timerFactory,
                _businessWorker,
                isAntistaticKitAvailableAndEnabled);

            return result;
        }

        /// <summary>
        /// Passes the threshold and the abort flag through unchanged; no factory-held service is
        /// involved.
        /// </summary>
        public IStep<DosingProcessAbortReason> CreateStaticChargeDetectionStep(
            IReservationProvider<IStaticDetectionService> staticDetectionServiceReservationProvider, 
            Weight staticDetectionThreshold,
            bool abortStepIfFailed)
        {
            var result = new StaticChargeDetectionStep(staticDetectionServiceReservationProvider, staticDetectionThreshold, abortStepIfFailed);
            return result;
        }

        /// <summary>
        /// The balance capacity is recomputed from the load cell settings on every call and handed
        /// to TareStep together with the target weight and the caller's flags.
        /// </summary>
        public IStep<DosingProcessAbortReason> CreateTareStep(decimal targetWeightInG, bool useZeroInsteadOfTare, bool initiatorIsExternalSystem, IDosingStreamHelper dosingStreamHelper)
        {
            // Converts the total range maximum from the load cell's definition unit into grams;
            // for example a definition unit of kilograms with a maximum of 2 would give 2000 g
            // under a plain unit conversion.
            var loadCellDefinitionUnitMaximumWeightInGram = WeightUnitExtensions.ConvertTo(_loadcellSettings.DefinitionUnit, WeightUnit.Gram, _loadcellSettings.TotalRange.Range.Maximum, false);
            // A result with no value means the conversion did not succeed; the method then throws
            // and no tare step is created.
            if (!loadCellDefinitionUnitMaximumWeightInGram.HasValue)
            {
                throw new InvalidOperationException("Error converting loadcell settings definition unit");
            }

            var result = new TareStep(_weighingService, loadCellDefinitionUnitMaximumWeightInGram.Value, targetWeightInG, useZeroInsteadOfTare, initiatorIsExternalSystem, dosingStreamHelper);
            return result;
        }

        /// <summary>
        /// The head data service is chosen from the reserver's head type at creation time, so an
        /// unsupported type throws here rather than when the step runs, and a Liquid head yields a
        /// null service for the step.
        /// </summary>
        public IStep<DosingProcessAbortReason> CreateMoveLiftToDosingPositionStep(
            IReservationProvider<Guid> dosingLiftReservationProvider,
            IDosingHeadReserver dosingHeadReserver,
            DosingPositionConfiguration dosingPositionConfiguration,
            bool useLastVialDetectPositionIfVialDetectIsEnabled,
            DosingProcessInfo dosingProcessInfo,
            bool withoutRfidAccess,
            AlgorithmType algorithmType,
            IDosingStreamHelper dosingStreamHelper)
        {
            var result = new MoveLiftToDosingPositionStep(
                dosingHeadReserver,
                GetPowderDosingHeadDataService(dosingHeadReserver.DosingHeadType),
                _dosingLiftService,
                dosingLiftReservationProvider,
                dosingPositionConfiguration,
                useLastVialDetectPositionIfVialDetectIsEnabled,
                dosingProcessInfo,
                withoutRfidAccess,
                algorithmType,
                dosingStreamHelper);

            return result;
        }

        /// <summary>
        /// Uses the same head data service selection as the move-lift step, so a Liquid reserver
        /// gives the tap step a null data service.
        /// </summary>
        public IStep<DosingProcessAbortReason> CreateTapStep(
            IDosingHeadReserver dosingHeadReserver,
            IReservationProvider<Guid> dosingModuleReservationProvider)
        {
            var result = new TapStep(dosingHeadReserver, _dosingModuleService, dosingModuleReservationProvider, GetPowderDosingHeadDataService(dosingHeadReserver.DosingHeadType), _timerFactory, _businessWorker);
            return result;
        }

        /// <summary>
        /// Target weight, both tolerances, the RFID flag and the stream helper all come from
        /// doseStepParameter; the algorithm type is fixed to Powder.
        /// </summary>
        public IStep<DosingProcessAbortReason> CreatePowderDoseStep(
            IDosingHeadReserver dosingHeadReserver, 
            IReservationProvider<Guid> dosingModuleReservationProvider, 
            IReservationProvider<Guid> dosingLiftReservationProvider, 
            DoseStepParameter doseStepParameter, 
            DosingPositionConfiguration dosingPositionConfiguration,
            DosingProcessInfo dosingProcessInfo,
            bool isAntistaticKitAvailableAndEnabled,
            bool suppressAlibiId)
        {
            // Looked up once and handed only to the strategy; DoseStep itself receives no head
            // data service.
            var dosingHeadDataService = GetPowderDosingHeadDataService(dosingHeadReserver.DosingHeadType);
            var strategy = new PowderDoseStepStrategy(
                _dosingModuleService, 
                dosingModuleReservationProvider, 
                dosingHeadReserver, 
                dosingHeadDataService,
                doseStepParameter.WithoutRfidAccess);

            // Reservation providers for the module and the lift are passed both to the strategy
            // (module) and to the step (module and lift), so both operate on the same
            // reservations.
            var result = new DoseStep(
                strategy,
                _weighingService, 
                _dosingLiftService,
                dosingLiftReservationProvider,
                _dosingModuleService,
                dosingModuleReservationProvider,
                _dateTimeAccess, 
                doseStepParameter.TargetWeightInG, 
                doseStepParameter.LowerToleranceInPercent, 
                doseStepParameter.UpperToleranceInPercent, 
                dosingPositionConfiguration, 
                dosingProcessInfo,
                algorithmType: AlgorithmType.Powder,
                dosingStreamHelper: doseStepParameter.DosingStreamHelper,
                alibiMemory: _alibiMemory,
                isAntistaticKitAvailableAndEnabled: isAntistaticKitAvailableAndEnabled,
                suppressAlibiId: suppressAlibiId);

            return result;            
        }

        /// <summary>
        /// Unlike the powder variant, the head is identified by a plain reservation provider rather
        /// than a head reserver, and the liquid head data service is used without any head-type
        /// lookup.
        /// </summary>
        public IStep<DosingProcessAbortReason> CreateLiquidDoseStep(
            IReservationProvider<Guid> dosingHeadReservationProvider, 
            IReservationProvider<Guid> dosingModuleReservationProvider, 
            IReservationProvider<Guid> dosingLiftReservationProvider, 
            DoseStepParameter doseStepParameter, 
            DosingPositionConfiguration dosingPositionConfiguration, 
            DosingProcessInfo dosingProcessInfo,
            bool isAntistaticKitAvailableAndEnabled,
            bool suppressAlibiId)
        {
            var strategy = new LiquidDoseStepStrategy(
                _dosingModuleService, 
                dosingModuleReservationProvider, 
                dosingHeadReservationProvider, 
                _liquidDosingHeadDataService,
                doseStepParameter.WithoutRfidAccess);

            var result = new DoseStep(
                strategy,
                _weighingService,
                _dosingLiftService,
                dosingLiftReservationProvider,
                _dosingModuleService,
                dosingModuleReservationProvider,
                _dateTimeAccess, 
                doseStepParameter.TargetWeightInG, 
                doseStepParameter.LowerToleranceInPercent, 
                doseStepParameter.UpperToleranceInPercent, 
                dosingPositionConfiguration, 
                dosingProcessInfo,
                algorithmType: AlgorithmType.Liquid,
                dosingStreamHelper: doseStepParameter.DosingStreamHelper,
                alibiMemory: _alibiMemory,
                isAntistaticKitAvailableAndEnabled: isAntistaticKitAvailableAndEnabled,
                suppressAlibiId: suppressAlibiId);

            return result; 
        }

        /// <summary>
        /// Uses the DoseStep constructor overload without lift service, lift reservation, position
        /// configuration or process info; the strategy is built exactly as in CreateLiquidDoseStep.
        /// </summary>
        public IStep<DosingProcessAbortReason> CreateLiquidDoseWithoutDosingLiftStep(
            IReservationProvider<Guid> dosingHeadReservationProvider, 
            IReservationProvider<Guid> dosingModuleReservationProvider, 
            DoseStepParameter doseStepParameter,
            bool isAntistaticKitAvailableAndEnabled,
            bool suppressAlibiId)
        {
            var strategy = new LiquidDoseStepStrategy(
                _dosingModuleService, 
                dosingModuleReservationProvider, 
                dosingHeadReservationProvider, 
                _liquidDosingHeadDataService,
                doseStepParameter.WithoutRfidAccess);

            var result = new DoseStep(
                strategy,
                _weighingService,
                _dosingModuleService,
                dosingModuleReservationProvider,
                _dateTimeAccess,
                doseStepParameter.TargetWeightInG,
                doseStepParameter.LowerToleranceInPercent,
                doseStepParameter.UpperToleranceInPercent,
                algorithmType: AlgorithmType.Liquid,
                dosingStreamHelper: doseStepParameter.DosingStreamHelper,
                alibiMemory: _alibiMemory,
                isAntistaticKitAvailableAndEnabled: isAntistaticKitAvailableAndEnabled,
                suppressAlibiId: suppressAlibiId);

            return result; 
        }

        /// <summary>
        /// Receives the result objects of the static charge detection and dose steps rather than
        /// values, so it is linked to those specific step instances.
        /// </summary>
        public IStep<DosingProcessAbortReason> CreatePersistDosingResultStep(
            PersistDosingResult persistDosingResult,
            IStepResult<StaticDetectionResult> staticChargeDetectionStepResult, 
            IStepResult<DosingProcessResult> doseStepResult)
        {
            var result = new PersistDosingResultStep(persistDosingResult, staticChargeDetectionStepResult, doseStepResult);
            return result;
        }

        /// <summary>
        /// The flags uncoupleHead and openAutoDoorsWhenFinished and the optional ionizing timeout
        /// are forwarded unchanged together with the module, lift and antistatic reservations.
        /// </summary>
        public IStep<DosingProcessAbortReason> CreateCompletionStep(
            IReservationProvider<Guid> dosingModuleReservationProvider,
            IReservationProvider<Guid> dosingLiftReservationProvider,
            IReservationProvider<IAntistaticService> antistaticServiceReservationProvider,
            int? ionizingTimeoutOnDoorOpen,
            bool uncoupleHead,
            bool openAutoDoorsWhenFinished,
            DosingProcessInfo dosingProcessInfo)
        {
            var result = new CompletionStep(
                _doorAutomationService,
                _dosingLiftService,
                dosingLiftReservationProvider,
                _dosingModuleService,
                dosingModuleReservationProvider,
                antistaticServiceReservationProvider,
                ionizingTimeoutOnDoorOpen,
                uncoupleHead,
                openAutoDoorsWhenFinished,
                dosingProcessInfo);

            return result;
        }
        
        /// <summary>
        /// Needs only the door service plus the antistatic reservation and the optional ionizing
        /// timeout.
        /// </summary>
        public IStep<DosingProcessAbortReason> CreateOpenAutoDoorsStep(IReservationProvider<IAntistaticService> antistaticServiceReservationProvider, int? ionizingTimeoutOnDoorOpen)
        {
            var result = new OpenAutoDoorsStep(_doorAutomationService, antistaticServiceReservationProvider, ionizingTimeoutOnDoorOpen);
            return result;
        }

        /// <summary>
        /// The cleanup step is given the dose step instance itself, together with the delegate used
        /// to persist a failed dosing.
        /// </summary>
        public IStep<DosingProcessAbortReason> CreateDoseStepCleanupStep(PersistFailedDosing persistFailedDosing, IStep<DosingProcessAbortReason> doseStep)
        {
            var result = new DoseStepCleanupStep(persistFailedDosing, doseStep);
            return result;
        }

        /// <summary>
        /// Mirrors CreateDoseStepCleanupStep for taring: the tare step instance is wrapped along
        /// with the delegate that persists a failed taring.
        /// </summary>
        public IStep<DosingProcessAbortReason> CreateTareStepCleanupStep(PersistFailedTaring persistFailedTaring, IStep<DosingProcessAbortReason> tareStep)
        {
            var result = new TareStepCleanupStep(persistFailedTaring, tareStep);
            return result;
        }

        /// <summary>
        /// The cleanup target is fixed to DoseStepCleanupStep; the caller chooses which step
        /// identifier counts as the dose step and where the process continues after cleanup.
        /// </summary>
        public IDecision<DosingProcessStepIdentifier, DosingProcessAbortReason> CreateCleanupDoseStepDecision(DosingProcessStepIdentifier doseStepIdentifier, DosingProcessStepIdentifier stepAfterCleanupStepIdentifier)
        {
            var result = new CleanupDoseStepDecision<DosingProcessStepIdentifier, DosingProcessAbortReason>(doseStepIdentifier, DosingProcessStepIdentifier.DoseStepCleanupStep, stepAfterCleanupStepIdentifier);
            return result;
        }

        /// <summary>
        /// The tare step identifier, the cleanup target and the abort reason
        /// TargetWeightPlusTareWeightExceedBalanceCapacity are all fixed; only the step after
        /// cleanup is taken from the caller.
        /// </summary>
        public IDecision<DosingProcessStepIdentifier, DosingProcessAbortReason> CreateCleanupTareStepDecision(DosingProcessStepIdentifier stepAfterCleanupStepIdentifier)
        {
            var result = new CleanupTareStepDecision<DosingProcessStepIdentifier, DosingProcessAbortReason>(DosingProcessStepIdentifier.TareStep, DosingProcessAbortReason.TargetWeightPlusTareWeightExceedBalanceCapacity, DosingProcessStepIdentifier.TareStepCleanupStep, stepAfterCleanupStepIdentifier);
            return result;
        }

        /// <summary>
        /// Gets process info through a delegate rather than a value, and receives the module, lift
        /// and pump reservations plus the stream helper.
        /// </summary>
        public IStep<DosingProcessAbortReason> CreateAbortStep(
            IReservationProvider<Guid> dosingModuleReservationProvider, 
            IReservationProvider<Guid> dosingLiftReservationProvider, 
            IReservationProvider<Guid> pumpReservationProvider,
            GetDosingProcessInfoDelegate getDosingProcessInfoDelegate,
            IDosingStreamHelper dosingStreamHelper,
            IReservationProvider<IAntistaticService> antistaticServiceReservationProvider,
            int? ionizingTimeoutOnDoorOpen,
            bool uncoupleHead)
        {
            var result = new AbortStep(
                _doorAutomationService, 
                _dosingModuleService, 
                dosingModuleReservationProvider, 
                _dosingLiftService,
                dosingLiftReservationProvider,
                _pumpService,
                pumpReservationProvider,
                getDosingProcessInfoDelegate,
                dosingStreamHelper,
                antistaticServiceReservationProvider,
                ionizingTimeoutOnDoorOpen,
                uncoupleHead);

            return result;
        }

        /// <summary>
        /// Variant for setups without a lift that still receives the antistatic reservation and the
        /// ionizing timeout.
        /// </summary>
        public IStep<DosingProcessAbortReason> CreateAbortWithoutDosingLiftStep(IReservationProvider<Guid> pumpReservationProvider, IDosingStreamHelper dosingStreamHelper,
            IReservationProvider<IAntistaticService> antistaticServiceReservationProvider,
            int? ionizingTimeoutOnDoorOpen)
        {
            var result = new AbortWithoutDosingLiftStep(_doorAutomationService, _pumpService, pumpReservationProvider, dosingStreamHelper,
                antistaticServiceReservationProvider, ionizingTimeoutOnDoorOpen);

            return result;
        }

        /// <summary>
        /// Uses the AbortWithoutDosingLiftStep overload that takes neither an antistatic
        /// reservation nor an ionizing timeout.
        /// </summary>
        public IStep<DosingProcessAbortReason> CreateAbortWithoutDosingLiftStepWithoutIonizing(IReservationProvider<Guid> pumpReservationProvider, IDosingStreamHelper dosingStreamHelper)
        {
            var result = new AbortWithoutDosingLiftStep(_doorAutomationService, _pumpService, pumpReservationProvider, dosingStreamHelper);
            return result;
        }

        /// <summary>
        /// Forms a pair with CreateResumeAutomaticPressureReleaseStep; both use the pump service,
        /// the caller's pump reservation and the shared business worker.
        /// </summary>
        public IStep<DosingProcessAbortReason> CreateSuspendAutomaticPressureReleaseStep(
            IReservationProvider<Guid> pumpReservationProvider)
        {
            var result = new SuspendAutomaticPressureReleaseStep(_pumpService, pumpReservationProvider, _businessWorker);
            return result;
        }

        public IStep<DosingProcessAbortReason> CreateResumeAutomaticPressureReleaseStep(
            IReservationProvider<Guid> pumpReservationProvider)
        {
            var result = new ResumeAutomaticPressureReleaseStep(_pumpService, pumpReservationProvider, _businessWorker);
            return result;
        }

        /// <summary>
        /// Maps Powder to the regular powder service and PowderTest to the test service, returns
        /// null for Liquid, and throws NotSupportedException for any other value with a message
        /// naming the enum type and the value, e.g. "DosingHeadType.X is not supported".
        /// </summary>
        private IPowderDosingHeadDataService GetPowderDosingHeadDataService(DosingHeadType dosingHeadType)
        {
            switch (dosingHeadType)
            {
                case DosingHeadType.Powder:
                    return _powderDosingHeadDataService;
                case DosingHeadType.PowderTest:
                    return _powderDosingTestHeadDataService;
                case DosingHeadType.Liquid:
                    return null;
                default:
                    var message = "{0}.{1} is not supported".FormatInvariant(typeof (DosingHeadType).Name, dosingHeadType);
                    throw new NotSupportedException(message);
            }
        }
    }
}
