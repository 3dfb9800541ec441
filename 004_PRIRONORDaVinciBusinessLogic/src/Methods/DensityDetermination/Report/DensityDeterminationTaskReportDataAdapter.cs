/*
 * Builds the density-determination part of a task printout on top of the shared
 * weighing-task-with-statistics adapter. The result-item list wraps only the task's items that
 * have a result. The task body nests one report per configurable line, and each one is gated by
 * the protocol configuration. The statistics section is gated both by the configuration and by the
 * task-statistics flag held here. The base class supplies Task, Method and the shared statistics
 * body.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.Report
{
    using Report = PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report;

    public class DensityDeterminationTaskReportDataAdapter : WeighingTaskWithStatisticsReportDataAdapter
    {
        public DensityDeterminationTaskReportDataAdapter(IDensityDeterminationTask task, IStatisticsData statisticsData, TaskStatisticsConfiguration statisticsConfiguration)
            : base(task, statisticsData, statisticsConfiguration)
        {
            // The configuration is passed to the base and also kept here, because
            // IsStatisticalEvaluationEnabled reads it on every call.
            _statisticsConfiguration = statisticsConfiguration.ThrowIfNull("statisticsConfiguration");
        }
        #region Implementation of WeighingTaskReportDataAdapter

        public override IEnumerable<WeighingResultItemReportDataAdapter> WeighingResultItemReportDataAdapters
        {
            get
            {
                // The query is deferred, so each enumeration builds fresh adapters from the task's
                // current items. Items without a result are dropped, and Cast throws if any item
                // is not a density item.
                var itemsWithResult = Task.Items.Cast<IDensityDeterminationItem>().Where(item => item.HasResult).Select(item => new DensityDeterminationItemReportDataAdapter(item));

                // This upcasts each density item adapter to the base adapter type that the
                // override must return.
                return itemsWithResult.Cast<WeighingResultItemReportDataAdapter>();
            }
        }

        public override IReportPart GetTaskSpecificBody(IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask> configuration)
        {
            // The cast throws if the task's method is not a density-determination method; all
            // displayed values are read from it once, before the report is built.
            var method = (IDensityDeterminationMethod)Method;
            string determinationTypeText = method.DeterminationType.Translate();
            var decimalPlaces = NumberHelper.ToString(method.DensityValueDecimalPlaces);
            string airDensityCompensationText = method.AirDensityCompensation.TranslateYesNo();
            // This is computed once and reused in the outer condition and the statistics section,
            // so both use the same answer.
            bool isAnyStatEvaluationActive = IsAnyStatisticalEvaluationActive(configuration);

            // The outer condition is the OR of the four child conditions, so the wrapper is active
            // exactly when at least one child is. For example, if only AirDensityCompensation is
            // active, the outer condition is true and only the third child applies.
            var report = new Report(
                configuration.IsPartActive(MethodProtocolPartTask.DensityDeterminationType)
                || configuration.IsPartActive(MethodProtocolPartTask.DensityValueDecimalPlaces)
                || configuration.IsPartActive(MethodProtocolPartTask.AirDensityCompensation)
                || (isAnyStatEvaluationActive && IsStatisticalEvaluationEnabled),
            new IReportPart[0])
                {
                    ReportParts = new IReportPart[]
                    {
                        new Report(configuration.IsPartActive(MethodProtocolPartTask.DensityDeterminationType), new IReportPart[0])
                        {
                            // Each value line sits in its own Report, so the configuration can
                            // switch every line on or off on its own.
                            ReportParts = new []{new ReportLine(Outline.Body3, "{StripPrintoutTaskDensityDeterminationType}", determinationTypeText)} },
                        new Report(configuration.IsPartActive(MethodProtocolPartTask.DensityValueDecimalPlaces), new IReportPart[0])
                        {
                            ReportParts = new [] { new ReportLine(Outline.Body3, "{StripPrintoutTaskDensityValueDecimalPlaces}", decimalPlaces) },
                        },
                        new Report(configuration.IsPartActive(MethodProtocolPartTask.AirDensityCompensation), new IReportPart[0])
                        {
                            ReportParts = new [] { new ReportLine(Outline.Body3, "{StripPrintoutTaskAirDensityCompensation}", airDensityCompensationText) },
                        },
                        new Report(isAnyStatEvaluationActive && IsStatisticalEvaluationEnabled, new IReportPart[0])
                        {
                            ReportParts = new []
                            {
                                new ReportLine(Outline.Body1, "{StripPrintoutTaskStatisticalEvaluationHeader}"),
                                GetWeighingTaskWithStatisticsBody(configuration)
                            }
                        }
                    }
                };

            return report;
        }

        protected override bool IsStatisticalEvaluationEnabled
        {
            // Task statistics count as enabled only when the stored configuration says so,
            // whatever the protocol configuration selects.
            get { return _statisticsConfiguration.IsTaskStatisticEnabled; }
        }
        #endregion

        #region Private readonly fields

        private readonly TaskStatisticsConfiguration _statisticsConfiguration;
        #endregion
    }
}
