namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Reasons a dosing run can be aborted; they are grouped by the step that fails, such as lift,
    /// tare, dosing, weight capture or saving.
    /// </summary>
    public enum DosingProcessAbortReason
    {
        DosingLiftBlocked,
        DosingLiftOverload,
        NoVialDetected,
        DosingPositionNotReachable,
        StaticDetectionFailed,
        TareNegativeGrossWeight,
        TareUnderload,
        TareOverload,
        TareAborted,
        TargetWeightPlusTareWeightExceedBalanceCapacity,
        RfidTagError,
        HeadCouplingOperationError,
        PowderTooHard,
        PowderFlowTooLow,
        LiquidFlowTooLow,
        DosingError,
        DosingUnderload,
        DosingOverload,
        CaptureWeightNotStable,
        CaptureWeightOverload,
        CaptureWeightUnderload,
        CaptureWeightAlibiError,
        CaptureWeightAlibiBusy,
        CaptureWeightFailed,
        PumpError,
        PersistingFailed
    }
}
