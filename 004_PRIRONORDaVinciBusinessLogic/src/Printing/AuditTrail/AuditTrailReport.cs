/*
 * Composes the complete audit trail printout from one data adapter, in print order: the header
 * with balance information, the filter settings, the entry list and the standard footer.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.Common;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.AuditTrail
{
    public class AuditTrailReport : Report
    {
        public AuditTrailReport(AuditTrailReportDataAdapter adapter)
        {
            ReportParts = new IReportPart[]
            {
                ReportTemplate.GetReportHeaderWithBalanceInfo("{StripPrintoutAuditTrailHeader}", adapter),
                FilterReport.GetFilterReportBody(adapter),
                AuditTrailEntryReport.GetReportBody(adapter),
                ReportTemplate.GetReportFooter()
            };
        }
    }
}
