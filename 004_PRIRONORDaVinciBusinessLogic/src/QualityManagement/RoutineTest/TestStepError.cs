namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Describes the different types of errors.
    /// </summary>
    public enum TestStepError
    {
        /// <summary>
        /// No error has been detected ( = TestStepResult.OK).
        /// </summary>
        None,

        /// <summary>
        /// An error has been detected ( = TestStepResult.Error).
        /// </summary>
        Error,

        /// <summary>
        /// The test has been canceled ( = TestStepResult.Canceled).
        /// </summary>
        Canceled,

        /// <summary>
        /// The test has been timed out ( = TestStepResult.Timeout).
        /// </summary>
        Timeout,

        /// <summary>
        /// The signal is unstable ( = TestStepResult.OutOfSpec).
        /// </summary>
        OutOfSpecification,

        /// <summary>
        /// The test has been canceled ( = TestStepResult.Overload).
        /// </summary>
        Overload,

        /// <summary>
        /// The test has been canceled ( = TestStepResult.Underload).
        /// </summary>
        Underload,

        /// <summary>
        /// The test has been canceled ( = TestStepResult.NegativeGrossWeight).
        /// </summary>
        NegativeGrossWeight,

        /// <summary>
        /// The test has been canceled ( = TestStepResult.AboveZeroRange).
        /// </summary>
        AboveZeroRange,

        /// <summary>
        /// The test has been canceled ( = TestStepResult.BelowZeroRange).
        /// </summary>
        BelowZeroRange,

        /// <summary>
        /// The test has been canceled ( = TestStepResult.MinWeighTestHeadNotAttached).
        /// </summary>
        MinWeighTestHeadNotAttached,
        Confirmed,
        Rejected,
    }
}
