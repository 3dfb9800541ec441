namespace PRIRONOR.VALBEMEX.TestCases
{
    /// <summary>
    /// Defines the different test levels
    /// </summary>
    public enum TestLevel
    {
        /// <summary>
        /// Identifies a system level test execution
        /// </summary>
        SystemTest,

        /// <summary>
        /// Identifies a component level or integration level test execution
        /// </summary>
        IntegrationTest,

        /// <summary>
        /// Identifies a unit level test case
        /// </summary>
        UnitTest,
    }
}
