using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
    /// <summary>
    /// The statistics data as the statistics calculator fills it.
    /// </summary>
    public interface IInternalStatisticsData : IStatisticsData
    {
        new ValueWithPrecision AverageDosingTime { get; set; }

        new int NumberOfItemsUsedForStatistics { get; set; }

        new bool HasIncomparableItems { get; set; }

        new bool HasIncomparableItemsForTolerances { get; set; }

        new WeightUnit? Unit { get; set; }

        new CustomUnitDefinition CustomUnitDefinition { get; set; }

        new int? NumberOfItemsAboveSecondUpperTolerance { get; set; }

        new int? NumberOfItemsAboveFirstUpperTolerance2 { get; set; }

        new int? NumberOfItemsAboveFirstUpperTolerance1 { get; set; }

        new int? NumberOfItemsAboveNominal4 { get; set; }

        new int? NumberOfItemsAboveNominal3 { get; set; }

        new int? NumberOfItemsAboveNominal2 { get; set; }

        new int? NumberOfItemsAboveNominal1 { get; set; }

        new int? NumberOfItemsBelowNominal1 { get; set; }

        new int? NumberOfItemsBelowNominal2 { get; set; }

        new int? NumberOfItemsBelowNominal3 { get; set; }

        new int? NumberOfItemsBelowNominal4 { get; set; }

        new int? NumberOfItemsBelowFirstLowerTolerance1 { get; set; }

        new int? NumberOfItemsBelowFirstLowerTolerance2 { get; set; }

        new int? NumberOfItemsBelowSecondLowerTolerance { get; set; }

        new int? NumberOfItemsAboveUpperToleranceSummary { get; set; }

        new int? NumberOfItemsAboveFirstUpperToleranceSummary { get; set; }

        new int? NumberOfItemsInToleranceSummary { get; set; }

        new int? NumberOfItemsBelowFirstLowerToleranceSummary { get; set; }

        new int? NumberOfItemsBelowLowerToleranceSummary { get; set; }

        new int? PercentageOfItemsAboveUpperToleranceSummary { get; set; }

        new int? PercentageOfItemsAboveFirstUpperToleranceSummary { get; set; }

        new int? PercentageOfItemsInToleranceSummary { get; set; }

        new int? PercentageOfItemsBelowFirstLowerToleranceSummary { get; set; }

        new int? PercentageOfItemsBelowLowerToleranceSummary { get; set; }

        new ValueWithPrecision Sum { get; set; }

        new ValueWithPrecision Minimum { get; set; }

        new ValueWithPrecision Maximum { get; set; }

        new ValueWithPrecision Average { get; set; }

        new ValueWithPrecision Range { get; set; }

        new ValueWithPrecision StandardDeviation { get; set; }

        new ValueWithPrecision RelativeStandardDeviation { get; set; }

        new DateTime? StartTime { get; set; }

        new DateTime? EndTime { get; set; }

        new int TaskCount { get; set; }
    }
}
