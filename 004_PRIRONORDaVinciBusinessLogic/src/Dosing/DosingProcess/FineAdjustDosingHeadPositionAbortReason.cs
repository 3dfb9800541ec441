namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Enum with all possible abort reasons for <see cref="IDosingProcessBuilder{TProcessAbortReason,TStepIdentifier}.AddDosingLiftFineAdjustDosingHeadPositionStep"/>
    /// </summary>
    public enum FineAdjustDosingHeadPositionAbortReason
    {
        /// <summary>
        /// The dosing head was positioned due to an overload warning.
        /// </summary>
        PositionedDueToOverload,

        /// <summary>
        /// The dosing head was positioned due to a blocking warning.
        /// </summary>
        PositionedDueToBlocking,
    }
}
