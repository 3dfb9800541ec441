/*
 * Builds the per-user section of the user-management printout. GetReportBody hands the user
 * adapters to ReportList.Create with a lambda that turns each user into a small Report: a heading
 * with the user name, lines for first name, last name, status and language, then a sub-heading
 * followed by a nested list with one line per assigned group. UserManagementReport places this
 * section between the general settings lines and the group section.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.UserManagement
{
    /// <summary>
    /// Derives from Report yet adds no instance state; the section is obtained through the static
    /// GetReportBody, not by constructing this type.
    /// </summary>
    public class UserReport : Report
    {
        /// <summary>
        /// Reads adapter.UserReportDataAdapters, which comes from a deferred Select, so new user
        /// adapters are created whenever that sequence is enumerated.
        /// </summary>
        public static IReportPart GetReportBody(UserManagementReportDataAdapter adapter)
        {
            // Each user gets its own Report whose parts print in array order; a user with no
            // assigned groups still gets the assigned-groups sub-heading, and the nested list then
            // receives an empty sequence. Each group line uses GroupReportDataAdapter.Name;
            // building those group adapters also builds their operation adapters, which this
            // section does not print.
            return ReportList.Create(adapter.UserReportDataAdapters,
                userReportDataAdapter => new Report
                                             {
                                                     ReportParts = new IReportPart[]
                                                                       {
                                                                               new ReportLine(Outline.Header1,
                                                                                              "{StripPrintoutUserManagementUserHeader}",
                                                                                              userReportDataAdapter.Name),
                                                                               new ReportLine(Outline.Body1,
                                                                                              "{StripPrintoutUserManagementUserFirstName}",
                                                                                              userReportDataAdapter.FirstName),
                                                                               new ReportLine(Outline.Body1,
                                                                                              "{StripPrintoutUserManagementUserLastName}",
                                                                                              userReportDataAdapter.LastName),
                                                                               new ReportLine(Outline.Body1,
                                                                                              "{StripPrintoutUserManagementUserStatus}",
                                                                                              userReportDataAdapter.IsActive),
                                                                               new ReportLine(Outline.Body1,
                                                                                              "{StripPrintoutUserManagementUserLanguage}",
                                                                                              userReportDataAdapter.Language),
                                                                               new ReportLine(Outline.Header2,
                                                                                              "{StripPrintoutUserManagementUserAssignedGroupsHeader}"),
                                                                               ReportList.Create(userReportDataAdapter.GroupReportDataAdapters,
                                                                                                 groupReportDataAdapter => new Report
                                                                                                    {
                                                                                                            ReportParts = new IReportPart[]
                                                                                                                              {
                                                                                                                                      new ReportLine(Outline.Body2,
                                                                                                                                                     groupReportDataAdapter.Name)
                                                                                                                              }
                                                                                                    })
                                                                       }
                                             });
        }
    }
}
