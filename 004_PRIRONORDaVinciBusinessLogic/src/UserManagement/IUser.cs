/*
 * A user account with name fields, an active flag, group membership and per-user settings.
 * Permission checks go through IsOperationAllowed, and AllowGroupModification tells whether
 * membership may be changed.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace PRIRONOR.DaVinci.BusinessLogic.UserManagement
{
    public interface IUser : INotifyPropertyChanged
    {
        long UserId { get; }

        string Name { get; set; }

        string FirstName { get; set; }

        string LastName { get; set; }

        bool IsActive { get; set; }

        bool IsNew { get; }

        IEnumerable<IGroup> Groups { get; }

        bool AllowGroupModification { get; }

        void AddGroup(IGroup group);

        void RemoveGroup(IGroup group);

        bool IsOperationAllowed(Operation operation);

        IUserSettings Settings { get; }
    }
}
