/*
 * Builds the report body that prints the routine test protocol configuration: one line for each
 * protocol part, grouped under section titles. Each part line pairs a brace-wrapped label with the
 * text the adapter gives for that part. Optional parts and sections are wrapped in a Report tied
 * to the adapter's availability checks. Section titles use outline level Body2, part lines Body4,
 * and the single page header Header2.
 */
using PRIRONOR.DaVinci.BusinessLogic.Helpers;

using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;


namespace PRIRONOR.DaVinci.BusinessLogic.Printing.RoutineTest
{
    /// <summary>
    /// Holds no state. Every value comes from the adapter passed into GetReportBody, which the
    /// private builders call directly.
    /// </summary>
    public static class RoutineTestProtocolConfigurationReport
    {
        /// <summary>
        /// adapter must be non-null when printing is available, because every builder below
        /// dereferences it. When printing is unavailable the adapter is never touched, so a null
        /// adapter is tolerated on that path only.
        /// </summary>
        public static IReportPart GetReportBody(RoutineTestProtocolConfigurationReportDataAdapter adapter, bool isProtocolPrintingAvailable)
        {
            if (!isProtocolPrintingAvailable)
            {
                // Returns an empty Report built with false instead of null, so callers always
                // receive a part they can add to a larger report.
                return new Report(false) { ReportParts = new IReportPart[] { } };
            }

            // Parts are listed section by section: a title followed by that section's lines, so a
            // new part belongs beside its section's entries. The title text line is tied to
            // whether the Title part is active, not to availability, and prints adapter.TitleText.
            // TareSpecification's heading uses GetTitleIfAvailable, but TestWeight's heading is
            // added without a condition even though most of its lines are conditional. Whether a
            // part uses GetLine or GetLineIfAvailable decides whether the adapter's availability
            // check is consulted for it.
            return new Report
                {
                    ReportParts = new IReportPart[]
                        {
                            GetHeader("{StripPrintoutRoutineTestPrintingHeader}"),

                            GetTitle("{StripPrintoutRoutineTestProtocolSectionHeaderFooter}"),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartTitle}", RoutineTestProtocolPart.Title),
                            new Report(adapter.IsProtocolPartActive(RoutineTestProtocolPart.Title), new ReportLine(Outline.Body4, "{StripPrintoutRoutineTestProtocolTitleText}", adapter.TitleText)),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartHeaderDateTime}", RoutineTestProtocolPart.HeaderDateTime),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartCurrentUserId}", RoutineTestProtocolPart.CurrentUserId),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartSignature}", RoutineTestProtocolPart.Signature),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartSeparatingLines}", RoutineTestProtocolPart.SeparatingLines),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartGroupTitles}", RoutineTestProtocolPart.GroupTitles),
                            
                            GetTitle("{StripPrintoutRoutineTestProtocolSectionBalance}"),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartBalanceType}", RoutineTestProtocolPart.BalanceType),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartBalanceId}", RoutineTestProtocolPart.BalanceId),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartBalanceSerialNumber}", RoutineTestProtocolPart.BalanceSerialNumber),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartSoftwareVersion}", RoutineTestProtocolPart.SoftwareVersion),

                            GetTitle("{StripPrintoutRoutineTestProtocolSectionTestSummary}"),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartTestType}", RoutineTestProtocolPart.TestType),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartTestName}", RoutineTestProtocolPart.TestName),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartTestResult}", RoutineTestProtocolPart.TestResult),
                            GetLineIfAvailable(adapter, "{StripPrintoutRoutineTestProtocolPartStandardDeviation}", RoutineTestProtocolPart.StandardDeviation),

                            GetTitle("{StripPrintoutRoutineTestProtocolSectionTestDetails}"),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartTestTrigger}", RoutineTestProtocolPart.TestTrigger),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartLevelingAtStart}", RoutineTestProtocolPart.LevelingAtStart),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartTemperature}", RoutineTestProtocolPart.Temperature),
                            GetLineIfAvailable(adapter, "{StripPrintoutRoutineTestProtocolPartPreparationInstructions}", RoutineTestProtocolPart.PreparationInstructions),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartTestStartDateTime}", RoutineTestProtocolPart.TestStartDateTime),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartTestEndDateTime}", RoutineTestProtocolPart.TestEndDateTime),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartTestExecutorUserId}", RoutineTestProtocolPart.TestExecutorUserId),

                            GetTitleIfAvailable(adapter, "{StripPrintoutRoutineTestProtocolSectionTareSpecification}", RoutineTestProtocolSection.TareSpecification),
                            GetLineIfAvailable(adapter, "{StripPrintoutRoutineTestProtocolPartTareName}", RoutineTestProtocolPart.TareName),
                            GetLineIfAvailable(adapter, "{StripPrintoutRoutineTestProtocolPartMinTareWeight}", RoutineTestProtocolPart.MinTareWeight),

                            GetTitle("{StripPrintoutRoutineTestProtocolSectionTestWeight}"),
                            GetLineIfAvailable(adapter, "{StripPrintoutRoutineTestProtocolPartTestWeightId}", RoutineTestProtocolPart.TestWeightId),
                            GetLineIfAvailable(adapter, "{StripPrintoutRoutineTestProtocolPartWeightClass}", RoutineTestProtocolPart.WeightClass),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartNominalWeight}", RoutineTestProtocolPart.NominalWeight),
                            GetLineIfAvailable(adapter, "{StripPrintoutRoutineTestProtocolPartDosingHeadType}", RoutineTestProtocolPart.DosingHeadType),
                            GetLineIfAvailable(adapter, "{StripPrintoutRoutineTestProtocolPartDosingHeadId}", RoutineTestProtocolPart.DosingHeadId),
                            GetLineIfAvailable(adapter, "{StripPrintoutRoutineTestProtocolPartActualWeight}", RoutineTestProtocolPart.ActualWeight),
                            GetLineIfAvailable(adapter, "{StripPrintoutRoutineTestProtocolPartWeightSetId}", RoutineTestProtocolPart.WeightSetId),                                                        
                            GetLineIfAvailable(adapter, "{StripPrintoutRoutineTestProtocolPartCertificateId}", RoutineTestProtocolPart.CertificateId),
                            GetLineIfAvailable(adapter, "{StripPrintoutRoutineTestProtocolPartCertificateDate}", RoutineTestProtocolPart.CertificateDate),
                            GetLineIfAvailable(adapter, "{StripPrintoutRoutineTestProtocolPartNextCalibrationDate}", RoutineTestProtocolPart.NextCalibrationDate),
                            GetLineIfAvailable(adapter, "{StripPrintoutRoutineTestProtocolPartWeightType}", RoutineTestProtocolPart.WeightType),
                            GetLineIfAvailable(adapter, "{StripPrintoutRoutineTestProtocolPartCombinedMinimumWeightClass}", RoutineTestProtocolPart.CombinedMinimumWeightClass),
                            GetLineIfAvailable(adapter, "{StripPrintoutRoutineTestProtocolPartCombinedUsedNominalWeights}", RoutineTestProtocolPart.CombinedUsedNominalWeights),
                            GetLineIfAvailable(adapter, "{StripPrintoutRoutineTestProtocolPartCombinedUsedActualWeights}", RoutineTestProtocolPart.CombinedUsedActualWeights),

                            GetTitle("{StripPrintoutRoutineTestProtocolSectionTestLimits}"),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartWarningLimit}", RoutineTestProtocolPart.WarningLimit),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartControlLimit}", RoutineTestProtocolPart.ControlLimit),

                            GetTitle("{StripPrintoutRoutineTestProtocolSectionResults}"),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartWeight}", RoutineTestProtocolPart.Weight),
                            GetLineIfAvailable(adapter, "{StripPrintoutRoutineTestProtocolPartDeviation}", RoutineTestProtocolPart.Deviation),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartState}", RoutineTestProtocolPart.State),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartLevelState}", RoutineTestProtocolPart.LevelState),
                            GetLine(adapter, "{StripPrintoutRoutineTestProtocolPartZeroTare}", RoutineTestProtocolPart.ZeroTare),
                            GetLineIfAvailable(adapter, "{StripPrintoutRoutineTestProtocolPartCenterDeviation}", RoutineTestProtocolPart.CenterDeviation)
                        }
                };
        }

        /// <summary>
        /// Used once, for the top heading, at the Header2 level that sits above section titles.
        /// </summary>
        private static IReportPart GetHeader(string label)
        {
            return new ReportLine(Outline.Header2, label);
        }

        /// <summary>
        /// Adds an unconditional section heading with a label and no value, unlike part lines.
        /// </summary>
        private static IReportPart GetTitle(string label)
        {
            return new ReportLine(Outline.Body2, label);
        }

        /// <summary>
        /// Same Body2 heading as GetTitle, but wrapped in a Report that receives the adapter's
        /// check for the whole section. This ties the heading to whether any configuration covers
        /// that section.
        /// </summary>
        private static IReportPart GetTitleIfAvailable(RoutineTestProtocolConfigurationReportDataAdapter adapter, string label, RoutineTestProtocolSection protocolSection)
        {
            return new Report(
                adapter.IsConfigurationAvailable(protocolSection),
                    new ReportLine(Outline.Body2, label));
        }
        
        /// <summary>
        /// The line is always added. Its value column is whatever adapter.GetConfiguration returns
        /// for the part, so parts that no configuration offers still appear.
        /// </summary>
        private static IReportPart GetLine(RoutineTestProtocolConfigurationReportDataAdapter adapter, string label, RoutineTestProtocolPart protocolPart)
        {
            return new ReportLine(Outline.Body4, label, adapter.GetConfiguration(protocolPart));
        }

        /// <summary>
        /// Builds the same line as GetLine inside a Report that receives the adapter's availability
        /// check for the part. Use it for parts that only some configurations offer.
        /// GetConfiguration is still evaluated here even when the part is unavailable.
        /// </summary>
        private static IReportPart GetLineIfAvailable(RoutineTestProtocolConfigurationReportDataAdapter adapter, string label, RoutineTestProtocolPart protocolPart)
        {
            return new Report(
                    adapter.IsConfigurationAvailable(protocolPart),
                    new ReportLine(Outline.Body4, label, adapter.GetConfiguration(protocolPart)));
        }
    }
}
