using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Gui.GuiServices.Export;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// One user group in the user management group list. The group is edited on a working copy;
    /// OnApplyChanges stores it, OnReload drops the edits.
    /// </summary>
    public class SettingsGroupViewModel : NestedSettingsViewModelBase
    {
        private static readonly ITypeDescriptor<SettingsGroupViewModel> TypeDescriptor;

        private readonly EditableGroup _group;
        private bool _isChecked;
        private bool _disposed;

        static SettingsGroupViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<SettingsGroupViewModel>();
            TypeDescriptor.MapProperty("GroupName", vm => vm.GroupName, (vm, value) => vm.GroupName = value);
            TypeDescriptor.MapProperty("IsChecked", vm => vm.IsChecked, (vm, value) => vm.IsChecked = value);
            TypeDescriptor.MapProperty("HasChanges", vm => vm.HasChanges);
        }

        public SettingsGroupViewModel(IGroup group, INavigationRoot navigationRoot)
            : base(TypeDescriptor, navigationRoot)
        {
            _group = new EditableGroup(group);
            _group.PropertyChanged += OnGroupPropertyChanged;
        }

        public IEditableGroup Group
        {
            get { return _group; }
        }

        public string GroupName
        {
            get { return _group.Name; }
            set { _group.Name = value; }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    OnPropertyChanged("IsChecked");
                }
            }
        }

        protected override void ApplyChanges()
        {
            _group.Save();
        }

        protected override void Reload()
        {
            _group.Reload();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;
                _group.PropertyChanged -= OnGroupPropertyChanged;
            }

            base.Dispose(disposing);
        }

        private void OnGroupPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            HasChanges = _group.HasChanges;
            if (e.PropertyName == "Name")
            {
                OnPropertyChanged("GroupName");
            }
        }
    }
}
