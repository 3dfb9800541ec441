/*
 * Backs a balance information screen. Each time its navigation context is entered, it collects
 * balance, terminal, bridge, loadcell, software-version, service-date and attached-module details
 * into bindable properties, writing "---" for anything missing. The static constructor registers
 * the bindable properties by name with a shared type descriptor. On entry, the info view is shown
 * if the EULA is already agreed; otherwise the licenses view is shown, and agreeing removes the
 * matching system message, records the agreement and exits. The license service and device list
 * are created in UpdateData and dropped again when the context is left or the object is disposed.
 */
namespace PRIRONOR.DaVinci.Gui
{
    public class BalanceInfoViewModel : PRIRONOR.Spectra.GuiFramework.Navigation.NavigatableViewModel
    {
        /// <summary>
        /// Passed as the format argument of the localized license-version text in the constructor;
        /// it is not read from the license service.
        /// </summary>
        private const string EulaVersion = "3.1";
        /// <summary>
        /// Placeholder for any value that cannot be shown: a null or empty string, a missing
        /// loadcell, an absent service date or a device that is not available.
        /// </summary>
        private const string NoValue = "---";

        /// <summary>
        /// Built once in the static constructor and handed to the base constructor of every
        /// instance, so all instances share one property map.
        /// </summary>
        private static readonly PRIRONOR.Spectra.XamlBridge.Framework.Base.ITypeDescriptor<BalanceInfoViewModel> TypeDescriptor;

