namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.BusinessLogic.Cryptography;
    using PRIRONOR.DaVinci.BusinessLogic.Extensions;
    using PRIRONOR.DaVinci.BusinessLogic.Printing;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Settings;

    /// <summary>
    /// Common settings for complete system.
    /// </summary>
    public static class SystemSettings
    {
        /// <summary>
        /// The configuration provider instance
        /// </summary>
        private static IConfiguration _provider;

        /// <summary>
        /// Gets or sets the configuration provider used for access to the storage object instance.
        /// </summary>
        public static IConfiguration Provider
        {
            // Returns the stored provider as is; the settings objects hold their own accessors,
            // built from it by the setter.
            get
            {
                return _provider;
            }

            // Replacing the provider rewires every settings object, so all later reads and writes
            // go to the new store.
            set
            {
                // This only skips a redundant field write. The accessors below are still rebuilt
                // on every assignment, even when the same provider is assigned again.
                if (_provider != value)
                {
                    _provider = value;
                }

                // A non-null provider gets a fresh accessor per settings object. A null provider
                // detaches them all, and property access then depends on how BaseSettings treats a
                // missing accessor.
                if (_provider != null)
                {
                    // One transaction scope factory is resolved per provider change and shared by
                    // all accessors built from it. The service locator must be able to supply it
                    // before a non-null provider is assigned.
                    var transactionScopeFactory = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>();
                    // Each settings object gets its own NotifyingSettingsProvider instance; they
                    // all wrap the same provider.
                    _communicationSettings.SetSettingsAccessor(new NotifyingSettingsProvider(Provider, transactionScopeFactory));
                    _deviceSettings.SetSettingsAccessor(new NotifyingSettingsProvider(Provider, transactionScopeFactory));
                    _generalSettings.SetSettingsAccessor(new NotifyingSettingsProvider(Provider, transactionScopeFactory));
                    _qualityManagementSettings.SetSettingsAccessor(new NotifyingSettingsProvider(Provider, transactionScopeFactory));
                    // The balance settings cache their date and time formats in fields. Those
                    // values belong to the old store, so the cache is cleared before the new
                    // accessor is attached; otherwise the old formats would survive a provider
                    // swap.
                    _balanceSettings.ClearCache();
                    _balanceSettings.SetSettingsAccessor(new NotifyingSettingsProvider(Provider, transactionScopeFactory));
                    _modulesDosingSettings.SetSettingsAccessor(new NotifyingSettingsProvider(Provider, transactionScopeFactory));
                    _securitySettings.SetSettingsAccessor(new NotifyingSettingsProvider(Provider, transactionScopeFactory));
                    _serviceSettings.SetSettingsAccessor(new NotifyingSettingsProvider(Provider, transactionScopeFactory));
                    _transferSettings.SetSettingsAccessor(new NotifyingSettingsProvider(Provider, transactionScopeFactory));
                    _adjustmentSettings.SetSettingsAccessor(new NotifyingSettingsProvider(Provider, transactionScopeFactory));
                    ((BaseSettings)_licenseSettings).SetSettingsAccessor(new NotifyingSettingsProvider(Provider, transactionScopeFactory));
                }
                else
                {
                    // Detaching mirrors the attach list above. A settings object added there must
                    // be added here too, or it keeps writing to the previous store.
                    _communicationSettings.SetSettingsAccessor(null);
                    _deviceSettings.SetSettingsAccessor(null);
                    _generalSettings.SetSettingsAccessor(null);
                    _qualityManagementSettings.SetSettingsAccessor(null);
                    // The format cache is not cleared on this path, so the cached date and time
                    // formats stay as they were until the next non-null provider or rollback.
                    _balanceSettings.SetSettingsAccessor(null);
                    _modulesDosingSettings.SetSettingsAccessor(null);
                    _securitySettings.SetSettingsAccessor(null);
                    _serviceSettings.SetSettingsAccessor(null);
                    _transferSettings.SetSettingsAccessor(null);
                    _adjustmentSettings.SetSettingsAccessor(null);
                    ((BaseSettings)_licenseSettings).SetSettingsAccessor(null);
                }
            }
        }

        /// <summary>
        /// Gets all settings objects so that you can handle all objects in one bundle (f.ex. for resetting to default).
        /// </summary>
        /// <returns>list of all settings</returns>
        public static IBaseSettings[] AllSettingsObjects()
        {
            // A new array is built on each call, so callers may reorder or drop entries without
            // affecting this class. Every settings object wired in the provider setter should also
            // appear here, or bundle operations such as reset and PersistAll will skip it.
            var settings = new IBaseSettings[]
            {
                _balanceSettings,
                _modulesDosingSettings,
                _communicationSettings,
                _deviceSettings,
                _generalSettings,
                _securitySettings,
                _serviceSettings,
                _transferSettings,
                _qualityManagementSettings,
                _adjustmentSettings,
                _licenseSettings
            };

            // The license settings are returned through their interface. The provider setter has
            // to cast them to BaseSettings to reach the accessor.
            return settings;
        }

        /// <summary>
        /// Persists all settings by getting all public properties and accessing them.
        /// </summary>
        public static void PersistAll()
        {
            // Persisting works through the getters' side effect: each getter calls
            // GetDefinedPropertyOrUpdateWithDefault, which writes the default for any key not yet
            // stored. Reading every property therefore fills the store with defaults.
            var allSettings = AllSettingsObjects();
            foreach (var setting in allSettings)
            {
                // Only public instance properties with a getter are read. Derived properties such
                // as LabXModeEnabled or IsTimeFormatMeridiem are read too; they persist only the
                // keys they themselves read.
                var properties = setting.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).Where(pi => pi.CanRead);
                foreach (var propertyInfo in properties)
                {
                    // The value is discarded, because only the write-on-first-read matters. A
                    // getter that throws, for example on malformed Base64 in Data1, aborts the
                    // whole loop.
                    propertyInfo.GetValue(setting, null);
                }
            }
        }

        /// <summary>
        ///  Gets general settings.
        /// </summary>
        /// <value>The general.</value>
        public static IGeneralSettings General
        {
            get
            {
                // Returns the single shared instance, which is created once in a static field and
                // rewired by the Provider setter rather than replaced. References that callers
                // hold stay valid across provider changes.
                return _generalSettings;
            }
        }

        /// <summary>
        /// Gets the balance settings.
        /// </summary>
        /// <value>Instance of the settings.</value>
        public static IBalanceSettings Balance
        {
            get
            {
                // Same shared instance for the whole process. Its format cache is cleared by the
                // Provider setter.
                return _balanceSettings;
            }
        }

        /// <summary>
        /// Gets the modules dosing settings.
        /// </summary>
        /// <value>Instance of the settings.</value>
        public static IModulesDosingSettings ModulesDosing
        {
            get
            {
                return _modulesDosingSettings;
            }
        }

        /// <summary>
        /// Gets the security settings.
        /// </summary>
        /// <value>Instance of the settings.</value>
        public static ISecuritySettings Security
        {
            get
            {
                return _securitySettings;
            }
        }

        /// <summary>
        /// Gets the service settings.
        /// </summary>
        /// <value>Service settings object.</value>
        public static IServiceSettings Service
        {
            get
            {
                return _serviceSettings;
            }
        }

        /// <summary>
        /// Gets the communication settings.
        /// </summary>
        /// <value>Instance of the settings.</value>
        public static ICommunicationSettings Communication
        {
            get
            {
                return _communicationSettings;
            }
        }

        /// <summary>
        /// Gets the settings for devices connections
        /// </summary>
        /// <value>Instance of the settings.</value>
        public static IDeviceSettings Devices
        {
            get
            {
                return _deviceSettings;
            }
        }

        /// <summary>
        /// Gets the quality management settings.
        /// </summary>
        /// <value>Quality management settings object.</value>
        public static IQualityManagementSettings QualityManagement
        {
            get
            {
                return _qualityManagementSettings;
            }
        }

        /// <summary>
        /// Gets the adjustment settings.
        /// </summary>
        /// <value>The adjustment variable descriptions settings.</value>
        public static IAdjustmentSettings Adjustment
        {
            get
            {
                return _adjustmentSettings;
            }
        }

        /// <summary>
        /// Gets the transfer settings
        /// </summary>
        /// <value>Instance of the settings.</value>
        public static ITransferSettings Transfer
        {
            get
            {
                return _transferSettings;
            }
        }

        /// <summary>
        /// Gets the license settings
        /// </summary>
        /// <value>Instance of the license settings.</value>
        public static ILicenseSettings License
        {
            get
            {
                return _licenseSettings;
            }
        }

        /// <summary>
        /// There's no way to have a separate settings store, a settings store needs to be attached for each
        /// setting object. Resolved by creating the data object and accessor objects in advance. When before the
        /// device started the configuration provider was loaded (remove connected provider objects) and new accessors
        /// attached. So all settings are device dependent and can change between devices.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
        private static readonly CommunicationSettings _communicationSettings = new CommunicationSettings();

        /// <summary>
        /// All settings objects are created once, with no accessor; one is attached only when
        /// Provider is assigned a non-null value. Static field initializers run before any static
        /// member is used, so the Provider setter always sees these instances.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
        private static readonly DeviceSettings _deviceSettings = new DeviceSettings();

        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
        private static readonly GeneralSettings _generalSettings = new GeneralSettings();

        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
        private static readonly QualityManagementSettings _qualityManagementSettings = new QualityManagementSettings();

        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
        private static readonly BalanceSettings _balanceSettings = new BalanceSettings();

        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
        private static readonly ModulesDosingSettings _modulesDosingSettings = new ModulesDosingSettings();

        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
        private static readonly SecuritySettings _securitySettings = new SecuritySettings();

        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
        private static readonly ServiceSettings _serviceSettings = new ServiceSettings();

        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
        private static readonly TransferSettings _transferSettings = new TransferSettings();

        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
        private static readonly AdjustmentSettings _adjustmentSettings = new AdjustmentSettings();

        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
        private static readonly LicenseSettings _licenseSettings = new LicenseSettings();

        /// <summary>
        /// Security settings
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "As SystemSettings moved to BusinessLogic and is widely accessed, it needs to be public at the moment.")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public class SecuritySettings : BaseSettings, ISecuritySettings
        {
            /// <summary>
            /// The user management enabled property name
            /// </summary>
            public const string UserManagementEnabledPropertyName = "UserManagementEnabled";

            /// <summary>
            /// Gets a value indicating whether user management is enabled.
            /// </summary>
            /// <value>
            /// True if user management is enabled.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool UserManagementEnabled
            {
                get
                {
                    // The key is exposed as a constant so other code can react to changes of this
                    // key by name. Renaming the string orphans any value already stored.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(UserManagementEnabledPropertyName, false);
                }

                set
                {
                    SettingsProvider.SetProperty(UserManagementEnabledPropertyName, value);
                }
            }

            /// <summary>
            /// Gets a value indicating whether automatic log-off is enabled when the balances gets in standby mode.
            /// </summary>
            /// <value>
            /// True if automatic log-off on standby is enabled.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool AutomaticLogOffEnabled
            {
                get
                {
                    // Default is true, so a fresh store logs users off automatically when the
                    // balance enters standby.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("AutomaticLogOffEnabled", true);
                }

                set
                {
                    SettingsProvider.SetProperty("AutomaticLogOffEnabled", value);
                }
            }

            /// <summary>
            /// Gets the timeout in minutes after that the automatic log-off occurs when the balance is in standby mode with automatic log-off enabled.
            /// </summary>
            /// <value>The timeout in minutes between 5 and 60.</value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public int AutomaticLogOffTimeout
            {
                get
                {
                    // The default is 10 minutes. The documented range of 5 to 60 is not enforced
                    // here; the setter stores any integer.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("AutomaticLogOffTimeout", 10);
                }

                set
                {
                    // No range check is made; validation must happen before this setter is called.
                    SettingsProvider.SetProperty("AutomaticLogOffTimeout", value);
                }
            }

            /// <summary>
            /// Gets a value indicating whether the user name is shown on the login form.
            /// </summary>
            /// <value>
            /// True if user name drop down is displayed, false if a text box will be displayed.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool UsersProposalListEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("UsersProposalListEnabled", true);
                }

                set
                {
                    SettingsProvider.SetProperty("UsersProposalListEnabled", value);
                }
            }

            /// <summary>
            /// Gets a value indiciating the enabled state of block settings feature.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public BlockSettingsState BlockSettingsState
            {
                get
                {
                    // The enum is stored under its own key. The default Disabled keeps the block
                    // settings feature off in a fresh store.
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault("BlockSettingsState", BlockSettingsState.Disabled);
                }

                set
                {
                    SettingsProvider.SetEnumProperty("BlockSettingsState", value);
                }
            }

            /// <summary>
            /// Gets a value indicating whether the Forgot Password button is shown on the login form
            /// </summary>
            /// <value>
            /// True if the Forgot Password button is shown.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool PasswordResetAllowed
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("PasswordResetAllowed", true);
                }

                set
                {
                    SettingsProvider.SetProperty("PasswordResetAllowed", value);
                }
            }

            /// <summary>
            /// Gets Data1 for use with cryptography. Security key information for LabX and DaVinci communication.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
            public byte[] Data1
            {
                get
                {
                    // The key material is stored as a Base64 string, because the store holds
                    // strings. An empty or missing value stands for "not set".
                    var storedValue = SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("Data1", string.Empty);

                    // An empty value returns an empty array instead of null, so callers can check
                    // Length without a null check. A non-empty value that is not valid Base64
                    // makes Convert.FromBase64String throw FormatException.
                    if (!string.IsNullOrEmpty(storedValue))
                    {
                        return System.Convert.FromBase64String(storedValue);
                    }

                    // A new array is returned on every read, so changing the returned bytes does
                    // not alter the stored value.
                    return new byte[0];
                }

                set
                {
                    // Convert.ToBase64String throws ArgumentNullException for a null array; pass
                    // an empty array to store an empty value. For example, bytes {1, 2, 3} are
                    // stored as "AQID".
                    var stringValue = System.Convert.ToBase64String(value);
                    SettingsProvider.SetProperty("Data1", stringValue);
                }
            }

            /// <summary>
            /// Gets Data2 for use with cryptography. Refer to <see cref="Data1"/> for comments
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
            public byte[] Data2
            {
                get
                {
                    // Same storage scheme as Data1: Base64 text, with an empty value read back as
                    // an empty array.
                    var storedValue = SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("Data2", string.Empty);

                    if (!string.IsNullOrEmpty(storedValue))
                    {
                        return System.Convert.FromBase64String(storedValue);
                    }

                    return new byte[0];
                }

                set
                {
                    var stringValue = System.Convert.ToBase64String(value);
                    SettingsProvider.SetProperty("Data2", stringValue);
                }
            }

            /// <summary>
            /// Gets Data3 for use with cryptography. Security key information for LabX and DaVinci communication.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
            public byte[] Data3
            {
                get
                {
                    // Same storage scheme as Data1: Base64 text, with an empty value read back as
                    // an empty array.
                    var storedValue = SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("Data3", string.Empty);

                    if (!string.IsNullOrEmpty(storedValue))
                    {
                        return System.Convert.FromBase64String(storedValue);
                    }

                    return new byte[0];
                }

                set
                {
                    var stringValue = System.Convert.ToBase64String(value);
                    SettingsProvider.SetProperty("Data3", stringValue);
                }
            }
        }

        /// <summary>
        /// Communication settings.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "As SystemSettings moved to BusinessLogic and is widely accessed, it needs to be public at the moment.")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public class CommunicationSettings : BaseSettings, ICommunicationSettings
        {
            /// <summary>
            /// These constants are the store keys for the properties below. Other code can refer to
            /// them to match change notifications, so each string must stay equal to the key the
            /// matching property uses.
            /// </summary>
            public const string WebServiceEncryptionEnabledPropertyName = "WebServiceEncryptionEnabled";
            public const string WebServiceModePropertyName = "WebServiceMode";
            public const string WebServiceConnectionTypePropertyName = "WebServiceConnectionType";
            public const string WebServicePortPropertyName = "WebServicePort";
            public const string WebServiceHttpsPortPropertyName = "WebServiceHttpsPort";
            public const string WebServiceSessionClientPasswordPropertyName = "WebServiceSessionClientPassword";
            public const string WebServiceSessionTimeoutPropertyName = "WebServiceSessionTimeout";
            public const string WebServiceCertificatePasswordPropertyName = "WebServiceCertificatePassword";
            public const string WebServiceCertificateInstalledPropertyName = "WebServiceCertificateInstalled";
            public const string IsBluetoothEnabledPropertyName = "IsBluetoothEnabled";
            public const string BluetoothIdPropertyName = "BluetoothId";
            public const string LabXModePropertyName = "LabXMode";
            public const string LabXServicePortPropertyName = "LabXServicePort";
            public const string EthernetIsDhcpEnabledPropertyName = "EthernetIsDhcpEnabled";
            public const string EthernetIpAddressPropertyName = "EthernetIpAddress";
            public const string EthernetSubnetMaskPropertyName = "EthernetSubnetMask";
            public const string EthernetPrimaryDnsPropertyName = "EthernetPrimaryDns";
            public const string EthernetSecondaryDnsPropertyName = "EthernetSecondaryDns";
            public const string EthernetDefaultGatewayPropertyName = "EthernetDefaultGateway";
            public const string HostNamePropertyName = "HostName";
            public const string MtSicsModePropertyName = "MtSicsMode";
            public const string AutomaticWeightValueOutputModePropertyName = "AutomaticWeightValueOutputMode";
            public const string ContinuousModeUpdatesPerSecondPropertyName = "ContinuousModeUpdatesPerSecond";
            public const string ContinuousModeOutputFormatPropertyName = "ContinuousModeOutputFormat";
            public const string ResultTransferTargetPropertyName = "ResultTransferTarget";
            public const string UsbHidWeightValueFieldLengthPropertyName = "UsbHidWeightValueFieldLength";
            public const string UsbHidIsPlusSignEnabledPropertyName = "UsbHidIsPlusSignEnabled";
            public const string UsbHidIsSignPositionDetachedPropertyName = "UsbHidIsSignPositionDetached";
            public const string UsbHidDecimalDelimiterPropertyName = "UsbHidDecimalDelimiter";
            public const string UsbHidIsNetIndicatorEnabledPropertyName = "UsbHidIsNetIndicatorEnabled";
            public const string UsbHidNetIndicatorFieldLengthPropertyName = "UsbHidNetIndicatorFieldLength";
            public const string UsbHidIsUnitFieldEnabledPropertyName = "UsbHidIsUnitFieldEnabled";
            public const string UsbHidUnitFieldLengthPropertyName = "UsbHidUnitFieldLength";
            public const string UsbHidIsResultId1EnabledPropertyName = "UsbHidIsResultId1Enabled";
            public const string UsbHidIsResultId2EnabledPropertyName = "UsbHidIsResultId2Enabled";
            public const string UsbHidIsDateEnabledPropertyName = "UsbHidIsDateEnabled";
            public const string UsbHidIsTimeEnabledPropertyName = "UsbHidIsTimeEnabled";
            public const string UsbHidFieldDelimiterPropertyName = "UsbHidFieldDelimiter";
            public const string UsbHidEndOfLineCharacterPropertyName = "UsbHidEndOfLineCharacter";
            public const string SicsWeightFieldLengthPropertyName = "SicsWeightFieldLength";
            public const string SicsIsPlusSignEnabledPropertyName = "SicsIsPlusSignEnabled";
            public const string SicsIsSignPositionDetachedPropertyName = "SicsIsSignPositionDetached";
            public const string SicsDecimalDelimiterPropertyName = "SicsDecimalDelimiter";
            public const string SicsIsNetIndicatorEnabledPropertyName = "SicsIsNetIndicatorEnabled";
            public const string SicsNetIndicatorFieldLengthPropertyName = "SicsNetIndicatorFieldLength";
            public const string SicsIsUnitFieldEnabledPropertyName = "SicsIsUnitFieldEnabled";
            public const string SicsUnitFieldLengthPropertyName = "SicsUnitFieldLength";

            /// <summary>
            /// Gets a value indicating whether bluetooth communication is enabled.
            /// </summary>
            public bool IsBluetoothEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(IsBluetoothEnabledPropertyName, false);
                }

                set
                {
                    SettingsProvider.SetProperty(IsBluetoothEnabledPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the bluetooth id.
            /// </summary>
            /// <value>
            /// The bluetooth id.
            /// </value>
            public string BluetoothId
            {
                get
                {
                    // A null default means "not configured"; callers must handle null rather than
                    // an empty string.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(BluetoothIdPropertyName, (string)null);
                }

                set
                {
                    SettingsProvider.SetProperty(BluetoothIdPropertyName, value);
                }
            }

            /// <summary>
            /// Gets a value indicating whether LabX mode enabled.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public LabXMode LabXMode
            {
                get
                {
                    // Inactive is the "off" value: LabXModeEnabled below treats every other mode
                    // as enabled.
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(LabXModePropertyName, LabXMode.Inactive);
                }

                set
                {
                    SettingsProvider.SetEnumProperty(LabXModePropertyName, value);
                }
            }

            /// <summary>
            /// Gets the name of the LabX servce port to which is listened to.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public int LabXServicePort
            {
                get
                {
                    // Default listening port 8014, used until a value is stored.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(LabXServicePortPropertyName, 8014);
                }

                set
                {
                    SettingsProvider.SetProperty(LabXServicePortPropertyName, value);
                }
            }

            /// <summary>
            /// Gets a value indicating whether LabX mode enabled.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool LabXModeEnabled
            {
                get
                {
                    // Derived, never stored. Any mode other than Inactive counts as enabled, so a
                    // newly added LabXMode value is automatically treated as enabled.
                    return LabXMode != LabXMode.Inactive;
                }
            }

            /// <summary>
            /// Gets a value indicating whether the file server is enabled.
            /// </summary>
            /// <value>
            /// True if the file server is enabled, false otherwise.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool FileServerEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("FileServerEnabled", false);
                }

                set
                {
                    SettingsProvider.SetProperty("FileServerEnabled", value);
                }
            }

            /// <summary>
            /// Gets a value indicating whether web service encryption is enabled.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool WebServiceEncryptionEnabled
            {
                get
                {
                    // Encryption defaults to on for a fresh store.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(WebServiceEncryptionEnabledPropertyName, true);
                }

                set
                {
                    SettingsProvider.SetProperty(WebServiceEncryptionEnabledPropertyName, value);
                }
            }

            /// <summary>
            /// Gets the web service mode.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public WebServiceMode WebServiceMode
            {
                get
                {
                    // The web service stays Inactive until a mode is stored.
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(WebServiceModePropertyName, WebServiceMode.Inactive);
                }

                set
                {
                    SettingsProvider.SetEnumProperty(WebServiceModePropertyName, value);
                }
            }

            /// <summary>
            /// Gets the HTTP port for web service communication.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public int WebServicePort
            {
                get
                {
                    // Default HTTP port 81; the HTTPS default below is 444. The two are
                    // independent keys, and nothing checks that they differ.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(WebServicePortPropertyName, 81);
                }

                set
                {
                    SettingsProvider.SetProperty(WebServicePortPropertyName, value);
                }
            }

            /// <summary>
            /// Gets the HTTPS port for web service communication.
            /// </summary>
            public int WebServiceHttpsPort
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(WebServiceHttpsPortPropertyName, 444);
                }

                set
                {
                    SettingsProvider.SetProperty(WebServiceHttpsPortPropertyName, value);
                }
            }

            /// <summary>
            /// Gets the password for web service communication.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public string WebServiceSessionClientPassword
            {
                get
                {
                    // An empty default means no password is set; it is never null on first read.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(WebServiceSessionClientPasswordPropertyName, string.Empty);
                }

                set
                {
                    SettingsProvider.SetProperty(WebServiceSessionClientPasswordPropertyName, value);
                }
            }

            /// <summary>
            /// Gets the timeout in minutes for the web service session.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public int WebServiceSessionTimeout
            {
                get
                {
                    // The default is 120 minutes. No bounds are checked.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(WebServiceSessionTimeoutPropertyName, 120);
                }

                set
                {
                    SettingsProvider.SetProperty(WebServiceSessionTimeoutPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the type of the web service connection.
            /// </summary>
            /// <value>
            /// The type of the web service connection.
            /// </value>
            public WebServiceConnectionType WebServiceConnectionType
            {
                get
                {
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(WebServiceConnectionTypePropertyName, WebServiceConnectionType.Http);
                }

                set
                {
                    SettingsProvider.SetEnumProperty(WebServiceConnectionTypePropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the web service certificate password.
            /// </summary>
            /// <value>
            /// The web service certificate password.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public string WebServiceCertificatePassword
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(WebServiceCertificatePasswordPropertyName, string.Empty);
                }

                set
                {
                    SettingsProvider.SetProperty(WebServiceCertificatePasswordPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the web service certificate is installed.
            /// </summary>
            /// <value>
            /// <c>true</c> if [web service certificate is installed]; otherwise, <c>false</c>.
            /// </value>
            public bool WebServiceCertificateInstalled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(WebServiceCertificateInstalledPropertyName, false);
                }

                set
                {
                    SettingsProvider.SetProperty(WebServiceCertificateInstalledPropertyName, value);
                }
            }

            /// <summary>
            /// Gets a value indicating the availability mode of the MTSics service.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public MtSicsMode MtSicsMode
            {
                get
                {
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(MtSicsModePropertyName, MtSicsMode.Inactive);
                }

                set
                {
                    SettingsProvider.SetEnumProperty(MtSicsModePropertyName, value);
                }
            }

            /// <summary>
            /// Gets a value indicating the port of the MtSics service.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public int MtSicsPort
            {
                get
                {
                    // The key is a literal here, not one of the name constants above.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("MtSicsPort", 8001);
                }

                set
                {
                    SettingsProvider.SetProperty("MtSicsPort", value);
                }
            }

            /// <summary>
            /// Gets the comport for which is redirected to SicsService
            /// </summary>
            /// <value>
            /// The comport for which is redirected to SicsService
            ///    1 = COM1;
            ///    4 = DC_MT; ;
            ///    which is defined as default settings
            /// </value>
            [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ComPort")]
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public int SerialServerComPort
            {
                get
                {
                    // Read-only: the value can only be changed in the store itself. The default is
                    // 4.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("SerialServerComPort", 4);
                }
            }

            /// <summary>
            /// Gets the availability mode of the MTSics host.
            /// </summary>
            /// <value>
            /// The MTSics host.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool SicsHostEnabled
            {
                get
                {
                    // The property is named SicsHostEnabled, but the stored key is
                    // "MtSicsHostEnabled"; the key is what counts for existing data.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("MtSicsHostEnabled", true);
                }
            }

            /// <summary>
            /// Gets or sets the automatic weight value output mode.
            /// </summary>
            /// <value>
            /// The automatic weight value output mode.
            /// </value>
            public AutomaticWeightValueOutputMode AutomaticWeightValueOutputMode
            {
                get
                {
                    // Default output mode is Protocol.
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(AutomaticWeightValueOutputModePropertyName, AutomaticWeightValueOutputMode.Protocol);
                }

                set 
                {
                    SettingsProvider.SetEnumProperty(AutomaticWeightValueOutputModePropertyName, value); 
                }
            }

            /// <summary>
            /// Gets or sets the number of times values are updated per second in continuous mode.
            /// </summary>
            /// <value>
            /// The continuous mode updates per second.
            /// </value>
            public int ContinuousModeUpdatesPerSecond
            {
                get
                {
                    // The default is 6 updates per second. No lower bound is checked, so callers
                    // that turn this into an interval must guard against 0.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(ContinuousModeUpdatesPerSecondPropertyName, 6);
                }

                set
                {
                    SettingsProvider.SetProperty(ContinuousModeUpdatesPerSecondPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the continuous mode output format.
            /// </summary>
            /// <value>
            /// The continuous mode output format.
            /// </value>
            public ContinuousModeOutputFormat ContinuousModeOutputFormat
            {
                get
                {
                    // Continuous output uses the MtSics format by default.
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(ContinuousModeOutputFormatPropertyName, ContinuousModeOutputFormat.MtSics);
                }

                set 
                {
                    SettingsProvider.SetEnumProperty(ContinuousModeOutputFormatPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the result transfer target.
            /// </summary>
            /// <value>
            /// The result transfer target.
            /// </value>
            public ResultTransferTarget ResultTransferTarget
            {
                get
                {
                    // Results go to HID by default.
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(ResultTransferTargetPropertyName, ResultTransferTarget.Hid);
                }

                set 
                {
                    SettingsProvider.SetEnumProperty(ResultTransferTargetPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the length of the weight value field for HID mode.
            /// </summary>
            /// <value>
            /// The length of the weight value field for HID mode.
            /// </value>
            public int UsbHidWeightValueFieldLength
            {
                get
                {
                    // The field lengths default to 1 for value and unit and to 2 for the net
                    // indicator. The same defaults are repeated for the Sics variants below.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(UsbHidWeightValueFieldLengthPropertyName, 1);
                }

                set
                {
                    SettingsProvider.SetProperty(UsbHidWeightValueFieldLengthPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the net indicator is sent for HID mode.
            /// </summary>
            /// <value>
            ///   <c>true</c> if the net indicator is sent for HID mode; otherwise, <c>false</c>.
            /// </value>
            public bool UsbHidIsNetIndicatorEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(UsbHidIsNetIndicatorEnabledPropertyName, false);
                }

                set
                {
                    SettingsProvider.SetProperty(UsbHidIsNetIndicatorEnabledPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the net indicator field length for HID mode.
            /// </summary>
            /// <value>
            /// The net indicator field length for HID mode.
            /// </value>
            public int UsbHidNetIndicatorFieldLength
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(UsbHidNetIndicatorFieldLengthPropertyName, 2);
                }

                set
                {
                    SettingsProvider.SetProperty(UsbHidNetIndicatorFieldLengthPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the plus sign can be displayed/sent.
            /// </summary>
            /// <value>
            ///   <c>true</c> if the plus sign  can be displayed/sent; otherwise, <c>false</c>.
            /// </value>
            public bool UsbHidIsPlusSignEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(UsbHidIsPlusSignEnabledPropertyName, false);
                }

                set
                {
                    SettingsProvider.SetProperty(UsbHidIsPlusSignEnabledPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the UsbHidIsSignPositionDetached is enabled.
            /// </summary>
            /// <value>
            ///   <c>true</c> if the UsbHidIsSignPositionDetached is enabled; otherwise, <c>false</c>.
            /// </value>
            public bool UsbHidIsSignPositionDetached
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(UsbHidIsSignPositionDetachedPropertyName, false);
                }

                set
                {
                    SettingsProvider.SetProperty(UsbHidIsSignPositionDetachedPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the special character which serves for  the UsbHidDecimalDelimiter.
            /// </summary>
            /// <value>
            /// The UsbHidDecimalDelimiter special character .
            /// </value>
            public HidSpecialCharacter UsbHidDecimalDelimiter
            {
                get
                {
                    // Default decimal delimiter is a period; the HID field delimiter defaults to a
                    // tab and the line end to Enter.
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(UsbHidDecimalDelimiterPropertyName, HidSpecialCharacter.Period);
                }

                set
                {
                    SettingsProvider.SetEnumProperty(UsbHidDecimalDelimiterPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the unit is taken into the packet.
            /// </summary>
            /// <value>
            ///   <c>true</c> if the unit is taken into the packet; otherwise, <c>false</c>.
            /// </value>
            public bool UsbHidIsUnitFieldEnabled
            {
                get
                {
                    // The unit field is the only packet field enabled by default; the ID, date and
                    // time fields default to off.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(UsbHidIsUnitFieldEnabledPropertyName, true);
                }

                set
                {
                    SettingsProvider.SetProperty(UsbHidIsUnitFieldEnabledPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the length of the unit field for HID mode.
            /// </summary>
            /// <value>
            /// The length of the unit field for HID mode.
            /// </value>
            public int UsbHidUnitFieldLength
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(UsbHidUnitFieldLengthPropertyName, 1);
                }

                set
                {
                    SettingsProvider.SetProperty(UsbHidUnitFieldLengthPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the special character which serves as the field delimiter for HID mode.
            /// </summary>
            /// <value>
            /// The UsbHidFieldDelimiter special character.
            /// </value>
            public HidSpecialCharacter UsbHidFieldDelimiter
            {
                get
                {
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(UsbHidFieldDelimiterPropertyName, HidSpecialCharacter.Tabulator);
                }

                set
                {
                    SettingsProvider.SetEnumProperty(UsbHidFieldDelimiterPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the special character which serves for  the UsbHidEndOfLineCharacter.
            /// </summary>
            /// <value>
            /// The UsbHidEndOfLineCharacter special character.
            /// </value>
            public HidSpecialCharacter UsbHidEndOfLineCharacter
            {
                get
                {
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(UsbHidEndOfLineCharacterPropertyName, HidSpecialCharacter.Enter);
                }

                set
                {
                    SettingsProvider.SetEnumProperty(UsbHidEndOfLineCharacterPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether Result ID1 field is taken into the packet.
            /// </summary>
            /// <value>
            ///   <c>true</c> if Result ID1 field is taken into the packet; otherwise, <c>false</c>.
            /// </value>
            public bool UsbHidIsResultId1Enabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(UsbHidIsResultId1EnabledPropertyName, false);
                }

                set
                {
                    SettingsProvider.SetProperty(UsbHidIsResultId1EnabledPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether Result ID2 field is taken into the packet.
            /// </summary>
            /// <value>
            ///   <c>true</c> if Result ID2 field is taken into the packet; otherwise, <c>false</c>.
            /// </value>
            public bool UsbHidIsResultId2Enabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(UsbHidIsResultId2EnabledPropertyName, false);
                }

                set
                {
                    SettingsProvider.SetProperty(UsbHidIsResultId2EnabledPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the date field is taken into the packet.
            /// </summary>
            /// <value>
            ///   <c>true</c> if the date field is taken into the packet; otherwise, <c>false</c>.
            /// </value>
            public bool UsbHidIsDateEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(UsbHidIsDateEnabledPropertyName, false);
                }

                set
                {
                    SettingsProvider.SetProperty(UsbHidIsDateEnabledPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the time field is taken into the packet.
            /// </summary>
            /// <value>
            ///   <c>true</c> if the time field is taken into the packet; otherwise, <c>false</c>.
            /// </value>
            public bool UsbHidIsTimeEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(UsbHidIsTimeEnabledPropertyName, false);
                }

                set
                {
                    SettingsProvider.SetProperty(UsbHidIsTimeEnabledPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the length of the weight value field.
            /// </summary>
            /// <value>
            /// The length of the weight value field.
            /// </value>
            public int SicsWeightFieldLength
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(SicsWeightFieldLengthPropertyName, 1);
                }

                set
                {
                    SettingsProvider.SetProperty(SicsWeightFieldLengthPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the mass + indicator is sent for PRIRONOR-SICS.
            /// </summary>
            /// <value>
            ///   <c>true</c> if the mass + indicator is sent for PRIRONOR-SICS; otherwise, <c>false</c>.
            /// </value>
            public bool SicsIsNetIndicatorEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(SicsIsNetIndicatorEnabledPropertyName, false);
                }

                set
                {
                    SettingsProvider.SetProperty(SicsIsNetIndicatorEnabledPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the net indicator field length for PRIRONOR-SICS.
            /// </summary>
            /// <value>
            /// The mass + indicator field length for PRIRONOR-SICS.
            /// </value>
            public int SicsNetIndicatorFieldLength
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(SicsNetIndicatorFieldLengthPropertyName, 2);
                }

                set
                {
                    SettingsProvider.SetProperty(SicsNetIndicatorFieldLengthPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the plus sign can be displayed/sent.
            /// </summary>
            /// <value>
            ///   <c>true</c> if the plus sign  can be displayed/sent; otherwise, <c>false</c>.
            /// </value>
            public bool SicsIsPlusSignEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(SicsIsPlusSignEnabledPropertyName, false);
                }

                set
                {
                    SettingsProvider.SetProperty(SicsIsPlusSignEnabledPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the SicsIsSignPositionDetached is enabled.
            /// </summary>
            /// <value>
            ///   <c>true</c> if the SicsIsSignPositionDetached is enabled; otherwise, <c>false</c>.
            /// </value>
            public bool SicsIsSignPositionDetached
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(SicsIsSignPositionDetachedPropertyName, false);
                }

                set
                {
                    SettingsProvider.SetProperty(SicsIsSignPositionDetachedPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the special character which serves for  the SicsDecimalDelimiter.
            /// </summary>
            /// <value>
            /// The SicsDecimalDelimiter special character .
            /// </value>
            public HidSpecialCharacter SicsDecimalDelimiter
            {
                get
                {
                    // The Sics delimiter reuses the HID special character enum and is stored under
                    // its own key, separate from the HID setting.
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(SicsDecimalDelimiterPropertyName, HidSpecialCharacter.Period);
                }

                set
                {
                    SettingsProvider.SetEnumProperty(SicsDecimalDelimiterPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the unit is taken into the packet.
            /// </summary>
            /// <value>
            ///   <c>true</c> if the unit is taken into the packet; otherwise, <c>false</c>.
            /// </value>
            public bool SicsIsUnitFieldEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(SicsIsUnitFieldEnabledPropertyName, true);
                }

                set
                {
                    SettingsProvider.SetProperty(SicsIsUnitFieldEnabledPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the length of the unit field for PRIRONOR-SICS.
            /// </summary>
            /// <value>
            /// The length of the unit field for PRIRONOR-SICS.
            /// </value>
            public int SicsUnitFieldLength
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(SicsUnitFieldLengthPropertyName, 1);
                }

                set
                {
                    SettingsProvider.SetProperty(SicsUnitFieldLengthPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the file server address.
            /// </summary>
            /// <value>
            /// The file server address.
            /// </value>
            public string FileServerAddress
            {
                get
                {
                    // An empty default means no server is configured; GetNetShareName below then
                    // yields a path with no host.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("FileServerAddress", string.Empty);
                }

                set
                {
                    SettingsProvider.SetProperty("FileServerAddress", value);
                }
            }

            /// <summary>
            /// Gets the Full Path of NetShare on file server.
            /// </summary>
            /// <value>
            /// The Full Path of NetShare on file server.
            /// </value>
            public string GetNetShareName
            {
                // Derived, never stored. Path.Combine joins address and share with a backslash,
                // for example "srv" and "data" give \\srv\data. If the share name is itself a
                // rooted path, Path.Combine returns only the share part, and the "\\" prefix is
                // still added.
                get
                {
                    return @"\\" + System.IO.Path.Combine(FileServerAddress, FileServerShareName);
                }
            }

            /// <summary>
            /// Gets or sets the file server share name.
            /// </summary>
            /// <value>
            /// The file server share name.
            /// </value>
            public string FileServerShareName
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("FileServerShareName", string.Empty);
                }

                set
                {
                    SettingsProvider.SetProperty("FileServerShareName", value);
                }
            }

            /// <summary>
            /// Gets or sets the file server domain name for credentials.
            /// </summary>
            /// <value>
            /// The file server credential domain name.
            /// </value>
            public string FileServerCredentialDomainName
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("FileServerCredentialDomainName", string.Empty);
                }

                set
                {
                    SettingsProvider.SetProperty("FileServerCredentialDomainName", value);
                }
            }

            /// <summary>
            /// Gets or sets the automatic export target.
            /// </summary>
            /// <value>
            /// The automatic export target.
            /// </value>
            public FileTransferType AutomaticExportTarget
            {
                get
                {
                    // When the file server is disabled, the target is forced to UsbDisk without
                    // reading the store. A stored FileServer target is kept and takes effect again
                    // once the server is enabled.
                    if (!FileServerEnabled)
                    {
                        return FileTransferType.UsbDisk;
                    }

                    // Reached only with the file server enabled; a missing key is then initialized
                    // to UsbDisk.
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault("AutomaticExportTarget", FileTransferType.UsbDisk);
                }

                set
                {
                    SettingsProvider.SetEnumProperty("AutomaticExportTarget", value);
                }
            }

            /// <summary>
            /// Gets or sets the streaming import path.
            /// </summary>
            /// <value>
            /// The file server import path.
            /// </value>
            public string FileServerImportPath
            {
                get
                {
                    // The import, export and certificate paths default to the relative names
                    // Import, Export and Certificates.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("FileServerImportPath", "Import");
                }

                set
                {
                    SettingsProvider.SetProperty("FileServerImportPath", value);
                }
            }

            /// <summary>
            /// Gets or sets the streaming export path.
            /// </summary>
            /// <value>
            /// The file server export path.
            /// </value>
            public string FileServerExportPath
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("FileServerExportPath", "Export");
                }

                set
                {
                    SettingsProvider.SetProperty("FileServerExportPath", value);
                }
            }

            /// <summary>
            /// Gets or sets the file server certificates path.
            /// </summary>
            /// <value>
            /// The file server certificates path.
            /// </value>
            public string FileServerCertificatesPath
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("FileServerCertificatesPath", "Certificates");
                }

                set
                {
                    SettingsProvider.SetProperty("FileServerCertificatesPath", value);
                }
            }
            
            /// <summary>
            /// Gets or sets the file server credential user id.
            /// </summary>
            /// <value>
            /// The file server credential user id.
            /// </value>
            public string FileServerCredentialUserId
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("FileServerCredentialUserId", string.Empty);
                }

                set
                {
                    SettingsProvider.SetProperty("FileServerCredentialUserId", value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the ethernet DHCP is enabled.
            /// </summary>
            /// <value>
            /// <c>true</c> if the ethernet DHCP is enabled; otherwise, <c>false</c>.
            /// </value>
            public bool EthernetIsDhcpEnabled
            {
                get
                {
                    // DHCP is on by default. The static address fields below default to null,
                    // meaning "not set", and only matter once DHCP is off.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(EthernetIsDhcpEnabledPropertyName, true);
                }

                set
                {
                    SettingsProvider.SetProperty(EthernetIsDhcpEnabledPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the ethernet IP address.
            /// </summary>
            /// <value>
            /// The ethernet IP address.
            /// </value>
            public string EthernetIpAddress
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(EthernetIpAddressPropertyName, (string)null);
                }

                set
                {
                    SettingsProvider.SetProperty(EthernetIpAddressPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the ethernet subnet mask.
            /// </summary>
            /// <value>
            /// The ethernet subnet mask.
            /// </value>
            public string EthernetSubnetMask
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(EthernetSubnetMaskPropertyName, (string)null);
                }

                set
                {
                    SettingsProvider.SetProperty(EthernetSubnetMaskPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the ethernet primary DNS.
            /// </summary>
            /// <value>
            /// The ethernet primary DNS.
            /// </value>
            public string EthernetPrimaryDns
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(EthernetPrimaryDnsPropertyName, (string)null);
                }

                set
                {
                    SettingsProvider.SetProperty(EthernetPrimaryDnsPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the ethernet secondary DNS.
            /// </summary>
            /// <value>
            /// The ethernet secondary DNS.
            /// </value>
            public string EthernetSecondaryDns
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(EthernetSecondaryDnsPropertyName, (string)null);
                }

                set
                {
                    SettingsProvider.SetProperty(EthernetSecondaryDnsPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the ethernet default gateway.
            /// </summary>
            /// <value>
            /// The ethernet default gateway.
            /// </value>
            public string EthernetDefaultGateway
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(EthernetDefaultGatewayPropertyName, (string)null);
                }

                set
                {
                    SettingsProvider.SetProperty(EthernetDefaultGatewayPropertyName, value);
                }
            }

            /// <summary>
            /// Gets or sets the host name
            /// </summary>
            public string HostName
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(HostNamePropertyName, (string)null);
                }

                set
                {
                    SettingsProvider.SetProperty(HostNamePropertyName, value);
                }
            }

            /// <summary>
            /// Get or set host unit defined by host settings.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public WeightUnit? HostUnit
            {
                get
                {
                    // The key comes from HostSettingsMap rather than a constant in this class. A
                    // null default means no host unit is set.
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault<WeightUnit>(HostSettingsMap.HostUnit.DatabaseKey, (WeightUnit?)null);
                }

                set
                {
                    SettingsProvider.SetEnumProperty<WeightUnit>(HostSettingsMap.HostUnit.DatabaseKey, value);
                }
            }
        }

        /// <summary>
        /// Device settings.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "As SystemSettings moved to BusinessLogic and is widely accessed, it needs to be public at the moment.")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public class DeviceSettings : BaseSettings, IDeviceSettings
        {
            /// <summary>
            /// Gets a value indicating whether DLC is configured.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool DlcConfigured
            {
                get
                {
                    // Read-only flags in this class default to true and have no setter. They can
                    // only be changed through the store.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("DlcConfigured", true);
                }
            }

            /// <summary>
            /// Gets the serial communication achieved by com port for which the communication to DLC is established
            /// </summary>
            /// <value>
            /// The DL C serial comport.
            ///    1 = COM1;
            ///    which is defined as default settings
            /// </value>
            [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ComPort")]
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public string DlcSerialComPort
            {
                get
                {
                    // COM ports are stored as strings holding only the number: "1" is the default
                    // for the DLC link.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("DlcSerialComPort", "1");
                }
            }

            /// <summary>
            /// Gets the serial communication achieved by virtual com port for which the communication to DLC is established
            /// </summary>
            /// <value>
            /// The DL C serial comport.
            ///    12 = COM12;   Virtual serial ports;
            ///    which is defined as default settings
            /// </value>
            [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ComPort")]
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public string FeederVirtualComPort
            {
                get
                {
                    // The feeder uses virtual COM port "12" by default; unlike the DLC port, this
                    // one can be set.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("FeederVirtualComPort", "12");
                }

                set
                {
                    SettingsProvider.SetProperty("FeederVirtualComPort", value);
                }
            }

            /// <summary>
            /// Read-only switch that defaults to on.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool DlcHeartbeatEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("DlcHeartbeatEnabled", true);
                }
            }

            /// <summary>
            /// Read-only switch that defaults to on.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool BridgeFirmwareUpdateEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("BridgeFirmwareUpdateEnabled", true);
                }
            }

            /// <summary>
            /// Read-only switch that defaults to on.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool DlcRestartEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("DlcRestartEnabled", true);
                }
            }

            /// <summary>
            /// Settable switch that defaults to off.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool RestartTerminalOnly
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("RestartTerminalOnly", false);
                }

                set
                {
                    SettingsProvider.SetProperty("RestartTerminalOnly", value);
                }
            }

            /// <summary>
            /// Gets a semi-colon separated list of serial com port from which the peripheral manager should filter out as it's a non-existing but registered port.
            /// </summary>
            [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ComPorts")]
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public string PeripheralManagerIgnoreComPorts
            {
                get
                {
                    // The value is a semicolon-separated list; an empty default means no port is
                    // filtered out.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("PeripheralManagerIgnoreComPorts", string.Empty);
                }
            }
        }

        /// <summary>
        /// General settings.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "As SystemSettings moved to BusinessLogic and is widely accessed, it needs to be public at the moment.")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public class GeneralSettings : BaseSettings, IGeneralSettings
        {
            /// <summary>
            /// Gets a value indicating whether production terminal is enabled.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool ProductionTerminalEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ProductionTerminalEnabled", false);
                }
            }

            /// <summary>
            /// Gets the value indicating whether the memory usage system message is enabled.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool MemoryUsageSystemMessagesEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("MemoryUsageSystemMessagesEnabled", true);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating how much is the production bubble rotated.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public int ProductionBubbleRotation
            {
                get
                {
                    // The default rotation is 0; the unit and range are not checked here.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ProductionBubbleRotation", 0);
                }

                set
                {
                    SettingsProvider.SetProperty("ProductionBubbleRotation", value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether license agreement was shown and accepted.
            /// </summary>
            public bool IsLicenseAgreed
            {
                get
                {
                    // Defaults to false, so the license agreement is not yet accepted on a fresh
                    // store.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("IsLicenseAgreed", false);
                }

                set
                {
                    SettingsProvider.SetProperty("IsLicenseAgreed", value);
                }
            }
        }

        /// <summary>
        /// Balance settings.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "As SystemSettings moved to BusinessLogic and is widely accessed, it needs to be public at the moment.")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public class BalanceSettings : BaseSettings, IBalanceSettings
        {
            /// <summary>
            /// The language property name
            /// </summary>
            public const string LanguagePropertyName = "Language";

            /// <summary>
            /// The allowed time formats. Index 0, "HH:mm", is the default (set in the constructor).
            /// The list is static and shared by every instance.
            /// </summary>
            [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter")]
            private static readonly List<string> _availableTimeFormats = new List<string> { "HH:mm", "hh:mm tt", "HH.mm", "hh.mm tt" };
            /// <summary>
            /// The allowed date formats. Index 1 is the default, so reordering this list changes
            /// the default date format.
            /// </summary>
            [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter")]
            private static readonly List<string> _availableDateFormats = new List<string> { "d.MMM.yyyy", "MMM d yyyy", "dd.MM.yyyy", "MM/dd/yyyy", "yyyy-MM-dd", "yyyy/MM/dd", @"YYYY年M月D日" };

            /// <summary>
            /// Cache for the date format. Null means "not loaded"; the next read reloads it from
            /// the store.
            /// </summary>
            private string _dateFormat;
            /// <summary>
            /// Cache for the time format. Null means "not loaded".
            /// </summary>
            private string _timeFormat;
            private string _defaultTimeFormat;
            private string _defaultDateFormat;

            /// <summary>
            /// Defaults are fixed at construction: "HH:mm" for time and "MMM d yyyy" for date.
            /// </summary>
            public BalanceSettings()
            {
                _defaultTimeFormat = _availableTimeFormats[0];
                _defaultDateFormat = _availableDateFormats[1];
            }

            /// <summary>
            /// Called from the Provider setter before a new accessor is attached, so the formats
            /// are re-read from the new store.
            /// </summary>
            internal void ClearCache()
            {
                _dateFormat = null;
                _timeFormat = null;
            }

            public string DefaultTimeFormat
            {
                get
                {
                    return _defaultTimeFormat;
                }
            }

            public string DefaultDateFormat
            {
                get
                {
                    return _defaultDateFormat;
                }
            }

            /// <summary>
            /// Gets or sets the balance id.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public string BalanceId
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(BalanceSettingsMap.BalanceId.DatabaseKey, string.Empty);
                }

                set
                {
                    SettingsProvider.SetProperty(BalanceSettingsMap.BalanceId.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the export file transfer type.
            /// </summary>
            /// <value>
            /// The export file transfer type.
            /// </value>
            public FileTransferType ExportFileTransferType
            {
                get
                {
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(BalanceSettingsMap.ExportFileTransferType.DatabaseKey, FileTransferType.UsbDisk);
                }

                set
                {
                    SettingsProvider.SetEnumProperty(BalanceSettingsMap.ExportFileTransferType.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the path where to export relative to the root of the USB disk.
            /// </summary>
            /// <value>
            /// The export path.
            /// </value>
            public string ExportPath
            {
                get
                {
                    // The default export folder name is used relative to the USB disk root.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(BalanceSettingsMap.ExportPath.DatabaseKey, "SYNEREX ALNOLOR");
                }

                set
                {
                    SettingsProvider.SetProperty(BalanceSettingsMap.ExportPath.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether standby mode is enabled.
            /// </summary>
            /// <value>
            /// True if standby mode is enabled, false otherwise.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool StandbyEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(BalanceSettingsMap.StandbyEnabled.DatabaseKey, true);
                }

                set
                {
                    SettingsProvider.SetProperty(BalanceSettingsMap.StandbyEnabled.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the standby timeout.
            /// </summary>
            /// <value>
            /// The standby timeout in minutes.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public int StandbyTimeout
            {
                get
                {
                    // The default is 10 minutes; the value is not validated.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(BalanceSettingsMap.StandbyTimeout.DatabaseKey, 10);
                }

                set
                {
                    SettingsProvider.SetProperty(BalanceSettingsMap.StandbyTimeout.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the language.
            /// </summary>
            /// <value>
            /// The language.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public Language Language
            {
                get
                {
                    // The default language comes from TypeDataSettings and is written to the store
                    // on first read.
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(BalanceSettingsMap.Language.DatabaseKey, TypeDataSettings.DefaultLanguage);
                }

                set
                {
                    SettingsProvider.SetEnumProperty(BalanceSettingsMap.Language.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets the available time format.
            /// </summary>
            /// <value>
            /// The available time formats.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public IList<string> AvailableTimeFormats
            {
                get
                {
                    // This returns the live static list, so a caller that casts it back and
                    // changes it alters validation for every instance.
                    return _availableTimeFormats;
                }
            }

            /// <summary>
            /// Gets the available date formats.
            /// </summary>
            /// <value>
            /// The available date formats.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public IList<string> AvailableDateFormats
            {
                get
                {
                    return _availableDateFormats;
                }
            }

            /// <summary>
            /// Gets or sets the expression for display time format.
            /// </summary>
            /// <value>
            /// The time format.
            /// </value>
            /// <exception cref="System.ArgumentException">Only the following formats are allowed {_availableTimeFormats}</exception>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public string TimeFormat
            {
                get
                {
                    // The first read loads the value from the store, writing the default if it is
                    // missing, and later reads use the cache. A value changed directly in the
                    // store is not seen until ClearCache or Rollback runs.
                    if (_timeFormat == null)
                    {
                        _timeFormat = SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(BalanceSettingsMap.TimeFormat.DatabaseKey, DefaultTimeFormat);
                    }

                    return _timeFormat;
                }

                set
                {
                    // Only the listed formats are accepted; anything else throws before the cache
                    // or the store is touched. A null value fails the Contains check as well.
                    if (!AvailableTimeFormats.Contains(value))
                    {
                        throw new ArgumentException(PRIRONOR.Spectra.BaseFramework.StringHelper.Format("Only the following formats are allowed {0}", string.Join(", ", AvailableTimeFormats)));
                    }

                    // The cache is updated before the store write. If the store write throws, the
                    // cache still holds the new value until it is cleared.
                    _timeFormat = value;
                    SettingsProvider.SetProperty(BalanceSettingsMap.TimeFormat.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Returns a value indicating whether the time format uses meridiem (am/pm) or the 24 hour format.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool IsTimeFormatMeridiem
            {
                get
                {
                    // The check is case-sensitive: "hh:mm tt" contains "hh" and counts as 12-hour,
                    // while "HH:mm" does not.
                    return TimeFormat.Contains("hh");
                }
            }

            /// <summary>
            /// Gets or sets the expression for display date format.
            /// </summary>
            /// <value>
            /// The date format.
            /// </value>
            /// <exception cref="System.ArgumentException">Only the following formats are allowed {_availableDateFormats}</exception>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public string DateFormat
            {
                get
                {
                    // Same lazy loading as TimeFormat; the default date format is "MMM d yyyy".
                    if (_dateFormat == null)
                    {
                        _dateFormat = SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(BalanceSettingsMap.DateFormat.DatabaseKey, DefaultDateFormat);
                    }

                    return _dateFormat;
                }

                set
                {
                    // Only the listed date formats are accepted; anything else throws before any
                    // state changes.
                    if (!AvailableDateFormats.Contains(value))
                    {
                        throw new ArgumentException(PRIRONOR.Spectra.BaseFramework.StringHelper.Format("Only the following formats are allowed {0}", string.Join(", ", AvailableDateFormats)));
                    }

                    _dateFormat = value;
                    SettingsProvider.SetProperty(BalanceSettingsMap.DateFormat.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the time zone.
            /// </summary>
            /// <value>
            /// The time zone.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public string TimeZone
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(BalanceSettingsMap.TimeZone.DatabaseKey, string.Empty);
                }

                set
                {
                    SettingsProvider.SetProperty(BalanceSettingsMap.TimeZone.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the keyboard layout.
            /// </summary>
            /// <value>
            /// The keyboard layout.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public string KeyboardLayout
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(BalanceSettingsMap.KeyboardLayout.DatabaseKey, TypeDataSettings.DefaultKeyboardLayout);
                }

                set
                {
                    SettingsProvider.SetProperty(BalanceSettingsMap.KeyboardLayout.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets the current value of M37 to display the state of the value.
            /// </summary>
            /// <value>
            /// The current M37 value.
            /// </value>
            public WsActionOpeningWith CurrentM37Value
            {
                get
                {
                    // Stored as an enum under a literal key, with Percent100 as the default; the
                    // M40 value below works the same way.
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault("CurrentM37Value", WsActionOpeningWith.Percent100);
                }

                set
                {
                    SettingsProvider.SetEnumProperty("CurrentM37Value", value);
                }
            }

            /// <summary>
            /// Gets the current value of M40 to display the state of the value.
            /// </summary>
            /// <value>
            /// The current M40 value.
            /// </value>
            public WsActionOpeningWith CurrentM40Value
            {
                get
                {
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault("CurrentM40Value", WsActionOpeningWith.Percent100);
                }

                set
                {
                    SettingsProvider.SetEnumProperty("CurrentM40Value", value);
                }
            }

            /// <summary>
            /// Gets or sets the leveling detection property. This property restricts several functions if not in right state.
            /// Currently used for restricting diagnostic test adjustment, single test with adjustment, method test with adjustment.
            /// </summary>
            /// <value>
            /// The leveling detection.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public LevelingWarningMode? LevelingWarning
            {
                get
                {
                    // A null default means "no leveling warning mode stored".
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(BalanceSettingsMap.LevelingWarning.DatabaseKey, (LevelingWarningMode?)null);
                }

                set
                {
                    SettingsProvider.SetEnumProperty(BalanceSettingsMap.LevelingWarning.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the display brightness.
            /// </summary>
            /// <value>
            /// The display brightness.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public int DisplayBrightness
            {
                get
                {
                    // Brightness defaults to 60 and volume to 80; neither is range-checked here.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(BalanceSettingsMap.DisplayBrightness.DatabaseKey, 60);
                }

                set
                {
                    SettingsProvider.SetProperty(BalanceSettingsMap.DisplayBrightness.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the sound volume.
            /// </summary>
            /// <value>
            /// The sound volume.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public int SoundVolume
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(BalanceSettingsMap.SoundVolume.DatabaseKey, 80);
                }

                set
                {
                    SettingsProvider.SetProperty(BalanceSettingsMap.SoundVolume.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether [play sound on error].
            /// </summary>
            /// <value>
            /// <c>true</c> if [play sound on error]; otherwise, <c>false</c>.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool PlaySoundOnError
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(BalanceSettingsMap.PlaySoundOnError.DatabaseKey, true);
                }

                set
                {
                    SettingsProvider.SetProperty(BalanceSettingsMap.PlaySoundOnError.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether [play sound on warning].
            /// </summary>
            /// <value>
            /// <c>true</c> if [play sound on warning]; otherwise, <c>false</c>.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool PlaySoundOnWarning
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(BalanceSettingsMap.PlaySoundOnWarning.DatabaseKey, true);
                }

                set
                {
                    SettingsProvider.SetProperty(BalanceSettingsMap.PlaySoundOnWarning.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether [play sound on info].
            /// </summary>
            /// <value>
            /// <c>true</c> if [play sound on info]; otherwise, <c>false</c>.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool PlaySoundOnInfo
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(BalanceSettingsMap.PlaySoundOnInfo.DatabaseKey, true);
                }

                set
                {
                    SettingsProvider.SetProperty(BalanceSettingsMap.PlaySoundOnInfo.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether [play sound on key press].
            /// </summary>
            /// <value>
            /// <c>true</c> if [play sound on key press]; otherwise, <c>false</c>.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool PlaySoundOnKeyPress
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(BalanceSettingsMap.PlaySoundOnKeyPress.DatabaseKey, true);
                }

                set
                {
                    SettingsProvider.SetProperty(BalanceSettingsMap.PlaySoundOnKeyPress.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the status light mode.
            /// </summary>
            /// <value>
            /// The status light mode.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public StatusLightMode StatusLightMode
            {
                get
                {
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(BalanceSettingsMap.StatusLightMode.DatabaseKey, StatusLightMode.Active);
                }

                set
                {
                    SettingsProvider.SetEnumProperty(BalanceSettingsMap.StatusLightMode.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the status light brightness.
            /// </summary>
            /// <value>
            /// The status light brightness.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public int StatusLightBrightness
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(BalanceSettingsMap.StatusLightBrightness.DatabaseKey, 40);
                }

                set
                {
                    SettingsProvider.SetProperty(BalanceSettingsMap.StatusLightBrightness.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the current state of the block settings feature.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public string BlockInfo
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(BalanceSettingsMap.BlockInfo.DatabaseKey, string.Empty);
                }

                set
                {
                    SettingsProvider.SetProperty(BalanceSettingsMap.BlockInfo.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the info about which method to show after login at start of user session.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public long StartupMethod
            {
                get
                {
                    // -1 is the "no startup method" value, since a long cannot be null here.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(BalanceSettingsMap.StartupMethod.DatabaseKey, -1L);
                }

                set
                {
                    SettingsProvider.SetProperty(BalanceSettingsMap.StartupMethod.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets a value which defines that the terminal is rotated in case of application usage on MobilePhone device.
            /// If true, the top side of te ldisplay is the left side of the mobile phone.
            /// </summary>
            public bool IsTerminalOrientationRotated
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(BalanceSettingsMap.IsTerminalOrientationRotated.DatabaseKey, false);
                }

                set
                {
                    SettingsProvider.SetProperty(BalanceSettingsMap.IsTerminalOrientationRotated.DatabaseKey, value);
                }
            }

            /// <summary>
            /// The cached formats are cleared before the store rolls back, so the next read picks
            /// up the rolled-back values instead of the discarded ones.
            /// </summary>
            protected void Rollback(IEnumerable<string> propertyNames)
            {
                _dateFormat = null;
                _timeFormat = null;
                SettingsProvider.Rollback(propertyNames);
            }
        }

        /// <summary>
        /// Modules dosing settings
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "As SystemSettings moved to BusinessLogic and is widely accessed, it needs to be public at the moment.")]
        public class ModulesDosingSettings : BaseSettings, IModulesDosingSettings
        {
            /// <summary>
            /// Gets or sets the head label print count.
            /// </summary>
            /// <value>
            /// The head label print count.
            /// </value>
            public int HeadLabelPrintCount
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(ModulesDosingSettingsMap.HeadLabelPrintCount.DatabaseKey, 1);
                }

                set
                {
                    SettingsProvider.SetProperty(ModulesDosingSettingsMap.HeadLabelPrintCount.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the head label template identifier.
            /// </summary>
            /// <value>
            /// The head label template identifier.
            /// </value>
            public LabelTemplateId? HeadLabelTemplateId
            {
                get
                {
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(ModulesDosingSettingsMap.HeadLabelTemplateId.DatabaseKey, (LabelTemplateId?)null);
                }

                set
                {
                    SettingsProvider.SetEnumProperty(ModulesDosingSettingsMap.HeadLabelTemplateId.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the head label barcode delimiter.
            /// </summary>
            /// <value>
            /// The head label barcode delimiter.
            /// </value>
            public char? HeadLabelBarcodeDelimiter
            {
                get
                {
                    // A char is stored through the nullable generic overload; null means "no
                    // delimiter".
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault<char>(ModulesDosingSettingsMap.HeadLabelBarcodeDelimiter.DatabaseKey, null);
                }

                set
                {
                    SettingsProvider.SetProperty(ModulesDosingSettingsMap.HeadLabelBarcodeDelimiter.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the head label text fields.
            /// </summary>
            /// <value>
            /// The head label text fields.
            /// </value>
            public string HeadLabelTextFields
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(ModulesDosingSettingsMap.HeadLabelTextFields.DatabaseKey, (string)null);
                }

                set
                {
                    SettingsProvider.SetProperty(ModulesDosingSettingsMap.HeadLabelTextFields.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the head label barcode fields.
            /// </summary>
            /// <value>
            /// The head label barcode fields.
            /// </value>
            public string HeadLabelBarcodeFields
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(ModulesDosingSettingsMap.HeadLabelBarcodeFields.DatabaseKey, (string)null);
                }

                set
                {
                    SettingsProvider.SetProperty(ModulesDosingSettingsMap.HeadLabelBarcodeFields.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the pressure hold duration.
            /// </summary>
            /// <value>
            /// The pressure hold duration.
            /// </value>
            public int PressureHoldDuration
            {
                get
                {
                    // Defaults are 10 for pressure hold and 60 for purge; the unit is not fixed
                    // here.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(ModulesDosingSettingsMap.PressureHoldDuration.DatabaseKey, 10);
                }

                set
                {
                    SettingsProvider.SetProperty(ModulesDosingSettingsMap.PressureHoldDuration.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the purge duration.
            /// </summary>
            /// <value>
            /// The purge duration.
            /// </value>
            public int PurgeDuration
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(ModulesDosingSettingsMap.PurgeDuration.DatabaseKey, 60);
                }

                set
                {
                    SettingsProvider.SetProperty(ModulesDosingSettingsMap.PurgeDuration.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the take out side.
            /// </summary>
            /// <value>
            /// The take out side.
            /// </value>
            public BusinessLogic.Dosing.SampleChanger.TakeOutSide TakeOutSide
            {
                get
                {
                    // The sample changer takes samples out on the right by default.
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(ModulesDosingSettingsMap.TakeOutSide.DatabaseKey, BusinessLogic.Dosing.SampleChanger.TakeOutSide.Right);
                }

                set
                {
                    SettingsProvider.SetEnumProperty(ModulesDosingSettingsMap.TakeOutSide.DatabaseKey, value);
                }
            }
        }

        /// <summary>
        /// Quality management settings
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "As SystemSettings moved to BusinessLogic and is widely accessed, it needs to be public at the moment.")]
        public class QualityManagementSettings : BaseSettings, IQualityManagementSettings
        {
            /// <summary>
            /// Gets or sets a value indicating whether the alibi memory and alibi memory functionality is enabled.
            /// </summary>
            /// <value>
            /// True if alibi functionality is enabled, false otherwise.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool AlibiEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("AlibiEnabled", false);
                }

                set
                {
                    SettingsProvider.SetProperty("AlibiEnabled", value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the balance is in gwp approved mode.
            /// </summary>
            /// <value>
            /// True if the restrictions for gwp approved mode are active.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool GwpApprovedModeEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("GwpApprovedModeEnabled", false);
                }

                set
                {
                    SettingsProvider.SetProperty("GwpApprovedModeEnabled", value);
                }
            }

            /// <summary>
            /// Gets or sets the number of tests for going to gwp approved. Settable only for installation maintenance and in gwp unapproved state.
            /// </summary>
            public int NumberOfTestsForGwpApproved
            {
                get
                {
                    // The int.MaxValue default effectively means the test count is never reached
                    // until a real number is stored.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("NumberOfTestsForGwpApproved", int.MaxValue);
                }

                set
                {
                    SettingsProvider.SetProperty("NumberOfTestsForGwpApproved", value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether test weight reminder is enabled.
            /// </summary>
            /// <value>
            ///   <c>true</c> if test weight reminder is enabled; otherwise, <c>false</c>.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool TestWeightReminderEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("TestWeightReminderEnabled", false);
                }

                set
                {
                    SettingsProvider.SetProperty("TestWeightReminderEnabled", value);
                }
            }

            /// <summary>
            /// Gets or sets the lead time for the test weight reminder.
            /// The reminder will start reminding this number of days before the due date.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public int TestWeightReminderLeadTime
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("TestWeightReminderLeadTime", 30);
                }

                set
                {
                    SettingsProvider.SetProperty("TestWeightReminderLeadTime", value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether calibration reminder is enabled.
            /// </summary>
            /// <value>
            /// True if calibration reminder is enabled.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool CalibrationReminderEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("CalibrationReminderEnabled", true);
                }

                set
                {
                    SettingsProvider.SetProperty("CalibrationReminderEnabled", value);
                }
            }

            /// <summary>
            /// Gets or sets the lead time for the calibration reminder.
            /// The reminder will start reminding this number of days before the due date.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public int CalibrationReminderLeadTime
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("CalibrationReminderLeadTime", 30);
                }

                set
                {
                    SettingsProvider.SetProperty("CalibrationReminderLeadTime", value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether calibration blocking is enabled.
            /// </summary>
            /// <value>
            ///   <c>true</c> if calibration blocking is enabled; otherwise, <c>false</c>.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool CalibrationBlockingEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("CalibrationBlockingEnabled", false);
                }

                set
                {
                    SettingsProvider.SetProperty("CalibrationBlockingEnabled", value);
                }
            }

            /// <summary>
            /// Gets or sets the number of days the user is allowed to continue working after the calibration deadline has been passed.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public int CalibrationBlockingDeadline
            {
                get
                {
                    // The default of 0 days means blocking, when enabled, applies as soon as the
                    // deadline passes.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("CalibrationBlockingDeadline", 0);
                }

                set
                {
                    SettingsProvider.SetProperty("CalibrationBlockingDeadline", value);
                }
            }

            /// <summary>
            /// Gets or sets the LabX monitroing settings hash property. Calculated hash of the setting values is stored and presented on GUI if requested.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public string LabXMonitoringSettingsHash
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("LabXMonitoringSettingsHash", string.Empty);
                }

                set
                {
                    SettingsProvider.SetProperty("LabXMonitoringSettingsHash", value);
                }
            }

            /// <summary>
            /// Gets or sets the unique identification for the monitoring settings.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public Guid LabXMonitoringSettingsVersionId
            {
                get
                {
                    // A GUID is stored through its own helper; an empty string is the "not set"
                    // default.
                    return SettingsProvider.GetDefinedGuidPropertyOrUpdateWithDefault("LabXMonitoringSettingsVersionId", string.Empty);
                }

                set
                {
                    SettingsProvider.SetGuidProperty("LabXMonitoringSettingsVersionId", value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether static detection mode is enabled.
            /// </summary>
            /// <value>
            /// True, if robust static detection mode is enabled;
            /// false, if static detection mode is enabled.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool RobustStaticDetectionModeEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("RobustStaticDetectionModeEnabled", false);
                }

                set
                {
                    SettingsProvider.SetProperty("RobustStaticDetectionModeEnabled", value);
                }
            }
        }

        /// <summary>
        /// Adjustment settings.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class AdjustmentSettings : BaseSettings, IAdjustmentSettings
        {
            /// <summary>
            /// Combines every SchedulingWeekdays value with bitwise OR, giving the "every day"
            /// mask. It is used as the default and as the replacement for an empty mask.
            /// </summary>
            private static readonly SchedulingWeekdays AllDays = EnumHelper.GetValues<SchedulingWeekdays>().Aggregate((result, d) => result | d);

            /// <summary>
            /// Gets the nullable timespan for the given property.
            /// </summary>
            /// <param name="propertyName">Name of the property.</param>
            /// <returns>
            /// Nullable timespan for the given property.
            /// </returns>
            private TimeSpan? GetNullableTimeSpan(string propertyName)
            {
                // long.MinValue marks "no value", because a stored long cannot be null. A genuine
                // TimeSpan of long.MinValue ticks would therefore read back as null.
                var ticks = SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(propertyName, long.MinValue);
                if (ticks != long.MinValue)
                {
                    // The stored value is ticks of 100 ns; for example, 08:30 is stored as
                    // 306000000000.
                    return new TimeSpan(ticks);
                }

                return null;
            }

            /// <summary>
            /// Sets the nullable time span for the property.
            /// </summary>
            /// <param name="propertyName">Name of the property.</param>
            /// <param name="timeSpan">The time span.</param>
            private void SetNullableTimeSpan(string propertyName, TimeSpan? timeSpan)
            {
                if (timeSpan.HasValue)
                {
                    SettingsProvider.SetProperty(propertyName, timeSpan.Value.Ticks);
                }
                else
                {
                    // Null is written as an empty string rather than as the long.MinValue marker.
                    SettingsProvider.SetProperty(propertyName, string.Empty);
                }
            }

            /// <summary>
            /// Gets the nullable date for the given property.
            /// </summary>
            /// <param name="propertyName">Name of the property.</param>
            /// <returns>Nullable date for the given property.</returns>
            private DateTime? GetNullableDate(string propertyName)
            {
                // Same long.MinValue marker as the time spans, here for DateTime ticks. Ticks
                // outside the DateTime range make the DateTime constructor throw
                // ArgumentOutOfRangeException.
                var ticks = SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(propertyName, long.MinValue);
                if (ticks != long.MinValue)
                {
                    return new DateTime(ticks);
                }

                return null;
            }

            /// <summary>
            /// Sets the nullable date for the property.
            /// </summary>
            /// <param name="propertyName">Name of the property.</param>
            /// <param name="date">The date.</param>
            private void SetNullableDate(string propertyName, DateTime? date)
            {
                if (date.HasValue)
                {
                    SettingsProvider.SetProperty(propertyName, date.Value.Ticks);
                }
                else
                {
                    // Null is written as an empty string, as for time spans.
                    SettingsProvider.SetProperty(propertyName, string.Empty);
                }
            }

            /// <summary>
            /// The external identifier of the described object.
            /// </summary>
            public Guid ExternalId
            {
                get
                {
                    return SettingsProvider.GetDefinedGuidPropertyOrUpdateWithDefault(AdjustmentSettingsMap.ExternalId.DatabaseKey, string.Empty);
                }

                set
                {
                    SettingsProvider.SetGuidProperty(AdjustmentSettingsMap.ExternalId.DatabaseKey, value);
                }
            }

            /// <summary>
            /// The modification id of the described object.
            /// </summary>
            public Guid ModificationId
            {
                get
                {
                    return SettingsProvider.GetDefinedGuidPropertyOrUpdateWithDefault(AdjustmentSettingsMap.ModificationId.DatabaseKey, string.Empty);
                }

                set
                {
                    SettingsProvider.SetGuidProperty(AdjustmentSettingsMap.ModificationId.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets AdjustmentType of the adjustment.
            /// </summary>
            /// <value>
            /// The type of the adjustment.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public AdjustmentType AdjustmentType
            {
                get
                {
                    // Internal is the default. A null result is mapped to the cast value -1
                    // instead of being returned as null, because the property is not nullable.
                    AdjustmentType? adjustmentType = SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(AdjustmentSettingsMap.AdjustmentType.DatabaseKey, (AdjustmentType?)AdjustmentType.Internal);
                    if (adjustmentType == null)
                    {
                        return (AdjustmentType)(-1);
                    }
                    else
                    {
                        return adjustmentType.GetValueOrDefault();
                    }
                }

                set
                {
                    SettingsProvider.SetEnumProperty(AdjustmentSettingsMap.AdjustmentType.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets the time of the last adjustment.
            /// </summary>
            /// <value>
            /// The last time of the adjustment.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public DateTime? LastExecutedSuccessfully
            {
                get
                {
                    return GetNullableDate(AdjustmentSettingsMap.LastExecutedSuccessfully.DatabaseKey);
                }

                set
                {
                    SetNullableDate(AdjustmentSettingsMap.LastExecutedSuccessfully.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets the last time of the adjustment.
            /// </summary>
            /// <value>
            /// The last time of the adjustment.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public DateTime? LastExecuted
            {
                get
                {
                    return GetNullableDate(AdjustmentSettingsMap.LastExecuted.DatabaseKey);
                }

                set
                {
                    SetNullableDate(AdjustmentSettingsMap.LastExecuted.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the last status of the adjustment.
            /// </summary>
            /// <value>
            /// The last adjustment status of the vertical adjustment.
            /// </value>
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public AdjustmentOutcome? LastOutcome
            {
                get
                {
                    return SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(AdjustmentSettingsMap.LastOutcome.DatabaseKey, (AdjustmentOutcome?)null);
                }

                set
                {
                    SettingsProvider.SetEnumProperty(AdjustmentSettingsMap.LastOutcome.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the adjustment as found is active.
            /// </summary>
            /// <value>
            /// True when as found checkbox is chceked; false otherwise.
            /// </value>
            public bool AsFoundActive
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(AdjustmentSettingsMap.AsFoundActive.DatabaseKey, false);
                }

                set
                {
                    SettingsProvider.SetProperty(AdjustmentSettingsMap.AsFoundActive.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the adjustment as left is active.
            /// </summary>
            /// <value>
            /// True when as left checkbox is chceked; false otherwise.
            /// </value>
            public bool AsLeftActive
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(AdjustmentSettingsMap.AsLeftActive.DatabaseKey, false);
                }

                set
                {
                    SettingsProvider.SetProperty(AdjustmentSettingsMap.AsLeftActive.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the start after releveling is active.
            /// </summary>
            /// <value>
            /// True when leveling checkbox is chceked; false otherwise.
            /// In this state only auto adjustments are enabled and manual are diactivated.
            /// </value>
            public bool StartAfterLeveling
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(AdjustmentSettingsMap.StartAfterLeveling.DatabaseKey, false);
                }

                set
                {
                    SettingsProvider.SetProperty(AdjustmentSettingsMap.StartAfterLeveling.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the last value for start afer levelind (in case of edited state) is active.
            /// </summary>
            /// <value>
            /// True when leveing checkbox is chceked; false otherwise.
            /// </value>
            public bool LastStartAfterLeveling
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(AdjustmentSettingsMap.LastStartAfterLeveling.DatabaseKey, false);
                }

                set
                {
                    SettingsProvider.SetProperty(AdjustmentSettingsMap.LastStartAfterLeveling.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the start after temperature change is active.
            /// </summary>
            /// <value>
            /// True when temperature change checkbox is chceked; false otherwise.
            /// </value>
            public bool StartAfterTemperatureChange
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(AdjustmentSettingsMap.StartAfterTemperatureChange.DatabaseKey, false);
                }

                set
                {
                    SettingsProvider.SetProperty(AdjustmentSettingsMap.StartAfterTemperatureChange.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the last value for start after temperature change (in case of edited state) is active.
            /// </summary>
            /// <value>
            /// True when temperature change checkbox is chceked; false otherwise.
            /// </value>
            public bool LastStartAfterTemperatureChange
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(AdjustmentSettingsMap.LastStartAfterTemperatureChange.DatabaseKey, false);
                }

                set
                {
                    SettingsProvider.SetProperty(AdjustmentSettingsMap.LastStartAfterTemperatureChange.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the start time value for the first schedule.
            /// </summary>
            /// <value>
            /// The first start time of the adjustment.
            /// </value>
            public TimeSpan? StartTime1
            {
                get
                {
                    return GetNullableTimeSpan(AdjustmentSettingsMap.StartTime1.DatabaseKey);
                }

                set
                {
                    SetNullableTimeSpan(AdjustmentSettingsMap.StartTime1.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the last start time value for the first schedule - in the case of the entity state edited.
            /// </summary>
            /// <value>
            /// The last first start time of the adjustment.
            /// </value>
            public TimeSpan? LastStartTime1
            {
                get
                {
                    return GetNullableTimeSpan(AdjustmentSettingsMap.LastStartTime1.DatabaseKey);
                }

                set
                {
                    SetNullableTimeSpan(AdjustmentSettingsMap.LastStartTime1.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the start time value for the second schedule.
            /// </summary>
            /// <value>
            /// The second start time of the adjustment.
            /// </value>
            public TimeSpan? StartTime2
            {
                get
                {
                    return GetNullableTimeSpan(AdjustmentSettingsMap.StartTime2.DatabaseKey);
                }

                set
                {
                    SetNullableTimeSpan(AdjustmentSettingsMap.StartTime2.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the last start time value for the second schedule - in the case of the entity state edited.
            /// </summary>
            /// <value>
            /// The last second start time of the adjustment.
            /// </value>
            public TimeSpan? LastStartTime2
            {
                get
                {
                    return GetNullableTimeSpan(AdjustmentSettingsMap.LastStartTime2.DatabaseKey);
                }

                set
                {
                    SetNullableTimeSpan(AdjustmentSettingsMap.LastStartTime2.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the start time value for the third schedule.
            /// </summary>
            /// <value>
            /// The third start time of the adjustment.
            /// </value>
            public TimeSpan? StartTime3
            {
                get
                {
                    return GetNullableTimeSpan(AdjustmentSettingsMap.StartTime3.DatabaseKey);
                }

                set
                {
                    SetNullableTimeSpan(AdjustmentSettingsMap.StartTime3.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the last start time value for the third schedule - in the case of the entity state edited.
            /// </summary>
            /// <value>
            /// The last third start time of the adjustment.
            /// </value>
            public TimeSpan? LastStartTime3
            {
                get
                {
                    return GetNullableTimeSpan(AdjustmentSettingsMap.LastStartTime3.DatabaseKey);
                }

                set
                {
                    SetNullableTimeSpan(AdjustmentSettingsMap.LastStartTime3.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the last day to start the adjustment.
            /// </summary>
            /// <value>
            /// Info about the day to start the adjustment.
            /// </value>
            /// <remarks>Days must be preset at least on one day.</remarks>
            public SchedulingWeekdays Weekdays
            {
                get
                {
                    // An empty mask is not allowed, per the remarks: a stored 0 is replaced by
                    // AllDays when read, while the 0 itself stays in the store.
                    SchedulingWeekdays result = SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(AdjustmentSettingsMap.Weekdays.DatabaseKey, AllDays);

                    // If invalid value add defaults.
                    result = result == 0 ? AllDays : result;

                    return result;
                }

                set
                {
                    SettingsProvider.SetEnumProperty(AdjustmentSettingsMap.Weekdays.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the last day to start the adjustment - for the case of the entity edited state.
            /// </summary>
            /// <value>
            /// Last info about the day to start the adjustment.
            /// </value>
            /// <remarks>Days must be preset at least on one day.</remarks>
            public SchedulingWeekdays LastWeekdays
            {
                get
                {
                    // Same zero-to-AllDays replacement as Weekdays.
                    SchedulingWeekdays result = SettingsProvider.GetDefinedEnumPropertyOrUpdateWithDefault(AdjustmentSettingsMap.LastWeekdays.DatabaseKey, AllDays);

                    // If invalid value add defaults.
                    result = result == 0 ? AllDays : result;

                    return result;
                }

                set
                {
                    SettingsProvider.SetEnumProperty(AdjustmentSettingsMap.LastWeekdays.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the warning limit for the adjustment.
            /// </summary>
            /// <value>
            /// The warning limit of the adjustment.
            /// </value>
            public decimal? WarnLimit
            {
                get
                {
                    // A null default means no warning limit; the error limit below has the fixed
                    // default 0.100.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(AdjustmentSettingsMap.WarnLimit.DatabaseKey, (decimal?)null);
                }

                set
                {
                    SettingsProvider.SetProperty(AdjustmentSettingsMap.WarnLimit.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the error limit of the adjustment.
            /// </summary>
            /// <value>
            /// The error limit of the adjustment.
            /// </value>
            public decimal ErrorLimit
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(AdjustmentSettingsMap.ErrorLimit.DatabaseKey, 0.100m);
                }

                set
                {
                    SettingsProvider.SetProperty(AdjustmentSettingsMap.ErrorLimit.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether to block on the adjustment error or not.
            /// </summary>
            /// <value>
            /// True when to block on error false otherwise.
            /// </value>
            public bool BlockOnError
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(AdjustmentSettingsMap.BlockOnError.DatabaseKey, false);
                }

                set
                {
                    SettingsProvider.SetProperty(AdjustmentSettingsMap.BlockOnError.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the result should be printed to label printer or not.
            /// </summary>
            public bool ShouldPrintToStrip
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(AdjustmentSettingsMap.ShouldPrintToStrip.DatabaseKey, false);
                }

                set
                {
                    SettingsProvider.SetProperty(AdjustmentSettingsMap.ShouldPrintToStrip.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the result should be printed to office printer or not.
            /// </summary>
            public bool ShouldPrintToOffice
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(AdjustmentSettingsMap.ShouldPrintToOffice.DatabaseKey, false);
                }

                set
                {
                    SettingsProvider.SetProperty(AdjustmentSettingsMap.ShouldPrintToOffice.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the result should be printed to pdf printer or not.
            /// </summary>
            public bool ShouldPrintToPdf
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(AdjustmentSettingsMap.ShouldPrintToPdf.DatabaseKey, false);
                }

                set
                {
                    SettingsProvider.SetProperty(AdjustmentSettingsMap.ShouldPrintToPdf.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the result should be exported or not.
            /// </summary>
            public bool ShouldExport
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(AdjustmentSettingsMap.ShouldExport.DatabaseKey, false);
                }

                set
                {
                    SettingsProvider.SetProperty(AdjustmentSettingsMap.ShouldExport.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the external adjustment weight value.
            /// </summary>
            /// <value>
            /// The external adjustment weight value.
            /// </value>
            public decimal ExternalAdjustmentWeightValue
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(AdjustmentSettingsMap.ExternalAdjustmentWeightValue.DatabaseKey, 0m);
                }

                set
                {
                    SettingsProvider.SetProperty(AdjustmentSettingsMap.ExternalAdjustmentWeightValue.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the external adjustment weight unit.
            /// </summary>
            /// <value>
            /// The external adjustment weight unit.
            /// </value>
            public ushort ExternalAdjustmentWeightUnit
            {
                get
                {
                    // The unit is stored as a raw ushort code, with 0 as the default.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(AdjustmentSettingsMap.ExternalAdjustmentWeightUnit.DatabaseKey, (ushort)0);
                }

                set
                {
                    SettingsProvider.SetProperty(AdjustmentSettingsMap.ExternalAdjustmentWeightUnit.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the external adjustment weight modification id.
            /// </summary>
            /// <value>
            /// The external adjustment weight modification id.
            /// </value>
            public Guid ExternalAdjustmentWeightModificationId
            {
                get
                {
                    return SettingsProvider.GetDefinedGuidPropertyOrUpdateWithDefault(AdjustmentSettingsMap.ExternalAdjustmentWeightModificationId.DatabaseKey, string.Empty);
                }

                set
                {
                    SettingsProvider.SetGuidProperty(AdjustmentSettingsMap.ExternalAdjustmentWeightModificationId.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the internal adjustment title.
            /// </summary>
            /// <value>
            /// The internal adjustment title.
            /// </value>
            public string InternalAdjustmentProtocolTitle
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(AdjustmentSettingsMap.InternalAdjustmentProtocolTitle.DatabaseKey, (string)null);
                }

                set
                {
                    SettingsProvider.SetProperty(AdjustmentSettingsMap.InternalAdjustmentProtocolTitle.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the internal adjustment configuration.
            /// </summary>
            /// <value>
            /// The internal adjustment configuration.
            /// </value>
            public string InternalAdjustmentProtocolConfiguration
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(AdjustmentSettingsMap.InternalAdjustmentProtocolConfiguration.DatabaseKey, (string)null);
                }

                set
                {
                    SettingsProvider.SetProperty(AdjustmentSettingsMap.InternalAdjustmentProtocolConfiguration.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the external adjustment title.
            /// </summary>
            /// <value>
            /// The external adjustment title.
            /// </value>
            public string ExternalAdjustmentProtocolTitle
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(AdjustmentSettingsMap.ExternalAdjustmentProtocolTitle.DatabaseKey, (string)null);
                }

                set
                {
                    SettingsProvider.SetProperty(AdjustmentSettingsMap.ExternalAdjustmentProtocolTitle.DatabaseKey, value);
                }
            }

            /// <summary>
            /// Gets or sets the exernal adjustment configuration.
            /// </summary>
            /// <value>
            /// The external adjustment configuration.
            /// </value>
            public string ExternalAdjustmentProtocolConfiguration
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(AdjustmentSettingsMap.ExternalAdjustmentProtocolConfiguration.DatabaseKey, (string)null);
                }

                set
                {
                    SettingsProvider.SetProperty(AdjustmentSettingsMap.ExternalAdjustmentProtocolConfiguration.DatabaseKey, value);
                }
            }
        }

        /// <summary>
        /// Service reminder and environment settings
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "As SystemSettings moved to BusinessLogic and is widely accessed, it needs to be public at the moment.")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public class ServiceSettings : BaseSettings, IServiceSettings
        {
            /// <summary>
            /// Gets or sets the environment mode.
            /// </summary>
            /// <value>
            /// The environment mode.
            /// </value>
            public int EnvironmentMode
            {
                get
                {
                    // The service values default to -1 to mean "not set".
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ServiceEnvironmentMode", -1);
                }

                set
                {
                    // Writes only on change, so setting the same value produces no store write and
                    // no notification. The comparison reads the getter, which can itself store the
                    // default first.
                    if (value != EnvironmentMode)
                    {
                        SettingsProvider.SetProperty("ServiceEnvironmentMode", value);
                    }
                }
            }

            /// <summary>
            /// Gets or sets the environmental stability warning mode.
            /// </summary>
            /// <value>
            /// The environmental stability warning mode.
            /// </value>
            public int WeighingMode
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ServiceWeighingMode", -1);
                }

                set
                {
                    // Writes only when the value differs from the current one.
                    if (value != WeighingMode)
                    {
                        SettingsProvider.SetProperty("ServiceWeighingMode", value);
                    }
                }
            }

            /// <summary>
            /// Gets or sets the value release mode revision.
            /// </summary>
            /// <value>
            /// The value release mode.
            /// </value>
            public int ValueReleaseMode
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ServiceValueReleaseMode", -1);
                }

                set
                {
                    // Writes only when the value differs from the current one.
                    if (value != ValueReleaseMode)
                    {
                        SettingsProvider.SetProperty("ServiceValueReleaseMode", value);
                    }
                }
            }

            /// <summary>
            /// Gets or sets the automatic zero drift compensation revision.
            /// </summary>
            /// <value>
            /// The automatic zero drift compensation.
            /// </value>
            public bool AutomaticZeroDriftCompensation
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ServiceAutomaticZero", false);
                }

                set
                {
                    // Writes only when the value differs from the current one.
                    if (value != AutomaticZeroDriftCompensation)
                    {
                        SettingsProvider.SetProperty("ServiceAutomaticZero", value);
                    }
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether to use the default azd setting (M100) or the custom one.
            /// </summary>
            public bool AutomaticZeroDriftCompensationUseDefault
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ServiceAutomaticZeroDefault", true);
                }

                set
                {
                    // Writes only when the value differs from the current one.
                    if (value != AutomaticZeroDriftCompensationUseDefault)
                    {
                        SettingsProvider.SetProperty("ServiceAutomaticZeroDefault", value);
                    }
                }
            }

            /// <summary>
            /// Gets or sets the readability.
            /// </summary>
            /// <value>
            /// The readability.
            /// </value>
            public int Readability
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ServiceReadability", -1);
                }

                set
                {
                    // Same write-only-on-change rule as above, written as an early return.
                    if (value == Readability)
                    {
                        return;
                    }

                    SettingsProvider.SetProperty("ServiceReadability", value);
                }
            }

            /// <summary>
            /// Gets or sets the service start time.
            /// </summary>
            /// <value>
            /// The service start time.
            /// </value>
            public DateTime? ServiceStartTime
            {
                get
                {
                    // A null default means the service start time has not been recorded.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ServiceStartTime", (DateTime?)null);
                }

                set
                {
                    SettingsProvider.SetProperty("ServiceStartTime", value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the reminders is enabled.
            /// </summary>
            /// <value>
            ///   <c>true</c> if the reminders is enabled; otherwise, <c>false</c>.
            /// </value>
            public bool ServiceReminderEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ServiceReminderEnabled", false);
                }

                set
                {
                    SettingsProvider.SetProperty("ServiceReminderEnabled", value);
                }
            }

            /// <summary>
            /// Gets or sets the service reminder lead time.
            /// </summary>
            /// <value>
            /// The service reminder lead time in days.
            /// </value>
            public int ServiceReminderLeadTime
            {
                get
                {
                    // The default lead time is 30 days.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ServiceReminderLeadTime", 30);
                }

                set
                {
                    SettingsProvider.SetProperty("ServiceReminderLeadTime", value);
                }
            }
        }

        /// <summary>
        /// Transfer settings.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "As SystemSettings moved to BusinessLogic and is widely accessed, it needs to be public at the moment.")]
        public class TransferSettings : BaseSettings, ITransferSettings
        {
            /// <summary>
            /// Gets or sets a value indicating whether balance setting were exported .
            /// </summary>
            public bool ExportBalanceSettings
            {
                get
                {
                    // The export flags default to false, and the export identity strings below
                    // default to null, until an export has filled them.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ExportBalanceSettings", false);
                }

                set
                {
                    SettingsProvider.SetProperty("ExportBalanceSettings", value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the user management setting were exported.
            /// </summary>
            public bool ExportUserManagementSettings
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ExportUserManagementSettings", false);
                }

                set
                {
                    SettingsProvider.SetProperty("ExportUserManagementSettings", value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the methods were exported.
            /// </summary>
            public bool ExportMethodSettings
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ExportMethodSettings", false);
                }

                set
                {
                    SettingsProvider.SetProperty("ExportMethodSettings", value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the tests were exported.
            /// </summary>
            public bool ExportTestSettings
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ExportTestSettings", false);
                }

                set
                {
                    SettingsProvider.SetProperty("ExportTestSettings", value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the test weights were exported.
            /// </summary>
            public bool ExportTestWeightSettings
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ExportTestWeightSettings", false);
                }

                set
                {
                    SettingsProvider.SetProperty("ExportTestWeightSettings", value);
                }
            }

            /// <summary>
            /// Gets or sets the software version, which was used during the export.
            /// </summary>
            public string ExportProductSoftwareVersion
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ExportProductSoftwareVersion", (string)null);
                }

                set
                {
                    SettingsProvider.SetProperty("ExportProductSoftwareVersion", value);
                }
            }

            /// <summary>
            /// Gets or sets the balance id, which was used during the export.
            /// </summary>
            public string ExportBalanceId
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ExportBalanceId", (string)null);
                }

                set
                {
                    SettingsProvider.SetProperty("ExportBalanceId", value);
                }
            }

            /// <summary>
            /// Gets or sets the bridge serial number, which was used during the export.
            /// </summary>
            public string ExportBridgeSerialNumber
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ExportBridgeSerialNumber", (string)null);
                }

                set
                {
                    SettingsProvider.SetProperty("ExportBridgeSerialNumber", value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the audit trail is enabled.
            /// </summary>
            public bool ExportAuditTrailEnabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ExportAuditTrailEnabled", false);
                }

                set
                {
                    SettingsProvider.SetProperty("ExportAuditTrailEnabled", value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether automated firmware update is disabled.
            /// </summary>
            public bool ExportIsAutomatFwUpdateDisabled
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ExportIsAutomatFwUpdateDisabled", false);
                }

                set
                {
                    SettingsProvider.SetProperty("ExportIsAutomatFwUpdateDisabled", value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the terminal is a X/S/R terminal.
            /// </summary>
            /// <value>
            /// <c>true</c> if the terminal is a X/S/R terminal; otherwise, <c>false</c>.
            /// </value>
            [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xsr")]
            public bool ExportIsXsrTerminal
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ExportIsXsrTerminal", false);
                }

                set
                {
                    SettingsProvider.SetProperty("ExportIsXsrTerminal", value);
                }
            }
        }
    }
}
