namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
    using System;

    /// <summary>
    /// Interface defining reset functionalities on batch statistics
    /// </summary>
    public interface IBatchStatisticsService
    {
        /// <summary>
        /// Resets the batch 1 statistic of the specified method.
        /// </summary>
        /// <param name="methodGroup">The method group.</param>
        void ResetBatch1StatisticOfMethod(long methodGroup);

        /// <summary>
        /// Resets the batch 2 statistic of the specified method.
        /// </summary>
        /// <param name="methodGroup">The method group.</param>
        void ResetBatch2StatisticOfMethod(long methodGroup);

        /// <summary>
        /// Gets the current batch statistics for batch 1 that should be displayed at the GUI.
        /// </summary>
        BatchStatistics CurrentBatch1Statistics { get; }

        /// <summary>
        /// Gets the current batch statistics for batch 2 that should be displayed at the GUI.
        /// </summary>
        BatchStatistics CurrentBatch2Statistics { get; }

        /// <summary>
        /// Defines event to indicate that the batch statistic model has changed
        /// </summary>
        event EventHandler CurrentBatchStatisticsHasChanged;

        /// <summary>
        /// Determines whether the specified method group has an active batch 1 statistics with a data entry.
        /// </summary>
        /// <param name="methodGroup">The method group.</param>
        /// <returns>True if there is valid data for batch 1 statistics. Else false.</returns>
        bool HasActiveBatch1StatisticWithData(long methodGroup);

        /// <summary>
        /// Determines whether the specified method group has an active batch 2 statistics with a data entry.
        /// </summary>
        /// <param name="methodGroup">The method group.</param>
        /// <returns>True if there is valid data for batch 2 statistics. Else false.</returns>
        bool HasActiveBatch2StatisticWithData(long methodGroup);
    }
}
