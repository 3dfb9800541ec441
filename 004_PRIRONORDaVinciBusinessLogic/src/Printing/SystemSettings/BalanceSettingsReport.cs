/*
 * Assembles the complete balance settings printout by mapping each entry of
 * adapter.BalanceSettingsReportDataAdapters to a block under a level-one header. Each block joins
 * the sections produced by other report classes, some fed from that block's adapter and some
 * self-contained. The static detection service passed in is forwarded to the quality section only.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    /// <summary>
    /// Provides the general settings report.
    /// </summary>
    public class BalanceSettingsReport : ReportEngine.Report
    {
        /// <summary>
        /// Gets the report body.
        /// </summary>
        public static IReportPart GetReportBody(SystemSettingsReportDataAdapter adapter, IStaticDetectionService readOnlyStaticDetectionService)
        {
            // In every block, the quality section gets a fresh
            // BalanceSettingsQualityReportDataAdapter built on the shared static detection
            // service. The alibi memory section is tied to IsAlibiMemorySupported, which treats a
            // null IsSupported as false. Its retention period line is tied further to
            // IsAlibiMemoryEnabled. The automatic weight value and tolerance profile sections take
            // the per-block adapter. Door automation, region, display sound and general sections
            // are static ReportBody properties, independent of the block adapter.
            return ReportList.Create(adapter.BalanceSettingsReportDataAdapters,
            balanceSettingsReportDataAdapter =>
                new ReportEngine.Report
                {
                    ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Header1, "{StripPrintoutBalanceSettingsHeader}"),
                        BalanceSettingsQualityReport.GetReportBody(new BalanceSettingsQualityReportDataAdapter(readOnlyStaticDetectionService)),
                        BalanceSettingsDoorAutomationReportNew.ReportBody,
                        new ReportEngine.Report(balanceSettingsReportDataAdapter.IsAlibiMemorySupported)
                        {
                            ReportParts = new IReportPart[]
                            {
                                new ReportLine(Outline.Header2, "{StripPrintoutAlibiMemoryHeader}"),
                                new ReportLine(Outline.Body2, "{StripPrintoutAlibiMemoryEnabled}", balanceSettingsReportDataAdapter.IsAlibiMemoryEnabledState),
                                new ReportEngine.Report(balanceSettingsReportDataAdapter.IsAlibiMemoryEnabled)
                                {
                                    ReportParts = new IReportPart[]
                                    {
                                        new ReportLine(Outline.Body2, "{StripPrintoutAlibiMemoryRetentionPeriod}", balanceSettingsReportDataAdapter.AlibiMemoryRetentionPeriodInDays),
                                    }
                                }
                            }
                        },
                        AutomaticWeightValueReport.GetReportBody(balanceSettingsReportDataAdapter),
                        ToleranceProfileReport.GetReportBody(balanceSettingsReportDataAdapter),
                        BalanceSettingsRegionReport.ReportBody,
                        BalanceSettingsDisplaySoundReport.ReportBody,
                        BalanceSettingsGeneralReport.ReportBody,
                    }
                });
        }
    }
}
