/*
 * Reasons a dosing process can abort. Many names alias earlier members and share their numeric
 * value.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    public enum DosingProcessAbortReason
    {
        DosingLiftBlocked,
        // Names that mean a value above. Their places keep Mono's Enum.ToString on the names the failure
        // messages build their text keys from (DosingProcessFailureVisualizer); moving them changes that.
        DosingLiftLowPowerError = DosingLiftBlocked,
        /// <summary>
        /// An implicit value counts on from the member just before it, here the alias with value 0,
        /// so this member is 1. The count rises by one for each new name: NoVialDetected is 2,
        /// TareAborted is 8, DosingOverload is 17, and PersistingFailed is 25.
        /// </summary>
        DosingLiftOverload,
        LiftOverloaded = DosingLiftOverload,
        NoVialDetected,
        NoCartridgeDetected = NoVialDetected,
        DosingPositionNotReachable,
        StaticDetectionFailed,
        TareNegativeGrossWeight,
        TareUnderload,
        TareOverload,
        TareAborted,
        AbortedTareTimeout = TareAborted,
        TargetWeightPlusTareWeightExceedBalanceCapacity,
        RfidTagError,
        RfidTagIdMissed = RfidTagError,
        HeadCouplingOperationError,
        PowderTooHard,
        PowderFlowTooLow,
        LiquidFlowTooLow,
        DosingError,
        DosingUnderload,
        TargetWeightReachedWithUnderload = DosingUnderload,
        DosingOverload,
        AbortedTargetWeightOverload = DosingOverload,
        CaptureWeightNotStable,
        CaptureWeightOverload,
        CaptureWeightUnderload,
        CaptureWeightAlibiError,
        CaptureWeightAlibiBusy,
        CaptureWeightFailed,
        PumpError,
        PersistingFailed,
        AbortedWeighCellUnderload = CaptureWeightUnderload,
        /// <summary>
        /// Explicit values start here at 33, so values 26 to 32 carry no name. BalanceTypeNotValid
        /// and CancelledByUser follow as 34 and 35.
        /// </summary>
        ApplicationStartup = 33,
        AbortedWeighCellUnstable = CaptureWeightNotStable,
        DosingLiftHighPowerError = DosingLiftOverload,
        CartridgeAttachDetach = HeadCouplingOperationError,
        MethodPersistenceProblem = PersistingFailed,
        AbortedWeighCellOverload = CaptureWeightOverload,
        AbortedAlibiError = CaptureWeightAlibiError,
        BalanceTypeNotValid = 34,
        CancelledByUser = 35,
        AbortedAlibiBusy = CaptureWeightAlibiBusy,
    }
}
