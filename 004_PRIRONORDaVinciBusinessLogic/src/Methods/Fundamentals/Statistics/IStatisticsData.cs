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
    /// The statistics of the results of a task or of a batch of tasks.
    /// </summary>
    public interface IStatisticsData
    {
        ValueWithPrecision AverageDosingTime { get; }

        int NumberOfItemsUsedForStatistics { get; }

        bool HasIncomparableItems { get; }

        bool HasIncomparableItemsForTolerances { get; }

        WeightUnit? Unit { get; }

        CustomUnitDefinition CustomUnitDefinition { get; }

        int? NumberOfItemsAboveSecondUpperTolerance { get; }

        int? NumberOfItemsAboveFirstUpperTolerance2 { get; }

        int? NumberOfItemsAboveFirstUpperTolerance1 { get; }

        int? NumberOfItemsAboveNominal4 { get; }

        int? NumberOfItemsAboveNominal3 { get; }

        int? NumberOfItemsAboveNominal2 { get; }

        int? NumberOfItemsAboveNominal1 { get; }

        int? NumberOfItemsBelowNominal1 { get; }

        int? NumberOfItemsBelowNominal2 { get; }

        int? NumberOfItemsBelowNominal3 { get; }

        int? NumberOfItemsBelowNominal4 { get; }

        int? NumberOfItemsBelowFirstLowerTolerance1 { get; }

        int? NumberOfItemsBelowFirstLowerTolerance2 { get; }

        int? NumberOfItemsBelowSecondLowerTolerance { get; }

        int? NumberOfItemsAboveUpperToleranceSummary { get; }

        int? NumberOfItemsAboveFirstUpperToleranceSummary { get; }

        int? NumberOfItemsInToleranceSummary { get; }

        int? NumberOfItemsBelowFirstLowerToleranceSummary { get; }

        int? NumberOfItemsBelowLowerToleranceSummary { get; }

        int? PercentageOfItemsAboveUpperToleranceSummary { get; }

        int? PercentageOfItemsAboveFirstUpperToleranceSummary { get; }

        int? PercentageOfItemsInToleranceSummary { get; }

        int? PercentageOfItemsBelowFirstLowerToleranceSummary { get; }

        int? PercentageOfItemsBelowLowerToleranceSummary { get; }

        ValueWithPrecision Sum { get; }

        ValueWithPrecision Minimum { get; }

        ValueWithPrecision Maximum { get; }

        ValueWithPrecision Average { get; }

        ValueWithPrecision Range { get; }

        ValueWithPrecision StandardDeviation { get; }

        ValueWithPrecision RelativeStandardDeviation { get; }

        DateTime? StartTime { get; }

        DateTime? EndTime { get; }

        int TaskCount { get; }
    }
}
