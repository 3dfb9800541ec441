/*
 * Exposes mock device and developer options as one shared static GeneralSettings object, read and
 * written through the configuration assigned to Provider. The Provider setter wraps a non-null
 * configuration in a NotifyingSettingsProvider, together with an ILockTransactionScopeFactory from
 * the service locator, and hands it to the settings object; assigning null clears it. Most
 * properties go through that accessor with a fixed default value. One property calls the raw
 * Provider directly instead.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Devices.Loadcell.Mocks;

#pragma warning disable 1591
namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    public static class MockSettings
    {
        private static IConfiguration _provider;

        public static IConfiguration Provider
        {
            get
            {
                return _provider;
            }
            set
            {
                // This only guards the field; the accessor is rebuilt on each set, including a
                // repeated assignment of the same configuration.
                if (_provider != value)
                {
                    _provider = value;
                }

                if (_provider != null)
                {
                    // The factory is resolved here, so it must be registered before a non-null
                    // provider is assigned.
                    var lockTransactionScopeFactory = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>();
                    _generalSettings.SetSettingsAccessor(new NotifyingSettingsProvider(_provider, lockTransactionScopeFactory));
                }
                else
                {
                    _generalSettings.SetSettingsAccessor(null);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class GeneralSettings : BaseSettings, IMockSettings
        {
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public string SimulatedBalanceModelDesignation
            {
                // Unlike the other properties, this one calls the static Provider directly with
                // string values and bypasses the NotifyingSettingsProvider accessor. It therefore
                // needs Provider to be non-null. The literal is passed as the default value.
                get { return Provider.GetProperty("SimulatedBalanceModelDesignation", "XPR6TU"); }
                set { Provider.SetProperty("SimulatedBalanceModelDesignation", value); }
            }

            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool HasInnerDraftShields
            {
                // The boolean hardware flags here and below all pass false as their default value.
                get { return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("HasInnerDraftShields", false); }
                set { SettingsProvider.SetProperty("HasInnerDraftShields", value); }
            }

            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool HasInternalRfidReader
            {
                get { return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("HasInternalRfidReader", false); }
                set { SettingsProvider.SetProperty("HasInternalRfidReader", value); }
            }

            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool HasInternalIonizer
            {
                get { return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("HasInternalIonizer", false); }
                set { SettingsProvider.SetProperty("HasInternalIonizer", value); }
            }

            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public bool MockAlibiIsEnabled
            {
                get { return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("MockAlibiIsEnabled", false); }
                set { SettingsProvider.SetProperty("MockAlibiIsEnabled", value); }
            }

            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            public string BalanceSerialNumber
            {
                // A fixed string literal is passed as the default value for the serial number.
                get { return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("BalanceSerialNumber", "30314729"); }
                set { SettingsProvider.SetProperty("BalanceSerialNumber", value); }
            }

            public bool DeveloperMode
            {
                // This follows the same pattern as the hardware flags, with false as the default
                // value.
                get { return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("DeveloperMode", false); }
                set { SettingsProvider.SetProperty("DeveloperMode", value); }
            }

            public bool IsMasterLicenseKeyActive
            {
                get { return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("IsMasterLicenseKeyActive", false); }
                set { SettingsProvider.SetProperty("IsMasterLicenseKeyActive", value); }
            }

            /// <summary>
            /// The tag file of the dosing head that sits in the dosing module; empty when none does.
            /// </summary>
            public string DosingHeadTagFile
            {
                // Uses string.Empty as its default, which matches the empty case described above.
                get { return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("DosingHeadTagFile", string.Empty); }
                set { SettingsProvider.SetProperty("DosingHeadTagFile", value); }
            }

        }

        /// <summary>
        /// The instance is created during type initialization, so the Provider setter always finds
        /// it when it runs.
        /// </summary>
        private static GeneralSettings _generalSettings = new GeneralSettings();

        /// <summary>
        /// Returns the concrete GeneralSettings type, so callers see all of its members and not
        /// only those of IMockSettings.
        /// </summary>
        public static GeneralSettings General
        {
            get
            {
                return _generalSettings;
            }
        }
    }

}
#pragma warning restore 1591