        private bool _disposed;
        private string _balanceType;
        private string _balanceId;
        private string _terminalTdnr;
        private string _bridgeTdnr;
        private string _bridgeSerialNumber;
        private string _loadcellId;
        private string _terminalSerialNumber;
        private string _systemVersion;
        private string _dlcVersion;
        private string _lastService;
        private string _nextService;
        /// <summary>
        /// Written by the view through the setter delegate mapped in the static constructor.
        /// </summary>
        private bool _hasUserAgreedLicense;
        /// <summary>
        /// Set in UpdateData from the SQC license check.
        /// </summary>
        private bool _areLicensesShown;
        private bool _isSqcLicenseActive;
        private string _mcpSerialNumber;
        /// <summary>
        /// Not readonly, because UpdateData fetches it on every context entry and ReleaseResources
        /// sets it back to null. IsLicenseAgreed, OnEnterContext and HandleAgreeLicenseCommand all
        /// dereference it, so they need UpdateData to have run since the last release.
        /// </summary>
        private PRIRONOR.DaVinci.BusinessLogic.License.ILicenseService _licenseService;
        private readonly PRIRONOR.DaVinci.BusinessLogic.License.ILicenseManager _licenseManager;
        private readonly PRIRONOR.DaVinci.Devices.Engineering.IDeviceConfigurationService _deviceConfigurationService;

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static BalanceInfoViewModel()
        {
            // The view can reach a property by name only if it is mapped here. Each entry pairs
            // the binding name with a getter delegate.
            TypeDescriptor = PRIRONOR.Spectra.XamlBridge.Framework.Mvvm.NotifyPropertyChangedBase.GetTypeDescriptor<BalanceInfoViewModel>();
            TypeDescriptor.MapProperty<PRIRONOR.Spectra.XamlBridge.Framework.Input.ICommand>("ExitCommand", vm => vm.ExitCommand);
            TypeDescriptor.MapProperty<PRIRONOR.Spectra.XamlBridge.Framework.Input.ICommand>("ShowLicensesCommand", vm => vm.ShowLicensesCommand);
            TypeDescriptor.MapProperty<PRIRONOR.Spectra.XamlBridge.Framework.Input.ICommand>("HideLicensesCommand", vm => vm.HideLicensesCommand);
            TypeDescriptor.MapProperty<PRIRONOR.Spectra.XamlBridge.Framework.Input.ICommand>("AgreeLicenseCommand", vm => vm.AgreeLicenseCommand);
            TypeDescriptor.MapProperty<string>("BalanceType", vm => vm.BalanceType);
            TypeDescriptor.MapProperty<string>("BalanceId", vm => vm.BalanceId);
            TypeDescriptor.MapProperty<string>("TerminalTdnr", vm => vm.TerminalTdnr);
            TypeDescriptor.MapProperty<string>("BridgeTdnr", vm => vm.BridgeTdnr);
            TypeDescriptor.MapProperty<string>("BridgeSerialNumber", vm => vm.BridgeSerialNumber);
            TypeDescriptor.MapProperty<string>("LoadcellId", vm => vm.LoadcellId);
            TypeDescriptor.MapProperty<string>("SystemVersion", vm => vm.SystemVersion);
            TypeDescriptor.MapProperty<string>("DlcVersion", vm => vm.DlcVersion);
            TypeDescriptor.MapProperty<PRIRONOR.Spectra.XamlBridge.Framework.Collections.ObservableCollection<LocalizedDeviceInfoViewModel>>("InternalDevicesList", vm => vm.InternalDevicesList);
            TypeDescriptor.MapProperty<string>("LastService", vm => vm.LastService);
            TypeDescriptor.MapProperty<string>("NextService", vm => vm.NextService);
            TypeDescriptor.MapProperty<bool>("IsLicenseAgreed", vm => vm.IsLicenseAgreed);
            TypeDescriptor.MapProperty<bool>("AreModulesAvailable", vm => vm.AreModulesAvailable);
            TypeDescriptor.MapProperty<bool>("IsInternalIonizerInstalled", vm => vm.IsInternalIonizerInstalled);
            TypeDescriptor.MapProperty<bool>("IsDosingModuleAvailable", vm => vm.IsDosingModuleAvailable);
            TypeDescriptor.MapProperty<string>("DosingModuleSerialNumber", vm => vm.DosingModuleSerialNumber);
            TypeDescriptor.MapProperty<bool>("IsSampleChangerAvailable", vm => vm.IsSampleChangerAvailable);
            TypeDescriptor.MapProperty<string>("SampleChangerSerialNumber", vm => vm.SampleChangerSerialNumber);
            TypeDescriptor.MapProperty<bool>("AreLicensesShown", vm => vm.AreLicensesShown);
            TypeDescriptor.MapProperty<bool>("IsSqcLicenseActive", vm => vm.IsSqcLicenseActive);
            // This is the only mapping that also supplies a setter delegate, so it is the only
            // property the binding layer can write back.
            TypeDescriptor.MapProperty<bool>("HasUserAgreedLicense", vm => vm.HasUserAgreedLicense, (vm, value) => vm.HasUserAgreedLicense = value);
        }

        public BalanceInfoViewModel(PRIRONOR.Spectra.GuiFramework.Navigation.IContext context, PRIRONOR.Spectra.GuiFramework.Navigation.INavigationRoot navigationRoot, PRIRONOR.DaVinci.BusinessLogic.License.ILicenseManager licenseManager, PRIRONOR.DaVinci.Devices.Engineering.IDeviceConfigurationService deviceConfigurationService)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // The two constructor dependencies are checked and stored here. All other services are
            // looked up from the service locator later, in UpdateData and its helpers.
            _licenseManager = PRIRONOR.Spectra.BaseFramework.ParameterHelper.ThrowIfNull(licenseManager, "licenseManager");
            _deviceConfigurationService = PRIRONOR.Spectra.BaseFramework.ParameterHelper.ThrowIfNull(deviceConfigurationService, "deviceConfigurationService");
            // The text is formed once per instance, so it is not refreshed when the context is
            // entered again.
            EulaLicenseVersionText = PRIRONOR.DaVinci.BusinessLogic.Utilities.BlUtilities.Localization.Translate("{BalanceInfoLicenseVersion}", EulaVersion);

