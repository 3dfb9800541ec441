/*
 * Decides whether piece-counting items can be compared for statistics. It adds one rule to the
 * base tolerance check: every item must share the first item's average weight per piece. General
 * comparability uses the same answer, and instances are created only through the static factory
 * because the constructor is protected.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Devices.Loadcell;
using System.Linq;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting.Statistics
{
    public class TaskStatisticsCalculatorForPieceCounting : StatisticsCalculator, ITaskStatisticsCalculatorForPieceCounting             
    {
        protected TaskStatisticsCalculatorForPieceCounting(IStatisticsDataFactory statisticsDataFactory, ILoadcellSettings loadcellSettings)
            : base(statisticsDataFactory, null, loadcellSettings)
        { }

        public static ITaskStatisticsCalculatorForPieceCounting CreateTaskStatisticsCalculatorForPieceCounting(IStatisticsDataFactory statisticsDataFactory, ILoadcellSettings loadcellSettings)
        {
            var taskStatisticsCalculator = new TaskStatisticsCalculatorForPieceCounting(statisticsDataFactory, loadcellSettings);

            return taskStatisticsCalculator;
        }

        /// <summary>
        /// Returns true, meaning not comparable, when the base check fails, when the collection is
        /// empty, or when any average piece weight differs from the first item's.
        /// </summary>
        protected override bool AreAnyItemsNotComparableForTolerances(ICollection<IWeighingResultItem> items, IList<IWeighingItemTemplate> itemTemplates)
        {
            var anyAreNotComparable = base.AreAnyItemsNotComparableForTolerances(items, itemTemplates);
            if (anyAreNotComparable)
            {
                return true;
            }

            // Every item is cast to IPieceCountingItem; an item of another type makes Cast throw
            // during enumeration.
            var firstItem = items.Cast<IPieceCountingItem>().FirstOrDefault();
            // An empty item collection is treated as not comparable.
            if (firstItem == null)
            {
                return true;
            }
            // For average weights 2.0, 2.0 and 2.5, the third item differs from the first, so the
            // method returns true.
            anyAreNotComparable = items.Cast<IPieceCountingItem>().Any(item => firstItem.AverageWeightForOnePiece != item.AverageWeightForOnePiece);

            return anyAreNotComparable;
        }

        /// <summary>
        /// Delegates so general comparability and tolerance comparability always agree for piece
        /// counting.
        /// </summary>
        protected override bool AreAnyItemsNotComparable(ICollection<IWeighingResultItem> items, IList<IWeighingItemTemplate> itemTemplates)
        {
            return this.AreAnyItemsNotComparableForTolerances(items, itemTemplates);
        }
    }
}
