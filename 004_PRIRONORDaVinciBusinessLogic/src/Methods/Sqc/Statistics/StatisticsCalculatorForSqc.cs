/*
 * Computes the SQC-specific parts of weighing statistics, both for a single task and for a batch
 * spanning many tasks, by overriding hooks of the StatisticsCalculator base class. Each
 * calculation step first copies the existing interim result's counters and task data into the new
 * interim result. It then adds what the passed items contribute: fourteen tolerance-band counters,
 * a ten-slot ring of per-task averages and ranges, and the start and end times. The populate steps
 * turn an interim result into statistics data. They sum the bands into above, in and below
 * tolerance summaries with percentages, and for batch data they reorder the ring of task values
 * oldest first. Unit, custom unit and the SQC weighing-in calculator are instance state set by
 * InitSqcStatisticsCalculator. The task factory calls it at once, while batch users must reach it
 * through InitBatchStatisticsCalculator before any calculation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc.Statistics {
    /// <summary>
    /// One class serves both the task and the batch interfaces; which mode an instance is in
    /// depends only on whether it was built with a batch statistics access service.
    /// </summary>
    public class StatisticsCalculatorForSqc : StatisticsCalculator, ITaskStatisticsCalculatorForSqc, IBatchStatisticsCalculatorForSqc {
        private readonly ISqcWeighingInCalculatorFactory _weighingInCalculatorFactory;
        /// <summary>
        /// True only for instances created through CreateBatchStatisticsCalculatorForSqc, since
        /// that is the only path that passes a non-null access service; it changes the
        /// comparability answer in AreAnyItemsNotComparableForTolerances.
        /// </summary>
        private readonly bool _isBatchStatistics;

        /// <summary>
        /// These three fields stay null or default until InitSqcStatisticsCalculator runs;
        /// GetWeightUnit, GetCustomUnitDefinition and the tolerance-band counting all read them.
        /// </summary>
        private WeightUnit _weightUnit;
        private CustomUnitDefinition _customUnitDefinition;
        private ISqcWeighingInCalculator _weighingInCalculator;

        protected StatisticsCalculatorForSqc(ISqcWeighingInCalculatorFactory weighingInCalculatorFactory,
            IStatisticsDataFactory statisticsDataFactory,
            IBatchStatisticsAccessService batchStatisticsAccessService,
            ILoadcellSettings loadcellSettings)
            : base(statisticsDataFactory, batchStatisticsAccessService, loadcellSettings) {
            // Batch mode is inferred from the service argument rather than passed explicitly, so
            // the two factory methods below are what fix the mode.
            _isBatchStatistics = batchStatisticsAccessService != null;
            _weighingInCalculatorFactory = weighingInCalculatorFactory;
        }

        /// <summary>
        /// Task calculators are usable immediately because unit, custom unit and weighing-in
        /// calculator are initialized here before the instance is returned.
        /// </summary>
        public static StatisticsCalculatorForSqc CreateTaskStatisticsCalculatorForSqc(ISqcWeighingInCalculatorFactory weighingInCalculatorFactory, IStatisticsDataFactory statisticsDataFactory,
            ILoadcellSettings loadcellSettings, WeightUnit defaultWeightUnit, CustomUnitDefinition defaultCustomUnitDefinition) {
            var result = new StatisticsCalculatorForSqc(weighingInCalculatorFactory, statisticsDataFactory, null, loadcellSettings);
            result.InitSqcStatisticsCalculator(defaultWeightUnit, defaultCustomUnitDefinition);
            return result;
        }

        /// <summary>
        /// Unlike the task factory, this leaves unit, custom unit and the weighing-in calculator
        /// unset; InitBatchStatisticsCalculator has to be called before any statistics are
        /// calculated, or the band counting dereferences a null calculator.
        /// </summary>
        public static StatisticsCalculatorForSqc CreateBatchStatisticsCalculatorForSqc(ISqcWeighingInCalculatorFactory weighingInCalculatorFactory, IStatisticsDataFactory statisticsDataFactory,
            IBatchStatisticsAccessService batchStatisticsAccessService, ILoadcellSettings loadcellSettings) {

            return new StatisticsCalculatorForSqc(weighingInCalculatorFactory, statisticsDataFactory, batchStatisticsAccessService, loadcellSettings);
        }

        /// <summary>
        /// Batch initialization and task reinitialization share one routine, so both replace the
        /// stored units and the weighing-in calculator in the same way.
        /// </summary>
        public override void InitBatchStatisticsCalculator(WeightUnit defaultWeightUnit, CustomUnitDefinition defaultCustomUnitDefinition) {
            InitSqcStatisticsCalculator(defaultWeightUnit, defaultCustomUnitDefinition);
        }

        public override void ReinitializeTaskStatisticsCalculator(WeightUnit defaultWeightUnit, CustomUnitDefinition defaultCustomUnitDefinition) {
            InitSqcStatisticsCalculator(defaultWeightUnit, defaultCustomUnitDefinition);
        }

        /// <summary>
        /// Every call asks the factory for a new weighing-in calculator, so any configuration
        /// applied to the previous one by CalculateToleranceBands is discarded; the calculator is
        /// also returned so callers can work with the same instance this class uses.
        /// </summary>
        protected ISqcWeighingInCalculator InitSqcStatisticsCalculator(WeightUnit defaultWeightUnit, CustomUnitDefinition defaultCustomUnitDefinition) {
            _weightUnit = defaultWeightUnit;
            _customUnitDefinition = defaultCustomUnitDefinition;
            _weighingInCalculator = _weighingInCalculatorFactory.CreateSqcWeighingInCalculator();
            return _weighingInCalculator;
        }

        /// <summary>
        /// Every item must be an ISqcWeighingItem, otherwise the cast throws InvalidCastException;
        /// the statistic values are the net weights excluding packaging tare, not gross or plain
        /// net.
        /// </summary>
        protected override ICollection<ValueWithPrecision> GetValuesWithPrecision(ICollection<IWeighingResultItem> weighingResultItems) {
            var result = weighingResultItems.Select(item => (ValueWithPrecision) ((ISqcWeighingItem) item).NetExcludingPackagingTare).ToList();
            return result;
        }

        /// <summary>
        /// A null item passes the cast as null and the null-conditional skips the check, so null
        /// simply yields the stored unit.
        /// </summary>
        protected override WeightUnit? GetWeightUnit(IWeighingResultItem item) {
            var itemAsSqcItem = (ISqcWeighingItem) item;
            var netExcludingPackagingTare = itemAsSqcItem?.NetExcludingPackagingTare;
            // All items of one statistic must share the unit fixed at initialization; a single
            // item weighed in another unit aborts the calculation instead of being converted.
            if (netExcludingPackagingTare != null && netExcludingPackagingTare.Unit != _weightUnit) {
                var message = StringHelper.Format("Weight unit must not change (item.NetExcludingPackagingTare.Unit = {0}, _weightUnit = {1}",
                    netExcludingPackagingTare.Unit, _weightUnit);
                throw new NotSupportedException(message);
            }

            return _weightUnit;
        }

        protected override CustomUnitDefinition GetCustomUnitDefinition(IWeighingResultItem item) {
            // The custom unit is compared by name only, and an item without a custom unit is
            // accepted and given the stored definition.
            if (item != null && item.CustomUnit != null && item.CustomUnit.Name != _customUnitDefinition.Name) {
                var message = StringHelper.Format("Name of custom unit must not change (item.CustomUnit.Name = {0}, _customUnitDefinition.Name = {1})",
                    item.CustomUnit.Name, _customUnitDefinition.Name);
                throw new NotSupportedException(message);
            }

            return _customUnitDefinition;
        }

        /// <summary>
        /// Adds the current items' tolerance-band counts on top of the counts carried over from the
        /// existing interim result.
        /// </summary>
        protected override InterimStatisticResult CalculateToleranceStatistics(InterimStatisticResult newInterimStatisticResult,
            InterimStatisticResult existingInterimStatisticResult, ICollection<IWeighingResultItem> weighingResultItemsToConsider) {
            // The copy runs before the empty check so that an empty item list still returns the
            // existing counts instead of an interim result with unset counters.
            newInterimStatisticResult = CalculateNewToleranceDataInterimResultBasedOnExisting(newInterimStatisticResult, existingInterimStatisticResult);
            // ToList forces the lazy Cast, so any item that is not an IInternalSqcWeighingItem
            // throws here, before the empty check.
            var sqcWeighingItems = weighingResultItemsToConsider.Cast<IInternalSqcWeighingItem>().ToList();
            var firstSqcWeighingItem = (ISqcWeighingItem) weighingResultItemsToConsider.FirstOrDefault();
            // With no items the band counting would fail on First inside CalculateToleranceBands,
            // so the carried-over counts are returned unchanged.
            if (firstSqcWeighingItem == null) {
                return newInterimStatisticResult;
            }

            // Example: existing NumberOfItemsBelowNominal1 of 5 plus 2 new items in that band
            // gives 7.
            newInterimStatisticResult = CalculateNumberOfItemsInEachToleranceBand(newInterimStatisticResult, sqcWeighingItems);
            return newInterimStatisticResult;
        }

        /// <summary>
        /// Copies the ring of task averages and ranges, the task count and the time span, then adds
        /// this call's items as one task.
        /// </summary>
        protected override InterimStatisticResult CalculateSpecificStatisticsPart(InterimStatisticResult newInterimStatisticResult, 
            InterimStatisticResult existingInterimStatisticResult, ICollection<IWeighingResultItem> weighingResultItemsToConsider) {
            newInterimStatisticResult = CalculateNewTaskDataInterimResultBasedOnExisting(newInterimStatisticResult, existingInterimStatisticResult);
            // As above, ToList makes any non-SQC item throw InvalidCastException at this point.
            var sqcWeighingItems = weighingResultItemsToConsider.Cast<ISqcWeighingItem>().ToList();
            var firstSqcWeighingItem = (ISqcWeighingItem)weighingResultItemsToConsider.FirstOrDefault();
            if(firstSqcWeighingItem == null) {
                return newInterimStatisticResult;
            }

            // The task average and range are written into the ring slot for TaskCount + 1, but
            // TaskCount itself is not incremented in this step; PopulateSpecificStatisticsPart
            // compensates for that.
            newInterimStatisticResult = CalculateCurrentTaskAverageAndRangeBasedOnFilteredItems(newInterimStatisticResult, weighingResultItemsToConsider);
            // Start and end times only widen the existing span; they never narrow it.
            newInterimStatisticResult = CalculateStartTimeBasedOnFilteredItems(newInterimStatisticResult, sqcWeighingItems);
            newInterimStatisticResult = CalculateEndTimeBasedOnFilteredItems(newInterimStatisticResult, sqcWeighingItems);
            return newInterimStatisticResult;
        }

        /// <summary>
        /// First throws InvalidOperationException when no templates are given; only the first
        /// template is inspected, so mixed template lists are judged by that one.
        /// </summary>
        protected override bool AreAnyItemsNotComparableForTolerances(ICollection<IWeighingResultItem> items, IList<IWeighingItemTemplate> itemTemplates) {
            var firstItemTemplate = itemTemplates.First() as ISqcWeighingItemTemplate;
            if(firstItemTemplate == null) {
                return true;
            }

            // A non-SQC template is always reported as not comparable; for an SQC template, only
            // batch statistics whose template uses the average as nominal are excluded, since task
            // statistics return false whatever that flag says.
            return _isBatchStatistics && firstItemTemplate.UsesAverageAsNominal;
        }

        /// <summary>
        /// Produces one average and one range for the whole item collection, treating all of it as
        /// one task, and stores them in the ring slot chosen from the interim task count.
        /// </summary>
        private static InterimStatisticResult CalculateCurrentTaskAverageAndRangeBasedOnFilteredItems(InterimStatisticResult currentInterimStatisticResult, 
            ICollection<IWeighingResultItem> sqcWeighingItems) {

            // The caller only reaches this with at least one item, so the divisor is positive and
            // the MaxValue and MinValue seeds below are always replaced by real weights.
            var consideredTaskCount = sqcWeighingItems.Count;
            decimal weightSum = 0;
            decimal minWeight = decimal.MaxValue;
            decimal maxWeight = decimal.MinValue;
            foreach(var item in sqcWeighingItems) {
                // Uses the same net-excluding-packaging-tare value as GetValuesWithPrecision, so
                // the per-task figures match the overall statistic values.
                var valueWithPrecision = (ValueWithPrecision) ((ISqcWeighingItem) item).NetExcludingPackagingTare;
                var calculationValue = valueWithPrecision.Value;
                weightSum += calculationValue;
                minWeight = Math.Min(minWeight, calculationValue);
                maxWeight = Math.Max(maxWeight, calculationValue);
            }

            // Example: weights 10.2, 10.5 and 9.9 give a sum of 30.6 over three items, with
            // minimum 9.9 and maximum 10.5 passed on for the range.
            var currentTaskAverageWeight = CalculateAverage(weightSum, consideredTaskCount);
            var currentTaskRange = CalculateRange(minWeight, maxWeight);

            // The slot cycles with period ten, so only the last ten tasks are kept. TaskCount 0
            // writes Task1, TaskCount 9 writes Task10 (10 % 10 = 0), and TaskCount 10 overwrites
            // Task1 (11 % 10 = 1).
            var tempTaskCount = currentInterimStatisticResult.TaskCount + 1;
            // The cases 0 to 9 cover every remainder of a positive count, so each call overwrites
            // exactly one pair of average and range.
            switch((tempTaskCount) % 10) {
                case 1:
                    currentInterimStatisticResult.Task1Average = currentTaskAverageWeight;
                    currentInterimStatisticResult.Task1Range = currentTaskRange;
                    break;
                case 2:
                    currentInterimStatisticResult.Task2Average = currentTaskAverageWeight;
                    currentInterimStatisticResult.Task2Range = currentTaskRange;
                    break;
                case 3:
                    currentInterimStatisticResult.Task3Average = currentTaskAverageWeight;
                    currentInterimStatisticResult.Task3Range = currentTaskRange;
                    break;
                case 4:
                    currentInterimStatisticResult.Task4Average = currentTaskAverageWeight;
                    currentInterimStatisticResult.Task4Range = currentTaskRange;
                    break;
                case 5:
                    currentInterimStatisticResult.Task5Average = currentTaskAverageWeight;
                    currentInterimStatisticResult.Task5Range = currentTaskRange;
                    break;
                case 6:
                    currentInterimStatisticResult.Task6Average = currentTaskAverageWeight;
                    currentInterimStatisticResult.Task6Range = currentTaskRange;
                    break;
                case 7:
                    currentInterimStatisticResult.Task7Average = currentTaskAverageWeight;
                    currentInterimStatisticResult.Task7Range = currentTaskRange;
                    break;
                case 8:
                    currentInterimStatisticResult.Task8Average = currentTaskAverageWeight;
                    currentInterimStatisticResult.Task8Range = currentTaskRange;
                    break;
                case 9:
                    currentInterimStatisticResult.Task9Average = currentTaskAverageWeight;
                    currentInterimStatisticResult.Task9Range = currentTaskRange;
                    break;
                case 0:
                    currentInterimStatisticResult.Task10Average = currentTaskAverageWeight;
                    currentInterimStatisticResult.Task10Range = currentTaskRange;
                    break;
            }

            return currentInterimStatisticResult;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected override void PopulateSpecificStatisticsPart(ICollection<IWeighingResultItem> weighingResultItems, IInternalStatisticsData statisticsData, InterimStatisticResult existingInterimStatisticResult) {
            // Time span and task count come from the interim result, while the per-task ring is
            // only copied for batch statistics data.
            statisticsData.StartTime = existingInterimStatisticResult.StartTime;
            statisticsData.EndTime = existingInterimStatisticResult.EndTime;
            // TaskCount is incremented here to account for the task whose values were stored in
            // slot TaskCount + 1 but not counted in the interim result.
            statisticsData.TaskCount = existingInterimStatisticResult.TaskCount + 1;
            var batchStatisticsData = statisticsData as IInternalBatchStatisticsData;
            if (batchStatisticsData != null) {
                // Unlike TaskCount above, this adds one only when items exist, because an empty
                // call wrote no ring slot. The value then tells RotateTaskIndex how far the ring
                // has wrapped.
                var correctedTaskCount = existingInterimStatisticResult.TaskCount + (weighingResultItems.Any() ? 1 : 0);

                // Both mappings key the ring slots by remainder, with Task10 under key 0, matching
                // the switch in CalculateCurrentTaskAverageAndRangeBasedOnFilteredItems.
                var averageMapping = GetTaskAverageMapping(existingInterimStatisticResult);
                var rangeMapping = GetTaskRangeMapping(existingInterimStatisticResult);

                // Output position 1 receives the oldest retained task and position 10 the newest.
                // With 13 tasks, positions 1 to 7 read slots 4 to 10 (tasks 4 to 10), and
                // positions 8 to 10 read slots 1 to 3 (tasks 11 to 13).
                batchStatisticsData.Task1Average = averageMapping[RotateTaskIndex(correctedTaskCount, 1)];
                batchStatisticsData.Task2Average = averageMapping[RotateTaskIndex(correctedTaskCount, 2)];
                batchStatisticsData.Task3Average = averageMapping[RotateTaskIndex(correctedTaskCount, 3)];
                batchStatisticsData.Task4Average = averageMapping[RotateTaskIndex(correctedTaskCount, 4)];
                batchStatisticsData.Task5Average = averageMapping[RotateTaskIndex(correctedTaskCount, 5)];
                batchStatisticsData.Task6Average = averageMapping[RotateTaskIndex(correctedTaskCount, 6)];
                batchStatisticsData.Task7Average = averageMapping[RotateTaskIndex(correctedTaskCount, 7)];
                batchStatisticsData.Task8Average = averageMapping[RotateTaskIndex(correctedTaskCount, 8)];
                batchStatisticsData.Task9Average = averageMapping[RotateTaskIndex(correctedTaskCount, 9)];
                batchStatisticsData.Task10Average = averageMapping[RotateTaskIndex(correctedTaskCount, 10)];

                // Ranges use the same rotation as averages, so TaskNAverage and TaskNRange always
                // describe the same task.
                batchStatisticsData.Task1Range = rangeMapping[RotateTaskIndex(correctedTaskCount, 1)];
                batchStatisticsData.Task2Range = rangeMapping[RotateTaskIndex(correctedTaskCount, 2)];
                batchStatisticsData.Task3Range = rangeMapping[RotateTaskIndex(correctedTaskCount, 3)];
                batchStatisticsData.Task4Range = rangeMapping[RotateTaskIndex(correctedTaskCount, 4)];
                batchStatisticsData.Task5Range = rangeMapping[RotateTaskIndex(correctedTaskCount, 5)];
                batchStatisticsData.Task6Range = rangeMapping[RotateTaskIndex(correctedTaskCount, 6)];
                batchStatisticsData.Task7Range = rangeMapping[RotateTaskIndex(correctedTaskCount, 7)];
                batchStatisticsData.Task8Range = rangeMapping[RotateTaskIndex(correctedTaskCount, 8)];
                batchStatisticsData.Task9Range = rangeMapping[RotateTaskIndex(correctedTaskCount, 9)];
                batchStatisticsData.Task10Range = rangeMapping[RotateTaskIndex(correctedTaskCount, 10)];
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected override void PopulateToleranceStatisticsData(IInternalStatisticsData statisticsData,
                                                                InterimStatisticResult existingInterimStatisticResult, IList<IWeighingItemTemplate> itemTemplates) {
            // The cast throws InvalidCastException for a non-SQC first template and First throws
            // on an empty list; only the first template's tolerances decide how bands are grouped.
            var itemTemplate = (ISqcWeighingItemTemplate)itemTemplates.First();
            // Summaries are reset before grouping: the outside-tolerance summaries stay null when
            // the template lacks the matching tolerance, while the in-tolerance summary starts at
            // 0 because bands are added to it below.
            statisticsData.NumberOfItemsAboveUpperToleranceSummary = null;
            statisticsData.NumberOfItemsAboveFirstUpperToleranceSummary = null;
            statisticsData.NumberOfItemsInToleranceSummary = 0;
            statisticsData.NumberOfItemsBelowLowerToleranceSummary = null;
            statisticsData.NumberOfItemsBelowFirstLowerToleranceSummary = null;

            // With a second upper tolerance, only the band above it counts as above upper
            // tolerance, and the two bands between first and second upper tolerance form their own
            // summary.
            if (itemTemplate.SecondUpperTolerance != null) {
                statisticsData.NumberOfItemsAboveUpperToleranceSummary = existingInterimStatisticResult.NumberOfItemsAboveSecondUpperTolerance;
                statisticsData.NumberOfItemsAboveFirstUpperToleranceSummary = existingInterimStatisticResult.NumberOfItemsAboveFirstUpperTolerance1 +
                                                                              existingInterimStatisticResult.NumberOfItemsAboveFirstUpperTolerance2;
            }
            else if(itemTemplate.UpperTolerance != null) {
                // With only a first upper tolerance, all three outer upper bands are combined into
                // the above-upper summary, and the first-upper summary stays null.
                statisticsData.NumberOfItemsAboveUpperToleranceSummary = existingInterimStatisticResult.NumberOfItemsAboveSecondUpperTolerance +
                                                                         existingInterimStatisticResult.NumberOfItemsAboveFirstUpperTolerance1 +
                                                                         existingInterimStatisticResult.NumberOfItemsAboveFirstUpperTolerance2;
            }
            else {
                // Without any upper tolerance, items in the outer upper bands cannot be out of
                // tolerance, so they are counted as in tolerance.
                statisticsData.NumberOfItemsInToleranceSummary = statisticsData.NumberOfItemsInToleranceSummary +
                                                                 (existingInterimStatisticResult.NumberOfItemsAboveSecondUpperTolerance +
                                                                 existingInterimStatisticResult.NumberOfItemsAboveFirstUpperTolerance1 +
                                                                 existingInterimStatisticResult.NumberOfItemsAboveFirstUpperTolerance2);
            }

            // The eight bands around nominal always count as in tolerance. Because the counts are
            // nullable, a null in any term makes the lifted sum null, and the in-tolerance
            // percentage then becomes null too.
            statisticsData.NumberOfItemsInToleranceSummary = statisticsData.NumberOfItemsInToleranceSummary + (existingInterimStatisticResult.NumberOfItemsAboveNominal1 +
                                                             existingInterimStatisticResult.NumberOfItemsAboveNominal2 +
                                                             existingInterimStatisticResult.NumberOfItemsAboveNominal3 +
                                                             existingInterimStatisticResult.NumberOfItemsAboveNominal4 +
                                                             existingInterimStatisticResult.NumberOfItemsBelowNominal1 +
                                                             existingInterimStatisticResult.NumberOfItemsBelowNominal2 +
                                                             existingInterimStatisticResult.NumberOfItemsBelowNominal3 +
                                                             existingInterimStatisticResult.NumberOfItemsBelowNominal4);

            // The lower side mirrors the upper side: with a second lower tolerance, only the band
            // below it is below lower tolerance, and the two intermediate bands form the
            // first-lower summary.
            if (itemTemplate.SecondLowerTolerance != null) {
                statisticsData.NumberOfItemsBelowLowerToleranceSummary = existingInterimStatisticResult.NumberOfItemsBelowSecondLowerTolerance;
                statisticsData.NumberOfItemsBelowFirstLowerToleranceSummary = existingInterimStatisticResult.NumberOfItemsBelowFirstLowerTolerance1 +
                                                                              existingInterimStatisticResult.NumberOfItemsBelowFirstLowerTolerance2;
            }
            else if(itemTemplate.LowerTolerance != null) {
                // Only a first lower tolerance is defined, so all three outer lower bands go into
                // the below-lower summary.
                statisticsData.NumberOfItemsBelowLowerToleranceSummary = existingInterimStatisticResult.NumberOfItemsBelowSecondLowerTolerance +
                                                                         existingInterimStatisticResult.NumberOfItemsBelowFirstLowerTolerance1 +
                                                                         existingInterimStatisticResult.NumberOfItemsBelowFirstLowerTolerance2;
            }
            else {
                // Without any lower tolerance, the outer lower bands are added to the in-tolerance
                // summary instead.
                statisticsData.NumberOfItemsInToleranceSummary = statisticsData.NumberOfItemsInToleranceSummary + (existingInterimStatisticResult.NumberOfItemsBelowSecondLowerTolerance +
                                                                 existingInterimStatisticResult.NumberOfItemsBelowFirstLowerTolerance1 +
                                                                 existingInterimStatisticResult.NumberOfItemsBelowFirstLowerTolerance2);
            }

            // Besides the grouped summaries, all fourteen raw band counts are exposed unchanged.
            statisticsData.NumberOfItemsAboveSecondUpperTolerance = existingInterimStatisticResult.NumberOfItemsAboveSecondUpperTolerance;
            statisticsData.NumberOfItemsAboveFirstUpperTolerance2 = existingInterimStatisticResult.NumberOfItemsAboveFirstUpperTolerance2;
            statisticsData.NumberOfItemsAboveFirstUpperTolerance1 = existingInterimStatisticResult.NumberOfItemsAboveFirstUpperTolerance1;
            statisticsData.NumberOfItemsAboveNominal4 = existingInterimStatisticResult.NumberOfItemsAboveNominal4;
            statisticsData.NumberOfItemsAboveNominal3 = existingInterimStatisticResult.NumberOfItemsAboveNominal3;
            statisticsData.NumberOfItemsAboveNominal2 = existingInterimStatisticResult.NumberOfItemsAboveNominal2;
            statisticsData.NumberOfItemsAboveNominal1 = existingInterimStatisticResult.NumberOfItemsAboveNominal1;
            statisticsData.NumberOfItemsBelowNominal1 = existingInterimStatisticResult.NumberOfItemsBelowNominal1;
            statisticsData.NumberOfItemsBelowNominal2 = existingInterimStatisticResult.NumberOfItemsBelowNominal2;
            statisticsData.NumberOfItemsBelowNominal3 = existingInterimStatisticResult.NumberOfItemsBelowNominal3;
            statisticsData.NumberOfItemsBelowNominal4 = existingInterimStatisticResult.NumberOfItemsBelowNominal4;
            statisticsData.NumberOfItemsBelowFirstLowerTolerance1 = existingInterimStatisticResult.NumberOfItemsBelowFirstLowerTolerance1;
            statisticsData.NumberOfItemsBelowFirstLowerTolerance2 = existingInterimStatisticResult.NumberOfItemsBelowFirstLowerTolerance2;
            statisticsData.NumberOfItemsBelowSecondLowerTolerance = existingInterimStatisticResult.NumberOfItemsBelowSecondLowerTolerance;

            // Percentages are relative to the number of items used for statistics, not to the sum
            // of the band counts.
            var countOfConsideredItems = existingInterimStatisticResult.NumberOfItemsUsedForStatistics;
            // Math.Round with zero digits uses banker's rounding. Example: 3 of 40 items gives
            // 7.5, rounded to 8, while 1 of 8 gives 12.5, rounded to 12. A null summary yields a
            // null percentage.
            statisticsData.PercentageOfItemsAboveUpperToleranceSummary = statisticsData.NumberOfItemsAboveUpperToleranceSummary == null ?
                (int?)null : (int)Math.Round(100d * statisticsData.NumberOfItemsAboveUpperToleranceSummary.Value / countOfConsideredItems, 0);
            statisticsData.PercentageOfItemsInToleranceSummary = statisticsData.NumberOfItemsInToleranceSummary == null ?
                (int?)null : (int)Math.Round(100d * statisticsData.NumberOfItemsInToleranceSummary.Value / countOfConsideredItems, 0);
            statisticsData.PercentageOfItemsBelowLowerToleranceSummary = statisticsData.NumberOfItemsBelowLowerToleranceSummary == null ?
                (int?)null : (int)Math.Round(100d * statisticsData.NumberOfItemsBelowLowerToleranceSummary.Value / countOfConsideredItems, 0);
            statisticsData.PercentageOfItemsAboveFirstUpperToleranceSummary = statisticsData.NumberOfItemsAboveFirstUpperToleranceSummary == null ?
                (int?)null : (int)Math.Round(100d * statisticsData.NumberOfItemsAboveFirstUpperToleranceSummary.Value / countOfConsideredItems, 0);
            statisticsData.PercentageOfItemsBelowFirstLowerToleranceSummary = statisticsData.NumberOfItemsBelowFirstLowerToleranceSummary == null ?
                (int?)null : (int)Math.Round(100d * statisticsData.NumberOfItemsBelowFirstLowerToleranceSummary.Value / countOfConsideredItems, 0);
        }

        /// <summary>
        /// Maps an output position 1 to 10 to a ring slot 0 to 9, where 0 stands for Task10.
        /// </summary>
        private static int RotateTaskIndex(int consideredTaskCount, int expectedPosition) {
            // Up to ten tasks the ring has not wrapped, so positions map straight to slots and
            // position 10 becomes 0, the Task10 key.
            if(consideredTaskCount <= 10) {
                return expectedPosition % 10;
            }

            // After wrapping, the slot after the newest task holds the oldest retained one.
            // Example: 11 tasks gives remainder 1, so position 1 reads slot 2 (task 2) and
            // position 10 reads slot 1 (task 11). Counts that are multiples of ten give the
            // identity mapping.
            var tempAlgorithmValue = consideredTaskCount % 10;
            return (tempAlgorithmValue + expectedPosition) % 10;
        }

        /// <summary>
        /// Key 0 instead of 10 lets RotateTaskIndex results index the dictionary directly; every
        /// key 0 to 9 is present, so no lookup can miss.
        /// </summary>
        private static Dictionary<int, decimal?> GetTaskAverageMapping(InterimStatisticResult interimStatisticResult) {
            var result = new Dictionary<int, decimal?> {
                {1, interimStatisticResult.Task1Average},
                {2, interimStatisticResult.Task2Average},
                {3, interimStatisticResult.Task3Average},
                {4, interimStatisticResult.Task4Average},
                {5, interimStatisticResult.Task5Average},
                {6, interimStatisticResult.Task6Average},
                {7, interimStatisticResult.Task7Average},
                {8, interimStatisticResult.Task8Average},
                {9, interimStatisticResult.Task9Average},
                {0, interimStatisticResult.Task10Average},
            };
            return result;
        }

        /// <summary>
        /// Same key layout as GetTaskAverageMapping, applied to the ranges.
        /// </summary>
        private static Dictionary<int, decimal?> GetTaskRangeMapping(InterimStatisticResult interimStatisticResult) {
            var result = new Dictionary<int, decimal?> {
                {1, interimStatisticResult.Task1Range},
                {2, interimStatisticResult.Task2Range},
                {3, interimStatisticResult.Task3Range},
                {4, interimStatisticResult.Task4Range},
                {5, interimStatisticResult.Task5Range},
                {6, interimStatisticResult.Task6Range},
                {7, interimStatisticResult.Task7Range},
                {8, interimStatisticResult.Task8Range},
                {9, interimStatisticResult.Task9Range},
                {0, interimStatisticResult.Task10Range},
            };
            return result;
        }

        /// <summary>
        /// Copies all fourteen band counters so that CalculateNumberOfItemsInEachToleranceBand can
        /// add onto them; the object passed as newData is modified and returned.
        /// </summary>
        private static InterimStatisticResult CalculateNewToleranceDataInterimResultBasedOnExisting(InterimStatisticResult newData, InterimStatisticResult existingData) {
            newData.NumberOfItemsAboveSecondUpperTolerance = existingData.NumberOfItemsAboveSecondUpperTolerance;
            newData.NumberOfItemsAboveFirstUpperTolerance2 = existingData.NumberOfItemsAboveFirstUpperTolerance2;
            newData.NumberOfItemsAboveFirstUpperTolerance1 = existingData.NumberOfItemsAboveFirstUpperTolerance1;
            newData.NumberOfItemsAboveNominal4 = existingData.NumberOfItemsAboveNominal4;
            newData.NumberOfItemsAboveNominal3 = existingData.NumberOfItemsAboveNominal3;
            newData.NumberOfItemsAboveNominal2 = existingData.NumberOfItemsAboveNominal2;
            newData.NumberOfItemsAboveNominal1 = existingData.NumberOfItemsAboveNominal1;
            newData.NumberOfItemsBelowNominal1 = existingData.NumberOfItemsBelowNominal1;
            newData.NumberOfItemsBelowNominal2 = existingData.NumberOfItemsBelowNominal2;
            newData.NumberOfItemsBelowNominal3 = existingData.NumberOfItemsBelowNominal3;
            newData.NumberOfItemsBelowNominal4 = existingData.NumberOfItemsBelowNominal4;
            newData.NumberOfItemsBelowFirstLowerTolerance1 = existingData.NumberOfItemsBelowFirstLowerTolerance1;
            newData.NumberOfItemsBelowFirstLowerTolerance2 = existingData.NumberOfItemsBelowFirstLowerTolerance2;
            newData.NumberOfItemsBelowSecondLowerTolerance = existingData.NumberOfItemsBelowSecondLowerTolerance;
            return newData;
        }

        /// <summary>
        /// Copies the time span, task count and the whole ten-slot ring, so slots not overwritten
        /// by this call keep their earlier tasks.
        /// </summary>
        private static InterimStatisticResult CalculateNewTaskDataInterimResultBasedOnExisting(InterimStatisticResult newData, InterimStatisticResult existingData) {
            newData.StartTime = existingData.StartTime;
            newData.EndTime = existingData.EndTime;
            newData.TaskCount = existingData.TaskCount;
            newData.Task1Average = existingData.Task1Average;
            newData.Task2Average = existingData.Task2Average;
            newData.Task3Average = existingData.Task3Average;
            newData.Task4Average = existingData.Task4Average;
            newData.Task5Average = existingData.Task5Average;
            newData.Task6Average = existingData.Task6Average;
            newData.Task7Average = existingData.Task7Average;
            newData.Task8Average = existingData.Task8Average;
            newData.Task9Average = existingData.Task9Average;
            newData.Task10Average = existingData.Task10Average;
            newData.Task1Range = existingData.Task1Range;
            newData.Task2Range = existingData.Task2Range;
            newData.Task3Range = existingData.Task3Range;
            newData.Task4Range = existingData.Task4Range;
            newData.Task5Range = existingData.Task5Range;
            newData.Task6Range = existingData.Task6Range;
            newData.Task7Range = existingData.Task7Range;
            newData.Task8Range = existingData.Task8Range;
            newData.Task9Range = existingData.Task9Range;
            newData.Task10Range = existingData.Task10Range;
            return newData;
        }

        /// <summary>
        /// Adds each band's new count to the carried-over counter, treating a null counter as 0, so
        /// the first call on fresh data starts counting from zero. The band names map outward from
        /// nominal: the first to third bands beside nominal go to Nominal1 to Nominal3, the band up
        /// to T1 goes to Nominal4, and the bands beyond follow.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private InterimStatisticResult CalculateNumberOfItemsInEachToleranceBand(InterimStatisticResult interimStatisticResult, List<IInternalSqcWeighingItem> sqcWeighingItems) {
            // Requires a non-empty list and an initialized weighing-in calculator;
            // CalculateToleranceStatistics checks the first condition before calling.
            var toleranceBandMapping = CalculateToleranceBands(sqcWeighingItems);

            // Example: 1 new item above upper T2 with a stored count of null gives 1, and with a
            // stored count of 4 gives 5.
            interimStatisticResult.NumberOfItemsAboveSecondUpperTolerance = toleranceBandMapping[SqcToleranceBandName.AboveUpperT2] + (interimStatisticResult.NumberOfItemsAboveSecondUpperTolerance ?? 0);
            interimStatisticResult.NumberOfItemsAboveFirstUpperTolerance2 =
                toleranceBandMapping[SqcToleranceBandName.UpperT2AndLower] + (interimStatisticResult.NumberOfItemsAboveFirstUpperTolerance2 ?? 0);
            interimStatisticResult.NumberOfItemsAboveFirstUpperTolerance1 =
                toleranceBandMapping[SqcToleranceBandName.BetweenUpperT1AndT2] + (interimStatisticResult.NumberOfItemsAboveFirstUpperTolerance1 ?? 0);
            interimStatisticResult.NumberOfItemsAboveNominal4 = toleranceBandMapping[SqcToleranceBandName.UpperT1AndLower] + (interimStatisticResult.NumberOfItemsAboveNominal4 ?? 0);
            interimStatisticResult.NumberOfItemsAboveNominal3 =
                toleranceBandMapping[SqcToleranceBandName
                    .ThirdBetweenNominalAndUpperT1] + (interimStatisticResult.NumberOfItemsAboveNominal3 ?? 0);
            interimStatisticResult.NumberOfItemsAboveNominal2 =
                toleranceBandMapping[SqcToleranceBandName
                    .SecondBetweenNominalAndUpperT1] + (interimStatisticResult.NumberOfItemsAboveNominal2 ?? 0);
            interimStatisticResult.NumberOfItemsAboveNominal1 =
                toleranceBandMapping[SqcToleranceBandName
                    .FirstBetweenNominalAndUpperT1] + (interimStatisticResult.NumberOfItemsAboveNominal1 ?? 0);
            interimStatisticResult.NumberOfItemsBelowNominal1 =
                toleranceBandMapping[SqcToleranceBandName
                    .FirstBetweenNominalAndLowerT1] + (interimStatisticResult.NumberOfItemsBelowNominal1 ?? 0);
            interimStatisticResult.NumberOfItemsBelowNominal2 =
                toleranceBandMapping[SqcToleranceBandName
                    .SecondBetweenNominalAndLowerT1] + (interimStatisticResult.NumberOfItemsBelowNominal2 ?? 0);
            interimStatisticResult.NumberOfItemsBelowNominal3 =
                toleranceBandMapping[SqcToleranceBandName
                    .ThirdBetweenNominalAndLowerT1] + (interimStatisticResult.NumberOfItemsBelowNominal3 ?? 0);
            interimStatisticResult.NumberOfItemsBelowNominal4 = toleranceBandMapping[SqcToleranceBandName.LowerT1AndAbove] + (interimStatisticResult.NumberOfItemsBelowNominal4 ?? 0);
            interimStatisticResult.NumberOfItemsBelowFirstLowerTolerance1 =
                toleranceBandMapping[SqcToleranceBandName.BetweenLowerT1AndT2] + (interimStatisticResult.NumberOfItemsBelowFirstLowerTolerance1 ?? 0);
            interimStatisticResult.NumberOfItemsBelowFirstLowerTolerance2 =
                toleranceBandMapping[SqcToleranceBandName.LowerT2AndAbove] + (interimStatisticResult.NumberOfItemsBelowFirstLowerTolerance2 ?? 0);
            interimStatisticResult.NumberOfItemsBelowSecondLowerTolerance =
                toleranceBandMapping[SqcToleranceBandName.BelowLowerT2] + (interimStatisticResult.NumberOfItemsBelowSecondLowerTolerance ?? 0);
            return interimStatisticResult;
        }

        private IDictionary<SqcToleranceBandName, int> CalculateToleranceBands(List<IInternalSqcWeighingItem> sqcWeighingItems) {
            // Every band is pre-seeded with 0, so the increment below never reads a missing key
            // and the caller can index all fourteen bands, even those no item fell into.
            IDictionary<SqcToleranceBandName, int> toleranceBandMapping = new Dictionary<SqcToleranceBandName, int> {
                {SqcToleranceBandName.AboveUpperT2, 0},
                {SqcToleranceBandName.UpperT2AndLower, 0},
                {SqcToleranceBandName.BetweenUpperT1AndT2, 0},
                {SqcToleranceBandName.UpperT1AndLower, 0},
                {SqcToleranceBandName.ThirdBetweenNominalAndUpperT1, 0},
                {SqcToleranceBandName.SecondBetweenNominalAndUpperT1, 0},
                {SqcToleranceBandName.FirstBetweenNominalAndUpperT1, 0},
                {SqcToleranceBandName.FirstBetweenNominalAndLowerT1, 0},
                {SqcToleranceBandName.SecondBetweenNominalAndLowerT1, 0},
                {SqcToleranceBandName.ThirdBetweenNominalAndLowerT1, 0},
                {SqcToleranceBandName.LowerT1AndAbove, 0},
                {SqcToleranceBandName.BetweenLowerT1AndT2, 0},
                {SqcToleranceBandName.LowerT2AndAbove, 0},
                {SqcToleranceBandName.BelowLowerT2, 0},
            };

            // The first item becomes the configuration for the whole list, so every item is
            // classified against the first item's nominal and tolerances.
            _weighingInCalculator.Configuration = sqcWeighingItems.First();
            // Preparation must follow setting the configuration and precede any
            // CalculateSqcToleranceBand call; it runs once per batch of items rather than per
            // item.
            _weighingInCalculator.PrepareSqcToleranceBandCalculation();
            foreach(var item in sqcWeighingItems) {
                // Each item increments exactly one band, so the fourteen counts sum to the number
                // of items.
                var toleranceBand = CalculateToleranceBand(item);
                toleranceBandMapping[toleranceBand] = toleranceBandMapping[toleranceBand] + 1;
            }

            return toleranceBandMapping;
        }

        private SqcToleranceBandName CalculateToleranceBand(IInternalSqcWeighingItem item) {
            var itemNetExcludingPackagingTareInGram = item.NetExcludingPackagingTareInGram;
            // Classification always uses the gram value with WeightUnit.Gram, so the band does not
            // depend on the unit the statistic is displayed in.
            var result = _weighingInCalculator.CalculateSqcToleranceBand(itemNetExcludingPackagingTareInGram.Value, WeightUnit.Gram);
            return result;
        }

        /// <summary>
        /// Takes the first item in list order that has a result with a real timestamp; the list is
        /// not searched for the smallest time.
        /// </summary>
        private static InterimStatisticResult CalculateStartTimeBasedOnFilteredItems(InterimStatisticResult interimStatisticResult, List<ISqcWeighingItem> sqcWeighingItems) {
            // Items without a result, or whose timestamp is DateTime.MinValue, are skipped; if
            // none qualify, the existing start time is kept.
            var earliestItem = sqcWeighingItems.FirstOrDefault(item => item.HasResult && item.Result.ResultTimestamp != DateTime.MinValue);
            var tempStartTime = earliestItem != null ? earliestItem.Result.ResultTimestamp : interimStatisticResult.StartTime;
            // The start time can only move earlier. Example: existing 10:05 and first item at
            // 10:00 gives 10:00, while an item at 10:10 leaves 10:05.
            tempStartTime = tempStartTime < interimStatisticResult.StartTime ? tempStartTime : interimStatisticResult.StartTime;
            interimStatisticResult.StartTime = tempStartTime;
            return interimStatisticResult;
        }

        /// <summary>
        /// Mirrors the start time: the last qualifying item in list order supplies the candidate,
        /// and unset timestamps are ignored.
        /// </summary>
        private static InterimStatisticResult CalculateEndTimeBasedOnFilteredItems(InterimStatisticResult interimStatisticResult, List<ISqcWeighingItem> sqcWeighingItems) {
            var latestItem = sqcWeighingItems.LastOrDefault(item => item.HasResult && item.Result.ResultTimestamp != DateTime.MinValue);
            var tempEndTime = latestItem != null ? latestItem.Result.ResultTimestamp : interimStatisticResult.EndTime;
            // The end time can only move later, so a batch span grows to cover every task that
            // contributed items.
            tempEndTime = tempEndTime > interimStatisticResult.EndTime ? tempEndTime : interimStatisticResult.EndTime;
            interimStatisticResult.EndTime = tempEndTime;
            return interimStatisticResult;
        }
    }
}
