namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger
{
    /// <summary>
    /// Lists abort reasons for termination of sample changer adjustment (<see cref="ISampleChangerAdjustmentService.TerminateSampleChangerAdjustment" />).
    /// </summary>
    public enum TerminateSampleChangerAdjustmentAbortReason
    {
        /// <summary>
        /// Sample changer was positioned due to an overload warning.
        /// </summary>
        PositionedDueToOverload,

        /// <summary>
        /// Sample changer was positioned due to a blocking warning.
        /// </summary>
        PositionedDueToBlocking,

        /// <summary>
        /// Sample changer was blocked by an extern object.
        /// </summary>
        TooStrongResistanceError,
    }
}