            // Leaves the context with a sequential "SlideOutLeft" ticket.
            // HandleAgreeLicenseCommand also finishes by running this command.
            ExitCommand = new PRIRONOR.Spectra.XamlBridge.Framework.Input.RelayCommand(() =>
                LeaveContext(new PRIRONOR.Spectra.GuiFramework.Navigation.NavigationTicket("SlideOutLeft", PRIRONOR.Spectra.GuiFramework.Navigation.NavigationTriggerStrategy.Sequential)));
            ShowLicensesCommand = new PRIRONOR.Spectra.XamlBridge.Framework.Input.RelayCommand(HandleShowLicensesCommand);
            // Goes back to the info view inside the same context, using a default ticket, instead
            // of leaving the context.
            HideLicensesCommand = new PRIRONOR.Spectra.XamlBridge.Framework.Input.RelayCommand(() =>
                ShowView(PRIRONOR.DaVinci.Gui.Navigation.ViewKeys.BalanceInfo, new PRIRONOR.Spectra.GuiFramework.Navigation.NavigationTicket()));
            AgreeLicenseCommand = new PRIRONOR.Spectra.XamlBridge.Framework.Input.RelayCommand(HandleAgreeLicenseCommand);
        }

        public PRIRONOR.Spectra.XamlBridge.Framework.Input.ICommand ExitCommand { get; private set; }

        public PRIRONOR.Spectra.XamlBridge.Framework.Input.ICommand ShowLicensesCommand { get; private set; }

        public PRIRONOR.Spectra.XamlBridge.Framework.Input.ICommand HideLicensesCommand { get; private set; }

        public PRIRONOR.Spectra.XamlBridge.Framework.Input.ICommand AgreeLicenseCommand { get; private set; }

        /// <summary>
        /// Every string property below uses the same pattern. String == compares values, so when a
        /// repeated UpdateData produces an unchanged value, no PropertyChanged is raised.
        /// </summary>
        public string BalanceType
        {
            get { return _balanceType; }
            set
            {
                if (_balanceType == value)
                {
                    return;
                }
                _balanceType = value;
                OnPropertyChanged("BalanceType");
            }
        }

        public string BalanceId
        {
            get { return _balanceId; }
            set
            {
                if (_balanceId == value)
                {
                    return;
                }
                _balanceId = value;
                OnPropertyChanged("BalanceId");
            }
        }

        public string TerminalTdnr
        {
            get { return _terminalTdnr; }
            set
            {
                if (_terminalTdnr == value)
                {
                    return;
                }
                _terminalTdnr = value;
                OnPropertyChanged("TerminalTdnr");
            }
        }

        public string BridgeTdnr
        {
            get { return _bridgeTdnr; }
            set
            {
                if (_bridgeTdnr == value)
                {
                    return;
                }
                _bridgeTdnr = value;
                OnPropertyChanged("BridgeTdnr");
            }
        }

        public string BridgeSerialNumber
        {
            get { return _bridgeSerialNumber; }
            set
            {
                if (_bridgeSerialNumber == value)
                {
                    return;
                }
                _bridgeSerialNumber = value;
                OnPropertyChanged("BridgeSerialNumber");
            }
        }

        public string LoadcellId
        {
            get { return _loadcellId; }
            set
            {
                if (_loadcellId == value)
                {
                    return;
                }
                _loadcellId = value;
                OnPropertyChanged("LoadcellId");
            }
        }

        public string TerminalSerialNumber
        {
            get { return _terminalSerialNumber; }
            set
            {
                if (_terminalSerialNumber == value)
                {
                    return;
                }
                _terminalSerialNumber = value;
                OnPropertyChanged("TerminalSerialNumber");
            }
        }

        public string McpSerialNumber
        {
            get { return _mcpSerialNumber; }
            set
            {
                if (_mcpSerialNumber == value)
                {
                    return;
                }
                _mcpSerialNumber = value;
                OnPropertyChanged("McpSerialNumber");
            }
        }

        public string SystemVersion
        {
            get { return _systemVersion; }
            set
            {
                if (_systemVersion == value)
                {
                    return;
                }
                _systemVersion = value;
                OnPropertyChanged("SystemVersion");
            }
        }

