/*
 * Lays out the printed tolerance profile section of the balance settings report. GetReportBody
 * turns each ToleranceProfileReportDataAdapter into a nested Report built from ReportLine entries,
 * using braced localization keys as labels and adapter properties as values. Header2 and Header3
 * carry the section title and profile name, Body3 carries the general settings, and Header4/Body4
 * carry the calibration and minimum weighing groups. Every value is already a formatted string
 * from the adapter, so no formatting happens here.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    /// <summary>
    /// Holds no instance state; its only member is the static builder below.
    /// </summary>
    public class ToleranceProfileReport : Report
    {
        /// <summary>
        /// Reads only the ToleranceProfileReportDataAdapters collection from the balance settings
        /// adapter. It returns one IReportPart, produced by ReportList.Create, that the caller
        /// places into the larger settings printout.
        /// </summary>
        public static IReportPart GetReportBody(BalanceSettingsReportDataAdapter adapter)
        {
            // ReportList.Create receives the adapter collection and a lambda that builds one
            // Report per profile adapter. The lambda reads the adapter's properties while building
            // each part, so the values come from the profile as it stands at that moment.
            return ReportList.Create(adapter.ToleranceProfileReportDataAdapters, toleranceProfileReportDataAdapter =>
            {
                // Nested Report objects built with IsIndicatorSet, HasCalibration and HasMinWeigh
                // wrap the optional groups. The calibration certificate line sits outside the
                // HasCalibration group and is always passed; the adapter returns ValueNotDefined
                // for it when there is no calibration. The innermost ReportList adds one
                // tare/minimum pair per MinWeighLimitReportAdapter, which is between zero and
                // three pairs as the adapter builds them.
                return new Report
                {
                    ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Header2, "{StripPrintoutToleranceProfileHeader}"),
                        new ReportLine(Outline.Header3, toleranceProfileReportDataAdapter.Name),
                        new ReportLine(Outline.Body3, "{StripPrintoutToleranceProfileIndicatorColor}", toleranceProfileReportDataAdapter.IndicatorColor),
                        new Report(toleranceProfileReportDataAdapter.IsIndicatorSet)
                        {
                            ReportParts = new IReportPart[]
                            {
                                new ReportLine(Outline.Body3, "{StripPrintoutToleranceProfileIndicatorText}", toleranceProfileReportDataAdapter.IndicatorText)
                            }
                        },
                        new ReportLine(Outline.Body3, "{StripPrintoutToleranceProfileEnvironmentMode}", toleranceProfileReportDataAdapter.EnvironmentMode),
                        new ReportLine(Outline.Body3, "{StripPrintoutToleranceProfileWeighingMode}", toleranceProfileReportDataAdapter.WeighingMode),
                        new ReportLine(Outline.Body3, "{StripPrintoutToleranceProfileValueReleaseMode}", toleranceProfileReportDataAdapter.ValueReleaseMode),
                        new ReportLine(Outline.Body3, "{StripPrintoutToleranceProfileReadability}", toleranceProfileReportDataAdapter.Readability),
                        new ReportLine(Outline.Body3, "{StripPrintoutToleranceProfileAutomaticZeroDriftCompensation}", toleranceProfileReportDataAdapter.AutomaticZeroDriftCompensation),
                        new ReportLine(Outline.Body3, "{StripPrintoutToleranceProfileAllowedUnits}", toleranceProfileReportDataAdapter.AllowedUnits),
                        new ReportLine(Outline.Body3, "{StripPrintoutToleranceProfileCalibrationCertificateId}", toleranceProfileReportDataAdapter.CalibrationCertificateId),
                        new Report(toleranceProfileReportDataAdapter.HasCalibration)
                        {
                            ReportParts = new IReportPart[]
                            {
                                new ReportLine(Outline.Header4, "{StripPrintoutToleranceProfileCalibrationHeader}"),
                                new ReportLine(Outline.Body4, "{StripPrintoutToleranceProfileCalibrationDate}", toleranceProfileReportDataAdapter.CalibrationDate),
                                new ReportLine(Outline.Body4, "{StripPrintoutToleranceProfileCalibrationNextDate}", toleranceProfileReportDataAdapter.CalibrationNextDate)
                            }
                        },
                        new Report(toleranceProfileReportDataAdapter.HasMinWeigh)
                        {
                            ReportParts = new IReportPart[]
                            {
                                new ReportLine(Outline.Header4, "{StripPrintoutToleranceProfileMinWeighHeader}"),
                                new ReportLine(Outline.Body4, "{StripPrintoutToleranceProfileMinWeighCertificateId}", toleranceProfileReportDataAdapter.MinWeighCertificateId),
                                new ReportLine(Outline.Body4, "{StripPrintoutToleranceProfileMinWeighType}", toleranceProfileReportDataAdapter.MinWeighType),
                                new ReportLine(Outline.Body4, "{StripPrintoutToleranceProfileWeighingTolerance}", toleranceProfileReportDataAdapter.WeighingTolerance),
                                new ReportLine(Outline.Body4, "{StripPrintoutToleranceProfileSafetyFactor}", toleranceProfileReportDataAdapter.SafetyFactor),
                                new ReportLine(Outline.Body4, "{StripPrintoutToleranceProfileExpansionFactor}", toleranceProfileReportDataAdapter.ExpansionFactor),
                                ReportList.Create(toleranceProfileReportDataAdapter.MinWeighLimitReportAdapters, minWeighLimitReportAdapter => new Report
                                {
                                    ReportParts = new IReportPart[]
                                    {
                                        new ReportLine(Outline.Body4, "{StripPrintoutToleranceProfileMinWeighTare}", minWeighLimitReportAdapter.Tare),
                                        new ReportLine(Outline.Body4, "{StripPrintoutToleranceProfileMinWeighMinimum}", minWeighLimitReportAdapter.SmallestNetWeight)
                                    }
                                })
                            }
                        }
                    }
                };
            });
        }
    }
}
