/*
 * Declares operations on batch statistic records, each addressed by a method group and batch
 * number, except updating, which takes the record itself, and deleting a whole method group.
 */
namespace PRIRONOR.DaVinci.Database
{
    public interface IBatchStatisticsAccessService
    {
        BatchStatistic GetBatchStatistic(long methodGroup, int batchNumber);
        void DeleteBatchStatistic(long methodGroup, int batchNumber);
        void EnsureBatchStatisticExists(long methodGroup, int batchNumber);        
        void UpdateBatchStatistic(BatchStatistic batchStatisticEntity); 
        /// <summary>
        /// Deletes all BatchStatistics for specified method group
        /// </summary>
        void DeleteBatchStatistics(long methodGroup);
    }
}
