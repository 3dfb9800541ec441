/*
 * Builds the printable adjustment history report from a history data adapter. The report is a
 * fixed sequence of parts: a header with balance info, the active filter, one sub-report per
 * adjustment record, and a footer. Each sub-report shows the record's title and creation time,
 * followed by the standard adjustment body.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.Common;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Adjustment
{
    public class AdjustmentHistoryReport : Report
    {
        private AdjustmentHistoryReportDataAdapter Adapter { get; set; }

        public AdjustmentHistoryReport(AdjustmentHistoryReportDataAdapter adapter)
        {
            // Adapter must be set before ReportParts is built, because reading ReportBody on the
            // next line reads Adapter; in the other order, ReportBody would see a null adapter.
            Adapter = adapter;
            ReportParts = new[]
                              {
                                  ReportTemplate.GetReportHeaderWithBalanceInfo("{StripPrintoutAdjustmentHistoryHeader}", adapter),
                                  FilterReport.GetFilterReportBody(adapter),
                                  ReportBody,
                                  ReportTemplate.GetReportFooter()
                              };
        }

        public IReportPart ReportBody
        {
            get
            {
                // Each read of ReportBody creates new parameters and a new list. Every entry is
                // printed as a sub-report with group titles shown and combined weight ids hidden.
                var adjustmentReportParameters = new AdjustmentReportParameters
                                 {
                                     IsSubReport = true,
                                     ShowGroupTitles = true,
                                     ShowCombinedWeightIds = false
                                 };

                // Each adapter becomes its own nested Report with a title line and a creation-time
                // line, both at Header1, then the adjustment body; the second argument of
                // GetReportBody is passed as null.
                IReportPart reportList = ReportList.Create(Adapter.AdjustmentReportDataAdapters,
                                                           adjustmentReportDataAdapter => new Report
                                                                                              {
                                                                                                  ReportParts = new[]
                                                                                                                    {
                                                                                                                        new ReportLine(Outline.Header1,
                                                                                                                                       adjustmentReportDataAdapter.ReportTitle),
                                                                                                                        new ReportLine(
                                                                                                                            Outline.Header1, adjustmentReportDataAdapter.CreatedAt),
                                                                                                                        AdjustmentReport.GetReportBody(adjustmentReportDataAdapter, null, adjustmentReportParameters)
                                                                                                                    }
                                                                                              });
                return reportList;
            }
        }
    }
}
