/*
 * Builds the printout of filtered routine-test result history: a header with balance information,
 * the active filter, one block per result and a footer, in that order. All data comes from the
 * adapter, which loads the results when it is constructed.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Common;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.RoutineTest
{
    public class RoutineTestResultHistoryReport : Report
    {
        private RoutineTestResultHistoryReportDataAdapter Adapter { get; set; }

        public RoutineTestResultHistoryReport(RoutineTestResultHistoryReportDataAdapter adapter)
        {
            // Adapter must be assigned before the parts array is built, because evaluating
            // ReportBody inside the array initializer reads it.
            Adapter = adapter.ThrowIfNull("adapter");
            ReportParts = new IReportPart[]
            {
                ReportTemplate.GetReportHeaderWithBalanceInfo("{StripPrintoutTestHistoryHeader}", adapter),
                FilterReport.GetFilterReportBody(adapter),
                ReportBody,
                ReportTemplate.GetReportFooter()
            };
        }

        /// <summary>
        /// Builds a new part tree on every access rather than caching one.
        /// </summary>
        public IReportPart ReportBody
        {
            get
            {
                // Each result gets three heading parts, one each for sensitivity, repeatability
                // and eccentricity, each paired with its adapter flag. A line showing To and the
                // single-result report body follow. The object initializers replace the empty part
                // arrays passed to the constructors.
                return
                    ReportList.Create(
                        Adapter.RoutineTestResultReportDataAdapters,
                        testResultAdapter => new Report
                        {
                            ReportParts =  new IReportPart[]
                            {
                                new Report(testResultAdapter.IsSensitivityTest, new IReportPart[0])
                                    {ReportParts = new IReportPart[]{new ReportLine(Outline.Header1, "{StripPrintoutSensitivityTestResult}")}},
                                new Report(testResultAdapter.IsRepeatabilityTest, new IReportPart[0])
                                    {ReportParts = new IReportPart[]{new ReportLine(Outline.Header1, testResultAdapter.IsRepeatabilityTestWithDosingAutomation ? "{StripPrintoutRepeatabilityTestWithDosingAutomationResult}" : "{StripPrintoutRepeatabilityTestResult}")}},
                                new Report(testResultAdapter.IsEccentricityTest, new IReportPart[0])
                                    {ReportParts = new IReportPart[]{new ReportLine(Outline.Header1, "{StripPrintoutEccentricityTestResult}")}},
                                new ReportLine(Outline.Header1, testResultAdapter.To),
                                new RoutineTestResultReport(null, testResultAdapter,false).GetReportBody(true, false)
                            }
                        });
            }
        }
    }
}
