/*
 * Produces the per-group section of the user management printout. For each group it prints a
 * header with the group's name, then two permission headings, each followed by one line per
 * operation showing its label and allowed state. GetReportBody takes the shared user management
 * adapter, and GetReportList builds the same line layout for both permission lists.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.UserManagement
{
    using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

    public class GroupReport : Report
    {
        /// <summary>
        /// Returns a list part rather than a whole report, so callers embed it among the other
        /// sections of their own report.
        /// </summary>
        public static IReportPart GetReportBody(UserManagementReportDataAdapter adapter)
        {
            return ReportList.Create(adapter.GroupReportDataAdapters, groupReportDataAdapter => new Report
            {
                ReportParts = new IReportPart[]
                {
                    new ReportLine(Outline.Header1, "{StripPrintoutUserManagementGroupHeader}", groupReportDataAdapter.Name),
                    new ReportLine(Outline.Header2, "{StripPrintoutUserManagementGeneralPermissionsHeader}"),
                    GetReportList(groupReportDataAdapter.GeneralPermissionsOperationReportDataAdapters),
                    new ReportLine(Outline.Header2, "{StripPrintoutUserManagementQualityManagementPermissionsHeader}"),
                    GetReportList(groupReportDataAdapter.QualityManagementPermissionsOperationReportDataAdapters)
                }
            });
        }

        private static ReportList GetReportList(System.Collections.Generic.IEnumerable<OperationReportDataAdapter> adapters)
        {
            // Each permission becomes one Body2 line whose value is the operation's IsAllowed
            // flag.
            return ReportList.Create(adapters, permission => new Report
            {
                ReportParts = new IReportPart[]
                {
                    new ReportLine(Outline.Body2, permission.Label, permission.IsAllowed)
                }
            });
        }
    }
}
