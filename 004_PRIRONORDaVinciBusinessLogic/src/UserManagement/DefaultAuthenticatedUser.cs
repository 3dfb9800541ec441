/*
 * Provides two fixed, process-wide user objects for LabX and for the local operator. Both are
 * built once as static instances through the private constructor, so every caller shares the same
 * object. They allow every operation, belong to no group and throw when groups are added or
 * removed. LocalUser hands out its instance only while user management is switched off in the
 * system settings, and null otherwise.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using System.Runtime.CompilerServices;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.UserManagement
{
    public class DefaultAuthenticatedUser : IUser, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared empty read-only group list that Groups returns for both instances.
        /// </summary>
        private static readonly IEnumerable<IGroup> EmptyList = new ReadOnlyCollection<IGroup>(new IGroup[0]);
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly IUser DefaultLabXUser = new DefaultAuthenticatedUser(-2, "LabXUser");
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly IUser DefaultLocalUser = new DefaultAuthenticatedUser(-1, string.Empty);

        private DefaultAuthenticatedUser(long userId, string name)
        {
            // A null name throws here, which is why the local user is given an empty string.
            this.Name = ParameterHelper.ThrowIfNull(name, "name");
            UserId = userId;
        }

        public long UserId { get; private set; }
        public string Name { get; set; }

        public string FirstName
        {
            get { return string.Empty; }
            set { }
        }
        public string LastName
        {
            // LastName mirrors Name, so for the LabX user it reads "LabXUser" while FirstName
            // stays empty.
            get { return Name; }
            set { }
        }

        public IEnumerable<IGroup> Groups
        {
            get { return EmptyList; }
        }

        public bool IsActive
        {
            get { return true; }
            set { }
        }

        public bool IsNew
        {
            get { return false; }
        }

        public bool AllowGroupModification { get { return false; } }

        public void AddGroup(IGroup group)
        {
            throw new InvalidOperationException();
        }

        public void RemoveGroup(IGroup group)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Returns true for every operation, so no permission check can block these users.
        /// </summary>
        public bool IsOperationAllowed(Operation operation)
        {
            return true;
        }

        public IUserSettings Settings { get { return null; } }

        public static IUser LabXUser
        {
            get { return DefaultLabXUser; }
        }

        public static IUser LocalUser
        {
            get
            {
                // With user management enabled this yields null, so callers must check the result
                // before use.
                var user = SystemSettings.Security.UserManagementEnabled
                               ? null
                               : DefaultLocalUser;
                return user;
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
