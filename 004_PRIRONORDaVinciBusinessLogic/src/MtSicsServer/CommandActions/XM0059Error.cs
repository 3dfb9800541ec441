/*
 * Error codes for XM0059, with None as 0 and the other 28 members numbered implicitly 1 to 28.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public enum XM0059Error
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
        RfidTagError,
        DosingHeadCouplingOperationError,
        PowderTooHard,
        SubstanceFlowTooLow,
        DosingUnderload,
        DosingOverload,
        DosingError,
        CaptureWeightNotStable,
        CaptureWeightOverload,
        CaptureWeightUnderload,
        CaptureWeightFailed,
        /// <summary>
        /// This enum has no PumpError or InvalidDosingLiftPosition, so from 24 on the same names
        /// carry lower values than in XM0056Error. For example, DosingPositionNotReachable is 24
        /// here and 26 there.
        /// </summary>
        DosingPositionNotReachable,
        StaticDetectionFailed,
        CaptureWeightAlibiError,
        CaptureWeightAlibiBusy,
        PersistingFailed,
    }
}
