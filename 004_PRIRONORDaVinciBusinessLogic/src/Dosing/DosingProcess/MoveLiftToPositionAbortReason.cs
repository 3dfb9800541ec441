namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Lists abort reasons for <see cref="IDosingProcessBuilder{TProcessAbortReason,TStepIdentifier}.AddDosingLiftMoveToPositionStep" />
    /// </summary>
    public enum MoveLiftToPositionAbortReason
    {
        /// <summary>
        /// Dosing lift not reachable because of high distance to door (User has to open door to do so)
        /// </summary>
        DosingPositionNotReachable,

        /// <summary>
        /// dosing head positioned due to overload warning. The weighing result is not qualified and therefore it is not allowed to dose
        /// </summary>
        PositionedDueToOverload,

        /// <summary>
        /// dosing head positioned due to blocking. The weighing result is not qualified and therefore it is not allowed to dose
        /// </summary>
        PositionedDueToBlocking,
    }
}
