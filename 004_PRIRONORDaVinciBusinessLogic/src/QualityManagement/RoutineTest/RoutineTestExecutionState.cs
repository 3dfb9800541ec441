namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Describes the execution state of a routine test.
    /// </summary>
    public enum RoutineTestExecutionState
    {
        /// <summary>
        /// Test has not been started.
        /// </summary>
        NotExecuting,

        /// <summary>
        /// Test is executing.
        /// </summary>
        Executing,

        /// <summary>
        /// Test has completed execution.
        /// </summary>
        Completed,

        /// <summary>
        /// Test execution has been cancelled.
        /// </summary>
        Canceled,
        Failed,
        AbleToStart,
        Aborted,
        Pending,
        Stopped,
    }
}
