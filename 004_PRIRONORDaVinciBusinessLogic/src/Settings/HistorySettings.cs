/*
 * Holds the history settings in one shared static GeneralSettings object whose reads and writes go
 * through whatever configuration is assigned to Provider. Assigning a non-null Provider wraps it
 * in a NotifyingSettingsProvider, together with an ILockTransactionScopeFactory resolved from the
 * service locator, and hands that to the settings object. Assigning null detaches the accessor
 * again. Callers reach the settings only through the IHistorySettings interface.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;

#pragma warning disable 1591
namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    public static class HistorySettings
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
                // The comparison only guards the field assignment; the accessor below is rebuilt
                // on every set, even when the same configuration is assigned again.
                if (_provider != value)
                {
                    _provider = value;
                }

                if (_provider != null)
                {
                    // The factory is resolved at assignment time, so it must already be registered
                    // when a non-null provider is set.
                    var lockTransactionScopeFactory = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>();
                    _generalSettings.SetSettingsAccessor(new NotifyingSettingsProvider(_provider, lockTransactionScopeFactory));
                }
                else
                {
                    _generalSettings.SetSettingsAccessor(null);
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class GeneralSettings : BaseSettings, IHistorySettings
        {   
            public bool AuditTrailEnabled
            {
                // Passes false as the default value for this key.
                get { return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("AuditTrailEnabled", false); }
                set { SettingsProvider.SetProperty("AuditTrailEnabled", value); }
            }
           
            public string PairedBridgeSerialNumber
            {
                // Passes string.Empty, not null, as the default value for this key.
                get { return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("PairedBridgeSerialNumber", string.Empty); }
                set { SettingsProvider.SetProperty("PairedBridgeSerialNumber", value); }
            }
        }

        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
        private static readonly GeneralSettings _generalSettings = new GeneralSettings();

        /// <summary>
        /// Returned as the interface, so callers see only the IHistorySettings members of the
        /// shared instance.
        /// </summary>
        public static IHistorySettings General
        {
            get
            {
                return _generalSettings;
            }
        }        
    }
}
#pragma warning restore 1591
