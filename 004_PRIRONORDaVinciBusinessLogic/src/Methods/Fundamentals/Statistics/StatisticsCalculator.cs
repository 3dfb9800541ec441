/*
 * Computes weighing statistics from weighing result items: count, sum, minimum, maximum, average,
 * range, standard deviation, relative standard deviation and tolerance counts. A task is computed
 * from scratch, while a batch is merged with a stored BatchStatistic record. Each public path
 * keeps only items that have a result and are not excluded, folds them into an
 * InterimStatisticResult of running aggregates, and then PopulateStatisticsData turns that
 * aggregate into the container made by the injected factory. Spread is kept as sums of deltas from
 * a fixed first weight and of their squares, so a stored batch record can be extended later
 * without the earlier weights. The factory's container type decides which public method may run,
 * and the batch paths also need the access service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
    /// <summary>
    /// Holds no state of its own between calls: every call rebuilds its interim result from the
    /// items given and, for batches, from the record the access service returns. Protected virtual
    /// hooks let subclasses add comparability rules, unit handling and specific statistics on top
    /// of the common and tolerance steps.
    /// </summary>
    public class StatisticsCalculator : ITaskStatisticsCalculator, IBatchStatisticsCalculator
    {
        /// <summary>
        /// Its CreateEmptyDataContainer result is both the guard for which public method may run
        /// and the object that PopulateStatisticsData fills and returns. The container must also
        /// implement IInternalStatisticsData, because the populate step casts to it.
        /// </summary>
        private readonly IStatisticsDataFactory _statisticsDataFactory;
        /// <summary>
        /// Source of the stored batch record; null for instances made by
        /// CreateTaskStatisticsCalculator, and read only by the two batch methods.
        /// </summary>
        private readonly IBatchStatisticsAccessService _batchStatisticsAccessService;
        /// <summary>
        /// Read only as the precision fallback in GetSmallestPrecisionUsedForStatistics, when
        /// neither new values nor the stored record give a usable precision.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;

        /// <summary>
        /// No access service is passed, so of the public calculations only CalculateTaskStatistics,
        /// which never reads the service, can do without it.
        /// </summary>
        public static ITaskStatisticsCalculator CreateTaskStatisticsCalculator(ILoadcellSettings loadcellSettings)
        {
            return new StatisticsCalculator(new TaskStatisticsDataFactory(), null, loadcellSettings);
        }


        /// <summary>
        /// Protected, so instances come from CreateTaskStatisticsCalculator or from subclasses,
        /// which choose the factory and whether a batch access service is present.
        /// </summary>
        protected StatisticsCalculator(
            IStatisticsDataFactory statisticsDataFactory,
            IBatchStatisticsAccessService batchStatisticsAccessService,
            ILoadcellSettings loadcellSettings)
        {
            _statisticsDataFactory = statisticsDataFactory;
            _batchStatisticsAccessService = batchStatisticsAccessService;
            _loadcellSettings = loadcellSettings;
        }


        /// <summary>
        /// Reads the stored record for the method group and batch number, merges the given items
        /// into its aggregates and returns the resulting statistics. This method does not write the
        /// merged aggregates back into the record; CalculateBatchStatisticEntity is the path that
        /// does.
        /// </summary>
        public BatchStatistics CalculateBatchStatistics(
            ICollection<IWeighingResultItem> weighingResultItems,
            long methodGroup, int batchNumber)
        {
            // Rejects a factory whose empty container is not BatchStatistics, because the final
            // cast depends on it.
            if (!(_statisticsDataFactory.CreateEmptyDataContainer() is BatchStatistics))
            {
                throw new InvalidOperationException("Incorrect StatisticsDataFactory set for calculating statistics");
            }

            ParameterHelper.ThrowIfNull(_batchStatisticsAccessService, "BatchStatisticsAccessService not set");

            var batchStatisticEntity = _batchStatisticsAccessService.GetBatchStatistic(methodGroup, batchNumber);
            // When no record is stored yet, a new entity is converted instead, so the first call
            // for a batch starts from the converter's defaults for unset fields.
            batchStatisticEntity = batchStatisticEntity ?? new BatchStatistic();

            var existingInterimStatisticResult = BatchStatisticEntryToInterimStatisticResultConverter
                .ConvertTo(batchStatisticEntity);

            // The interim result now holds stored plus new aggregates. For example, a stored count
            // of 10 plus 4 usable items gives 14.
            var newInterimStatisticResult = CalculateInterimStatisticResult(weighingResultItems, existingInterimStatisticResult);

            // PopulateStatisticsData recomputes the comparability checks from these same items.
            // The flags in the result therefore describe only the items of this call, while the
            // numbers cover the whole batch.
            var statisticsData = PopulateStatisticsData(
                weighingResultItems,
                newInterimStatisticResult);

            return (BatchStatistics)statisticsData;
        }

        /// <summary>
        /// Performs the same merge as CalculateBatchStatistics, but writes the merged aggregates
        /// into the entity the access service returned and returns that same instance for the
        /// caller to store. It builds no statistics container, so it does not check the factory.
        /// </summary>
        public BatchStatistic CalculateBatchStatisticEntity(
            ICollection<IWeighingResultItem> weighingResultItems,
            long methodGroup,
            int batchNumber)
        {
            var batchStatisticEntity = _batchStatisticsAccessService.GetBatchStatistic(methodGroup, batchNumber);

            var existingInterimStatisticResult = BatchStatisticEntryToInterimStatisticResultConverter
                .ConvertTo(batchStatisticEntity);

            var newInterimStatisticResult = CalculateInterimStatisticResult(weighingResultItems, existingInterimStatisticResult);

            // ConvertFromTo overwrites every mapped field from the new interim result, so any
            // field the calculation leaves at its default is stored as that default.
            return BatchStatisticEntryToInterimStatisticResultConverter.ConvertFromTo(newInterimStatisticResult, batchStatisticEntity);
        }

        /// <summary>
        /// Does nothing in this class; a subclass can override it to take the default unit and
        /// custom unit.
        /// </summary>
        public virtual void InitBatchStatisticsCalculator(
            WeightUnit defaultWeightUnit,
            CustomUnitDefinition defaultCustomUnitDefinition)
        {
        }

        /// <summary>
        /// Does nothing in this class; it is the override point for the task side, just as
        /// InitBatchStatisticsCalculator is for batches.
        /// </summary>
        public virtual void ReinitializeTaskStatisticsCalculator(
            WeightUnit defaultWeightUnit,
            CustomUnitDefinition defaultCustomUnitDefinition)
        {
        }

        /// <summary>
        /// The factory must make a StatisticsData that is not BatchStatistics, which keeps batch
        /// containers out of this path. The task path starts from a fresh interim result, so no
        /// stored data is merged.
        /// </summary>
        public StatisticsData CalculateTaskStatistics(ICollection<IWeighingResultItem> weighingResultItems)
        {
            if (_statisticsDataFactory == null ||
                !(_statisticsDataFactory.CreateEmptyDataContainer() is StatisticsData) ||
                _statisticsDataFactory.CreateEmptyDataContainer() is BatchStatistics)
            {
                throw new InvalidOperationException("Incorrect StatisticsDataFactory set for calculating statistics");
            }

            var newInterimStatisticResult = CalculateInterimStatisticResult(
                weighingResultItems,
                CreateInterimStatisticResult());

            var statisticsData = PopulateStatisticsData(
                weighingResultItems,
                newInterimStatisticResult);

            return (StatisticsData) statisticsData;
        }

        /// <summary>
        /// Only items with a result that are not excluded feed the numbers. The template list,
        /// however, is taken from all items, so an excluded item still adds its template to the
        /// checks in later steps.
        /// </summary>
        private InterimStatisticResult CalculateInterimStatisticResult(
            ICollection<IWeighingResultItem> weighingResultItems,
            InterimStatisticResult existingInterimStatisticResult)
        {
            var weighingResultItemsToConsider = weighingResultItems
                .Where(item => item.HasResult && !item.Excluded)
                .ToList();

            return CalculateInterimStatisticResultBasedOnFilteredWeighingItems(
                weighingResultItemsToConsider,
                existingInterimStatisticResult,
                weighingResultItems.Select(item => item.ItemTemplate).Distinct().ToList());
        }

        /// <summary>
        /// Order matters here. The common step sets the merged count, which the early return tests.
        /// The tolerance and specific steps then fill in the same new object in place, and their
        /// return values are ignored, so an override must change the object it is given rather than
        /// return another one.
        /// </summary>
        private InterimStatisticResult CalculateInterimStatisticResultBasedOnFilteredWeighingItems(
            ICollection<IWeighingResultItem> weighingResultItemsToConsider,
            InterimStatisticResult existingInterimStatisticResult,
            IList<IWeighingItemTemplate> itemTemplates)
        {
            var newInterimStatisticResult = CreateInterimStatisticResult();

            newInterimStatisticResult = CalculateCommonStatistics(
                newInterimStatisticResult,
                existingInterimStatisticResult,
                weighingResultItemsToConsider);

            // With no usable items at all, or no templates, the tolerance and specific steps are
            // skipped and only the common aggregates are kept.
            if (newInterimStatisticResult.NumberOfItemsUsedForStatistics == 0 ||
                itemTemplates.Count == 0)
            {
                return newInterimStatisticResult;
            }

            // Tolerance counts are computed only when every item of this call shares the first
            // item's target and tolerances. An empty list counts as not comparable, which also
            // keeps the tolerance counters, which call First(), from ever seeing an empty list.
            if (!AreAnyItemsNotComparableForTolerances(weighingResultItemsToConsider, itemTemplates))
            {
                CalculateToleranceStatistics(
                    newInterimStatisticResult,
                    existingInterimStatisticResult,
                    weighingResultItemsToConsider);
            }

            CalculateSpecificStatisticsPart(
                newInterimStatisticResult,
                existingInterimStatisticResult,
                weighingResultItemsToConsider);

            return newInterimStatisticResult;
        }

        /// <summary>
        /// Merges the new values into the stored aggregates. The count becomes the number of
        /// converted values plus the stored count; if GetValuesWithPrecision returns nothing
        /// because the first item has no unit, the new items add nothing. With a total of zero it
        /// returns early and keeps the sentinel minimum, maximum and precision from
        /// CreateInterimStatisticResult.
        /// </summary>
        private InterimStatisticResult CalculateCommonStatistics(
            InterimStatisticResult newInterimStatisticResult,
            InterimStatisticResult existingInterimStatisticResult,
            ICollection<IWeighingResultItem> weighingResultItemsToConsider)
        {
            var numberOfItemsUsedForStatistics = weighingResultItemsToConsider.Count;
            ICollection<ValueWithPrecision> valuesWithPrecision = new List<ValueWithPrecision>();

            if (numberOfItemsUsedForStatistics > 0)
            {
                valuesWithPrecision = GetValuesWithPrecision(weighingResultItemsToConsider);
                numberOfItemsUsedForStatistics = valuesWithPrecision.Count;
            }

            numberOfItemsUsedForStatistics += existingInterimStatisticResult.NumberOfItemsUsedForStatistics;
            newInterimStatisticResult.NumberOfItemsUsedForStatistics = numberOfItemsUsedForStatistics;

            if (numberOfItemsUsedForStatistics == 0)
            {
                return newInterimStatisticResult;
            }

            newInterimStatisticResult.SmallestPrecision = GetSmallestPrecisionUsedForStatistics(
                valuesWithPrecision.ToList(),
                existingInterimStatisticResult);

            var values = valuesWithPrecision
                .Select(valueWithPrecision => valueWithPrecision.Value).ToList();

            newInterimStatisticResult.TotalSum = CalculateSum(
                values,
                existingInterimStatisticResult);

            newInterimStatisticResult.Minimum = CalculateMinimum(
                values,
                existingInterimStatisticResult);

            newInterimStatisticResult.Maximum = CalculateMaximum(
                values,
                existingInterimStatisticResult);

            // The stored first weight wins, so every call for a batch measures deltas from the
            // same reference, and only the very first values set it. For example, a stored first
            // weight of 10.2 and a new value of 10.5 give a delta of 0.3, not 0.
            var firstWeight = existingInterimStatisticResult.FirstWeight ?? values.First();
            newInterimStatisticResult.FirstWeight = firstWeight;

            // With a single item the delta sums stay at the 0 set by CreateInterimStatisticResult.
            // This is also their true value, because one value's delta from itself is 0.
            if (numberOfItemsUsedForStatistics > 1)
            {
                // Worked example with no stored data and values 10.2, 10.4 and 10.3: the first
                // weight is 10.2 and the deltas are 0, 0.2 and 0.1, so SumOfDelta is 0.3 and
                // SumOfDeltaSquare is 0.05.
                newInterimStatisticResult.SumOfDelta = CalculateSumOfDelta(
                    firstWeight,
                    values,
                    existingInterimStatisticResult);

                newInterimStatisticResult.SumOfDeltaSquare = CalculateSumOfDeltaSquare(
                    firstWeight,
                    values,
                    existingInterimStatisticResult);
            }

            return newInterimStatisticResult;
        }

        /// <summary>
        /// Of all the tolerance counters, only the first-upper-1 and first-lower-1 pair is computed
        /// here; the other bands keep their defaults unless an override fills them.
        /// </summary>
        protected virtual InterimStatisticResult CalculateToleranceStatistics(
            InterimStatisticResult newInterimStatisticResult,
            InterimStatisticResult existingInterimStatisticResult,
            ICollection<IWeighingResultItem> weighingResultItemsToConsider)
        {
            // The counts from the items passed in this call are added to the stored counts.
            newInterimStatisticResult.NumberOfItemsAboveFirstUpperTolerance1 = AddCounts(
                CalculateNumberOfItemsAboveUpperToleranceSummary(weighingResultItemsToConsider),
                existingInterimStatisticResult.NumberOfItemsAboveFirstUpperTolerance1);

            newInterimStatisticResult.NumberOfItemsBelowFirstLowerTolerance1 = AddCounts(
                CalculateNumberOfItemsBelowLowerToleranceSummary(weighingResultItemsToConsider),
                existingInterimStatisticResult.NumberOfItemsBelowFirstLowerTolerance1);

            return newInterimStatisticResult;
        }

        /// <summary>
        /// Null means unknown rather than zero. The sum is null only when both sides are null;
        /// otherwise a null side counts as 0. For example, (null, 3) gives 3 and (2, 4) gives 6.
        /// </summary>
        private static int? AddCounts(int? newCount, int? existingCount)
        {
            if (newCount == null && existingCount == null)
            {
                return null;
            }

            return (newCount ?? 0) + (existingCount ?? 0);
        }

        /// <summary>
        /// Hook for subclass-specific aggregates. It sees the new result, the stored result and the
        /// filtered items of this call. The base returns the new result unchanged.
        /// </summary>
        protected virtual InterimStatisticResult CalculateSpecificStatisticsPart(
            InterimStatisticResult newInterimStatisticResult,
            InterimStatisticResult existingInterimStatisticResult,
            ICollection<IWeighingResultItem> weighingResultItemsToConsider)
        {
            return newInterimStatisticResult;
        }

        /// <summary>
        /// Builds the output container from the merged interim result, which arrives in the
        /// parameter named existingInterimStatisticResult. The items are filtered and the templates
        /// gathered the same way as in CalculateInterimStatisticResult, so both stages agree on
        /// which items count.
        /// </summary>
        private IInternalStatisticsData PopulateStatisticsData(
            ICollection<IWeighingResultItem> weighingResultItems,
            InterimStatisticResult existingInterimStatisticResult)
        {
            var weighingResultItemsToConsider = weighingResultItems
                .Where(item => item.HasResult && !item.Excluded)
                .ToList();

            var itemTemplates = weighingResultItems.Select(item => item.ItemTemplate).Distinct().ToList();

            var statisticsData = (IInternalStatisticsData)_statisticsDataFactory.CreateEmptyDataContainer();

            statisticsData.NumberOfItemsUsedForStatistics = existingInterimStatisticResult.NumberOfItemsUsedForStatistics;

            // Nothing to report: the container gets zero counts and percentages and no value
            // statistics.
            if (statisticsData.NumberOfItemsUsedForStatistics == 0 ||
                itemTemplates.Count == 0)
            {
                statisticsData.HasIncomparableItems = false;
                InitCounterPropertiesWithZero(statisticsData);
                return statisticsData;
            }

            // The base hook always reports the items as comparable. When an override reports
            // incomparable items, both flags are set and no values are filled in.
            if (AreAnyItemsNotComparable(weighingResultItemsToConsider, itemTemplates))
            {
                statisticsData.HasIncomparableItems = true;
                statisticsData.HasIncomparableItemsForTolerances = true;
                return statisticsData;
            }

            statisticsData.HasIncomparableItems = false;

            // Unit and custom unit come from the first usable item of this call. When there is
            // none, as in a batch call whose new items are all filtered out, both become null.
            var firstItem = weighingResultItemsToConsider.FirstOrDefault();
            statisticsData.Unit = GetWeightUnit(firstItem);
            statisticsData.CustomUnitDefinition = GetCustomUnitDefinition(firstItem);

            PopulateCommonStatisticsData(statisticsData, existingInterimStatisticResult);

            // Uses the same tolerance comparability test as the calculation stage, so counts are
            // published only when they were also computed for these items.
            if (!AreAnyItemsNotComparableForTolerances(weighingResultItemsToConsider, itemTemplates))
            {
                PopulateToleranceStatisticsData(
                    statisticsData,
                    existingInterimStatisticResult,
                    itemTemplates);
            }
            else
            {
                statisticsData.HasIncomparableItemsForTolerances = true;
            }

            PopulateSpecificStatisticsPart(
                weighingResultItemsToConsider,
                statisticsData,
                existingInterimStatisticResult);

            return statisticsData;
        }

        /// <summary>
        /// Net weight unit of the item's result, or null for a null item. GetValuesWithPrecision
        /// uses it as the target unit for converting every value.
        /// </summary>
        protected virtual WeightUnit? GetWeightUnit(IWeighingResultItem item)
        {
            if (item == null)
            {
                return null;
            }

            return item.Result.NetWeight.Unit;
        }

        protected virtual CustomUnitDefinition GetCustomUnitDefinition(IWeighingResultItem item)
        {
            if (item == null)
            {
                return null;
            }

            return item.CustomUnit;
        }

        /// <summary>
        /// Precondition: at least one item, since First() is called. Every net weight is converted
        /// to the first item's unit and custom unit while keeping its source precision, so all
        /// values are summed in one unit. With no unit the result is empty.
        /// </summary>
        protected virtual ICollection<ValueWithPrecision> GetValuesWithPrecision(
            ICollection<IWeighingResultItem> weighingResultItems)
        {
            var unit = GetWeightUnit(weighingResultItems.First());
            var customUnit = GetCustomUnitDefinition(weighingResultItems.First());

            if (!unit.HasValue)
            {
                return new List<ValueWithPrecision>();
            }

            return weighingResultItems.Select(
                item => item.Result.NetWeight.ConvertToWithSourcePrecision(unit.Value, customUnit))
                .ToList<ValueWithPrecision>();
        }

        protected virtual void PopulateSpecificStatisticsPart(
            ICollection<IWeighingResultItem> weighingResultItems,
            IInternalStatisticsData statisticsData,
            InterimStatisticResult existingInterimStatisticResult)
        {
        }

        /// <summary>
        /// The base reports every item as comparable. An override returning true makes
        /// PopulateStatisticsData publish only the incomparable flags.
        /// </summary>
        protected virtual bool AreAnyItemsNotComparable(
            ICollection<IWeighingResultItem> items, IList<IWeighingItemTemplate> itemTemplates)
        {
            return false;
        }

        /// <summary>
        /// Returns true for an empty list. Otherwise each item's target weight and both tolerances
        /// are compared with the first item's using !=. For example, target 100 with tolerances 2
        /// and 3 on every item gives false, while one item with target 101 gives true.
        /// </summary>
        protected virtual bool AreAnyItemsNotComparableForTolerances(
            ICollection<IWeighingResultItem> items, IList<IWeighingItemTemplate> itemTemplates)
        {
            var firstItem = items.FirstOrDefault();

            if (firstItem == null)
            {
                return true;
            }

            return
                items.Any(item => 
                    firstItem.TargetWeight != item.TargetWeight ||
                    firstItem.UpperTolerance != item.UpperTolerance ||
                    firstItem.LowerTolerance != item.LowerTolerance);
        }

        /// <summary>
        /// The start values are identities for the merge. An int.MaxValue precision and a
        /// decimal.MaxValue minimum lose to any real value under Math.Min, and a decimal.MinValue
        /// maximum loses under Math.Max. The extreme dates map back to null in ConvertFromTo.
        /// </summary>
        private static InterimStatisticResult CreateInterimStatisticResult()
        {
            var newInterimStatisticResult = new InterimStatisticResult
            {
                NumberOfItemsUsedForStatistics = 0,
                SmallestPrecision = int.MaxValue,
                TotalSum = 0,
                Minimum = decimal.MaxValue,
                Maximum = decimal.MinValue,
                SumOfDelta = 0,
                SumOfDeltaSquare = 0,
                StartTime = DateTime.MaxValue,
                EndTime = DateTime.MinValue,
                TaskCount = 0
            };

            return newInterimStatisticResult;
        }

        /// <summary>
        /// Used only for the empty case, so a container with no data reports 0 for every counter
        /// and percentage instead of leaving them unset.
        /// </summary>
        private static void InitCounterPropertiesWithZero(IInternalStatisticsData statisticsData)
        {
            statisticsData.NumberOfItemsAboveSecondUpperTolerance = 0;
            statisticsData.NumberOfItemsAboveFirstUpperTolerance2 = 0;
            statisticsData.NumberOfItemsAboveFirstUpperTolerance1 = 0;
            statisticsData.NumberOfItemsAboveNominal4 = 0;
            statisticsData.NumberOfItemsAboveNominal3 = 0;
            statisticsData.NumberOfItemsAboveNominal2 = 0;
            statisticsData.NumberOfItemsAboveNominal1 = 0;
            statisticsData.NumberOfItemsBelowNominal1 = 0;
            statisticsData.NumberOfItemsBelowNominal2 = 0;
            statisticsData.NumberOfItemsBelowNominal3 = 0;
            statisticsData.NumberOfItemsBelowNominal4 = 0;
            statisticsData.NumberOfItemsBelowFirstLowerTolerance1 = 0;
            statisticsData.NumberOfItemsBelowFirstLowerTolerance2 = 0;
            statisticsData.NumberOfItemsBelowSecondLowerTolerance = 0;

            statisticsData.NumberOfItemsAboveUpperToleranceSummary = 0;
            statisticsData.NumberOfItemsAboveFirstUpperToleranceSummary = 0;
            statisticsData.NumberOfItemsInToleranceSummary = 0;
            statisticsData.NumberOfItemsBelowFirstLowerToleranceSummary = 0;
            statisticsData.NumberOfItemsBelowLowerToleranceSummary = 0;

            statisticsData.PercentageOfItemsAboveUpperToleranceSummary = 0;
            statisticsData.PercentageOfItemsAboveFirstUpperToleranceSummary = 0;
            statisticsData.PercentageOfItemsInToleranceSummary = 0;
            statisticsData.PercentageOfItemsBelowFirstLowerToleranceSummary = 0;
            statisticsData.PercentageOfItemsBelowLowerToleranceSummary = 0;
        }


        /// <summary>
        /// Turns the aggregates into reported values. Sum, minimum, maximum and range use the
        /// smallest precision, average and standard deviation get one more digit, and relative
        /// standard deviation always gets 2. For example, smallest precision 1 and values 10.2,
        /// 10.4 and 10.3 give sum 30.9, average 10.3 at precision 2 and range 0.2.
        /// </summary>
        private static void PopulateCommonStatisticsData(
            IInternalStatisticsData statisticsData,
            InterimStatisticResult existingInterimStatisticResult)
        {
            var numberOfItemsUsedForStatistics = existingInterimStatisticResult.NumberOfItemsUsedForStatistics;
            var smallestPrecision = existingInterimStatisticResult.SmallestPrecision;
            var range = smallestPrecision + 1;
            

            statisticsData.Sum = ValueWithPrecision.Create(existingInterimStatisticResult.TotalSum, smallestPrecision);
            statisticsData.Minimum = ValueWithPrecision.Create(existingInterimStatisticResult.Minimum, smallestPrecision);
            statisticsData.Maximum = ValueWithPrecision.Create(existingInterimStatisticResult.Maximum, smallestPrecision);

            // The count is nonzero here, because PopulateStatisticsData returns early for zero.
            var average = CalculateAverage(statisticsData.Sum.Value, numberOfItemsUsedForStatistics);
            statisticsData.Average = ValueWithPrecision.Create(average, range);

            var statisticsRange = CalculateRange(statisticsData.Minimum.Value, statisticsData.Maximum.Value);
            statisticsData.Range = ValueWithPrecision.Create(statisticsRange, smallestPrecision);

            // Standard deviation needs at least two values; with fewer, both deviations are
            // cleared to null.
            if (numberOfItemsUsedForStatistics > 1)
            {
                var standardDeviationPrecision = smallestPrecision + 1;

                // The common step sets FirstWeight whenever the merged count is nonzero, so the 0
                // fallback is only a default for the type.
                decimal firstWeight = existingInterimStatisticResult.FirstWeight ?? 0;

                // Computed in double, so the decimal sums pass through binary floating point here.
                // For example, sums 0.3 and 0.05 over 3 items give 0.1.
                decimal? standardDeviation = CalculateStandardDeviation(
                    (double)existingInterimStatisticResult.SumOfDelta,
                    (double)existingInterimStatisticResult.SumOfDeltaSquare,
                    numberOfItemsUsedForStatistics);

                statisticsData.StandardDeviation = ValueWithPrecision.Create(standardDeviation, standardDeviationPrecision);

                decimal? relStandardDeviation = CalculateRelativeStandardDeviation(
                    firstWeight,
                    existingInterimStatisticResult.SumOfDelta,
                    existingInterimStatisticResult.SumOfDeltaSquare,
                    numberOfItemsUsedForStatistics);

                const int relativeStdDevPreciseness = 2;

                statisticsData.RelativeStandardDeviation =
                    ValueWithPrecision.Create(relStandardDeviation, relativeStdDevPreciseness);
            }
            else
            {
                statisticsData.StandardDeviation = null;
                statisticsData.RelativeStandardDeviation = null;
            }
        }

        /// <summary>
        /// Summary counts come straight from the first-upper-1 and first-lower-1 counters.
        /// In-tolerance is the rest of the items and is set only when at least one side is known.
        /// For example, 20 items with 3 above and 1 below give 16 in tolerance, and 15, 80 and 5
        /// percent.
        /// </summary>
        protected virtual void PopulateToleranceStatisticsData(
            IInternalStatisticsData statisticsData,
            InterimStatisticResult existingInterimStatisticResult,
            IList<IWeighingItemTemplate> itemTemplates)
        {
            var numberOfItemsUsedForStatistics = existingInterimStatisticResult.NumberOfItemsUsedForStatistics;

            statisticsData.NumberOfItemsAboveUpperToleranceSummary =
                existingInterimStatisticResult.NumberOfItemsAboveFirstUpperTolerance1;

            if (existingInterimStatisticResult.NumberOfItemsAboveFirstUpperTolerance1 != null ||
                existingInterimStatisticResult.NumberOfItemsBelowFirstLowerTolerance1 != null)
            {
                statisticsData.NumberOfItemsInToleranceSummary = numberOfItemsUsedForStatistics -
                    (existingInterimStatisticResult.NumberOfItemsAboveFirstUpperTolerance1 ?? 0) -
                    (existingInterimStatisticResult.NumberOfItemsBelowFirstLowerTolerance1 ?? 0);
            }  

            statisticsData.NumberOfItemsBelowLowerToleranceSummary =
                existingInterimStatisticResult.NumberOfItemsBelowFirstLowerTolerance1;

            // Percentages round to whole numbers with Math.Round's default banker's rounding. For
            // example, 1 of 8 is 12.5 and becomes 12, so the three percentages need not add up to
            // 100.
            statisticsData.PercentageOfItemsAboveUpperToleranceSummary = statisticsData.NumberOfItemsAboveUpperToleranceSummary == null
                ? null
                : (int?)Math.Round(
                    100.0 * statisticsData.NumberOfItemsAboveUpperToleranceSummary.Value / numberOfItemsUsedForStatistics, 0);

            statisticsData.PercentageOfItemsInToleranceSummary = statisticsData.NumberOfItemsInToleranceSummary == null
                ? null
                : (int?)Math.Round(
                    100.0 * statisticsData.NumberOfItemsInToleranceSummary.Value / numberOfItemsUsedForStatistics, 0);

            statisticsData.PercentageOfItemsBelowLowerToleranceSummary = statisticsData.NumberOfItemsBelowLowerToleranceSummary == null
                ? null
                : (int?)Math.Round(
                        100.0 * statisticsData.NumberOfItemsBelowLowerToleranceSummary.Value / numberOfItemsUsedForStatistics, 0);
        }

        /// <summary>
        /// With no new values it keeps the stored precision, unless that is 0 or below or the unset
        /// sentinel, in which case the load cell setting is used. Otherwise it takes the smallest
        /// precision among the new values and the stored one. For example, new precisions 2 and 3
        /// with a stored int.MaxValue give 2.
        /// </summary>
        private int GetSmallestPrecisionUsedForStatistics(
            ICollection<ValueWithPrecision> sampleValues,
            InterimStatisticResult existingInterimStatisticResult)
        {
            if (sampleValues.Count == 0)
            {
                var isPrecisionSetCorrectly = existingInterimStatisticResult.SmallestPrecision > 0 &&
                                              existingInterimStatisticResult.SmallestPrecision != int.MaxValue;

                if (!isPrecisionSetCorrectly)
                {
                    return _loadcellSettings.BalancePrecision;
                }

                return existingInterimStatisticResult.SmallestPrecision;
            }

            var smallestPrecision = sampleValues.Min(valueWithPrecision => valueWithPrecision.Precision);
            smallestPrecision = Math.Min(smallestPrecision, existingInterimStatisticResult.SmallestPrecision);

            return smallestPrecision;
        }

        /// <summary>
        /// Adds the new values to the stored total; with no new values it returns the stored total.
        /// </summary>
        private static decimal CalculateSum(List<decimal> values, InterimStatisticResult existingInterimStatisticResult)
        {
            var sum = CalculateSum(values);

            sum += existingInterimStatisticResult.TotalSum;

            return sum;
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", 
            Justification = "Want to use .Foreach.")]
        protected static decimal CalculateSum(List<decimal> values)
        {
            decimal sum = 0m;
            values.ForEach(weight => sum += weight);
            return sum;
        }

        /// <summary>
        /// DefaultIfEmpty keeps Min from throwing on an empty list and lets the stored minimum win.
        /// For example, no new values and a stored 9.8 give 9.8, while a new 9.7 gives 9.7.
        /// </summary>
        private static decimal CalculateMinimum(List<decimal> values, InterimStatisticResult existingInterimStatisticResult)
        {
            return Math.Min(values.DefaultIfEmpty(decimal.MaxValue).Min(), existingInterimStatisticResult.Minimum);
        }

        /// <summary>
        /// Mirrors CalculateMinimum, with decimal.MinValue as the default for an empty list.
        /// </summary>
        private static decimal CalculateMaximum(List<decimal> values, InterimStatisticResult existingInterimStatisticResult)
        {
            return Math.Max(values.DefaultIfEmpty(decimal.MinValue).Max(), existingInterimStatisticResult.Maximum);
        }

        /// <summary>
        /// Precondition: a nonzero count, since decimal division by zero throws
        /// DivideByZeroException.
        /// </summary>
        protected static decimal? CalculateAverage(decimal sum, int numberOfItemsUsedForStatistics)
        {
            var average = sum / numberOfItemsUsedForStatistics;
            return average;
        }

        protected static decimal? CalculateRange(decimal? minimum, decimal? maximum)
        {
            if (minimum != null && maximum != null)
            {
                var range = maximum.Value - minimum.Value;
                return range;
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the mean from the shifted sums as first weight plus average delta. For example,
        /// 10.2 + 0.3 / 3 = 10.3.
        /// </summary>
        private static decimal? CalculateMean(decimal firstWeight, decimal sumOfDelta, int numberOfItemUsedForStatistics)
        {
            var mean = firstWeight + sumOfDelta / numberOfItemUsedForStatistics;
            return mean;
        }

        /// <summary>
        /// Sample standard deviation from shifted sums: sqrt((SumOfDeltaSquare - SumOfDelta squared
        /// / n) / (n - 1)). Shifting by the first weight keeps the terms small, so the subtraction
        /// cancels fewer digits than raw sums of squares would. It needs n &gt; 1: with n = 1 the
        /// division gives a non-finite double, and casting that to decimal throws
        /// OverflowException.
        /// </summary>
        private static decimal? CalculateStandardDeviation(double sumOfDelta, double sumOfDeltaSquare, int numberOfItemUsedForStatistics)
        {
            var sumOfDeltaSquared = sumOfDelta * sumOfDelta;
            var standardDeviation = (decimal)Math.Sqrt(
                   (sumOfDeltaSquare - sumOfDeltaSquared / numberOfItemUsedForStatistics) / (numberOfItemUsedForStatistics - 1));

            return standardDeviation;
        }

        /// <summary>
        /// Returns the standard deviation as a percentage of the mean, or null when the mean is 0
        /// so that no division by zero occurs. For example, standard deviation 0.1 and mean 10.3
        /// give about 0.97.
        /// </summary>
        private static decimal? CalculateRelativeStandardDeviation(decimal firstWeight,
            decimal sumOfDelta, decimal sumOfDeltaSquare, int numberOfItemUsedForStatistics)
        {
            var mean = CalculateMean(firstWeight, sumOfDelta, numberOfItemUsedForStatistics);

            if (mean == 0 && mean != null)
            {
                return null;
            }
            var standardDeviation =
                   CalculateStandardDeviation((double)sumOfDelta, (double)sumOfDeltaSquare, numberOfItemUsedForStatistics);
            var relativeStandardDeviation = standardDeviation / mean;
            

            if (null == relativeStandardDeviation)
            {
                return null;
            }

            return relativeStandardDeviation * 100;
        }

        /// <summary>
        /// Adds each new value's difference from the first weight to the stored sum; the first
        /// value itself contributes 0.
        /// </summary>
        private static decimal CalculateSumOfDelta(decimal firstNetWeight,
            List<decimal> values, InterimStatisticResult existingInterimStatisticResult)
        {
            decimal sumOfDelta = 0m;
            values.ForEach(weight =>
            {
                var delta = weight - firstNetWeight; sumOfDelta += delta;
            });
            sumOfDelta += existingInterimStatisticResult.SumOfDelta;
            return sumOfDelta;
        }

        /// <summary>
        /// Same as CalculateSumOfDelta but adds squared differences, so no term is negative.
        /// </summary>
        private static decimal CalculateSumOfDeltaSquare(decimal firstNetWeight,
            List<decimal> values, InterimStatisticResult existingInterimStatisticResult)
        {
            decimal sumOfDeltaSquare = 0m;

            values.ForEach(weight =>
            {
                var delta = weight - firstNetWeight;
                var deltaSquare = delta * delta;
                sumOfDeltaSquare += deltaSquare;
            });

            sumOfDeltaSquare += existingInterimStatisticResult.SumOfDeltaSquare;

            return sumOfDeltaSquare;
        }

        /// <summary>
        /// Returns null when the first item has no lower tolerance, so the count stays unknown.
        /// Otherwise it counts items whose InTolerance is exactly false (null is not counted) and
        /// whose net weight value is below the first item's target value; a null target matches no
        /// item and gives 0. It relies on a non-empty list whose items share the first item's
        /// target, which the comparability check before it ensures.
        /// </summary>
        private static int? CalculateNumberOfItemsBelowLowerToleranceSummary(ICollection<IWeighingResultItem> items)
        {
            var firstItem = items.First();
            if (firstItem.LowerTolerance == null)
            {
                return null;
            }

            var targetWeight = items.First().TargetWeight;
            var targetWeightValue = targetWeight != null ? (decimal?)targetWeight.Value : null;

            int numberOfItemsBelowLowerToleranceSummary = items.Count(item =>
                item.InTolerance == false &&
                item.Result.NetWeight.Value < targetWeightValue &&
                targetWeightValue != null);

            return numberOfItemsBelowLowerToleranceSummary;
        }

        /// <summary>
        /// Mirrors the lower count: it counts out-of-tolerance items whose net weight value is
        /// above the target, or returns null when the first item has no upper tolerance.
        /// </summary>
        private static int? CalculateNumberOfItemsAboveUpperToleranceSummary(ICollection<IWeighingResultItem> items)
        {
            var firstItem = items.First();
            if (firstItem.UpperTolerance == null)
            {
                return null;
            }

            var targetWeight = items.First().TargetWeight;
            var targetWeightValue = targetWeight != null ? (decimal?)targetWeight.Value : null;

            int numberOfItemsAboveUpperToleranceSummary = items.Count(item =>
                item.InTolerance == false &&
                item.Result.NetWeight.Value > targetWeightValue &&
                targetWeightValue != null);

            return numberOfItemsAboveUpperToleranceSummary;
        }

        /// <summary>
        /// Running aggregate shaped like a BatchStatistic row, so the converter can move it to and
        /// from storage. The calculation here sets the count, precision, sums, extremes, first
        /// weight and the two first-tolerance counters. The other fields are only carried by the
        /// converter, and because the merge starts from a fresh result, their stored values survive
        /// a batch update only if an override copies them from the existing result.
        /// </summary>
        protected class InterimStatisticResult
        {
            /// <summary>
            /// StartTime begins at DateTime.MaxValue and EndTime keeps default(DateTime), which is
            /// DateTime.MinValue. A bare instance therefore carries the same date sentinels that
            /// ConvertFromTo maps to null.
            /// </summary>
            public InterimStatisticResult()
            {
                StartTime = DateTime.MaxValue;
            }

            public int NumberOfItemsUsedForStatistics { get; set; }
            public int SmallestPrecision { get; set; }
            public decimal TotalSum { get; set; }
            public decimal Minimum { get; set; }
            public decimal Maximum { get; set; }
            public decimal? FirstWeight { get; set; }
            public decimal SumOfDelta { get; set; }
            public decimal SumOfDeltaSquare { get; set; }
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
            public DateTime StartTime { get; set; }
            public DateTime EndTime { get; set; }
            public int TaskCount { get; set; }
        }

       
        /// <summary>
        /// Maps between the stored entity and the interim result. Null stored values become the
        /// same sentinels CreateInterimStatisticResult uses, and ConvertFromTo maps the date
        /// sentinels back to null.
        /// </summary>
        private static class BatchStatisticEntryToInterimStatisticResultConverter
        {
            public static InterimStatisticResult ConvertTo(BatchStatistic entity)
            {
                var interimStatisticResult = new InterimStatisticResult();

                // Convert.ToInt32 turns a null stored count into 0.
                interimStatisticResult.NumberOfItemsUsedForStatistics = 
                    Convert.ToInt32(entity.NumberOfUsedResults, CultureInfo.InvariantCulture);

                // A missing precision becomes the unset sentinel int.MaxValue, which
                // GetSmallestPrecisionUsedForStatistics recognises as not set.
                interimStatisticResult.SmallestPrecision = 
                    Convert.ToInt32(entity.SmallestPrecision ?? int.MaxValue, CultureInfo.InvariantCulture);

                interimStatisticResult.TotalSum = entity.TotalSum ?? 0;
                interimStatisticResult.Minimum = entity.Minimum ?? decimal.MaxValue;
                interimStatisticResult.Maximum = entity.Maximum ?? decimal.MinValue;
                interimStatisticResult.FirstWeight = entity.FirstWeight;
                interimStatisticResult.SumOfDelta = entity.DeltaSum ?? 0;
                interimStatisticResult.SumOfDeltaSquare = entity.DeltaSquareSum ?? 0;

                if (entity.NumberAboveUpperTolerance != null)
                {
                    interimStatisticResult.NumberOfItemsAboveSecondUpperTolerance =
                        Convert.ToInt32(entity.NumberAboveUpperTolerance, CultureInfo.InvariantCulture);
                }

                if (entity.NumberAboveFirstUpperTolerance2 != null)
                {
                    interimStatisticResult.NumberOfItemsAboveFirstUpperTolerance2 =
                        Convert.ToInt32(entity.NumberAboveFirstUpperTolerance2, CultureInfo.InvariantCulture);
                }

                if (entity.NumberAboveFirstUpperTolerance1 != null)
                {
                    interimStatisticResult.NumberOfItemsAboveFirstUpperTolerance1 =
                        Convert.ToInt32(entity.NumberAboveFirstUpperTolerance1, CultureInfo.InvariantCulture);
                }

                // The eight nominal counters are read as a group: if any one is set, all eight are
                // converted, and the unset ones become 0 rather than null.
                if (entity.NumberAboveNominal4 != null ||
                    entity.NumberAboveNominal3 != null ||
                    entity.NumberAboveNominal2 != null ||
                    entity.NumberAboveNominal1 != null ||
                    entity.NumberBelowNominal1 != null ||
                    entity.NumberBelowNominal2 != null ||
                    entity.NumberBelowNominal3 != null ||
                    entity.NumberBelowNominal4 != null)
                {
                    interimStatisticResult.NumberOfItemsAboveNominal4 =
                        Convert.ToInt32(entity.NumberAboveNominal4, CultureInfo.InvariantCulture);

                    interimStatisticResult.NumberOfItemsAboveNominal3 =
                        Convert.ToInt32(entity.NumberAboveNominal3, CultureInfo.InvariantCulture);

                    interimStatisticResult.NumberOfItemsAboveNominal2 =
                        Convert.ToInt32(entity.NumberAboveNominal2, CultureInfo.InvariantCulture);

                    interimStatisticResult.NumberOfItemsAboveNominal1 =
                        Convert.ToInt32(entity.NumberAboveNominal1, CultureInfo.InvariantCulture);

                    interimStatisticResult.NumberOfItemsBelowNominal1 =
                        Convert.ToInt32(entity.NumberBelowNominal1, CultureInfo.InvariantCulture);

                    interimStatisticResult.NumberOfItemsBelowNominal2 =
                        Convert.ToInt32(entity.NumberBelowNominal2, CultureInfo.InvariantCulture);

                    interimStatisticResult.NumberOfItemsBelowNominal3 =
                        Convert.ToInt32(entity.NumberBelowNominal3, CultureInfo.InvariantCulture);

                    interimStatisticResult.NumberOfItemsBelowNominal4 =
                        Convert.ToInt32(entity.NumberBelowNominal4, CultureInfo.InvariantCulture);
                }

                if (entity.NumberBelowFirstLowerTolerance1 != null)
                {
                    interimStatisticResult.NumberOfItemsBelowFirstLowerTolerance1 =
                        Convert.ToInt32(entity.NumberBelowFirstLowerTolerance1, CultureInfo.InvariantCulture);
                }

                if (entity.NumberBelowFirstLowerTolerance2 != null)
                {
                    interimStatisticResult.NumberOfItemsBelowFirstLowerTolerance2 =
                        Convert.ToInt32(entity.NumberBelowFirstLowerTolerance2, CultureInfo.InvariantCulture);
                }

                if (entity.NumberBelowLowerTolerance != null)
                {
                    interimStatisticResult.NumberOfItemsBelowSecondLowerTolerance =
                        Convert.ToInt32(entity.NumberBelowLowerTolerance, CultureInfo.InvariantCulture);
                }

                interimStatisticResult.Task1Average = entity.Task1Average;
                interimStatisticResult.Task2Average = entity.Task2Average;
                interimStatisticResult.Task3Average = entity.Task3Average;
                interimStatisticResult.Task4Average = entity.Task4Average;
                interimStatisticResult.Task5Average = entity.Task5Average;
                interimStatisticResult.Task6Average = entity.Task6Average;
                interimStatisticResult.Task7Average = entity.Task7Average;
                interimStatisticResult.Task8Average = entity.Task8Average;
                interimStatisticResult.Task9Average = entity.Task9Average;
                interimStatisticResult.Task10Average = entity.Task10Average;

                interimStatisticResult.Task1Range = entity.Task1Range;
                interimStatisticResult.Task2Range = entity.Task2Range;
                interimStatisticResult.Task3Range = entity.Task3Range;
                interimStatisticResult.Task4Range = entity.Task4Range;
                interimStatisticResult.Task5Range = entity.Task5Range;
                interimStatisticResult.Task6Range = entity.Task6Range;
                interimStatisticResult.Task7Range = entity.Task7Range;
                interimStatisticResult.Task8Range = entity.Task8Range;
                interimStatisticResult.Task9Range = entity.Task9Range;
                interimStatisticResult.Task10Range = entity.Task10Range;

                interimStatisticResult.StartTime = entity.StartDate ?? DateTime.MaxValue;
                interimStatisticResult.EndTime = entity.EndDate ?? DateTime.MinValue;
                interimStatisticResult.TaskCount = Convert.ToInt32(entity.TaskCount, CultureInfo.InvariantCulture);

                return interimStatisticResult;
            }

            /// <summary>
            /// Writes into the given entity and returns the same instance. Counts are widened to
            /// long? and keep null. Minimum, Maximum and SmallestPrecision are written as they are,
            /// so an empty result stores their sentinels, which ConvertTo reads back unchanged.
            /// </summary>
            public static BatchStatistic ConvertFromTo(
                InterimStatisticResult statisticResult,
                BatchStatistic batchStatisticEntity)
            {
                batchStatisticEntity.NumberOfUsedResults = statisticResult.NumberOfItemsUsedForStatistics;
                batchStatisticEntity.SmallestPrecision = statisticResult.SmallestPrecision;

                batchStatisticEntity.TotalSum = statisticResult.TotalSum;
                batchStatisticEntity.Minimum = statisticResult.Minimum;
                batchStatisticEntity.Maximum = statisticResult.Maximum;
                batchStatisticEntity.FirstWeight = statisticResult.FirstWeight;
                batchStatisticEntity.DeltaSum = statisticResult.SumOfDelta;
                batchStatisticEntity.DeltaSquareSum = statisticResult.SumOfDeltaSquare;

                batchStatisticEntity.NumberAboveUpperTolerance =
                    statisticResult.NumberOfItemsAboveSecondUpperTolerance == null
                        ? null
                        : (long?)statisticResult.NumberOfItemsAboveSecondUpperTolerance.Value;

                batchStatisticEntity.NumberAboveFirstUpperTolerance2 =
                    statisticResult.NumberOfItemsAboveFirstUpperTolerance2 == null
                        ? null
                        : (long?)statisticResult.NumberOfItemsAboveFirstUpperTolerance2.Value;

                batchStatisticEntity.NumberAboveFirstUpperTolerance1 =
                    statisticResult.NumberOfItemsAboveFirstUpperTolerance1 == null
                        ? null
                        : (long?)statisticResult.NumberOfItemsAboveFirstUpperTolerance1.Value;
                
                batchStatisticEntity.NumberAboveNominal4 =
                    statisticResult.NumberOfItemsAboveNominal4 == null
                        ? null
                        : (long?)statisticResult.NumberOfItemsAboveNominal4.Value;

                batchStatisticEntity.NumberAboveNominal3 =
                    statisticResult.NumberOfItemsAboveNominal3 == null
                        ? null
                        : (long?)statisticResult.NumberOfItemsAboveNominal3.Value;

                batchStatisticEntity.NumberAboveNominal2 =
                    statisticResult.NumberOfItemsAboveNominal2 == null
                        ? null
                        : (long?)statisticResult.NumberOfItemsAboveNominal2.Value;

                batchStatisticEntity.NumberAboveNominal1 =
                    statisticResult.NumberOfItemsAboveNominal1 == null
                        ? null
                        : (long?)statisticResult.NumberOfItemsAboveNominal1.Value;

                batchStatisticEntity.NumberBelowNominal1 =
                    statisticResult.NumberOfItemsBelowNominal1 == null
                        ? null
                        : (long?)statisticResult.NumberOfItemsBelowNominal1.Value;

                batchStatisticEntity.NumberBelowNominal2 =
                    statisticResult.NumberOfItemsBelowNominal2 == null
                        ? null
                        : (long?)statisticResult.NumberOfItemsBelowNominal2.Value;

                batchStatisticEntity.NumberBelowNominal3 =
                    statisticResult.NumberOfItemsBelowNominal3 == null
                        ? null
                        : (long?)statisticResult.NumberOfItemsBelowNominal3.Value;

                batchStatisticEntity.NumberBelowNominal4 =
                    statisticResult.NumberOfItemsBelowNominal4 == null
                        ? null
                        : (long?)statisticResult.NumberOfItemsBelowNominal4.Value;

                batchStatisticEntity.NumberBelowFirstLowerTolerance1 =
                    statisticResult.NumberOfItemsBelowFirstLowerTolerance1 == null
                        ? null
                        : (long?)statisticResult.NumberOfItemsBelowFirstLowerTolerance1.Value;

                batchStatisticEntity.NumberBelowFirstLowerTolerance2 =
                    statisticResult.NumberOfItemsBelowFirstLowerTolerance2 == null
                        ? null
                        : (long?)statisticResult.NumberOfItemsBelowFirstLowerTolerance2.Value;

                batchStatisticEntity.NumberBelowLowerTolerance =
                    statisticResult.NumberOfItemsBelowSecondLowerTolerance == null
                        ? null
                        : (long?)statisticResult.NumberOfItemsBelowSecondLowerTolerance.Value;
                
                batchStatisticEntity.Task1Average = statisticResult.Task1Average;
                batchStatisticEntity.Task2Average = statisticResult.Task2Average;
                batchStatisticEntity.Task3Average = statisticResult.Task3Average;
                batchStatisticEntity.Task4Average = statisticResult.Task4Average;
                batchStatisticEntity.Task5Average = statisticResult.Task5Average;
                batchStatisticEntity.Task6Average = statisticResult.Task6Average;
                batchStatisticEntity.Task7Average = statisticResult.Task7Average;
                batchStatisticEntity.Task8Average = statisticResult.Task8Average;
                batchStatisticEntity.Task9Average = statisticResult.Task9Average;
                batchStatisticEntity.Task10Average = statisticResult.Task10Average;

                batchStatisticEntity.Task1Range = statisticResult.Task1Range;
                batchStatisticEntity.Task2Range = statisticResult.Task2Range;
                batchStatisticEntity.Task3Range = statisticResult.Task3Range;
                batchStatisticEntity.Task4Range = statisticResult.Task4Range;
                batchStatisticEntity.Task5Range = statisticResult.Task5Range;
                batchStatisticEntity.Task6Range = statisticResult.Task6Range;
                batchStatisticEntity.Task7Range = statisticResult.Task7Range;
                batchStatisticEntity.Task8Range = statisticResult.Task8Range;
                batchStatisticEntity.Task9Range = statisticResult.Task9Range;
                batchStatisticEntity.Task10Range = statisticResult.Task10Range;

                // Date sentinels become null again, so the record stores no start or end rather
                // than an extreme date.
                batchStatisticEntity.StartDate = statisticResult.StartTime == DateTime.MaxValue
                    ? null
                    : (DateTime?)statisticResult.StartTime;

                batchStatisticEntity.EndDate = statisticResult.EndTime == DateTime.MinValue
                    ? null
                    : (DateTime?)statisticResult.EndTime;

                batchStatisticEntity.TaskCount = statisticResult.TaskCount;

                return batchStatisticEntity;
            }
        }
    }
}
