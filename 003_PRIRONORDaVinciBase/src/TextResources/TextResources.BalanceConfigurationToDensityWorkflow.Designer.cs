namespace PRIRONOR.DaVinci.Base.TextResources {
    using System;
    
    
    public partial class TextResources {
        
        /// <summary>
        ///   Looks up a localized string similar to The balance configuration file contains methods that have the same balance ID and/or serial number &apos;{0}&apos; as one or more GWP test(s) in the balance configuration. GWP tests will be skipped. Import methods anyway?
        ///
        ///NOTE: The same applies to the default GWP in the list..
        /// </summary>
        public static string BalanceConfigurationImportGwpTestsConflictMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportGwpTestsConflictMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Methods-GWP conflict.
        /// </summary>
        public static string BalanceConfigurationImportGwpTestsConflictTitle {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportGwpTestsConflictTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No methods found that will be imported..
        /// </summary>
        public static string BalanceConfigurationImportNoMethodsToImportWarningMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportNoMethodsToImportWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A selection of methods have already been imported. Choose which ones to add by pressing the tick or rejecting them by pressing the X.
        /// </summary>
        public static string BalanceConfigurationImportSelectedMethodsMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportSelectedMethodsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The balance configuration file contains methods that have the same balance ID and serial number [{0}, {1}] as already configured methods. Select the methods that shall be imported.
        /// </summary>
        public static string BalanceConfigurationImportSelectionMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportSelectionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The balance configuration file was created with a different DaVinci version than the balance. Import anyway?.
        /// </summary>
        public static string BalanceConfigurationImportSoftwareVersionInfoWarningMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportSoftwareVersionInfoWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to import methods..
        /// </summary>
        public static string BalanceConfigurationImportSoftwareVersionInfoWarningTitle {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportSoftwareVersionInfoWarningTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only values for weighing solid liquid and powder with density determination will be imported. Other setting types will be ignored. Import test weights settings?.
        /// </summary>
        public static string BalanceConfigurationImportTestSettingsInfoMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportTestSettingsInfoMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The balance configuration file contains test weight settings. Import test weights settings?.
        /// </summary>
        public static string BalanceConfigurationImportTestWeightsInfoMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportTestWeightsInfoMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configuration of user management in DaVinci navigation is disabled. User Management login credentials will not be imported. Import method configuration anyway?.
        /// </summary>
        public static string BalanceConfigurationImportUserManagementDisabledWarningMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportUserManagementDisabledWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The balance configuration file contains crypttokens and crypt user names that are not in the user management list. Those will not be imported. Import anyway?.
        /// </summary>
        public static string BalanceConfigurationImportUserManagementWarningMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportUserManagementWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Balance ID.
        /// </summary>
        public static string BalanceInfoBalanceIdLabel {
            get {
                return ResourceManager.GetString("BalanceInfoBalanceIdLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string BalanceInfoBalanceTypeLabel {
            get {
                return ResourceManager.GetString("BalanceInfoBalanceTypeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bridge serial number.
        /// </summary>
        public static string BalanceInfoBridgeSerialNumberLabel {
            get {
                return ResourceManager.GetString("BalanceInfoBridgeSerialNumberLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bridge TDNR.
        /// </summary>
        public static string BalanceInfoBridgeTDNRLabel {
            get {
                return ResourceManager.GetString("BalanceInfoBridgeTDNRLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current DLC version.
        /// </summary>
        public static string BalanceInfoDlcVersionLabel {
            get {
                return ResourceManager.GetString("BalanceInfoDlcVersionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dosing module (MIM).
        /// </summary>
        public static string BalanceInfoDosingModuleSNR {
            get {
                return ResourceManager.GetString("BalanceInfoDosingModuleSNR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hardware.
        /// </summary>
        public static string BalanceInfoHardwareTitle {
            get {
                return ResourceManager.GetString("BalanceInfoHardwareTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Identification.
        /// </summary>
        public static string BalanceInfoIdentificationTitle {
            get {
                return ResourceManager.GetString("BalanceInfoIdentificationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal ionizer.
        /// </summary>
        public static string BalanceInfoInternalIonizer {
            get {
                return ResourceManager.GetString("BalanceInfoInternalIonizer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal ionizer installed.
        /// </summary>
        public static string BalanceInfoInternalIonizerInstalled {
            get {
                return ResourceManager.GetString("BalanceInfoInternalIonizerInstalled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal ionizer not installed.
        /// </summary>
        public static string BalanceInfoInternalIonizerNotInstalled {
            get {
                return ResourceManager.GetString("BalanceInfoInternalIonizerNotInstalled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last service.
        /// </summary>
        public static string BalanceInfoLastServiceLabel {
            get {
                return ResourceManager.GetString("BalanceInfoLastServiceLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up the localized end user license text for the balance firmware and operating software.
        /// </summary>
        public static string BalanceInfoLicenseText {
            get {
                return ResourceManager.GetString("BalanceInfoLicenseText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operating Software License.
        /// </summary>
        public static string BalanceInfoLicenseTitle {
            get {
                return ResourceManager.GetString("BalanceInfoLicenseTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version {0}.
        /// </summary>
        public static string BalanceInfoLicenseVersion {
            get {
                return ResourceManager.GetString("BalanceInfoLicenseVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licenses.
        /// </summary>
        public static string BalanceInfolLicensesTitle {
            get {
                return ResourceManager.GetString("BalanceInfolLicensesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load cell ID.
        /// </summary>
        public static string BalanceInfoLoadcellIdLabel {
            get {
                return ResourceManager.GetString("BalanceInfoLoadcellIdLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maintenance.
        /// </summary>
        public static string BalanceInfoMaintenanceTitle {
            get {
                return ResourceManager.GetString("BalanceInfoMaintenanceTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Material compensation ionizer (MCP, antistatic).
        /// </summary>
        public static string BalanceInfoMcpSNR {
            get {
                return ResourceManager.GetString("BalanceInfoMcpSNR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modules.
        /// </summary>
        public static string BalanceInfoModulesTitle {
            get {
                return ResourceManager.GetString("BalanceInfoModulesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next battery change.
        /// </summary>
        public static string BalanceInfoNextBatteryChangeLabel {
            get {
                return ResourceManager.GetString("BalanceInfoNextBatteryChangeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next service.
        /// </summary>
        public static string BalanceInfoNextServiceLabel {
            get {
                return ResourceManager.GetString("BalanceInfoNextServiceLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sample changer (MSC).
        /// </summary>
        public static string BalanceInfoSampleChangerSNR {
            get {
                return ResourceManager.GetString("BalanceInfoSampleChangerSNR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Software.
        /// </summary>
        public static string BalanceInfoSoftwareTitle {
            get {
                return ResourceManager.GetString("BalanceInfoSoftwareTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SQC activation status.
        /// </summary>
        public static string BalanceInfoSqcActivationStatusLabel {
            get {
                return ResourceManager.GetString("BalanceInfoSqcActivationStatusLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System version.
        /// </summary>
        public static string BalanceInfoSystemVersionLabel {
            get {
                return ResourceManager.GetString("BalanceInfoSystemVersionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Terminal serial number.
        /// </summary>
        public static string BalanceInfoTerminalSerialNumberLabel {
            get {
                return ResourceManager.GetString("BalanceInfoTerminalSerialNumberLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Terminal TDNR.
        /// </summary>
        public static string BalanceInfoTerminalTDNRLabel {
            get {
                return ResourceManager.GetString("BalanceInfoTerminalTDNRLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Balance info.
        /// </summary>
        public static string BalanceInfoViewTitle {
            get {
                return ResourceManager.GetString("BalanceInfoViewTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string BarcodeScannerDataErrorTitle {
            get {
                return ResourceManager.GetString("BarcodeScannerDataErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Barcode scanner.
        /// </summary>
        public static string BarcodeScannerDefaultName {
            get {
                return ResourceManager.GetString("BarcodeScannerDefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Block balance during awake state when an error occurs which is assigned to this warning and error class.
        /// </summary>
        public static string BlockBalanceMessagBoxMessage {
            get {
                return ResourceManager.GetString("BlockBalanceMessagBoxMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blocking errors.
        /// </summary>
        public static string BlockBalanceMessagBoxTitle {
            get {
                return ResourceManager.GetString("BlockBalanceMessagBoxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Should the system be blocked (locked) in case a blocking maintenance assistant error occurs?.
        /// </summary>
        public static string BlockBalanceMessageBoxWorkActionBlockBalance {
            get {
                return ResourceManager.GetString("BlockBalanceMessageBoxWorkActionBlockBalance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Block settings could not be loaded..
        /// </summary>
        public static string BlockSettingsPopupMessage {
            get {
                return ResourceManager.GetString("BlockSettingsPopupMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Block settings.
        /// </summary>
        public static string BlockSettingsPopupTitle {
            get {
                return ResourceManager.GetString("BlockSettingsPopupTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pairing with {0}..
        /// </summary>
        public static string BluetoothPeripheralWizardUiJobConnectingMessage {
            get {
                return ResourceManager.GetString("BluetoothPeripheralWizardUiJobConnectingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Bluetooth peripheral device with the read-out part ID {0} found..
        /// </summary>
        public static string BluetoothPeripheralWizardUiJobNoDeviceFoundMessage {
            get {
                return ResourceManager.GetString("BluetoothPeripheralWizardUiJobNoDeviceFoundMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device not found.
        /// </summary>
        public static string BluetoothPeripheralWizardUiJobNoDeviceFoundTitle {
            get {
                return ResourceManager.GetString("BluetoothPeripheralWizardUiJobNoDeviceFoundTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The pairing of the Bluetooth device during the {0} job was unsuccessful..
        /// </summary>
        public static string BluetoothPeripheralWizardUiJobPairingErrorMessage {
            get {
                return ResourceManager.GetString("BluetoothPeripheralWizardUiJobPairingErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pairing error.
        /// </summary>
        public static string BluetoothPeripheralWizardUiJobPairingErrorTitle {
            get {
                return ResourceManager.GetString("BluetoothPeripheralWizardUiJobPairingErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Post wireless device pairing button.
        /// </summary>
        public static string BluetoothPeripheralWizardUiJobPairMessage {
            get {
                return ResourceManager.GetString("BluetoothPeripheralWizardUiJobPairMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press the power button of your peripheral wireless device..
        /// </summary>
        public static string BluetoothPeripheralWizardUiJobScanMessage {
            get {
                return ResourceManager.GetString("BluetoothPeripheralWizardUiJobScanMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The scanning hardware of the Bluetooth device appears to be unplugged. Please check the connections..
        /// </summary>
        public static string BluetoothPeripheralWizardUiJobUnpluggedErrorMessage {
            get {
                return ResourceManager.GetString("BluetoothPeripheralWizardUiJobUnpluggedErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hardware unplugged.
        /// </summary>
        public static string BluetoothPeripheralWizardUiJobUnpluggedErrorTitle {
            get {
                return ResourceManager.GetString("BluetoothPeripheralWizardUiJobUnpluggedErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PLEASE WAIT....
        /// </summary>
        public static string BusyIndicatorText {
            get {
                return ResourceManager.GetString("BusyIndicatorText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Added Calibration Information &apos;{0}&apos;.
        /// </summary>
        public static string CalibrationInformationAuditTrailActionAdded {
            get {
                return ResourceManager.GetString("CalibrationInformationAuditTrailActionAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleted Calibration Information &apos;{0}&apos;.
        /// </summary>
        public static string CalibrationInformationAuditTrailActionDeleted {
            get {
                return ResourceManager.GetString("CalibrationInformationAuditTrailActionDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updated Calibration Information &apos;{0}&apos;.
        /// </summary>
        public static string CalibrationInformationAuditTrailActionUpdated {
            get {
                return ResourceManager.GetString("CalibrationInformationAuditTrailActionUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calibration Information.
        /// </summary>
        public static string CalibrationInformationAuditTrailObjectName {
            get {
                return ResourceManager.GetString("CalibrationInformationAuditTrailObjectName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatic zero drift compensation.
        /// </summary>
        public static string CalibrationInformationAuditTrailParameterAutomaticZeroDriftCompensation {
            get {
                return ResourceManager.GetString("CalibrationInformationAuditTrailParameterAutomaticZeroDriftCompensation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calibration date.
        /// </summary>
        public static string CalibrationInformationAuditTrailParameterCalibrationDate {
            get {
                return ResourceManager.GetString("CalibrationInformationAuditTrailParameterCalibrationDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calibration type.
        /// </summary>
        public static string CalibrationInformationAuditTrailParameterCalibrationType {
            get {
                return ResourceManager.GetString("CalibrationInformationAuditTrailParameterCalibrationType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Certificate ID.
        /// </summary>
        public static string CalibrationInformationAuditTrailParameterCertificateId {
            get {
                return ResourceManager.GetString("CalibrationInformationAuditTrailParameterCertificateId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string CalibrationInformationAuditTrailParameterDescription {
            get {
                return ResourceManager.GetString("CalibrationInformationAuditTrailParameterDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Environment mode.
        /// </summary>
        public static string CalibrationInformationAuditTrailParameterEnvironmentMode {
            get {
                return ResourceManager.GetString("CalibrationInformationAuditTrailParameterEnvironmentMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next calibration.
        /// </summary>
        public static string CalibrationInformationAuditTrailParameterNextCalibration {
            get {
                return ResourceManager.GetString("CalibrationInformationAuditTrailParameterNextCalibration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset.
        /// </summary>
        public static string CalibrationInformationAuditTrailParameterOffset {
            get {
                return ResourceManager.GetString("CalibrationInformationAuditTrailParameterOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Readability.
        /// </summary>
        public static string CalibrationInformationAuditTrailParameterReadability {
            get {
                return ResourceManager.GetString("CalibrationInformationAuditTrailParameterReadability", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slope.
        /// </summary>
        public static string CalibrationInformationAuditTrailParameterSlope {
            get {
                return ResourceManager.GetString("CalibrationInformationAuditTrailParameterSlope", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string CalibrationInformationAuditTrailParameterType {
            get {
                return ResourceManager.GetString("CalibrationInformationAuditTrailParameterType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value / Release mode.
        /// </summary>
        public static string CalibrationInformationAuditTrailParameterValueReleaseMode {
            get {
                return ResourceManager.GetString("CalibrationInformationAuditTrailParameterValueReleaseMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weighing mode.
        /// </summary>
        public static string CalibrationInformationAuditTrailParameterWeighingMode {
            get {
                return ResourceManager.GetString("CalibrationInformationAuditTrailParameterWeighingMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This operation cannot be undone. Are you sure you want to cancel?.
        /// </summary>
        public static string CancelManualOperationWarningMessage {
            get {
                return ResourceManager.GetString("CancelManualOperationWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string CancelManualOperationWarningTitle {
            get {
                return ResourceManager.GetString("CancelManualOperationWarningTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred during capturing the GWP test weight..
        /// </summary>
        public static string CaptureWeightErrorMessage {
            get {
                return ResourceManager.GetString("CaptureWeightErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to capture GWP test weight.
        /// </summary>
        public static string CaptureWeightErrorTitle {
            get {
                return ResourceManager.GetString("CaptureWeightErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait until the weight is stable before capturing the GWP test weight..
        /// </summary>
        public static string CaptureWeightInstabilityMessage {
            get {
                return ResourceManager.GetString("CaptureWeightInstabilityMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Average GWP test weight captured is outside the valid range..
        /// </summary>
        public static string CaptureWeightInvalidAverageWeightCapturedMessage {
            get {
                return ResourceManager.GetString("CaptureWeightInvalidAverageWeightCapturedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Capture GWP test weight is not supported in this environment mode..
        /// </summary>
        public static string CaptureWeightNotSupportedMessage {
            get {
                return ResourceManager.GetString("CaptureWeightNotSupportedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Capture GWP test weight not supported.
        /// </summary>
        public static string CaptureWeightNotSupportedTitle {
            get {
                return ResourceManager.GetString("CaptureWeightNotSupportedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please remove the weight from the reading pan before capturing the GWP test weight..
        /// </summary>
        public static string CaptureWeightOverloadMessage {
            get {
                return ResourceManager.GetString("CaptureWeightOverloadMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please place the appropriate weight on the reading pan before capturing the GWP test weight..
        /// </summary>
        public static string CaptureWeightUnderloadMessage {
            get {
                return ResourceManager.GetString("CaptureWeightUnderloadMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear fine adjustment during dosing position..
        /// </summary>
        public static string ClearDosingPositionFineAdjustmentMessageBoxMessage {
            get {
                return ResourceManager.GetString("ClearDosingPositionFineAdjustmentMessageBoxMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear fine adjustment.
        /// </summary>
        public static string ClearDosingPositionFineAdjustmentMessageBoxTitle {
            get {
                return ResourceManager.GetString("ClearDosingPositionFineAdjustmentMessageBoxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear dosing position.
        /// </summary>
        public static string ClearDosingPositionMessageBoxMessage {
            get {
                return ResourceManager.GetString("ClearDosingPositionMessageBoxMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear dosing position.
        /// </summary>
        public static string ClearDosingPositionMessageBoxTitle {
            get {
                return ResourceManager.GetString("ClearDosingPositionMessageBoxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Added weightset &apos;{0}&apos;.
        /// </summary>
        public static string CombinedTestWeightAuditTrailActionAdded {
            get {
                return ResourceManager.GetString("CombinedTestWeightAuditTrailActionAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleted weightset &apos;{0}&apos;.
        /// </summary>
        public static string CombinedTestWeightAuditTrailActionDeleted {
            get {
                return ResourceManager.GetString("CombinedTestWeightAuditTrailActionDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updated weightset &apos;{0}&apos;.
        /// </summary>
        public static string CombinedTestWeightAuditTrailActionUpdated {
            get {
                return ResourceManager.GetString("CombinedTestWeightAuditTrailActionUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weightset.
        /// </summary>
        public static string CombinedTestWeightAuditTrailObjectName {
            get {
                return ResourceManager.GetString("CombinedTestWeightAuditTrailObjectName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weightset name.
        /// </summary>
        public static string CombinedTestWeightAuditTrailParameterName {
            get {
                return ResourceManager.GetString("CombinedTestWeightAuditTrailParameterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weights assigned.
        /// </summary>
        public static string CombinedTestWeightAuditTrailParameterWeightAssigned {
            get {
                return ResourceManager.GetString("CombinedTestWeightAuditTrailParameterWeightAssigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight class.
        /// </summary>
        public static string CombinedTestWeightAuditTrailParameterWeightClass {
            get {
                return ResourceManager.GetString("CombinedTestWeightAuditTrailParameterWeightClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weights unassigned.
        /// </summary>
        public static string CombinedTestWeightAuditTrailParameterWeightUnAssigned {
            get {
                return ResourceManager.GetString("CombinedTestWeightAuditTrailParameterWeightUnAssigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select weight class.
        /// </summary>
        public static string CombinedTestWeightEditorWeightClass {
            get {
                return ResourceManager.GetString("CombinedTestWeightEditorWeightClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the weights you want to assign to the weightset.
        /// </summary>
        public static string CombinedTestWeightEditorWeightSelector {
            get {
                return ResourceManager.GetString("CombinedTestWeightEditorWeightSelector", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error exporting configuration..
        /// </summary>
        public static string CommunicationAuditTrailActionExportError {
            get {
                return ResourceManager.GetString("CommunicationAuditTrailActionExportError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exported method configuration.
        /// </summary>
        public static string CommunicationAuditTrailActionExportMethods {
            get {
                return ResourceManager.GetString("CommunicationAuditTrailActionExportMethods", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exported automatic routine test configuration.
        /// </summary>
        public static string CommunicationAuditTrailActionExportRoutineTests {
            get {
                return ResourceManager.GetString("CommunicationAuditTrailActionExportRoutineTests", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exported system settings configuration.
        /// </summary>
        public static string CommunicationAuditTrailActionExportSystemsettings {
            get {
                return ResourceManager.GetString("CommunicationAuditTrailActionExportSystemsettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exported user management configuration.
        /// </summary>
        public static string CommunicationAuditTrailActionExportUserManagement {
            get {
                return ResourceManager.GetString("CommunicationAuditTrailActionExportUserManagement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imported method configuration.
        /// </summary>
        public static string CommunicationAuditTrailActionImportMethods {
            get {
                return ResourceManager.GetString("CommunicationAuditTrailActionImportMethods", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imported automatic routine test configuration.
        /// </summary>
        public static string CommunicationAuditTrailActionImportRoutineTests {
            get {
                return ResourceManager.GetString("CommunicationAuditTrailActionImportRoutineTests", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imported system settings configuration.
        /// </summary>
        public static string CommunicationAuditTrailActionImportSystemsettings {
            get {
                return ResourceManager.GetString("CommunicationAuditTrailActionImportSystemsettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imported test weight configuration.
        /// </summary>
        public static string CommunicationAuditTrailActionImportTestWeights {
            get {
                return ResourceManager.GetString("CommunicationAuditTrailActionImportTestWeights", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imported user management configuration.
        /// </summary>
        public static string CommunicationAuditTrailActionImportUserManagement {
            get {
                return ResourceManager.GetString("CommunicationAuditTrailActionImportUserManagement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attach empty head.
        /// </summary>
        public static string CopyDosingHeadAttachHeadLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadAttachHeadLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel copy.
        /// </summary>
        public static string CopyDosingHeadCancelCopyLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadCancelCopyLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy again.
        /// </summary>
        public static string CopyDosingHeadCopyAgainLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadCopyAgainLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy finished.
        /// </summary>
        public static string CopyDosingHeadCopyFinishedLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadCopyFinishedLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy dosing head.
        /// </summary>
        public static string CopyDosingHeadDataTitle {
            get {
                return ResourceManager.GetString("CopyDosingHeadDataTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are going to the edit view..
        /// </summary>
        public static string CopyDosingHeadGoToEditLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadGoToEditLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attached dosing head is invalid for copying..
        /// </summary>
        public static string CopyDosingHeadInvalidHeadTypeHintLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadInvalidHeadTypeHintLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected dosing head reader input is invalid for copying..
        /// </summary>
        public static string CopyDosingHeadInvalidHeadTypeOnExternalReaderHintLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadInvalidHeadTypeOnExternalReaderHintLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid dosing head.
        /// </summary>
        public static string CopyDosingHeadInvalidHeadTypeWarningLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadInvalidHeadTypeWarningLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attached liquid dosing head is invalid for copying..
        /// </summary>
        public static string CopyDosingHeadInvalidLiquidHeadTypeHintLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadInvalidLiquidHeadTypeHintLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected liquid dosing head reader input is invalid for copying..
        /// </summary>
        public static string CopyDosingHeadInvalidLiquidHeadTypeOnExternalReaderHintLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadInvalidLiquidHeadTypeOnExternalReaderHintLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attached powder dosing head is invalid for copying..
        /// </summary>
        public static string CopyDosingHeadInvalidPowderHeadTypeHintLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadInvalidPowderHeadTypeHintLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected powder dosing head reader input is invalid for copying..
        /// </summary>
        public static string CopyDosingHeadInvalidPowderHeadTypeOnExternalReaderHintLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadInvalidPowderHeadTypeOnExternalReaderHintLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overwrite data.
        /// </summary>
        public static string CopyDosingHeadOverwriteDataLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadOverwriteDataLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overwrite.
        /// </summary>
        public static string CopyDosingHeadOverwriteLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadOverwriteLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Place target head.
        /// </summary>
        public static string CopyDosingHeadPlaceHeadLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadPlaceHeadLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print data.
        /// </summary>
        public static string CopyDosingHeadPrintDataLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadPrintDataLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reading data.
        /// </summary>
        public static string CopyDosingHeadReadingDataLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadReadingDataLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while trying to read or write the dosing head data. Try again..
        /// </summary>
        public static string CopyDosingHeadReadWriteErrorHintLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadReadWriteErrorHintLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while trying to read the dosing head data of the connected target head. Try again..
        /// </summary>
        public static string CopyDosingHeadReadWriteErrorOnExternalReaderHintLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadReadWriteErrorOnExternalReaderHintLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copying failed.
        /// </summary>
        public static string CopyDosingHeadReadWriteErrorWarningLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadReadWriteErrorWarningLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please attach an empty dosing head of the same type to the balance..
        /// </summary>
        public static string CopyDosingHeadSameHeadAttachedHintLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadSameHeadAttachedHintLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please connect an empty dosing head of the same type to the balance..
        /// </summary>
        public static string CopyDosingHeadSameHeadAttachedOnExternalReaderHintLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadSameHeadAttachedOnExternalReaderHintLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copying head type {0} was aborted because no head of the exact same type is connected..
        /// </summary>
        public static string CopyDosingHeadSameHeadAttachedWarningLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadSameHeadAttachedWarningLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing data.
        /// </summary>
        public static string CopyDosingHeadWritingDataLabel {
            get {
                return ResourceManager.GetString("CopyDosingHeadWritingDataLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter the identity of your login credentials to verify them..
        /// </summary>
        public static string CredentialValidateUserIdMessage {
            get {
                return ResourceManager.GetString("CredentialValidateUserIdMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verify login credentials.
        /// </summary>
        public static string CredentialValidateUserIdTitle {
            get {
                return ResourceManager.GetString("CredentialValidateUserIdTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to verification failed.
        /// </summary>
        public static string CredentialVerificationFailedMessage {
            get {
                return ResourceManager.GetString("CredentialVerificationFailedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verification failed.
        /// </summary>
        public static string CredentialVerificationFailedTitle {
            get {
                return ResourceManager.GetString("CredentialVerificationFailedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter by date settings.
        /// </summary>
        public static string DataFilterConfigurationByDateRange {
            get {
                return ResourceManager.GetString("DataFilterConfigurationByDateRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter by id settings.
        /// </summary>
        public static string DataFilterConfigurationByIdRange {
            get {
                return ResourceManager.GetString("DataFilterConfigurationByIdRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The seletected ID Range is too large. Try narrowing your search.
        /// </summary>
        public static string DataFilterConfigurationByIdWarningContent {
            get {
                return ResourceManager.GetString("DataFilterConfigurationByIdWarningContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can&apos;t complete search.
        /// </summary>
        public static string DataFilterConfigurationByIdWarningTitle {
            get {
                return ResourceManager.GetString("DataFilterConfigurationByIdWarningTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter by technician settings.
        /// </summary>
        public static string DataFilterConfigurationByTechnician {
            get {
                return ResourceManager.GetString("DataFilterConfigurationByTechnician", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter by user settings.
        /// </summary>
        public static string DataFilterConfigurationByUserId {
            get {
                return ResourceManager.GetString("DataFilterConfigurationByUserId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your user id is too big to filter by, try entering less digits than {0}.
        /// </summary>
        public static string DataFilterConfigurationByUserIdWarningContent {
            get {
                return ResourceManager.GetString("DataFilterConfigurationByUserIdWarningContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User id.
        /// </summary>
        public static string DataFilterConfigurationByUserIdWarningTitle {
            get {
                return ResourceManager.GetString("DataFilterConfigurationByUserIdWarningTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From.
        /// </summary>
        public static string DataFilterConfigurationDateFrom {
            get {
                return ResourceManager.GetString("DataFilterConfigurationDateFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To.
        /// </summary>
        public static string DataFilterConfigurationDateTo {
            get {
                return ResourceManager.GetString("DataFilterConfigurationDateTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From.
        /// </summary>
        public static string DataFilterConfigurationIdFrom {
            get {
                return ResourceManager.GetString("DataFilterConfigurationIdFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To.
        /// </summary>
        public static string DataFilterConfigurationIDTo {
            get {
                return ResourceManager.GetString("DataFilterConfigurationIDTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deactivate alibi memory?.
        /// </summary>
        public static string DeactivateAlibiMemoryText {
            get {
                return ResourceManager.GetString("DeactivateAlibiMemoryText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deactivate alibi memory.
        /// </summary>
        public static string DeactivateAlibiMemoryTitle {
            get {
                return ResourceManager.GetString("DeactivateAlibiMemoryTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Dead Pixel Test begins after you acknowledge this message. During the test process the display will change colors and blink..
        /// </summary>
        public static string DeadPixelTestIntroductionMessage {
            get {
                return ResourceManager.GetString("DeadPixelTestIntroductionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dead Pixel Test.
        /// </summary>
        public static string DeadPixelTestIntroductionTitle {
            get {
                return ResourceManager.GetString("DeadPixelTestIntroductionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The test is completed and no errors were detected.&lt;br /&gt; &lt;br /&gt;The details page display will be reloaded..
        /// </summary>
        public static string DeadPixelTestResultMessage {
            get {
                return ResourceManager.GetString("DeadPixelTestResultMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dead pixel test completed.
        /// </summary>
        public static string DeadPixelTestResultTitle {
            get {
                return ResourceManager.GetString("DeadPixelTestResultTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter.
        /// </summary>
        public static string DefaultCustomUnitName {
            get {
                return ResourceManager.GetString("DefaultCustomUnitName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hang the sinker again and tare.
        /// </summary>
        public static string DensityDeterminationTareTimeoutNegativeGrossWeightGuidanceSinker {
            get {
                return ResourceManager.GetString("DensityDeterminationTareTimeoutNegativeGrossWeightGuidanceSinker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open the draft shield and place the sample again.
        /// </summary>
        public static string DensityDeterminationTareTimeoutNegativeGrossWeightGuidanceSolid {
            get {
                return ResourceManager.GetString("DensityDeterminationTareTimeoutNegativeGrossWeightGuidanceSolid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A negative sample weight is not allowed. Check the setup.&lt;br /&gt;&lt;br /&gt;{1}.
        /// </summary>
        public static string DensityDeterminationTareTimeoutNegativeGrossWeightMessage {
            get {
                return ResourceManager.GetString("DensityDeterminationTareTimeoutNegativeGrossWeightMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Density in g/ml.
        /// </summary>
        public static string DensityInGramPerMilliliter {
            get {
                return ResourceManager.GetString("DensityInGramPerMilliliter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Density in oz/fl oz.
        /// </summary>
        public static string DensityInOuncePerFluidOunce {
            get {
                return ResourceManager.GetString("DensityInOuncePerFluidOunce", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Density.
        /// </summary>
        public static string DensityResultIdName1 {
            get {
                return ResourceManager.GetString("DensityResultIdName1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volume.
        /// </summary>
        public static string DensityResultIdName2 {
            get {
                return ResourceManager.GetString("DensityResultIdName2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Buoyancy.
        /// </summary>
        public static string DensityResultIdName3 {
            get {
                return ResourceManager.GetString("DensityResultIdName3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Density.
        /// </summary>
        public static string DensityTaskIdName1 {
            get {
                return ResourceManager.GetString("DensityTaskIdName1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volume.
        /// </summary>
        public static string DensityTaskIdName2 {
            get {
                return ResourceManager.GetString("DensityTaskIdName2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Buoyancy.
        /// </summary>
        public static string DensityTaskIdName3 {
            get {
                return ResourceManager.GetString("DensityTaskIdName3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The next step will be executed automatically upon stable weight determination and an appropriate draft shield position..
        /// </summary>
        public static string DensityWorkflowInstructionCommentNextStepExecutedAutomatically {
            get {
                return ResourceManager.GetString("DensityWorkflowInstructionCommentNextStepExecutedAutomatically", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The balance should show a negative weight and is taring. It can take up to 30 seconds until the balance is ready for weighing..
        /// </summary>
        public static string DensityWorkflowInstructionCommentTaring {
            get {
                return ResourceManager.GetString("DensityWorkflowInstructionCommentTaring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting for stable weight reading.
        /// </summary>
        public static string DensityWorkflowInstructionCommentWeighing {
            get {
                return ResourceManager.GetString("DensityWorkflowInstructionCommentWeighing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The balance should have a zero display and is zeroing. It can take up to 30 seconds until the balance is ready for weighing..
        /// </summary>
        public static string DensityWorkflowInstructionCommentZeroing {
            get {
                return ResourceManager.GetString("DensityWorkflowInstructionCommentZeroing", resourceCulture);
            }
        }
    }
}
