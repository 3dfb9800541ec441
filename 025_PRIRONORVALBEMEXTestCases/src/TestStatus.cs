namespace PRIRONOR.VALBEMEX.TestCases
{
    /// <summary>
    /// Defines the status of test cases
    /// </summary>
    public enum TestStatus
    {
        /// <summary>
        /// Identifies that the test case is in the state design
        /// </summary>
        Design,

        /// <summary>
        /// Specifies that testcase have been implemented, reviewed and is ready to execute
        /// </summary>
        Ready,

        /// <summary>
        /// Testcase have been executed, reviewed and assessed ad is closed
        /// </summary>
        Closed
    }
}
