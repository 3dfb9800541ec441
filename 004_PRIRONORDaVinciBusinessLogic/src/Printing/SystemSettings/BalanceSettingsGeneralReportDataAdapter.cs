/*
 * Supplies the translated values for the general balance settings printout. The constructor caches
 * the balance, security and communication settings from the system settings. Each property
 * converts one of these, or a global flag, into display text when it is read.
 * IsUserManagementEnabled returns a raw bool that the report uses as a condition, while every
 * other property returns a string.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Base.Localization;
using SystemSettings = PRIRONOR.DaVinci.BusinessLogic.Settings.SystemSettings;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    public class BalanceSettingsGeneralReportDataAdapter : ReportDataAdapter
    {
        private IBalanceSettings BalanceSettings { get; set; }
        private ISecuritySettings SecuritySettings { get; set; }
        private ICommunicationSettings CommunicationSettings { get; set; }

        public BalanceSettingsGeneralReportDataAdapter()
        {
            // Cached once here. Properties that go through these references keep using them, while
            // the CA1822-suppressed properties read global state directly at each access.
            BalanceSettings = Settings.SystemSettings.Balance;
            SecuritySettings = Settings.SystemSettings.Security;
            CommunicationSettings = Settings.SystemSettings.Communication;
        }

        /// <summary>
        /// Returns the bool behind UserManagementEnabled, read from the system settings on every
        /// call, so it can serve as a report condition rather than as printed text.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public bool IsUserManagementEnabled
        {
            get
            {
                return PRIRONOR.DaVinci.BusinessLogic.Settings.SystemSettings.Security.UserManagementEnabled;

            }
        }
        
        public string StandbyEnabled
        {
            get
            {
                return ValueTranslator.Translate(BalanceSettings.StandbyEnabled);
            }
        }
        
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string BalanceId
        {
            get
            {
                return GlobalStrings.GetNotAvailableCheckedString(
                    Settings.SystemSettings.Balance.BalanceId);
            }
        }

        public string StandbyTimeout
        {
            get
            {
                // Inserts the raw timeout value into the localized timeout literal rather than
                // translating the number on its own.
                return LocalizationHelper.Translate(LocalizationHelper.Literal.StripPrintoutBalanceSettingsStandbyTimeoutValue, BalanceSettings.StandbyTimeout);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string IsAutomaticFirmwareUpdateEnabled
        {
            get
            {
                // Negates the global disabled flag so the printed line states whether the update
                // is enabled.
                return ValueTranslator.Translate(
                    !FirmwareUpdateFlagsCommon.IsAutomaticFirmwareUpdateDisabled);
            }
        }

        public string AutoExportTarget
        {
            get
            {
                return ValueTranslator.Translate(CommunicationSettings.AutomaticExportTarget);
            }
        }

        public string UserManagementEnabled
        {
            get
            {
                return ValueTranslator.Translate(SecuritySettings.UserManagementEnabled);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string HasUnblockPassword
        {
            get
            {
                // Prints yes when ValidateBlockPassword rejects an empty string, meaning empty
                // input does not pass as the unblock password.
                return ValueTranslator.TranslateYesNo(!BlockSettings.ValidateBlockPassword(string.Empty));
            }
        }
    }
}
