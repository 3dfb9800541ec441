namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    /// <summary>
    /// Describes the result of a functional test.
    /// </summary>
    public enum FunctionalTestResult
    {
        /// <summary>
        /// The result is not yet available.
        /// </summary>
        Pending = 0,

        /// <summary>
        /// The test passed.
        /// </summary>
        Passed = 1,

        /// <summary>
        /// The test failed.
        /// </summary>
        Failed = 2,

        /// <summary>
        /// The test was canceled.
        /// </summary>
        Canceled = 3,

        /// <summary>
        /// The test was aborted.
        /// </summary>
        Aborted = 4
    }
}
