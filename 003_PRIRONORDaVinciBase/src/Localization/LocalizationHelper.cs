using PRIRONOR.DaVinci.Base.Ioc;

namespace PRIRONOR.DaVinci.Base.Localization
{
    /// <summary>
    /// Translates text keys such as "{GlobalValueWeight}" with the registered localization, so
    /// code without an ILocalization at hand can translate.
    /// </summary>
    public static class LocalizationHelper
    {
        public static string Translate(string text)
        {
            return Localization.Translate(text);
        }

        public static string Translate(string text, params object[] parameters)
        {
            return Localization.Translate(text, parameters);
        }

        /// <summary>
        /// Text keys that are written out in printouts.
        /// </summary>
        public static class Literal
        {
            public const string StripPrintoutBalanceSettingsBalanceId = "{StripPrintoutBalanceSettingsBalanceId}";
            public const string StripPrintoutBalanceSettingsDoorKeyLeft = "{StripPrintoutBalanceSettingsDoorKeyLeft}";
            public const string StripPrintoutBalanceSettingsDoorKeyRight = "{StripPrintoutBalanceSettingsDoorKeyRight}";
            public const string StripPrintoutBalanceSettingsDoorKeySmartView = "{StripPrintoutBalanceSettingsDoorKeySmartView}";
            public const string StripPrintoutBalanceSettingsHasUnblockPassword = "{StripPrintoutBalanceSettingsHasUnblockPassword}";
            public const string StripPrintoutBalanceSettingsIsAutomaticFirmwareUpdateEnabled = "{StripPrintoutBalanceSettingsIsAutomaticFirmwareUpdateEnabled}";
            public const string StripPrintoutBalanceSettingsSmartSensFunctionLeft = "{StripPrintoutBalanceSettingsSmartSensFunctionLeft}";
            public const string StripPrintoutBalanceSettingsSmartSensFunctionRight = "{StripPrintoutBalanceSettingsSmartSensFunctionRight}";
            public const string StripPrintoutBalanceSettingsStandbyEnabled = "{StripPrintoutBalanceSettingsStandbyEnabled}";
            public const string StripPrintoutBalanceSettingsStandbyTimeout = "{StripPrintoutBalanceSettingsStandbyTimeout}";
            public const string StripPrintoutBalanceSettingsStandbyTimeoutValue = "{StripPrintoutBalanceSettingsStandbyTimeoutValue}";
            public const string StripPrintoutCommunicationSettingsAutomaticExportTarget = "{StripPrintoutCommunicationSettingsAutomaticExportTarget}";
            public const string StripPrintoutDoorAutomationDoorAperture = "{StripPrintoutDoorAutomationDoorAperture}";
            public const string StripPrintoutDoorAutomationDoorDevicesAction = "{StripPrintoutDoorAutomationDoorDevicesAction}";
            public const string StripPrintoutDoorAutomationDoorMode = "{StripPrintoutDoorAutomationDoorMode}";
            public const string StripPrintoutDoorAutomationDoorTareZeroResultAction = "{StripPrintoutDoorAutomationDoorTareZeroResultAction}";
            public const string StripPrintoutDoorAutomationHeader = "{StripPrintoutDoorAutomationHeader}";
            public const string StripPrintoutDoorAutomationInnerDoorAperture = "{StripPrintoutDoorAutomationInnerDoorAperture}";
            public const string StripPrintoutDoorAutomationOuterDoorAperture = "{StripPrintoutDoorAutomationOuterDoorAperture}";
            public const string StripPrintoutDoorAutomationOuterDoorMode = "{StripPrintoutDoorAutomationOuterDoorMode}";
            public const string StripPrintoutGeneralHeader = "{StripPrintoutGeneralHeader}";
            public const string StripPrintoutSecuritySettingsUserManagementEnabled = "{StripPrintoutSecuritySettingsUserManagementEnabled}";
            public const string StripPrintoutSystemDefaultsHeader = "{StripPrintoutSystemDefaultsHeader}";
        }

        private static ILocalization Localization
        {
            get { return ServiceLocator.Default.GetInstance<ILocalization>(); }
        }
    }
}
