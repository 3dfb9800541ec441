using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.UserManagement
{
    /// <summary>
    /// The terminal's own user and group store (user management database) with password handling.
    /// </summary>
    /// <remarks>
    /// Written from its callers (007 login/user management views, the web service login, the
    /// user management import, LocalUser). Chosen here, as the callers do not tell:
    /// - a password is stored as a PBKDF2 (HMAC-SHA1, 10000 iterations) hash of 32 bytes in the
    ///   user's PasswordHash with a random 16-byte PasswordSalt; a user without a stored hash
    ///   authenticates with an empty password only;
    /// - a password reset code is 8 random digits, valid for 24 hours and used once;
    /// - Reset(adminPassword) replaces the store with the default groups (Administrator with every
    ///   operation; LabManager, QualityManager and User without operations) and the users
    ///   Administrator (password adminPassword) and User.
    /// </remarks>
    internal class LocalUserDirectory : IAuthenticationService
    {
        private const int SaltLength = 16;
        private const int HashLength = 32;
        private const int HashIterations = 10000;
        private const int ResetCodeLength = 8;
        private static readonly TimeSpan ResetCodeValidity = TimeSpan.FromHours(24);

        private static readonly ILog Log = LogManager.GetLogger(typeof(LocalUserDirectory));

        private readonly object _lock = new object();
        private readonly DaVinciDatabase _database;
        private readonly ILockTransactionScopeFactory _transactionScopeFactory;
        private readonly IDateTimeAccess _dateTimeAccess;
        private readonly List<IUserSettingsExtender> _userSettingsExtenders = new List<IUserSettingsExtender>();
        private List<LocalGroup> _groups = new List<LocalGroup>();
        private List<LocalUser> _users = new List<LocalUser>();

        public LocalUserDirectory(DaVinciDatabase database, ILockTransactionScopeFactory transactionScopeFactory, IDateTimeAccess dateTimeAccess)
        {
            _database = database.ThrowIfNull("database");
            _transactionScopeFactory = transactionScopeFactory.ThrowIfNull("transactionScopeFactory");
            _dateTimeAccess = dateTimeAccess.ThrowIfNull("dateTimeAccess");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private UserManagementDal Dal
        {
            get { return _database.UserManagementDal; }
        }

        public bool AllowUserModification
        {
            get { return true; }
        }

        public bool AllowGroupModification
        {
            get { return true; }
        }

        public IEnumerable<IUser> Users
        {
            get
            {
                lock (_lock)
                {
                    return _users.Cast<IUser>().ToList();
                }
            }
        }

        public IEnumerable<IGroup> Groups
        {
            get
            {
                lock (_lock)
                {
                    return _groups.Cast<IGroup>().ToList();
                }
            }
        }

        /// <summary>
        /// Reads the groups (with their operations) and the users (with their groups) from the database.
        /// </summary>
        public void Load()
        {
            var groups = Dal.GroupEntityRepository.ToList()
                .Select(g => new LocalGroup(g, Dal.GroupPermissionEntityRepository.SelectByGroupId(g.EntityId).Select(p => (Operation)p.PermissionId)))
                .ToList();
            var users = Dal.UserEntityRepository.ToList()
                .Select(u => new LocalUser(u, GroupsOfUser(u.EntityId, groups)))
                .ToList();

            lock (_lock)
            {
                _groups = groups;
                _users = users;
            }

            OnPropertyChanged("Groups");
            OnPropertyChanged("Users");
        }

        public IUser CreateUser(string userName)
        {
            return new LocalUser(new UserEntity { CreatedAt = _dateTimeAccess.Now, UserName = userName, IsActive = true }, null);
        }

        public void AddOrUpdateUser(IUser user)
        {
            // The built-in user of a terminal without user management is not stored: nothing to save.
            if (user is DefaultAuthenticatedUser)
            {
                return;
            }

            var localUser = ToLocalUser(user);
            var isNew = localUser.IsNew;
            localUser.Save();

            lock (_lock)
            {
                if (!_users.Contains(localUser))
                {
                    _users.Add(localUser);
                }
            }

            if (isNew)
            {
                ForEachExtender(e => e.OnAddUser(localUser.UserId));
                OnPropertyChanged("Users");
            }
        }

        public bool DeleteUser(IUser user)
        {
            var localUser = ToLocalUser(user);
            var userId = localUser.UserId;
            var wasStored = !localUser.IsNew;
            localUser.IsDeleted = true;
            localUser.Save();

            lock (_lock)
            {
                _users.Remove(localUser);
            }

            if (wasStored)
            {
                ForEachExtender(e => e.OnDeleteUser(userId));
            }

            OnPropertyChanged("Users");
            return true;
        }

        public IGroup CreateGroup(string groupName)
        {
            var group = new LocalGroup(new GroupEntity { CreatedAt = _dateTimeAccess.Now, GroupName = groupName }, null);
            lock (_lock)
            {
                _groups.Add(group);
            }

            OnPropertyChanged("Groups");
            return group;
        }

        public bool DeleteGroup(IGroup group)
        {
            // The screens hand in their working copy of the group, whose name may be edited: a new
            // group is the unsaved one (its copy may carry a name not stored), any other is matched
            // by name, as UserManagementValidation does.
            LocalGroup localGroup;
            lock (_lock)
            {
                localGroup = _groups.FirstOrDefault(g => g.IsNew && group.IsNew) ?? _groups.FirstOrDefault(g => g.Name == group.Name);
            }

            if (localGroup == null)
            {
                throw new ArgumentException("The group does not belong to the local user directory.", "group");
            }

            List<LocalUser> members;
            lock (_lock)
            {
                members = _users.Where(u => u.Groups.Contains(localGroup)).ToList();
            }

            using (var scope = _transactionScopeFactory.CreateLockTransactionScope())
            {
                // The members lose the group first, so no link names a deleted group.
                foreach (var member in members)
                {
                    member.RemoveGroup(localGroup);
                    member.Save();
                }

                localGroup.IsDeleted = true;
                localGroup.Save();
                scope.Complete();
            }

            lock (_lock)
            {
                _groups.Remove(localGroup);
            }

            OnPropertyChanged("Groups");
            return true;
        }

        public bool AuthenticateUser(IUser user, string password)
        {
            var localUser = user as LocalUser;
            return localUser != null && localUser.IsActive && !localUser.IsNew && IsPasswordOf(localUser, password);
        }

        public bool AuthenticateUserWithPasswordResetCode(IUser user, string passwordResetCode)
        {
            var localUser = user as LocalUser;
            if (localUser == null || !localUser.IsActive || !ValidatePasswordResetCode(localUser, passwordResetCode))
            {
                return false;
            }

            // A code is used once.
            localUser.ResetPasswordReset();
            localUser.Save();
            return true;
        }

        public bool ValidatePassword(IUser user, string password)
        {
            var localUser = user as LocalUser;
            return localUser != null && IsPasswordOf(localUser, password);
        }

        public bool SetPassword(IUser user, string newPassword)
        {
            var localUser = ToLocalUser(user);
            SetPasswordOf(localUser, newPassword);
            localUser.ResetPasswordReset();
            if (!localUser.IsNew)
            {
                localUser.Save();
            }

            return true;
        }

        public bool IsPasswordResetAllowed(IUser user)
        {
            return user is LocalUser && SystemSettings.Security.PasswordResetAllowed;
        }

        public string CreateNewPasswordResetCode(IUser user)
        {
            var localUser = ToLocalUser(user);
            if (!IsPasswordResetAllowed(localUser))
            {
                return string.Empty;
            }

            var bytes = new byte[ResetCodeLength];
            using (var random = new RNGCryptoServiceProvider())
            {
                random.GetBytes(bytes);
            }

            var code = new string(bytes.Select(b => (char)('0' + (b % 10))).ToArray());
            localUser.PasswordResetCode = code;
            localUser.PasswordResetValidTo = _dateTimeAccess.Now + ResetCodeValidity;
            localUser.Save();
            return code;
        }

        public bool ValidatePasswordResetCode(IUser user, string code)
        {
            var localUser = user as LocalUser;
            return localUser != null
                   && !string.IsNullOrEmpty(code)
                   && IsPasswordResetAllowed(localUser)
                   && string.Equals(localUser.PasswordResetCode, code, StringComparison.Ordinal)
                   && _dateTimeAccess.Now <= localUser.PasswordResetValidTo;
        }

        public bool Reset(string adminPassword)
        {
            var now = _dateTimeAccess.Now;
            var administrators = new LocalGroup(new GroupEntity { CreatedAt = now, GroupName = "{GroupNameAdministrator}" },
                Enum.GetValues(typeof(Operation)).Cast<Operation>());
            var groups = new List<LocalGroup>
            {
                administrators,
                new LocalGroup(new GroupEntity { CreatedAt = now, GroupName = "{GroupNameLabManager}" }, null),
                new LocalGroup(new GroupEntity { CreatedAt = now, GroupName = "{GroupNameQualityManager}" }, null),
                new LocalGroup(new GroupEntity { CreatedAt = now, GroupName = "{GroupNameUser}" }, null)
            };

            var administrator = new LocalUser(new UserEntity { CreatedAt = now, UserName = "{UserNameAdministrator}", IsActive = true }, new IGroup[] { administrators });
            SetPasswordOf(administrator, adminPassword);
            var users = new List<LocalUser>
            {
                administrator,
                new LocalUser(new UserEntity { CreatedAt = now, UserName = "{UserNameUser}", IsActive = true }, new IGroup[] { groups[3] })
            };

            ReplaceStore(groups, users);
            Log.Info("User management reset to the default groups and users.");
            return true;
        }

        public void ImportUserManagement(IEnumerable<IGroup> groups, IEnumerable<IUser> users)
        {
            groups.ThrowIfNull("groups");
            users.ThrowIfNull("users");

            // The imported objects carry the ids of the import database; the store gets new rows
            // with the same content.
            var now = _dateTimeAccess.Now;
            var groupMap = groups.ToDictionary(g => g, g => new LocalGroup(new GroupEntity { CreatedAt = now, GroupName = g.Name }, g.Permissions));
            var newUsers = users.Select(u =>
            {
                var source = ToLocalUser(u).Entity;
                var entity = new UserEntity
                {
                    CreatedAt = now,
                    UserName = source.UserName,
                    FirstName = source.FirstName,
                    LastName = source.LastName,
                    IsActive = source.IsActive,
                    Data1 = source.Data1,
                    Data2 = source.Data2,
                    Data3 = source.Data3,
                    Language = source.Language
                };
                return new LocalUser(entity, u.Groups.Where(groupMap.ContainsKey).Select(g => (IGroup)groupMap[g]).ToList());
            }).ToList();

            ReplaceStore(groupMap.Values.ToList(), newUsers);
        }

        public void RegisterUserSettingsExtension(IUserSettingsExtender userSettingsExtender)
        {
            userSettingsExtender.ThrowIfNull("userSettingsExtender");
            lock (_lock)
            {
                _userSettingsExtenders.Add(userSettingsExtender);
            }
        }

        private void ReplaceStore(List<LocalGroup> groups, List<LocalUser> users)
        {
            List<LocalUser> oldUsers;
            lock (_lock)
            {
                oldUsers = _users.ToList();
            }

            using (var scope = _transactionScopeFactory.CreateLockTransactionScope())
            {
                Dal.UserGroupEntityRepository.Purge();
                Dal.GroupPermissionEntityRepository.Purge();
                Dal.UserEntityRepository.Purge();
                Dal.GroupEntityRepository.Purge();

                foreach (var group in groups)
                {
                    group.Save();
                }

                foreach (var user in users)
                {
                    user.Save();
                }

                scope.Complete();
            }

            lock (_lock)
            {
                _groups = groups;
                _users = users;
            }

            foreach (var oldUser in oldUsers.Where(u => !u.IsNew))
            {
                ForEachExtender(e => e.OnDeleteUser(oldUser.UserId));
            }

            foreach (var user in users)
            {
                ForEachExtender(e => e.OnAddUser(user.UserId));
            }

            OnPropertyChanged("Groups");
            OnPropertyChanged("Users");
        }

        private IEnumerable<IGroup> GroupsOfUser(long? userId, List<LocalGroup> groups)
        {
            return Dal.UserGroupEntityRepository.SelectByUserId(userId)
                .Select(link => groups.FirstOrDefault(g => g.GroupId == link.GroupId))
                .Where(g => g != null)
                .Cast<IGroup>()
                .ToList();
        }

        private static bool IsPasswordOf(LocalUser user, string password)
        {
            var hash = user.PasswordHash;
            if (hash == null || hash.Length == 0)
            {
                return string.IsNullOrEmpty(password);
            }

            var computed = ComputeHash(password ?? string.Empty, user.PasswordSalt ?? new byte[0]);
            return computed.Length == hash.Length && computed.Zip(hash, (a, b) => a ^ b).Aggregate(0, (acc, x) => acc | x) == 0;
        }

        private static void SetPasswordOf(LocalUser user, string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                user.PasswordHash = null;
                user.PasswordSalt = null;
                return;
            }

            var salt = new byte[SaltLength];
            using (var random = new RNGCryptoServiceProvider())
            {
                random.GetBytes(salt);
            }

            user.PasswordSalt = salt;
            user.PasswordHash = ComputeHash(password, salt);
        }

        private static byte[] ComputeHash(string password, byte[] salt)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(password), salt.Length >= 8 ? salt : salt.Concat(new byte[8 - salt.Length]).ToArray(), HashIterations))
            {
                return pbkdf2.GetBytes(HashLength);
            }
        }

        private static LocalUser ToLocalUser(IUser user)
        {
            var localUser = user as LocalUser;
            if (localUser == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The user '{0}' does not belong to the local user directory.", user == null ? null : user.Name), "user");
            }

            return localUser;
        }

        private void ForEachExtender(Action<IUserSettingsExtender> action)
        {
            List<IUserSettingsExtender> extenders;
            lock (_lock)
            {
                extenders = _userSettingsExtenders.ToList();
            }

            foreach (var extender in extenders)
            {
                action(extender);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
