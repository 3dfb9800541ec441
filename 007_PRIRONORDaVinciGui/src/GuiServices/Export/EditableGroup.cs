using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Export
{
    /// <summary>
    /// Working copy of a user group: name and permissions are changed on the copy and only
    /// Save writes them into the persistent group.
    /// </summary>
    public class EditableGroup : IEditableGroup
    {
        private readonly HashSet<Operation> _permissions;
        private string _name;

        public EditableGroup(IGroup persistentGroup)
        {
            PersistentGroup = persistentGroup;
            _name = persistentGroup.Name;
            _permissions = new HashSet<Operation>(persistentGroup.Permissions);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IGroup PersistentGroup { get; private set; }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public IEnumerable<Operation> Permissions
        {
            get { return _permissions.ToList(); }
        }

        public bool IsNew
        {
            get { return PersistentGroup.IsNew; }
        }

        public bool AllowPermissionModification
        {
            get { return PersistentGroup.AllowPermissionModification; }
        }

        /// <summary>
        /// True when name or permissions differ from the persistent group.
        /// </summary>
        public bool HasChanges
        {
            get { return _name != PersistentGroup.Name || !_permissions.SetEquals(PersistentGroup.Permissions); }
        }

        public void AllowOperation(Operation toAllow)
        {
            if (_permissions.Add(toAllow))
            {
                OnPropertyChanged("Permissions");
            }
        }

        public void DenyOperation(Operation toDeny)
        {
            if (_permissions.Remove(toDeny))
            {
                OnPropertyChanged("Permissions");
            }
        }

        public bool Save()
        {
            PersistentGroup.Name = _name;
            var stored = PersistentGroup.Permissions.ToList();
            foreach (var operation in stored.Where(operation => !_permissions.Contains(operation)))
            {
                PersistentGroup.DenyOperation(operation);
            }

            foreach (var operation in _permissions.Where(operation => !stored.Contains(operation)))
            {
                PersistentGroup.AllowOperation(operation);
            }

            return PersistentGroup.Save();
        }

        /// <summary>
        /// Drops the changes of the copy.
        /// </summary>
        public void Reload()
        {
            Name = PersistentGroup.Name;
            _permissions.Clear();
            _permissions.UnionWith(PersistentGroup.Permissions);
            OnPropertyChanged("Permissions");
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
