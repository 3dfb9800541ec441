/*
 * Hosts the system settings screen. Five mutually exclusive area flags (balance, modules dosing,
 * interfaces, peripherals, services) are bound to the view, and the settings scope is navigated to
 * the matching child context. When the view sets a flag to true, its setter asks the settings GUI
 * service to show that area. Selection is applied through UpdateSelectedArea, either on entry or
 * from the service's AreaSelectionChanged event; it rewrites all five flags, records the area and
 * navigates when the area changed. OnEnterContext resolves the services, subscribes to their
 * events and computes the blocked, permission and dosing-visibility state. OnLeaveContext and
 * Dispose undo this, so the commands and area requests rely on the services that exist only
 * between entering and leaving.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.ResourceManagement;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.Printing;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings;
    using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.BusinessLogic.Utilities;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices;
    using PRIRONOR.DaVinci.Devices.Bridge;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    public class SystemSettingsHostViewModel : NavigatableViewModel
    {
        #region Static members

        /// <summary>
        /// One descriptor is shared by all instances; the static constructor registers each
        /// bindable property by name on it.
        /// </summary>
        private static readonly ITypeDescriptor<SystemSettingsHostViewModel> TypeDescriptor = GetTypeDescriptor<SystemSettingsHostViewModel>();

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static SystemSettingsHostViewModel()
        {
            // Only the five selection flags get setters here, so the view can write them; every
            // other mapped property is read-only for bindings.
            TypeDescriptor.MapProperty("IsBalanceSelected", (vm) => vm.IsBalanceSelected, (vm, value) => vm.IsBalanceSelected = value);
            TypeDescriptor.MapProperty("IsModulesDosingSelected", (vm) => vm.IsModulesDosingSelected, (vm, value) => vm.IsModulesDosingSelected = value);
            TypeDescriptor.MapProperty("IsInterfacesSelected", (vm) => vm.IsInterfacesSelected, (vm, value) => vm.IsInterfacesSelected = value);
            TypeDescriptor.MapProperty("IsPeripheralsSelected", (vm) => vm.IsPeripheralsSelected, (vm, value) => vm.IsPeripheralsSelected = value);
            TypeDescriptor.MapProperty("IsServicesSelected", (vm) => vm.IsServicesSelected, (vm, value) => vm.IsServicesSelected = value);
            TypeDescriptor.MapProperty("CannotConfigureSystem", (vm) => vm.CannotConfigureSystem);
            TypeDescriptor.MapProperty("IsBalanceBlocked", (vm) => vm.IsBalanceBlocked);
            TypeDescriptor.MapProperty("IsModulesDosingVisible", (vm) => vm.IsModulesDosingVisible);
            TypeDescriptor.MapProperty("IsSelectedContentPersistableOnRootLevel", (vm) => vm.IsSelectedContentPersistableOnRootLevel);
            TypeDescriptor.MapProperty("ExitCommand", (vm) => vm.ExitCommand);
            TypeDescriptor.MapProperty("AddPeripheralCommand", (vm) => vm.AddPeripheralCommand);
            TypeDescriptor.MapProperty("PrintSettingsCommand", (vm) => vm.PrintSettingsCommand);
            TypeDescriptor.MapProperty("FinishedCommand", (vm) => vm.FinishedCommand);
            TypeDescriptor.MapProperty("MoreCommand", (vm) => vm.MoreCommand);
        }
        #endregion

        #region Private members

        /// <summary>
        /// Guards Dispose so that leaving the navigation context and releasing resources happen
        /// only once.
        /// </summary>
        private volatile bool _disposed;
        private bool _isBalanceSelected;
        private bool _isModulesDosingSelected;
        private bool _isModulesDosingVisible;
        private bool _isInterfacesSelected;
        private bool _isPeripheralsSelected;
        private bool _isServicesSelected;
        /// <summary>
        /// Last area applied by UpdateSelectedArea, and None after leaving the context.
        /// RequestShowArea compares against it to skip redundant requests.
        /// </summary>
        private SystemSettingsArea _selectedArea;
        private bool _cannotConfigureSystem;
        private bool _isBalanceBlocked;
        private bool _isSelectedContentPersistableOnRootLevel;

        private readonly IScreenInfoService _screenInfoService;
        private readonly IBridgeInfo _bridgeInfo;
        /// <summary>
        /// This and the next three fields are resolved in OnEnterContext and set to null in
        /// ReleaseResources, so they hold values only while the context is entered.
        /// </summary>
        private ISystemSettingsGuiService _systemSettingsGuiService;
        private IResourceManager<IStaticDetectionService> _staticDetectionServiceResourceManager;
        private IList<IOptionalModuleProvider> _optionalModuleProviders;
        private IPermissionService _permissionService;

        #endregion

        #region Construction

        /// <summary>
        /// Only validates the two injected dependencies and creates the commands; the other
        /// services are resolved later, on each entry.
        /// </summary>
        public SystemSettingsHostViewModel(IContext context, INavigationRoot navigationRoot, IScreenInfoService screenInfoService, IBridgeInfo bridgeInfo)
            : base(TypeDescriptor, context, navigationRoot)
        {
            _screenInfoService = ParameterHelper.ThrowIfNull(screenInfoService, "screenInfoService");
            _bridgeInfo = ParameterHelper.ThrowIfNull(bridgeInfo, "bridgeInfo");

            ExitCommand = new RelayCommand(HandleExitCommand);
            AddPeripheralCommand = new RelayCommand(HandleAddPeripheralCommand);
            PrintSettingsCommand = new RelayCommand(HandlePrintSettingsCommand);
            FinishedCommand = new RelayCommand(HandleFinishedCommand);
            MoreCommand = new RelayCommand(HandleMoreCommand);
        }

        #endregion

        #region Public interface implementation

        public bool IsBalanceSelected
        {
            get
            {
                return _isBalanceSelected;
            }

            set
            {
                // The equality guard stops repeated change notifications. It also keeps
                // UpdateSelectedArea from triggering work when it writes a value the flag already
                // has.
                if (_isBalanceSelected == value)
                {
                    return;
                }

                _isBalanceSelected = value;
                OnPropertyChanged("IsBalanceSelected");

                // Only a change to true requests an area; a change to false, as when
                // UpdateSelectedArea clears the other flags, just notifies. Setting a flag does
                // not clear the others itself; that happens once the selection comes back through
                // UpdateSelectedArea.
                if (_isBalanceSelected)
                {
                    RequestShowArea(SystemSettingsArea.Balance);
                }
            }
        }

        public bool IsModulesDosingSelected
        {
            get
            {
                return _isModulesDosingSelected;
            }

            set
            {
                if (_isModulesDosingSelected == value)
                {
                    return;
                }

                _isModulesDosingSelected = value;
                OnPropertyChanged("IsModulesDosingSelected");

                if (_isModulesDosingSelected)
                {
                    RequestShowArea(SystemSettingsArea.ModulesDosing);
                }
            }
        }

        public bool IsInterfacesSelected
        {
            get
            {
                return _isInterfacesSelected;
            }

            set
            {
                if (_isInterfacesSelected == value)
                {
                    return;
                }

                _isInterfacesSelected = value;
                OnPropertyChanged("IsInterfacesSelected");

                if (_isInterfacesSelected)
                {
                    RequestShowArea(SystemSettingsArea.Interfaces);
                }
            }
        }

        public bool IsPeripheralsSelected
        {
            get
            {
                return _isPeripheralsSelected;
            }

            set
            {
                if (_isPeripheralsSelected == value)
                {
                    return;
                }

                _isPeripheralsSelected = value;
                OnPropertyChanged("IsPeripheralsSelected");

                if (_isPeripheralsSelected)
                {
                    RequestShowArea(SystemSettingsArea.Peripherals);
                }
            }
        }

        public bool IsServicesSelected
        {
            get
            {
                return _isServicesSelected;
            }

            set
            {
                if (_isServicesSelected == value)
                {
                    return;
                }

                _isServicesSelected = value;
                OnPropertyChanged("IsServicesSelected");

                if (_isServicesSelected)
                {
                    RequestShowArea(SystemSettingsArea.Services);
                }
            }
        }

        /// <summary>
        /// Recomputed from the permission service on entry and whenever the current permissions
        /// change.
        /// </summary>
        public bool CannotConfigureSystem
        {
            get
            {
                return _cannotConfigureSystem;
            }

            private set
            {
                if (_cannotConfigureSystem != value)
                {
                    _cannotConfigureSystem = value;
                    OnPropertyChanged("CannotConfigureSystem");
                }
            }
        }

        /// <summary>
        /// True whenever the application's block state is anything other than Unblocked.
        /// </summary>
        public bool IsBalanceBlocked
        {
            get
            {
                return _isBalanceBlocked;
            }

            private set
            {
                if (_isBalanceBlocked != value)
                {
                    _isBalanceBlocked = value;
                    OnPropertyChanged("IsBalanceBlocked");
                }
            }
        }

        public bool IsModulesDosingVisible
        {
            get
            {
                return _isModulesDosingVisible;
            }

            private set
            {
                if (_isModulesDosingVisible != value)
                {
                    _isModulesDosingVisible = value;
                    OnPropertyChanged("IsModulesDosingVisible");
                }
            }
        }

        /// <summary>
        /// True only while modules dosing or services is the selected area.
        /// </summary>
        public bool IsSelectedContentPersistableOnRootLevel
        {
            get
            {
                return _isSelectedContentPersistableOnRootLevel;
            }

            private set
            {
                if (_isSelectedContentPersistableOnRootLevel != value)
                {
                    _isSelectedContentPersistableOnRootLevel = value;
                    OnPropertyChanged("IsSelectedContentPersistableOnRootLevel");
                }
            }
        }

        public RelayCommand ExitCommand
        {
            get;
            private set;
        }

        public RelayCommand AddPeripheralCommand
        {
            get;
            private set;
        }

        public RelayCommand PrintSettingsCommand
        {
            get;
            private set;
        }

        public RelayCommand FinishedCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Typed as ICommand, unlike the other commands, though it is created as a RelayCommand
        /// like them.
        /// </summary>
        public ICommand MoreCommand
        {
            get;
            private set;
        }

        #endregion

        #region Common implementation

        /// <summary>
        /// Must run only while the context is entered, because the GUI service field is set in
        /// OnEnterContext and cleared on leave. The request does not change the selection here; the
        /// selection is applied only through UpdateSelectedArea.
        /// </summary>
        private void RequestShowArea(SystemSettingsArea areaToShow)
        {
            if (_selectedArea == areaToShow)
            {
                return;
            }

            // SubArea None asks for the area itself rather than a page within it.
            _systemSettingsGuiService.RequestShowArea(areaToShow, SystemSettingsSubArea.None);
        }

        /// <summary>
        /// For example, moving from Balance to Interfaces sets hasContextChanged to true and clears
        /// IsBalanceSelected. Setting IsInterfacesSelected to true makes its setter call
        /// RequestShowArea(Interfaces), which returns at once because _selectedArea already holds
        /// Interfaces. The method then navigates to the interfaces context.
        /// </summary>
        private void UpdateSelectedArea(SystemSettingsArea areaToSelect)
        {
            var hasContextChanged = _selectedArea != areaToSelect;
            var isBalanceSelected = false;
            var isModulesDosingSelected = false;
            var isInterfacesSelected = false;
            var isPeripheralsSelected = false;
            var isServicesSelected = false;

            // Any other value, such as None, leaves all five flags false, and NavigateContent then
            // navigates nowhere.
            switch(areaToSelect)
            {
                case SystemSettingsArea.Balance:
                    isBalanceSelected = true;
                    break;

                case SystemSettingsArea.ModulesDosing:
                    isModulesDosingSelected = true;
                    break;

                case SystemSettingsArea.Interfaces:
                    isInterfacesSelected = true;
                    break;

                case SystemSettingsArea.Peripherals:
                    isPeripheralsSelected = true;
                    break;

                case SystemSettingsArea.Services:
                    isServicesSelected = true;
                    break;
            }

            // Assigned before the flag setters run, so that the setter which turns true finds its
            // area already recorded and does not send a second request to the GUI service.
            _selectedArea = areaToSelect;
            IsBalanceSelected = isBalanceSelected;
            IsModulesDosingSelected = isModulesDosingSelected;
            IsInterfacesSelected = isInterfacesSelected;
            IsPeripheralsSelected = isPeripheralsSelected;
            IsServicesSelected = isServicesSelected;
            // Derived from the local values rather than the properties, so it matches the area
            // just chosen.
            IsSelectedContentPersistableOnRootLevel = isModulesDosingSelected || isServicesSelected;

            // Applying the same area again only refreshes the flags; navigation happens only on an
            // actual change.
            if (hasContextChanged)
            {
                NavigateContent();
            }
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Leaves the settings scope with a sequential trigger and releases subscriptions, at most
        /// once; the base class is always disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!_disposed)
                {
                    NavigationRoot.LeaveContext(ScopeKeys.SystemSettings, new NavigationTicket(null, NavigationTriggerStrategy.Sequential));
                    ReleaseResources();
                    _disposed = true;
                }
            }

            base.Dispose(disposing);
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Resolved again on every entry because ReleaseResources cleared them on the previous
            // leave or dispose.
            _staticDetectionServiceResourceManager = ServiceLocator.Default.GetInstance<IResourceManager<IStaticDetectionService>>();
            _optionalModuleProviders = ServiceLocator.Default.CollectInstances<IOptionalModuleProvider>();
            _systemSettingsGuiService = ServiceLocator.Default.GetInstance<ISystemSettingsGuiService>();
            // Paired with the unsubscription in ReleaseResources, so each entry adds exactly one
            // handler.
            _systemSettingsGuiService.AreaSelectionChanged += OnAreaSelectionChanged;

            // The host view is shown before an area is applied, so the child navigation in
            // UpdateSelectedArea happens after the host view is shown.
            ShowView(ViewKeys.SystemSettingsHost, navigationTicket);

            // Falls back to Balance when the service reports no area to show.
            var selectedArea = _systemSettingsGuiService.AreaToShow == SystemSettingsArea.None
                ? SystemSettingsArea.Balance
                : _systemSettingsGuiService.AreaToShow;
            // After leaving, _selectedArea is None, so this always counts as a change and
            // navigates to the child context.
            UpdateSelectedArea(selectedArea);

            var daVinciApplication = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
            IsBalanceBlocked = daVinciApplication.BlockState != BlockState.Unblocked;
            // The null check avoids subscribing twice if the service is still held.
            // ReleaseResources nulls it, so the next entry subscribes again.
            if (_permissionService == null)
            {
                _permissionService = ServiceLocator.Default.GetInstance<IPermissionService>();
                _permissionService.CurrentPermissionsChanged += OnPermissionServiceOnCurrentPermissionsChanged;
            }
            CannotConfigureSystem = !_permissionService.IsPermitted(Operation.SystemSettings_SystemSettings);
            var isBatchLabRunning = daVinciApplication.OperationState == OperationState.BatchRun;
            // Example: an XBR150 or MM26rc535 bridge during BatchRun makes dosing restricted. The
            // same bridge outside a batch run, or any other bridge type, is not restricted.
            var isLowLineXSystem = _bridgeInfo.BridgeType == BridgeType.XBR150 || _bridgeInfo.BridgeType == BridgeType.MM26rc535;
            var isModulesDosingRestricted = isBatchLabRunning && isLowLineXSystem;
            // Visible only when the dosing feature flag is on, the screen is not an XSR terminal
            // and the restriction above does not apply.
            IsModulesDosingVisible = FeatureFlags.IsDosingAvailable && !_screenInfoService.IsXsrTerminal && !isModulesDosingRestricted;
        }

        /// <summary>
        /// Writing false to the flags only notifies the view and sends no area requests. Resetting
        /// _selectedArea makes the next entry treat its area as new.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            HideView(ViewKeys.SystemSettingsHost, navigationTicket);
            IsBalanceSelected = false;
            IsModulesDosingSelected = false;
            IsInterfacesSelected = false;
            IsPeripheralsSelected = false;
            IsServicesSelected = false;
            _selectedArea = SystemSettingsArea.None;

            ReleaseResources();
        }

        /// <summary>
        /// The null checks let this run both on leave and on dispose without unsubscribing twice.
        /// </summary>
        private void ReleaseResources()
        {
            if (_systemSettingsGuiService != null)
            {
                _systemSettingsGuiService.AreaSelectionChanged -= OnAreaSelectionChanged;
                _systemSettingsGuiService = null;
            }

            if (_permissionService != null)
            {
                _permissionService.CurrentPermissionsChanged -= OnPermissionServiceOnCurrentPermissionsChanged;
                _permissionService = null;
            }

            _staticDetectionServiceResourceManager = null;
            _optionalModuleProviders = null;
        }

        /// <summary>
        /// Navigates for the first true flag in this order. After UpdateSelectedArea at most one
        /// flag is true; if none is true, nothing happens.
        /// </summary>
        private void NavigateContent()
        {
            if (IsBalanceSelected)
            {
                NavigationRoot.NavigateToContext(ScopeKeys.SystemSettings, ContextKeys.SystemSettingsBalance);
            }
            else if (IsModulesDosingSelected)
            {
                NavigationRoot.NavigateToContext(ScopeKeys.SystemSettings, ContextKeys.SystemSettingsModulesDosing);
            }
            else if (IsInterfacesSelected)
            {
                NavigationRoot.NavigateToContext(ScopeKeys.SystemSettings, ContextKeys.SystemSettingsInterfaces);
            }
            else if (IsPeripheralsSelected)
            {
                NavigationRoot.NavigateToContext(ScopeKeys.SystemSettings, ContextKeys.SystemSettingsPeripherals);
            }
            else if (IsServicesSelected)
            {
                NavigationRoot.NavigateToContext(ScopeKeys.SystemSettings, ContextKeys.SystemSettingsServices);
            }
        }

        private void HandleExitCommand()
        {
            _systemSettingsGuiService.RequestCancelShowSettingsOperation(false);
        }

        /// <summary>
        /// Opens the add-peripheral wizard in the dialog scope instead of the settings scope.
        /// </summary>
        private void HandleAddPeripheralCommand()
        {
            NavigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.PopupPeripheralWizardAddPeripheral);
        }

        private void HandlePrintSettingsCommand()
        {
            // The read-only detection resource is taken when the command runs. The report itself
            // is built inside the callback given to the print job service, so it is constructed
            // only when that service invokes the callback.
            var readOnlystaticDetectionService = _staticDetectionServiceResourceManager.ReadOnlyResource;
            var printService = ServiceLocator.Default.GetInstance<IPrintService>();

            var printJobGuiService = ServiceLocator.Default.GetInstance<IPrintJobGuiService>();
            printJobGuiService.Print(PrinterCategory.Report, () =>
                printService.PrintReport(new SystemSettingsReport(new SystemSettingsReportDataAdapter(_optionalModuleProviders), readOnlystaticDetectionService)));
        }

        private void HandleFinishedCommand()
        {
            _systemSettingsGuiService.FinishShowSettingsOperation();
        }

        /// <summary>
        /// Offers the print and add-peripheral actions as a menu and dispatches the chosen one to
        /// the same handlers the standalone commands use.
        /// </summary>
        private void HandleMoreCommand()
        {
            var workactions = new List<Workaction>();

            var printAdjustmentSettings = new Workaction("{SystemSettingsHostViewActionsPrintSettings}", "print_workaction_re");
            var addPeripheral = new Workaction("{SystemSettingsHostViewActionsAddPeripheral}", "plus_workaction_re");

            workactions.Add(printAdjustmentSettings);
            workactions.Add(addPeripheral);

            Action<Workaction> hanldelWorkactions = (Workaction workaction) =>
                {
                    // Matched by reference against the two instances created above, so a
                    // workaction that is neither one is ignored.
                    if (workaction == printAdjustmentSettings)
                    {
                        HandlePrintSettingsCommand();
                    }
                    else if (workaction == addPeripheral)
                    {
                        HandleAddPeripheralCommand();
                    }
                };

            var messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
            messageBoxGuiService.ShowMoreWorkactionMessageBox(workactions, hanldelWorkactions);
        }

        /// <summary>
        /// Besides entry, this handler is the only path that applies a new selection to the flags
        /// and navigation.
        /// </summary>
        private void OnAreaSelectionChanged(object sender, SystemSettingsAreaSelectionChangedEventArgs e)
        {
            UpdateSelectedArea(e.SelectedArea);
        }

        /// <summary>
        /// Keeps CannotConfigureSystem current while the context is entered; the handler is
        /// detached in ReleaseResources.
        /// </summary>
        private void OnPermissionServiceOnCurrentPermissionsChanged(object sender, EventArgs eventArgs)
        {
            CannotConfigureSystem = !_permissionService.IsPermitted(Operation.SystemSettings_SystemSettings);
        }
        #endregion
    }
}
