/*
 * Assembles the whole user-management printout as a fixed sequence of report parts: a header with
 * balance info, a general section of four security settings, the per-user section, the per-group
 * section and a footer.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.UserManagement
{
    public class UserManagementReport : Report
    {
        public UserManagementReport(UserManagementReportDataAdapter adapter)
        {
            // Array order is print order. The four settings lines read static properties of the
            // adapter type while this array is built, so the report shows the settings as they
            // were at construction, not at printing.
            ReportParts = new IReportPart[]
                                   {
                                       ReportTemplate.GetReportHeaderWithBalanceInfo("{StripPrintoutUserManagementHeader}", adapter),
                                       new ReportLine(Outline.Header1, "{StripPrintoutUserManagementGeneralHeader}"),
                                       new ReportLine(Outline.Body1, "{StripPrintoutUserManagementAutomaticLogOff}", UserManagementReportDataAdapter.AutomaticLogOff),
                                       new ReportLine(Outline.Body1, "{StripPrintoutUserManagementAutomaticLogOffTimeout}", UserManagementReportDataAdapter.AutomaticLogOffTimeout),
                                       new ReportLine(Outline.Body1, "{StripPrintoutUserManagementUsersProposalListEnabled}", UserManagementReportDataAdapter.UsersProposalListEnabled),
                                       new ReportLine(Outline.Body1, "{StripPrintoutUserManagementPasswordResetAllowed}", UserManagementReportDataAdapter.PasswordResetAllowed),
                                       UserReport.GetReportBody(adapter),
                                       GroupReport.GetReportBody(adapter),
                                       ReportTemplate.GetReportFooter()
                                   };
        }
    }
}
