/*
 * A view model for one group's membership checkbox in a user's settings. Both constructors store
 * the group and user, take the initial selection from the user's groups and call ReloadAll, which
 * runs on the dispatcher thread to fill the translated name, the selection and the permission
 * flag. Changing IsSelected runs an add or remove check in UserManagementValidation and commits
 * the new value at once. A returned message opens a message box whose close callback reverts the
 * value; otherwise a setting change is reported. Dispose drops the group and user references.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

#endregion

namespace PRIRONOR.DaVinci.Gui
{
    public class SettingsGroupAssignmentViewModel : NestedSettingsViewModelBase
    {
        /// <summary>
        /// Captured at construction so that ReloadAll can detect calls from other threads and
        /// marshal them onto this dispatcher.
        /// </summary>
        private readonly Dispatcher _dispatcher;

        /// <summary>
        /// Guards Dispose so that ReleaseResources runs at most once.
        /// </summary>
        private volatile bool _disposed;
        private bool _isSelected;

        private string _groupName;

        private bool _hasModifyUserManagementPermission;

        /// <summary>
        /// The sibling view models, used to collect the groups that are currently checked when a
        /// removal is validated; null when the three-argument constructor is used.
        /// </summary>
        private Collection<INestedSettingsViewModel> _allGroupViewModels;

        #region Type descriptor

        /// <summary>
        /// Built once per type and handed to the base class; it maps the property names below to
        /// their getters and setters.
        /// </summary>
        private static readonly ITypeDescriptor<SettingsGroupAssignmentViewModel> TypeDescriptor;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static SettingsGroupAssignmentViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<SettingsGroupAssignmentViewModel>();

            // Mapped with a getter only, so this flag can be read through the descriptor but not
            // set through it.
            TypeDescriptor.MapProperty<bool>("HasModifyUserManagementPermission", vm => vm.HasModifyUserManagementPermission);

            // IsSelected
            TypeDescriptor.MapProperty("IsSelected", vm => vm.IsSelected, (vm, value) => vm.IsSelected = value);

            // GroupName
            TypeDescriptor.MapProperty("GroupName", vm => vm.GroupName, (vm, value) => vm.GroupName = value);
        }

        #endregion

        /// <summary>
        ///   Initializes a new instance of the <see cref = "SettingsGroupAssignmentViewModel" /> class.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public SettingsGroupAssignmentViewModel(IGroup group, IUser user,
            Collection<INestedSettingsViewModel> groups,
            INavigationRoot navigationRoot) : base(TypeDescriptor, navigationRoot)
        {
            // Application.Current must be non-null here, so instances can only be created inside a
            // running application.
            _dispatcher = Application.Current.Dispatcher;

            _allGroupViewModels = groups;
            Group = group;
            User = user;
            if (user != null)
            {
                // Set before ReloadAll because ReloadAll may be deferred to the dispatcher when
                // called off its thread.
                _isSelected = user.Groups.Contains(group);
            }

            ReloadAll();
        }


        /// <summary>
        ///   Initializes a new instance of the <see cref = "SettingsGroupAssignmentViewModel" /> class.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public SettingsGroupAssignmentViewModel(IGroup group, IUser user,
            INavigationRoot navigationRoot) : base(TypeDescriptor, navigationRoot)
        {
            _dispatcher = Application.Current.Dispatcher;

            Group = group;
            User = user;
            if (user != null)
            {
                _isSelected = user.Groups.Contains(group);
            }

            ReloadAll();
        }

        /// <summary>
        ///   Gets the group.
        /// </summary>
        /// <value>The group.</value>
        public IGroup Group { get; private set; }

        /// <summary>
        ///   Gets a value indicating whether this instance is selected.
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Returning on an unchanged value keeps validation and the message box from
                // running again when the view echoes the same value back.
                if (_isSelected == value)
                {
                    return;
                }

                // The query is deferred; if the validator enumerates it, this group still counts
                // as selected because _isSelected changes only afterwards.
                IEnumerable<IGroup> selectedGroups = null;
                if (_allGroupViewModels != null)
                {
                    selectedGroups =
                        _allGroupViewModels.OfType<SettingsGroupAssignmentViewModel>()
                            .Where(vm => vm.IsSelected)
                            .Select(vm => vm.Group);
                }

                // Checking a box validates an add. Unchecking one validates a remove, passing the
                // siblings' checked groups when the collection exists and using the two-argument
                // overload otherwise.
                var extraMessage = value ? UserManagementValidation.ValidateAddUserGroup(User, Group) :
                    selectedGroups != null ? UserManagementValidation.ValidateRemoveUserGroup(User, Group, selectedGroups)
                    : UserManagementValidation.ValidateRemoveUserGroup(User, Group);

                // The value is committed before any message is shown, so the checkbox first shows
                // the change and is rolled back only when the box closes.
                _isSelected = value;
                OnPropertyChanged("IsSelected");

                if (!string.IsNullOrEmpty(extraMessage))
                {
                    var messageBoxService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();

                    messageBoxService.ShowExtraSmallMessageBox(
                        LocalizationHelper.Translate("{UserManagementDeleteGroupFailureMessageBoxTitle}"),
                        MessageBoxIcon.Critical,
                        null,
                        new[] { Workaction.Close },
                        extraMessage,
                        r =>
                        {
                            // Writes the field directly rather than through the setter, so the
                            // revert is not validated again and raises no setting change.
                            _isSelected = !value;
                            OnPropertyChanged("IsSelected");
                        }
                        );
                }
                else
                {
                    // Only changes that pass validation are reported as a setting change.
                    OnSettingChanged("IsSelected");
                }
            }
        }

        /// <summary>
        ///   Gets a value indicating whether this instance has modify user management permission.
        /// </summary>
        /// <value><c>true</c> if this instance has modify user management permission; otherwise, <c>false</c>.</value>
        public bool HasModifyUserManagementPermission
        {
            get { return _hasModifyUserManagementPermission; }
            set
            {
                if (_hasModifyUserManagementPermission == value)
                {
                    return;
                }

                _hasModifyUserManagementPermission = value;
                OnPropertyChanged("HasModifyUserManagementPermission");
            }
        }

        /// <summary>
        ///   Gets or sets the name of the group.
        /// </summary>
        /// <value>The name of the group.</value>
        public string GroupName
        {
            get { return _groupName; }
            set
            {
                // A null or equal value is skipped; plain string equality is used, so only a
                // different text counts as a change.
                if (_groupName == value)
                {
                    return;
                }

                _groupName = value;
                // Reported as a setting change only; ReloadAll writes _groupName directly and
                // announces it with its general property notification.
                OnSettingChanged("GroupName");
            }
        }

        /// <summary>
        ///   Gets the user.
        /// </summary>
        /// <value>The user.</value>
        public IUser User { get; private set; }

        /// <summary>
        ///   Refreshes the data.
        /// </summary>
        private void ReloadAll()
        {
            // On the dispatcher thread the data is loaded immediately. From any other thread the
            // method re-queues itself asynchronously, so the caller returns before the values are
            // refreshed.
            if (_dispatcher.CheckAccess())
            {
                if (Group != null)
                {
                    // The group's Name is passed through the translator, so the displayed name
                    // comes from localization when a matching entry exists.
                    _groupName = LocalizationHelper.Translate(Group.Name);

                    if (User != null)
                    {
                        _isSelected = User.Groups.Contains(Group);
                    }
                }

                if (User != null)
                {
                    // Queried only when a user is present; without a user the flag keeps its
                    // previous value, false by default.
                    _hasModifyUserManagementPermission =
                        ServiceLocator.Default.GetInstance<IPermissionService>()
                            .IsPermitted(Operation.UserManagementModifyUserRoleAssignments);
                }
                // A null property name is the INotifyPropertyChanged convention for "all
                // properties changed", which refreshes every binding at once.
                OnPropertyChanged(null);
            }
            else
            {
                _dispatcher.BeginInvoke((Action)ReloadAll);
            }
        }

        /// <summary>
        ///   Applies the changes.
        /// </summary>
        protected override void ApplyChanges()
        {
        }

        /// <summary>
        ///   Reloads this instance.
        /// </summary>
        protected override void Reload()
        {
            ReloadAll();
        }

        /// <summary>
        ///   Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name = "disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the managed path releases references, and only on the first call; the base
            // class is still called every time.
            if (disposing && !_disposed)
            {
                ReleaseResources();
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        ///   Releases the resources.
        /// </summary>
        private void ReleaseResources()
        {
            // Dropping the references lets the group and user be collected even if this view model
            // is still reachable.
            Group = null;
            User = null;
        }
    }
}
