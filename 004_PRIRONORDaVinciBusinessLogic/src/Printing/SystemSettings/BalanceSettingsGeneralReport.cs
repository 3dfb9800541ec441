/*
 * Builds the general section of the balance settings printout. It prints a header followed by the
 * balance ID, standby state and timeout, automatic firmware update, and automatic export target. A
 * user management line and an unblock password line follow, depending on terminal type and user
 * management. The values come from a single BalanceSettingsGeneralReportDataAdapter, created anew
 * on each access of ReportBody.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    public class BalanceSettingsGeneralReport : Report
    {
        public static IReportPart ReportBody
        {
            get
            {
                // The single adapter is placed in an array so the section can be produced through
                // ReportList.Create, which takes a sequence of adapters and a lambda that builds
                // the body for one of them.
                BalanceSettingsGeneralReportDataAdapter[] adapters =
                    {new BalanceSettingsGeneralReportDataAdapter()};

                // The last two groups depend on the terminal type and user management. On an XSR
                // terminal only the unblock password line applies. On other terminals the user
                // management line always applies, and the unblock password line is added only when
                // user management is disabled. For example, a non-XSR terminal with user
                // management enabled prints only the user management line.
                return ReportList.Create(adapters, generalReportDataAdapter =>
                    new Report 
                    { 
                        ReportParts = new List<IReportPart>
                        {
                            new ReportLine(Outline.Header2, LocalizationHelper.Literal.StripPrintoutGeneralHeader), 
                            new ReportLine(
                                Outline.Body2, 
                                LocalizationHelper.Literal.StripPrintoutBalanceSettingsBalanceId, 
                                generalReportDataAdapter.BalanceId),
                            new ReportLine(
                                Outline.Body2,
                                LocalizationHelper.Literal.StripPrintoutBalanceSettingsStandbyEnabled,
                                generalReportDataAdapter.StandbyEnabled),
                            new ReportLine(
                                Outline.Body2, 
                                LocalizationHelper.Literal.StripPrintoutBalanceSettingsStandbyTimeout, 
                                generalReportDataAdapter.StandbyTimeout),
                            new ReportLine(
                                Outline.Body2, 
                                LocalizationHelper.Literal.StripPrintoutBalanceSettingsIsAutomaticFirmwareUpdateEnabled, 
                                generalReportDataAdapter.IsAutomaticFirmwareUpdateEnabled),
                            new ReportLine(
                                Outline.Body2, 
                                LocalizationHelper.Literal.StripPrintoutCommunicationSettingsAutomaticExportTarget,
                                generalReportDataAdapter.AutoExportTarget),
                            new Report(!TypeDataSettings.IsXsrTerminal)
                            {
                                ReportParts = new List<IReportPart>
                                {
                                    new ReportLine(
                                        Outline.Body2,
                                        LocalizationHelper.Literal.StripPrintoutSecuritySettingsUserManagementEnabled,
                                        generalReportDataAdapter.UserManagementEnabled)
                                }
                            },
                            new Report(TypeDataSettings.IsXsrTerminal || !generalReportDataAdapter.IsUserManagementEnabled)
                            {
                                ReportParts = new List<IReportPart>
                                {
                                    new ReportLine(
                                        Outline.Body2,
                                        LocalizationHelper.Literal.StripPrintoutBalanceSettingsHasUnblockPassword,
                                        generalReportDataAdapter.HasUnblockPassword)
                                }
                            }
                        }
                    });
            }
        }
    }
}
