namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    /// <summary>
    /// Base of sync and async web commands.
    /// </summary>
    interface ICommand
    {
        /// <summary>
        /// Requests the command to cancel its execution.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method does not return until the command has finished the cancel.
        /// <br/>
        /// Depending on how much time the command spends for canceling its execution, the method might not return for a considerable time.
        /// </para>
        /// <para>
        /// If a command should be terminated hard, exceptions must be caught internally.
        /// </para>
        /// </remarks>
        void RequestCancel();
    }
}
