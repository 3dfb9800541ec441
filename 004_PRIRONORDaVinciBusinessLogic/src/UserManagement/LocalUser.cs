/*
 * LocalUser represents one stored user row as a user with groups, settings, password data and
 * audit-trail hooks. Property setters validate the new value, write it to the entity and record
 * old and new values with RegisterChange. The Translate overrides turn property names, actions and
 * values into audit text keys. Group membership is kept in an in-memory list: Reset rebuilds it
 * from the user-group repository, and Save rewrites it inside a lock transaction scope. Password
 * reset data shares one byte array, made of 8 bytes of ticks followed by the reset code in UTF-16.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.UserManagement
{
    internal class LocalUser : DatabaseObject<LocalUser, UserEntity>, IUser, IUserSettings, INotifyPropertyChanged
    {
        #region Const

        /// <summary>
        /// the system username
        /// </summary>
        public const string SystemUser = "System";

        /// <summary>
        /// the service username
        /// </summary>
        public const string ServiceUser = "Service";

        /// <summary>
        /// the LabX user name
        /// </summary>
        public const string LabXUser = "LabXUser";

        /// <summary>
        /// The audit trail parameter format
        /// </summary>
        private const string AuditTrailParameterFormat = "{{UserAuditTrailParameter{0}}}";

        /// <summary>
        /// The audit trail object name
        /// </summary>
        private const string AuditTrailObjectName = "{UserAuditTrailObjectName}";

        /// <summary>
        /// The audit trail group assigned
        /// </summary>
        private const string AuditTrailGroupAssigned = "{UserAuditTrailParameterGroupAssigned}";

        /// <summary>
        /// The audit trail group not assigned
        /// </summary>
        private const string AuditTrailGroupNotAssigned = "{UserAuditTrailParameterGroupNotAssigned}";

        /// <summary>
        /// The audit trail added
        /// </summary>
        private const string AuditTrailAdded = "{UserAuditTrailActionAdded}";

        /// <summary>
        /// The audit trail deleted
        /// </summary>
        private const string AuditTrailDeleted = "{UserAuditTrailActionDeleted}";

        /// <summary>
        /// The audit trail updated
        /// </summary>
        private const string AuditTrailUpdated = "{UserAuditTrailActionUpdated}";

        /// <summary>
        /// Size of the Int64 tick count that BitConverter.GetBytes produces; it is the prefix of
        /// Data3, and any bytes after it are the reset code.
        /// </summary>
        private const int DateTimeTicksLength = 8;

        #endregion

        #region Fields

        /// <summary>
        /// the groups
        /// </summary>
        private readonly List<IGroup> _groups;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalUser"/> class.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="groups">The groups.</param>
        public LocalUser(UserEntity user, IEnumerable<IGroup> groups)
            : base(user.ThrowIfNull("user"))
        {
            // The list must exist before ResetGroups runs, because ResetGroups clears it; a null
            // groups argument leaves it empty.
            _groups = new List<IGroup>();
            ResetGroups(groups);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Resets this instance.
        /// </summary>
        protected internal override void Reset()
        {
            // A new user has no stored row yet, so there is nothing to reload.
            if (IsNew)
            {
                return;
            }

            // If the authentication service is not a LocalUserDirectory, dir is null and only the
            // entity is reset, not the groups.
            var dir = ServiceLocator.Default.GetInstance<IAuthenticationService>() as LocalUserDirectory;
            var dal = ServiceLocator.Default.GetInstance<DaVinciDatabase>().UserManagementDal;
            var user = dal.UserEntityRepository.SelectByEntityId(Entity.EntityId).FirstOrDefault();

            if (dir != null)
            {
                var userGroups = dal.UserGroupEntityRepository.SelectByUserId(Entity.EntityId);
                // Each stored link is mapped to the directory's LocalGroup with the same GroupId;
                // First throws InvalidOperationException if a link names a group the directory
                // does not hold.
                ResetGroups(from ug in userGroups select dir.Groups.OfType<LocalGroup>().First(g => g.GroupId == ug.GroupId));
            }

            Reset(user);
        }

        /// <summary>
        /// A null sequence keeps the current list unchanged, while an empty sequence clears it.
        /// </summary>
        private void ResetGroups(IEnumerable<IGroup> groups)
        {
            if (groups != null)
            {
                _groups.Clear();
                _groups.AddRange(groups);
            }
        }

        /// <summary>
        /// Translates the name of the property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns></returns>
        protected override string TranslatePropertyName(string propertyName)
        {
            // Doubled braces escape to literal braces, so "FirstName" becomes
            // "{UserAuditTrailParameterFirstName}".
            return string.Format(CultureInfo.InvariantCulture, AuditTrailParameterFormat, propertyName);
        }

        /// <summary>
        /// Translates the action.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        /// <exception cref="System.NotSupportedException"></exception>
        protected override string TranslateAction(ActionType action)
        {
            // Only Added, Deleted and Changed map to audit keys; any other action throws
            // NotSupportedException.
            switch (action)
            {
                case ActionType.Added:
                    return AuditTrailAdded;
                case ActionType.Deleted:
                    return AuditTrailDeleted;
                case ActionType.Changed:
                    return AuditTrailUpdated;
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "ActionType '{0}' is not supported.", action));
            }
        }

        /// <summary>
        /// Translates the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        protected override string TranslateValue(object value)
        {
            // Groups are written to the audit trail by their Name, and all other values fall
            // through to the base translation.
            var group = value as IGroup;
            if (group != null)
            {
                return group.Name;
            }

            return base.TranslateValue(value);
        }

        /// <summary>
        /// Writes the audit trail.
        /// </summary>
        public override void WriteAuditTrail()
        {
            // The user name identifies the object in each audit entry.
            WriteAuditTrail(AuditTrailObjectName, Name);
        }

        #endregion

        #region IUser Members

        public long UserId
        {
            // While EntityId is null, for example for an unsaved user, this returns -1.
            get { return Entity.EntityId ?? -1; }
        }

        public override bool IsNew
        {
            get { return Entity.IsNew; }
        }

        /// <summary>
        /// Gets or sets the sort order.
        /// </summary>
        /// <value>
        /// The sort order.
        /// </value>
        public override long SortOrder
        {
            // The sort order follows the database id, so any value assigned to it is ignored.
            get { return Entity.EntityId ?? -1; }
            // ReSharper disable once ValueParameterNotUsed
            set { }
        }

        public string Name
        {
            get { return Entity.UserName; }
            set
            {
                var oldValue = Entity.UserName;
                // Assigning the current value does nothing: no validation runs and no change is
                // recorded.
                if (oldValue != value)
                {
                    string message;
                    // The validator receives this user as well as the new name; a non-empty
                    // message aborts before the entity is touched.
                    if (!string.IsNullOrEmpty(message = UserManagementValidation.ValidateUserName(this, value)))
                    {
                        throw new ArgumentOutOfRangeException("value", message);
                    }

                    Entity.UserName = value;
                    // Name is read after the assignment, so the recorded new value is what the
                    // entity now holds.
                    RegisterChange("Name", oldValue, Name);
                }
            }
        }

        public string FirstName
        {
            get { return Entity.FirstName; }
            set
            {
                var oldValue = Entity.FirstName;
                if (oldValue != value)
                {
                    string message;
                    // First and last names are checked only by the generic text-length rule.
                    if (!string.IsNullOrEmpty(message = ValidationHelper.ValidateTextLength(value)))
                    {
                        throw new ArgumentOutOfRangeException("value", message);
                    }

                    Entity.FirstName = value;
                    RegisterChange("FirstName", oldValue, FirstName);
                }
            }
        }

        public string LastName
        {
            get { return Entity.LastName; }
            set
            {
                var oldValue = Entity.LastName;
                if (oldValue != value)
                {
                    string message;
                    if (!string.IsNullOrEmpty(message = ValidationHelper.ValidateTextLength(value)))
                    {
                        throw new ArgumentOutOfRangeException("value", message);
                    }

                    Entity.LastName = value;
                    RegisterChange("LastName", oldValue, LastName);
                }
            }
        }

        public bool IsActive
        {
            get { return Entity.IsActive; }
            set
            {
                var oldValue = Entity.IsActive;
                if (value != oldValue)
                {
                    string message;
                    // Activation changes have their own validation, which also receives this user.
                    if (!string.IsNullOrEmpty(message = UserManagementValidation.ValidateActive(this, value)))
                    {
                        throw new ArgumentOutOfRangeException("value", message);
                    }

                    Entity.IsActive = value;
                    RegisterChange("IsActive", oldValue, value);
                }
            }
        }

        public IEnumerable<IGroup> Groups
        {
            get { return _groups; }
        }

        /// <summary>
        /// Gets a value indicating whether group modification is allowed.
        /// </summary>
        /// <value>
        /// <c>true</c> if group modification is allowed; otherwise, <c>false</c>.
        /// </value>
        public bool AllowGroupModification
        {
            get { return true; }
        }

        /// <summary>
        /// Adds the group.
        /// </summary>
        /// <param name="group">The group.</param>
        public void AddGroup(IGroup group)
        {
            // The membership test uses the LocalGroup cast, so a group of another type is tested
            // as null; the original group is still the one validated and added.
            var localGroup = group as LocalGroup;
            if (!_groups.Contains(localGroup))
            {
                string message;
                if (!string.IsNullOrEmpty(message = UserManagementValidation.ValidateAddUserGroup(this, group)))
                {
                    throw new ArgumentOutOfRangeException("group", message);
                }

                _groups.Add(group);
                // Adding records a move from "not assigned" to "assigned"; RemoveGroup records the
                // reverse pair.
                RegisterObjectChange(group, AuditTrailGroupNotAssigned, AuditTrailGroupAssigned);
                // The list is changed in place, so the Groups notification is raised by hand.
                OnPropertyChanged("Groups");
            }
        }

        /// <summary>
        /// Removes the group.
        /// </summary>
        /// <param name="group">The group.</param>
        public void RemoveGroup(IGroup group)
        {
            // A null group or one that is not a member is ignored without error.
            if (group != null && _groups.Contains(group))
            {
                string message;
                if (!string.IsNullOrEmpty(message = UserManagementValidation.ValidateRemoveUserGroup(this, group)))
                {
                    throw new ArgumentOutOfRangeException("group", message);
                }

                _groups.Remove(group);
                RegisterObjectChange(group, AuditTrailGroupAssigned, AuditTrailGroupNotAssigned);
                OnPropertyChanged("Groups");
            }
        }

        /// <summary>
        /// Determines whether this instance is operation allowed.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <returns>
        ///   <c>true</c> if this instance is operation allowed otherwise, <c>false</c>.
        /// </returns>
        public bool IsOperationAllowed(Operation operation)
        {
            // A user named exactly "No Permission" (case-sensitive) is never allowed. Otherwise
            // one group granting the operation is enough, and a user with no groups gets false.
            return ((!Name.Equals("No Permission")) && (Groups.Any(g => g.Permissions.Contains(operation))));
        }

        #endregion

        #region Password Members

        internal byte[] PasswordHash
        {
            get { return Entity.Data1; }
            set
            {
                // Arrays are compared by reference, so a new array with equal bytes still counts
                // as a change. Password fields raise notifications but do not call RegisterChange.
                if (Entity.Data1 != value)
                {
                    Entity.Data1 = value;
                    OnPropertyChanged("PasswordHash");
                }
            }
        }

        internal byte[] PasswordSalt
        {
            get { return Entity.Data2; }
            set
            {
                if (Entity.Data2 != value)
                {
                    Entity.Data2 = value;
                    OnPropertyChanged("PasswordSalt");
                }
            }
        }

        internal DateTime PasswordResetValidTo
        {
            get { return GetPasswordResetValidTo(Entity.Data3); }
            set
            {
                // The decoded date is compared, and SetData3 rebuilds the whole array while
                // keeping the current reset code.
                if (PasswordResetValidTo != value)
                {
                    SetData3(value, PasswordResetCode);
                    OnPropertyChanged("PasswordResetValidTo");
                }
            }
        }

        internal string PasswordResetCode
        {
            get { return GetPasswordResetCode(Entity.Data3); }
            set
            {
                // A null code is stored as empty; with an empty code Data3 holds only the 8 tick
                // bytes.
                var newValue = (value ?? string.Empty);
                if (PasswordResetCode != newValue)
                {
                    SetData3(PasswordResetValidTo, newValue);
                    OnPropertyChanged("PasswordResetCode");
                }
            }
        }

        internal void ResetPasswordReset()
        {
            // After clearing, PasswordResetValidTo reads as 1900-01-01 and PasswordResetCode reads
            // as empty.
            if (Entity.Data3 != null)
            {
                Entity.Data3 = null;

                OnPropertyChanged("PasswordResetValidTo");
                OnPropertyChanged("PasswordResetCode");
            }
        }

        private static string GetPasswordResetCode(byte[] data)
        {
            // Only bytes past the tick prefix are decoded. For example, a 12-byte array decodes
            // bytes 8 to 11 as a two-character code, while an array of exactly 8 bytes yields an
            // empty string.
            if ((data != null) && (data.Length > DateTimeTicksLength))
            {
                return System.Text.Encoding.Unicode.GetString(data, DateTimeTicksLength, data.Length - DateTimeTicksLength);
            }

            return string.Empty;
        }

        private static DateTime GetPasswordResetValidTo(byte[] data)
        {
            // Missing or short data falls back to 1900-01-01, a date already in the past. The
            // ticks are rebuilt without the original DateTimeKind.
            if ((data == null) || (data.Length < DateTimeTicksLength))
            {
                return new DateTime(1900, 1, 1);
            }

            return new DateTime(BitConverter.ToInt64(data, 0));
        }

        private void SetData3(DateTime validTo, string passwordResetCode)
        {
            // The ticks are written in the machine's byte order and read back the same way by
            // BitConverter.ToInt64.
            Entity.Data3 = BitConverter.GetBytes(validTo.Ticks).Concat(System.Text.Encoding.Unicode.GetBytes(passwordResetCode)).ToArray();
        }

        #endregion
        
        #region Database mapping

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            // A user created and then deleted before saving was never stored, so saving it
            // succeeds with no database work.
            if (IsNew && IsDeleted)
            {
                return true;
            }

            // This flag marks whether the old group links have been deleted; the catch block uses
            // it to decide whether to roll back.
            var userGroupDeleted = false;

            try
            {
                var dal = ServiceLocator.Default.GetInstance<DaVinciDatabase>().UserManagementDal;
                // Deleting links, saving the user and recreating links all run in one scope, which
                // is completed only after every step succeeds.
                using (var scope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
                {
                    var userGroupRepo = dal.UserGroupEntityRepository;
                    if (!IsNew)
                    {
                        // Existing links are removed first and then recreated from the list, so
                        // the stored set matches memory; a new user has no links to remove.
                        userGroupRepo.DeleteByUserId(UserId);
                    }

                    userGroupDeleted = true;

                    // Links are created after SaveAll, so they use the UserId read after the user
                    // row is saved.
                    SaveAll(new[] { this }, dal.UserEntityRepository);

                    // A deleted user keeps no group links.
                    if (!IsDeleted)
                    {
                        foreach (var localGroup in Groups.OfType<LocalGroup>())
                        {
                            // Only LocalGroup members are written, each stamped with local time.
                            userGroupRepo.Create(UserId, localGroup.GroupId, DateTime.Now);
                        }
                    }

                    scope.Complete();
                }
            }
            catch (Exception)
            {
                // Rollback runs only if the failure happens before or during the link deletion; in
                // every case the exception is rethrown.
                if (!userGroupDeleted)
                {
                    Rollback();
                }

                throw;
            }

            return true;
        }
        #endregion

        #region IUser Members


        public IUserSettings Settings
        {
            // Settings are kept on the user itself, so this returns the same object.
            get { return this; }
        }
        #endregion

        #region IUserSettings Members

        /// <summary>
        /// The list also names settings, such as SmartSensLeft, that have no property in this
        /// class.
        /// </summary>
        internal static readonly string[] AuditTrailSpecificPropertyTranslation = 
        {
                "Name", "FirstName", "LastName", "IsActive", "Groups", "Language",
                "SmartSensLeft", "SmartSensRight", "AutomaticDoorEnabled", "DoorOpeningSide", "DoorOpeningWidth", "DoorKeyLeft", "DoorKeyRight"
        };

        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        /// <value>
        /// The language.
        /// </value>
        public Language Language
        {
            get
            {
                // A null Language column falls back to the balance's system language.
                var language = (Language?)Entity.Language;
                return language ?? PRIRONOR.DaVinci.BusinessLogic.Settings.SystemSettings.Balance.Language;
            }
            set
            {
                // Comparison uses the effective value, so setting the current system default while
                // the column is null leaves the column null, and the user keeps following the
                // system setting.
                var oldValue = Language;
                if (oldValue != value)
                {
                    Entity.Language = (int)value;
                    RegisterChange("Language", oldValue, value);
                }
            }
        }
        #endregion
    }
}
