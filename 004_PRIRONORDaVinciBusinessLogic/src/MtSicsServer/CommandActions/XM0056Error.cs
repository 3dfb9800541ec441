/*
 * Error codes for XM0056, with None as 0 and the other 30 members numbered implicitly 1 to 30 in
 * declaration order.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public enum XM0056Error
    {
        None = 0,
        NoDosingHeadAttached,
        DosingHeadNotSupported,
        DosingLimitReached,
        NoIonizerConnected,
        DosingLiftBlocked,
        DosingLiftOverload,
        NoVialDetected,
        TareNegativeGrossWeight,
        TareUnderload,
        TareOverload,
        TareAborted,
        TargetWeightPlusTareWeightExceedBalanceCapacity,
        /// <summary>
        /// Here the coupling error is 13 and RfidTagError is 14, the reverse of XM0059Error. The
        /// names with values 1 to 12 and 15 to 23 match across the two enums.
        /// </summary>
        DosingHeadCouplingOperationError,
        RfidTagError,
        PowderTooHard,
        SubstanceFlowTooLow,
        DosingUnderload,
        DosingOverload,
        DosingError,
        CaptureWeightNotStable,
        CaptureWeightOverload,
        CaptureWeightUnderload,
        CaptureWeightFailed,
        PumpError,
        InvalidDosingLiftPosition,
        DosingPositionNotReachable,
        StaticDetectionFailed,
        CaptureWeightAlibiError,
        CaptureWeightAlibiBusy,
        PersistingFailed,
    }
}
