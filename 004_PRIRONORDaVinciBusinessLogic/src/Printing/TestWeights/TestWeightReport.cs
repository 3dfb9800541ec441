/*
 * Builds the printed block for one test weight as a tree of nested Report parts, each paired with
 * a condition computed from the adapter, the requested TestWeightReportParts flags and the display
 * switches. The constructor hands everything to GetReportBody. That method reads every value
 * through TestWeightReportDataAdapter and uses ValueDefined to drop lines whose value is null,
 * empty or "---". It also uses GetOutline to shift outline levels when the block is nested inside
 * another report. Individual and combined weights share most lines but take separate branches for
 * weight class and for nominal and actual weight.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.TestWeights
{
    using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
    using PRIRONOR.DaVinci.Base.Helpers;

    public class TestWeightReport : Report
    {
        /// <summary>
        /// The report holds a single part, the body, so the caller's options are all consumed while
        /// building it and nothing is kept on the instance.
        /// </summary>
        public TestWeightReport(TestWeightReportDataAdapter adapter, bool isSubReport, bool showHeader, bool showCombinedWeightIds, TestWeightReportParts reportParts)
        {
            ReportParts = new[]
            {
                GetReportBody(adapter, isSubReport, showHeader, showCombinedWeightIds, reportParts)
            };
        }

        /// <summary>
        /// A line appears only when its flag is set in reportParts and, for most lines, when its
        /// adapter value passes ValueDefined. The weight ID is hidden for combined weights unless
        /// showCombinedWeightIds is true, and the weight set ID is shown only for individual
        /// weights.
        /// </summary>
        private static IReport GetReportBody(TestWeightReportDataAdapter adapter, bool isSubReport, bool showHeader, bool showCombinedWeightIds, TestWeightReportParts reportParts)
        {
            // Body lines go one level deeper when the block is nested and stay at their own level
            // otherwise.
            var outlineOffset = isSubReport ? 1 : 0;
            // The header uses its own offset, moving down one level when nested and up one level
            // when standalone; for a Header1 level of 2, the standalone header prints at level 1
            // and the nested one at level 3.
            var subReportOffset = isSubReport ? 1 : -1;

            // The header, name line and section break form one group controlled by showHeader, and
            // inside that group the section break is left out for sub-reports. The two branches on
            // IsCombinedWeight are mutually exclusive. Both print weight class and nominal and
            // actual weight, but the combined branch uses the minimum-class label and its own set
            // of flags.
            return new Report
            {
                ReportParts = new IReportPart[]
                {
                    new Report(showHeader,
                               new ReportLine(GetOutline(Outline.Header1, subReportOffset),
                                              adapter.IsCombinedWeight
                                                  ? "{StripPrintoutCombinedTestWeightHeader}"
                                                  : "{StripPrintoutIndividualTestWeightHeader}"),
                               new Report(ValueDefined(adapter.Name), new ReportLine(GetOutline(Outline.Body1, outlineOffset), adapter.Name)),
                               new Report(!isSubReport, new ReportLine(Outline.SectionBreak1, string.Empty))),
                    new Report(reportParts.HasFlag(TestWeightReportParts.WeightType) && adapter.IsCombinedWeight, new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutTestWeightType}", "{StripPrintoutCombinedTestWeightType}")),
                    new Report(reportParts.HasFlag(TestWeightReportParts.TestWeightId) && (showCombinedWeightIds || !adapter.IsCombinedWeight) && ValueDefined(adapter.WeightId), new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutTestWeightWeightId}", adapter.WeightId)),
                    new Report(!adapter.IsCombinedWeight, new IReportPart[]
                    {
                        new Report(reportParts.HasFlag(TestWeightReportParts.WeightClass), new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutTestWeightWeightClass}", adapter.WeightClass)),
                        new Report(reportParts.HasFlag(TestWeightReportParts.NominalWeight), new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutTestWeightNominalWeight}", adapter.NominalWeight)),
                        new Report(reportParts.HasFlag(TestWeightReportParts.ActualWeight) && ValueDefined(adapter.ActualWeight), new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutTestWeightActualWeight}", adapter.ActualWeight))
                    }),
                    new Report(adapter.IsCombinedWeight, new IReportPart[]
                    {
                        new Report(reportParts.HasFlag(TestWeightReportParts.CombinedMinimumWeightClass), new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutCombinedTestWeightEditorWeightClass}", adapter.WeightClass)),
                        new Report(reportParts.HasFlag(TestWeightReportParts.CombinedUsedNominalWeights), new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutTestWeightNominalWeight}", adapter.NominalWeight)),
                        new Report(reportParts.HasFlag(TestWeightReportParts.CombinedUsedActualWeights) && ValueDefined(adapter.ActualWeight), new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutTestWeightActualWeight}", adapter.ActualWeight)),
                    }),
                    new Report(reportParts.HasFlag(TestWeightReportParts.DosingHeadType) && ValueDefined(adapter.TestWeightDosingHeadType), new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutRoutineTestTestWeightDosingHeadType}", adapter.TestWeightDosingHeadType)),
                    new Report(reportParts.HasFlag(TestWeightReportParts.DosingHeadId) && ValueDefined(adapter.TestWeightDosingHeadId), new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutRoutineTestTestWeightDosingHeadId}", adapter.TestWeightDosingHeadId)),
                    new Report(reportParts.HasFlag(TestWeightReportParts.WeightSetId) && !adapter.IsCombinedWeight && ValueDefined(adapter.WeightSetId), new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutTestWeightWeightSetId}", adapter.WeightSetId)),
                    new Report(reportParts.HasFlag(TestWeightReportParts.CertificateId) && ValueDefined(adapter.CertificateId), new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutTestWeightCertificateId}", adapter.CertificateId)),
                    new Report(reportParts.HasFlag(TestWeightReportParts.CertificateDate) && ValueDefined(adapter.CertificateDate), new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutTestWeightCertificateDate}", adapter.CertificateDate)),
                    new Report(reportParts.HasFlag(TestWeightReportParts.NextCalibrationDate) && ValueDefined(adapter.NextCalibrationDate), new ReportLine(GetOutline(Outline.Body1, outlineOffset), "{StripPrintoutTestWeightNextCalibrationDate}", adapter.NextCalibrationDate))
                }
            };
        }

        /// <summary>
        /// Null, empty and the literal "---" all count as no value, so such lines are left out of
        /// the printout instead of printing blank or showing the placeholder.
        /// </summary>
        private static bool ValueDefined(string value)
        {
            return !string.IsNullOrEmpty(value) && value != "---";
        }

        /// <summary>
        /// Returns the outline with Level shifted by the offset. The checked arithmetic makes an
        /// overflowing level throw OverflowException instead of wrapping around to a negative
        /// number.
        /// </summary>
        private static Outline GetOutline(Outline outline, int outlineOffset)
        {
            outline.Level = checked(outline.Level + outlineOffset);
            return outline;
        }
    }
}
