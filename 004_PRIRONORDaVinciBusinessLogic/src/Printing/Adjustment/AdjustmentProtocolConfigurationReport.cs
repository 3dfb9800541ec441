/*
 * Builds the printable report that describes how the adjustment protocol is configured, as a tree
 * of IReportPart objects. GetReportBody either returns an empty report when protocol printing is
 * unavailable, or assembles a fixed sequence of one header, section titles and labelled lines
 * through the private helpers. Each helper turns a brace-wrapped label key, plus an adapter query
 * where one is needed, into a ReportLine. The optional helpers wrap that line in a Report whose
 * first constructor argument is the adapter's availability answer. All data is read from the
 * adapter while the parts array is built, and the class keeps no state of its own.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Adjustment
{
    /// <summary>
    ///     Report of an adjustment configuration.
    /// </summary>
    /// <sincecref="DaVinci" version="2.1.0" />
    /// <sincecref="API-RCT2B" version="2.1.0" />
    public static class AdjustmentProtocolConfigurationReport
    {
        /// <summary>
        ///     Gets the report content.
        /// </summary>
        /// <param name="adapter">An AdjustmentProtocolConfigurationReportDataAdapter object.</param>
        /// <param name="isProtocolPrintingAvailable">if set to <c>true</c> then the content will be generated.</param>
        /// <returns>The report content.</returns>
        /// <trace doors="24390" />
        /// <trace doors="24391" />
        /// <trace doors="24763" />
        /// <trace doors="24776" />
        /// <trace doors="24803" />
        public static IReportPart GetReportBody(AdjustmentProtocolConfigurationReportDataAdapter adapter,
            bool isProtocolPrintingAvailable)
        {
            // When printing is unavailable the method returns before touching the adapter, so
            // nothing is read from it on this path and no title or line is created.
            if (!isProtocolPrintingAvailable)
            {
                // Both the constructor and the initializer receive an empty parts array, and the
                // flag passed is false. The initializer runs after the constructor, so ReportParts
                // ends up empty either way.
                IReport emptyReport = new Report(false, new IReportPart[0])
                {
                    ReportParts = new IReportPart[0]
                };
                // The result is a non-null report even when nothing is printable.
                return emptyReport;
            }
            
            // The parts follow a fixed outline: one Header2 header, then Body2 section titles
            // (protocol layout, balance, adjustment summary, adjustment details, weight, limits,
            // results), each followed by its Body4 lines. Entries built with CreateReportTitle or
            // CreateReportLine are always included. Entries built with the Optional helpers carry
            // the adapter's availability flag for their section or part. The nested Report right
            // after the Title line is different: it takes its flag from
            // IsProtocolPartActive(Title), so the title text line follows whether the Title part
            // is active.
            IReport report = new Report
            {
                ReportParts = new[]
                {
                    CreateReportHeader("{StripPrintoutAdjustmentPrintingHeader}"),
                    CreateReportTitle("{StripPrintoutAdjustmentProtocolSectionHeaderFooter}"),
                    CreateReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartTitle}", AdjustmentProtocolPart.Title),
                    new Report(adapter.IsProtocolPartActive(AdjustmentProtocolPart.Title),
                        new IReportPart[]
                        {
                            new ReportLine(
                                Outline.Body4,
                                "{StripPrintoutAdjustmentProtocolTitleText}",
                                adapter.TitleText
                            )
                        }),
                    CreateReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartHeaderDateTime}", AdjustmentProtocolPart.HeaderDateTime),
                    CreateReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartCurrentUserId}", AdjustmentProtocolPart.CurrentUserId),
                    CreateReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartSignature}", AdjustmentProtocolPart.Signature),
                    CreateReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartSeparatingLines}", AdjustmentProtocolPart.SeparatingLines),
                    CreateReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartGroupTitles}", AdjustmentProtocolPart.GroupTitles),
                    CreateReportTitle("{StripPrintoutAdjustmentProtocolSectionBalance}"),
                    CreateReportLine(adapter,"{StripPrintoutAdjustmentProtocolPartBalanceType}", AdjustmentProtocolPart.BalanceType),
                    CreateReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartBalanceId}", AdjustmentProtocolPart.BalanceId),
                    CreateReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartBalanceSerialNumber}", AdjustmentProtocolPart.BalanceSerialNumber),
                    CreateReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartSoftwareVersion}", AdjustmentProtocolPart.SoftwareVersion),
                    CreateReportTitle("{StripPrintoutAdjustmentProtocolSectionAdjustmentSummary}"),
                    CreateReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartAdjustmentType}", AdjustmentProtocolPart.AdjustmentType),
                    CreateReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartAdjustmentStatus}", AdjustmentProtocolPart.AdjustmentStatus),
                    CreateReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartBalanceAdjusted}", AdjustmentProtocolPart.BalanceAdjusted),
                    CreateReportTitle("{StripPrintoutAdjustmentProtocolSectionAdjustmentDetails}"),
                    CreateReportLine(adapter,"{StripPrintoutAdjustmentProtocolPartAdjustmentTrigger}", AdjustmentProtocolPart.AdjustmentTrigger),
                    CreateReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartCellTemperature}", AdjustmentProtocolPart.CellTemperature),
                    CreateReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartLevelState}", AdjustmentProtocolPart.LevelState),
                    CreateReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartTestDateAndTime}", AdjustmentProtocolPart.TestDateAndTime),
                    CreateReportLine(adapter,"{StripPrintoutAdjustmentProtocolPartAdjustmentExecutorUserId}", AdjustmentProtocolPart.AdjustmentExecutorUserId),
                    CreateOptionalReportTitle(adapter, "{StripPrintoutAdjustmentProtocolSectionAdjustmentWeight}", AdjustmentProtocolSection.AdjustmentWeight),
                    CreateOptionalReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartTestWeightId}", AdjustmentProtocolPart.TestWeightId),
                    CreateOptionalReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartWeightClass}", AdjustmentProtocolPart.WeightClass),
                    CreateOptionalReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartNominalWeight}", AdjustmentProtocolPart.NominalWeight),
                    CreateOptionalReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartActualWeight}", AdjustmentProtocolPart.ActualWeight),
                    CreateOptionalReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartWeightSetId}", AdjustmentProtocolPart.WeightSetId),
                    CreateOptionalReportLine(adapter,"{StripPrintoutAdjustmentProtocolPartCertificateId}", AdjustmentProtocolPart.CertificateId),
                    CreateOptionalReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartCertificateDate}", AdjustmentProtocolPart.CertificateDate),
                    CreateOptionalReportLine(adapter,"{StripPrintoutAdjustmentProtocolPartNextCalibrationDate}", AdjustmentProtocolPart.NextCalibrationDate),
                    CreateOptionalReportLine(adapter,"{StripPrintoutAdjustmentProtocolPartWeightType}", AdjustmentProtocolPart.WeightType),
                    CreateOptionalReportLine(adapter,"{StripPrintoutAdjustmentProtocolPartCombinedMinimumWeightClass}", AdjustmentProtocolPart.CombinedMinimumWeightClass),
                    CreateOptionalReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartCombinedUsedNominalWeights}", AdjustmentProtocolPart.CombinedUsedNominalWeights),
                    CreateOptionalReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartCombinedUsedActualWeights}", AdjustmentProtocolPart.CombinedUsedActualWeights),
                    CreateOptionalReportTitle(adapter, "{StripPrintoutAdjustmentProtocolSectionAdjustmentLimits}", AdjustmentProtocolSection.AdjustmentLimits),
                    CreateOptionalReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartWarningLimit}", AdjustmentProtocolPart.WarningLimit),
                    CreateOptionalReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartControlLimit}", AdjustmentProtocolPart.ControlLimit),
                    CreateReportTitle("{StripPrintoutAdjustmentProtocolSectionResults}"),
                    CreateReportLine(adapter,"{StripPrintoutAdjustmentProtocolPartCorrection}", AdjustmentProtocolPart.Correction),
                    CreateOptionalReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartDeviationAsFound}", AdjustmentProtocolPart.DeviationAsFound),
                    CreateOptionalReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartDeviationAsLeft}", AdjustmentProtocolPart.DeviationAsLeft),
                    CreateOptionalReportLine(adapter,"{StripPrintoutAdjustmentProtocolPartResultAsFound}", AdjustmentProtocolPart.ResultAsFound),
                    CreateOptionalReportLine(adapter, "{StripPrintoutAdjustmentProtocolPartResultAsLeft}", AdjustmentProtocolPart.ResultAsLeft)
                }
            };
            // The outer report is created with the parameterless constructor, unlike the empty and
            // optional reports, which pass an explicit flag.
            return report;
        }

        /// <summary>
        /// Used once, for the top-level heading. It has no adapter value, so the line carries only
        /// the label.
        /// </summary>
        private static IReportPart CreateReportHeader(string label)
        {
            IReportPart reportPart = new ReportLine(Outline.Header2, label);

            return reportPart;
        }

        /// <summary>
        /// Titles for sections that are always included. The label-only ReportLine uses Body2, the
        /// same outline level CreateOptionalReportTitle uses, so both kinds of section title share
        /// one level.
        /// </summary>
        private static IReportPart CreateReportTitle(string label)
        {
            IReportPart reportPart = new ReportLine(Outline.Body2, label);

            return reportPart;
        }

        /// <summary>
        ///     Creates an optional report line.
        /// </summary>
        /// <param name="adapter">An AdjustmentProtocolConfigurationReportDataAdapter object.</param>
        /// <param name="label">The label.</param>
        /// <param name="protocolSection">The protocol section.</param>
        /// <returns>The optional report line.</returns>
        /// <trace doors="24913" />
        private static IReportPart CreateOptionalReportTitle(AdjustmentProtocolConfigurationReportDataAdapter adapter,
            string label, AdjustmentProtocolSection protocolSection)
        {
            // The availability check takes an AdjustmentProtocolSection rather than a part, so one
            // answer covers the whole heading, for example AdjustmentWeight. The empty array given
            // to the constructor is replaced by the initializer's one-element array, because
            // object initializers run after the constructor.
            IReportPart reportPart = new Report(adapter.IsConfigurationAvailable(protocolSection),
                new IReportPart[0])
            {
                ReportParts = new IReportPart[]
                {
                    new ReportLine(Outline.Body2, label)
                }
            };

            // The wrapper is returned, not the inner line, so the section flag stays attached to
            // the heading.
            return reportPart;
        }

        /// <summary>
        ///     Creates a report line.
        /// </summary>
        /// <param name="adapter">An AdjustmentProtocolConfigurationReportDataAdapter object.</param>
        /// <param name="label">The label.</param>
        /// <param name="protocolPart">The protocol part.</param>
        /// <returns>The report line.</returns>
        /// <trace doors="24912" />
        private static IReportPart CreateReportLine(AdjustmentProtocolConfigurationReportDataAdapter adapter,
            string label, AdjustmentProtocolPart protocolPart)
        {
            // This line is unconditional. Its value comes straight from GetConfiguration for the
            // part with no availability check, so it is used for parts the report always includes,
            // such as Correction.
            IReportPart reportPart = new ReportLine(Outline.Body4, label,
                adapter.GetConfiguration(protocolPart));

            return reportPart;
        }

        /// <summary>
        ///     Creates an optional report line.
        /// </summary>
        /// <param name="adapter">An AdjustmentProtocolConfigurationReportDataAdapter object.</param>
        /// <param name="label">The label.</param>
        /// <param name="protocolPart">The protocol part.</param>
        /// <returns>The optional report line.</returns>
        /// <trace doors="24912" />
        private static IReportPart CreateOptionalReportLine(AdjustmentProtocolConfigurationReportDataAdapter adapter,
            string label, AdjustmentProtocolPart protocolPart)
        {
            // The adapter is called twice for the same part: IsConfigurationAvailable supplies the
            // wrapping report's flag, and GetConfiguration supplies the line value. Both calls run
            // while the object is built, so GetConfiguration is queried even when the part is
            // reported as unavailable.
            IReportPart reportPart = new Report(adapter.IsConfigurationAvailable(protocolPart),
                new IReportPart[0])
            {
                ReportParts = new IReportPart[]
                {
                    new ReportLine(Outline.Body4, label,
                        adapter.GetConfiguration(protocolPart))
                }
            };

            // The wrapper is returned rather than the inner ReportLine, so the availability flag
            // travels with the line into the outer report.
            return reportPart;
        }
    }
}