        public string DlcVersion
        {
            get { return _dlcVersion; }
            set
            {
                if (_dlcVersion == value)
                {
                    return;
                }
                _dlcVersion = value;
                OnPropertyChanged("DlcVersion");
            }
        }

        /// <summary>
        /// Replaced by a new collection on every UpdateDeviceData call and set to null by
        /// ReleaseResources. Its private setter raises no change notification.
        /// </summary>
        public PRIRONOR.Spectra.XamlBridge.Framework.Collections.ObservableCollection<LocalizedDeviceInfoViewModel> InternalDevicesList { get; private set; }

        public string LastService
        {
            get { return _lastService; }
            set
            {
                if (_lastService == value)
                {
                    return;
                }
                _lastService = value;
                OnPropertyChanged("LastService");
            }
        }

        public string NextService
        {
            get { return _nextService; }
            set
            {
                if (_nextService == value)
                {
                    return;
                }
                _nextService = value;
                OnPropertyChanged("NextService");
            }
        }

        /// <summary>
        /// Read live from the license service rather than cached, so it reflects AgreeEula
        /// immediately. It can be read only while _licenseService is set.
        /// </summary>
        public bool IsLicenseAgreed
        {
            get { return _licenseService.IsEulaAgreed; }
        }

        /// <summary>
        /// Like the auto-properties below, this raises no change notification. Its value is
        /// assigned in UpdateDeviceData, before OnEnterContext shows either view.
        /// </summary>
        public bool AreModulesAvailable { get; private set; }

        public bool IsInternalIonizerInstalled { get; private set; }

        public bool IsDosingModuleAvailable { get; private set; }

        public string DosingModuleSerialNumber { get; private set; }

        public bool IsSampleChangerAvailable { get; private set; }

        public bool IsMcpAvailable { get; private set; }

        public string SampleChangerSerialNumber { get; private set; }

        public bool HasUserAgreedLicense
        {
            get { return _hasUserAgreedLicense; }
            set
            {
                if (value != _hasUserAgreedLicense)
                {
                    _hasUserAgreedLicense = value;
                    OnPropertyChanged("HasUserAgreedLicense");
                }
            }
        }

        public bool IsSqcLicenseActive
        {
            get { return _isSqcLicenseActive; }
            set
            {
                if (_isSqcLicenseActive != value)
                {
                    _isSqcLicenseActive = value;
                    OnPropertyChanged("IsSqcLicenseActive");
                }
            }
        }

        /// <summary>
        /// The setter is private; only UpdateData changes the value.
        /// </summary>
        public bool AreLicensesShown
        {
            get { return _areLicensesShown; }
            private set
            {
                if (_areLicensesShown != value)
                {
                    _areLicensesShown = value;
                    OnPropertyChanged("AreLicensesShown");
                }
            }
        }

        /// <summary>
        /// Assigned only in the constructor.
        /// </summary>
        public string EulaLicenseVersionText { get; private set; }

        /// <summary>
        /// UpdateData must run first. It refreshes the displayed values and assigns
        /// _licenseService, whose IsEulaAgreed is read next. Without an agreed EULA, the licenses
        /// view is shown instead of the info view, and the incoming ticket is not used.
        /// </summary>
        public override void OnEnterContext(PRIRONOR.Spectra.GuiFramework.Navigation.NavigationTicket navigationTicket)
        {
            UpdateData();
            if (_licenseService.IsEulaAgreed)
            {
                ShowView(PRIRONOR.DaVinci.Gui.Navigation.ViewKeys.BalanceInfo, navigationTicket);
                return;
            }
            HandleShowLicensesCommand();
        }

