namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess
{
    /// <summary>
    /// Defines process abort reasons for <see cref="IGoToHomeProcessFactory.CreateNotCancelableProcess()" />.
    /// </summary>
    public enum GoToHomeProcessAbortReason
    {
        /// <summary>
        /// Could not move dosing lift due to an error.
        /// </summary>
        LiftMovementError,

        /// <summary>
        /// Could not decouple dosing head due to an error
        /// </summary>
        DecouplingError
    }
}
