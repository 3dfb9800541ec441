/*
 * Supplies the solution-specific parts of a weighing task printout on top of
 * WeighingTaskReportDataAdapter. GetTaskSpecificBody combines the protocol configuration with the
 * method's date modes to build the expiry and production date lines. The item list wraps each
 * solution item that has a result in a SolutionItemReportDataAdapter, and
 * LiquidToleranceProfileName exposes the liquid tolerance profile. The inherited Task and Method
 * are cast to solution types, so the adapter expects a solution task.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution.Report
{
    public class SolutionTaskReportDataAdapter : WeighingTaskReportDataAdapter
    {
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly IAlibiMemoryService _alibiMemoryService;
        private readonly ILocalization _localization;

        /// <summary>
        /// task is checked before the base constructor runs; the alibi memory service is stored as
        /// given and only forwarded to each item adapter.
        /// </summary>
        public SolutionTaskReportDataAdapter(ISolutionTask task, ILoadcellSettings loadcellSettings, IAlibiMemoryService alibiMemoryService, ILocalization localization) : base(task.ThrowIfNull("task"))
        {
            _loadcellSettings = loadcellSettings.ThrowIfNull("loadcellSettings");
            _alibiMemoryService = alibiMemoryService;
            _localization = localization.ThrowIfNull("localization");
        }

        public override IReportPart GetTaskSpecificBody(IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask> configuration)
        {
            // These direct casts throw InvalidCastException if the base holds a task or method
            // that is not a solution one.
            var task = (ISolutionTask)Task;
            var method = (ISolutionMethod)Method;

            var isExpiryDateModeEnabled = method.ExpiryDateMode != ExpiryMode.Off;
            var isProductionDateModeEnabled = method.ProductionDateMode != ProductionMode.Off;

            var isSolutionExpiryDateActive = configuration.IsPartActive(MethodProtocolPartTask.SolutionExpiryDate);
            var isSolutionProductionDateActive = configuration.IsPartActive(MethodProtocolPartTask.SolutionProductionDate);

            // A missing date prints as the inherited ValueNotDefined text rather than as an empty
            // field.
            var solutionExpiryDate = task.ExpiryDate == null ? ValueNotDefined : task.ExpiryDate.Value.ToDateString();
            var solutionProductionDate = task.ProductionDate == null ? ValueNotDefined : task.ProductionDate.Value.ToDateString();

            // The outer condition is the OR of the two inner ones. For example, expiry part active
            // with ExpiryMode.Off, and production part active with its mode not Off, gives false
            // for expiry, true for production and true for the outer group.
            var report = new BusinessLogic.Printing.ReportEngine.Report((isSolutionExpiryDateActive && isExpiryDateModeEnabled != false) || (isSolutionProductionDateActive && isProductionDateModeEnabled != false));

                var solutionExpiryDateReport = new BusinessLogic.Printing.ReportEngine.Report(isSolutionExpiryDateActive && isExpiryDateModeEnabled != false);

                    solutionExpiryDateReport.ReportParts = new[]{
                            new ReportLine(Outline.Body1, "{StripPrintoutTaskSolutionExpiryDate}", solutionExpiryDate),
                    };

                var productionDateReport = new BusinessLogic.Printing.ReportEngine.Report(isSolutionProductionDateActive && isProductionDateModeEnabled != false);

                    productionDateReport.ReportParts = new[]{
                            new ReportLine(Outline.Body1, "{StripPrintoutTaskSolutionProductionDate}", solutionProductionDate),
                    };

                // Expiry date comes before production date.
                report.ReportParts = new IReportPart[]{
                    solutionExpiryDateReport,
                    productionDateReport,
                };

            return report;
        }

        public override IEnumerable<WeighingResultItemReportDataAdapter> WeighingResultItemReportDataAdapters
        {
            get
            {
                // Deferred query: each enumeration creates new item adapters and skips items
                // without HasResult, and Cast throws during enumeration if an item is not an
                // ISolutionItem.
                var w = Task.Items.Cast<ISolutionItem>().Where(item => item.HasResult).Select(item => new SolutionItemReportDataAdapter(item, _loadcellSettings, _alibiMemoryService, _localization)).Cast<WeighingResultItemReportDataAdapter>();

                return w;
            }
        }

        #region TolerancyEvaluation

        public string LiquidToleranceProfileName
        {
            get
            {
                var toleranceProfile = ((ISolutionMethod)Method).LiquidDosingToleranceProfileConfiguration.ToleranceProfile;

                // A method without a liquid tolerance profile prints ValueNotDefined; otherwise
                // the profile name is passed through localization.
                return toleranceProfile == null ? ValueNotDefined : _localization.Translate(toleranceProfile.Name);
            }
        }

        #endregion
    }
}
