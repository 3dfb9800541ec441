namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger
{
    /// <summary>
    /// Lists abort reasons for <see cref="ISampleChangerAdjustmentBase.AdjustPosition"/>.
    /// </summary>
    public enum AdjustSampleChangerAbortReason
    {
        /// <summary>
        /// Dosing was overloaded
        /// </summary>
        PositionedDueToOverload,

        /// <summary>
        /// Dosing was blocked
        /// </summary>
        PositionedDueToBlocking,

        /// <summary>
        /// Sample changer was blocked by an extern object.
        /// </summary>
        TooStrongResistanceError,

        /// <summary>
        /// Dosing lift was not positioned at a position that allows adjustment
        /// </summary>
        DosingLiftPositionNotReachable,
        DosingPositionExceeded,
        LimitExceeded,
        SampleChangerEndStopExceeded,
        UserAborted,

        // The names the adjustment screen reads for the lift's abort reasons.
        LiftBlocked = PositionedDueToBlocking,
        LiftOverload = PositionedDueToOverload,
    }
}
