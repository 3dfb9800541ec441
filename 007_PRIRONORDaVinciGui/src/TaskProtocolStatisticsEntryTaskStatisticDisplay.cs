/*
 * Which task statistic a protocol statistics entry displays: average, used items or total.
 */
namespace PRIRONOR.DaVinci.Gui {
    public enum TaskProtocolStatisticsEntryTaskStatisticDisplay {
        Average,
        UsedItems,
        Total
    }
}
