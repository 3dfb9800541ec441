namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
    using System.Collections.Generic;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.Helpers;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

    /// <summary>
    /// Interface to calculate batch statistics
    /// </summary>
    public interface IBatchStatisticsCalculator
    {
        /// <summary>
        /// Calculates the batch statistics.
        /// </summary>
        /// <param name="weighingResultItems">The weighing result items.</param>
        /// <param name="methodGroup">The method group.</param>
        /// <param name="batchNumber">The batch number.</param>
        /// <returns>The calculated batch statistics</returns>
        BatchStatistics CalculateBatchStatistics(ICollection<IWeighingResultItem> weighingResultItems, long methodGroup, int batchNumber);

        /// <summary>
        /// Calculates the batch statistic entity.
        /// </summary>
        /// <param name="weighingResultItems">The weighing result items.</param>
        /// <param name="methodGroup">The method group.</param>
        /// <param name="batchNumber">The batch number.</param>
        /// <returns>The new batch statistic entity or <c>null</c> if there is insufficient data</returns>
        BatchStatistic CalculateBatchStatisticEntity(ICollection<IWeighingResultItem> weighingResultItems, long methodGroup, int batchNumber);

        /// <summary>
        /// Sets the default weight unit and custom unit definition used by the calculator. Call it
        /// before CalculateBatchStatistics or CalculateBatchStatisticEntity so that results are
        /// expressed in the intended unit; otherwise the calculator has no configured default unit.
        /// </summary>
        void InitBatchStatisticsCalculator(WeightUnit defaultWeightUnit, CustomUnitDefinition defaultCustomUnitDefinition);
    }
}
