/*
 * Prints the whole list of configured test weights as a header with balance information, a body
 * and a footer. The adapter is stored before ReportParts is built because the ReportBody getter
 * reads it. The body prints either an empty-list message or, for each weight, a TestWeightReport
 * with every part enabled. For combined weights, each block is followed by the names of up to
 * three constituent weights.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.TestWeights
{
    using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

    public class TestWeightSettingsReport : Report
    {
        /// <summary>
        /// Fixed options passed to each TestWeightReport: a top-level block with its header shown
        /// and combined weight IDs hidden.
        /// </summary>
        private const bool IsSubReport = false;
        private const bool ShowDetails = true;
        private const bool ShowWeightClass = true;
        private const bool ShowCombinedWeightsId = false;
        private const bool ShowHeaderSeparator = true;

        private TestWeightSettingsReportDataAdapter Adapter { get; set; }

        public TestWeightSettingsReport(TestWeightSettingsReportDataAdapter adapter)
        {
            // Must be assigned before ReportParts below, because the ReportBody getter
            // dereferences Adapter.
            Adapter = adapter;

            ReportParts = new[]
            {
                ReportTemplate.GetReportHeaderWithBalanceInfo("{StripPrintoutTestWeightSettingsHeader}", adapter),
                ReportBody,
                ReportTemplate.GetReportFooter()
            };
        }

        /// <summary>
        /// Builds a fresh part tree on each read; the constructor reads it only once.
        /// </summary>
        private IReportPart ReportBody
        {
            get
            {
                // The empty-message part is gated by IsEmpty, and when IsEmpty is true the list
                // part has no adapters to iterate. For a combined weight, constituent names print
                // at Body2 beneath a Body1 heading, and names that are empty or "---" are skipped.
                // For example, a combined weight with one constituent prints the heading and a
                // single name.
                return new Report
                {
                    ReportParts = new IReportPart[]
                    {
                        new Report(Adapter.IsEmpty)
                        {
                            ReportParts = new[]
                            {
                                new ReportLine(Outline.Header1, "{StripPrintoutTestWeightSettingsEmpty}")
                            }
                        },
                        ReportList.Create(Adapter.TestWeightReportDataAdapters, testWeightReportDataAdapter => new Report
                        {
                            ReportParts = new IReportPart[]
                            {
                                new TestWeightReport(testWeightReportDataAdapter, IsSubReport, ShowHeaderSeparator, ShowCombinedWeightsId, TestWeightReportParts.All),
                                new Report(testWeightReportDataAdapter.IsCombinedWeight)
                                {
                                    ReportParts = new IReportPart[]
                                    {
                                        new ReportLine(Outline.Body1, "{StripPrintoutRoutineTestWeightsHeader}"),
                                        new Report(ValueDefined(testWeightReportDataAdapter.IndividualWeightName1))
                                        {
                                            ReportParts = new IReportPart[]
                                            {
                                                new ReportLine(Outline.Body2, testWeightReportDataAdapter.IndividualWeightName1)
                                            }
                                        },
                                        new Report(ValueDefined(testWeightReportDataAdapter.IndividualWeightName2))
                                        {
                                            ReportParts = new IReportPart[]
                                            {
                                                new ReportLine(Outline.Body2, testWeightReportDataAdapter.IndividualWeightName2)
                                            }
                                        },
                                        new Report(ValueDefined(testWeightReportDataAdapter.IndividualWeightName3))
                                        {
                                            ReportParts = new IReportPart[]
                                            {
                                                new ReportLine(Outline.Body2, testWeightReportDataAdapter.IndividualWeightName3)
                                            }
                                        }
                                    }
                                }
                            }
                        })
                    }
                };
            }
        }

        /// <summary>
        /// Same rule as in TestWeightReport, repeated here because that method is private.
        /// </summary>
        private static bool ValueDefined(string value)
        {
            return !string.IsNullOrEmpty(value) && value != "---";
        }
    }
}
