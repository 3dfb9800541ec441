namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {

        public static string FormatRfidTagFormattingRfidTag {
            get {
                return ResourceManager.GetString("FormatRfidTagFormattingRfidTag", resourceCulture);
            }
        }

        public static string FormatRfidTagFormattingRfidTagFinished {
            get {
                return ResourceManager.GetString("FormatRfidTagFormattingRfidTagFinished", resourceCulture);
            }
        }

        public static string FormatRfidTagMethodTypePipetteCheckText {
            get {
                return ResourceManager.GetString("FormatRfidTagMethodTypePipetteCheckText", resourceCulture);
            }
        }

        public static string FormatRfidTagMethodTypeText {
            get {
                return ResourceManager.GetString("FormatRfidTagMethodTypeText", resourceCulture);
            }
        }

        public static string FormatRfidTagMethodTypeTitrationText {
            get {
                return ResourceManager.GetString("FormatRfidTagMethodTypeTitrationText", resourceCulture);
            }
        }

        public static string FormatRfidTagNoReaderConnected {
            get {
                return ResourceManager.GetString("FormatRfidTagNoReaderConnected", resourceCulture);
            }
        }

        public static string FormatRfidTagNotAvailableTitle {
            get {
                return ResourceManager.GetString("FormatRfidTagNotAvailableTitle", resourceCulture);
            }
        }

        public static string FormatRfidTagReaderIsInUse {
            get {
                return ResourceManager.GetString("FormatRfidTagReaderIsInUse", resourceCulture);
            }
        }

        public static string FormatRfidTagReaderRequestToFinishTagAccessInTitrationTask {
            get {
                return ResourceManager.GetString("FormatRfidTagReaderRequestToFinishTagAccessInTitrationTask", resourceCulture);
            }
        }

        public static string FormatTagButtonContent {
            get {
                return ResourceManager.GetString("FormatTagButtonContent", resourceCulture);
            }
        }

        public static string FormatTagForceFormatButtonContent {
            get {
                return ResourceManager.GetString("FormatTagForceFormatButtonContent", resourceCulture);
            }
        }

        public static string FunctionalTestWorkactionContinue {
            get {
                return ResourceManager.GetString("FunctionalTestWorkactionContinue", resourceCulture);
            }
        }

        public static string FunctionalTestWorkactionFail {
            get {
                return ResourceManager.GetString("FunctionalTestWorkactionFail", resourceCulture);
            }
        }

        public static string FunctionalTestWorkactionPass {
            get {
                return ResourceManager.GetString("FunctionalTestWorkactionPass", resourceCulture);
            }
        }

        public static string FunctionalTestWorkactionRestart {
            get {
                return ResourceManager.GetString("FunctionalTestWorkactionRestart", resourceCulture);
            }
        }

        public static string GeneralWeighingResultIdName1 {
            get {
                return ResourceManager.GetString("GeneralWeighingResultIdName1", resourceCulture);
            }
        }

        public static string GeneralWeighingResultIdName2 {
            get {
                return ResourceManager.GetString("GeneralWeighingResultIdName2", resourceCulture);
            }
        }

        public static string GeneralWeighingResultIdName3 {
            get {
                return ResourceManager.GetString("GeneralWeighingResultIdName3", resourceCulture);
            }
        }

        public static string GeneralWeighingTaskIdName1 {
            get {
                return ResourceManager.GetString("GeneralWeighingTaskIdName1", resourceCulture);
            }
        }

        public static string GeneralWeighingTaskIdName2 {
            get {
                return ResourceManager.GetString("GeneralWeighingTaskIdName2", resourceCulture);
            }
        }

        public static string GeneralWeighingTaskIdName3 {
            get {
                return ResourceManager.GetString("GeneralWeighingTaskIdName3", resourceCulture);
            }
        }

        public static string GlobalActivationStatusActive {
            get {
                return ResourceManager.GetString("GlobalActivationStatusActive", resourceCulture);
            }
        }

        public static string GlobalActivationStatusInactive {
            get {
                return ResourceManager.GetString("GlobalActivationStatusInactive", resourceCulture);
            }
        }

        public static string GlobalAdjustmentAsFoundActive {
            get {
                return ResourceManager.GetString("GlobalAdjustmentAsFoundActive", resourceCulture);
            }
        }

        public static string GlobalAdjustmentAsLeftActive {
            get {
                return ResourceManager.GetString("GlobalAdjustmentAsLeftActive", resourceCulture);
            }
        }

        public static string GlobalAdjustmentBlockOnError {
            get {
                return ResourceManager.GetString("GlobalAdjustmentBlockOnError", resourceCulture);
            }
        }

        public static string GlobalAdjustmentErrorLimit {
            get {
                return ResourceManager.GetString("GlobalAdjustmentErrorLimit", resourceCulture);
            }
        }

        public static string GlobalAdjustmentExportDestination {
            get {
                return ResourceManager.GetString("GlobalAdjustmentExportDestination", resourceCulture);
            }
        }

        public static string GlobalAdjustmentExternal {
            get {
                return ResourceManager.GetString("GlobalAdjustmentExternal", resourceCulture);
            }
        }

        public static string GlobalAdjustmentInternal {
            get {
                return ResourceManager.GetString("GlobalAdjustmentInternal", resourceCulture);
            }
        }

        public static string GlobalAdjustmentMethodFactoryExternal3PtFineLin {
            get {
                return ResourceManager.GetString("GlobalAdjustmentMethodFactoryExternal3PtFineLin", resourceCulture);
            }
        }

        public static string GlobalAdjustmentMethodFactoryExternal5PtFineLin {
            get {
                return ResourceManager.GetString("GlobalAdjustmentMethodFactoryExternal5PtFineLin", resourceCulture);
            }
        }

        public static string GlobalAdjustmentMethodFactoryExternalCal {
            get {
                return ResourceManager.GetString("GlobalAdjustmentMethodFactoryExternalCal", resourceCulture);
            }
        }

        public static string GlobalAdjustmentMethodFactoryInternal3PtFineLin {
            get {
                return ResourceManager.GetString("GlobalAdjustmentMethodFactoryInternal3PtFineLin", resourceCulture);
            }
        }

        public static string GlobalAdjustmentMethodFactoryInternalCal {
            get {
                return ResourceManager.GetString("GlobalAdjustmentMethodFactoryInternalCal", resourceCulture);
            }
        }

        public static string GlobalAdjustmentMethodFactoryStandardCal {
            get {
                return ResourceManager.GetString("GlobalAdjustmentMethodFactoryStandardCal", resourceCulture);
            }
        }

        public static string GlobalAdjustmentMethodUndefined {
            get {
                return ResourceManager.GetString("GlobalAdjustmentMethodUndefined", resourceCulture);
            }
        }

        public static string GlobalAdjustmentMethodUserExternal3PtUpLin {
            get {
                return ResourceManager.GetString("GlobalAdjustmentMethodUserExternal3PtUpLin", resourceCulture);
            }
        }

        public static string GlobalAdjustmentMethodUserExternalCal {
            get {
                return ResourceManager.GetString("GlobalAdjustmentMethodUserExternalCal", resourceCulture);
            }
        }

        public static string GlobalAdjustmentMethodUserInternal3PtFineLin1 {
            get {
                return ResourceManager.GetString("GlobalAdjustmentMethodUserInternal3PtFineLin1", resourceCulture);
            }
        }

        public static string GlobalAdjustmentMethodUserInternalCal {
            get {
                return ResourceManager.GetString("GlobalAdjustmentMethodUserInternalCal", resourceCulture);
            }
        }

        public static string GlobalAdjustmentOutcomeCanceled {
            get {
                return ResourceManager.GetString("GlobalAdjustmentOutcomeCanceled", resourceCulture);
            }
        }

        public static string GlobalAdjustmentOutcomeCanceledInvalidPreload {
            get {
                return ResourceManager.GetString("GlobalAdjustmentOutcomeCanceledInvalidPreload", resourceCulture);
            }
        }

        public static string GlobalAdjustmentOutcomeCanceledSecondZeroDrift {
            get {
                return ResourceManager.GetString("GlobalAdjustmentOutcomeCanceledSecondZeroDrift", resourceCulture);
            }
        }

        public static string GlobalAdjustmentOutcomeCanceledUnstable {
            get {
                return ResourceManager.GetString("GlobalAdjustmentOutcomeCanceledUnstable", resourceCulture);
            }
        }

        public static string GlobalAdjustmentOutcomeFailed {
            get {
                return ResourceManager.GetString("GlobalAdjustmentOutcomeFailed", resourceCulture);
            }
        }

        public static string GlobalAdjustmentOutcomeFailedOutOfTolerance {
            get {
                return ResourceManager.GetString("GlobalAdjustmentOutcomeFailedOutOfTolerance", resourceCulture);
            }
        }

        public static string GlobalAdjustmentOutcomeNotPerformed {
            get {
                return ResourceManager.GetString("GlobalAdjustmentOutcomeNotPerformed", resourceCulture);
            }
        }

        public static string GlobalAdjustmentOutcomePassed {
            get {
                return ResourceManager.GetString("GlobalAdjustmentOutcomePassed", resourceCulture);
            }
        }

        public static string GlobalAdjustmentOutcomePassedWithWarning {
            get {
                return ResourceManager.GetString("GlobalAdjustmentOutcomePassedWithWarning", resourceCulture);
            }
        }

        public static string GlobalAdjustmentOutcomeUnknown {
            get {
                return ResourceManager.GetString("GlobalAdjustmentOutcomeUnknown", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolConfiguration {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolConfiguration", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartActualWeight {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartActualWeight", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartAdjustmentExecutorUserId {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartAdjustmentExecutorUserId", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartAdjustmentStatus {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartAdjustmentStatus", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartAdjustmentTrigger {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartAdjustmentTrigger", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartAdjustmentType {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartAdjustmentType", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartBalanceAdjusted {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartBalanceAdjusted", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartBalanceId {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartBalanceId", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartBalanceSerialNumber {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartBalanceSerialNumber", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartBalanceType {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartBalanceType", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartCellTemperature {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartCellTemperature", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartCertificateDate {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartCertificateDate", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartCertificateId {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartCertificateId", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartCombinedMinimumWeightClass {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartCombinedMinimumWeightClass", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartCombinedUsedActualWeights {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartCombinedUsedActualWeights", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartCombinedUsedNominalWeights {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartCombinedUsedNominalWeights", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartControlLimit {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartControlLimit", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartCorrection {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartCorrection", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartCurrentUserId {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartCurrentUserId", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartDeviationAsFound {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartDeviationAsFound", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartDeviationAsLeft {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartDeviationAsLeft", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartGroupTitles {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartGroupTitles", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartHeaderDateTime {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartHeaderDateTime", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartLevelState {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartLevelState", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartNextCalibrationDate {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartNextCalibrationDate", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartNominalWeight {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartNominalWeight", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartResultAsFound {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartResultAsFound", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartResultAsLeft {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartResultAsLeft", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartSeparatingLines {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartSeparatingLines", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartSignature {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartSignature", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartSoftwareVersion {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartSoftwareVersion", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartTestDateAndTime {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartTestDateAndTime", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartTestWeightId {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartTestWeightId", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartTitle {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartTitle", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartWarningLimit {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartWarningLimit", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartWeightClass {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartWeightClass", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartWeightSetId {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartWeightSetId", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolPartWeightType {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolPartWeightType", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolSectionAdjustmentDetails {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolSectionAdjustmentDetails", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolSectionAdjustmentLimits {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolSectionAdjustmentLimits", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolSectionAdjustmentSummary {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolSectionAdjustmentSummary", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolSectionAdjustmentWeight {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolSectionAdjustmentWeight", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolSectionBalance {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolSectionBalance", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolSectionHeaderFooter {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolSectionHeaderFooter", resourceCulture);
            }
        }

        public static string GlobalAdjustmentProtocolSectionResults {
            get {
                return ResourceManager.GetString("GlobalAdjustmentProtocolSectionResults", resourceCulture);
            }
        }

        public static string GlobalAdjustmentShouldExport {
            get {
                return ResourceManager.GetString("GlobalAdjustmentShouldExport", resourceCulture);
            }
        }

        public static string GlobalAdjustmentShouldPrintToOffice {
            get {
                return ResourceManager.GetString("GlobalAdjustmentShouldPrintToOffice", resourceCulture);
            }
        }

        public static string GlobalAdjustmentShouldPrintToPdf {
            get {
                return ResourceManager.GetString("GlobalAdjustmentShouldPrintToPdf", resourceCulture);
            }
        }

        public static string GlobalAdjustmentShouldPrintToStrip {
            get {
                return ResourceManager.GetString("GlobalAdjustmentShouldPrintToStrip", resourceCulture);
            }
        }

        public static string GlobalAdjustmentStartAfterLeveling {
            get {
                return ResourceManager.GetString("GlobalAdjustmentStartAfterLeveling", resourceCulture);
            }
        }

        public static string GlobalAdjustmentStartAfterTemperatureChange {
            get {
                return ResourceManager.GetString("GlobalAdjustmentStartAfterTemperatureChange", resourceCulture);
            }
        }

        public static string GlobalAdjustmentStartTime1 {
            get {
                return ResourceManager.GetString("GlobalAdjustmentStartTime1", resourceCulture);
            }
        }

        public static string GlobalAdjustmentStartTime2 {
            get {
                return ResourceManager.GetString("GlobalAdjustmentStartTime2", resourceCulture);
            }
        }

        public static string GlobalAdjustmentStartTime3 {
            get {
                return ResourceManager.GetString("GlobalAdjustmentStartTime3", resourceCulture);
            }
        }

        public static string GlobalAdjustmentTriggerAutomatic {
            get {
                return ResourceManager.GetString("GlobalAdjustmentTriggerAutomatic", resourceCulture);
            }
        }

        public static string GlobalAdjustmentTriggerLeveling {
            get {
                return ResourceManager.GetString("GlobalAdjustmentTriggerLeveling", resourceCulture);
            }
        }

        public static string GlobalAdjustmentTriggerManual {
            get {
                return ResourceManager.GetString("GlobalAdjustmentTriggerManual", resourceCulture);
            }
        }

        public static string GlobalAdjustmentTriggerStartup {
            get {
                return ResourceManager.GetString("GlobalAdjustmentTriggerStartup", resourceCulture);
            }
        }

        public static string GlobalAdjustmentTriggerTemperature {
            get {
                return ResourceManager.GetString("GlobalAdjustmentTriggerTemperature", resourceCulture);
            }
        }

        public static string GlobalAdjustmentTriggerTemperatureTime {
            get {
                return ResourceManager.GetString("GlobalAdjustmentTriggerTemperatureTime", resourceCulture);
            }
        }

        public static string GlobalAdjustmentTriggerTime {
            get {
                return ResourceManager.GetString("GlobalAdjustmentTriggerTime", resourceCulture);
            }
        }

        public static string GlobalAdjustmentWarnLimit {
            get {
                return ResourceManager.GetString("GlobalAdjustmentWarnLimit", resourceCulture);
            }
        }

        public static string GlobalAntistaticKitActivationAfterDoorOpen {
            get {
                return ResourceManager.GetString("GlobalAntistaticKitActivationAfterDoorOpen", resourceCulture);
            }
        }

        public static string GlobalAntistaticKitActivationManualTrigger {
            get {
                return ResourceManager.GetString("GlobalAntistaticKitActivationManualTrigger", resourceCulture);
            }
        }

        public static string GlobalAntistaticKitActivationNone {
            get {
                return ResourceManager.GetString("GlobalAntistaticKitActivationNone", resourceCulture);
            }
        }

        public static string GlobalAuditTrailParameterWeekdaysAllowed {
            get {
                return ResourceManager.GetString("GlobalAuditTrailParameterWeekdaysAllowed", resourceCulture);
            }
        }

        public static string GlobalAuditTrailParameterWeekdaysDenied {
            get {
                return ResourceManager.GetString("GlobalAuditTrailParameterWeekdaysDenied", resourceCulture);
            }
        }

        public static string GlobalAutomaticDoorDisabled {
            get {
                return ResourceManager.GetString("GlobalAutomaticDoorDisabled", resourceCulture);
            }
        }

        public static string GlobalAutomaticDoorEnabled {
            get {
                return ResourceManager.GetString("GlobalAutomaticDoorEnabled", resourceCulture);
            }
        }

        public static string GlobalAutomaticDoorModeAutomated {
            get {
                return ResourceManager.GetString("GlobalAutomaticDoorModeAutomated", resourceCulture);
            }
        }

        public static string GlobalAutomaticDoorModeManual {
            get {
                return ResourceManager.GetString("GlobalAutomaticDoorModeManual", resourceCulture);
            }
        }

        public static string GlobalAutomaticResultTriggerNone {
            get {
                return ResourceManager.GetString("GlobalAutomaticResultTriggerNone", resourceCulture);
            }
        }

        public static string GlobalAutomaticResultTriggerWithoutSampleTareBelowThreshold {
            get {
                return ResourceManager.GetString("GlobalAutomaticResultTriggerWithoutSampleTareBelowThreshold", resourceCulture);
            }
        }

        public static string GlobalAutomaticResultTriggerWithoutSampleTareExceedThreshold {
            get {
                return ResourceManager.GetString("GlobalAutomaticResultTriggerWithoutSampleTareExceedThreshold", resourceCulture);
            }
        }

        public static string GlobalAutomaticResultTriggerWithSampleTare {
            get {
                return ResourceManager.GetString("GlobalAutomaticResultTriggerWithSampleTare", resourceCulture);
            }
        }

        public static string GlobalAutomaticWeightValueOutputModeContinuous {
            get {
                return ResourceManager.GetString("GlobalAutomaticWeightValueOutputModeContinuous", resourceCulture);
            }
        }

        public static string GlobalAutomaticWeightValueOutputModeProtocol {
            get {
                return ResourceManager.GetString("GlobalAutomaticWeightValueOutputModeProtocol", resourceCulture);
            }
        }

        public static string GlobalAutoZeroDriftCompensationModeActive {
            get {
                return ResourceManager.GetString("GlobalAutoZeroDriftCompensationModeActive", resourceCulture);
            }
        }

        public static string GlobalAutoZeroDriftCompensationModeInactive {
            get {
                return ResourceManager.GetString("GlobalAutoZeroDriftCompensationModeInactive", resourceCulture);
            }
        }

        public static string GlobalAuxiliaryLiquidCustom {
            get {
                return ResourceManager.GetString("GlobalAuxiliaryLiquidCustom", resourceCulture);
            }
        }

        public static string GlobalAuxiliaryLiquidDistilledWater {
            get {
                return ResourceManager.GetString("GlobalAuxiliaryLiquidDistilledWater", resourceCulture);
            }
        }

        public static string GlobalBarcodeDelimiterValue12 {
            get {
                return ResourceManager.GetString("GlobalBarcodeDelimiterValue12", resourceCulture);
            }
        }

        public static string GlobalBarcodeDelimiterValue13 {
            get {
                return ResourceManager.GetString("GlobalBarcodeDelimiterValue13", resourceCulture);
            }
        }

        public static string GlobalBarcodeDelimiterValue32 {
            get {
                return ResourceManager.GetString("GlobalBarcodeDelimiterValue32", resourceCulture);
            }
        }

        public static string GlobalBarcodeDelimiterValue9 {
            get {
                return ResourceManager.GetString("GlobalBarcodeDelimiterValue9", resourceCulture);
            }
        }

        public static string GlobalBarcodeDelimiterValueUserDefined {
            get {
                return ResourceManager.GetString("GlobalBarcodeDelimiterValueUserDefined", resourceCulture);
            }
        }

        public static string GlobalBarcodeScannerDataDestinationKeyboardInput {
            get {
                return ResourceManager.GetString("GlobalBarcodeScannerDataDestinationKeyboardInput", resourceCulture);
            }
        }

        public static string GlobalBarcodeScannerDataDestinationPreTareValue_FixedText_LFT {
            get {
                return ResourceManager.GetString("GlobalBarcodeScannerDataDestinationPreTareValue_FixedText_LFT", resourceCulture);
            }
        }

        public static string GlobalBarcodeScannerDataDestinationResultId1 {
            get {
                return ResourceManager.GetString("GlobalBarcodeScannerDataDestinationResultId1", resourceCulture);
            }
        }

        public static string GlobalBarcodeScannerDataDestinationResultId2 {
            get {
                return ResourceManager.GetString("GlobalBarcodeScannerDataDestinationResultId2", resourceCulture);
            }
        }

        public static string GlobalBarcodeScannerDataDestinationResultId3 {
            get {
                return ResourceManager.GetString("GlobalBarcodeScannerDataDestinationResultId3", resourceCulture);
            }
        }

        public static string GlobalBarcodeScannerDataDestinationTargetWeightValue {
            get {
                return ResourceManager.GetString("GlobalBarcodeScannerDataDestinationTargetWeightValue", resourceCulture);
            }
        }

        public static string GlobalBarcodeScannerDataDestinationTaskId1 {
            get {
                return ResourceManager.GetString("GlobalBarcodeScannerDataDestinationTaskId1", resourceCulture);
            }
        }

        public static string GlobalBarcodeScannerDataDestinationTaskId2 {
            get {
                return ResourceManager.GetString("GlobalBarcodeScannerDataDestinationTaskId2", resourceCulture);
            }
        }

        public static string GlobalBarcodeScannerDataDestinationTaskId3 {
            get {
                return ResourceManager.GetString("GlobalBarcodeScannerDataDestinationTaskId3", resourceCulture);
            }
        }

        public static string GlobalBarcodeScannerModelGd4130 {
            get {
                return ResourceManager.GetString("GlobalBarcodeScannerModelGd4130", resourceCulture);
            }
        }

        public static string GlobalBarcodeScannerModelGd4230 {
            get {
                return ResourceManager.GetString("GlobalBarcodeScannerModelGd4230", resourceCulture);
            }
        }

        public static string GlobalBarcodeScannerModelGm4100 {
            get {
                return ResourceManager.GetString("GlobalBarcodeScannerModelGm4100", resourceCulture);
            }
        }

        public static string GlobalBarcodeScannerModelUndefined {
            get {
                return ResourceManager.GetString("GlobalBarcodeScannerModelUndefined", resourceCulture);
            }
        }

        public static string GlobalBlockStateBlockedAdjustmentFailed {
            get {
                return ResourceManager.GetString("GlobalBlockStateBlockedAdjustmentFailed", resourceCulture);
            }
        }

        public static string GlobalBlockStateBlockedCalibrationExpired {
            get {
                return ResourceManager.GetString("GlobalBlockStateBlockedCalibrationExpired", resourceCulture);
            }
        }

        public static string GlobalBlockStateBlockedManually {
            get {
                return ResourceManager.GetString("GlobalBlockStateBlockedManually", resourceCulture);
            }
        }

        public static string GlobalBlockStateBlockedTestFailed {
            get {
                return ResourceManager.GetString("GlobalBlockStateBlockedTestFailed", resourceCulture);
            }
        }

        public static string GlobalBlockStateUnblocked {
            get {
                return ResourceManager.GetString("GlobalBlockStateUnblocked", resourceCulture);
            }
        }

        public static string GlobalCalibrationTypeStaticMT {
            get {
                return ResourceManager.GetString("GlobalCalibrationTypeStaticMT", resourceCulture);
            }
        }

        public static string GlobalCalibrationTypeStaticThirdParty {
            get {
                return ResourceManager.GetString("GlobalCalibrationTypeStaticThirdParty", resourceCulture);
            }
        }

        public static string GlobalCancelFailedMessage {
            get {
                return ResourceManager.GetString("GlobalCancelFailedMessage", resourceCulture);
            }
        }

        public static string GlobalCancelFailedTitle {
            get {
                return ResourceManager.GetString("GlobalCancelFailedTitle", resourceCulture);
            }
        }

        public static string GlobalChanged {
            get {
                return ResourceManager.GetString("GlobalChanged", resourceCulture);
            }
        }

        public static string GlobalCharacterSetAnsiWin {
            get {
                return ResourceManager.GetString("GlobalCharacterSetAnsiWin", resourceCulture);
            }
        }

        public static string GlobalCharacterSetIbmDos {
            get {
                return ResourceManager.GetString("GlobalCharacterSetIbmDos", resourceCulture);
            }
        }

        public static string GlobalCharacterSetUtf8 {
            get {
                return ResourceManager.GetString("GlobalCharacterSetUtf8", resourceCulture);
            }
        }

        public static string GlobalConcentrationStateNotOk {
            get {
                return ResourceManager.GetString("GlobalConcentrationStateNotOk", resourceCulture);
            }
        }

        public static string GlobalConcentrationStateOk {
            get {
                return ResourceManager.GetString("GlobalConcentrationStateOk", resourceCulture);
            }
        }

        public static string GlobalConcentrationUnitGramPerLiter {
            get {
                return ResourceManager.GetString("GlobalConcentrationUnitGramPerLiter", resourceCulture);
            }
        }

        public static string GlobalConcentrationUnitGramPerMilliliter {
            get {
                return ResourceManager.GetString("GlobalConcentrationUnitGramPerMilliliter", resourceCulture);
            }
        }

        public static string GlobalConcentrationUnitMicrogramPerMilliliter {
            get {
                return ResourceManager.GetString("GlobalConcentrationUnitMicrogramPerMilliliter", resourceCulture);
            }
        }
    }
}
