/*
 * Holds one band's tolerance level, its item count and its whole-number percentage.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
  public class ToleranceStateStatisticsData
  {
    public ToleranceStateStatisticsLevel ToleranceStateStatisticsLevel { get; set; }

    public int Count { get; set; }

    public int CountInPercent { get; set; }
  }
}
