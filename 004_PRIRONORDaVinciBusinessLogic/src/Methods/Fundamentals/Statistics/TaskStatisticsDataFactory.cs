/*
 * Supplies a fresh, empty StatisticsData on each call, with no per-task batch slots.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
    public class TaskStatisticsDataFactory : IStatisticsDataFactory
    {
        public IStatisticsData CreateEmptyDataContainer()
        {
            return new StatisticsData();
        }
    }
}
