using System;
using Database = PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights
{
    /// <summary>
    /// Enables retrieval of test weights.
    /// </summary>
    public interface ITestWeightProvider : IDisposable
    {
        /// <summary>
        /// Gets all test weights for a specified context asynchronously.
        /// </summary>
        /// <param name="resultCallback">Callback for performing work when the result is available.</param>
        void GetAvailableTestWeightsForExternalAdjustmentsAsync(TestWeightSummaryResultCallback resultCallback);

        /// <summary>
        /// Get all test weights for a specified test step.
        /// </summary>
        /// <param name="weightTestStep">Test step for which the test weights will be performed.</param>
        /// <param name="resultCallback">Callback for performing work when the result is available.</param>
        void GetAvailableTestWeightsForRoutineTestStepAsync(RoutineTest.WeightTestStep weightTestStep, TestWeightSummaryResultCallback resultCallback);

        /// <summary>
        /// Gets the test weight with the specified ID asynchronously.
        /// </summary>
        /// <param name="externalId">External ID of the test weight.</param>
        /// <param name="resultCallback">Callback for performing work when the result is available.</param>
        void GetTestWeightAsync(Guid externalId, Action<ITestWeight> resultCallback);
    }
}