        /// <summary>
        /// Services are resolved again on every call, so each entry reflects current state. When
        /// the application's operation state is LoadcellMissing, every loadcell-derived field shows
        /// the placeholder even if the settings still hold a value.
        /// </summary>
        private void UpdateData()
        {
            var productSoftwareInfo = PRIRONOR.DaVinci.Base.Ioc.ServiceLocator.Default.GetInstance<PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater.IProductSoftwareInfo>();
            var loadcellSettings = PRIRONOR.DaVinci.Base.Ioc.ServiceLocator.Default.GetInstance<PRIRONOR.DaVinci.Devices.Loadcell.ILoadcellSettings>();
            bool isLoadcellMissing = PRIRONOR.DaVinci.Base.Ioc.ServiceLocator.Default.GetInstance<PRIRONOR.DaVinci.BusinessLogic.Application.IDaVinciApplication>().OperationState == PRIRONOR.DaVinci.BusinessLogic.Application.OperationState.LoadcellMissing;
            _licenseService = PRIRONOR.DaVinci.Base.Ioc.ServiceLocator.Default.GetInstance<PRIRONOR.DaVinci.BusinessLogic.License.ILicenseService>();

            // Example: if the state is LoadcellMissing and the model designation is non-empty,
            // BalanceType is "---". If the state is anything else and the designation is empty,
            // the result is still "---".
            BalanceType = isLoadcellMissing || string.IsNullOrEmpty(loadcellSettings.BalanceModelDesignation) ? NoValue : loadcellSettings.BalanceModelDesignation;
            BalanceId = string.IsNullOrEmpty(PRIRONOR.DaVinci.BusinessLogic.Settings.SystemSettings.Balance.BalanceId) ? NoValue : PRIRONOR.DaVinci.BusinessLogic.Settings.SystemSettings.Balance.BalanceId;
            TerminalTdnr = string.IsNullOrEmpty(PRIRONOR.DaVinci.Base.TypeDataSettings.TerminalTdnr) ? NoValue : PRIRONOR.DaVinci.Base.TypeDataSettings.TerminalTdnr;
            BridgeTdnr = isLoadcellMissing || string.IsNullOrEmpty(loadcellSettings.BridgeTdnr) ? NoValue : loadcellSettings.BridgeTdnr;
            BridgeSerialNumber = isLoadcellMissing || string.IsNullOrEmpty(loadcellSettings.BridgeSerialNumber) ? NoValue : loadcellSettings.BridgeSerialNumber;
            TerminalSerialNumber = string.IsNullOrEmpty(PRIRONOR.DaVinci.Base.TypeDataSettings.TerminalSerialNumber) ? NoValue : PRIRONOR.DaVinci.Base.TypeDataSettings.TerminalSerialNumber;
            LoadcellId = isLoadcellMissing || string.IsNullOrEmpty(loadcellSettings.LoadcellId) ? NoValue : loadcellSettings.LoadcellId;
            SystemVersion = string.IsNullOrEmpty(productSoftwareInfo.Version) ? NoValue : productSoftwareInfo.Version;

            // Fills the module flags, serial numbers, DLC version and internal device list. It
            // sits between the identity fields and the service dates.
            UpdateDeviceData();

            // Each service date is formatted with ToDateString only when the setting has a value;
            // otherwise the placeholder is used.
            LastService = PRIRONOR.DaVinci.Base.TypeDataSettings.Service.LastServiceDate.HasValue
                ? PRIRONOR.DaVinci.BusinessLogic.Time.DateTimeExtensions.ToDateString(PRIRONOR.DaVinci.Base.TypeDataSettings.Service.LastServiceDate.Value)
                : NoValue;
            NextService = PRIRONOR.DaVinci.Base.TypeDataSettings.Service.NextServiceDate.HasValue
                ? PRIRONOR.DaVinci.BusinessLogic.Time.DateTimeExtensions.ToDateString(PRIRONOR.DaVinci.Base.TypeDataSettings.Service.NextServiceDate.Value)
                : NoValue;

            // Both flags come from the same SQC license query, so they hold equal values right
            // after this method.
            IsSqcLicenseActive = _licenseManager.IsLicensed(PRIRONOR.DaVinci.BusinessLogic.License.DaVinciLicenseInfo.Sqc);
            AreLicensesShown = _licenseManager.IsLicensed(PRIRONOR.DaVinci.BusinessLogic.License.DaVinciLicenseInfo.Sqc);
        }

