namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration
{
    /// <summary>
    /// Text ids of the strip printout that the balance configuration export names its groups and items with; each
    /// is the "{StripPrintout...}" placeholder that the localization translates, as the printing reports use them.
    /// </summary>
    public static class Strip
    {
        public static class Printout
        {
            public const string CombinedTestWeightEditorWeightClass = "{StripPrintoutCombinedTestWeightEditorWeightClass}";
            public const string IndividualTestWeightHeader = "{StripPrintoutIndividualTestWeightHeader}";
            public const string ModuleHardwareId = "{StripPrintoutModuleHardwareId}";
            public const string ModuleVersion = "{StripPrintoutModuleVersion}";
            public const string PeripheralBaudrate = "{StripPrintoutPeripheralBaudrate}";
            public const string PeripheralCharacterSet = "{StripPrintoutPeripheralCharacterSet}";
            public const string PeripheralConnectionType = "{StripPrintoutPeripheralConnectionType}";
            public const string PeripheralEndOfLine = "{StripPrintoutPeripheralEndOfLine}";
            public const string PeripheralHandshake = "{StripPrintoutPeripheralHandshake}";
            public const string PeripheralHostname = "{StripPrintoutPeripheralHostname}";
            public const string PeripheralMode = "{StripPrintoutPeripheralMode}";
            public const string PeripheralModel = "{StripPrintoutPeripheralModel}";
            public const string PeripheralNetworkPort = "{StripPrintoutPeripheralNetworkPort}";
            public const string PeripheralNetworkSettings = "{StripPrintoutPeripheralNetworkSettings}";
            public const string PeripheralPrinterCategory = "{StripPrintoutPeripheralPrinterCategory}";
            public const string PeripheralPrinterDevice = "{StripPrintoutPeripheralPrinterDevice}";
            public const string PeripheralPrinterSettings = "{StripPrintoutPeripheralPrinterSettings}";
            public const string PeripheralRs232Settings = "{StripPrintoutPeripheralRs232Settings}";
            public const string PeripheralSicsClientLineEndLabel = "{StripPrintoutPeripheralSicsClientLineEndLabel}";
            public const string PeripheralStopBits = "{StripPrintoutPeripheralStopBits}";
            public const string PeripheralSwitchAction = "{StripPrintoutPeripheralSwitchAction}";
            public const string PeripheralType = "{StripPrintoutPeripheralType}";
            public const string PrintLabelSettingsBarcode = "{StripPrintoutPrintLabelSettingsBarcode}";
            public const string PrintLabelSettingsBarcodeDelimiter = "{StripPrintoutPrintLabelSettingsBarcodeDelimiter}";
            public const string PrintLabelSettingsBarcodeDelimiterUserDefined = "{StripPrintoutPrintLabelSettingsBarcodeDelimiterUserDefined}";
            public const string PrintLabelSettingsBarcodeField1 = "{StripPrintoutPrintLabelSettingsBarcodeField1}";
            public const string PrintLabelSettingsLabelFields = "{StripPrintoutPrintLabelSettingsLabelFields}";
            public const string PrintLabelSettingsLabelPrintCount = "{StripPrintoutPrintLabelSettingsLabelPrintCount}";
            public const string PrintLabelSettingsLabelTemplate = "{StripPrintoutPrintLabelSettingsLabelTemplate}";
            public const string PumpSettingsPressureHoldDuration = "{StripPrintoutPumpSettingsPressureHoldDuration}";
            public const string PumpSettingsPurgeDuration = "{StripPrintoutPumpSettingsPurgeDuration}";
            public const string SampleChangerSettingsTakeOutSide = "{StripPrintoutSampleChangerSettingsTakeOutSide}";
            public const string SystemSettings = "{StripPrintoutSystemSettings}";
            public const string SystemSettingsDevicesPrinters = "{StripPrintoutSystemSettingsDevicesPrinters}";
            public const string SystemSettingsModules = "{StripPrintoutSystemSettingsModules}";
            public const string SystemSettingsModulesDosing = "{StripPrintoutSystemSettingsModulesDosing}";
            public const string SystemSettingsModulesDosingHeadLabelHeader = "{StripPrintoutSystemSettingsModulesDosingHeadLabelHeader}";
            public const string SystemSettingsModulesDosingPumpSettingsHeader = "{StripPrintoutSystemSettingsModulesDosingPumpSettingsHeader}";
            public const string SystemSettingsModulesDosingSampleChangerSettingsHeader = "{StripPrintoutSystemSettingsModulesDosingSampleChangerSettingsHeader}";
            public const string SystemSettingsNoModules = "{StripPrintoutSystemSettingsNoModules}";
            public const string SystemSettingsNoPeripherals = "{StripPrintoutSystemSettingsNoPeripherals}";
            public const string TestWeightActualWeight = "{StripPrintoutTestWeightActualWeight}";
            public const string TestWeightCertificateDate = "{StripPrintoutTestWeightCertificateDate}";
            public const string TestWeightCertificateId = "{StripPrintoutTestWeightCertificateId}";
            public const string TestWeightNextCalibrationDate = "{StripPrintoutTestWeightNextCalibrationDate}";
            public const string TestWeightNominalWeight = "{StripPrintoutTestWeightNominalWeight}";
            public const string TestWeightSettingsEmpty = "{StripPrintoutTestWeightSettingsEmpty}";
            public const string TestWeightSettingsHeader = "{StripPrintoutTestWeightSettingsHeader}";
            public const string TestWeightWeightClass = "{StripPrintoutTestWeightWeightClass}";
            public const string TestWeightWeightId = "{StripPrintoutTestWeightWeightId}";
            public const string TestWeightWeightSetId = "{StripPrintoutTestWeightWeightSetId}";
            public const string ToleranceProfileAllowedUnits = "{StripPrintoutToleranceProfileAllowedUnits}";
            public const string ToleranceProfileAutomaticZeroDriftCompensation = "{StripPrintoutToleranceProfileAutomaticZeroDriftCompensation}";
            public const string ToleranceProfileCalibrationCertificateId = "{StripPrintoutToleranceProfileCalibrationCertificateId}";
            public const string ToleranceProfileCalibrationDate = "{StripPrintoutToleranceProfileCalibrationDate}";
            public const string ToleranceProfileCalibrationHeader = "{StripPrintoutToleranceProfileCalibrationHeader}";
            public const string ToleranceProfileCalibrationNextDate = "{StripPrintoutToleranceProfileCalibrationNextDate}";
            public const string ToleranceProfileEnvironmentMode = "{StripPrintoutToleranceProfileEnvironmentMode}";
            public const string ToleranceProfileExpansionFactor = "{StripPrintoutToleranceProfileExpansionFactor}";
            public const string ToleranceProfileHeader = "{StripPrintoutToleranceProfileHeader}";
            public const string ToleranceProfileIndicatorColor = "{StripPrintoutToleranceProfileIndicatorColor}";
            public const string ToleranceProfileIndicatorText = "{StripPrintoutToleranceProfileIndicatorText}";
            public const string ToleranceProfileMinWeighCertificateId = "{StripPrintoutToleranceProfileMinWeighCertificateId}";
            public const string ToleranceProfileMinWeighHeader = "{StripPrintoutToleranceProfileMinWeighHeader}";
            public const string ToleranceProfileMinWeighMinimum = "{StripPrintoutToleranceProfileMinWeighMinimum}";
            public const string ToleranceProfileMinWeighTare = "{StripPrintoutToleranceProfileMinWeighTare}";
            public const string ToleranceProfileMinWeighType = "{StripPrintoutToleranceProfileMinWeighType}";
            public const string ToleranceProfileReadability = "{StripPrintoutToleranceProfileReadability}";
            public const string ToleranceProfileSafetyFactor = "{StripPrintoutToleranceProfileSafetyFactor}";
            public const string ToleranceProfileValueReleaseMode = "{StripPrintoutToleranceProfileValueReleaseMode}";
            public const string ToleranceProfileWeighingMode = "{StripPrintoutToleranceProfileWeighingMode}";
            public const string ToleranceProfileWeighingTolerance = "{StripPrintoutToleranceProfileWeighingTolerance}";
            public const string WiredNetworkAdapterDefaultGateway = "{StripPrintoutWiredNetworkAdapterDefaultGateway}";
            public const string WiredNetworkAdapterDhcpEnabled = "{StripPrintoutWiredNetworkAdapterDhcpEnabled}";
            public const string WiredNetworkAdapterHeader = "{StripPrintoutWiredNetworkAdapterHeader}";
            public const string WiredNetworkAdapterHostName = "{StripPrintoutWiredNetworkAdapterHostName}";
            public const string WiredNetworkAdapterIpAddress = "{StripPrintoutWiredNetworkAdapterIpAddress}";
            public const string WiredNetworkAdapterMacAddress = "{StripPrintoutWiredNetworkAdapterMacAddress}";
            public const string WiredNetworkAdapterPrimaryDns = "{StripPrintoutWiredNetworkAdapterPrimaryDns}";
            public const string WiredNetworkAdapterSecondaryDns = "{StripPrintoutWiredNetworkAdapterSecondaryDns}";
            public const string WiredNetworkAdapterSubnetMask = "{StripPrintoutWiredNetworkAdapterSubnetMask}";
        }
    }
}
