/*
 * Contract for local user management. It lists, creates, stores and deletes users and groups,
 * checks passwords and password reset codes, sets passwords, resets everything given the
 * administrator password, and imports a complete set of groups and users. The Allow flags tell
 * callers whether users or groups may be changed at all. Extenders registered here have hooks for
 * a user being added and deleted.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace PRIRONOR.DaVinci.BusinessLogic.UserManagement
{
    public interface IAuthenticationService : INotifyPropertyChanged
    {
        bool AllowUserModification { get; }

        IEnumerable<IUser> Users { get; }

        IUser CreateUser(string userName);

        void AddOrUpdateUser(IUser user);

        bool DeleteUser(IUser user);

        bool AllowGroupModification { get; }

        IEnumerable<IGroup> Groups { get; }

        IGroup CreateGroup(string groupName);

        bool DeleteGroup(IGroup group);

        bool AuthenticateUser(IUser user, string password);

        bool AuthenticateUserWithPasswordResetCode(IUser user, string passwordResetCode);

        bool ValidatePassword(IUser user, string password);

        bool SetPassword(IUser user, string newPassword);

        bool IsPasswordResetAllowed(IUser user);

        string CreateNewPasswordResetCode(IUser user);

        bool ValidatePasswordResetCode(IUser user, string code);

        bool Reset(string adminPassword);

        void ImportUserManagement(IEnumerable<IGroup> groups, IEnumerable<IUser> users);

        void RegisterUserSettingsExtension(IUserSettingsExtender userSettingsExtender);
    }
}
