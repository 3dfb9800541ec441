namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Describes an action for a routine test:
    /// <see cref="Cancel"/> will be cancel the routine test and usually nothing will happen.
    /// <see cref="Block"/> will be cancel the routine test and the balance will be blocked afterwards.
    /// <see cref="Retry"/> will cancel and directly start the routine test afterwards.
    /// </summary>
    public enum RoutineTestStopAction
    {
        /// <summary>
        /// No action shall be performed.
        /// </summary>
        None,

        /// <summary>
        /// Cancels.
        /// </summary>
        Cancel,

        /// <summary>
        /// Block the balance after cancel.
        /// </summary>
        Block,

        /// <summary>
        /// Cancels the current test and retries to start the test again.
        /// </summary>
        Retry,
        Repeat,
        Keep,
        Reject,
        AutomaticEndCall,
        Soft,
        UserPaused,
    }
}
