using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.Utilities;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Defines a dosing step factory.
    /// </summary>
    public interface IDosingStepFactory
    {
        /// <summary>
        /// Creates a build pressure step.
        /// </summary>
        /// <param name="pumpReservationProvider">Reservation provider for pump.</param>
        /// <param name="dosingHeadReservationProvider">Reservation provider for dosing head.</param>
        /// <returns>The step instance.</returns>
        IStep<DosingProcessAbortReason> CreateBuildPressureStep(IReservationProvider<Guid> pumpReservationProvider, IReservationProvider<Guid> dosingHeadReservationProvider);

        /// <summary>
        /// Crates preparation step.
        /// </summary>
        /// <param name="dosingLiftReservationProvider">Reservation provider for dosing lift.</param>
        /// <param name="antistaticServiceReservationProvider">Reservation provider for antistatic service.</param>
        /// <param name="isAntistaticKitAvailableAndEnabled">Indicates whether antistatic kit is available or not.</param>
        /// <param name="dosingPositionConfiguration">Configured dosing position.</param>
        /// <param name="useLastVialDetectPositionIfVialDetectIsEnabled">Indicates whether last vial' detect position will be used for calculation of dosing position.</param>
        /// <param name="dosingProcessInfo">The dosing process Info.</param>
        /// <returns>The step instance.</returns>
        IStep<DosingProcessAbortReason> CreatePreparationStep(IReservationProvider<Guid> dosingLiftReservationProvider, IReservationProvider<IAntistaticService> antistaticServiceReservationProvider, bool isAntistaticKitAvailableAndEnabled, DosingPositionConfiguration dosingPositionConfiguration, bool useLastVialDetectPositionIfVialDetectIsEnabled, DosingProcessInfo dosingProcessInfo);

        /// <summary>
        /// Crates preparation without dosing lift step.
        /// </summary>
        /// <param name="antistaticServiceReservationProvider">Reservation provider for antistatic service.</param>
        /// <param name="isAntistaticKitAvailableAndEnabled">Indicates whether antistatic kit is available or not.</param>
        /// <returns>The step instance.</returns>
        IStep<DosingProcessAbortReason> CreatePreparationWithoutDosingLiftStep(IReservationProvider<IAntistaticService> antistaticServiceReservationProvider, bool isAntistaticKitAvailableAndEnabled);

        /// <summary>
        /// Creates a static charge detection step.
        /// </summary>
        /// <param name="staticDetectionServiceReservationProvider">Reservation provider for static detection service.</param>
        /// <param name="staticDetectionThreshold">Static detection threshold.</param>
        /// <param name="abortStepIfFailed">Indicates if the step shall abort if static detection failed.</param>
        /// <returns>The step instance.</returns>
        IStep<DosingProcessAbortReason> CreateStaticChargeDetectionStep(IReservationProvider<IStaticDetectionService> staticDetectionServiceReservationProvider, Weight staticDetectionThreshold, bool abortStepIfFailed);

        /// <summary>
        /// Crates tare step.
        /// </summary>
        /// <param name="targetWeightInG">Target weight in G.</param>
        /// <param name="useZeroInsteadOfTare">Indicates if absolute zero weight shall be taken or dynamic tare handling.</param>
        /// <param name="initiatorIsExternalSystem">Indicates whether the initiator is an external system or not.</param>
        /// <param name="dosingStreamHelper">The dosing stream helper.</param>
        /// <returns>The step instance.</returns>
        IStep<DosingProcessAbortReason> CreateTareStep(decimal targetWeightInG, bool useZeroInsteadOfTare, bool initiatorIsExternalSystem, IDosingStreamHelper dosingStreamHelper);

        /// <summary>
        /// Creates move lift to dosing position step.
        /// </summary>
        /// <param name="dosingLiftReservationProvider">Reservation provider for dosing lift.</param>
        /// <param name="dosingHeadReserver">Reserver for dosing head.</param>
        /// <param name="dosingPositionConfiguration">Configured dosing position.</param>
        /// <param name="useLastVialDetectPositionIfVialDetectIsEnabled">Indicates whether last vial's detect position will be used for calculation of dosing position.</param>
        /// <param name="dosingProcessInfo">The dosing process Info.</param>
        /// <param name="withoutRfidAccess">Indicates if step shall write RFID tag data if available (for balance algorithm updates).</param>
        /// <param name="algorithmType">The balance algorithm type.</param>
        /// <param name="dosingStreamHelper">The dosing stream helper.</param>
        /// <returns>The step instance.</returns>
        IStep<DosingProcessAbortReason> CreateMoveLiftToDosingPositionStep(IReservationProvider<Guid> dosingLiftReservationProvider, IDosingHeadReserver dosingHeadReserver, DosingPositionConfiguration dosingPositionConfiguration, bool useLastVialDetectPositionIfVialDetectIsEnabled, DosingProcessInfo dosingProcessInfo, bool withoutRfidAccess, AlgorithmType algorithmType, IDosingStreamHelper dosingStreamHelper);

        /// <summary>
        /// Creates a tap step.
        /// </summary>
        /// <param name="dosingHeadReserver">Reserver for dosing head.</param>
        /// <param name="dosingModuleReservationProvider">Reservation provider for dosing module.</param>
        /// <returns>The step instance.</returns>
        IStep<DosingProcessAbortReason> CreateTapStep(IDosingHeadReserver dosingHeadReserver, IReservationProvider<Guid> dosingModuleReservationProvider);

        /// <summary>
        /// Creates a powder dose step.
        /// </summary>
        /// <param name="dosingHeadReserver">Reserver for dosing head.</param>
        /// <param name="dosingModuleReservationProvider">Reservation provider for dosing module.</param>
        /// <param name="dosingLiftReservationProvider">Reservation provider for dosing lift.</param>
        /// <param name="doseStepParameter">Dose step parameter.</param>
        /// <param name="dosingPositionConfiguration">Configured dosing position.</param>
        /// <param name="dosingProcessInfo">The dosing process Info.</param>
        /// <param name="isAntistaticKitAvailableAndEnabled">Indicates whether antistatic kit is available or not.</param>
        /// <param name="suppressAlibiId">Indicates whether window for entering Alibi ID shall not be shown.</param>
        /// <returns>The step instance.</returns>
        IStep<DosingProcessAbortReason> CreatePowderDoseStep(IDosingHeadReserver dosingHeadReserver, IReservationProvider<Guid> dosingModuleReservationProvider, IReservationProvider<Guid> dosingLiftReservationProvider, DoseStepParameter doseStepParameter, DosingPositionConfiguration dosingPositionConfiguration, DosingProcessInfo dosingProcessInfo, bool isAntistaticKitAvailableAndEnabled, bool suppressAlibiId);

        /// <summary>
        /// Creates a liquid dose step.
        /// </summary>
        /// <param name="dosingHeadReservationProvider">Reservation provider for dosing head.</param>
        /// <param name="dosingModuleReservationProvider">Reservation provider for dosing module.</param>
        /// <param name="dosingLiftReservationProvider">Reservation provider for dosing lift.</param>
        /// <param name="doseStepParameter">Dose step parameter.</param>
        /// <param name="dosingPositionConfiguration">Configured dosing position.</param>
        /// <param name="dosingProcessInfo">The dosing process Info.</param>
        /// <param name="isAntistaticKitAvailableAndEnabled">Indicates whether antistatic kit is available or not.</param>
        /// <param name="suppressAlibiId">Indicates whether window for entering Alibi ID shall not be shown.</param>
        /// <returns>The step instance.</returns>
        IStep<DosingProcessAbortReason> CreateLiquidDoseStep(IReservationProvider<Guid> dosingHeadReservationProvider, IReservationProvider<Guid> dosingModuleReservationProvider, IReservationProvider<Guid> dosingLiftReservationProvider, DoseStepParameter doseStepParameter, DosingPositionConfiguration dosingPositionConfiguration, DosingProcessInfo dosingProcessInfo, bool isAntistaticKitAvailableAndEnabled, bool suppressAlibiId);

        /// <summary>
        /// Creates liquid dose without dosing lift step.
        /// </summary>
        /// <param name="dosingHeadReservationProvider">Reservation provider for dosing head.</param>
        /// <param name="dosingModuleReservationProvider">Reservation provider for dosing module.</param>
        /// <param name="doseStepParameter">Dose step parameter.</param>
        /// <param name="isAntistaticKitAvailableAndEnabled">Indicates whether antistatic kit is available or not.</param>
        /// <param name="suppressAlibiId">Indicates whether window for entering Alibi ID shall not be shown.</param>
        /// <returns>The step instance.</returns>
        IStep<DosingProcessAbortReason> CreateLiquidDoseWithoutDosingLiftStep(IReservationProvider<Guid> dosingHeadReservationProvider, IReservationProvider<Guid> dosingModuleReservationProvider, DoseStepParameter doseStepParameter, bool isAntistaticKitAvailableAndEnabled, bool suppressAlibiId);

        /// <summary>
        /// Creates a persist dosing result step.
        /// </summary>
        /// <param name="persistDosingResult">Delegate for persisting dosing result.</param>
        /// <param name="staticChargeDetectionStepResult">Static detection step result.</param>
        /// <param name="doseStepResult">Dose step result.</param>
        /// <returns>The step instance.</returns>
        IStep<DosingProcessAbortReason> CreatePersistDosingResultStep(PersistDosingResult persistDosingResult, IStepResult<StaticDetectionResult> staticChargeDetectionStepResult, IStepResult<DosingProcessResult> doseStepResult);

        /// <summary>
        /// Creates completion step.
        /// </summary>
        /// <param name="dosingModuleReservationProvider">Reservation provider for dosing module.</param>
        /// <param name="dosingLiftReservationProvider">Reservation provider for dosing lift.</param>
        /// <param name="antistaticServiceReservationProvider">Reservation provider for antistatic service.</param>
        /// <param name="ionizingTimeoutOnDoorOpen">Timeout for ionizing before opening the door. NULL, if ionizing timeout shall not be used.</param>
        /// <param name="uncoupleHead">Indicates if process shall uncouple head or not.</param>
        /// <param name="openAutoDoorsWhenFinished">Indicates whether door shall be opened after process is finished.</param>
        /// <param name="dosingProcessInfo">The dosing process Info.</param>
        /// <returns>The step instance.</returns>
        IStep<DosingProcessAbortReason> CreateCompletionStep(IReservationProvider<Guid> dosingModuleReservationProvider, IReservationProvider<Guid> dosingLiftReservationProvider, IReservationProvider<IAntistaticService> antistaticServiceReservationProvider, int? ionizingTimeoutOnDoorOpen, bool uncoupleHead, bool openAutoDoorsWhenFinished, DosingProcessInfo dosingProcessInfo);

        /// <summary>
        /// Creates open auto doors step.
        /// </summary>
        /// <param name="antistaticServiceReservationProvider">Reservation provider for antistatic service.</param>
        /// <param name="ionizingTimeoutOnDoorOpen">Timeout for ionizing before opening the door. NULL, if ionizing timeout shall not be used.</param>
        /// <returns>The step instance.</returns>
        IStep<DosingProcessAbortReason> CreateOpenAutoDoorsStep(IReservationProvider<IAntistaticService> antistaticServiceReservationProvider, int? ionizingTimeoutOnDoorOpen);

        /// <summary>
        /// Creates cleanup decision step to repeat dose step.
        /// </summary>
        /// <param name="doseStepIdentifier">Identifier of dose step.</param>
        /// <param name="stepAfterCleanupStepIdentifier">Identifier of step to proceed with after DoseStep cleanup was executed.</param>
        /// <returns>The decision instance.</returns>
        IDecision<DosingProcessStepIdentifier, DosingProcessAbortReason> CreateCleanupDoseStepDecision(DosingProcessStepIdentifier doseStepIdentifier, DosingProcessStepIdentifier stepAfterCleanupStepIdentifier);

        /// <summary>
        /// Creates cleanup step for DoseStep to store invalid dosing measurement.
        /// </summary>
        /// <param name="persistFailedDosing">Delegate for persisting failed dosing</param>
        /// <param name="doseStep">Dose step.</param>
        /// <returns>The step instance.</returns>
        IStep<DosingProcessAbortReason> CreateDoseStepCleanupStep(PersistFailedDosing persistFailedDosing, IStep<DosingProcessAbortReason> doseStep);

        /// <summary>
        /// Creates cleanup decision step for TareStep to differentiate between tare cannot be detected and tare can be detected (for resuming).
        /// </summary>
        /// <param name="stepAfterCleanupStepIdentifier">Step identifier of step to proceed with.</param>
        /// <returns>The decision instance.</returns>
        IDecision<DosingProcessStepIdentifier, DosingProcessAbortReason> CreateCleanupTareStepDecision(DosingProcessStepIdentifier stepAfterCleanupStepIdentifier);

        /// <summary>
        /// Creates cleanup step for TareStep to persist invalid dosing measurement.
        /// </summary>
        /// <param name="persistFailedTaring">Delegate for persisting failed taring.</param>
        /// <param name="tareStep">Tare step.</param>
        /// <returns>The step instance.</returns>
        IStep<DosingProcessAbortReason> CreateTareStepCleanupStep(PersistFailedTaring persistFailedTaring, IStep<DosingProcessAbortReason> tareStep);

        /// <summary>
        /// Creates abort step.
        /// </summary>
        /// <param name="dosingModuleReservationProvider">Reservation provider for dosing module.</param>
        /// <param name="dosingLiftReservationProvider">Reservation provider for dosing lift.</param>
        /// <param name="pumpReservationProvider">Reservation provider for pump.</param>
        /// <param name="getDosingProcessInfoDelegate">Get dosing process info delegate.</param>
        /// <param name="dosingStreamHelper">The dosing stream helper.</param>
        /// <param name="antistaticServiceReservationProvider">Reservation provider for antistatic service.</param>
        /// <param name="ionizingTimeoutOnDoorOpen">Timeout for ionizing before opening the door. NULL, if ionizing timeout shall not be used.</param>
        /// <param name="uncoupleHead">Indicates if process shall uncouple head or not.</param>
        /// <returns>The step instance.</returns>
        IStep<DosingProcessAbortReason> CreateAbortStep(IReservationProvider<Guid> dosingModuleReservationProvider, IReservationProvider<Guid> dosingLiftReservationProvider, IReservationProvider<Guid> pumpReservationProvider, GetDosingProcessInfoDelegate getDosingProcessInfoDelegate, IDosingStreamHelper dosingStreamHelper, IReservationProvider<IAntistaticService> antistaticServiceReservationProvider, int? ionizingTimeoutOnDoorOpen, bool uncoupleHead);

        /// <summary>
        /// Creates abort step without dosing lift.
        /// </summary>
        /// <param name="pumpReservationProvider">Reservation provider for pump.</param>
        /// <param name="dosingStreamHelper">The dosing stream helper.</param>
        /// <param name="antistaticServiceReservationProvider">Reservation provider for antistatic service.</param>
        /// <param name="ionizingTimeoutOnDoorOpen">Timeout for ionizing before opening the door. NULL, if ionizing timeout shall not be used.</param>
        /// <returns>The step instance.</returns>
        IStep<DosingProcessAbortReason> CreateAbortWithoutDosingLiftStep(IReservationProvider<Guid> pumpReservationProvider, IDosingStreamHelper dosingStreamHelper, IReservationProvider<IAntistaticService> antistaticServiceReservationProvider, int? ionizingTimeoutOnDoorOpen);

        /// <summary>
        /// Creates abort step without dosing lift without ionizing and opening door.
        /// </summary>
        /// <param name="pumpReservationProvider">Reservation provider for pump.</param>
        /// <param name="dosingStreamHelper">The dosing stream helper.</param>
        /// <returns>The step instance.</returns>
        IStep<DosingProcessAbortReason> CreateAbortWithoutDosingLiftStepWithoutIonizing(IReservationProvider<Guid> pumpReservationProvider, IDosingStreamHelper dosingStreamHelper);

        /// <summary>
        /// Creates suspend automatic pressure release step.
        /// </summary>
        /// <param name="pumpReservationProvider">Reservation provider for pump.</param>
        /// <returns>The step instance.</returns>
        IStep<DosingProcessAbortReason> CreateSuspendAutomaticPressureReleaseStep(IReservationProvider<Guid> pumpReservationProvider);

        /// <summary>
        /// Creates resume automatic pressure release step.
        /// </summary>
        /// <param name="pumpReservationProvider">Reservation provider for pump.</param>
        /// <returns>The step instance.</returns>
        IStep<DosingProcessAbortReason> CreateResumeAutomaticPressureReleaseStep(IReservationProvider<Guid> pumpReservationProvider);
    }
}
