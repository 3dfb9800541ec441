/*
 * Turns a sequence of module adapters into one report list, giving each adapter its own
 * ModuleReport body.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Modules;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    public class ModulesReport : Report
    {
        public static IReportPart GetReportBody(IEnumerable<ModuleReportDataAdapter> moduleReportDataAdapters)
        {
            // ReportList.Create receives the adapters together with CreateReport as the per-item
            // factory.
            return ReportList.Create(moduleReportDataAdapters, CreateReport);
        }

        private static IReport CreateReport(ModuleReportDataAdapter moduleReportDataAdapter)
        {
            // A null entry gets a Report built with false instead of a module body, so it never
            // reaches GetReportBody.
            if (moduleReportDataAdapter == null)
            {
                return new Report(false);
            }

            // A new ModuleReport is made per adapter; GetReportBody uses no instance state.
            var moduleReport = new ModuleReport();

            return new Report
                {
                    ReportParts = new List<IReportPart> { moduleReport.GetReportBody(moduleReportDataAdapter) }
                };
        }
    }
}
