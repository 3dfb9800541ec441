namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Defines the various termination (i.e. stop or cancellation) reasons.
    /// </summary>
    public enum JobTerminationReason
    {
        /// <summary>
        /// No job termination reason has been specified.
        /// </summary>
        Undefined,

        /// <summary>
        /// The executed job succeeded normally and completed all of its work.
        /// </summary>
        Completed,

        /// <summary>
        /// The executed job was aborted by user input.
        /// </summary>
        Canceled,

        /// <summary>
        /// The typical result in a multi-steps executed job wherein the job didn't meet the
        /// necessary work to marked as complete.
        /// </summary>
        CompletionConditionsNotMet,

        /// <summary>
        /// The executed job was aborted due to an error.
        /// </summary>
        Error
    }
}
