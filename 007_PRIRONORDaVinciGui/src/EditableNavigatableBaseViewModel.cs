/*
 * Same editing rules as EditableBaseViewModel, but for a view model that also takes part in
 * navigation through a context and a navigation root. The lock follows the permission service for
 * one operation and is re-checked whenever the current permissions change. CanDelete combines
 * selection with the lock. DeleteRequested is raised on request, and SelectValue passes a chosen
 * value on only when the input is accepted. Dispose removes the permission subscription.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    public abstract class EditableNavigatableBaseViewModel : BaseNavigatableViewModel
    {
        /// <summary>
        /// Left writable so Dispose can clear it after removing the event handler.
        /// </summary>
        private IPermissionService _permissionService;
        private readonly ISelectionService _selectionService;
        private readonly Operation _businessOperation;
        private bool _isSelected;
        private bool _isLocked;
        public event EventHandler DeleteRequested;

        protected EditableNavigatableBaseViewModel(IPermissionService permissionService, ISelectionService selectionService, ITypeDescriptor typeDescriptor, Operation businessOperation, IContext context, INavigationRoot navigationRoot)
            : base(typeDescriptor, context, navigationRoot)
        {
            _businessOperation = businessOperation;
            _permissionService = permissionService;
            _selectionService = selectionService;
            _permissionService.CurrentPermissionsChanged += OnPermissionServiceOnCurrentPermissionsChanged;
            // Sets the starting lock state; later changes arrive through
            // OnPermissionServiceOnCurrentPermissionsChanged.
            IsLocked = !_permissionService.IsPermitted(_businessOperation);
        }

        public bool IsLocked
        {
            get
            {
                return _isLocked;
            }
            private set
            {
                SetPropertyValue(ref _isLocked, value, "IsLocked");
                OnPropertyChanged("CanDelete");
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                SetPropertyValue(ref _isSelected, value, "IsSelected");
                // CanDelete depends on IsSelected, so bindings must be told of it too; IsLocked
                // changes raise their own CanDelete notice.
                OnPropertyChanged("CanDelete");
            }
        }

        public string GroupName
        {
            get
            {
                // Each instance gets its own group name from its hash code, unless two hash codes
                // happen to match.
                return GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public bool CanDelete
        {
            get
            {
                // True only when the item is selected and the operation is permitted; for example,
                // selected but locked gives false.
                return IsSelected && !IsLocked;
            }
        }

        protected void OnDeleteRequested()
        {
            // The handler is read once into a local, so the null check and the call use the same
            // value.
            var handler = DeleteRequested;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected void SelectValue(string title, IEnumerable<string> values, string current, Action<string> callback)
        {
            _selectionService.ShowSelection(title, values, current, (selection, isInputAccepted) =>
            {
                if (isInputAccepted)
                {
                    callback(selection);
                }
            });
        }

        protected override void Dispose(bool disposing)
        {
            // After the first dispose the field is null, so a second call goes straight to the
            // base.
            if (disposing && !IsDisposed && _permissionService != null)
            {
                _permissionService.CurrentPermissionsChanged -= OnPermissionServiceOnCurrentPermissionsChanged;
                _permissionService = null;
            }

            base.Dispose(disposing);
        }

        private void OnPermissionServiceOnCurrentPermissionsChanged(object sender, EventArgs eventArgs)
        {
            // Recomputes the lock from the current permissions, which also updates CanDelete
            // through the IsLocked setter.
            IsLocked = !_permissionService.IsPermitted(_businessOperation);
        }
    }
}
