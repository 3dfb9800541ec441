/*
 * Turns the per-band item counts and percentages of an IStatisticsData summary into an ordered
 * list of ToleranceStateStatisticsData rows, one for each tolerance band that has data. Each side,
 * upper or lower, is reported either as a single band or, when the matching first-tolerance count
 * is present, as two bands. An in-tolerance row is appended last. The level given to that row
 * depends on which side rows were added before it, so the side blocks must run first. A null count
 * produces no row, and when every count is null the list comes back empty.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
  public static class ToleranceStateStatisticsCreator
  {
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    public static IList<ToleranceStateStatisticsData> CreateToleranceStateStatistics(IStatisticsData statisticsData)
    {
      // Each count is nullable, and null means that band produces no row.
      var numberOfItemsInToleranceSummary = statisticsData.NumberOfItemsInToleranceSummary;
      var numberOfItemsAboveFirstUpperToleranceSummary = statisticsData.NumberOfItemsAboveFirstUpperToleranceSummary;
      var numberOfItemsBelowFirstLowerToleranceSummary = statisticsData.NumberOfItemsBelowFirstLowerToleranceSummary;
      var numberOfItemsAboveUpperToleranceSummary = statisticsData.NumberOfItemsAboveUpperToleranceSummary;
      var numberOfItemsBelowLowerToleranceSummary = statisticsData.NumberOfItemsBelowLowerToleranceSummary;

      var toleranceStateStatisticsItems = new List<ToleranceStateStatisticsData>();

      // Two-stage upper side: the AboveUpper summary count fills the outer
      // AboveSecondUpperTolerance row, and the AboveFirstUpper count fills the
      // BetweenUpperAndSecondUpperTolerance row, in that order.
      if (numberOfItemsAboveUpperToleranceSummary != null && numberOfItemsAboveFirstUpperToleranceSummary != null)
      {
        // second upper, first upper
        var itemAboveSecondUpper = new ToleranceStateStatisticsData();
        // The row is added before its properties are set; the list holds the reference, so it sees
        // the later assignments.
        toleranceStateStatisticsItems.Add(itemAboveSecondUpper);
        itemAboveSecondUpper.ToleranceStateStatisticsLevel = ToleranceStateStatisticsLevel.AboveSecondUpperTolerance;
        itemAboveSecondUpper.Count = numberOfItemsAboveUpperToleranceSummary.Value;
        itemAboveSecondUpper.CountInPercent = statisticsData.PercentageOfItemsAboveUpperToleranceSummary.Value;

        var itemAboveFirstUpper = new ToleranceStateStatisticsData();
        toleranceStateStatisticsItems.Add(itemAboveFirstUpper);
        itemAboveFirstUpper.ToleranceStateStatisticsLevel = ToleranceStateStatisticsLevel.BetweenUpperAndSecondUpperTolerance;
        itemAboveFirstUpper.Count = numberOfItemsAboveFirstUpperToleranceSummary.Value;
        itemAboveFirstUpper.CountInPercent = statisticsData.PercentageOfItemsAboveFirstUpperToleranceSummary.Value;
      }

      // Single-stage upper side: without a first-upper count, the same AboveUpper count becomes an
      // AboveUpperTolerance row. This block and the one above exclude each other, so at most two
      // upper rows are added.
      if (numberOfItemsAboveUpperToleranceSummary != null && numberOfItemsAboveFirstUpperToleranceSummary == null)
      {
        // upper
        var itemAboveUpper = new ToleranceStateStatisticsData();
        toleranceStateStatisticsItems.Add(itemAboveUpper);
        itemAboveUpper.ToleranceStateStatisticsLevel = ToleranceStateStatisticsLevel.AboveUpperTolerance;
        itemAboveUpper.Count = numberOfItemsAboveUpperToleranceSummary.Value;
        itemAboveUpper.CountInPercent = statisticsData.PercentageOfItemsAboveUpperToleranceSummary.Value;
      }

      // Single-stage lower side, the counterpart of the single upper block; it excludes the
      // two-stage lower block below.
      if (numberOfItemsBelowLowerToleranceSummary != null && numberOfItemsBelowFirstLowerToleranceSummary == null)
      {
        // lower
        var itemBelowLower = new ToleranceStateStatisticsData();
        toleranceStateStatisticsItems.Add(itemBelowLower);
        itemBelowLower.ToleranceStateStatisticsLevel = ToleranceStateStatisticsLevel.BelowLowerTolerance;
        itemBelowLower.Count = numberOfItemsBelowLowerToleranceSummary.Value;
        itemBelowLower.CountInPercent = statisticsData.PercentageOfItemsBelowLowerToleranceSummary.Value;
      }

      // Two-stage lower side: the BelowLower count fills the outer BelowSecondLowerTolerance row,
      // and the BelowFirstLower count fills BetweenLowerAndSecondLowerTolerance.
      if (numberOfItemsBelowLowerToleranceSummary != null && numberOfItemsBelowFirstLowerToleranceSummary != null)
      {
        // second lower, first lower
        var itemBelowSecondLower = new ToleranceStateStatisticsData();
        toleranceStateStatisticsItems.Add(itemBelowSecondLower);
        itemBelowSecondLower.ToleranceStateStatisticsLevel = ToleranceStateStatisticsLevel.BelowSecondLowerTolerance;
        itemBelowSecondLower.Count = numberOfItemsBelowLowerToleranceSummary.Value;
        itemBelowSecondLower.CountInPercent = statisticsData.PercentageOfItemsBelowLowerToleranceSummary.Value;

        var itemBelowFirstLower = new ToleranceStateStatisticsData();
        toleranceStateStatisticsItems.Add(itemBelowFirstLower);
        itemBelowFirstLower.ToleranceStateStatisticsLevel = ToleranceStateStatisticsLevel.BetweenLowerAndSecondLowerTolerance;
        itemBelowFirstLower.Count = numberOfItemsBelowFirstLowerToleranceSummary.Value;
        itemBelowFirstLower.CountInPercent = statisticsData.PercentageOfItemsBelowFirstLowerToleranceSummary.Value;
      }

      if (numberOfItemsInToleranceSummary != null)
      {
        // in tolerance
        var itemInTolerance = new ToleranceStateStatisticsData();
        // The in-tolerance row is in the list before its level is decided, and the checks below
        // search the rows added so far.
        toleranceStateStatisticsItems.Add(itemInTolerance);
        itemInTolerance.Count = numberOfItemsInToleranceSummary.Value;
        itemInTolerance.CountInPercent = statisticsData.PercentageOfItemsInToleranceSummary.Value;
        // The row is labelled InTolerance when there is a row from each side, whichever stage each
        // side uses. For example, AboveUpper 3, AboveFirstUpper 5, BelowLower 2 and no
        // BelowFirstLower give AboveSecondUpper, BetweenUpperAndSecondUpper and BelowLower rows.
        // The BelowLower plus BetweenUpper pair matches, so the level is InTolerance. The
        // second-tolerance levels need no test, because their Between rows always come with them.
        if ((toleranceStateStatisticsItems.Any(x => x.ToleranceStateStatisticsLevel == ToleranceStateStatisticsLevel.AboveUpperTolerance)
             && toleranceStateStatisticsItems.Any(x => x.ToleranceStateStatisticsLevel == ToleranceStateStatisticsLevel.BelowLowerTolerance))
            || (toleranceStateStatisticsItems.Any(x => x.ToleranceStateStatisticsLevel == ToleranceStateStatisticsLevel.BetweenLowerAndSecondLowerTolerance)
                && toleranceStateStatisticsItems.Any(x => x.ToleranceStateStatisticsLevel == ToleranceStateStatisticsLevel.BetweenUpperAndSecondUpperTolerance))
          || (toleranceStateStatisticsItems.Any(x => x.ToleranceStateStatisticsLevel == ToleranceStateStatisticsLevel.BelowLowerTolerance)
              && toleranceStateStatisticsItems.Any(x => x.ToleranceStateStatisticsLevel == ToleranceStateStatisticsLevel.BetweenUpperAndSecondUpperTolerance))
          || (toleranceStateStatisticsItems.Any(x => x.ToleranceStateStatisticsLevel == ToleranceStateStatisticsLevel.AboveUpperTolerance)
              && toleranceStateStatisticsItems.Any(x => x.ToleranceStateStatisticsLevel == ToleranceStateStatisticsLevel.BetweenLowerAndSecondLowerTolerance)))
        {
          itemInTolerance.ToleranceStateStatisticsLevel = ToleranceStateStatisticsLevel.InTolerance;
        }
        else
        {
          // Only upper-side rows exist, so the in-tolerance items are described as below the upper
          // tolerance.
          if (toleranceStateStatisticsItems.Any(x => x.ToleranceStateStatisticsLevel == ToleranceStateStatisticsLevel.AboveUpperTolerance)
          || toleranceStateStatisticsItems.Any(x => x.ToleranceStateStatisticsLevel == ToleranceStateStatisticsLevel.BetweenUpperAndSecondUpperTolerance))
          {
            // below upper tolerance
            itemInTolerance.ToleranceStateStatisticsLevel = ToleranceStateStatisticsLevel.BelowUpperTolerance;
          }
          else
          {
            // Only lower-side rows exist. If neither side produced a row, no branch assigns a
            // level, and the row keeps the enum's default value.
            if (toleranceStateStatisticsItems.Any(x => x.ToleranceStateStatisticsLevel == ToleranceStateStatisticsLevel.BelowLowerTolerance)
                || toleranceStateStatisticsItems.Any(x => x.ToleranceStateStatisticsLevel == ToleranceStateStatisticsLevel.BetweenLowerAndSecondLowerTolerance))

            {
              // above lower tolerance
              itemInTolerance.ToleranceStateStatisticsLevel = ToleranceStateStatisticsLevel.AboveLowerTolerance;
            }
          }
        }
      }

      // On each side the outermost band comes first: the upper rows, then the lower rows, then the
      // in-tolerance row.
      return toleranceStateStatisticsItems;
    }
  }
}
