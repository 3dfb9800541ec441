namespace PRIRONOR.VALBEMEX.TestCases
{
    /// <summary>
    /// Identifies whether the test case is related to a requirement and if not explains why..
    /// </summary>
    public enum TestCaseRequirementStatus
    {
        /// <summary>
        /// Explains that there is no requirement to link this test case to
        /// </summary>
        NoRequirementAvailable = 0,

        /// <summary>
        /// Explains that there is requirement to link this test case to
        /// </summary>
        RequirementAvailable = 1,
    }
}
