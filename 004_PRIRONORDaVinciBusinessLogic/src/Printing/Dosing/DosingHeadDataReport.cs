/*
 * Lays out the dosing head data strip printout as a tree of report parts, built entirely in the
 * constructor. The order is a blank line, an end-of-report line with empty text, the balance-info
 * header, the body of dosing head fields and the common footer. Weight lines are aligned
 * afterwards over the finished tree. The header needs the injected localization for its translated
 * title. The body takes every value pre-formatted from DosingHeadDataReportDataAdapter, which
 * already substitutes "---" for missing data.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Dosing
{
    public class DosingHeadDataReport : Report
    {
        private readonly ILocalization _localization;

        public DosingHeadDataReport(DosingHeadDataReportDataAdapter adapter, ILocalization localization)
        {
            // The adapter is checked first because both the header and the body read from it while
            // the parts list is being built.
            ParameterHelper.ThrowIfNull(adapter, "adapter");
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");

            // Separating lines stay enabled for this report; the header below is finished with one
            // through FinalizeBodyWithSeparatingLine.
            SuppressSeparatingLines = false;

            // The parts are listed in printing order, so the blank line and the end-of-report
            // marker come before the header, and the footer comes last.
            ReportParts = new IReportPart[]
                    {
                        new ReportLine(""),
                        new ReportLine(Outline.EndOfReport1, string.Empty),
                        GetHeader(adapter),
                        GetDosingHeadDataBody(adapter),
                        ReportTemplate.GetReportFooter()
                    };

            // Called last because it works on this report as a whole; if it ran earlier, it would
            // not see the header, body and footer assigned above.
            ReportLineAlignedWeight.Align(this);
        }

        /// <summary>
        /// An instance method because it needs _localization to translate the title. Its result is
        /// wrapped by FinalizeBodyWithSeparatingLine before it is returned.
        /// </summary>
        private IReport GetHeader(DosingHeadDataReportDataAdapter adapter)
        {
            var reportHead = new Report
            {
                ReportParts = new IReportPart[]
                              {
                                  new Report
                                  {
                                      // The shared header template receives the adapter as well as
                                      // the translated title.
                                      ReportParts = new IReportPart[]
                                                    {
                                                        ReportTemplate.GetReportHeaderWithBalanceInfo(_localization.Translate("{StripPrintoutDosingHeadDataHeadTitle}"), adapter),
                                                    }
                                  }
                              }
            };

            return FinalizeBodyWithSeparatingLine(reportHead);
        }

        /// <summary>
        /// Static because every value is already a formatted string on the adapter. Each field gets
        /// its own one-line sub-report in a fixed order: type, id, substance, lot, filling date,
        /// expiry date, the three info ids, molar mass, purity and density. The three info-id lines
        /// use the adapter's name strings as their label instead of a key, so a missing name shows
        /// "---" as the label.
        /// </summary>
        private static IReport GetDosingHeadDataBody(DosingHeadDataReportDataAdapter adapter)
        {
            var body = new Report
            {
                ReportParts = new IReportPart[]
                              {
                                  new Report
                                  {
                                      // Fixed labels are localization keys in braces. Values come
                                      // straight from the adapter, so a missing value prints "---"
                                      // rather than an empty field.
                                      ReportParts = new IReportPart[]
                                                    {
                                                        new ReportLine(Outline.Body1, "{StripPrintoutDosingHeadDataHeadType}", adapter.HeadType),
                                                    }
                                  },
                                  new Report
                                  {
                                      ReportParts = new IReportPart[]
                                                    {
                                                        new ReportLine(Outline.Body1, "{StripPrintoutDosingHeadDataHeadId}", adapter.HeadId),
                                                    }
                                  },
                                  new Report
                                  {
                                      ReportParts = new IReportPart[]
                                                    {
                                                        new ReportLine(Outline.Body1, "{StripPrintoutDosingHeadDataSubstance}", adapter.Substance),
                                                    }
                                  },
                                  new Report
                                  {
                                      ReportParts = new IReportPart[]
                                                    {
                                                        new ReportLine(Outline.Body1, "{StripPrintoutDosingHeadDataLotId}", adapter.LotId),
                                                    }
                                  },
                                  new Report
                                  {
                                      ReportParts = new IReportPart[]
                                                    {
                                                        new ReportLine(Outline.Body1, "{StripPrintoutDosingHeadDataFillingDate}", adapter.FillingDate),
                                                    }
                                  },
                                  new Report
                                  {
                                      ReportParts = new IReportPart[]
                                                    {
                                                        new ReportLine(Outline.Body1, "{StripPrintoutDosingHeadDataExpiryDate}", adapter.ExpiryDate),
                                                    }
                                  },
                                  new Report
                                  {
                                      ReportParts = new IReportPart[]
                                                    {
                                                        new ReportLine(Outline.Body1, adapter.InfoId1Name, adapter.InfoId1Value),
                                                    }
                                  },
                                  new Report
                                  {
                                      ReportParts = new IReportPart[]
                                                    {
                                                        new ReportLine(Outline.Body1, adapter.InfoId2Name, adapter.InfoId2Value),
                                                    }
                                  },
                                  new Report
                                  {
                                      ReportParts = new IReportPart[]
                                                    {
                                                        new ReportLine(Outline.Body1, adapter.InfoId3Name, adapter.InfoId3Value),
                                                    }
                                  },
                                  new Report
                                  {
                                      ReportParts = new IReportPart[]
                                                    {
                                                        new ReportLine(Outline.Body1, "{StripPrintoutDosingHeadDataMolMass}", adapter.MolMass),
                                                    }
                                  },
                                  new Report
                                  {
                                      ReportParts = new IReportPart[]
                                                    {
                                                        new ReportLine(Outline.Body1, "{StripPrintoutDosingHeadDataPurity}", adapter.Purity),
                                                    }
                                  },
                                  new Report(adapter.IsLiquidHead)
                                  {
                                      ReportParts = new IReportPart[]
                                                    {
                                                        new ReportLine(Outline.Body1, "{StripPrintoutDosingHeadDataDensity}", adapter.Density),
                                                    }
                                  },
                              }
            };

            // Unlike the header, the body is returned without FinalizeBodyWithSeparatingLine. Its
            // density sub-report is built with IsLiquidHead as its flag, and Density itself
            // already yields "---" for powder heads.
            return body;
        }
    }
}
