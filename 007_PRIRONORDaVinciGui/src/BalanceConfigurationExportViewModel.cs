/*
 * Shows a dialog where the user picks which configuration areas to export and hands the chosen
 * areas back through a callback. The static constructor maps the bindable properties once for the
 * type. Entering the context captures the dispatcher and pre-checks each area the user is
 * permitted to export. Each Checked setter keeps the shared `_selectedAreas` collection in step
 * with its flag. `ShowMessageBox` needs an active context and the UI thread, and stores the
 * callback that `HandleCommand` later calls with the chosen workaction and that same collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class BalanceConfigurationExportViewModel : NavigatableViewModel, IBalanceConfigurationExportViewModel
    {
        #region Constructors and Destructor

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static BalanceConfigurationExportViewModel()
        {
            // The descriptor must exist before the mapping calls use it; the mapping runs once for
            // the type and is shared by every instance.
            TypeDescriptor = GetTypeDescriptor<BalanceConfigurationExportViewModel>();

            MapOneWayProperties();
            MapTwoWayProperties();
        }

        /// <summary>
        /// One-way mappings supply only a getter, so the view can read the commands and
        /// availability flags but cannot write them.
        /// </summary>
        private static void MapOneWayProperties()
        {
            TypeDescriptor.MapProperty("CancelCommand", vm => vm.CancelCommand);
            TypeDescriptor.MapProperty("BackCommand", vm => vm.BackCommand);
            TypeDescriptor.MapProperty("ConfirmCommand", vm => vm.ConfirmCommand);

            TypeDescriptor.MapProperty("IsBalanceSettingsAvailable", vm => vm.IsBalanceSettingsAvailable);
            TypeDescriptor.MapProperty("IsMethodsAvailable", vm => vm.IsMethodsAvailable);
            TypeDescriptor.MapProperty("IsTestsAndWeightsAvailable", vm => vm.IsTestsAndWeightsAvailable);
            TypeDescriptor.MapProperty("IsUserManagementAvailable", vm => vm.IsUserManagementAvailable);
        }

        /// <summary>
        /// Two-way mappings add a setter, so checkbox changes from the view go through the property
        /// setters and thereby through `UpdateSelectedAreas`.
        /// </summary>
        private static void MapTwoWayProperties()
        {
            TypeDescriptor.MapProperty("IsBalanceSettingsChecked", vm => vm.IsBalanceSettingsChecked, (vm, value) => vm.IsBalanceSettingsChecked = value);
            TypeDescriptor.MapProperty("IsMethodsChecked", vm => vm.IsMethodsChecked, (vm, value) => vm.IsMethodsChecked = value);
            TypeDescriptor.MapProperty("IsTestsAndWeightsChecked", vm => vm.IsTestsAndWeightsChecked, (vm, value) => vm.IsTestsAndWeightsChecked = value);
            TypeDescriptor.MapProperty("IsUserManagementChecked", vm => vm.IsUserManagementChecked, (vm, value) => vm.IsUserManagementChecked = value);
        }

        public BalanceConfigurationExportViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // Confirm reports `Workaction.Next`; all three commands go through `HandleCommand`,
            // which does nothing until `ShowMessageBox` has stored a callback.
            ConfirmCommand = new RelayCommand(() => HandleCommand(Workaction.Next));
            BackCommand = new RelayCommand(() => HandleCommand(Workaction.Back));
            CancelCommand = new RelayCommand(() => HandleCommand(Workaction.Cancel));
        }

        #endregion

        #region Overridden Methods

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // `ReleaseResources` clears the dispatcher on leave, so it is picked up again on each
            // entry; `ShowMessageBox` refuses to run while it is null.
            if (_dispatcher == null)
            {
                _dispatcher = Application.Current.Dispatcher;
            }

            UpdateAreasVisibility();

            // `IsAnyItemSelected` has no backing field, and setters raise its notification only
            // when a flag actually changes, so entry raises it explicitly.
            OnPropertyChanged("IsAnyItemSelected");
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Clearing the callback here makes any command fired after leaving a no-op.
            ReleaseResources();
            HideView(ViewKeys.BalanceConfigurationExport);
        }

        private void UpdateAreasVisibility()
        {
            // The collection is created on the first entry and reused afterwards; clearing it
            // makes every entry rebuild the selection from the current permissions.
            if (_selectedAreas == null)
            {
                _selectedAreas = new Collection<ConfigurationArea>();
            }

            _selectedAreas.Clear();

            // Each area starts checked exactly when it is permitted. The Checked setters call
            // `UpdateSelectedAreas` before their equality check, so the cleared collection is
            // refilled even if a flag already held that value. Example: permissions for balance
            // and methods, none for tests, on an XSR terminal gives `[BalanceSettings,
            // MethodSettings]` and `IsAnyItemSelected` true.
            IsBalanceSettingsAvailable = TransferHelper.HasUserImportExportPermissions(ConfigurationArea.BalanceSettings);
            IsBalanceSettingsChecked = IsBalanceSettingsAvailable;

            IsMethodsAvailable = TransferHelper.HasUserImportExportPermissions(ConfigurationArea.MethodSettings);
            IsMethodsChecked = IsMethodsAvailable;

            IsTestsAndWeightsAvailable = TransferHelper.HasUserImportExportPermissions(ConfigurationArea.TestSettings);
            IsTestsAndWeightsChecked = IsTestsAndWeightsAvailable;

            // User management additionally requires that the terminal is not an XSR terminal,
            // whatever the permission says.
            IsUserManagementAvailable = !TypeDataSettings.IsXsrTerminal && TransferHelper.HasUserImportExportPermissions(ConfigurationArea.UserManagementSettings);
            IsUserManagementChecked = IsUserManagementAvailable; 
        }
        #endregion

        #region Public Interface

        public void ShowMessageBox(Action<Workaction, IEnumerable<ConfigurationArea>> hideCallback)
        {
            // The checks run in order: disposed, then context active (dispatcher set in
            // `OnEnterContext`), then calling thread. The callback is stored only after all of
            // them pass.
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            if (_dispatcher == null)
            {
                throw new InvalidOperationException("Context must be active before calling ShowMessageBox");
            }

            if (!_dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Must be called on UI thread");
            }
            _hideCallback = hideCallback;

            ShowView(ViewKeys.BalanceConfigurationExport, new NavigationTicket());
        }

        public void HideMessageBox()
        {
            // A null dispatcher means the context was never entered or has been left or disposed,
            // since `ReleaseResources` clears it. In those cases hiding quietly does nothing, so a
            // disposed instance returns here.
            if (_dispatcher == null)
            {
                return;
            }

            if (!_dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Must be called on UI thread");
            }

            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            HideView(ViewKeys.BalanceConfigurationExport);
            LeaveContext();
        }

        #endregion

        #region Private Interface
        /// <summary>
        /// For Back the context stays active, so the dialog keeps its callback and selection. Next
        /// and Cancel leave the context after reporting.
        /// </summary>
        private void HandleCommand(Workaction workaction)
        {
            if (_hideCallback == null)
            {
                return;
            }

            // The callback receives the live `_selectedAreas` instance, not a copy, so later
            // checkbox changes and the `Clear` on the next entry also alter what the receiver
            // holds.
            _hideCallback(workaction, _selectedAreas);

            if (workaction != Workaction.Back)
            {
                LeaveContext();
            }
        }

        private void ReleaseResources()
        {
            _dispatcher = null;
            _hideCallback = null;
        }
        #endregion
        #region DisposableBase Members

        protected override void Dispose(bool disposing)
        {
            // The `_disposed` guard makes release happen at most once, while the base `Dispose` is
            // still called on every invocation.
            if (disposing && !_disposed)
            {
                _disposed = true;
                ReleaseResources();
            }

            base.Dispose(disposing);
        }

        #endregion
        #region MessageBoxViewModelBase Members

        /// <summary>
        /// The label is translated on every read, so it follows the current language.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static.")]
        public string ConfirmText { get { return LocalizationHelper.Translate("{GlobalMessageBoxWorkactionExport}"); } }

        #endregion

        #region Properties

        public ICommand BackCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand ConfirmCommand { get; set; }

        public bool IsBalanceSettingsChecked
        {
            get { return _isBalanceSettingsChecked; }
            set
            {
                // Syncing before the early return keeps the collection correct when the flag is
                // set to its current value after `UpdateAreasVisibility` cleared the list.
                UpdateSelectedAreas(ConfigurationArea.BalanceSettings, value);
                if (_isBalanceSettingsChecked == value) return;
                _isBalanceSettingsChecked = value;
                OnPropertyChanged("IsBalanceSettingsChecked");
                // `IsAnyItemSelected` is computed from all four flags, so any flag change must
                // notify it as well.
                OnPropertyChanged("IsAnyItemSelected");
            }
        }

        public bool IsBalanceSettingsAvailable
        {
            get { return _isBalanceSettingsAvailable; }
            // Availability is set only from permissions in `UpdateAreasVisibility`; the view reads
            // it through the one-way mapping.
            private set
            {
                if (_isBalanceSettingsAvailable == value) return;
                _isBalanceSettingsAvailable = value;
                OnPropertyChanged("IsBalanceSettingsAvailable");
            }
        }

        public bool IsUserManagementChecked
        {
            get { return _isUserManagementChecked; }
            set
            {
                UpdateSelectedAreas(ConfigurationArea.UserManagementSettings, value);
                if (_isUserManagementChecked == value) return;
                _isUserManagementChecked = value;
                OnPropertyChanged("IsUserManagementChecked");
                OnPropertyChanged("IsAnyItemSelected");
            }
        }

        public bool IsUserManagementAvailable
        {
            get { return _isUserManagementAvailable; }
            private set
            {
                if (_isUserManagementAvailable == value) return;
                _isUserManagementAvailable = value;
                OnPropertyChanged("IsUserManagementAvailable");
            }
        }     

        public bool IsMethodsChecked
        {
            get { return _isMethodsChecked; }
            set
            {
                UpdateSelectedAreas(ConfigurationArea.MethodSettings, value);
                if (_isMethodsChecked == value) return;
                _isMethodsChecked = value;
                OnPropertyChanged("IsMethodsChecked");
                OnPropertyChanged("IsAnyItemSelected");
            }
        }

        public bool IsMethodsAvailable
        {
            get { return _isMethodsAvailable; }
            private set
            {
                if (_isMethodsAvailable == value) return;
                _isMethodsAvailable = value;
                OnPropertyChanged("IsMethodsAvailable");
            }
        }

        public bool IsTestsAndWeightsChecked
        {
            get { return _isTestsAndWeightsChecked; }
            set
            {
                UpdateSelectedAreas(ConfigurationArea.TestSettings, value);
                if (_isTestsAndWeightsChecked == value) return;
                _isTestsAndWeightsChecked = value;
                OnPropertyChanged("IsTestsAndWeightsChecked");
                OnPropertyChanged("IsAnyItemSelected");
            }
        }

        public bool IsTestsAndWeightsAvailable
        {
            get { return _isTestsAndWeightsAvailable; }
            private set
            {
                if (_isTestsAndWeightsAvailable == value) return;
                _isTestsAndWeightsAvailable = value;
                OnPropertyChanged("IsTestsAndWeightsAvailable");
            }
        }

        /// <summary>
        /// The `Contains` checks keep each area in the list at most once, and adding or removing
        /// twice is harmless. Areas appear in the order they were checked, so an area re-checked by
        /// the user goes to the end. The collection must already exist, which entering the context
        /// guarantees.
        /// </summary>
        private void UpdateSelectedAreas(ConfigurationArea area, bool value)
        {
            if (value)
            {
                if (!_selectedAreas.Contains(area))
                {
                    _selectedAreas.Add(area);
                }
            }
            else
            {
                if (_selectedAreas.Contains(area))
                {
                    _selectedAreas.Remove(area);
                }
            }
        }

        /// <summary>
        /// The result is derived from the flags rather than the collection; the two agree because
        /// every Checked setter updates both.
        /// </summary>
        public bool IsAnyItemSelected
        {
            get { return IsBalanceSettingsChecked || IsMethodsChecked || IsTestsAndWeightsChecked || IsUserManagementChecked; }
        }
        #endregion

        #region Fields
        private static readonly ITypeDescriptor<BalanceConfigurationExportViewModel> TypeDescriptor;
        
        private bool _disposed;

        private Dispatcher _dispatcher;
        private Collection<ConfigurationArea> _selectedAreas;
        /// <summary>
        /// Set by `ShowMessageBox` and cleared on leave or dispose; while it is null, every command
        /// does nothing.
        /// </summary>
        private Action<Workaction, IEnumerable<ConfigurationArea>> _hideCallback;

        private bool _isBalanceSettingsChecked;
        private bool _isBalanceSettingsAvailable;

        private bool _isUserManagementChecked;
        private bool _isUserManagementAvailable;

        private bool _isMethodsChecked;
        private bool _isMethodsAvailable;

        private bool _isTestsAndWeightsChecked;
        private bool _isTestsAndWeightsAvailable;
        #endregion
    }
}
