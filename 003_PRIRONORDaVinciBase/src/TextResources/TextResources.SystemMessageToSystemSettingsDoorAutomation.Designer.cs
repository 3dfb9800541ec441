namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {
        
        public static string SystemMessageDescriptionUnknownSubDeviceDetected {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionUnknownSubDeviceDetected", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionWeighingBridgeError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionWeighingBridgeError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionWeighingDisplayNotWorking {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionWeighingDisplayNotWorking", resourceCulture);
            }
        }
        
        public static string SystemMessagePrimaryActionCriticalMemoryUsage {
            get {
                return ResourceManager.GetString("SystemMessagePrimaryActionCriticalMemoryUsage", resourceCulture);
            }
        }
        
        public static string SystemMessagePrimaryActionDateNotSetOrLost {
            get {
                return ResourceManager.GetString("SystemMessagePrimaryActionDateNotSetOrLost", resourceCulture);
            }
        }
        
        public static string SystemMessagePrimaryActionHighMemoryUsage {
            get {
                return ResourceManager.GetString("SystemMessagePrimaryActionHighMemoryUsage", resourceCulture);
            }
        }
        
        public static string SystemMessagePrimaryActionLicenseAgreementMissing {
            get {
                return ResourceManager.GetString("SystemMessagePrimaryActionLicenseAgreementMissing", resourceCulture);
            }
        }
        
        public static string SystemMessagePrimaryActionOutOfLevel {
            get {
                return ResourceManager.GetString("SystemMessagePrimaryActionOutOfLevel", resourceCulture);
            }
        }
        
        public static string SystemMessagePrimaryActionPumpNoPressureDecreaseWithOpenValveError {
            get {
                return ResourceManager.GetString("SystemMessagePrimaryActionPumpNoPressureDecreaseWithOpenValveError", resourceCulture);
            }
        }
        
        public static string SystemMessagePrimaryActionPumpNoPressureIncreaseError {
            get {
                return ResourceManager.GetString("SystemMessagePrimaryActionPumpNoPressureIncreaseError", resourceCulture);
            }
        }
        
        public static string SystemMessagePrimaryActionPumpOverpressureError {
            get {
                return ResourceManager.GetString("SystemMessagePrimaryActionPumpOverpressureError", resourceCulture);
            }
        }
        
        public static string SystemMessagePrimaryActionTestWeight {
            get {
                return ResourceManager.GetString("SystemMessagePrimaryActionTestWeight", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleAlibiMemoryAlmostFull {
            get {
                return ResourceManager.GetString("SystemMessageTitleAlibiMemoryAlmostFull", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleAlibiMemoryFull {
            get {
                return ResourceManager.GetString("SystemMessageTitleAlibiMemoryFull", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleAlibiMemoryNotWorking {
            get {
                return ResourceManager.GetString("SystemMessageTitleAlibiMemoryNotWorking", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleAutomaticDoorErrorFlap {
            get {
                return ResourceManager.GetString("SystemMessageTitleAutomaticDoorErrorFlap", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleAutomaticDoorErrorLeftInner {
            get {
                return ResourceManager.GetString("SystemMessageTitleAutomaticDoorErrorLeftInner", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleAutomaticDoorErrorLeftOuter {
            get {
                return ResourceManager.GetString("SystemMessageTitleAutomaticDoorErrorLeftOuter", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleAutomaticDoorErrorRadial {
            get {
                return ResourceManager.GetString("SystemMessageTitleAutomaticDoorErrorRadial", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleAutomaticDoorErrorRightInner {
            get {
                return ResourceManager.GetString("SystemMessageTitleAutomaticDoorErrorRightInner", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleAutomaticDoorErrorRightOuter {
            get {
                return ResourceManager.GetString("SystemMessageTitleAutomaticDoorErrorRightOuter", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleAutomaticDoorErrorTop {
            get {
                return ResourceManager.GetString("SystemMessageTitleAutomaticDoorErrorTop", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleAutomaticDoorNotWorking {
            get {
                return ResourceManager.GetString("SystemMessageTitleAutomaticDoorNotWorking", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleAutomaticInternalIonizerNotWorking {
            get {
                return ResourceManager.GetString("SystemMessageTitleAutomaticInternalIonizerNotWorking", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleBalanceResetFailed {
            get {
                return ResourceManager.GetString("SystemMessageTitleBalanceResetFailed", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleCalibration {
            get {
                return ResourceManager.GetString("SystemMessageTitleCalibration", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleCriticalMemoryUsage {
            get {
                return ResourceManager.GetString("SystemMessageTitleCriticalMemoryUsage", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleCriticalSystemStorageUsage {
            get {
                return ResourceManager.GetString("SystemMessageTitleCriticalSystemStorageUsage", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleDateNotSetOrLost {
            get {
                return ResourceManager.GetString("SystemMessageTitleDateNotSetOrLost", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleDosingLiftMovingDueToBlocking {
            get {
                return ResourceManager.GetString("SystemMessageTitleDosingLiftMovingDueToBlocking", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleDosingLiftNotWorking {
            get {
                return ResourceManager.GetString("SystemMessageTitleDosingLiftNotWorking", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleDosingModuleCouplingError {
            get {
                return ResourceManager.GetString("SystemMessageTitleDosingModuleCouplingError", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleDosingModuleGeneralError {
            get {
                return ResourceManager.GetString("SystemMessageTitleDosingModuleGeneralError", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleDosingProcessFailed {
            get {
                return ResourceManager.GetString("SystemMessageTitleDosingProcessFailed", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleGwpModeHasError {
            get {
                return ResourceManager.GetString("SystemMessageTitleGwpModeHasError", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleHighMemoryUsage {
            get {
                return ResourceManager.GetString("SystemMessageTitleHighMemoryUsage", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleHighSystemStorageUsage {
            get {
                return ResourceManager.GetString("SystemMessageTitleHighSystemStorageUsage", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleLevelingSensorError {
            get {
                return ResourceManager.GetString("SystemMessageTitleLevelingSensorError", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleLicenseAgreementMissing {
            get {
                return ResourceManager.GetString("SystemMessageTitleLicenseAgreementMissing", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleMcpConnectionError {
            get {
                return ResourceManager.GetString("SystemMessageTitleMcpConnectionError", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleMcpInitializationError {
            get {
                return ResourceManager.GetString("SystemMessageTitleMcpInitializationError", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleMcpTempOrOverCurrentError {
            get {
                return ResourceManager.GetString("SystemMessageTitleMcpTempOrOverCurrentError", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleMoveDosingHeadToHomeFailed {
            get {
                return ResourceManager.GetString("SystemMessageTitleMoveDosingHeadToHomeFailed", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleNoPumpAttached {
            get {
                return ResourceManager.GetString("SystemMessageTitleNoPumpAttached", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleOutOfLevel {
            get {
                return ResourceManager.GetString("SystemMessageTitleOutOfLevel", resourceCulture);
            }
        }
        
        public static string SystemMessageTitlePairingError {
            get {
                return ResourceManager.GetString("SystemMessageTitlePairingError", resourceCulture);
            }
        }
        
        public static string SystemMessageTitlePumpHardwareError {
            get {
                return ResourceManager.GetString("SystemMessageTitlePumpHardwareError", resourceCulture);
            }
        }
        
        public static string SystemMessageTitlePumpNoPressureDecreaseWithOpenValveError {
            get {
                return ResourceManager.GetString("SystemMessageTitlePumpNoPressureDecreaseWithOpenValveError", resourceCulture);
            }
        }
        
        public static string SystemMessageTitlePumpNoPressureIncreaseError {
            get {
                return ResourceManager.GetString("SystemMessageTitlePumpNoPressureIncreaseError", resourceCulture);
            }
        }
        
        public static string SystemMessageTitlePumpOverpressureError {
            get {
                return ResourceManager.GetString("SystemMessageTitlePumpOverpressureError", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleRfidReaderConnectionError {
            get {
                return ResourceManager.GetString("SystemMessageTitleRfidReaderConnectionError", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleSampleChangerInitializeError {
            get {
                return ResourceManager.GetString("SystemMessageTitleSampleChangerInitializeError", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleSampleChangerMissingError {
            get {
                return ResourceManager.GetString("SystemMessageTitleSampleChangerMissingError", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleSampleChangerTooStrongResistanceError {
            get {
                return ResourceManager.GetString("SystemMessageTitleSampleChangerTooStrongResistanceError", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleServiceReminder {
            get {
                return ResourceManager.GetString("SystemMessageTitleServiceReminder", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleSmartSensNotWorking {
            get {
                return ResourceManager.GetString("SystemMessageTitleSmartSensNotWorking", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleStaticDetectionNotWorking {
            get {
                return ResourceManager.GetString("SystemMessageTitleStaticDetectionNotWorking", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleTestWeight {
            get {
                return ResourceManager.GetString("SystemMessageTitleTestWeight", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleUnknownSubDeviceDetected {
            get {
                return ResourceManager.GetString("SystemMessageTitleUnknownSubDeviceDetected", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleWeighingBridgeError {
            get {
                return ResourceManager.GetString("SystemMessageTitleWeighingBridgeError", resourceCulture);
            }
        }
        
        public static string SystemMessageTitleWeighingDisplayNotWorking {
            get {
                return ResourceManager.GetString("SystemMessageTitleWeighingDisplayNotWorking", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionAuditTrail {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionAuditTrail", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionBalanceId {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionBalanceId", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionBlockPasswordActivated {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionBlockPasswordActivated", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionBlockPasswordChanged {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionBlockPasswordChanged", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionBlockPasswordDeactivated {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionBlockPasswordDeactivated", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionDateTime {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionDateTime", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionDisplay {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionDisplay", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionDraftShieldChanged {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionDraftShieldChanged", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionDraftShieldSystemDefaultsChanged {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionDraftShieldSystemDefaultsChanged", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionEthernetNetwork {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionEthernetNetwork", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionFileServerCredentials {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionFileServerCredentials", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionFileServerSettings {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionFileServerSettings", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionFormatting {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionFormatting", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionGwp {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionGwp", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionKeyboardLayout {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionKeyboardLayout", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionLabXServiceSettings {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionLabXServiceSettings", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionMtSicsCustomExport {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionMtSicsCustomExport", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionMtSicsServiceSettings {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionMtSicsServiceSettings", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionReminders {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionReminders", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionSmartSensSystemDefaultsChanged {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionSmartSensSystemDefaultsChanged", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionSoftwareUpdate {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionSoftwareUpdate", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionSound {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionSound", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionStandby {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionStandby", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionStatusLight {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionStatusLight", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionSystemLanguage {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionSystemLanguage", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionTimeZone {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionTimeZone", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionUsbHidExport {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionUsbHidExport", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionUserManagement {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionUserManagement", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailActionWebServiceSettings {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailActionWebServiceSettings", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailLevelControlSettings {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailLevelControlSettings", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailParameterContinuousModeUpdatesPerSecond {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailParameterContinuousModeUpdatesPerSecond", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailParameterContinuousWeightOutputFormat {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailParameterContinuousWeightOutputFormat", resourceCulture);
            }
        }
        
        public static string SystemSettingsAuditTrailSystemSettingsChanged {
            get {
                return ResourceManager.GetString("SystemSettingsAuditTrailSystemSettingsChanged", resourceCulture);
            }
        }
        
        public static string SystemSettingsAutomaticExportTarget {
            get {
                return ResourceManager.GetString("SystemSettingsAutomaticExportTarget", resourceCulture);
            }
        }
        
        public static string SystemSettingsAutomaticWeightValueAuditTrailParameterOutputMode {
            get {
                return ResourceManager.GetString("SystemSettingsAutomaticWeightValueAuditTrailParameterOutputMode", resourceCulture);
            }
        }
        
        public static string SystemSettingsAutomaticWeightValueOutputModeLabel {
            get {
                return ResourceManager.GetString("SystemSettingsAutomaticWeightValueOutputModeLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsBalanceBlockedPopupMessage {
            get {
                return ResourceManager.GetString("SystemSettingsBalanceBlockedPopupMessage", resourceCulture);
            }
        }
        
        public static string SystemSettingsBalanceBlockedPopupTitle {
            get {
                return ResourceManager.GetString("SystemSettingsBalanceBlockedPopupTitle", resourceCulture);
            }
        }
        
        public static string SystemSettingsBalanceViewContentBluetooth {
            get {
                return ResourceManager.GetString("SystemSettingsBalanceViewContentBluetooth", resourceCulture);
            }
        }
        
        public static string SystemSettingsBalanceViewContentDisplaySound {
            get {
                return ResourceManager.GetString("SystemSettingsBalanceViewContentDisplaySound", resourceCulture);
            }
        }
        
        public static string SystemSettingsBalanceViewContentDoorAutomation {
            get {
                return ResourceManager.GetString("SystemSettingsBalanceViewContentDoorAutomation", resourceCulture);
            }
        }
        
        public static string SystemSettingsBalanceViewContentEthernet {
            get {
                return ResourceManager.GetString("SystemSettingsBalanceViewContentEthernet", resourceCulture);
            }
        }
        
        public static string SystemSettingsBalanceViewContentGeneral {
            get {
                return ResourceManager.GetString("SystemSettingsBalanceViewContentGeneral", resourceCulture);
            }
        }
        
        public static string SystemSettingsBalanceViewContentQuality {
            get {
                return ResourceManager.GetString("SystemSettingsBalanceViewContentQuality", resourceCulture);
            }
        }
        
        public static string SystemSettingsBalanceViewContentRegion {
            get {
                return ResourceManager.GetString("SystemSettingsBalanceViewContentRegion", resourceCulture);
            }
        }
        
        public static string SystemSettingsBalanceViewContentSystemDefaults {
            get {
                return ResourceManager.GetString("SystemSettingsBalanceViewContentSystemDefaults", resourceCulture);
            }
        }
        
        public static string SystemSettingsBluetoothAction {
            get {
                return ResourceManager.GetString("SystemSettingsBluetoothAction", resourceCulture);
            }
        }
        
        public static string SystemSettingsBluetoothViewContentActivation {
            get {
                return ResourceManager.GetString("SystemSettingsBluetoothViewContentActivation", resourceCulture);
            }
        }
        
        public static string SystemSettingsBluetoothViewContentBluetoothIdentification {
            get {
                return ResourceManager.GetString("SystemSettingsBluetoothViewContentBluetoothIdentification", resourceCulture);
            }
        }
        
        public static string SystemSettingsBluetoothViewContentStartScanning {
            get {
                return ResourceManager.GetString("SystemSettingsBluetoothViewContentStartScanning", resourceCulture);
            }
        }
        
        public static string SystemSettingsContinuousModeUpdatesPerSecondLabel {
            get {
                return ResourceManager.GetString("SystemSettingsContinuousModeUpdatesPerSecondLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsContinuousWeightOutputFormatLabel {
            get {
                return ResourceManager.GetString("SystemSettingsContinuousWeightOutputFormatLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsCustomMtSicsDecimalDelimiterLabel {
            get {
                return ResourceManager.GetString("SystemSettingsCustomMtSicsDecimalDelimiterLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsCustomMtSicsNetIndicatorFieldLengthLabel {
            get {
                return ResourceManager.GetString("SystemSettingsCustomMtSicsNetIndicatorFieldLengthLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsCustomMtSicsNetIndicatorLabel {
            get {
                return ResourceManager.GetString("SystemSettingsCustomMtSicsNetIndicatorLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsCustomMtSicsSignLabel {
            get {
                return ResourceManager.GetString("SystemSettingsCustomMtSicsSignLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsCustomMtSicsSignOptionForAllValues {
            get {
                return ResourceManager.GetString("SystemSettingsCustomMtSicsSignOptionForAllValues", resourceCulture);
            }
        }
        
        public static string SystemSettingsCustomMtSicsSignOptionForNegativeValues {
            get {
                return ResourceManager.GetString("SystemSettingsCustomMtSicsSignOptionForNegativeValues", resourceCulture);
            }
        }
        
        public static string SystemSettingsCustomMtSicsSignPositionLabel {
            get {
                return ResourceManager.GetString("SystemSettingsCustomMtSicsSignPositionLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsCustomMtSicsSignPositionOptionLeftOfWeightDigits {
            get {
                return ResourceManager.GetString("SystemSettingsCustomMtSicsSignPositionOptionLeftOfWeightDigits", resourceCulture);
            }
        }
        
        public static string SystemSettingsCustomMtSicsSignPositionOptionLeftOfWeightField {
            get {
                return ResourceManager.GetString("SystemSettingsCustomMtSicsSignPositionOptionLeftOfWeightField", resourceCulture);
            }
        }
        
        public static string SystemSettingsCustomMtSicsUnitFieldLengthLabel {
            get {
                return ResourceManager.GetString("SystemSettingsCustomMtSicsUnitFieldLengthLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsCustomMtSicsUnitLabel {
            get {
                return ResourceManager.GetString("SystemSettingsCustomMtSicsUnitLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsCustomMtSicsWeightFieldLengthLabel {
            get {
                return ResourceManager.GetString("SystemSettingsCustomMtSicsWeightFieldLengthLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsDisplaySoundViewContentDisplayBrightness {
            get {
                return ResourceManager.GetString("SystemSettingsDisplaySoundViewContentDisplayBrightness", resourceCulture);
            }
        }
        
        public static string SystemSettingsDisplaySoundViewContentPlaySoundOnError {
            get {
                return ResourceManager.GetString("SystemSettingsDisplaySoundViewContentPlaySoundOnError", resourceCulture);
            }
        }
        
        public static string SystemSettingsDisplaySoundViewContentPlaySoundOnInfo {
            get {
                return ResourceManager.GetString("SystemSettingsDisplaySoundViewContentPlaySoundOnInfo", resourceCulture);
            }
        }
        
        public static string SystemSettingsDisplaySoundViewContentPlaySoundOnKeyPress {
            get {
                return ResourceManager.GetString("SystemSettingsDisplaySoundViewContentPlaySoundOnKeyPress", resourceCulture);
            }
        }
        
        public static string SystemSettingsDisplaySoundViewContentPlaySoundOnWarning {
            get {
                return ResourceManager.GetString("SystemSettingsDisplaySoundViewContentPlaySoundOnWarning", resourceCulture);
            }
        }
        
        public static string SystemSettingsDisplaySoundViewContentSoundVolume {
            get {
                return ResourceManager.GetString("SystemSettingsDisplaySoundViewContentSoundVolume", resourceCulture);
            }
        }
        
        public static string SystemSettingsDisplaySoundViewContentStatusLightActive {
            get {
                return ResourceManager.GetString("SystemSettingsDisplaySoundViewContentStatusLightActive", resourceCulture);
            }
        }
        
        public static string SystemSettingsDisplaySoundViewContentStatusLightActiveWithoutGreen {
            get {
                return ResourceManager.GetString("SystemSettingsDisplaySoundViewContentStatusLightActiveWithoutGreen", resourceCulture);
            }
        }
        
        public static string SystemSettingsDisplaySoundViewContentStatusLightBrightness {
            get {
                return ResourceManager.GetString("SystemSettingsDisplaySoundViewContentStatusLightBrightness", resourceCulture);
            }
        }
        
        public static string SystemSettingsDisplaySoundViewContentStatusLightInactive {
            get {
                return ResourceManager.GetString("SystemSettingsDisplaySoundViewContentStatusLightInactive", resourceCulture);
            }
        }
        
        public static string SystemSettingsDisplaySoundViewContentStatusLightMode {
            get {
                return ResourceManager.GetString("SystemSettingsDisplaySoundViewContentStatusLightMode", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationDevices {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationDevices", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationDoorAutomationAperture {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationDoorAutomationAperture", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationDoorKeyLeft {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationDoorKeyLeft", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationDoorKeyRight {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationDoorKeyRight", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationDoorKeySmartView {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationDoorKeySmartView", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationDoorLeft {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationDoorLeft", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationDoorMode {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationDoorMode", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationDoorModeAutomated {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationDoorModeAutomated", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationDoorModeManual {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationDoorModeManual", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationDoorRight {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationDoorRight", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationDoorsLeft {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationDoorsLeft", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationDoorsRight {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationDoorsRight", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationDoorTop {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationDoorTop", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationInnerDoorAutomationAperture {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationInnerDoorAutomationAperture", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationOuterDoorAutomationAperture {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationOuterDoorAutomationAperture", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationOuterDoorMode {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationOuterDoorMode", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationSettingsTypeLeftWithInner {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationSettingsTypeLeftWithInner", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationSettingsTypeLeftWithoutInner {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationSettingsTypeLeftWithoutInner", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationSettingsTypeRightWithInner {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationSettingsTypeRightWithInner", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationSettingsTypeRightWithoutInner {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationSettingsTypeRightWithoutInner", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationSettingsTypeTop {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationSettingsTypeTop", resourceCulture);
            }
        }
        
        public static string SystemSettingsDoorAutomationSmartSensLeft {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationSmartSensLeft", resourceCulture);
            }
        }
    }
}
