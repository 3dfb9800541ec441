namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// States, in which the weighing task process can be.
    /// </summary>
    public enum WeighingTaskProcessState
    {
        /// <summary>
        /// The process is not available.
        /// </summary>
        NotAvailable, 

        /// <summary>
        /// The process is about to run.
        /// </summary>
        StartPending, 

        /// <summary>
        /// The process is running.
        /// </summary>
        Running, 

        /// <summary>
        /// The process is paused.
        /// </summary>
        Paused, 

        /// <summary>
        /// The process is finished.
        /// </summary>
        Finished, 

        /// <summary>
        /// The process was canceled.
        /// </summary>
        Canceled,
        Initialized,
        Pausing,
        Started,
    }
}
