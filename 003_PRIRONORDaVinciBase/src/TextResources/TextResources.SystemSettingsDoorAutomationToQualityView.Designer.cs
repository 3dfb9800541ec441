namespace PRIRONOR.DaVinci.Base.TextResources {
    using System;
    
    
    /// <summary>
    ///   Provides access to the strongly-typed language resources
    /// </summary>
    public partial class TextResources {

        /// <summary>
        ///   Looks up a localized string similar to Smart Sens - Right.
        /// </summary>
        public static string SystemSettingsDoorAutomationSmartSensRight {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationSmartSensRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [8] Tare/Zero.
        /// </summary>
        public static string SystemSettingsDoorAutomationTareZeroResult {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationTareZeroResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Electrostatic Detection mode has changed.
        /// </summary>
        public static string SystemSettingsElectrostaticDetectionModeChanged {
            get {
                return ResourceManager.GetString("SystemSettingsElectrostaticDetectionModeChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Gateway.
        /// </summary>
        public static string SystemSettingsEthernetViewContentDefaultGateway {
            get {
                return ResourceManager.GetString("SystemSettingsEthernetViewContentDefaultGateway", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Host Name.
        /// </summary>
        public static string SystemSettingsEthernetViewContentHostName {
            get {
                return ResourceManager.GetString("SystemSettingsEthernetViewContentHostName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP Address.
        /// </summary>
        public static string SystemSettingsEthernetViewContentIpAddress {
            get {
                return ResourceManager.GetString("SystemSettingsEthernetViewContentIpAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MAC Address.
        /// </summary>
        public static string SystemSettingsEthernetViewContentMacAddress {
            get {
                return ResourceManager.GetString("SystemSettingsEthernetViewContentMacAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network.
        /// </summary>
        public static string SystemSettingsEthernetViewContentNetworkConfiguration {
            get {
                return ResourceManager.GetString("SystemSettingsEthernetViewContentNetworkConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DHCP.
        /// </summary>
        public static string SystemSettingsEthernetViewContentNetworkConfigurationDhcp {
            get {
                return ResourceManager.GetString("SystemSettingsEthernetViewContentNetworkConfigurationDhcp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual.
        /// </summary>
        public static string SystemSettingsEthernetViewContentNetworkConfigurationManual {
            get {
                return ResourceManager.GetString("SystemSettingsEthernetViewContentNetworkConfigurationManual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Primary DNS Server.
        /// </summary>
        public static string SystemSettingsEthernetViewContentPrimaryDnsServer {
            get {
                return ResourceManager.GetString("SystemSettingsEthernetViewContentPrimaryDnsServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Secondary DNS Server.
        /// </summary>
        public static string SystemSettingsEthernetViewContentSecondaryDnsServer {
            get {
                return ResourceManager.GetString("SystemSettingsEthernetViewContentSecondaryDnsServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subnet Mask.
        /// </summary>
        public static string SystemSettingsEthernetViewContentSubnetMask {
            get {
                return ResourceManager.GetString("SystemSettingsEthernetViewContentSubnetMask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Unblock Password.
        /// </summary>
        public static string SystemSettingsGeneralViewChangeUnblockPasswordTitle {
            get {
                return ResourceManager.GetString("SystemSettingsGeneralViewChangeUnblockPasswordTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatic Export Target.
        /// </summary>
        public static string SystemSettingsGeneralViewContentAutomaticExportTarget {
            get {
                return ResourceManager.GetString("SystemSettingsGeneralViewContentAutomaticExportTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatic Firmware Update.
        /// </summary>
        public static string SystemSettingsGeneralViewContentAutomaticFirmwareUpdate {
            get {
                return ResourceManager.GetString("SystemSettingsGeneralViewContentAutomaticFirmwareUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Balance ID.
        /// </summary>
        public static string SystemSettingsGeneralViewContentBalanceId {
            get {
                return ResourceManager.GetString("SystemSettingsGeneralViewContentBalanceId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Integration Export Path.
        /// </summary>
        public static string SystemSettingsGeneralViewContentExportPath {
            get {
                return ResourceManager.GetString("SystemSettingsGeneralViewContentExportPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standby Mode.
        /// </summary>
        public static string SystemSettingsGeneralViewContentStandbyMode {
            get {
                return ResourceManager.GetString("SystemSettingsGeneralViewContentStandbyMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standby Timeout.
        /// </summary>
        public static string SystemSettingsGeneralViewContentStandbyTimeout {
            get {
                return ResourceManager.GetString("SystemSettingsGeneralViewContentStandbyTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standby Time.
        /// </summary>
        public static string SystemSettingsGeneralViewContentStandbyTimeoutAuditTrailParameter {
            get {
                return ResourceManager.GetString("SystemSettingsGeneralViewContentStandbyTimeoutAuditTrailParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Management Mode.
        /// </summary>
        public static string SystemSettingsGeneralViewContentUserManagementMode {
            get {
                return ResourceManager.GetString("SystemSettingsGeneralViewContentUserManagementMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export integration file.
        /// </summary>
        public static string SystemSettingsGeneralViewExportIntegrationFileWorkAction {
            get {
                return ResourceManager.GetString("SystemSettingsGeneralViewExportIntegrationFileWorkAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Wsdl file.
        /// </summary>
        public static string SystemSettingsGeneralViewExportWsdlFileWorkAction {
            get {
                return ResourceManager.GetString("SystemSettingsGeneralViewExportWsdlFileWorkAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Unblock Password.
        /// </summary>
        public static string SystemSettingsGeneralViewSetUnblockPasswordTitle {
            get {
                return ResourceManager.GetString("SystemSettingsGeneralViewSetUnblockPasswordTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set unblock password.
        /// </summary>
        public static string SystemSettingsGeneralViewUnblockPasswordWorkAction {
            get {
                return ResourceManager.GetString("SystemSettingsGeneralViewUnblockPasswordWorkAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        public static string SystemSettingsHidDateLabel {
            get {
                return ResourceManager.GetString("SystemSettingsHidDateLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result ID 1.
        /// </summary>
        public static string SystemSettingsHidResultId1Label {
            get {
                return ResourceManager.GetString("SystemSettingsHidResultId1Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result ID 2.
        /// </summary>
        public static string SystemSettingsHidResultId2Label {
            get {
                return ResourceManager.GetString("SystemSettingsHidResultId2Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        public static string SystemSettingsHidTimeLabel {
            get {
                return ResourceManager.GetString("SystemSettingsHidTimeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add peripheral.
        /// </summary>
        public static string SystemSettingsHostViewActionsAddPeripheral {
            get {
                return ResourceManager.GetString("SystemSettingsHostViewActionsAddPeripheral", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing.
        /// </summary>
        public static string SystemSettingsHostViewActionsPrintSettings {
            get {
                return ResourceManager.GetString("SystemSettingsHostViewActionsPrintSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Balance model information.
        /// </summary>
        public static string SystemSettingsHostViewContentNavigationBalance {
            get {
                return ResourceManager.GetString("SystemSettingsHostViewContentNavigationBalance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interfaces.
        /// </summary>
        public static string SystemSettingsHostViewContentNavigationInterfaces {
            get {
                return ResourceManager.GetString("SystemSettingsHostViewContentNavigationInterfaces", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dosing.
        /// </summary>
        public static string SystemSettingsHostViewContentNavigationModulesDosing {
            get {
                return ResourceManager.GetString("SystemSettingsHostViewContentNavigationModulesDosing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Peripherals.
        /// </summary>
        public static string SystemSettingsHostViewContentNavigationPeripherals {
            get {
                return ResourceManager.GetString("SystemSettingsHostViewContentNavigationPeripherals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Software flags.
        /// </summary>
        public static string SystemSettingsHostViewContentNavigationServices {
            get {
                return ResourceManager.GetString("SystemSettingsHostViewContentNavigationServices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing.
        /// </summary>
        public static string SystemSettingsHostViewTitle {
            get {
                return ResourceManager.GetString("SystemSettingsHostViewTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leveling.
        /// </summary>
        public static string SystemSettingsInstrumentViewContentLevelingWarning {
            get {
                return ResourceManager.GetString("SystemSettingsInstrumentViewContentLevelingWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Forced Leveling.
        /// </summary>
        public static string SystemSettingsInstrumentViewContentLevelingWarningForcedLeveling {
            get {
                return ResourceManager.GetString("SystemSettingsInstrumentViewContentLevelingWarningForcedLeveling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Off.
        /// </summary>
        public static string SystemSettingsInstrumentViewContentLevelingWarningOff {
            get {
                return ResourceManager.GetString("SystemSettingsInstrumentViewContentLevelingWarningOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optional Leveling.
        /// </summary>
        public static string SystemSettingsInstrumentViewContentLevelingWarningOptionalLeveling {
            get {
                return ResourceManager.GetString("SystemSettingsInstrumentViewContentLevelingWarningOptionalLeveling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For UWT instruments with Bluetooth on the flexiChef device, choose &apos;on&apos;.
        /// </summary>
        public static string SystemSettingsInterfacesBluetoothSubtitle {
            get {
                return ResourceManager.GetString("SystemSettingsInterfacesBluetoothSubtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dosing head.
        /// </summary>
        public static string SystemSettingsModulesDosingViewContentDosingHeadLabel {
            get {
                return ResourceManager.GetString("SystemSettingsModulesDosingViewContentDosingHeadLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pressure Hold Duration.
        /// </summary>
        public static string SystemSettingsModulesDosingViewContentPressureHoldDuration {
            get {
                return ResourceManager.GetString("SystemSettingsModulesDosingViewContentPressureHoldDuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dosing module configurations.
        /// </summary>
        public static string SystemSettingsModulesDosingViewContentSubtitleDosingModule {
            get {
                return ResourceManager.GetString("SystemSettingsModulesDosingViewContentSubtitleDosingModule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configurations of pump devices.
        /// </summary>
        public static string SystemSettingsModulesDosingViewContentSubtitlePumpDevices {
            get {
                return ResourceManager.GetString("SystemSettingsModulesDosingViewContentSubtitlePumpDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sample changer configurations.
        /// </summary>
        public static string SystemSettingsModulesDosingViewContentSubtitleSampleChanger {
            get {
                return ResourceManager.GetString("SystemSettingsModulesDosingViewContentSubtitleSampleChanger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Take out side.
        /// </summary>
        public static string SystemSettingsModulesDosingViewContentTakeOutSide {
            get {
                return ResourceManager.GetString("SystemSettingsModulesDosingViewContentTakeOutSide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Character Set.
        /// </summary>
        public static string SystemSettingsPassThroughDeviceSettingsViewCharacterSet {
            get {
                return ResourceManager.GetString("SystemSettingsPassThroughDeviceSettingsViewCharacterSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line End.
        /// </summary>
        public static string SystemSettingsPassThroughDeviceSettingsViewLineEnd {
            get {
                return ResourceManager.GetString("SystemSettingsPassThroughDeviceSettingsViewLineEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to connected.
        /// </summary>
        public static string SystemSettingsPeripheralConnectionStateConnected {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralConnectionStateConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to disconnected.
        /// </summary>
        public static string SystemSettingsPeripheralConnectionStateDisconnected {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralConnectionStateDisconnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activation detected.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewAntistaticKitActivation {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewAntistaticKitActivation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure encoding.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewConfigureEncodingWorkAction {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewConfigureEncodingWorkAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewConnectedNo {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewConnectedNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewConnectedYes {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewConnectedYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete antistatic kit.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewDeleteAntistaticKit {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewDeleteAntistaticKit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete barcode scanner.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewDeleteBarcodeScanner {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewDeleteBarcodeScanner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete generic RS232 device.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewDeleteErgosens {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewDeleteErgosens", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete feeder.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewDeleteFeeder {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewDeleteFeeder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete footswitch.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewDeleteFootswitch {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewDeleteFootswitch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete lightbarrier.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewDeleteLightbarrier {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewDeleteLightbarrier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete pass through device.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewDeletePassThrough {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewDeletePassThrough", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete this peripheral?.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewDeletePopupContentAreYouSure {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewDeletePopupContentAreYouSure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Printer.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewDeletePrinter {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewDeletePrinter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete pump.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewDeletePump {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewDeletePump", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete RFID reader.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewDeleteRfidReader {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewDeleteRfidReader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete sample changer.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewDeleteSampleChanger {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewDeleteSampleChanger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete SICS client.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewDeleteSicsClient {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewDeleteSicsClient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Peripheral Connected.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewPeripheralConnected {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewPeripheralConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Peripheral Device.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewPeripheralDevice {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewPeripheralDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Peripheral Model.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewPeripheralModel {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewPeripheralModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Peripheral Name.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewPeripheralName {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewPeripheralName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Peripheral Pass Through Device Settings.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewPeripheralPassThroughDeviceSettings {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewPeripheralPassThroughDeviceSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Peripheral Physical Connection.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewPeripheralPhysicalConnection {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewPeripheralPhysicalConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Peripheral Printer Settings.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewPeripheralPrinterSettings {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewPeripheralPrinterSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Peripheral RS232 Interface.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewPeripheralRs232Interface {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewPeripheralRs232Interface", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Peripheral software version.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewPeripheralSoftwareVersion {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewPeripheralSoftwareVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Peripheral Type.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewPeripheralType {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewPeripheralType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print test page.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewPrintTestPageWorkAction {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewPrintTestPageWorkAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Fx-External Dosing Service update is available but requires an AutoChem software update.
        ///Please contact your local representative..
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewRequiredUpdateWarningText {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewRequiredUpdateWarningText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service Update.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewRequiredUpdateWarningTitle {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewRequiredUpdateWarningTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Switch Function.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewSwitchFunction {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewSwitchFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test feeder.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewTestFeederWorkAction {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewTestFeederWorkAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test reader.
        /// </summary>
        public static string SystemSettingsPeripheralDetailsViewTestRfidReaderWorkAction {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsViewTestRfidReaderWorkAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Baudrate.
        /// </summary>
        public static string SystemSettingsPeripheralRs232ViewContentBaudrate {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralRs232ViewContentBaudrate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Handshake.
        /// </summary>
        public static string SystemSettingsPeripheralRs232ViewContentHandshake {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralRs232ViewContentHandshake", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RS232 Mode.
        /// </summary>
        public static string SystemSettingsPeripheralRs232ViewContentRs232Mode {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralRs232ViewContentRs232Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop Bits.
        /// </summary>
        public static string SystemSettingsPeripheralRs232ViewContentStopBits {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralRs232ViewContentStopBits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line End.
        /// </summary>
        public static string SystemSettingsPeripheralSicsClientLineEndLabel {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralSicsClientLineEndLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Here you can configure peripheral devices, for example the RFID reader, printer or SICS client..
        /// </summary>
        public static string SystemSettingsPeripheralsViewEmptyListCoachText {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralsViewEmptyListCoachText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Character Set.
        /// </summary>
        public static string SystemSettingsPrinterSettingsViewCharacterSet {
            get {
                return ResourceManager.GetString("SystemSettingsPrinterSettingsViewCharacterSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line End.
        /// </summary>
        public static string SystemSettingsPrinterSettingsViewLineEnd {
            get {
                return ResourceManager.GetString("SystemSettingsPrinterSettingsViewLineEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Peripheral activated.
        /// </summary>
        public static string SystemSettingsPrinterSettingsViewPeripheralActivated {
            get {
                return ResourceManager.GetString("SystemSettingsPrinterSettingsViewPeripheralActivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Peripheral deactivated.
        /// </summary>
        public static string SystemSettingsPrinterSettingsViewPeripheralDeactivated {
            get {
                return ResourceManager.GetString("SystemSettingsPrinterSettingsViewPeripheralDeactivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer category.
        /// </summary>
        public static string SystemSettingsPrinterSettingsViewPrinterCategory {
            get {
                return ResourceManager.GetString("SystemSettingsPrinterSettingsViewPrinterCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show balance calibration/adjustment in Audit Trail.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterBalanceCalibrationExpiryMeasures {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterBalanceCalibrationExpiryMeasures", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Balance Calibration / Adjustment Warning.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterBalanceCalibrationExpiryMeasuresDeadline {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterBalanceCalibrationExpiryMeasuresDeadline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Balance Recalibration Reminder.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterBalanceRecalibrationReminder {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterBalanceRecalibrationReminder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Balance Recalibration Reminder Lead Time.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterBalanceRecalibrationReminderLeadTime {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterBalanceRecalibrationReminderLeadTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom PRIRONOR-SICS Decimal Delimiter.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterCustomMtSicsDecimalDelimiter {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterCustomMtSicsDecimalDelimiter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom PRIRONOR-SICS Net Indicator.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterCustomMtSicsNetIndicator {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterCustomMtSicsNetIndicator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom PRIRONOR-SICS Net Indicator Field Length.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterCustomMtSicsNetIndicatorFieldLength {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterCustomMtSicsNetIndicatorFieldLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom PRIRONOR-SICS Sign.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterCustomMtSicsSign {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterCustomMtSicsSign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom PRIRONOR-SICS Sign Position.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterCustomMtSicsSignPosition {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterCustomMtSicsSignPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom PRIRONOR-SICS Unit.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterCustomMtSicsUnit {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterCustomMtSicsUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom PRIRONOR-SICS Unit Field Length.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterCustomMtSicsUnitFieldLength {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterCustomMtSicsUnitFieldLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom PRIRONOR-SICS Weight Value Length.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterCustomMtSicsWeightValueLength {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterCustomMtSicsWeightValueLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result Transfer Target.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterResultTransferTarget {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterResultTransferTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service Reminder.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterServiceReminder {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterServiceReminder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service Reminder Lead Time.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterServiceReminderLeadTime {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterServiceReminderLeadTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test Weight Reminder.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterTestWeightReminder {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterTestWeightReminder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test Weight Reminder Lead Time.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterTestWeightReminderLeadTime {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterTestWeightReminderLeadTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB HID date.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterUsbHidDate {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterUsbHidDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB HID Decimal Delimiter.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterUsbHidDecimalDelimiter {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterUsbHidDecimalDelimiter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB HID End of Line Character.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterUsbHidEndOfLineCharacter {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterUsbHidEndOfLineCharacter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB HID Field Delimiter.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterUsbHidFieldDelimiter {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterUsbHidFieldDelimiter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB HID Net Indicator.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterUsbHidNetIndicator {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterUsbHidNetIndicator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB HID Net Indicator Field Length.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterUsbHidNetIndicatorFieldLength {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterUsbHidNetIndicatorFieldLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB HID result ID 1.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterUsbHidResultId1 {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterUsbHidResultId1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB HID result ID 2.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterUsbHidResultId2 {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterUsbHidResultId2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB HID Sign.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterUsbHidSign {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterUsbHidSign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB HID Sign Position.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterUsbHidSignPosition {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterUsbHidSignPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB HID time.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterUsbHidTime {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterUsbHidTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB HID Unit.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterUsbHidUnit {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterUsbHidUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB HID Unit Field Length.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterUsbHidUnitFieldLength {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterUsbHidUnitFieldLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB HID Weight Value Length.
        /// </summary>
        public static string SystemSettingsQualityAuditTrailParameterUsbHidWeightValueLength {
            get {
                return ResourceManager.GetString("SystemSettingsQualityAuditTrailParameterUsbHidWeightValueLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The instrument is placed in a standard environment where static electricity is typically induced.
        ///In this standard environment “Electrostatic Detection” will not be active..
        /// </summary>
        public static string SystemSettingsQualityContentViewElectrostaticDetectionStandardEnvironment {
            get {
                return ResourceManager.GetString("SystemSettingsQualityContentViewElectrostaticDetectionStandardEnvironment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Electrostatic Detection.
        /// </summary>
        public static string SystemSettingsQualityContentViewElectrostaticDetectionTitle {
            get {
                return ResourceManager.GetString("SystemSettingsQualityContentViewElectrostaticDetectionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The instrument is placed in an unstable environment where static electricity is detected rarely.
        ///It is recommended to enforce “Electrostatic Detection” functionality so that the functionality is maintained after an instrument restart..
        /// </summary>
        public static string SystemSettingsQualityContentViewElectrostaticDetectionUnstableEnvironment {
            get {
                return ResourceManager.GetString("SystemSettingsQualityContentViewElectrostaticDetectionUnstableEnvironment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB HID.
        /// </summary>
        public static string SystemSettingsQualityUsbHidViewTitle {
            get {
                return ResourceManager.GetString("SystemSettingsQualityUsbHidViewTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Audit Trail.
        /// </summary>
        public static string SystemSettingsQualityViewContentAuditTrailMode {
            get {
                return ResourceManager.GetString("SystemSettingsQualityViewContentAuditTrailMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Balance Calibration / Adjustment Warning.
        /// </summary>
        public static string SystemSettingsQualityViewContentBalanceCalibrationExpiryMeasures {
            get {
                return ResourceManager.GetString("SystemSettingsQualityViewContentBalanceCalibrationExpiryMeasures", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Balance calibration/adjustment warning deadline.
        /// </summary>
        public static string SystemSettingsQualityViewContentBalanceCalibrationExpiryMeasuresDeadline {
            get {
                return ResourceManager.GetString("SystemSettingsQualityViewContentBalanceCalibrationExpiryMeasuresDeadline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to h.
        /// </summary>
        public static string SystemSettingsQualityViewContentBalanceCalibrationExpiryMeasuresDeadlineSuffix {
            get {
                return ResourceManager.GetString("SystemSettingsQualityViewContentBalanceCalibrationExpiryMeasuresDeadlineSuffix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to off.
        /// </summary>
        public static string SystemSettingsQualityViewContentBalanceCalibrationExpiryMeasuresOff {
            get {
                return ResourceManager.GetString("SystemSettingsQualityViewContentBalanceCalibrationExpiryMeasuresOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to on.
        /// </summary>
        public static string SystemSettingsQualityViewContentBalanceCalibrationExpiryMeasuresOn {
            get {
                return ResourceManager.GetString("SystemSettingsQualityViewContentBalanceCalibrationExpiryMeasuresOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Balance Recalibration Reminder.
        /// </summary>
        public static string SystemSettingsQualityViewContentBalanceRecalibrationReminder {
            get {
                return ResourceManager.GetString("SystemSettingsQualityViewContentBalanceRecalibrationReminder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Good Weighing Practice.
        /// </summary>
        public static string SystemSettingsQualityViewContentGwpApprovedMode {
            get {
                return ResourceManager.GetString("SystemSettingsQualityViewContentGwpApprovedMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reminder lead time.
        /// </summary>
        public static string SystemSettingsQualityViewContentReminderLeadTime {
            get {
                return ResourceManager.GetString("SystemSettingsQualityViewContentReminderLeadTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to day(s).
        /// </summary>
        public static string SystemSettingsQualityViewContentReminderLeadTimeSuffix {
            get {
                return ResourceManager.GetString("SystemSettingsQualityViewContentReminderLeadTimeSuffix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to off.
        /// </summary>
        public static string SystemSettingsQualityViewContentReminderOff {
            get {
                return ResourceManager.GetString("SystemSettingsQualityViewContentReminderOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to on.
        /// </summary>
        public static string SystemSettingsQualityViewContentReminderOn {
            get {
                return ResourceManager.GetString("SystemSettingsQualityViewContentReminderOn", resourceCulture);
            }
        }
    }
}
