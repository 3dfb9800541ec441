/*
 * Maps an SQC weighing task and its statistics to printable report parts, either as a task
 * printout or as the printout of one of two batch statistics. The choice comes from the batch
 * statistics identifier: with None, individual item results and the in-tolerance chart are
 * printed; with Batch1 or Batch2, a subtitle, the R/X chart and the distribution chart are printed
 * instead. GetTaskSpecificBody assembles the parts in print order, and each chart builder returns
 * an empty part when it does not apply. The R/X chart and the in-tolerance chart share
 * CreateToleranceBands and GetToleranceBandChartLine. These place one X in a fixed-width text
 * template whose columns stand for the tolerance bands around a nominal taken from the first item
 * template. The charts are plain text lines padded to fixed widths so that the columns line up on
 * a strip printout.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc.Report
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Report;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
    using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Contains the logic for mapping <c>SqcWeighingTask</c> properties to printable text.
    /// </summary>
    public class SqcWeighingTaskReportDataAdapter : WeighingTaskWithStatisticsReportDataAdapter
    {
        /// <summary>
        /// Represents the used character for the crosses in the in-tolerance chart.
        /// </summary>
        public const char ChartValueIndicationCross = 'X';

        /// <summary>
        /// Represents the used character for the star in the X, R chart.
        /// </summary>
        public const char ChartValueIndicationStar = '*';

        /// <summary>
        /// Passed on to every SqcWeighingItemReportDataAdapter created for the item results; it is
        /// not read anywhere else in this class.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;
        /// <summary>
        /// Used to translate chart texts here, before they are padded, so that padding is measured
        /// on the printed text rather than on the placeholder key.
        /// </summary>
        private readonly ILocalization _localization;
        /// <summary>
        /// The same configuration is handed to the base class; this copy is type-tested against
        /// TaskStatisticsConfiguration and BatchStatisticsConfiguration to decide subtitle and
        /// enablement.
        /// </summary>
        private readonly IStatisticsConfiguration _statisticsConfiguration;
        /// <summary>
        /// May be null; GetTimeSpanReportPart and every chart or tolerance-state builder return an
        /// empty part in that case before touching it.
        /// </summary>
        private readonly IStatisticsData _statisticsData;
        /// <summary>
        /// May be null; it is only forwarded to the item result adapters.
        /// </summary>
        private readonly IAlibiMemoryService _alibiMemoryService;
        /// <summary>
        /// None selects the task printout, while Batch1 and Batch2 select a batch printout; several
        /// builders below test this value first to decide whether they print anything.
        /// </summary>
        private readonly BatchStatisticsIdentifier _batchStatisticsIdentifier;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqcWeighingTaskReportDataAdapter"/> class.
        /// </summary>
        /// <param name="task">The source <see cref="SqcWeighingTask"/>.</param>
        /// <param name="statisticsData">The encapsulated <see cref="IStatisticsData"/> may be null.</param>
        /// <param name="statisticsConfiguration">The encapsulated <see cref="IStatisticsConfiguration"/> (mandatory).</param>
        /// <param name="localization">The encapsulated <see cref="ILocalization"/> (mandatory).</param>
        /// <param name="loadcellSettings">The encapsulated <see cref="ILoadcellSettings"/> (mandatory).</param>
        /// <param name="alibiMemoryService">The encapsulated <see cref="IAlibiMemoryService"/> (may be null).</param>
        /// <param name="batchStatisticsIdentifier">The statistics data to be used for the printout.</param>
        /// <exception cref="ArgumentNullException">localization, loadcellSettings or statisticsConfiguration is null.</exception>
        public SqcWeighingTaskReportDataAdapter(
            ISqcWeighingTask task,
            IStatisticsData statisticsData,
            IStatisticsConfiguration statisticsConfiguration,
            ILocalization localization,
            ILoadcellSettings loadcellSettings,
            IAlibiMemoryService alibiMemoryService,
            BatchStatisticsIdentifier batchStatisticsIdentifier)
            : base(task, statisticsData, statisticsConfiguration)
        {
            // ThrowIfNull returns its argument, so validation and assignment happen in one step
            // and a null here aborts construction with ArgumentNullException.
            this._localization = ParameterHelper.ThrowIfNull(localization, "localization");
            this._loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
            this._statisticsConfiguration = ParameterHelper.ThrowIfNull(statisticsConfiguration, "statisticsConfiguration");
            // Statistics data, alibi memory service and batch identifier are stored without
            // checks; the members that read statistics data test it for null themselves.
            this._statisticsData = statisticsData;
            this._alibiMemoryService = alibiMemoryService;
            this._batchStatisticsIdentifier = batchStatisticsIdentifier;
        }

        /// <summary>
        /// Gets a value encapsulating the <see cref="SqcWeighingItemsReportDataAdapter"/> instance.
        /// </summary>
        public SqcWeighingItemsReportDataAdapter WeighingItemsReportDataAdapter
        {
            get
            {
                // A new adapter is built on each access, always from the first item template of
                // the task's method, so it reflects the current template state.
                return new SqcWeighingItemsReportDataAdapter(this.SqcWeighingItemTemplate, this._localization);
            }
        }

        /// <summary>
        /// Gets the print out subtitle (e.g. Task statistics, Batch 1 statistics).
        /// </summary>
        /// <remarks>
        /// Returns null If the instance is not configured appropriate for a printout.
        /// </remarks>
        public override string PrintoutSubtitle
        {
            get
            {
                // Stays null for task printouts and for any configuration that is not a
                // BatchStatisticsConfiguration, so callers can tell that no subtitle applies.
                string result = null;
                var batchStatisticsConfiguration = this._statisticsConfiguration as BatchStatisticsConfiguration;
                if (batchStatisticsConfiguration != null
                    && (this._batchStatisticsIdentifier == BatchStatisticsIdentifier.Batch1 || this._batchStatisticsIdentifier == BatchStatisticsIdentifier.Batch2))
                {
                    // A batch printout with an unnamed batch yields an empty string rather than
                    // null, which keeps it distinct from the no-subtitle case.
                    result = this._batchStatisticsIdentifier == BatchStatisticsIdentifier.Batch1
                                 ? batchStatisticsConfiguration.Batch1StatisticName ?? string.Empty
                                 : batchStatisticsConfiguration.Batch2StatisticName ?? string.Empty;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets a value containing the <see cref="WeighingResultItemReportDataAdapter"/> instances.
        /// </summary>
        public override IEnumerable<WeighingResultItemReportDataAdapter> WeighingResultItemReportDataAdapters
        {
            get
            {
                // Batch printouts list no individual weighing results, so an empty list is
                // returned instead of projecting the items.
                if (this._batchStatisticsIdentifier != BatchStatisticsIdentifier.None)
                {
                    return new List<WeighingResultItemReportDataAdapter>();
                }

                // The typed range variable casts each item to ISqcWeighingItem, so a task
                // containing another item type throws InvalidCastException when enumerated.
                // Excluded items are kept here, unlike SqcWeighingItemsForStatistics; only items
                // without a result are dropped. The query is deferred and runs again on every
                // enumeration.
                var projectedItems = from ISqcWeighingItem item in this.Task.Items
                                     where item.HasResult
                                     select new SqcWeighingItemReportDataAdapter(
                                         item, 
                                         this._loadcellSettings,
                                         this._alibiMemoryService);

                // Cast only upcasts each item adapter to the base adapter type the override must
                // return; it stays deferred like the query above.
                var result = projectedItems.Cast<WeighingResultItemReportDataAdapter>();
                return result;
            }
        }

        /// <summary>
        /// Converts the timestamp from statistics if available.
        /// </summary>
        /// <param name="configuration">The active printout configuration.</param>
        /// <returns>The requested <see cref="IReportPart" /> or empty report part if there are no task statistics availbale.</returns>
        public IReportPart GetTimeSpanReportPart(IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask> configuration)
        {
            // Without statistics there is no start or end time to print, so an empty part is
            // returned regardless of the configuration.
            if (this._statisticsData == null)
            {
                return ReportDataAdapter.EmptyReport;
            }

            var timeSpanFrom = ReportDataAdapter.FormatDateTime(this._statisticsData.StartTime);
            var timeSpanTo = ReportDataAdapter.FormatDateTime(this._statisticsData.EndTime);

            // The constructor flag carries the TimeSpan part's active state, so the lines are
            // built even when the part is switched off and the flag decides whether they print.
            var result = new Report(configuration.IsPartActive(MethodProtocolPartTask.TimeSpan))
            {
                ReportParts = new[]
                {
                    new ReportLine(Outline.Body1, "{StripPrintoutTaskTimeSpanFrom}", timeSpanFrom),
                    new ReportLine(Outline.Body1, "{StripPrintoutTaskTimeSpanTo}", timeSpanTo),
                    new ReportLine(Outline.SectionBreak1, string.Empty)
                }
            };

            return result;
        }

        /// <summary>
        /// Adds task specific content to the body.
        /// </summary>
        /// <param name="configuration">With this instance the active parts of the print out are controlled.</param>
        /// <returns>The main report part.</returns>
        public override IReportPart GetTaskSpecificBody(IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask> configuration)
        {
            // Throws InvalidCastException if the task's method is not an SQC method; the method is
            // needed only for the automatic result text.
            var method = (ISqcWeighingMethod)this.Method;

            var automaticResultTriggerConfigurationDataAdapter = new AutomaticResultTriggerConfigurationReportDataAdapter(method);
            // The array order is the print order. Each builder returns an empty part when it does
            // not apply, so a task printout gets statistics, tolerance state and the in-tolerance
            // chart, while a batch printout gets statistics, tolerance state, the R/X chart and
            // the distribution chart.
            var body = new Report
            {
                ReportParts = new[]
                {
                    this.GetWeighingTaskWithStatisticsBody(configuration), 
                    this.GetToleranceStateBody(configuration),
                    this.GetInToleranceChartBody(configuration), 
                    this.GetRChartAndXChartBody(), 
                    this.GetDistributationChartBody()
                }
            };

            var title = "{StripPrintoutTaskStatisticalEvaluationHeader}";
            // Wraps all statistical parts under one Header1 group title with a separating line.
            var bodyWithSeparatingLine = WeighingTaskReport.FinalizeBodyWithSeparatingLineAndGroupTitle(true, body, title, Outline.Header1);

            // The automatic result line is printed before the statistical evaluation group and is
            // controlled by its own AutomaticResultCreation part switch.
            var result = new Report
            {
                ReportParts = new[]
                {
                   new Report(configuration.IsPartActive(MethodProtocolPartTask.AutomaticResultCreation))
                   {
                       ReportParts = new[]
                       {
                           new ReportLine(Outline.Body1, "{StripPrintoutTaskAutomaticResult}", automaticResultTriggerConfigurationDataAdapter.AutomaticResult),
                       }
                    }, 
                    bodyWithSeparatingLine
                }
            };

            return result;
        }

        /// <summary>
        /// Determines if statistical evaluation is enabled.
        /// </summary>
        protected override bool IsStatisticalEvaluationEnabled
        {
            get
            {
                // A task statistics configuration answers directly with its own enabled flag.
                var taskStatisticsConfiguration = this._statisticsConfiguration as TaskStatisticsConfiguration;
                if (taskStatisticsConfiguration != null)
                {
                    return taskStatisticsConfiguration.IsTaskStatisticEnabled;
                }
                var batchStatisticsConfiguration = this._statisticsConfiguration as BatchStatisticsConfiguration;
                if (batchStatisticsConfiguration != null)
                {
                    // The current batch identifier forces its batch to count as enabled. For
                    // example, a Batch1 printout returns true even when IsBatch1StatisticEnabled
                    // is false, while a task printout with a batch configuration returns true when
                    // either batch statistic is enabled.
                    var batch1IsEnabled = batchStatisticsConfiguration.IsBatch1StatisticEnabled
                        || this._batchStatisticsIdentifier == BatchStatisticsIdentifier.Batch1;
                    var batch2IsEnabled = batchStatisticsConfiguration.IsBatch2StatisticEnabled
                        || this._batchStatisticsIdentifier == BatchStatisticsIdentifier.Batch2;
                    return batch1IsEnabled || batch2IsEnabled;
                }

                // Any other configuration type, or a subclass of neither, makes this property
                // throw instead of guessing.
                throw new InvalidOperationException("A task or batch statistics configuration must be provided!");
            }
        }

        /// <summary>
        /// Gets a report part containing the Tolerance state.
        /// </summary>
        /// <param name="configuration">With this instance the active parts of the print out are controlled.</param>
        /// <returns>The Tolerance state which has been reached so far.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This method is complex, but it cannot be split sensibly.")]
        private IReportPart GetToleranceStateBody(IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask> configuration)
        {
            // Nothing is printed without statistics. A batch printout whose template uses the
            // average as nominal also prints nothing, because the tolerance levels are not printed
            // against a moving nominal.
            if (this._statisticsData == null
                || (this._batchStatisticsIdentifier != BatchStatisticsIdentifier.None && this.SqcWeighingItemTemplate.UsesAverageAsNominal))
            {
                return ReportDataAdapter.EmptyReport;
            }

            // Produces one entry per tolerance level that occurs in the statistics; the lookups
            // below assume at most one entry per level.
            var toleranceStateStatisticsDataItems = ToleranceStateStatisticsCreator.CreateToleranceStateStatistics(this._statisticsData);

            // Each flag records whether a level is present, so that a line is printed only for
            // levels that actually have data, in addition to its part switch.
            var atOrAboveSecondUpperToleranceExists = toleranceStateStatisticsDataItems.Any(
                                                      toleranceStateItem =>
                                                      toleranceStateItem.ToleranceStateStatisticsLevel ==
                                                      ToleranceStateStatisticsLevel.AboveSecondUpperTolerance);
            var atOrBelowSecondUpperToleranceButAboveUpperToleranceExists = toleranceStateStatisticsDataItems.Any(
                                                                      toleranceStateItem =>
                                                                      toleranceStateItem.ToleranceStateStatisticsLevel ==
                                                                      ToleranceStateStatisticsLevel.BetweenUpperAndSecondUpperTolerance);
            var atUpperToleranceExists = toleranceStateStatisticsDataItems.Any(
                                                                      toleranceStateItem =>
                                                                      toleranceStateItem.ToleranceStateStatisticsLevel ==
                                                                      ToleranceStateStatisticsLevel.AboveUpperTolerance);
            var atOrBelowUpperToleranceExists = toleranceStateStatisticsDataItems.Any(
                                                                      toleranceStateItem =>
                                                                      toleranceStateItem.ToleranceStateStatisticsLevel ==
                                                                      ToleranceStateStatisticsLevel.BelowUpperTolerance);
            var atLowerToleranceExists = toleranceStateStatisticsDataItems.Any(
                                                                      toleranceStateItem =>
                                                                      toleranceStateItem.ToleranceStateStatisticsLevel ==
                                                                      ToleranceStateStatisticsLevel.InTolerance);
            var atOrAboveLowerToleranceExists = toleranceStateStatisticsDataItems.Any(
                                                                      toleranceStateItem =>
                                                                      toleranceStateItem.ToleranceStateStatisticsLevel ==
                                                                      ToleranceStateStatisticsLevel.AboveLowerTolerance);
            var atOrBelowLowerToleranceExists = toleranceStateStatisticsDataItems.Any(
                                                                      toleranceStateItem =>
                                                                      toleranceStateItem.ToleranceStateStatisticsLevel ==
                                                                      ToleranceStateStatisticsLevel.BelowLowerTolerance);
            var atOrAboveSecondLowerToleranceButBelowLowerToleranceExists = toleranceStateStatisticsDataItems.Any(
                                                                      toleranceStateItem =>
                                                                      toleranceStateItem.ToleranceStateStatisticsLevel ==
                                                                      ToleranceStateStatisticsLevel.BetweenLowerAndSecondLowerTolerance);
            var atOrBelowSecondLowerToleranceExists = toleranceStateStatisticsDataItems.Any(
                                                                      toleranceStateItem =>
                                                                      toleranceStateItem.ToleranceStateStatisticsLevel ==
                                                                      ToleranceStateStatisticsLevel.BelowSecondLowerTolerance);

            // Nine optional lines run from the highest level down to the lowest. The levels
            // BetweenUpperAndSecondUpperTolerance and AboveUpperTolerance share the
            // CountBetweenUpperToleranceAndSecondUpperTolerance switch and the same label key. The
            // same holds for BelowLowerTolerance and BetweenLowerAndSecondLowerTolerance under the
            // lower switch.
            var body = new Report
            {
                ReportParts = new[] 
                {
                    new Report(configuration.IsPartActive(MethodProtocolPartTask.CountAboveSecondUpperTolerance) && atOrAboveSecondUpperToleranceExists)
                    {
                        // SingleOrDefault throws InvalidOperationException if the creator ever
                        // returns two entries for the same level; a missing entry gives null,
                        // which GetToleranceStateValue prints as ValueNotDefined.
                        ReportParts = new[]
                        {
                            new ReportLine(
                                Outline.Body1, 
                                "{StripPrintoutTaskResultsAboveSecondUpperTolerance}", 
                                GetToleranceStateValue(
                                    toleranceStateStatisticsDataItems.SingleOrDefault(
                                        toleranceStateItem =>
                                        toleranceStateItem.ToleranceStateStatisticsLevel ==
                                        ToleranceStateStatisticsLevel.AboveSecondUpperTolerance)))
                        }
                    }, 
                    new Report(configuration.IsPartActive(MethodProtocolPartTask.CountBetweenUpperToleranceAndSecondUpperTolerance) && atOrBelowSecondUpperToleranceButAboveUpperToleranceExists)
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(
                                Outline.Body1, 
                                "{StripPrintoutTaskResultsAboveUpperTolerance}", 
                                GetToleranceStateValue(
                                    toleranceStateStatisticsDataItems.SingleOrDefault(
                                        toleranceStateItem =>
                                        toleranceStateItem.ToleranceStateStatisticsLevel ==
                                        ToleranceStateStatisticsLevel.BetweenUpperAndSecondUpperTolerance)))
                        }
                    }, 
                    new Report(configuration.IsPartActive(MethodProtocolPartTask.CountBetweenUpperToleranceAndSecondUpperTolerance) && atUpperToleranceExists)
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(
                                Outline.Body1, 
                                "{StripPrintoutTaskResultsAboveUpperTolerance}", 
                                GetToleranceStateValue(
                                    toleranceStateStatisticsDataItems.SingleOrDefault(
                                        toleranceStateItem =>
                                        toleranceStateItem.ToleranceStateStatisticsLevel ==
                                        ToleranceStateStatisticsLevel.AboveUpperTolerance)))
                        }
                    }, 
                    new Report(configuration.IsPartActive(MethodProtocolPartTask.CountBetweenLowerToleranceAndUpperTolerance) && atOrBelowUpperToleranceExists)
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(
                                Outline.Body1, 
                                "{StripPrintoutTaskResultsBelowUpperTolerance}", 
                                GetToleranceStateValue(
                                    toleranceStateStatisticsDataItems.SingleOrDefault(
                                        toleranceStateItem =>
                                        toleranceStateItem.ToleranceStateStatisticsLevel ==
                                        ToleranceStateStatisticsLevel.BelowUpperTolerance)))
                        }
                    }, 
                    new Report(configuration.IsPartActive(MethodProtocolPartTask.CountBetweenLowerToleranceAndUpperTolerance) && atLowerToleranceExists)
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(
                                Outline.Body1, 
                                "{StripPrintoutTaskResultsInTolerance}", 
                                GetToleranceStateValue(
                                    toleranceStateStatisticsDataItems.SingleOrDefault(
                                        toleranceStateItem =>
                                        toleranceStateItem.ToleranceStateStatisticsLevel ==
                                        ToleranceStateStatisticsLevel.InTolerance)))
                        }
                    }, 
                    new Report(configuration.IsPartActive(MethodProtocolPartTask.CountBetweenLowerToleranceAndUpperTolerance) && atOrAboveLowerToleranceExists)
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(
                                Outline.Body1, 
                                "{StripPrintoutTaskResultsAboveLowerTolerance}", 
                                GetToleranceStateValue(
                                    toleranceStateStatisticsDataItems.SingleOrDefault(
                                        toleranceStateItem =>
                                        toleranceStateItem.ToleranceStateStatisticsLevel ==
                                        ToleranceStateStatisticsLevel.AboveLowerTolerance)))
                        }
                    }, 
                    new Report(configuration.IsPartActive(MethodProtocolPartTask.CountBetweenSecondLowerToleranceAndLowerTolerance) && atOrBelowLowerToleranceExists)
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(
                                Outline.Body1, 
                                "{StripPrintoutTaskResultsBelowLowerTolerance}", 
                                GetToleranceStateValue(
                                    toleranceStateStatisticsDataItems.SingleOrDefault(
                                        toleranceStateItem =>
                                        toleranceStateItem.ToleranceStateStatisticsLevel ==
                                        ToleranceStateStatisticsLevel.BelowLowerTolerance)))
                        }
                    }, 
                    new Report(configuration.IsPartActive(MethodProtocolPartTask.CountBetweenSecondLowerToleranceAndLowerTolerance) && atOrAboveSecondLowerToleranceButBelowLowerToleranceExists)
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(
                                Outline.Body1, 
                                "{StripPrintoutTaskResultsBelowLowerTolerance}", 
                                GetToleranceStateValue(
                                    toleranceStateStatisticsDataItems.SingleOrDefault(
                                        toleranceStateItem =>
                                        toleranceStateItem.ToleranceStateStatisticsLevel ==
                                        ToleranceStateStatisticsLevel.BetweenLowerAndSecondLowerTolerance)))
                        }
                    }, 
                    new Report(configuration.IsPartActive(MethodProtocolPartTask.CountBelowSecondLowerTolerance) && atOrBelowSecondLowerToleranceExists)
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(
                                Outline.Body1, 
                                "{StripPrintoutTaskResultsBelowSecondLowerTolerance}", 
                                GetToleranceStateValue(
                                    toleranceStateStatisticsDataItems.SingleOrDefault(
                                        toleranceStateItem =>
                                        toleranceStateItem.ToleranceStateStatisticsLevel ==
                                        ToleranceStateStatisticsLevel.BelowSecondLowerTolerance)))
                        }
                    }
                }
            };

            var title = "{StripPrintoutTaskToleranceStateHeader}";
            // The tolerance-state lines get their own Header2 title and a separating line inside
            // the statistical evaluation group.
            var bodyWithSeparatingLine = WeighingTaskReport.FinalizeBodyWithSeparatingLineAndGroupTitle(true, body, title, Outline.Header2);

            return bodyWithSeparatingLine;
        }

        /// <summary>
        /// Gets the element for the tolerance state, containing the count and the percent value.
        /// </summary>
        /// <param name="toleranceStateStatisticsData">The tolerance state.</param>
        /// <returns>The formatted value of the element</returns>
        private static string GetToleranceStateValue(ToleranceStateStatisticsData toleranceStateStatisticsData)
        {
            // A missing level entry prints the not-defined placeholder instead of a count.
            if (toleranceStateStatisticsData == null)
            {
                return ValueNotDefined;
            }

            // The count is formatted with the invariant culture, so it does not depend on the
            // device's regional settings.
            var count = toleranceStateStatisticsData.Count.ToString(CultureInfo.InvariantCulture);
            var percentageString = StringHelper.Format("{0} {1}", toleranceStateStatisticsData.CountInPercent, "%");
            // The percentage text is right-aligned in six characters and appended directly to the
            // count. For example, a count of 3 with the text "25 %" gives "3  25 %"; a longer
            // percentage text is not cut.
            var percentage = percentageString.PadLeft(6);
            var toleranceStateString = count + percentage;

            return toleranceStateString;
        }

        /// <summary>
        /// Returns the tolerance chart report which contains the statistic items nets grouped by 10.
        /// The positions between the tolerances are displayed with x characters for each net.
        /// </summary>
        /// <param name="configuration">The configuration for printed parts of the printout.</param>
        /// <returns>The built report part or an empty report part if it can not be built.</returns>
        private IReportPart GetInToleranceChartBody(IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask> configuration)
        {
            // Only the first non-excluded item with a result is needed here, as the source of the
            // target weight used for the nominal.
            var sqcWeighingItemForStatistics = this.SqcWeighingItemsForStatistics.FirstOrDefault();

            // This chart is printed only for the task printout, when the part is active, there is
            // statistics data (its unit converts the tolerances) and at least one non-excluded
            // item has a result.
            if (this._batchStatisticsIdentifier != BatchStatisticsIdentifier.None
                || !configuration.IsPartActive(MethodProtocolPartTask.ToleranceChart)
                || this._statisticsData == null
                || sqcWeighingItemForStatistics == null)
            {
                return ReportDataAdapter.EmptyReport;
            }

            // Ten net weights are printed under each group title.
            const int NetsCountPerGroup = 10;

            // The task printout takes the nominal directly from the item's target weight value,
            // without converting it to the statistics unit.
            var nominal = sqcWeighingItemForStatistics.TargetWeight.Value;
            // Throws InvalidOperationException if the limits cannot be derived, so the chart is
            // not printed partially.
            var toleranceBands = this.CreateToleranceBands(nominal);
            // Groups are keyed 0, 1, 2, … and are inserted in that order, which is the order the
            // titles are printed.
            var netWeightGroups = this.CreateNetWeightGroups(NetsCountPerGroup);

            var reportLines = new List<IReportPart>();

            reportLines.Add(new ReportLine(Outline.Header2, this._localization.Translate("{StripPrintoutSqcInToleranceChartHeader}")));
            foreach (var key in netWeightGroups.Keys)
            {
                var netWeightsInGroup = netWeightGroups[key];
                // Keys are zero-based group numbers, while titles count items from 1. For example,
                // key 1 holding 7 weights gives the title range 11 to 17.
                var startIndex = key * NetsCountPerGroup + 1;
                var endIndex = startIndex + netWeightsInGroup.Count - 1;
                reportLines.Add(new ReportLine(Outline.Header2, this._localization.Translate("{StripPrintoutSqcInToleranceChartItemGroupingTitle}", startIndex, endIndex)));

                foreach (var netWeight in netWeightsInGroup)
                {
                    // Each net weight is placed into its tolerance band column with one X.
                    var toleranceBandChartLine = this.GetToleranceBandChartLine(toleranceBands, netWeight);

                    // The weight is concatenated using the current culture's decimal format and
                    // right-aligned to 24 characters; longer lines are not cut.
                    reportLines.Add(new ReportLine(Outline.Header2, (netWeight + toleranceBandChartLine).PadLeft(24)));
                }
            }

            var result = new Report
            {
                ReportParts = new[]
                {
                    new Report
                    {
                        ReportParts = reportLines
                    }
                }
            };

            // The chart is followed by a separating line like the other charts.
            return Report.FinalizeBodyWithSeparatingLine(result);
        }

        /// <summary>
        /// Creates a dictionary which contains the net weight values. The keys indicate the start indices of each group.
        /// </summary>
        /// <param name="groupSize">The size of a group.</param>
        /// <returns>A dictionary which stores the net weights in groups of the given size.</returns>
        private System.Collections.Generic.Dictionary<int, System.Collections.Generic.IList<decimal>> CreateNetWeightGroups(int groupSize)
        {
            var result = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.IList<decimal>>();

            // Starting at -1 lets the first item increment to group 0.
            var groupNumber = -1;
            var count = 0;
            foreach (var item in this.SqcWeighingItemsForStatistics)
            {
                // Every groupSize-th item opens a new group. For example, 23 items with a group
                // size of 10 give groups 0, 1 and 2 holding 10, 10 and 3 weights.
                if (count % groupSize == 0)
                {
                    groupNumber++;
                    result.Add(groupNumber, new System.Collections.Generic.List<decimal> { item.NetExcludingPackagingTare.Value });
                }
                else
                {
                    // Any other item joins the group opened most recently, which always exists
                    // because the first item always opens one.
                    result[groupNumber].Add(item.NetExcludingPackagingTare.Value);
                }

                count++;
            }

            return result;
        }

        /// <summary>
        /// Gets the distribution chart. All applicable tolerances are displayed with stars next to them on the left side.
        /// The stars are increased depending on the count of the empryies.
        /// </summary>
        /// <returns>A <see cref="Report"/> or an empty report part if it can not be created.</returns>
        private IReportPart GetDistributationChartBody()
        {
            // Printed only for batch printouts that have statistics and both a lower and an upper
            // tolerance. Templates that use the average as nominal are skipped because the buckets
            // are relative to a fixed nominal.
            if (this._batchStatisticsIdentifier == BatchStatisticsIdentifier.None
                || this._statisticsData == null
                || !this._statisticsConfiguration.AreLowerAndUpperToleranceAvailable
                || this.SqcWeighingItemTemplate.UsesAverageAsNominal)
            {
                return ReportDataAdapter.EmptyReport;
            }

            // These flags only decide whether a tolerance separator line is drawn; the count bars
            // between the separators are printed either way.
            var hasUpperToleranceT1 = this.SqcWeighingItemTemplate.UpperTolerance != null;
            var hasLowerToleranceT1 = this.SqcWeighingItemTemplate.LowerTolerance != null;
            var hasUpperToleranceT2 = this.SqcWeighingItemTemplate.SecondUpperTolerance != null;
            var hasLowerToleranceT2 = this.SqcWeighingItemTemplate.SecondLowerTolerance != null;

            // One scale is shared by all bars so that their lengths can be compared.
            var countPerCharacter = GetCountPerCharacterInDistributionChart(this._statisticsData);

            // The rows run from the heaviest bucket at the top to the lightest at the bottom, with
            // separators at the second upper tolerance, upper tolerance, nominal, lower tolerance
            // and second lower tolerance. A null count is drawn as an empty bar.
            var result = new Report
            {
                ReportParts = new IReportPart[]
                {
                    new Report
                    {
                        // As elsewhere in this class, the header key is passed untranslated to the
                        // report line; the separators below are translated first because they are
                        // padded.
                        ReportParts = new[]
                        {
                            new ReportLine(
                                Outline.Header2, 
                                "{StripPrintoutSqcDistributionChartHeader}")
                        }
                    },
                    new Report
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(CreateDistributionChartElement(countPerCharacter, this._statisticsData.NumberOfItemsAboveSecondUpperTolerance ?? 0))
                        }
                    },
                    new Report(hasUpperToleranceT2)
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(this.CreateDistributionChartSeparator("{StripPrintoutSqcDistributionChartSecondUpperTolerance}"))
                        }
                    },
                    new Report
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(CreateDistributionChartElement(countPerCharacter, this._statisticsData.NumberOfItemsAboveFirstUpperTolerance2 ?? 0)),
                            new ReportLine(CreateDistributionChartElement(countPerCharacter, this._statisticsData.NumberOfItemsAboveFirstUpperTolerance1 ?? 0))
                        }
                    },
                    new Report(hasUpperToleranceT1)
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(this.CreateDistributionChartSeparator("{StripPrintoutSqcDistributionChartUpperTolerance}"))
                        }
                    },
                    new Report
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(CreateDistributionChartElement(countPerCharacter, this._statisticsData.NumberOfItemsAboveNominal4 ?? 0)),
                            new ReportLine(CreateDistributionChartElement(countPerCharacter, this._statisticsData.NumberOfItemsAboveNominal3 ?? 0)),
                            new ReportLine(CreateDistributionChartElement(countPerCharacter, this._statisticsData.NumberOfItemsAboveNominal2 ?? 0)),
                            new ReportLine(CreateDistributionChartElement(countPerCharacter, this._statisticsData.NumberOfItemsAboveNominal1 ?? 0))
                        }
                    },
                    new Report
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(this.CreateDistributionChartSeparator("{StripPrintoutSqcDistributionChartNominal}"))
                        }
                    },
                    new Report
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(CreateDistributionChartElement(countPerCharacter, this._statisticsData.NumberOfItemsBelowNominal1 ?? 0)),
                            new ReportLine(CreateDistributionChartElement(countPerCharacter, this._statisticsData.NumberOfItemsBelowNominal2 ?? 0)),
                            new ReportLine(CreateDistributionChartElement(countPerCharacter, this._statisticsData.NumberOfItemsBelowNominal3 ?? 0)),
                            new ReportLine(CreateDistributionChartElement(countPerCharacter, this._statisticsData.NumberOfItemsBelowNominal4 ?? 0))
                        }
                    },
                    new Report(hasLowerToleranceT1)
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(this.CreateDistributionChartSeparator("{StripPrintoutSqcDistributionChartLowerTolerance}"))
                        }
                    },
                    new Report
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(CreateDistributionChartElement(countPerCharacter, this._statisticsData.NumberOfItemsBelowFirstLowerTolerance1 ?? 0)),
                            new ReportLine(CreateDistributionChartElement(countPerCharacter, this._statisticsData.NumberOfItemsBelowFirstLowerTolerance2 ?? 0))
                        }
                    },
                    new Report(hasLowerToleranceT2)
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(this.CreateDistributionChartSeparator("{StripPrintoutSqcDistributionChartSecondLowerTolerance}"))
                        }
                    },
                    new Report
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(CreateDistributionChartElement(countPerCharacter, this._statisticsData.NumberOfItemsBelowSecondLowerTolerance ?? 0))
                        }
                    }
                }
            };

            return Report.FinalizeBodyWithSeparatingLine(result);
        }

        /// <summary>
        /// Calculates the chart element the stars are in (each chart dividing line).
        /// </summary>
        /// <param name="statisticsData">The statistics with the element counts to calculate the chart element for.</param>
        /// <returns>A value indicating how many elements one character stands for in the chart element.</returns>
        private static decimal GetCountPerCharacterInDistributionChart(IStatisticsData statisticsData)
        {
            // Collects all thirteen bucket counts drawn in the chart, with null taken as 0, so the
            // scale fits the longest bar.
            var values = new List<int>
                             {
                                 statisticsData.NumberOfItemsAboveNominal4 ?? 0,
                                 statisticsData.NumberOfItemsAboveNominal3 ?? 0,
                                 statisticsData.NumberOfItemsAboveNominal2 ?? 0,
                                 statisticsData.NumberOfItemsAboveNominal1 ?? 0,
                                 statisticsData.NumberOfItemsBelowNominal1 ?? 0,
                                 statisticsData.NumberOfItemsBelowNominal2 ?? 0,
                                 statisticsData.NumberOfItemsBelowNominal3 ?? 0,
                                 statisticsData.NumberOfItemsBelowNominal4 ?? 0,
                                 statisticsData.NumberOfItemsAboveSecondUpperTolerance ?? 0,
                                 statisticsData.NumberOfItemsAboveFirstUpperTolerance2 ?? 0,
                                 statisticsData.NumberOfItemsAboveFirstUpperTolerance1 ?? 0,
                                 statisticsData.NumberOfItemsBelowFirstLowerTolerance1 ?? 0,
                                 statisticsData.NumberOfItemsBelowFirstLowerTolerance2 ?? 0
                             };
            var max = (decimal)values.Max();

            /* if everything is null then 13 * 0 => max = 0
             * if everything is 0 then 13 * 0 => max = 0
             * if at least one element is not 0 then 13 * n => max = n
             */
            if (max <= 20)
            {
                // Up to 20 items, each item gets one character, which keeps small counts readable.
                return 1;
            }

            // Above 20, the scale is chosen so that the longest bar gets exactly 20 characters.
            // For example, a maximum of 50 gives 2.5 items per character, so a count of 7 becomes
            // round(2.8) = 3 characters.
            return max / 20;
        }

        /// <summary>
        /// Constructs a chart line for the given element count.
        /// The bar is appended to the level indicator (|) with one character per countPerCharacter elements.
        /// </summary>
        /// <param name="countPerCharacter">The divisor of the scale (how much elements per character are added).</param>
        /// <param name="count">The count for the element.</param>
        /// <returns>The constructed chart line.</returns>
        private static string CreateDistributionChartElement(decimal countPerCharacter, int count)
        {
            // A zero count draws no bar, while any non-zero count draws at least one character
            // even when it rounds to 0. Math.Round rounds midpoints to even, so a count of 5 at a
            // scale of 2 (2.5) gives 2 characters.
            var characterCount = countPerCharacter == 0 || count == 0 ? 0 : Math.Max(1, (int)Math.Round(count / countPerCharacter, 0));
            // The four-character prefix ends in the axis bar, and padding to 4 plus the count
            // appends that many crosses. For example, 3 gives "   |XXX".
            var result = "   |".PadRight(4 + characterCount, ChartValueIndicationCross);
            return result;
        }

        /// <summary>
        /// Constructs a separator for the distribution chart (e.g. Nominal -----------).
        /// </summary>
        /// <param name="titleKey">The title key of the separator (description).</param>
        /// <returns>The constructed separator with the given title at the front. (total length of 24 characters).</returns>
        private string CreateDistributionChartSeparator(string titleKey)
        {
            // The translated title is filled with dashes up to 24 characters, the width of the
            // chart; a longer title is kept unchanged.
            return this._localization.Translate(titleKey).PadRight(24, '-');
        }

        /// <summary>
        /// Gets an R-chart and X-chart report for the batch statistics printout.
        /// </summary>
        /// <returns>An X-bar and R-chart or an empty report part if no batch statistics with data are available</returns>
        private IReportPart GetRChartAndXChartBody()
        {
            // The R/X chart needs per-task ranges and averages, which only batch statistics data
            // provides.
            var batchStatistics = this._statisticsData as IBatchStatisticsData;
            if (this._batchStatisticsIdentifier == BatchStatisticsIdentifier.None
                || batchStatistics == null
                || batchStatistics.NumberOfItemsUsedForStatistics == 0)
            {
                return ReportDataAdapter.EmptyReport;
            }

            var first = this._localization.Translate("{StripPrintoutSqcRChartHeader}");
            var second = this._localization.Translate("{StripPrintoutSqcXChartHeader}");
            // The nominal label is centred in nine characters so that it sits under the middle of
            // the X chart in the footer line.
            var nominalTranslation = PadLeftAndRight(this._localization.Translate("{StripPrintoutSqcDistributionChartNominal}"), 9);

            // A batch with no task ranges yields null, which becomes 0 so that every R chart star
            // falls on the left bar.
            var maxRange = CalculateMaxRange(batchStatistics) ?? 0;
            var roundedMaxRange = Math.Round(maxRange, 2);
            // The rounded maximum is used only for the footer label; the unrounded value scales
            // the star positions.
            var formattedMaxRange = roundedMaxRange.ToString(CultureInfo.InvariantCulture).PadLeft(8);

            // Without average-as-nominal, the target weight is converted to the statistics unit.
            // Otherwise the mean of the task averages is used; with no averages at all this is
            // null, and CreateToleranceBands then throws InvalidOperationException.
            var nominal = !this.SqcWeighingItemTemplate.UsesAverageAsNominal
                          ? (decimal?)this.SqcWeighingItemTemplate.TargetWeight.ConvertToValueWithPrecision(batchStatistics.Unit.Value, batchStatistics.CustomUnitDefinition).Value
                          : CalculateNominalFromAverages(batchStatistics);

            var toleranceBands = this.CreateToleranceBands(nominal);

            // One row per task, from task 1 to task 10; a task with neither range nor average adds
            // nothing. The footer labels the R axis from 0 to the maximum range and the X axis
            // from minus through nominal to plus.
            var result = new Report
            {
                ReportParts = new[]
                {
                    new Report
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(Outline.Header2, PadLeftAndRight(first, 9) + "  " +  PadLeftAndRight(second, 13))
                        }
                    },
                    GetRChartAndXChartReportLine(maxRange, toleranceBands, batchStatistics.Task1Range, batchStatistics.Task1Average),
                    GetRChartAndXChartReportLine(maxRange, toleranceBands, batchStatistics.Task2Range, batchStatistics.Task2Average),
                    GetRChartAndXChartReportLine(maxRange, toleranceBands, batchStatistics.Task3Range, batchStatistics.Task3Average),
                    GetRChartAndXChartReportLine(maxRange, toleranceBands, batchStatistics.Task4Range, batchStatistics.Task4Average),
                    GetRChartAndXChartReportLine(maxRange, toleranceBands, batchStatistics.Task5Range, batchStatistics.Task5Average),
                    GetRChartAndXChartReportLine(maxRange, toleranceBands, batchStatistics.Task6Range, batchStatistics.Task6Average),
                    GetRChartAndXChartReportLine(maxRange, toleranceBands, batchStatistics.Task7Range, batchStatistics.Task7Average),
                    GetRChartAndXChartReportLine(maxRange, toleranceBands, batchStatistics.Task8Range, batchStatistics.Task8Average),
                    GetRChartAndXChartReportLine(maxRange, toleranceBands, batchStatistics.Task9Range, batchStatistics.Task9Average),
                    GetRChartAndXChartReportLine(maxRange, toleranceBands, batchStatistics.Task10Range, batchStatistics.Task10Average),
                    new Report
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(Outline.Header2, "0" + formattedMaxRange + "   -" + nominalTranslation + "+ ")
                        }
                    }
                }
            };

            return Report.FinalizeBodyWithSeparatingLine(result);
        }

        private static string PadLeftAndRight(string text, int totalWidth)
        {
            // Half the surplus goes to the left, rounded down, and the rest to the right. For
            // example, a five-letter word in width 9 pads left to 7 characters and then right to
            // 9, giving two spaces on each side; a word longer than the width is returned
            // unchanged.
            var result = text.PadLeft((text.Length + totalWidth) / 2).PadRight(totalWidth);
            return result;
        }

        /// <summary>
        /// Gets the r and x chart report line for the batch statistics print out.
        /// </summary>
        /// <param name="maxRange">The maximum range of all printed values.</param>
        /// <param name="toleranceBands">The active tolerance bands.</param>
        /// <param name="range">The range of the current line.</param>
        /// <param name="average">The average of the current line.</param>
        /// <returns>The report line for the given parameters or an empty line if range and averages are null.</returns>
        private IReportPart GetRChartAndXChartReportLine(decimal maxRange, IEnumerable<SqcToleranceBand> toleranceBands, decimal? range, decimal? average)
        {
            // A task slot with no data produces no row, so unused slots leave no gap lines.
            if (range == null && average == null)
            {
                return ReportDataAdapter.EmptyReport;
            }

            // A missing range with a present average still prints the empty R chart frame, and a
            // missing average prints the bare X template.
            var rChartLine = GetRChartLine(maxRange, range);
            var xChartLine = this.GetToleranceBandChartLine(toleranceBands, average);
            var result = new Report
            {
                ReportParts = new[]
                {
                    new ReportLine(Outline.Header2, rChartLine + "  " + xChartLine)
                }
            };

            return result;
        }

        /// <summary>
        /// Get a line for the R-chart. The line contains a star which represents the given value within the chart.
        /// It also contains two barriers on the left and right for the chart.
        /// </summary>
        /// <param name="maxRange">The maximum range which can be present in the chart.</param>
        /// <param name="value">Value to be represented within the chart line. It may be null.</param>
        /// <returns>The newly created R-chart line.</returns>
        private static string GetRChartLine(decimal maxRange, decimal? value)
        {
            // "|       |"
            const string TargetLine = "|" + "       " + "|";
            // A missing range prints the frame with no star.
            if (value == null)
            {
                return TargetLine;
            }

            // The value is scaled onto positions 0 to 8 of the nine-character line, so 0 replaces
            // the left bar and the maximum replaces the right bar. For example, maxRange 4 and
            // value 1 give position 2 and the line "| *     |".
            var position = maxRange == 0 ? 0 : (int)Math.Round(((TargetLine.Length - 1) * value.Value) / maxRange, 0);

            // The star replaces one character, so the line keeps its nine-character width.
            var result = TargetLine.Remove(position, 1).Insert(position, ChartValueIndicationStar.ToString());
            return result;
        }

        /// <summary>
        /// Gets the tolerance band chart report line (e.g. X | | X X | |).
        /// </summary>
        /// <param name="toleranceBands">The active tolerance bands.</param>
        /// <param name="value">The value to be represented within the line.</param>
        /// <returns>The newly created tolerance band chart line.</returns>
        /// <exception cref="ArgumentOutOfRangeException">If an unknown tolerance band name is given.</exception>
        private string GetToleranceBandChartLine(IEnumerable<SqcToleranceBand> toleranceBands, decimal? value)
        {
            // The five pieces build a thirteen-character template. The bar positions are 1 and 3
            // for the second and first lower tolerance, 6 for the nominal, and 9 and 11 for the
            // first and second upper tolerance. An unset tolerance shows a space there, but the
            // position stays reserved.
            var secondLowerTolerance = this.SqcWeighingItemTemplate.SecondLowerTolerance != null ? " |" : "  ";
            var firstLowerTolerance = this.SqcWeighingItemTemplate.LowerTolerance != null ? " | " : "   ";
            var nominal = " | ";
            var firstUpperTolerance = this.SqcWeighingItemTemplate.UpperTolerance != null ? " | " : "   ";
            var secondUpperTolerance = this.SqcWeighingItemTemplate.SecondUpperTolerance != null ? "| " : "  ";

            var template = secondLowerTolerance + firstLowerTolerance + nominal + firstUpperTolerance + secondUpperTolerance;

            // Without a value or without bands, the bare template is returned so that the columns
            // still line up.
            if (value == null || !toleranceBands.Any())
            {
                return template;
            }

            // Replacing one character keeps the template length fixed at thirteen.
            Func<int, string> fillTemplateWithCharAtPosition = (int position) => template.Remove(position, 1).Insert(position, ChartValueIndicationCross.ToString());
            // Single requires exactly one band to contain the value; no band or overlapping bands
            // make it throw InvalidOperationException.
            var toleranceBandName = toleranceBands.Single(band => band.CheckIsValueInToleranceBand(value.Value)).Name;
            switch (toleranceBandName)
            {
                // Band names on a limit map to that limit's bar position (11, 9, 6, 3, 1), and
                // bands between limits map to the spaces in between. Thirteen bands cover all
                // thirteen columns from right (heaviest) to left (lightest).
                case SqcToleranceBandName.AboveUpperT2:
                    return fillTemplateWithCharAtPosition(12);

                case SqcToleranceBandName.UpperT2AndLower:
                    return fillTemplateWithCharAtPosition(11);

                case SqcToleranceBandName.BetweenUpperT1AndT2:
                    return fillTemplateWithCharAtPosition(10);

                case SqcToleranceBandName.UpperT1AndLower:
                    return fillTemplateWithCharAtPosition(9);

                case SqcToleranceBandName.ThirdBetweenNominalAndUpperT1:
                    return fillTemplateWithCharAtPosition(8);

                case SqcToleranceBandName.SecondBetweenNominalAndUpperT1:
                    return fillTemplateWithCharAtPosition(7);

                case SqcToleranceBandName.NearNominal:
                    return fillTemplateWithCharAtPosition(6);

                case SqcToleranceBandName.SecondBetweenNominalAndLowerT1:
                    return fillTemplateWithCharAtPosition(5);

                case SqcToleranceBandName.ThirdBetweenNominalAndLowerT1:
                    return fillTemplateWithCharAtPosition(4);

                case SqcToleranceBandName.LowerT1AndAbove:
                    return fillTemplateWithCharAtPosition(3);

                case SqcToleranceBandName.BetweenLowerT1AndT2:
                    return fillTemplateWithCharAtPosition(2);

                case SqcToleranceBandName.LowerT2AndAbove:
                    return fillTemplateWithCharAtPosition(1);

                case SqcToleranceBandName.BelowLowerT2:
                    return fillTemplateWithCharAtPosition(0);

                default:
                    // A band name outside the thirteen handled here aborts the line rather than
                    // printing a misplaced mark.
                    throw new ArgumentOutOfRangeException("Unknown or unexpected " + "tolerance band name: " + toleranceBandName);
            }
        }

        /// <summary>
        /// Calculates the maximum of the ranges of all tasks of a method.
        /// </summary>
        /// <param name="batchStatisticsData">A <see cref="IBatchStatisticsData"/>.</param>
        /// <returns>The maximum range.</returns>
        private static decimal? CalculateMaxRange(IBatchStatisticsData batchStatisticsData)
        {
            // Collects the ranges of all ten task slots of the batch, whether or not a slot was
            // used.
            var ranges = new List<decimal?> { batchStatisticsData.Task1Range, batchStatisticsData.Task2Range, batchStatisticsData.Task3Range, batchStatisticsData.Task4Range, batchStatisticsData.Task5Range, batchStatisticsData.Task6Range, batchStatisticsData.Task7Range, batchStatisticsData.Task8Range, batchStatisticsData.Task9Range, batchStatisticsData.Task10Range };

            // Null ranges are dropped. If none remain, DefaultIfEmpty supplies a single null and
            // Max returns null. For example, 0.4, null and 1.2 give 1.2.
            var result = ranges.Where(range => range != null).DefaultIfEmpty().Max(range => range);
            return result;
        }

        /// <summary>
        /// Calculates the nominal from the averages of all tasks of a method.
        /// </summary>
        /// <param name="batchStatisticsData">A <see cref="IBatchStatisticsData"/>.</param>
        /// <returns>The nominal.</returns>
        private static decimal? CalculateNominalFromAverages(IBatchStatisticsData batchStatisticsData)
        {
            // Collects the averages of all ten task slots, including unused ones, which are null.
            var averages = new List<decimal?> { batchStatisticsData.Task1Average, batchStatisticsData.Task2Average, batchStatisticsData.Task3Average, batchStatisticsData.Task4Average, batchStatisticsData.Task5Average, batchStatisticsData.Task6Average, batchStatisticsData.Task7Average, batchStatisticsData.Task8Average, batchStatisticsData.Task9Average, batchStatisticsData.Task10Average };

            // The mean of the non-null averages; for example 10, 12 and null give 11. With no
            // averages, null is returned.
            var result = averages.Where(value => value != null).DefaultIfEmpty().Average(value => value);
            return result;
        }

        /// <summary>
        /// Gets all <see cref="SqcToleranceBand"/> instances which characterize the tolerance bands.
        /// </summary>
        /// <param name="nominal">The nominal value of the method.</param>
        /// <returns>The tolerance bands built from the currently configured tolerances.</returns>
        /// <exception cref="InvalidOperationException">If nominal is null or no tolerance can be calculated.</exception>
        private IEnumerable<SqcToleranceBand> CreateToleranceBands(decimal? nominal)
        {
            // Both charts need a nominal to centre their bands on.
            if (nominal == null)
            {
                throw new InvalidOperationException("A nominal must be defined.");
            }

            // Each relative amount is a positive distance from the nominal in the statistics unit,
            // or null when that tolerance is not set or the statistics have no unit.
            var relativeSecondUpperTolerance = this.CalculateToleranceRelativeToNominal(nominal.Value, this.SqcWeighingItemTemplate.SecondUpperTolerance);
            var relativeFirstUpperTolerance = this.CalculateToleranceRelativeToNominal(nominal.Value, this.SqcWeighingItemTemplate.UpperTolerance);
            var relativeFirstLowerTolerance = this.CalculateToleranceRelativeToNominal(nominal.Value, this.SqcWeighingItemTemplate.LowerTolerance);
            var relativeSecondLowerTolerance = this.CalculateToleranceRelativeToNominal(nominal.Value, this.SqcWeighingItemTemplate.SecondLowerTolerance);

            var absoluteNominal = (decimal?)nominal.Value;
            // Lower limits are subtracted from and upper limits added to the nominal. For example,
            // nominal 500 with a 2 % lower tolerance gives 490, and a 15 g upper tolerance gives
            // 515.
            var absoluteLowerTolerance = relativeFirstLowerTolerance == null ? null : (decimal?)(nominal.Value - relativeFirstLowerTolerance.Value);
            var absoluteUpperTolerance = relativeFirstUpperTolerance == null ? null : (decimal?)(nominal.Value + relativeFirstUpperTolerance.Value);
            var absoluteSecondLowerTolerance = relativeSecondLowerTolerance == null ? null : (decimal?)(nominal.Value - relativeSecondLowerTolerance.Value);
            var absoluteSecondUpperTolerance = relativeSecondUpperTolerance == null ? null : (decimal?)(nominal.Value + relativeSecondUpperTolerance.Value);

            // The calculator receives the nominal and whichever absolute limits exist and returns
            // the four limits needed for banding.
            var toleranceCalculator = new VirtualAbsoluteToleranceCalculator(
                                        absoluteNominal,
                                        absoluteLowerTolerance,
                                        absoluteUpperTolerance,
                                        absoluteSecondLowerTolerance,
                                        absoluteSecondUpperTolerance);

            var virtualAbsoluteSecondUpperTolerance = toleranceCalculator.CalculateVirtualAbsoluteSecondUpperTolerance();
            var virtualAbsoluteUpperTolerance = toleranceCalculator.CalculateVirtualAbsoluteUpperTolerance();
            var virtualAbsoluteLowerTolerance = toleranceCalculator.CalculateVirtualAbsoluteLowerTolerance();
            var virtualAbsoluteSecondLowerTolerance = toleranceCalculator.CalculateVirtualAbsoluteSecondLowerTolerance();

            // If any of the four limits still cannot be determined, no bands are built and
            // InvalidOperationException is raised.
            if ((virtualAbsoluteSecondUpperTolerance == null) || (virtualAbsoluteUpperTolerance == null) || (virtualAbsoluteLowerTolerance == null)
                || (virtualAbsoluteSecondLowerTolerance == null))
            {
                throw new InvalidOperationException("A nominal and at least one tolerance must be defined.");
            }

            // The bands are created from the five values in ascending order: second lower, lower,
            // nominal, upper and second upper limit.
            var toleranceBands = SqcToleranceBandsCreator.CreateWithCenteredNominalBand(virtualAbsoluteSecondLowerTolerance.Value, virtualAbsoluteLowerTolerance.Value, nominal.Value, virtualAbsoluteUpperTolerance.Value, virtualAbsoluteSecondUpperTolerance.Value);
            return toleranceBands;
        }

        /// <summary>
        /// Calculates the tolerance which is relative to the nominal value (e.g. 10% of the nominal value).
        /// </summary>
        /// <param name="nominal">The nominal which is needed to calculate the tolerance.</param>
        /// <param name="tolerance">The tolerance to recalculate relative to the nominal.</param>
        /// <returns>The absolute tolerance value relative to the nominal.</returns>
        private decimal? CalculateToleranceRelativeToNominal(decimal nominal, Weight tolerance)
        {
            // An unset tolerance, or statistics without a unit, gives no relative amount; this
            // reads the statistics data, so callers must have checked it for null.
            if (tolerance == null || this._statisticsData.Unit == null)
            {
                return null;
            }

            if (tolerance.Unit == WeightUnit.Percent)
            {
                // Percent tolerances are taken of the nominal. For example, 2 % of 500 is 10.
                return (nominal * tolerance.Value) / 100;
            }

            // Weight tolerances are converted to the statistics unit so that they can be added to
            // a nominal expressed in that unit.
            return tolerance.Unit.ConvertTo(this._statisticsData.Unit.Value, tolerance.Value, this._statisticsData.CustomUnitDefinition, false).Value;
        }

        private ISqcWeighingItemTemplate SqcWeighingItemTemplate
        {
            get
            {
                // All SQC settings come from the first item template; First throws on a method
                // without templates, and the cast throws if the template is not an SQC template.
                var result = (ISqcWeighingItemTemplate)this.Task.Method.ItemTemplates.First();
                return result;
            }
        }

        /// <summary>
        /// Gets the weighing items for the statistics.
        /// </summary>
        private IEnumerable<ISqcWeighingItem> SqcWeighingItemsForStatistics
        {
            get
            {
                // Only items with a result that are not excluded feed the charts; the query is
                // deferred, so each enumeration reflects the task's current items.
                var result = from ISqcWeighingItem item in this.Task.Items
                             where item.HasResult && !item.Excluded
                             select item;
                return result;
            }
        }

        /// <summary>
        /// Appends the value's share of a reference weight as a whole percentage to each formatted
        /// statistics weight value.
        /// </summary>
        protected override string FormatStatisticsWeightValue(ValueWithPrecision value, string unit)
        {
            // The base formatting with the unit is kept as the prefix of the result.
            var valueWithUnit = base.FormatStatisticsWeightValue(value, unit);

            var percentageReference = this.GetStatisticsPercentageReference();
            // Without a reference or without a value, the plain formatted value from the base
            // class is returned.
            if (percentageReference == null || value == null)
            {
                return valueWithUnit;
            }

            // The share is rounded to a whole number with midpoint-to-even rounding. For example,
            // 12.5 against a reference of 500 is 2.5 %, which prints as 2%.
            var percentage = value.Value / percentageReference.Value * 100;
            var percentageText = (int)Math.Round(percentage, 0);
            var result = StringHelper.Format("{0} {1}%", valueWithUnit, percentageText);

            return result;
        }

        private decimal? GetStatisticsPercentageReference()
        {
            var template = this.SqcWeighingItemTemplate;
            // With average-as-nominal, the statistics average is the reference and may be null.
            // Otherwise the raw target weight value is used as stored, in the template's own unit.
            var result = template.UsesAverageAsNominal
                ? this._statisticsData.Average == null ? default(decimal?) : this._statisticsData.Average.Value
                : template.TargetWeight.Value;
            return result;
        }
    }
}
