#pragma warning disable 1591

namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {

        public static string StripPrintoutRoutineTestQualifiedTestTypeSensitivity2 {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestQualifiedTestTypeSensitivity2", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestQualifiedTestTypeSensitivity2Header {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestQualifiedTestTypeSensitivity2Header", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestQualifiedTestTypeSensitivity2Tare1 {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestQualifiedTestTypeSensitivity2Tare1", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestQualifiedTestTypeSensitivity2Tare1Header {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestQualifiedTestTypeSensitivity2Tare1Header", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestResult {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestResult", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestResultCalculation {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestResultCalculation", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestResultCalculation5 {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestResultCalculation5", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestResultCancelled {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestResultCancelled", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestResultFailed {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestResultFailed", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestResultPassed {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestResultPassed", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestResultPassedWithWarning {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestResultPassedWithWarning", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestRetryCount {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestRetryCount", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestSchedulingFrequency {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestSchedulingFrequency", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestShouldPrintToStrip {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestShouldPrintToStrip", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestShowInstructionBefore {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestShowInstructionBefore", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestSpecificationHeader {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestSpecificationHeader", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStandardDeviation {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStandardDeviation", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStandardDeviationHeader {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStandardDeviationHeader", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStartTime {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStartTime", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStep1Header {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStep1Header", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStep2Header {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStep2Header", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStepCenterWeightDeviation {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStepCenterWeightDeviation", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStepId {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStepId", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStepLevelState {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStepLevelState", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStepLimitsHeader {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStepLimitsHeader", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStepMinTare {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStepMinTare", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStepNetWeight {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStepNetWeight", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStepNetWithIndex {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStepNetWithIndex", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStepResultError {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStepResultError", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStepResultHeader {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStepResultHeader", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStepResultOk {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStepResultOk", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStepResultUnknown {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStepResultUnknown", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStepResultWarning {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStepResultWarning", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStepStatus {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStepStatus", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStepTareName {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStepTareName", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStepTareWeight {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStepTareWeight", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStepTestWeightHeader {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStepTestWeightHeader", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStepWeight {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStepWeight", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStepWeightDeviation {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStepWeightDeviation", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStepWeightWithIndex {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStepWeightWithIndex", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestStepZero {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestStepZero", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestSummaryHeader {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestSummaryHeader", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestSummaryLastExecutionDate {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestSummaryLastExecutionDate", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestSummaryName {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestSummaryName", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestSummaryResult {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestSummaryResult", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestSummaryResultFailed {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestSummaryResultFailed", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestSummaryResultPassed {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestSummaryResultPassed", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTareSpecHeader {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTareSpecHeader", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTareTestStepHeader {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTareTestStepHeader", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTareTestStepName {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTareTestStepName", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTareTestStepWeight {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTareTestStepWeight", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTemperature {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTemperature", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTestType {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTestType", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTestWeightActual {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTestWeightActual", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTestWeightCertificateId {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTestWeightCertificateId", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTestWeightCertificationDate {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTestWeightCertificationDate", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTestWeightClass {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTestWeightClass", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTestWeightDosingHeadId {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTestWeightDosingHeadId", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTestWeightDosingHeadType {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTestWeightDosingHeadType", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTestWeightErrorLimit {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTestWeightErrorLimit", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTestWeightHeader {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTestWeightHeader", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTestWeightId {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTestWeightId", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTestWeightName {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTestWeightName", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTestWeightNextCalibrationDate {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTestWeightNextCalibrationDate", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTestWeightNominal {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTestWeightNominal", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTestWeightNominalWeight {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTestWeightNominalWeight", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTestWeightSetNumber {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTestWeightSetNumber", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTestWeightWarningLimit {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTestWeightWarningLimit", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTestWeightWeightClass {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTestWeightWeightClass", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTo {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTo", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTrigger {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTrigger", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTriggerAutomatic {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTriggerAutomatic", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTriggerManual {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTriggerManual", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestType {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestType", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestTypeAndNameHeader {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestTypeAndNameHeader", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestUseActualWeight {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestUseActualWeight", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestUseNominalWeight {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestUseNominalWeight", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestUserId {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestUserId", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestWarningLimit {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestWarningLimit", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestWeightsHeader {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestWeightsHeader", resourceCulture);
            }
        }

        public static string StripPrintoutRoutineTestWeightStepName {
            get {
                return ResourceManager.GetString("StripPrintoutRoutineTestWeightStepName", resourceCulture);
            }
        }

        public static string StripPrintoutSampleChangerSettingsTakeOutSide {
            get {
                return ResourceManager.GetString("StripPrintoutSampleChangerSettingsTakeOutSide", resourceCulture);
            }
        }

        public static string StripPrintoutSecuritySettingsUserManagementEnabled {
            get {
                return ResourceManager.GetString("StripPrintoutSecuritySettingsUserManagementEnabled", resourceCulture);
            }
        }

        public static string StripPrintoutSensitivityTestResult {
            get {
                return ResourceManager.GetString("StripPrintoutSensitivityTestResult", resourceCulture);
            }
        }

        public static string StripPrintoutServiceAdjustmentResultHeader {
            get {
                return ResourceManager.GetString("StripPrintoutServiceAdjustmentResultHeader", resourceCulture);
            }
        }

        public static string StripPrintoutServiceHistoryHeader {
            get {
                return ResourceManager.GetString("StripPrintoutServiceHistoryHeader", resourceCulture);
            }
        }

        public static string StripPrintoutServiceTechnicianName {
            get {
                return ResourceManager.GetString("StripPrintoutServiceTechnicianName", resourceCulture);
            }
        }

        public static string StripPrintoutSicsSettingDecimalDelimiter {
            get {
                return ResourceManager.GetString("StripPrintoutSicsSettingDecimalDelimiter", resourceCulture);
            }
        }

        public static string StripPrintoutSicsSettingIsNetIndicatorEnabled {
            get {
                return ResourceManager.GetString("StripPrintoutSicsSettingIsNetIndicatorEnabled", resourceCulture);
            }
        }

        public static string StripPrintoutSicsSettingIsPlusSignEnabled {
            get {
                return ResourceManager.GetString("StripPrintoutSicsSettingIsPlusSignEnabled", resourceCulture);
            }
        }

        public static string StripPrintoutSicsSettingIsSignPositionDetached {
            get {
                return ResourceManager.GetString("StripPrintoutSicsSettingIsSignPositionDetached", resourceCulture);
            }
        }

        public static string StripPrintoutSicsSettingIsUnitFieldEnabledValue {
            get {
                return ResourceManager.GetString("StripPrintoutSicsSettingIsUnitFieldEnabledValue", resourceCulture);
            }
        }

        public static string StripPrintoutSicsSettingNetIndicatorFieldLength {
            get {
                return ResourceManager.GetString("StripPrintoutSicsSettingNetIndicatorFieldLength", resourceCulture);
            }
        }

        public static string StripPrintoutSicsSettingSignForAllValues {
            get {
                return ResourceManager.GetString("StripPrintoutSicsSettingSignForAllValues", resourceCulture);
            }
        }

        public static string StripPrintoutSicsSettingSignForNegativeValuesOnly {
            get {
                return ResourceManager.GetString("StripPrintoutSicsSettingSignForNegativeValuesOnly", resourceCulture);
            }
        }

        public static string StripPrintoutSicsSettingSignLeftOfWeightDigits {
            get {
                return ResourceManager.GetString("StripPrintoutSicsSettingSignLeftOfWeightDigits", resourceCulture);
            }
        }

        public static string StripPrintoutSicsSettingSignLeftOfWeightField {
            get {
                return ResourceManager.GetString("StripPrintoutSicsSettingSignLeftOfWeightField", resourceCulture);
            }
        }

        public static string StripPrintoutSicsSettingUnitFieldLength {
            get {
                return ResourceManager.GetString("StripPrintoutSicsSettingUnitFieldLength", resourceCulture);
            }
        }

        public static string StripPrintoutSicsSettingWeightValueFieldLength {
            get {
                return ResourceManager.GetString("StripPrintoutSicsSettingWeightValueFieldLength", resourceCulture);
            }
        }

        public static string StripPrintoutSignature {
            get {
                return ResourceManager.GetString("StripPrintoutSignature", resourceCulture);
            }
        }

        public static string StripPrintoutSqcBatchStatisticsReportTitle {
            get {
                return ResourceManager.GetString("StripPrintoutSqcBatchStatisticsReportTitle", resourceCulture);
            }
        }

        public static string StripPrintoutSqcDistributionChartHeader {
            get {
                return ResourceManager.GetString("StripPrintoutSqcDistributionChartHeader", resourceCulture);
            }
        }

        public static string StripPrintoutSqcDistributionChartLowerTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutSqcDistributionChartLowerTolerance", resourceCulture);
            }
        }

        public static string StripPrintoutSqcDistributionChartNominal {
            get {
                return ResourceManager.GetString("StripPrintoutSqcDistributionChartNominal", resourceCulture);
            }
        }

        public static string StripPrintoutSqcDistributionChartSecondLowerTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutSqcDistributionChartSecondLowerTolerance", resourceCulture);
            }
        }

        public static string StripPrintoutSqcDistributionChartSecondUpperTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutSqcDistributionChartSecondUpperTolerance", resourceCulture);
            }
        }

        public static string StripPrintoutSqcDistributionChartUpperTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutSqcDistributionChartUpperTolerance", resourceCulture);
            }
        }

        public static string StripPrintoutSqcInToleranceChartHeader {
            get {
                return ResourceManager.GetString("StripPrintoutSqcInToleranceChartHeader", resourceCulture);
            }
        }

        public static string StripPrintoutSqcInToleranceChartItemGroupingTitle {
            get {
                return ResourceManager.GetString("StripPrintoutSqcInToleranceChartItemGroupingTitle", resourceCulture);
            }
        }

        public static string StripPrintoutSqcRChartHeader {
            get {
                return ResourceManager.GetString("StripPrintoutSqcRChartHeader", resourceCulture);
            }
        }

        public static string StripPrintoutSqcXChartHeader {
            get {
                return ResourceManager.GetString("StripPrintoutSqcXChartHeader", resourceCulture);
            }
        }

        public static string StripPrintoutStatusLightModeActive {
            get {
                return ResourceManager.GetString("StripPrintoutStatusLightModeActive", resourceCulture);
            }
        }

        public static string StripPrintoutStatusLightModeActiveWithoutGreen {
            get {
                return ResourceManager.GetString("StripPrintoutStatusLightModeActiveWithoutGreen", resourceCulture);
            }
        }

        public static string StripPrintoutStatusLightModeInactive {
            get {
                return ResourceManager.GetString("StripPrintoutStatusLightModeInactive", resourceCulture);
            }
        }

        public static string StripPrintoutSystemDefaultsHeader {
            get {
                return ResourceManager.GetString("StripPrintoutSystemDefaultsHeader", resourceCulture);
            }
        }

        public static string StripPrintoutSystemSettings {
            get {
                return ResourceManager.GetString("StripPrintoutSystemSettings", resourceCulture);
            }
        }

        public static string StripPrintoutSystemSettingsAlibi {
            get {
                return ResourceManager.GetString("StripPrintoutSystemSettingsAlibi", resourceCulture);
            }
        }

        public static string StripPrintoutSystemSettingsDevicesPrinters {
            get {
                return ResourceManager.GetString("StripPrintoutSystemSettingsDevicesPrinters", resourceCulture);
            }
        }

        public static string StripPrintoutSystemSettingsInterfaces {
            get {
                return ResourceManager.GetString("StripPrintoutSystemSettingsInterfaces", resourceCulture);
            }
        }

        public static string StripPrintoutSystemSettingsLabXServices {
            get {
                return ResourceManager.GetString("StripPrintoutSystemSettingsLabXServices", resourceCulture);
            }
        }

        public static string StripPrintoutSystemSettingsModules {
            get {
                return ResourceManager.GetString("StripPrintoutSystemSettingsModules", resourceCulture);
            }
        }

        public static string StripPrintoutSystemSettingsModulesDosing {
            get {
                return ResourceManager.GetString("StripPrintoutSystemSettingsModulesDosing", resourceCulture);
            }
        }

        public static string StripPrintoutSystemSettingsModulesDosingHeadLabelHeader {
            get {
                return ResourceManager.GetString("StripPrintoutSystemSettingsModulesDosingHeadLabelHeader", resourceCulture);
            }
        }

        public static string StripPrintoutSystemSettingsModulesDosingPumpSettingsHeader {
            get {
                return ResourceManager.GetString("StripPrintoutSystemSettingsModulesDosingPumpSettingsHeader", resourceCulture);
            }
        }

        public static string StripPrintoutSystemSettingsModulesDosingSampleChangerSettingsHeader {
            get {
                return ResourceManager.GetString("StripPrintoutSystemSettingsModulesDosingSampleChangerSettingsHeader", resourceCulture);
            }
        }

        public static string StripPrintoutSystemSettingsNoInterfaces {
            get {
                return ResourceManager.GetString("StripPrintoutSystemSettingsNoInterfaces", resourceCulture);
            }
        }

        public static string StripPrintoutSystemSettingsNoModules {
            get {
                return ResourceManager.GetString("StripPrintoutSystemSettingsNoModules", resourceCulture);
            }
        }

        public static string StripPrintoutSystemSettingsNoPeripherals {
            get {
                return ResourceManager.GetString("StripPrintoutSystemSettingsNoPeripherals", resourceCulture);
            }
        }

        public static string StripPrintoutSystemSettingsWiredNetworkInterfaces {
            get {
                return ResourceManager.GetString("StripPrintoutSystemSettingsWiredNetworkInterfaces", resourceCulture);
            }
        }

        public static string StripPrintoutTakeOutSideLeft {
            get {
                return ResourceManager.GetString("StripPrintoutTakeOutSideLeft", resourceCulture);
            }
        }

        public static string StripPrintoutTakeOutSideRight {
            get {
                return ResourceManager.GetString("StripPrintoutTakeOutSideRight", resourceCulture);
            }
        }

        public static string StripPrintoutTaskAirDensityCompensation {
            get {
                return ResourceManager.GetString("StripPrintoutTaskAirDensityCompensation", resourceCulture);
            }
        }

        public static string StripPrintoutTaskAutomaticResult {
            get {
                return ResourceManager.GetString("StripPrintoutTaskAutomaticResult", resourceCulture);
            }
        }

        public static string StripPrintoutTaskAutomaticResultActive {
            get {
                return ResourceManager.GetString("StripPrintoutTaskAutomaticResultActive", resourceCulture);
            }
        }

        public static string StripPrintoutTaskAutomaticResultInactive {
            get {
                return ResourceManager.GetString("StripPrintoutTaskAutomaticResultInactive", resourceCulture);
            }
        }

        public static string StripPrintoutTaskAuxiliaryLiquidDensity {
            get {
                return ResourceManager.GetString("StripPrintoutTaskAuxiliaryLiquidDensity", resourceCulture);
            }
        }

        public static string StripPrintoutTaskAuxiliaryLiquidName {
            get {
                return ResourceManager.GetString("StripPrintoutTaskAuxiliaryLiquidName", resourceCulture);
            }
        }

        public static string StripPrintoutTaskCustomUnitFactor {
            get {
                return ResourceManager.GetString("StripPrintoutTaskCustomUnitFactor", resourceCulture);
            }
        }

        public static string StripPrintoutTaskCustomUnitFormula {
            get {
                return ResourceManager.GetString("StripPrintoutTaskCustomUnitFormula", resourceCulture);
            }
        }

        public static string StripPrintoutTaskCustomUnitFormulaDivisive {
            get {
                return ResourceManager.GetString("StripPrintoutTaskCustomUnitFormulaDivisive", resourceCulture);
            }
        }

        public static string StripPrintoutTaskCustomUnitFormulaMultiplicative {
            get {
                return ResourceManager.GetString("StripPrintoutTaskCustomUnitFormulaMultiplicative", resourceCulture);
            }
        }

        public static string StripPrintoutTaskCustomUnitHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTaskCustomUnitHeader", resourceCulture);
            }
        }

        public static string StripPrintoutTaskCustomUnitName {
            get {
                return ResourceManager.GetString("StripPrintoutTaskCustomUnitName", resourceCulture);
            }
        }

        public static string StripPrintoutTaskDensity {
            get {
                return ResourceManager.GetString("StripPrintoutTaskDensity", resourceCulture);
            }
        }

        public static string StripPrintoutTaskDensityDeterminationType {
            get {
                return ResourceManager.GetString("StripPrintoutTaskDensityDeterminationType", resourceCulture);
            }
        }

        public static string StripPrintoutTaskDensityValueDecimalPlaces {
            get {
                return ResourceManager.GetString("StripPrintoutTaskDensityValueDecimalPlaces", resourceCulture);
            }
        }

        public static string StripPrintoutTaskDisplacedLiquidWeight {
            get {
                return ResourceManager.GetString("StripPrintoutTaskDisplacedLiquidWeight", resourceCulture);
            }
        }

        public static string StripPrintoutTaskDosingDuration {
            get {
                return ResourceManager.GetString("StripPrintoutTaskDosingDuration", resourceCulture);
            }
        }

        public static string StripPrintoutTaskDosingHeadInformationSolute {
            get {
                return ResourceManager.GetString("StripPrintoutTaskDosingHeadInformationSolute", resourceCulture);
            }
        }

        public static string StripPrintoutTaskDosingHeadInformationSolvent {
            get {
                return ResourceManager.GetString("StripPrintoutTaskDosingHeadInformationSolvent", resourceCulture);
            }
        }

        public static string StripPrintoutTaskFirstStepTitlePycno {
            get {
                return ResourceManager.GetString("StripPrintoutTaskFirstStepTitlePycno", resourceCulture);
            }
        }

        public static string StripPrintoutTaskFirstStepTitleSinker {
            get {
                return ResourceManager.GetString("StripPrintoutTaskFirstStepTitleSinker", resourceCulture);
            }
        }

        public static string StripPrintoutTaskFirstStepTitleSolid {
            get {
                return ResourceManager.GetString("StripPrintoutTaskFirstStepTitleSolid", resourceCulture);
            }
        }

        public static string StripPrintoutTaskGrossWeight_FixedText_LFT {
            get {
                return ResourceManager.GetString("StripPrintoutTaskGrossWeight_FixedText_LFT", resourceCulture);
            }
        }

        public static string StripPrintoutTaskGwpApprovedHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTaskGwpApprovedHeader", resourceCulture);
            }
        }

        public static string StripPrintoutTaskGwpApprovedNo {
            get {
                return ResourceManager.GetString("StripPrintoutTaskGwpApprovedNo", resourceCulture);
            }
        }

        public static string StripPrintoutTaskGwpApprovedState {
            get {
                return ResourceManager.GetString("StripPrintoutTaskGwpApprovedState", resourceCulture);
            }
        }

        public static string StripPrintoutTaskGwpApprovedStateQuality {
            get {
                return ResourceManager.GetString("StripPrintoutTaskGwpApprovedStateQuality", resourceCulture);
            }
        }

        public static string StripPrintoutTaskGwpApprovedYes {
            get {
                return ResourceManager.GetString("StripPrintoutTaskGwpApprovedYes", resourceCulture);
            }
        }

        public static string StripPrintoutTaskInfoHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTaskInfoHeader", resourceCulture);
            }
        }

        public static string StripPrintoutTaskInfoWeight {
            get {
                return ResourceManager.GetString("StripPrintoutTaskInfoWeight", resourceCulture);
            }
        }

        public static string StripPrintoutTaskItemActualConcentration {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemActualConcentration", resourceCulture);
            }
        }

        public static string StripPrintoutTaskItemActualVolumetricConcentration {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemActualVolumetricConcentration", resourceCulture);
            }
        }

        public static string StripPrintoutTaskItemActualWeightSolution {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemActualWeightSolution", resourceCulture);
            }
        }
    }
}
