/*
 * Rejects a batch statistics configuration whose batch names fall outside the allowed length,
 * throwing ArgumentOutOfRangeException.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
    public class BatchStatisticsConfigurationValidator : IMethodConfigurationValidator<BatchStatisticsConfiguration>
    {
        /// <summary>
        /// Upper length bound for both names; the lower bound passed alongside it is 0.
        /// </summary>
        private const int MaxBatchNameLength = 22;

        public void Validate(BatchStatisticsConfiguration configuration)
        {
            // Batch 1 is checked first. If it fails, the exception is thrown before batch 2 is
            // looked at, so only one message comes back.
            var innerException = ValidationHelper.ValidateTextLength(configuration.Batch1StatisticName, 0, MaxBatchNameLength);
            if (!string.IsNullOrEmpty(innerException))
            {
                throw new ArgumentOutOfRangeException("configuration", innerException);
            }

            innerException = ValidationHelper.ValidateTextLength(configuration.Batch2StatisticName, 0, MaxBatchNameLength);
            if (!string.IsNullOrEmpty(innerException))
            {
                throw new ArgumentOutOfRangeException("configuration", innerException);
            }
            
        }
    }
}
