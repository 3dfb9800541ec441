/*
 * Builds the printed service history. It stacks four parts in fixed order: a header with balance
 * information under the service history title, the active filter settings, one block per history
 * entry, and the standard footer. All parts except the footer read from the same
 * ServiceHistoryReportDataAdapter. The entries appear in whatever order that adapter already holds
 * them.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.Common;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Service
{
    public class ServiceHistoryReport : Report
    {
        public ServiceHistoryReport(ServiceHistoryReportDataAdapter adapter)
        {
            // The array order is the print order, so reordering it moves sections on the printout.
            ReportParts = new IReportPart[]
                              {
                                  ReportTemplate.GetReportHeaderWithBalanceInfo("{StripPrintoutServiceHistoryHeader}", adapter),
                                  FilterReport.GetFilterReportBody(adapter),
                                  GetReportBody(adapter),
                                  ReportTemplate.GetReportFooter()
                              };
        }

        /// <summary>
        /// Public and static, so the entry list can be built without the header and footer.
        /// </summary>
        public static IReportPart GetReportBody(ServiceHistoryReportDataAdapter adapter)
        {
            // ReportList.Create maps every entry adapter to a small sub-report: a section break
            // line to separate entries, followed by labeled lines for the last service date, the
            // next service date and the technician. No sorting or filtering happens here.
            return ReportList.Create(adapter.ServiceHistoryEntryReportDataAdapters,
                                     serviceHistoryEntryReportDataAdapter => new Report
                                                                                 {
                                                                                     ReportParts =
                                                                                         new IReportPart[]
                                                                                             {
                                                                                                 new ReportLine(Outline.SectionBreak1, string.Empty),
                                                                                                 new ReportLine(Outline.Body1, "{StripPrintoutLastServiceDate}", serviceHistoryEntryReportDataAdapter.LastServiceDate),
                                                                                                 new ReportLine(Outline.Body1, "{StripPrintoutNextServiceDate}", serviceHistoryEntryReportDataAdapter.NextServiceDate),
                                                                                                 new ReportLine(Outline.Body1, "{StripPrintoutServiceTechnicianName}", serviceHistoryEntryReportDataAdapter.TechnicianName)
                                                                                             }
                                                                                 });
        }
    }
}
