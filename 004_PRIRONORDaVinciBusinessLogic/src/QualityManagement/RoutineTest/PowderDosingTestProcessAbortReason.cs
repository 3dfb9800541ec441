namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Reason for powder dosing process execution abortion.
    /// </summary>
    public enum PowderDosingTestProcessAbortReason
    {
        /// <summary>
        /// Dosing lift blocked.
        /// </summary>
        DosingLiftBlocked,

        /// <summary>
        /// Dosing lift overload.
        /// </summary>
        DosingLiftOverload,

        /// <summary>
        /// No vial detected.
        /// </summary>
        NoVialDetected,

        /// <summary>
        /// Dosing position not reachable.
        /// </summary>
        DosingPositionNotReachable,

        /// <summary>
        /// Static detection has failed.
        /// </summary>
        StaticDetectionFailed,

        /// <summary>
        /// Negative gross weight during tare.
        /// </summary>
        TareNegativeGrossWeight,

        /// <summary>
        /// Tare weight was considered underloaded.
        /// </summary>
        TareUnderload,

        /// <summary>
        /// Tare weight was considered overloaded.
        /// </summary>
        TareOverload,

        /// <summary>
        /// The tare process has been aborted by the user.
        /// </summary>
        TareAborted,

        /// <summary>
        /// Target weight and tare weight exceed balance capacity.
        /// </summary>
        TargetWeightPlusTareWeightExceedBalanceCapacity,

        /// <summary>
        /// Rfid tag error.
        /// </summary>
        RfidTagError,

        /// <summary>
        /// Head coupling operation error.
        /// </summary>
        HeadCouplingOperationError,

        /// <summary>
        /// Powder is too hard.
        /// </summary>
        PowderTooHard,

        /// <summary>
        /// Powder flow too low.
        /// </summary>
        PowderFlowTooLow,

        /// <summary>
        /// Underload during dosing.
        /// </summary>
        DosingUnderload,

        /// <summary>
        /// Overload during dosing.
        /// </summary>
        DosingOverload,

        /// <summary>
        /// Dosing error.
        /// </summary>
        DosingError,

        /// <summary>
        /// Capture next weight complication: weight not stable.
        /// </summary>
        CaptureWeightNotStable,

        /// <summary>
        /// Capture next weight complication: overload.
        /// </summary>
        CaptureWeightOverload,

        /// <summary>
        /// Capture next weight complication: underload.
        /// </summary>
        CaptureWeightUnderload,

        /// <summary>
        /// Capture next weight complication: alibi error.
        /// </summary>
        CaptureWeightAlibiError,

        /// <summary>
        /// Capture next weight complication: alibi busy.
        /// </summary>
        CaptureWeightAlibiBusy,

        /// <summary>
        /// Capture next weight complication: general failure.
        /// </summary>
        CaptureWeightFailed,

        /// <summary>
        /// Dosing head reservation process failed. Head must be detached and attached balance again to restore normal operation.
        /// </summary>
        DosingHeadReservationFailed,
    }
}
