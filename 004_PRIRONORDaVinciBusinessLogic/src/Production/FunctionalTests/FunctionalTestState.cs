namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    /// <summary>
    /// Describes the state of a functional test.
    /// </summary>
    public enum FunctionalTestState
    {
        /// <summary>
        /// The test was created.
        /// </summary>
        Created = 0,

        /// <summary>
        /// The test is running.
        /// </summary>
        Running = 1,

        /// <summary>
        /// The test is terminated.
        /// </summary>
        Terminated = 2
    }
}
