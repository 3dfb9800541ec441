/*
 * Static checks run before user and group changes in user management. Each returns null when the
 * change may go ahead and a translated message when it may not. Each throws for a null object
 * argument it checks, and for changes made on an object in the wrong saved state. Name checks
 * chain shared helpers for spacing, characters and length, then compare the name against the users
 * or groups held by the authentication service, which is resolved from the service locator on
 * every call. The removal, deactivation, deny and deletion checks guard ConfigureUserManagement
 * and BlockUnblockBalance through IsSolePermissionGroup and ExistsOtherUserWithPermissionGroup,
 * and wrap an untranslated reason key in a translated format string for the operation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.UserManagement
{
    /// <summary>
    /// User management validation collection.
    /// </summary>
    public static class UserManagementValidation
    {
        /// <summary>
        /// Validate user name.
        /// </summary>
        /// <param name="user">User requesting the change.</param>
        /// <param name="name">Name.</param>
        /// <returns><see langword="null" /> if validation is passed, respectively error message.</returns>
        public static string ValidateUserName(IUser user, string name)
        {
            // A null user is a caller error, so it throws instead of returning a message.
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            // A name is fixed once the user has been saved, so calling this for an existing user
            // throws rather than reporting a message.
            if (user.IsNew == false)
            {
                throw new InvalidOperationException("Name cannot be changed after creation!");
            }

            // The checks run in order and the first failure's message is returned, so a name with
            // leading spaces reports only the spacing problem even if it is also too long.
            string ret = ValidationHelper.ValidateBoundarySpaces(name);
            if (ret != null)
            {
                return ret;
            }

            ret = ValidationHelper.ValidateAlphanumericText(name);
            if (ret != null)
            {
                return ret;
            }

            // The length must be from 1 to 22 characters; for example, a 23-character alphanumeric
            // name stops here and the uniqueness lookup never runs.
            ret = ValidationHelper.ValidateTextLength(name, 1, 22);
            if (ret != null)
            {
                return ret;
            }

            // Uniqueness is checked before the reserved names, so a reserved name that also
            // matches an existing user reports the uniqueness message.
            ret = ValidateUserNameUnique(user, name);
            if (ret != null)
            {
                return ret;
            }

            ret = ValidateUserNameProhibitedValues(name);
            if (ret != null)
            {
                return ret;
            }

            return null;
        }

        /// <summary>
        /// Validate user name for uniqueness.
        /// </summary>
        /// <param name="user">User requesting the change.</param>
        /// <param name="name">Name.</param>
        /// <returns><see langword="null" /> if validation is passed, respectively error message.</returns>
        public static string ValidateUserNameUnique(IUser user, string name)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            var authenticationService = ServiceLocator.Default.GetInstance<IAuthenticationService>();
            // The user itself is skipped by reference, so revalidating its current name passes;
            // case is ignored, so "abc" clashes with an existing "ABC".
            if (authenticationService.Users.Any(u => u != user && AreNamesEqual(u.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                return LocalizationHelper.Translate(LocalizationStrings.ValidationUniqueValue);
            }

            return null;
        }

        /// <summary>
        /// Validate user name against prohibited values (i.e. not allowed values).
        /// </summary>
        /// <param name="name">User name.</param>
        /// <returns><see langword="null" /> if validation is passed, respectively error message.</returns>
        public static string ValidateUserNameProhibitedValues(string name)
        {
            // The reserved names are compared ignoring case, so any capitalisation of the three
            // listed entries is refused with the generic invalid-input message.
            string[] userNames = { "System", "Service", "LabXUser" };
            if (userNames.Any(pn => string.Compare(pn, name, StringComparison.OrdinalIgnoreCase) == 0))
            {
                return LocalizationHelper.Translate(LocalizationStrings.GlobalStatusInvalidInput);
            }

            return null;
        }

        /// <summary>
        /// Validate group name for uniqueness.
        /// </summary>
        /// <param name="group">Group requesting the change.</param>
        /// <param name="name">Name.</param>
        /// <returns><see langword="null" /> if validation is passed, respectively error message.</returns>
        public static string ValidateGroupName(IGroup group, string name)
        {
            if (group == null)
            {
                throw new ArgumentNullException("group");
            }

            if (group.IsNew == false)
            {
                throw new InvalidOperationException("Name cannot be changed after creation!");
            }

            // Group names pass the same spacing, character and 1 to 22 length checks as user
            // names, but no reserved-name list is applied.
            string ret = ValidationHelper.ValidateBoundarySpaces(name);
            if (ret != null)
            {
                return ret;
            }

            ret = ValidationHelper.ValidateAlphanumericText(name);
            if (ret != null)
            {
                return ret;
            }

            ret = ValidationHelper.ValidateTextLength(name, 1, 22);
            if (ret != null)
            {
                return ret;
            }

            ret = ValidateGroupNameUnique(group, name);
            if (ret != null)
            {
                return ret;
            }

            return null;
        }

        /// <summary>
        /// Validate group name for uniqueness.
        /// </summary>
        /// <param name="group">Group requesting the change.</param>
        /// <param name="name">Name.</param>
        /// <returns><see langword="null" /> if validation is passed, respectively error message.</returns>
        public static string ValidateGroupNameUnique(IGroup group, string name)
        {
            if (group == null)
            {
                throw new ArgumentNullException("group");
            }

            IAuthenticationService authenticationService = ServiceLocator.Default.GetInstance<IAuthenticationService>();
            // Unlike user names, group names are compared with ordinal case-sensitive matching, so
            // "abc" and "ABC" can exist as separate groups.
            if (authenticationService.Groups.Any(g => g != group && AreNamesEqual(g.Name, name, StringComparison.Ordinal)))
            {
                return LocalizationHelper.Translate(LocalizationStrings.ValidationUniqueValue);
            }

            return null;
        }

        /// <summary>
        /// Validate user activation / deactivation.
        /// </summary>
        /// <param name="user">User requesting the change.</param>
        /// <param name="active">Active.</param>
        /// <returns><see langword="null" /> if validation is passed, respectively error message.</returns>
        public static string ValidateActive(IUser user, bool active)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            string error = null;
            // Activation is never refused; only a deactivation request runs the checks below.
            if (active == false)
            {
                var authenticationService = ServiceLocator.Default.GetInstance<IAuthenticationService>();
                var daVinciApplication = ServiceLocator.Default.GetInstance<IDaVinciApplication>();

                // Until the end of the method, error holds a localization key and not display
                // text.
                error = user == daVinciApplication.GuiUser ? LocalizationStrings.ValidationUserCurrent : null;

                // Each check uses ??, so once a reason has been set, later groups cannot replace
                // it and the first reason found is kept.
                foreach (IGroup g in user.Groups)
                {
                    // A group blocks deactivation only when no other group grants the permission
                    // to an active user and exactly one user belongs to the group, whether active
                    // or not. For example, if the user is alone in a group with
                    // ConfigureUserManagement and no other group grants it to an active user, the
                    // user-management reason is set.
                    error = error ?? 
                            (IsSolePermissionGroup(g, Operation.ConfigureUserManagement) && authenticationService.Users.Count(u => u.Groups.Contains(g)) == 1 ? 
                             LocalizationStrings.ValidationUserManagementPermission : null);
                    
                    error = error ?? 
                            (IsSolePermissionGroup(g, Operation.BlockUnblockBalance) && authenticationService.Users.Count(u => u.Groups.Contains(g)) == 1 ?
                             LocalizationStrings.ValidationBlockPermission : null);
                }

                if (!string.IsNullOrEmpty(error))
                {
                    // The translated reason is inserted into the translated deactivation format
                    // string, using the invariant culture.
                    error = string.Format(CultureInfo.InvariantCulture, LocalizationHelper.Translate(LocalizationStrings.ValidationUserDeactivate), LocalizationHelper.Translate(error));
                }
            }

            return error;
        }

        /// <summary>
        /// Validate user adding new group.
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="group">Group.</param>
        /// <returns><see langword="null" /> if validation is passed, respectively error message.</returns>
        public static string ValidateAddUserGroup(IUser user, IGroup group)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            if (group == null)
            {
                throw new ArgumentNullException("group");
            }

            // Only saved groups may be assigned and an unsaved group throws; any saved, non-null
            // pair passes, since no message is returned here.
            if (group.IsNew)
            {
                throw new InvalidOperationException("Unsaved groups cannot be added!");
            }

            return null;
        }

        /// <summary>
        /// Validate user removing a group.
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="group">Group.</param>
        /// <returns><see langword="null" /> if validation is passed, respectively error message.</returns>
        public static string ValidateRemoveUserGroup(IUser user, IGroup group)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            // Starting from empty rather than null lets the second block run when the group lacks
            // ConfigureUserManagement; IsNullOrEmpty treats both values as passed.
            string error = string.Empty;

            if (group.Permissions.Contains(Operation.ConfigureUserManagement))
            {
                // Removal is allowed if another of this user's own groups still grants the
                // permission, or if some other active user holds it through any group; otherwise
                // the reason key is set.
                error = user.Groups.Any(g => g.Permissions.Contains(Operation.ConfigureUserManagement) && !ReferenceEquals(g, group)) ? 
                    null :
                    (ExistsOtherUserWithPermissionGroup(user, Operation.ConfigureUserManagement) ? 
                        null :
                        LocalizationStrings.ValidationUserManagementPermission);
            }

            // The BlockUnblockBalance check runs only if the first check set no reason.
            if (string.IsNullOrEmpty(error) && group.Permissions.Contains(Operation.BlockUnblockBalance))
            {
                error = user.Groups.Any(g => g.Permissions.Contains(Operation.BlockUnblockBalance) && !ReferenceEquals(g, group)) ? 
                    null :
                    (ExistsOtherUserWithPermissionGroup(user, Operation.BlockUnblockBalance) ? 
                        null :
                        LocalizationStrings.ValidationBlockPermission);
            }

            if (!string.IsNullOrEmpty(error))
            {
                error = string.Format(CultureInfo.InvariantCulture, LocalizationHelper.Translate(LocalizationStrings.ValidationUserGroupRemove), LocalizationHelper.Translate(error));
            }

            return error;
        }

        /// <summary>
        /// Validate user removing a group.
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="group">Group.</param>
        /// <param name="currentlySelectedGroups">Currently selected groups.</param>
        /// <returns><see langword="null" /> if validation is passed, respectively error message.</returns>
        public static string ValidateRemoveUserGroup(IUser user, IGroup group, IEnumerable<IGroup> currentlySelectedGroups)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            string error = string.Empty;

            // A list is used as it is, and any other sequence is copied into a list once, so the
            // Any calls below do not enumerate the caller's sequence again.
            IList<IGroup> groups = currentlySelectedGroups as IList<IGroup> ?? currentlySelectedGroups.ToList();

            if (group.Permissions.Contains(Operation.ConfigureUserManagement))
            {
                // This follows the same rule as the two-argument overload, but looks for another
                // granting group in the selected set instead of in user.Groups.
                error = groups.Any(g => g.Permissions.Contains(Operation.ConfigureUserManagement) && !ReferenceEquals(g, group)) ?
                    null :
                    (ExistsOtherUserWithPermissionGroup(user, Operation.ConfigureUserManagement) ?
                        null :
                        LocalizationStrings.ValidationUserManagementPermission);
            }

            if (string.IsNullOrEmpty(error) && group.Permissions.Contains(Operation.BlockUnblockBalance))
            {
                error = groups.Any(g => g.Permissions.Contains(Operation.BlockUnblockBalance) && !ReferenceEquals(g, group)) ?
                    null :
                    (ExistsOtherUserWithPermissionGroup(user, Operation.BlockUnblockBalance) ?
                        null :
                        LocalizationStrings.ValidationBlockPermission);
            }

            if (!string.IsNullOrEmpty(error))
            {
                error = string.Format(CultureInfo.InvariantCulture, LocalizationHelper.Translate(LocalizationStrings.ValidationUserGroupRemove), LocalizationHelper.Translate(error));
            }

            return error;
        }

        /// <summary>
        /// Validate allow operation.
        /// </summary>
        /// <param name="group">Group.</param>
        /// <param name="toAllow">Operation to allow.</param>
        /// <returns><see langword="null" /> if validation is passed, respectively error message.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "toAllow")]
        public static string ValidateAllowOperation(IGroup group, Operation toAllow)
        {
            if (group == null)
            {
                throw new ArgumentNullException("group");
            }

            // Any non-null group may be granted any operation, because no rule rejects an allow.
            return null;
        }

        /// <summary>
        /// Validate deny operation.
        /// </summary>
        /// <param name="group">Group.</param>
        /// <param name="toDeny">Operation to deny.</param>
        /// <returns><see langword="null" /> if validation is passed, respectively error message.</returns>
        public static string ValidateDenyOperation(IGroup group, Operation toDeny)
        {
            if (group == null)
            {
                throw new ArgumentNullException("group");
            }

            // Only ConfigureUserManagement and BlockUnblockBalance have deny rules; denying any
            // other operation passes.
            switch (toDeny)
            {
                case Operation.ConfigureUserManagement:
                    {
                        // The deny is refused when no other group grants this permission to an
                        // active user, whether or not this group has members.
                        if (IsSolePermissionGroup(group, Operation.ConfigureUserManagement))
                        {
                            return string.Format(
                                        CultureInfo.InvariantCulture, 
                                        LocalizationHelper.Translate(LocalizationStrings.ValidationGroupUserMgmtPermission), 
                                        LocalizationHelper.Translate(LocalizationStrings.ValidationUserManagementPermission));
                        }

                        break;
                    }

                case Operation.BlockUnblockBalance:
                    {
                        if (IsSolePermissionGroup(group, Operation.BlockUnblockBalance))
                        {
                            return string.Format(
                                        CultureInfo.InvariantCulture,
                                        LocalizationHelper.Translate(LocalizationStrings.ValidationGroupBlockPermission), 
                                        LocalizationHelper.Translate(LocalizationStrings.ValidationBlockPermission));
                        }

                        // 'ExecuteService' cannot be active if 'BlockUnblockBalance' is denied
                        if (group.Permissions.Contains(Operation.ExecuteService))
                        {
                            return string.Format(
                                        CultureInfo.InvariantCulture,
                                        LocalizationHelper.Translate(LocalizationStrings.ValidationGroupBlockPermission), 
                                        LocalizationHelper.Translate(LocalizationStrings.ValidationBlockPermissionExecuteServiceIsActive));
                        }

                        break;
                    }
            }

            return null;
        }

        /// <summary>
        /// Validate user deletion.
        /// </summary>
        /// <param name="user">User.</param>
        /// <returns><see langword="null" /> if validation is passed, respectively error message.</returns>
        public static string ValidateDeleteUser(IUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            var authenticationService = ServiceLocator.Default.GetInstance<IAuthenticationService>();
            var daVinciApplication = ServiceLocator.Default.GetInstance<IDaVinciApplication>();

            // Reasons are tried in order: being the current GUI user, missing from the service's
            // user list, then the sole-holder conditions per group; ?? keeps the first one found.
            string error = user == daVinciApplication.GuiUser ? LocalizationStrings.ValidationUserCurrent : null;
            error = error ?? (authenticationService.Users.Contains(user) ? null : LocalizationStrings.ValidationUserUnmanaged);

            // The per-group rule is the same as in ValidateActive: a sole permission group with
            // exactly one member blocks the deletion.
            foreach (IGroup g in user.Groups)
            {
                error = error ??
                        (IsSolePermissionGroup(g, Operation.ConfigureUserManagement) && authenticationService.Users.Count(u => u.Groups.Contains(g)) == 1 ?
                         LocalizationStrings.ValidationUserManagementPermission : null);

                error = error ??
                        (IsSolePermissionGroup(g, Operation.BlockUnblockBalance) && authenticationService.Users.Count(u => u.Groups.Contains(g)) == 1 ?
                         LocalizationStrings.ValidationBlockPermission : null);
            }

            if (!string.IsNullOrEmpty(error))
            {
                // The translated reason is wrapped in the translated user-delete format string.
                error = string.Format(CultureInfo.InvariantCulture, LocalizationHelper.Translate(LocalizationStrings.ValidationUserDelete), LocalizationHelper.Translate(error));
            }

            return error;
        }

        /// <summary>
        /// Validate group deletion.
        /// </summary>
        /// <param name="group">Group.</param>
        /// <returns><see langword="null" /> if validation is passed, respectively error message.</returns>
        public static string ValidateDeleteGroup(IGroup group)
        {
            if (group == null)
            {
                throw new ArgumentNullException("group");
            }

            var authenticationService = ServiceLocator.Default.GetInstance<IAuthenticationService>();

            // Groups are matched by Name and not by reference, so any user in a group with the
            // same name blocks the deletion.
            string error = authenticationService.Users.Any(u => u.Groups.Any(g => g.Name == group.Name)) ? LocalizationStrings.ValidationGroupWithUsers : null;
            // A group whose name is not among the service's groups is reported as unmanaged.
            error = error ?? (authenticationService.Groups.All(g => g.Name != group.Name) ? LocalizationStrings.ValidationGroupUnmanaged : null);

            // No member count is taken here, because a group that still has users was already
            // refused above.
            error = error ?? (IsSolePermissionGroup(group, Operation.ConfigureUserManagement) ? LocalizationStrings.ValidationUserManagementPermission : null);
            error = error ?? (IsSolePermissionGroup(group, Operation.BlockUnblockBalance) ? LocalizationStrings.ValidationBlockPermission : null);

            if (!string.IsNullOrEmpty(error))
            {
                error = string.Format(CultureInfo.InvariantCulture, LocalizationHelper.Translate(LocalizationStrings.ValidationGroupDelete), LocalizationHelper.Translate(error));
            }

            return error;
        }

        /// <summary>
        /// Validate automatic log off timeout.
        /// </summary>
        /// <param name="timeout">Timeout.</param>
        /// <returns>
        /// <see langword="null" /> if validation is passed, respectively error message.
        /// </returns>
        public static string ValidateAutomaticLogOffTimeout(string timeout)
        {
            // Timeout is in minutes (between 1 and 60 minutes).
            int? value = NumberHelper.ParseInt(timeout);
            const int AutomaticLogOffMinTimeout = 1;
            const int AutomaticLogOffMaxTimeout = 60;
            // A null parse result counts as out of range; for example, "0" and "61" fail, while
            // "1" and "60" pass.
            if (value == null || value < AutomaticLogOffMinTimeout || value > AutomaticLogOffMaxTimeout)
            {
                return ValidationHelper.BuildOutOfRangeString(AutomaticLogOffMinTimeout, AutomaticLogOffMaxTimeout, string.Empty);
            }

            return null;
        }

        /// <summary>
        /// Returns true when the group grants the permission and no other group that grants it has
        /// an active member; whether this group has members is not checked.
        /// </summary>
        private static bool IsSolePermissionGroup(IGroup group, Operation permission)
        {
            // A group that lacks the permission can never be the sole holder.
            if (group.Permissions.Contains(permission) == false)
            {
                return false;
            }

            var service = ServiceLocator.Default.GetInstance<IAuthenticationService>();

            // Other groups are told apart by Name, so a second group object with the same name is
            // treated as this group.
            IGroup[] otherGroupsWithPermission = service.Groups.Where(g => g.Name != group.Name && g.Permissions.Contains(permission)).ToArray();
            // For example, if G1 and G2 both grant the permission and G2's only member is
            // inactive, G1 is the sole group and the result is true.
            return otherGroupsWithPermission.Any(g => service.Users.Any(u => u.IsActive && u.Groups.Contains(g))) == false;
        }

        private static bool ExistsOtherUserWithPermissionGroup(IUser user, Operation permission)
        {
            var service = ServiceLocator.Default.GetInstance<IAuthenticationService>();

            IGroup[] groupsWithPermission = service.Groups.Where(g => g.Permissions.Contains(permission)).ToArray();

            // Returns true when any active user other than the given one, compared by reference,
            // belongs to a group that grants the permission; inactive users never count.
            return groupsWithPermission.Any(g => service.Users.Any(u => u != user && u.IsActive && u.Groups.Contains(g)));
        }

        private static bool AreNamesEqual(string name1, string name2, StringComparison stringComparison)
        {
            // Null names become empty, so two null names compare equal and Translate always
            // receives a non-null string.
            name1 = name1 ?? string.Empty;
            name2 = name2 ?? string.Empty;

            // Both names are translated before they are compared, so two different stored names
            // that translate to the same text count as duplicates.
            return string.Equals(LocalizationHelper.Translate(name1), LocalizationHelper.Translate(name2), stringComparison);
        }
    }
}