        /// <summary>
        /// Derives module availability from the device configuration service and the antistatic
        /// resource manager. It then rebuilds the bridge's internal device list from the localized
        /// bridge information.
        /// </summary>
        private void UpdateDeviceData()
        {
            var bridgeInfo = PRIRONOR.DaVinci.Base.Ioc.ServiceLocator.Default.GetInstance<PRIRONOR.DaVinci.Devices.Bridge.IBridgeInfo>();
            var localizedBridgeInformation = PRIRONOR.DaVinci.BusinessLogic.Bridge.LocalizedBridgeInformation.CreateFromBridgeInfo(bridgeInfo);

            PRIRONOR.DaVinci.Base.ResourceManagement.IResourceManager<PRIRONOR.DaVinci.BusinessLogic.Antistatic.IAntistaticService> antistaticResourceManager;
            // If no antistatic resource manager is registered, the ionizer counts as not installed
            // instead of causing a lookup failure.
            if (PRIRONOR.DaVinci.Base.Ioc.ServiceLocator.Default.TryGetInstance(out antistaticResourceManager))
            {
                IsInternalIonizerInstalled = antistaticResourceManager.ReadOnlyResource.IsAntistaticModuleAvailable;
            }
            else
            {
                IsInternalIonizerInstalled = false;
            }

            // Powder dosing is checked before liquid dosing. If both are available, only the
            // powder module is reported, and its serial number is the one shown.
            PRIRONOR.DaVinci.Devices.SerialRpcDevice.DeviceType? dosingModuleType = null;
            if (IsDeviceAvailable(PRIRONOR.DaVinci.Devices.SerialRpcDevice.DeviceType.PowderDosingModule))
            {
                dosingModuleType = PRIRONOR.DaVinci.Devices.SerialRpcDevice.DeviceType.PowderDosingModule;
            }
            else if (IsDeviceAvailable(PRIRONOR.DaVinci.Devices.SerialRpcDevice.DeviceType.LiquidDosingModule))
            {
                dosingModuleType = PRIRONOR.DaVinci.Devices.SerialRpcDevice.DeviceType.LiquidDosingModule;
            }

            IsDosingModuleAvailable = dosingModuleType.HasValue;
            // A null module type, meaning no dosing module, yields the placeholder.
            DosingModuleSerialNumber = GetSerialNumberOfDevice(dosingModuleType);
            IsSampleChangerAvailable = IsDeviceAvailable(PRIRONOR.DaVinci.Devices.SerialRpcDevice.DeviceType.SampleChanger);
            SampleChangerSerialNumber = GetSerialNumberOfDevice(PRIRONOR.DaVinci.Devices.SerialRpcDevice.DeviceType.SampleChanger);
            IsMcpAvailable = IsDeviceAvailable(PRIRONOR.DaVinci.Devices.SerialRpcDevice.DeviceType.Mcp);
            McpSerialNumber = GetSerialNumberOfDevice(PRIRONOR.DaVinci.Devices.SerialRpcDevice.DeviceType.Mcp);
            // Example: on a ModuleBridge with only a sample changer available, the result is true.
            // On any other bridge type it is false, whatever modules are present.
            AreModulesAvailable = bridgeInfo.BridgeType == PRIRONOR.DaVinci.Devices.Bridge.BridgeType.ModuleBridge
                && (IsInternalIonizerInstalled || IsDosingModuleAvailable || IsSampleChangerAvailable || IsMcpAvailable);

            DlcVersion = localizedBridgeInformation.DlcVersion;
            // Rebuilt from scratch with one view model per localized device entry, in the
            // enumeration order of the source list.
            InternalDevicesList = new PRIRONOR.Spectra.XamlBridge.Framework.Collections.ObservableCollection<LocalizedDeviceInfoViewModel>();
            foreach (PRIRONOR.DaVinci.BusinessLogic.Bridge.LocalizedDeviceInfo deviceInfo in localizedBridgeInformation.InternalDevicesList)
            {
                InternalDevicesList.Add(new LocalizedDeviceInfoViewModel(deviceInfo));
            }
        }

