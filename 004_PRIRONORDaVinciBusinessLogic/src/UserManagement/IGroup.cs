using System.Collections.Generic;
using System.ComponentModel;

namespace PRIRONOR.DaVinci.BusinessLogic.UserManagement
{
    /// <summary>
    /// A permission group; changes take effect through Save.
    /// </summary>
    public interface IGroup : INotifyPropertyChanged
    {
        string Name { get; set; }

        IEnumerable<Operation> Permissions { get; }

        /// <summary>
        /// IsNew is read-only and set by the implementation.
        /// </summary>
        bool IsNew { get; }

        bool AllowPermissionModification { get; }

        // Void should be returned here as AuthenticationService.Save() throws an Exception if it fails
        void AllowOperation(Operation toAllow);

        // Void should be returned here as AuthenticationService.Save() throws an Exception if it fails
        void DenyOperation(Operation toDeny);

        // If this returns false, you should disable any change on groups and users && Content of GUI Controllist/IUserAdministration
        bool Save();
    }
}
