namespace PRIRONOR.DaVinci.Base.TextResources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class TextResources {

        public static string MethodAuditTrailParameterResultIdMode3 {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterResultIdMode3", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterResultIdName1 {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterResultIdName1", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterResultIdName2 {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterResultIdName2", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterResultIdName3 {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterResultIdName3", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterRfidMode {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterRfidMode", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterSoluteWeightSource {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterSoluteWeightSource", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterSolutionType {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterSolutionType", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterStaticDetectDetectionThreshold {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterStaticDetectDetectionThreshold", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterStaticDetectDisplayApproximateWeighingError {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterStaticDetectDisplayApproximateWeighingError", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterStaticDetectMode {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterStaticDetectMode", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterStockSolutionConcentration {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterStockSolutionConcentration", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterStockSolutionConcentrationUnit {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterStockSolutionConcentrationUnit", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterTareMode {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterTareMode", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterTargetConcentrationUnitType {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterTargetConcentrationUnitType", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterTargetWeightCalculationMode {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterTargetWeightCalculationMode", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterTaskIdCount {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterTaskIdCount", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterTaskIdDefault1 {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterTaskIdDefault1", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterTaskIdDefault2 {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterTaskIdDefault2", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterTaskIdDefault3 {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterTaskIdDefault3", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterTaskIdMode1 {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterTaskIdMode1", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterTaskIdMode2 {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterTaskIdMode2", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterTaskIdMode3 {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterTaskIdMode3", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterTaskIdName1 {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterTaskIdName1", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterTaskIdName2 {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterTaskIdName2", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterTaskIdName3 {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterTaskIdName3", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterTaskLabelBarcode {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterTaskLabelBarcode", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterTaskLabelBarcodeDelimiter {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterTaskLabelBarcodeDelimiter", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterTaskLabelPrintCount {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterTaskLabelPrintCount", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterTaskLabelTemplate {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterTaskLabelTemplate", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterTaskLabelText {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterTaskLabelText", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterToleranceProfile {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterToleranceProfile", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterUseDensityFromDosingHead {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterUseDensityFromDosingHead", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterVialDetectPositionOffset {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterVialDetectPositionOffset", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterVolumetricConcentrationUnit {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterVolumetricConcentrationUnit", resourceCulture);
            }
        }

        public static string MethodAuditTrailParameterWeightTrigger {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterWeightTrigger", resourceCulture);
            }
        }

        public static string MethodAuditTrailStepActionAdded {
            get {
                return ResourceManager.GetString("MethodAuditTrailStepActionAdded", resourceCulture);
            }
        }

        public static string MethodAuditTrailStepActionDeleted {
            get {
                return ResourceManager.GetString("MethodAuditTrailStepActionDeleted", resourceCulture);
            }
        }

        public static string MethodAuditTrailStepActionUpdated {
            get {
                return ResourceManager.GetString("MethodAuditTrailStepActionUpdated", resourceCulture);
            }
        }

        public static string MethodSettingsAntistaticIonizerDuration {
            get {
                return ResourceManager.GetString("MethodSettingsAntistaticIonizerDuration", resourceCulture);
            }
        }

        public static string MethodSettingsAntistaticStaticDetectDetectionThreshold {
            get {
                return ResourceManager.GetString("MethodSettingsAntistaticStaticDetectDetectionThreshold", resourceCulture);
            }
        }

        public static string MethodSettingsAntistaticStaticDetectDisplayApproximateWeighingError {
            get {
                return ResourceManager.GetString("MethodSettingsAntistaticStaticDetectDisplayApproximateWeighingError", resourceCulture);
            }
        }

        public static string MethodSettingsApproximateIntervalBetweenWeights {
            get {
                return ResourceManager.GetString("MethodSettingsApproximateIntervalBetweenWeights", resourceCulture);
            }
        }

        public static string MethodSettingsApproximateIntervalBetweenWeightsUnit {
            get {
                return ResourceManager.GetString("MethodSettingsApproximateIntervalBetweenWeightsUnit", resourceCulture);
            }
        }

        public static string MethodSettingsAutomatedDosingLiquidToleranceProfile {
            get {
                return ResourceManager.GetString("MethodSettingsAutomatedDosingLiquidToleranceProfile", resourceCulture);
            }
        }

        public static string MethodSettingsAutomaticFeederDischarge {
            get {
                return ResourceManager.GetString("MethodSettingsAutomaticFeederDischarge", resourceCulture);
            }
        }

        public static string MethodSettingsAutomaticFeederFeedRate {
            get {
                return ResourceManager.GetString("MethodSettingsAutomaticFeederFeedRate", resourceCulture);
            }
        }

        public static string MethodSettingsAutomaticFeederNumberOfItemsToFeed {
            get {
                return ResourceManager.GetString("MethodSettingsAutomaticFeederNumberOfItemsToFeed", resourceCulture);
            }
        }

        public static string MethodSettingsAutomaticFeederPlausibilityLimits {
            get {
                return ResourceManager.GetString("MethodSettingsAutomaticFeederPlausibilityLimits", resourceCulture);
            }
        }

        public static string MethodSettingsAutomaticFeederSupport {
            get {
                return ResourceManager.GetString("MethodSettingsAutomaticFeederSupport", resourceCulture);
            }
        }

        public static string MethodSettingsBarcodeScannerDataDestination {
            get {
                return ResourceManager.GetString("MethodSettingsBarcodeScannerDataDestination", resourceCulture);
            }
        }

        public static string MethodSettingsBatchStatisticsResetDeleteWarnMessage {
            get {
                return ResourceManager.GetString("MethodSettingsBatchStatisticsResetDeleteWarnMessage", resourceCulture);
            }
        }

        public static string MethodSettingsBatchStatisticsResetDeleteWarnTitle {
            get {
                return ResourceManager.GetString("MethodSettingsBatchStatisticsResetDeleteWarnTitle", resourceCulture);
            }
        }

        public static string MethodSettingsBatchStatisticsResetModifyWarnMessage {
            get {
                return ResourceManager.GetString("MethodSettingsBatchStatisticsResetModifyWarnMessage", resourceCulture);
            }
        }

        public static string MethodSettingsBatchStatisticsResetModifyWarnTitle {
            get {
                return ResourceManager.GetString("MethodSettingsBatchStatisticsResetModifyWarnTitle", resourceCulture);
            }
        }

        public static string MethodSettingsBatchStatisticsResetWarnMessage {
            get {
                return ResourceManager.GetString("MethodSettingsBatchStatisticsResetWarnMessage", resourceCulture);
            }
        }

        public static string MethodSettingsBatchStatisticsTaskCompleteWarnLine1Message {
            get {
                return ResourceManager.GetString("MethodSettingsBatchStatisticsTaskCompleteWarnLine1Message", resourceCulture);
            }
        }

        public static string MethodSettingsBatchStatisticsTaskCompleteWarnLine2Message {
            get {
                return ResourceManager.GetString("MethodSettingsBatchStatisticsTaskCompleteWarnLine2Message", resourceCulture);
            }
        }

        public static string MethodSettingsChangeNotPossibleMessage {
            get {
                return ResourceManager.GetString("MethodSettingsChangeNotPossibleMessage", resourceCulture);
            }
        }

        public static string MethodSettingsChangeNotPossibleTitle {
            get {
                return ResourceManager.GetString("MethodSettingsChangeNotPossibleTitle", resourceCulture);
            }
        }

        public static string MethodSettingsCustomUnit {
            get {
                return ResourceManager.GetString("MethodSettingsCustomUnit", resourceCulture);
            }
        }

        public static string MethodSettingsCustomUnitInUseTitle {
            get {
                return ResourceManager.GetString("MethodSettingsCustomUnitInUseTitle", resourceCulture);
            }
        }

        public static string MethodSettingsDensityDeterminationAirDensityCompensation {
            get {
                return ResourceManager.GetString("MethodSettingsDensityDeterminationAirDensityCompensation", resourceCulture);
            }
        }

        public static string MethodSettingsDensityDeterminationDensityUnit {
            get {
                return ResourceManager.GetString("MethodSettingsDensityDeterminationDensityUnit", resourceCulture);
            }
        }

        public static string MethodSettingsDensityDeterminationDensityValueDecimalPlaces {
            get {
                return ResourceManager.GetString("MethodSettingsDensityDeterminationDensityValueDecimalPlaces", resourceCulture);
            }
        }

        public static string MethodSettingsDensityDeterminationDeterminationType {
            get {
                return ResourceManager.GetString("MethodSettingsDensityDeterminationDeterminationType", resourceCulture);
            }
        }

        public static string MethodSettingsDisplayUnit {
            get {
                return ResourceManager.GetString("MethodSettingsDisplayUnit", resourceCulture);
            }
        }

        public static string MethodSettingsDosingSafePosition {
            get {
                return ResourceManager.GetString("MethodSettingsDosingSafePosition", resourceCulture);
            }
        }

        public static string MethodSettingsEffectiveDuration {
            get {
                return ResourceManager.GetString("MethodSettingsEffectiveDuration", resourceCulture);
            }
        }

        public static string MethodSettingsEndTime {
            get {
                return ResourceManager.GetString("MethodSettingsEndTime", resourceCulture);
            }
        }

        public static string MethodSettingsExpiryModeDays {
            get {
                return ResourceManager.GetString("MethodSettingsExpiryModeDays", resourceCulture);
            }
        }

        public static string MethodSettingsExpiryModeFixed {
            get {
                return ResourceManager.GetString("MethodSettingsExpiryModeFixed", resourceCulture);
            }
        }

        public static string MethodSettingsExpiryModeOff {
            get {
                return ResourceManager.GetString("MethodSettingsExpiryModeOff", resourceCulture);
            }
        }

        public static string MethodSettingsFixedExpiryDate {
            get {
                return ResourceManager.GetString("MethodSettingsFixedExpiryDate", resourceCulture);
            }
        }

        public static string MethodSettingsFixedProductionDate {
            get {
                return ResourceManager.GetString("MethodSettingsFixedProductionDate", resourceCulture);
            }
        }

        public static string MethodSettingsFixedProductionDateStatusBarWarning {
            get {
                return ResourceManager.GetString("MethodSettingsFixedProductionDateStatusBarWarning", resourceCulture);
            }
        }

        public static string MethodSettingsIdDefaultLabelAutomatic {
            get {
                return ResourceManager.GetString("MethodSettingsIdDefaultLabelAutomatic", resourceCulture);
            }
        }

        public static string MethodSettingsIdDefaultLabelManual {
            get {
                return ResourceManager.GetString("MethodSettingsIdDefaultLabelManual", resourceCulture);
            }
        }

        public static string MethodSettingsIdModeCounter {
            get {
                return ResourceManager.GetString("MethodSettingsIdModeCounter", resourceCulture);
            }
        }

        public static string MethodSettingsIdModeFromRfidTag {
            get {
                return ResourceManager.GetString("MethodSettingsIdModeFromRfidTag", resourceCulture);
            }
        }

        public static string MethodSettingsIdModeNone {
            get {
                return ResourceManager.GetString("MethodSettingsIdModeNone", resourceCulture);
            }
        }

        public static string MethodSettingsIdModeTimestamp {
            get {
                return ResourceManager.GetString("MethodSettingsIdModeTimestamp", resourceCulture);
            }
        }

        public static string MethodSettingsIdRfidTagFieldLotName {
            get {
                return ResourceManager.GetString("MethodSettingsIdRfidTagFieldLotName", resourceCulture);
            }
        }

        public static string MethodSettingsIdRfidTagFieldSoluteLotName {
            get {
                return ResourceManager.GetString("MethodSettingsIdRfidTagFieldSoluteLotName", resourceCulture);
            }
        }

        public static string MethodSettingsIdRfidTagFieldSoluteSubstance {
            get {
                return ResourceManager.GetString("MethodSettingsIdRfidTagFieldSoluteSubstance", resourceCulture);
            }
        }

        public static string MethodSettingsIdRfidTagFieldSolventLotName {
            get {
                return ResourceManager.GetString("MethodSettingsIdRfidTagFieldSolventLotName", resourceCulture);
            }
        }

        public static string MethodSettingsIdRfidTagFieldSolventSubstance {
            get {
                return ResourceManager.GetString("MethodSettingsIdRfidTagFieldSolventSubstance", resourceCulture);
            }
        }

        public static string MethodSettingsIdRfidTagFieldSubstance {
            get {
                return ResourceManager.GetString("MethodSettingsIdRfidTagFieldSubstance", resourceCulture);
            }
        }

        public static string MethodSettingsItemDefaultConfiguration {
            get {
                return ResourceManager.GetString("MethodSettingsItemDefaultConfiguration", resourceCulture);
            }
        }

        public static string MethodSettingsLabelCuttingModeLabel {
            get {
                return ResourceManager.GetString("MethodSettingsLabelCuttingModeLabel", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewAutomaticItemLabel {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewAutomaticItemLabel", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewAutomaticTaskLabel {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewAutomaticTaskLabel", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdAverage {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdAverage", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdAverageDosingTime {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdAverageDosingTime", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdConcentration {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdConcentration", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdCurrentFlaskVolume {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdCurrentFlaskVolume", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdCurrentUser {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdCurrentUser", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdDensity {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdDensity", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdDosingDuration {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdDosingDuration", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdDosingHeadInfoExpiryDate {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdDosingHeadInfoExpiryDate", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdDosingHeadInfoFillingDate {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdDosingHeadInfoFillingDate", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdDosingHeadInfoId1 {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdDosingHeadInfoId1", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdDosingHeadInfoId2 {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdDosingHeadInfoId2", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdDosingHeadInfoId3 {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdDosingHeadInfoId3", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdDosingHeadInfoLotId {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdDosingHeadInfoLotId", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdDosingHeadInfoSubstance {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdDosingHeadInfoSubstance", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdEmpty {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdEmpty", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdExpiryDate {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdExpiryDate", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdFactor {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdFactor", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdGrossWeight {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdGrossWeight", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdInTolerance {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdInTolerance", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdLabelCounter {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdLabelCounter", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdLowerTolerance {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdLowerTolerance", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdMaximum {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdMaximum", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdMethodName {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdMethodName", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdMinimum {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdMinimum", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdMolMass {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdMolMass", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdNetWeight {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdNetWeight", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdNumberOfItemsAboveUpperTolerance {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdNumberOfItemsAboveUpperTolerance", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdNumberOfItemsBelowLowerTolerance {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdNumberOfItemsBelowLowerTolerance", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdNumberOfItemsUsedForStatistics {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdNumberOfItemsUsedForStatistics", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdPrintDateTime {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdPrintDateTime", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdProductionDate {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdProductionDate", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdPurity {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdPurity", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdQuickState {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdQuickState", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdRange {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdRange", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdReferenceAverageWeightForOnePiece {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdReferenceAverageWeightForOnePiece", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdReferenceNumberOfPieces {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdReferenceNumberOfPieces", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdRelativeStandardDeviation {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdRelativeStandardDeviation", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdResultId1 {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdResultId1", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdResultId2 {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdResultId2", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdResultId3 {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdResultId3", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdSamplePosition {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSamplePosition", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdSoluteDosingDuration {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSoluteDosingDuration", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdSoluteDosingHeadInfoExpiryDate {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSoluteDosingHeadInfoExpiryDate", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdSoluteDosingHeadInfoFillingDate {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSoluteDosingHeadInfoFillingDate", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdSoluteDosingHeadInfoId1 {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSoluteDosingHeadInfoId1", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdSoluteDosingHeadInfoId2 {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSoluteDosingHeadInfoId2", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdSoluteDosingHeadInfoId3 {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSoluteDosingHeadInfoId3", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdSoluteDosingHeadInfoLiquidDensity {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSoluteDosingHeadInfoLiquidDensity", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdSoluteDosingHeadInfoLotId {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSoluteDosingHeadInfoLotId", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdSoluteDosingHeadInfoMolarMass {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSoluteDosingHeadInfoMolarMass", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdSoluteDosingHeadInfoPurity {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSoluteDosingHeadInfoPurity", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdSoluteDosingHeadInfoSubstance {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSoluteDosingHeadInfoSubstance", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdSoluteLowerTolerance {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSoluteLowerTolerance", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdSoluteMolMass {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSoluteMolMass", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdSolutePurity {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolutePurity", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdSoluteTareWeight {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSoluteTareWeight", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdSoluteTargetWeight {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSoluteTargetWeight", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdSoluteToleranceState {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSoluteToleranceState", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdSoluteUpperTolerance {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSoluteUpperTolerance", resourceCulture);
            }
        }

        public static string MethodSettingsLabelViewLabelFieldIdSoluteWeight {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSoluteWeight", resourceCulture);
            }
        }
    }
}