        /// <summary>
        /// Linear membership test over the configured available devices, done through
        /// Enumerable.Contains.
        /// </summary>
        private bool IsDeviceAvailable(PRIRONOR.DaVinci.Devices.SerialRpcDevice.DeviceType deviceType)
        {
            return System.Linq.Enumerable.Contains(_deviceConfigurationService.AvailableDevices, deviceType);
        }

        /// <summary>
        /// Re-checks availability itself, so callers may pass any type or null. The placeholder is
        /// returned for null, an unavailable device or an empty serial number. Example: a null type
        /// leaves serialNumber empty, so "---" is returned.
        /// </summary>
        private string GetSerialNumberOfDevice(PRIRONOR.DaVinci.Devices.SerialRpcDevice.DeviceType? deviceType)
        {
            string serialNumber = string.Empty;
            if (deviceType.HasValue && System.Linq.Enumerable.Contains(_deviceConfigurationService.AvailableDevices, deviceType.Value))
            {
                serialNumber = _deviceConfigurationService.GetSerialNumber(deviceType.Value);
            }
            return string.IsNullOrEmpty(serialNumber) ? NoValue : serialNumber;
        }

        /// <summary>
        /// Hides the info view with a "SlideOutLeft" ticket, then drops the license service and
        /// device list. A later OnEnterContext restores both through UpdateData.
        /// </summary>
        public override void OnLeaveContext(PRIRONOR.Spectra.GuiFramework.Navigation.NavigationTicket navigationTicket)
        {
            HideView(PRIRONOR.DaVinci.Gui.Navigation.ViewKeys.BalanceInfo, new PRIRONOR.Spectra.GuiFramework.Navigation.NavigationTicket("SlideOutLeft"));
            ReleaseResources();
        }

        private void HandleShowLicensesCommand()
        {
            ShowView(PRIRONOR.DaVinci.Gui.Navigation.ViewKeys.Licenses, new PRIRONOR.Spectra.GuiFramework.Navigation.NavigationTicket());
        }

        /// <summary>
        /// Removes the first info message of type EulaNotAgreed, if one exists, then records
        /// agreement through the license service and exits the context. The order matters: the
        /// message is removed and agreement recorded before ExitCommand runs.
        /// </summary>
        private void HandleAgreeLicenseCommand()
        {
            var systemMessageService = PRIRONOR.DaVinci.Base.Ioc.ServiceLocator.Default.GetInstance<PRIRONOR.DaVinci.BusinessLogic.SystemMessage.ISystemMessageService>();
            var eulaMessage = System.Linq.Enumerable.FirstOrDefault(
                System.Linq.Enumerable.OfType<PRIRONOR.DaVinci.BusinessLogic.SystemMessage.InfoSystemMessage>(systemMessageService.SystemMessages),
                msg => msg.InfoSystemMessageType == PRIRONOR.DaVinci.BusinessLogic.SystemMessage.InfoSystemMessageType.EulaNotAgreed);
            if (eulaMessage != null)
            {
                systemMessageService.Remove(eulaMessage);
            }
            _licenseService.AgreeEula();
            ExitCommand.Execute(null);
        }

        /// <summary>
        /// The _disposed flag makes ReleaseResources run at most once for disposing calls. The base
        /// Dispose is called in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                ReleaseResources();
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shared by OnLeaveContext and Dispose. A second call finds the list already null and only
        /// resets the service field again.
        /// </summary>
        private void ReleaseResources()
        {
            _licenseService = null;
            if (InternalDevicesList != null)
            {
                // The collection is cleared and disposed before the reference is dropped.
                InternalDevicesList.Clear(true);
                InternalDevicesList.Dispose();
                InternalDevicesList = null;
            }
        }
    }
}
