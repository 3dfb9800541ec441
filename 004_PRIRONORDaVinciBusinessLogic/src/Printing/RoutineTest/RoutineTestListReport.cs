/*
 * Builds the printout that lists routine tests: a header with balance information, a body and the
 * standard footer. The body shows a no-tests line when the adapter reports that none are
 * configured. It then adds one sub-report per routine test adapter, each wrapping that test's
 * report body.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.RoutineTest
{
    using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

    public class RoutineTestListReport : Report
    {
        RoutineTestListReportDataAdapter Adapter { get; set; }

        public RoutineTestListReport(RoutineTestListReportDataAdapter adapter)
        {
            // Adapter must be set before ReportParts is built, because the ReportBody getter reads
            // it.
            Adapter = adapter;
            ReportParts = new IReportPart[] 
            {
                ReportTemplate.GetReportHeaderWithBalanceInfo("{StripPrintoutTestListHeader}", adapter),
                ReportBody,
                ReportTemplate.GetReportFooter(),
            };
        }

        public IReportPart ReportBody
        {
            // Each read builds a new tree, and the constructor keeps the one it read.
            get
            {
                // Show available routine tests
                return new Report
                {
                    ReportParts = new IReportPart[]
                    {
                        new Report(
                            Adapter.AreNoTestsConfigured,
                            new ReportLine(Outline.Header1, "{StripPrintoutTestNoTestsAvailable}")),
                        ReportList.Create(
                            Adapter.RoutineTestReportDataAdapters, 
                            routineTestDataAdapter => 
                                new Report 
                                { 
                                    ReportParts = new IReportPart[] {RoutineTestReport.GetReportBody(routineTestDataAdapter)} 
                                }),
                    }
                };
            }
        }
    }
}
