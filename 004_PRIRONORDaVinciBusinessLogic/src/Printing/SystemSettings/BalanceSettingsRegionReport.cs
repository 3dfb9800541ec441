/*
 * Builds the regional options section of the balance settings printout: current date and time,
 * language, time zone, date and time formats, and keyboard layout. A system defaults subsection is
 * tied to whether user management is enabled. All values come from a
 * BalanceSettingsRegionReportDataAdapter that the ReportBody property creates itself, so callers
 * pass nothing in.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    /// <summary>
    /// Provides the general settings report body.
    /// </summary>
    public class BalanceSettingsRegionReport : ReportEngine.Report
    {
        /// <summary>
        /// Gets the report.
        /// </summary>
        public static IReportPart ReportBody
        {
            // Each read of this property constructs a new adapter. Its constructor resolves
            // IDateTimeService from the service locator and, when user management is enabled,
            // fetches the current GUI user; so every use reflects the settings and user of that
            // moment.
            get
            {
                // ReportList.Create receives a one-element array, so the lambda maps exactly one
                // adapter to one report. Language appears twice. The first line uses
                // UserOrSystemLanguage, which is the user's language when a user exists and
                // otherwise the system language. The subsection, tied to IsUserManagementEnabled,
                // repeats only the system Language. For example, with user management on, a user
                // set to one language and the balance set to another, the top line shows the
                // user's choice and the system defaults block shows the balance's.
                return ReportList.Create(new[] { new BalanceSettingsRegionReportDataAdapter() },
                    regionReportDataAdapter => new ReportEngine.Report
                        {
                            ReportParts = new List<IReportPart>
                            {
                                new ReportLine(Outline.Header2, "{StripPrintoutRegionalOptionHeader}"),
                                new ReportLine(Outline.Body2, "{StripPrintoutBalanceSettingsCurrentDate}", regionReportDataAdapter.CurrentDate),
                                new ReportLine(Outline.Body2, "{StripPrintoutBalanceSettingsCurrentTime}", regionReportDataAdapter.CurrentTime),
                                new ReportLine(Outline.Body2, "{StripPrintoutBalanceSettingsLanguage}", regionReportDataAdapter.UserOrSystemLanguage),
                                new ReportLine(Outline.Body2, "{StripPrintoutBalanceSettingsTimeZone}", regionReportDataAdapter.TimeZone),
                                new ReportLine(Outline.Body2, "{StripPrintoutBalanceSettingsDateFormatLabel}", regionReportDataAdapter.DateFormat),
                                new ReportLine(Outline.Body2, "{StripPrintoutBalanceSettingsTimeFormatLabel}", regionReportDataAdapter.TimeFormat),
                                new ReportLine(Outline.Body2, "{StripPrintoutBalanceSettingsKeyboardLayout}", regionReportDataAdapter.KeyboardLayout),

                                new ReportEngine.Report(regionReportDataAdapter.IsUserManagementEnabled)
                                {
                                    ReportParts = new List<IReportPart>
                                    {
                                        new ReportLine(Outline.Header3, "{StripPrintoutSystemDefaultsHeader}"),
                                        new ReportLine(Outline.Body2, "{StripPrintoutBalanceSettingsLanguage}", regionReportDataAdapter.Language),
                                    }
                                },
                            }
                        });
            }
        }
    }
}
