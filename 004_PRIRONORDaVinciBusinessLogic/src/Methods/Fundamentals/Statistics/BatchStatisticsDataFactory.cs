/*
 * Supplies a fresh, empty BatchStatistics object on each call as the batch data container.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
    public class BatchStatisticsDataFactory : IStatisticsDataFactory
    {
        public IStatisticsData CreateEmptyDataContainer()
        {
            return new BatchStatistics();
        }
    }
}
