/*
 * Plain data holders for statistics results: StatisticsData carries the general figures and
 * per-band item counts, and BatchStatistics adds an average and a range for each of ten tasks.
 * Every member is a public auto-property with no checks, so the code that fills them decides their
 * values and whether they agree. Nullable members start as null, which keeps an unset value apart
 * from zero.
 */
using System;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
    /// <summary>
    /// Ten fixed slots, Task1 to Task10, with no collection behind them, so this class has room for
    /// at most ten tasks' averages and ranges.
    /// </summary>
    public class BatchStatistics : StatisticsData, IInternalBatchStatisticsData
    {
        public decimal? Task1Average { get; set; }

        public decimal? Task2Average { get; set; }

        public decimal? Task3Average { get; set; }

        public decimal? Task4Average { get; set; }

        public decimal? Task5Average { get; set; }

        public decimal? Task6Average { get; set; }

        public decimal? Task7Average { get; set; }

        public decimal? Task8Average { get; set; }

        public decimal? Task9Average { get; set; }

        public decimal? Task10Average { get; set; }
        
        public decimal? Task1Range { get; set; }

        public decimal? Task2Range { get; set; }

        public decimal? Task3Range { get; set; }

        public decimal? Task4Range { get; set; }

        public decimal? Task5Range { get; set; }

        public decimal? Task6Range { get; set; }

        public decimal? Task7Range { get; set; }

        public decimal? Task8Range { get; set; }

        public decimal? Task9Range { get; set; }

        public decimal? Task10Range { get; set; }
    }

    /// <summary>
    /// TaskStatisticsDataFactory returns this empty, and it is also the base of BatchStatistics.
    /// </summary>
    public class StatisticsData : IInternalStatisticsData
    {
        /// <summary>
        /// Non-nullable, so a fresh container starts at 0 rather than null.
        /// </summary>
        public int NumberOfItemsUsedForStatistics { get; set; }

        public ValueWithPrecision Sum { get; set; }

        public ValueWithPrecision Minimum { get; set; } 

        public ValueWithPrecision Maximum { get; set; }

        public ValueWithPrecision Range { get; set; }

        public ValueWithPrecision Average { get; set; }

        public ValueWithPrecision StandardDeviation { get; set; }

        public ValueWithPrecision RelativeStandardDeviation { get; set; }

        public bool HasIncomparableItems { get; set; }

        public bool HasIncomparableItemsForTolerances { get; set; }

        /// <summary>
        /// Counts per tolerance band; each is int?, so null and 0 stay distinct.
        /// </summary>
        public int? NumberOfItemsAboveUpperToleranceSummary { get; set; }

        public int? NumberOfItemsAboveFirstUpperToleranceSummary { get; set; }

        public int? NumberOfItemsInToleranceSummary { get; set; }

        public int? NumberOfItemsBelowFirstLowerToleranceSummary { get; set; }

        public int? NumberOfItemsBelowLowerToleranceSummary { get; set; }

        /// <summary>
        /// Whole-number percentages; any rounding is done by the code that sets them.
        /// </summary>
        public int? PercentageOfItemsInToleranceSummary { get; set; }

        public int? PercentageOfItemsAboveFirstUpperToleranceSummary { get; set; }

        public int? PercentageOfItemsBelowFirstLowerToleranceSummary { get; set; }

        public int? PercentageOfItemsAboveUpperToleranceSummary { get; set; }

        public int? PercentageOfItemsBelowLowerToleranceSummary { get; set; }
        
        /// <summary>
        /// Fourteen finer band counts, declared in order from the second upper tolerance down to
        /// the second lower tolerance; all are nullable.
        /// </summary>
        public int? NumberOfItemsAboveSecondUpperTolerance { get; set; }

        public int? NumberOfItemsAboveFirstUpperTolerance2 { get; set; }

        public int? NumberOfItemsAboveFirstUpperTolerance1 { get; set; }

        public int? NumberOfItemsAboveNominal4 { get; set; }

        public int? NumberOfItemsAboveNominal3 { get; set; }

        public int? NumberOfItemsAboveNominal2 { get; set; }

        public int? NumberOfItemsAboveNominal1 { get; set; }

        public int? NumberOfItemsBelowNominal1 { get; set; }

        public int? NumberOfItemsBelowNominal2 { get; set; }

        public int? NumberOfItemsBelowNominal3 { get; set; }

        public int? NumberOfItemsBelowNominal4 { get; set; }

        public int? NumberOfItemsBelowFirstLowerTolerance1 { get; set; }

        public int? NumberOfItemsBelowFirstLowerTolerance2 { get; set; }

        public int? NumberOfItemsBelowSecondLowerTolerance { get; set; }

        public ValueWithPrecision AverageDosingTime { get; set; }
        
        /// <summary>
        /// Unit is nullable, so a fresh container has no unit until one is set.
        /// </summary>
        public WeightUnit? Unit { get; set; }

        public CustomUnitDefinition CustomUnitDefinition { get; set; }

        /// <summary>
        /// Start and end times stay null until set.
        /// </summary>
        public DateTime? StartTime { get; set; }

        public DateTime? EndTime { get; set; } 

        /// <summary>
        /// Starts at 0. BatchStatisticsConfiguration reports task count as available, and
        /// TaskStatisticsConfiguration does not.
        /// </summary>
        public int TaskCount { get; set; } 
    }
}
