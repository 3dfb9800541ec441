/*
 * Turns the user management report data into the nested Group and Item tree that the balance
 * configuration export later writes out. CreateGroup returns one UserManagementHeader group whose
 * children come in a fixed order. First comes a general header with the log-off, proposal-list and
 * password-reset settings. Then there is one group per user from UserReportDataAdapters, then one
 * group per user group from GroupReportDataAdapters. Each user entry nests its assigned group
 * names, and each user-group entry nests its general and quality management permission lists; no
 * XML is produced here.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.UserManagement
{
    using System.Collections.Generic;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.UserManagement;

    /// <summary>
    /// Exportation of user management settings.
    /// </summary>
    public static class UserManagementExport
    {
        /// <summary>
        /// Create the given user management data adapter (typically including the user details and the assigned group) as xml structure document's group. 
        /// </summary>
        public static Group CreateGroup(UserManagementReportDataAdapter userManagementReportDataAdapter)
        {
            // The root group gets its children only at the end, after all three parts of the child
            // list have been appended.
            var userManagementGroup = new Group("UserManagementHeader", "{StripPrintoutUserManagementHeader}");
            // The child list starts with the general settings group, so it always comes before any
            // user or user-group entry in the output.
            var activeGroups = new List<Group>
                                     {
                                         new Group("UserManagementGeneralHeader", "{StripPrintoutUserManagementGeneralHeader}")
                                             {
                                                 // Each general item pairs a fixed key with a braced
                                                 // label placeholder and the setting's value as read
                                                 // from UserManagementReportDataAdapter.
                                                 ActiveItems = new List<Item>
                                                                    {
                                                                        new Item("UserManagementAutomaticLogOff", "{StripPrintoutUserManagementAutomaticLogOff}", UserManagementReportDataAdapter.AutomaticLogOff),
                                                                        new Item("UserManagementAutomaticLogOffTimeout", "{StripPrintoutUserManagementAutomaticLogOffTimeout}", UserManagementReportDataAdapter.AutomaticLogOffTimeout),
                                                                        new Item("UserManagementUsersProposalListEnabled", "{StripPrintoutUserManagementUsersProposalListEnabled}", UserManagementReportDataAdapter.UsersProposalListEnabled),
                                                                        new Item("UserManagementPasswordResetAllowed", "{StripPrintoutUserManagementPasswordResetAllowed}", UserManagementReportDataAdapter.PasswordResetAllowed),
                                                                    }
                                             }
                                     };
            // Convert each user to an xml group.
            activeGroups.AddRange(Group.CreateList(
                userManagementReportDataAdapter.UserReportDataAdapters,
                adapter => new Group("UserManagementUserHeader", "{StripPrintoutUserManagementUserHeader}", adapter.Name)
                                 {
                                     ActiveItems = new List<Item>
                                                        {
                                                            new Item("UserManagementUserFirstName", "{StripPrintoutUserManagementUserFirstName}", adapter.FirstName),
                                                            new Item("UserManagementUserLastName", "{StripPrintoutUserManagementUserLastName}", adapter.LastName),
                                                            new Item("UserManagementUserStatus", "{StripPrintoutUserManagementUserStatus}", adapter.IsActive),
                                                            new Item("UserManagementUserLanguage", "{StripPrintoutUserManagementUserLanguage}", adapter.Language),
                                                        },
                                     ActiveGroups = new List<Group>
                                                        {
                                                            new Group("UserManagementUserAssignedGroupsHeader", "{StripPrintoutUserManagementUserAssignedGroupsHeader}")
                                                                {
                                                                    // Assigned groups become items built from a key and
                                                                    // the group's name only, one per entry in that
                                                                    // user's GroupReportDataAdapters. The header group
                                                                    // around them is created even when a user has no
                                                                    // assigned groups.
                                                                    ActiveItems = Item.CreateList(
                                                                        adapter.GroupReportDataAdapters,
                                                                        groupReportDataAdapter => new Item("UserManagementUserAssignedGroup", groupReportDataAdapter.Name))
                                                                }
                                                        }
                                 }));
            // Convert each group to an xml group.
            activeGroups.AddRange(Group.CreateList(
                userManagementReportDataAdapter.GroupReportDataAdapters,
                adapter => new Group("UserManagementGroupHeader", "{StripPrintoutUserManagementGroupHeader}", adapter.Name)
                                 {
                                     ActiveGroups = new List<Group>
                                                        {
                                                            new Group("UserManagementGeneralPermissionsHeader", "{StripPrintoutUserManagementGeneralPermissionsHeader}")
                                                                {
                                                                    // Permission items take their label straight from
                                                                    // the permission's Label rather than a braced
                                                                    // placeholder, and carry IsAllowed as the value.
                                                                    // General permissions always come before quality
                                                                    // management permissions.
                                                                    ActiveItems = Item.CreateList(
                                                                        adapter.GeneralPermissionsOperationReportDataAdapters,
                                                                        permission => new Item("UserManagementGeneralPermission", permission.Label, permission.IsAllowed))
                                                                },
                                                            new Group("UserManagementQualityManagementPermissionsHeader", "{StripPrintoutUserManagementQualityManagementPermissionsHeader}")
                                                                {
                                                                    ActiveItems = Item.CreateList(
                                                                        adapter.QualityManagementPermissionsOperationReportDataAdapters,
                                                                        permission => new Item("UserManagementQualityManagementPermission", permission.Label, permission.IsAllowed))
                                                                }
                                                        }
                                 }));
            // The whole child list is handed to the root here; nothing is added to it afterwards.
            userManagementGroup.ActiveGroups = activeGroups;

            return userManagementGroup;
        }
    }
}
