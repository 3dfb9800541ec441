/*
 * Produces the task-level part of a piece-counting printout. It supplies one item adapter per
 * listed item. It also builds a task body that can hold an automatic-result line and a statistics
 * block. The statistics block shows only when a general or piece-specific statistics part is
 * active and the statistics configuration held here enables task statistics.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Report;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting.Report
{
    using Report = PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report;

    public class PieceCountingTaskReportDataAdapter : WeighingTaskWithStatisticsReportDataAdapter
    {
        /// <summary>
        /// Kept so the IsStatisticalEvaluationEnabled override can read IsTaskStatisticEnabled; it
        /// is also passed to the base constructor.
        /// </summary>
        private readonly TaskStatisticsConfiguration _statisticsConfiguration;

        public PieceCountingTaskReportDataAdapter(IPieceCountingTask task, IStatisticsData statisticsData, TaskStatisticsConfiguration statisticsConfiguration)
            : base(task, statisticsData, statisticsConfiguration)
        {
            _statisticsConfiguration = ParameterHelper.ThrowIfNull(statisticsConfiguration, "statisticsConfiguration");
        }

        public override IEnumerable<WeighingResultItemReportDataAdapter> WeighingResultItemReportDataAdapters
        {
            get
            {
                // Items without a result are listed only when the method uses predefined items.
                // The query is deferred, so each enumeration builds new adapters and copies the
                // task's DateTimeNow value at that moment.
                var itemReportDataAdapters = from item 
                                                in Task.Items.Cast<IPieceCountingItem>()
                                             where item.Task.Method.PredefinedItems || item.HasResult
                                             select new PieceCountingItemReportDataAdapter(item)
                                             {
                                                 DateTimeNow = DateTimeNow
                                             };

                var cast = itemReportDataAdapters.Cast<WeighingResultItemReportDataAdapter>();
                return cast;
            }
        }

        /// <summary>
        /// Returns one group whose children are the automatic-result line and the statistics block,
        /// each gated separately.
        /// </summary>
        public override IReportPart GetTaskSpecificBody(IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask> configuration)
        {
            var method = (IPieceCountingMethod)Method;

            var automaticResultTriggerConfigurationReportDataAdapter = new AutomaticResultTriggerConfigurationReportDataAdapter(method);

            // The base class decides the general statistics parts; the next line adds the
            // piece-specific tolerance count parts.
            var isTaskOrItemStatisticEnabled = IsAnyStatisticalEvaluationActive(configuration);
            var isTaskresultStatisticEnabledForPieces = IsAnyStatisticalEvaluationForPiecesActive(configuration);

            // The outer group is active if the automatic-result part or any statistics part is
            // active. The statistics child also needs IsStatisticalEvaluationEnabled. With only
            // the below-lower-tolerance count active and task statistics enabled, the header and
            // statistics body print.
            var statisticsData = new Report(
                configuration.IsPartActive(MethodProtocolPartTask.AutomaticResultCreation) ||
                    isTaskOrItemStatisticEnabled || isTaskresultStatisticEnabledForPieces)
                {
                    ReportParts = new IReportPart[]
                        {
                            new Report(configuration.IsPartActive(MethodProtocolPartTask.AutomaticResultCreation))
                                {
                                    ReportParts = new IReportPart[]
                                        {
                                            new ReportLine(Outline.Body1, "{StripPrintoutTaskAutomaticResult}", automaticResultTriggerConfigurationReportDataAdapter.AutomaticResult)
                                        }
                                },
                            new Report((isTaskOrItemStatisticEnabled || isTaskresultStatisticEnabledForPieces) && IsStatisticalEvaluationEnabled)
                                {
                                    ReportParts = new IReportPart[]
                                        {
                                            new ReportLine(Outline.Body1, "{StripPrintoutTaskStatisticalEvaluationHeader}"),
                                            GetWeighingTaskWithStatisticsBody(configuration)
                                        }
                                }
                        }
                };

            return statisticsData;
        }

        /// <summary>
        /// Ties the base class's statistics switch to the task statistics flag of the configuration
        /// given to the constructor.
        /// </summary>
        protected override bool IsStatisticalEvaluationEnabled
        {
            get { return _statisticsConfiguration.IsTaskStatisticEnabled; }
        }

        /// <summary>
        /// True when either per-piece tolerance count (below lower, above upper) is an active task
        /// part.
        /// </summary>
        private static bool IsAnyStatisticalEvaluationForPiecesActive(IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask> configuration)
        {
            var anyForPiecesActive = configuration.IsPartActive(MethodProtocolPartTask.NumberOfItemsBelowLowerTolerance) ||
                                     configuration.IsPartActive(MethodProtocolPartTask.NumberOfItemsAboveUpperTolerance);

            return anyForPiecesActive;
        }
    }
}
