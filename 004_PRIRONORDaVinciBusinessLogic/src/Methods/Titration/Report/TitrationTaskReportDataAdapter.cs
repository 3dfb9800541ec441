/*
 * Adapts a titration task for the task report. It supplies one item report adapter for each item
 * that already has a result, plus a task-specific block showing how results are created
 * automatically. The items are expected to be titration items and the method a titration method.
 */
#region imports

using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Report;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.Spectra.BaseFramework;

#endregion

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration.Report
{
    using Report = PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report;

    public class TitrationTaskReportDataAdapter : WeighingTaskReportDataAdapter
    {
        #region constructor

        public TitrationTaskReportDataAdapter(ITitrationTask task)
            : base(ParameterHelper.ThrowIfNull(task, "task"))
        {
        }

        #endregion

        #region public

        public override IEnumerable<WeighingResultItemReportDataAdapter> WeighingResultItemReportDataAdapters
        {
            get
            {
                // The query is deferred, so each enumeration filters the items that have a result
                // and creates fresh adapters that carry the task's DateTimeNow. An item that is
                // not a titration item throws during enumeration, not here.
                var titrationResultItemReportDataAdapters = Task.Items.Cast<ITitrationItem>()
                    .Where(item => item.HasResult)
                    .Select(item => new TitrationItemReportDataAdapter(item) {DateTimeNow = DateTimeNow});

                return titrationResultItemReportDataAdapters.Cast<WeighingResultItemReportDataAdapter>();
            }
        }

        public override IReportPart GetTaskSpecificBody(IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask> configuration)
        {
            var titrationMethod = (ITitrationMethod)Method;
            var dataAdapter = new AutomaticResultTriggerConfigurationReportDataAdapter(titrationMethod);
            
            // The line is gated twice by the same configuration part, so it prints only when
            // AutomaticResultCreation is active. Its text comes from the trigger adapter built on
            // the titration method.
            return new Report(configuration.IsPartActive(MethodProtocolPartTask.AutomaticResultCreation))
            {
                ReportParts = new IReportPart[]
                {
                    new Report(configuration.IsPartActive(MethodProtocolPartTask.AutomaticResultCreation)) {
                        ReportParts = new IReportPart[] {new ReportLine(Outline.Body1, "{StripPrintoutTaskAutomaticResult}", dataAdapter.AutomaticResult)}}
                }
            };
        }

        #endregion
    }
}
