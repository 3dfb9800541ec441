using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Gui.GuiServices.Export;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.BaseFramework.Ioc;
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

        /// <summary>
        /// The rights the group page offers (the operations the group report prints), by the names
        /// its check boxes bind; each is labelled with the text UserManagementGroup and that name.
        /// </summary>
        private static readonly Dictionary<string, Operation> Rights = new Dictionary<string, Operation>
        {
            { "IsBlockUnblockBalanceEnabled", Operation.BlockUnblockBalance },
            { "IsMethodEditingEnabled", Operation.ConfigureMethods },
            { "IsOverwriteResultEnabled", Operation.ExcludeOverwriteResult },
            { "IsCancelTaskEnabled", Operation.CancelTask },
            { "IsConfigureDosingHeadEnabled", Operation.ConfigureDosingHead },
            { "IsBatchStatisticsResetEnabled", Operation.ResetBatchStatistics },
            { "IsConfigureSystemEnabled", Operation.ConfigureSystem },
            { "IsUserManagementEditingEnabled", Operation.ConfigureUserManagement },
            { "IsExecuteServiceEnabled", Operation.ExecuteService },
            { "IsExternalAdjustmentEnabled", Operation.ExecuteExternalAdjustments },
            { "IsAuditTrailEnabled", Operation.ViewAuditTrail },
            { "IsTestEditingEnabled", Operation.ConfigureRoutineTests },
            { "IsTestExecutingEnabled", Operation.ExecuteRoutineTests }
        };

        private readonly EditableGroup _group;
        private bool _isChecked;
        private bool _disposed;

        static SettingsGroupViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<SettingsGroupViewModel>();
            TypeDescriptor.MapProperty("GroupName", vm => vm.GroupName, (vm, value) => vm.GroupName = value);
            TypeDescriptor.MapProperty("IsChecked", vm => vm.IsChecked, (vm, value) => vm.IsChecked = value);
            TypeDescriptor.MapProperty("HasChanges", vm => vm.HasChanges);
            foreach (var right in Rights.Keys)
            {
                TypeDescriptor.MapProperty(right, vm => vm._group.Permissions.Contains(Rights[right]), (vm, value) => vm.SetRight(right, value));
            }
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
            set
            {
                // The name is checked as the group name text box's validator checks it: a name it
                // refuses (taken, badly spaced) shows the validation message and is not taken. A
                // stored group keeps its name (the validation takes names of new groups only).
                if (_group.IsNew && GuiValidationHelper.ValidateGroupName(_group.PersistentGroup, value, false))
                {
                    _group.Name = value;
                }
                else
                {
                    OnPropertyChanged("GroupName");
                }
            }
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

        /// <summary>
        /// Allows or denies the right on the working copy; a change the validation refuses is
        /// shown in a message box and the check box goes back.
        /// </summary>
        private void SetRight(string right, bool isAllowed)
        {
            var message = isAllowed ? UserManagementValidation.ValidateAllowOperation(_group, Rights[right])
                                    : UserManagementValidation.ValidateDenyOperation(_group, Rights[right]);
            if (!string.IsNullOrEmpty(message))
            {
                ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(
                    LocalizationHelper.Translate("{UserManagementDeleteGroupFailureMessageBoxTitle}"), MessageBoxIcon.Critical, null, new[] { Workaction.Close }, message);
                OnPropertyChanged(right);
            }
            else if (isAllowed)
            {
                _group.AllowOperation(Rights[right]);
            }
            else
            {
                _group.DenyOperation(Rights[right]);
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

            if (e.PropertyName == "Permissions")
            {
                foreach (var right in Rights.Keys)
                {
                    OnPropertyChanged(right);
                }
            }
        }
    }
}
