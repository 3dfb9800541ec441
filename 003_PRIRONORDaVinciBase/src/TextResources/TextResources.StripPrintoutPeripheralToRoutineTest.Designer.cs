namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {
        
        public static string StripPrintoutPeripheralHeaderMtSicsClient {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralHeaderMtSicsClient", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralHeaderPassThrough {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralHeaderPassThrough", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralHeaderPrinter {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralHeaderPrinter", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralHeaderPump {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralHeaderPump", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralHeaderRfidReader {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralHeaderRfidReader", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralHostname {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralHostname", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralMode {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralMode", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralModel {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralModel", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralNetworkPort {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralNetworkPort", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralNetworkSettings {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralNetworkSettings", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralParity {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralParity", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralPrinterCategory {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralPrinterCategory", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralPrinterDevice {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralPrinterDevice", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralPrinterSettings {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralPrinterSettings", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralRs232Settings {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralRs232Settings", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralSicsClientLineEndLabel {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralSicsClientLineEndLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralStopBits {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralStopBits", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralSwitchAction {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralSwitchAction", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralType {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralType", resourceCulture);
            }
        }
        
        public static string StripPrintoutPowderDosingTestDosingHeadHeader {
            get {
                return ResourceManager.GetString("StripPrintoutPowderDosingTestDosingHeadHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutPowderDosingTestDosingHeadId {
            get {
                return ResourceManager.GetString("StripPrintoutPowderDosingTestDosingHeadId", resourceCulture);
            }
        }
        
        public static string StripPrintoutPowderDosingTestDosingHeadSubstance {
            get {
                return ResourceManager.GetString("StripPrintoutPowderDosingTestDosingHeadSubstance", resourceCulture);
            }
        }
        
        public static string StripPrintoutPowderDosingTestDosingHeadType {
            get {
                return ResourceManager.GetString("StripPrintoutPowderDosingTestDosingHeadType", resourceCulture);
            }
        }
        
        public static string StripPrintoutPowderDosingTestResult {
            get {
                return ResourceManager.GetString("StripPrintoutPowderDosingTestResult", resourceCulture);
            }
        }
        
        public static string StripPrintoutPowderDosingTestStatisticsAverage {
            get {
                return ResourceManager.GetString("StripPrintoutPowderDosingTestStatisticsAverage", resourceCulture);
            }
        }
        
        public static string StripPrintoutPowderDosingTestStatisticsCount {
            get {
                return ResourceManager.GetString("StripPrintoutPowderDosingTestStatisticsCount", resourceCulture);
            }
        }
        
        public static string StripPrintoutPowderDosingTestStatisticsHeader {
            get {
                return ResourceManager.GetString("StripPrintoutPowderDosingTestStatisticsHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutPowderDosingTestStatisticsMaximum {
            get {
                return ResourceManager.GetString("StripPrintoutPowderDosingTestStatisticsMaximum", resourceCulture);
            }
        }
        
        public static string StripPrintoutPowderDosingTestStatisticsMinimum {
            get {
                return ResourceManager.GetString("StripPrintoutPowderDosingTestStatisticsMinimum", resourceCulture);
            }
        }
        
        public static string StripPrintoutPowderDosingTestStatisticsStandardDeviation {
            get {
                return ResourceManager.GetString("StripPrintoutPowderDosingTestStatisticsStandardDeviation", resourceCulture);
            }
        }
        
        public static string StripPrintoutPowderDosingTestStepDosingTime {
            get {
                return ResourceManager.GetString("StripPrintoutPowderDosingTestStepDosingTime", resourceCulture);
            }
        }
        
        public static string StripPrintoutPowderDosingTestTargetLimitsDosingTimeLimit {
            get {
                return ResourceManager.GetString("StripPrintoutPowderDosingTestTargetLimitsDosingTimeLimit", resourceCulture);
            }
        }
        
        public static string StripPrintoutPowderDosingTestTargetLimitsHeader {
            get {
                return ResourceManager.GetString("StripPrintoutPowderDosingTestTargetLimitsHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutPowderDosingTestTargetLimitsStandardDeviationLimit {
            get {
                return ResourceManager.GetString("StripPrintoutPowderDosingTestTargetLimitsStandardDeviationLimit", resourceCulture);
            }
        }
        
        public static string StripPrintoutPowderDosingTestTargetLimitsTarget {
            get {
                return ResourceManager.GetString("StripPrintoutPowderDosingTestTargetLimitsTarget", resourceCulture);
            }
        }
        
        public static string StripPrintoutPowderDosingTestTargetLimitsTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutPowderDosingTestTargetLimitsTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsAutomaticPrint {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsAutomaticPrint", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsBarcode {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsBarcode", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsBarcodeDelimiter {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsBarcodeDelimiter", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsBarcodeDelimiterUserDefined {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsBarcodeDelimiterUserDefined", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsBarcodeField1 {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsBarcodeField1", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsBarcodeField2 {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsBarcodeField2", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsBarcodeField3 {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsBarcodeField3", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsBarcodeField4 {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsBarcodeField4", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsBarcodeField5 {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsBarcodeField5", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsBarcodeField6 {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsBarcodeField6", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsLabelField1 {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsLabelField1", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsLabelField10 {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsLabelField10", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsLabelField2 {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsLabelField2", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsLabelField3 {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsLabelField3", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsLabelField4 {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsLabelField4", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsLabelField5 {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsLabelField5", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsLabelField6 {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsLabelField6", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsLabelField7 {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsLabelField7", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsLabelField8 {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsLabelField8", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsLabelField9 {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsLabelField9", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsLabelFields {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsLabelFields", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsLabelPrintCount {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsLabelPrintCount", resourceCulture);
            }
        }
        
        public static string StripPrintoutPrintLabelSettingsLabelTemplate {
            get {
                return ResourceManager.GetString("StripPrintoutPrintLabelSettingsLabelTemplate", resourceCulture);
            }
        }
        
        public static string StripPrintoutPumpSettingsPressureHoldDuration {
            get {
                return ResourceManager.GetString("StripPrintoutPumpSettingsPressureHoldDuration", resourceCulture);
            }
        }
        
        public static string StripPrintoutPumpSettingsPressureHoldDurationTimeoutValue {
            get {
                return ResourceManager.GetString("StripPrintoutPumpSettingsPressureHoldDurationTimeoutValue", resourceCulture);
            }
        }
        
        public static string StripPrintoutPumpSettingsPurgeDuration {
            get {
                return ResourceManager.GetString("StripPrintoutPumpSettingsPurgeDuration", resourceCulture);
            }
        }
        
        public static string StripPrintoutPumpSettingsPurgeDurationTimeoutValue {
            get {
                return ResourceManager.GetString("StripPrintoutPumpSettingsPurgeDurationTimeoutValue", resourceCulture);
            }
        }
        
        public static string StripPrintoutRegionalOptionHeader {
            get {
                return ResourceManager.GetString("StripPrintoutRegionalOptionHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutReminderDisabled {
            get {
                return ResourceManager.GetString("StripPrintoutReminderDisabled", resourceCulture);
            }
        }
        
        public static string StripPrintoutReminderEnabled {
            get {
                return ResourceManager.GetString("StripPrintoutReminderEnabled", resourceCulture);
            }
        }
        
        public static string StripPrintoutRepeatabilityTestResult {
            get {
                return ResourceManager.GetString("StripPrintoutRepeatabilityTestResult", resourceCulture);
            }
        }
        
        public static string StripPrintoutRepeatabilityTestWithDosingAutomationResult {
            get {
                return ResourceManager.GetString("StripPrintoutRepeatabilityTestWithDosingAutomationResult", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineRepetitionCount {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineRepetitionCount", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestBlockOnError {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestBlockOnError", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestDetailsHeader {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestDetailsHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestErrorLimit {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestErrorLimit", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestErrorManagementHeader {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestErrorManagementHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestFrom {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestFrom", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestInstructionAfterError {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestInstructionAfterError", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestIsEnabled {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestIsEnabled", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestLevelingAtTestStart {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestLevelingAtTestStart", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestLimitsHeader {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestLimitsHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestMeasurementsHeader {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestMeasurementsHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestName {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestName", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestNoTestWeightSelected {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestNoTestWeightSelected", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestNotificationInterval {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestNotificationInterval", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestNotificationTime {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestNotificationTime", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestPlanningHeader {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestPlanningHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestPreferredWeekday {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestPreferredWeekday", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestPreferredWeekdays {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestPreferredWeekdays", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestPreparationInstruction {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestPreparationInstruction", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestPreparationInstructionConfirmed {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestPreparationInstructionConfirmed", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestPreparationInstructionNotShown {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestPreparationInstructionNotShown", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestPrintingHeader {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestPrintingHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartActualWeight {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartActualWeight", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartBalanceId {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartBalanceId", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartBalanceSerialNumber {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartBalanceSerialNumber", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartBalanceType {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartBalanceType", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartCenterDeviation {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartCenterDeviation", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartCertificateDate {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartCertificateDate", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartCertificateId {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartCertificateId", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartCombinedMinimumWeightClass {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartCombinedMinimumWeightClass", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartCombinedUsedActualWeights {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartCombinedUsedActualWeights", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartCombinedUsedNominalWeights {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartCombinedUsedNominalWeights", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartControlLimit {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartControlLimit", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartCurrentUserId {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartCurrentUserId", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartDeviation {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartDeviation", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartDosingHeadId {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartDosingHeadId", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartDosingHeadType {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartDosingHeadType", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartGroupTitles {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartGroupTitles", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartHeaderDateTime {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartHeaderDateTime", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartLevelingAtStart {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartLevelingAtStart", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartLevelState {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartLevelState", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartMinTareWeight {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartMinTareWeight", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartNextCalibrationDate {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartNextCalibrationDate", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartNominalWeight {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartNominalWeight", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartPreparationInstructions {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartPreparationInstructions", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartSeparatingLines {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartSeparatingLines", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartSignature {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartSignature", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartSoftwareVersion {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartSoftwareVersion", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartStandardDeviation {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartStandardDeviation", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartState {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartState", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartTareName {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartTareName", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartTemperature {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartTemperature", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartTestEndDateTime {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartTestEndDateTime", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartTestExecutorUserId {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartTestExecutorUserId", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartTestName {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartTestName", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartTestResult {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartTestResult", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartTestStartDateTime {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartTestStartDateTime", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartTestTrigger {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartTestTrigger", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartTestType {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartTestType", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartTestWeightId {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartTestWeightId", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartTitle {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartTitle", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartWarningLimit {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartWarningLimit", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartWeight {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartWeight", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartWeightClass {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartWeightClass", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartWeightSetId {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartWeightSetId", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartWeightType {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartWeightType", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolPartZeroTare {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolPartZeroTare", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolSectionBalance {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolSectionBalance", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolSectionHeaderFooter {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolSectionHeaderFooter", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolSectionResults {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolSectionResults", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolSectionTareSpecification {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolSectionTareSpecification", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolSectionTestDetails {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolSectionTestDetails", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolSectionTestLimits {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolSectionTestLimits", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolSectionTestSummary {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolSectionTestSummary", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolSectionTestWeight {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolSectionTestWeight", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestProtocolTitleText {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestProtocolTitleText", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestQualifiedTestTypeEccentricity {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestQualifiedTestTypeEccentricity", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestQualifiedTestTypeEccentricityHeader {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestQualifiedTestTypeEccentricityHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestQualifiedTestTypeRepeatability1 {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestQualifiedTestTypeRepeatability1", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestQualifiedTestTypeRepeatability1Header {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestQualifiedTestTypeRepeatability1Header", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestQualifiedTestTypeRepeatability1Tare1 {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestQualifiedTestTypeRepeatability1Tare1", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestQualifiedTestTypeRepeatability1Tare1Header {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestQualifiedTestTypeRepeatability1Tare1Header", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestQualifiedTestTypeSensitivity1 {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestQualifiedTestTypeSensitivity1", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestQualifiedTestTypeSensitivity1Header {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestQualifiedTestTypeSensitivity1Header", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestQualifiedTestTypeSensitivity1Tare1 {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestQualifiedTestTypeSensitivity1Tare1", resourceCulture);
            }
        }
        
        public static string StripPrintoutRoutineTestQualifiedTestTypeSensitivity1Tare1Header {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestQualifiedTestTypeSensitivity1Tare1Header", resourceCulture);
            }
        }
    }
}
