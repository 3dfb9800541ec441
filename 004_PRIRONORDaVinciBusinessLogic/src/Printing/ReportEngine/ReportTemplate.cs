/*
 * Builds reusable report fragments, such as headers, balance information and footers, as trees of
 * Report and ReportLine objects that callers combine into full printouts. Several builders read
 * the user-management setting at call time, and that setting decides whether a current-user line
 * is included. Headers whose parts are a List can be extended with Add, as
 * GetReportHeaderWithBalanceInfo does. Fragments whose parts are arrays have a fixed size.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine
{
    using System.Collections.Generic;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.Spectra.BaseFramework;
    
    public class ReportTemplate : Report
    {
        public static IReport GetReportHeader(string reportTitle, ReportDataAdapter adapter)
        {
            // The parts, in order, are a blank line, an empty section break, the title as a
            // top-level header, and the current date and time.
            var result = new Report
            {
                ReportParts = new List<IReportPart>
                                  {
                                      new ReportLine(""),
                                      new ReportLine(Outline.SectionBreak1, string.Empty),                                      
                                      new ReportLine(Outline.ReportHeader1, reportTitle),
                                      new ReportLine(adapter.DateTimeNow)
                                  }
            };

            // The user line is added only when user management is enabled. The List above is what
            // makes this Add possible.
            if (SystemSettings.Security.UserManagementEnabled)
            {
                result.ReportParts.Add(new ReportLine(adapter.CurrentUser));
            }

            return result;
        }

        internal static IReport GetHeaderInfo(string reportTitle, ReportDataAdapter adapter, bool showHeader, bool showDateTime, bool showUserId)
        {
            // A missing subtitle hides its line through the flag below, and it is replaced by an
            // empty string for the ReportLine.
            var isPrintoutSubtitleAvailable = adapter.PrintoutSubtitle != null;
            var testName = adapter.PrintoutSubtitle ?? string.Empty;
            var isUserManagementEnabled = SystemSettings.Security.UserManagementEnabled;

            // The outer flag is true exactly when at least one child below has a true flag. The
            // subtitle child also needs showHeader, and the user child exists only when user
            // management is enabled. For example, showHeader false, showDateTime false and
            // showUserId true, with user management off, gives false.
            var showAnything = showHeader || showDateTime || (showUserId && isUserManagementEnabled);

            var printOutInfo = new Report(
                showAnything,
                new Report(
                    showHeader,
                        new ReportLine(Outline.ReportHeader1, reportTitle)),
                new Report(
                    (showHeader && isPrintoutSubtitleAvailable),
                        new ReportLine(testName)),
                new Report(
                    showDateTime,
                    new ReportLine(adapter.DateTimeNow)));

            // Without user management, no user part is added at all, not even an inactive one.
            if (isUserManagementEnabled)
            {                
                printOutInfo.ReportParts.Add(
                    new Report(
                        showUserId,
                        new ReportLine(adapter.CurrentUser)));
            }

            return printOutInfo;
        }

        public static IReport GetReportHeaderWithBalanceInfo(string reportTitle, ReportDataAdapter adapter)
        {
            // The adapter is checked here because GetReportHeader reads its properties without
            // checking it.
            ParameterHelper.ThrowIfNull(adapter, "adapter");
            var report = GetReportHeader(reportTitle, adapter);
            // Both balance parts are appended to the List-based header, after the date line and
            // any user line.
            report.ReportParts.Add(GetBalanceInfoHeader());
            report.ReportParts.Add(GetBalanceInfoContent());
            return report;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public static IReport GetBalanceInfoHeader()
        {
            return new Report
            {
                ReportParts =
                    new IReportPart[]
                    {
                        new ReportLine(Outline.Header1, "{StripPrintoutBalance}"),
                    }
            };
        }

        public static IReport GetBalanceInfoContent()
        {
            return GetBalanceInfoContent(true, true, true, true);
        }

        public static IReport GetBalanceInfoContent(bool showType, bool showId, bool showSerialNumber, bool showVersion)
        {
            var anythingVisible = showType || showId || showSerialNumber || showVersion;

            // The outer flag is false only when all four flags are false. showSerialNumber
            // controls two lines: the terminal serial number and the bridge serial number. The
            // parts are an array, so a later Add on them would throw.
            return new Report(anythingVisible)
            {
                ReportParts = new IReportPart[]
                {
                    new Report(showType, new ReportLine(Outline.Body1, "{StripPrintoutBalanceType}", ReportDataAdapter.BalanceModelDesignation)),
                    new Report(showId, new ReportLine(Outline.Body1, "{StripPrintoutBalanceId}", ReportDataAdapter.BalanceId)),
                    new Report(showSerialNumber, new ReportLine(Outline.Body1, "{StripPrintoutTerminalSerialNumber}", ReportDataAdapter.TerminalSerialNumber)),
                    new Report(showSerialNumber, new ReportLine(Outline.Body1, "{StripPrintoutBridgeSerialNumber}", ReportDataAdapter.BridgeSerialNumber)),
                    new Report(showVersion, new ReportLine(Outline.Body1, "{StripPrintoutBalanceSoftwareVersion}", ReportDataAdapter.BalanceSoftwareVersion)),
                }
            };
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should behave similar to GetReportHeader")]
        public static IReport GetReportFooter()
        {
            // An end-of-report line is followed by three blank lines. The strip renderer draws the
            // end line as a row of '=' unless separating lines are suppressed.
            return new Report
            {
                ReportParts =
                    new List<IReportPart>
                    {
                        new ReportLine(Outline.EndOfReport1, string.Empty),
                        new ReportLine(""),
                        new ReportLine(""),
                        new ReportLine("")
                    }
            };
        }

        /// <summary>
        /// Gets footer with additional signature field
        /// </summary>
        /// <returns>
        /// A new instance of IReportPart which contains a signature field.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should behave similar to GetReportHeader")]
        public static IReportPart GetReportFooterWithSignatureField()
        {
            // The signature label and an empty header line come first, followed by the standard
            // footer nested as a sub-report.
            var report = new Report
            {
                ReportParts = new List<IReportPart>
                {
                    new ReportLine(Outline.Header1, "{StripPrintoutSignature}"),
                    new ReportLine(Outline.Header1, "")
                }
            };

            report.ReportParts.Add(GetReportFooter());
            return report;
        }
    }
}
