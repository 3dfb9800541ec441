/*
 * Lays out the body of the audit trail printout as nested report parts. For each entry adapter, in
 * the order the data adapter holds them, it emits the action and the timestamp as top-level
 * headers, then a labelled user ID line. A sub-report follows with the object name and key, then
 * one block per changed parameter giving its name and its old and new values. The braced strings
 * are localization keys used as line labels; the values come from the adapter properties.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.AuditTrail
{
    public class AuditTrailEntryReport : Report
    {
        public static IReportPart GetReportBody(AuditTrailReportDataAdapter adapter)
        {
            // The object sub-report is given IsObjectNameNotEmpty, which is computed from the
            // translated object name. An entry with no changed parameters produces an empty inner
            // list.
            return ReportList.Create(adapter.AuditTrailEntryReportDataAdapters, auditTrailEntryReportDataAdapter => new Report
            {
                ReportParts = new IReportPart[]
                {
                    new ReportLine(Outline.Header1, auditTrailEntryReportDataAdapter.Action),
                    new ReportLine(Outline.Header1, auditTrailEntryReportDataAdapter.Timestamp),
                    new ReportLine(Outline.Body1, "{StripPrintoutAuditTrailEntryUserId}", auditTrailEntryReportDataAdapter.UserId),
                    new Report(auditTrailEntryReportDataAdapter.IsObjectNameNotEmpty)
                    {
                        ReportParts = new IReportPart[]
                        {
                            new ReportLine(Outline.Body1, "{StripPrintoutAuditTrailEntryObjectName}", auditTrailEntryReportDataAdapter.ObjectName),
                            new ReportLine(Outline.Body1, "{StripPrintoutAuditTrailEntryObjectKey}", auditTrailEntryReportDataAdapter.ObjectKey)
                        }
                    },
                    ReportList.Create(auditTrailEntryReportDataAdapter.AuditTrailParameterReportDataAdapters, auditTrailParameterReportDataAdapter => new Report
                    {
                        ReportParts = new IReportPart[]
                        {
                            new ReportLine(Outline.Header2, auditTrailParameterReportDataAdapter.Name),
                            new ReportLine(Outline.Body2, "{StripPrintoutAuditTrailParameterOldValue}", auditTrailParameterReportDataAdapter.OldValue),
                            new ReportLine(Outline.Body2, "{StripPrintoutAuditTrailParameterNewValue}", auditTrailParameterReportDataAdapter.NewValue),
                        }
                    }),
                }
            });
        }
    }
}
