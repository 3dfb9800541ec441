namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {

        public static string MethodSettingsLabelViewLabelFieldIdSolutionActualConcentration {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolutionActualConcentration", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolutionActualWeight {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolutionActualWeight", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolutionConcentrationTolerance {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolutionConcentrationTolerance", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolutionConcentrationToleranceState {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolutionConcentrationToleranceState", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolutionDensity {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolutionDensity", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolutionDilutionFactor {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolutionDilutionFactor", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolutionExpiryDate {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolutionExpiryDate", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolutionProductionDate {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolutionProductionDate", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolutionSamplePosition {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolutionSamplePosition", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolutionTargetConcentration {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolutionTargetConcentration", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolutionTargetWeight {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolutionTargetWeight", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolutionVolumetricConcentration {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolutionVolumetricConcentration", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolventDosingDuration {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolventDosingDuration", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolventDosingHeadInfoExpiryDate {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolventDosingHeadInfoExpiryDate", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolventDosingHeadInfoFillingDate {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolventDosingHeadInfoFillingDate", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolventDosingHeadInfoId1 {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolventDosingHeadInfoId1", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolventDosingHeadInfoId2 {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolventDosingHeadInfoId2", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolventDosingHeadInfoId3 {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolventDosingHeadInfoId3", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolventDosingHeadInfoLiquidDensity {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolventDosingHeadInfoLiquidDensity", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolventDosingHeadInfoLotId {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolventDosingHeadInfoLotId", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolventDosingHeadInfoMolarMass {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolventDosingHeadInfoMolarMass", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolventDosingHeadInfoPurity {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolventDosingHeadInfoPurity", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolventDosingHeadInfoSubstance {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolventDosingHeadInfoSubstance", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolventTareWeight {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolventTareWeight", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolventTargetWeight {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolventTargetWeight", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSolventWeight {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSolventWeight", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdStandardDeviation {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdStandardDeviation", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSubstanceAmount {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSubstanceAmount", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdSum {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdSum", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdTareWeight {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdTareWeight", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdTargetWeight {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdTargetWeight", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdTaskId1 {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdTaskId1", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdTaskId2 {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdTaskId2", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdTaskId3 {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdTaskId3", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdUpperTolerance {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdUpperTolerance", resourceCulture);
            }
        }
        
        public static string MethodSettingsLabelViewLabelFieldIdWeight {
            get {
                return ResourceManager.GetString("MethodSettingsLabelViewLabelFieldIdWeight", resourceCulture);
            }
        }
        
        public static string MethodSettingsLiquidToleranceProfileStableWeightMayNotBeReachableMessage {
            get {
                return ResourceManager.GetString("MethodSettingsLiquidToleranceProfileStableWeightMayNotBeReachableMessage", resourceCulture);
            }
        }
        
        public static string MethodSettingsListItemAutomationConfiguration {
            get {
                return ResourceManager.GetString("MethodSettingsListItemAutomationConfiguration", resourceCulture);
            }
        }
        
        public static string MethodSettingsListItemBaseConfiguration {
            get {
                return ResourceManager.GetString("MethodSettingsListItemBaseConfiguration", resourceCulture);
            }
        }
        
        public static string MethodSettingsListItemIdentificationConfiguration {
            get {
                return ResourceManager.GetString("MethodSettingsListItemIdentificationConfiguration", resourceCulture);
            }
        }
        
        public static string MethodSettingsListItemItemDefaultConfiguration {
            get {
                return ResourceManager.GetString("MethodSettingsListItemItemDefaultConfiguration", resourceCulture);
            }
        }
        
        public static string MethodSettingsListItemItemTemplateConfiguration {
            get {
                return ResourceManager.GetString("MethodSettingsListItemItemTemplateConfiguration", resourceCulture);
            }
        }
        
        public static string MethodSettingsListItemPrintExportConfiguration {
            get {
                return ResourceManager.GetString("MethodSettingsListItemPrintExportConfiguration", resourceCulture);
            }
        }
        
        public static string MethodSettingsListItemSpecificConfigurationAutomatedDosing {
            get {
                return ResourceManager.GetString("MethodSettingsListItemSpecificConfigurationAutomatedDosing", resourceCulture);
            }
        }
        
        public static string MethodSettingsListItemSpecificConfigurationDensityDetermination {
            get {
                return ResourceManager.GetString("MethodSettingsListItemSpecificConfigurationDensityDetermination", resourceCulture);
            }
        }
        
        public static string MethodSettingsListItemSpecificConfigurationIntervalWeighing {
            get {
                return ResourceManager.GetString("MethodSettingsListItemSpecificConfigurationIntervalWeighing", resourceCulture);
            }
        }
        
        public static string MethodSettingsListItemSpecificConfigurationSimpleFormulation {
            get {
                return ResourceManager.GetString("MethodSettingsListItemSpecificConfigurationSimpleFormulation", resourceCulture);
            }
        }
        
        public static string MethodSettingsListItemSpecificConfigurationSolution {
            get {
                return ResourceManager.GetString("MethodSettingsListItemSpecificConfigurationSolution", resourceCulture);
            }
        }
        
        public static string MethodSettingsListItemSpecificConfigurationTitration {
            get {
                return ResourceManager.GetString("MethodSettingsListItemSpecificConfigurationTitration", resourceCulture);
            }
        }
        
        public static string MethodSettingsListItemWeighingConfiguration {
            get {
                return ResourceManager.GetString("MethodSettingsListItemWeighingConfiguration", resourceCulture);
            }
        }
        
        public static string MethodSettingsMethodDateSettingsDays {
            get {
                return ResourceManager.GetString("MethodSettingsMethodDateSettingsDays", resourceCulture);
            }
        }
        
        public static string MethodSettingsMethodDateSettingsMode {
            get {
                return ResourceManager.GetString("MethodSettingsMethodDateSettingsMode", resourceCulture);
            }
        }
        
        public static string MethodSettingsMethodExpirationDateCategory {
            get {
                return ResourceManager.GetString("MethodSettingsMethodExpirationDateCategory", resourceCulture);
            }
        }
        
        public static string MethodSettingsMethodIDs {
            get {
                return ResourceManager.GetString("MethodSettingsMethodIDs", resourceCulture);
            }
        }
        
        public static string MethodSettingsMethodType {
            get {
                return ResourceManager.GetString("MethodSettingsMethodType", resourceCulture);
            }
        }
        
        public static string MethodSettingsNumberOfItemsToFeedManually {
            get {
                return ResourceManager.GetString("MethodSettingsNumberOfItemsToFeedManually", resourceCulture);
            }
        }
        
        public static string MethodSettingsNumberOfMeasurements {
            get {
                return ResourceManager.GetString("MethodSettingsNumberOfMeasurements", resourceCulture);
            }
        }
        
        public static string MethodSettingsPrintExportViewItemLabel {
            get {
                return ResourceManager.GetString("MethodSettingsPrintExportViewItemLabel", resourceCulture);
            }
        }
        
        public static string MethodSettingsPrintExportViewProtocolAndExport {
            get {
                return ResourceManager.GetString("MethodSettingsPrintExportViewProtocolAndExport", resourceCulture);
            }
        }
        
        public static string MethodSettingsPrintExportViewTaskLabel {
            get {
                return ResourceManager.GetString("MethodSettingsPrintExportViewTaskLabel", resourceCulture);
            }
        }
        
        public static string MethodSettingsProductionModeFixed {
            get {
                return ResourceManager.GetString("MethodSettingsProductionModeFixed", resourceCulture);
            }
        }
        
        public static string MethodSettingsProductionModeOff {
            get {
                return ResourceManager.GetString("MethodSettingsProductionModeOff", resourceCulture);
            }
        }
        
        public static string MethodSettingsProductionModeToday {
            get {
                return ResourceManager.GetString("MethodSettingsProductionModeToday", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolAdjustmentDateAndTimeInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolAdjustmentDateAndTimeInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolAirDensityCompensationInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolAirDensityCompensationInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolAndExportViewAutomaticExport {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolAndExportViewAutomaticExport", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolAndExportViewAutomaticOutputCategory {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolAndExportViewAutomaticOutputCategory", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolAndExportViewAutomaticStripProtocol {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolAndExportViewAutomaticStripProtocol", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolAndExportViewAutomaticWeightTransfer {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolAndExportViewAutomaticWeightTransfer", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolAndExportViewProtocolConfiguration {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolAndExportViewProtocolConfiguration", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolAndExportViewProtocolConfigurationCategory {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolAndExportViewProtocolConfigurationCategory", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolAutomaticResultCreationInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolAutomaticResultCreationInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolAuxiliaryLiquidNameAndDensityInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolAuxiliaryLiquidNameAndDensityInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolAverageDosingTimeInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolAverageDosingTimeInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolAverageInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolAverageInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolBalance {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolBalance", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolBalanceIdInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolBalanceIdInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolBalanceSerialNumberInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolBalanceSerialNumberInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolBalanceTypeInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolBalanceTypeInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolConcentrationInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolConcentrationInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolConfigurationViewBalanceInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolConfigurationViewBalanceInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolConfigurationViewQualityInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolConfigurationViewQualityInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolCountAboveSecondUpperToleranceInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolCountAboveSecondUpperToleranceInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolCountBelowSecondLowerToleranceInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolCountBelowSecondLowerToleranceInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolCountBetweenLowerToleranceAndUpperToleranceInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolCountBetweenLowerToleranceAndUpperToleranceInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolCountBetweenSecondLowerToleranceAndLowerToleranceInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolCountBetweenSecondLowerToleranceAndLowerToleranceInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolCountBetweenUpperToleranceAndSecondUpperToleranceInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolCountBetweenUpperToleranceAndSecondUpperToleranceInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolCurrentFlaskVolumeInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolCurrentFlaskVolumeInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolCurrentReferenceWeightInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolCurrentReferenceWeightInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolCustomUnitConfigurationInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolCustomUnitConfigurationInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDensityDeterminationTypeInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDensityDeterminationTypeInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDensityInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDensityInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDensityValueDecimalPlacesInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDensityValueDecimalPlacesInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDisplacedLiquidWeightInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDisplacedLiquidWeightInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDisplayWeighGrossInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDisplayWeighGrossInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDisplayWeighTareInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDisplayWeighTareInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDisplayWeightInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDisplayWeightInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDosingDurationInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDosingDurationInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDosingHead {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDosingHead", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDosingHeadFirstStep {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDosingHeadFirstStep", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDosingHeadInfoDensityOfLiquidInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDosingHeadInfoDensityOfLiquidInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDosingHeadInfoExpiryDateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDosingHeadInfoExpiryDateInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDosingHeadInfoFillingDateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDosingHeadInfoFillingDateInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDosingHeadInfoHeadIdInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDosingHeadInfoHeadIdInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDosingHeadInfoHeadTypeInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDosingHeadInfoHeadTypeInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDosingHeadInfoLabelAndValue1Info {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDosingHeadInfoLabelAndValue1Info", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDosingHeadInfoLabelAndValue2Info {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDosingHeadInfoLabelAndValue2Info", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDosingHeadInfoLabelAndValue3Info {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDosingHeadInfoLabelAndValue3Info", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDosingHeadInfoLotIdInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDosingHeadInfoLotIdInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDosingHeadInfoMolarMassInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDosingHeadInfoMolarMassInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDosingHeadInfoPurityInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDosingHeadInfoPurityInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDosingHeadInfoSubstanceInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDosingHeadInfoSubstanceInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolDosingHeadSecondStep {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolDosingHeadSecondStep", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolExcludedItemsInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolExcludedItemsInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolExpiryDateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolExpiryDateInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolFactorInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolFactorInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolFirstStepTargetTolerancesInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolFirstStepTargetTolerancesInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolFirstStepToleranceStateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolFirstStepToleranceStateInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolFooter {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolFooter", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolFooterInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolFooterInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolGroupTitlesInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolGroupTitlesInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolGwpApprovedModeInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolGwpApprovedModeInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolHeader {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolHeader", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolHeaderDateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolHeaderDateInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolHeaderFooter {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolHeaderFooter", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolHeaderInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolHeaderInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolHeaderTextLabel {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolHeaderTextLabel", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolInfoWeightInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolInfoWeightInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolItem {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolItem", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolLayout {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolLayout", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolLevelingStateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolLevelingStateInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolLiquidDensityInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolLiquidDensityInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolMaximumInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolMaximumInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolMethodCommentInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolMethodCommentInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolMethodNameInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolMethodNameInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolMinimumInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolMinimumInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolMinWeighStateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolMinWeighStateInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolMolarMassInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolMolarMassInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolMolMassInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolMolMassInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolNetExcludingPackagingInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolNetExcludingPackagingInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolNominalAndTolerancesInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolNominalAndTolerancesInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolNumberOfItemsAboveUpperToleranceInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolNumberOfItemsAboveUpperToleranceInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolNumberOfItemsBelowLowerToleranceInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolNumberOfItemsBelowLowerToleranceInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolNumberOfItemsUsedForStatisticsInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolNumberOfItemsUsedForStatisticsInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolPackagingTareInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolPackagingTareInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolPlausibilityLimitsInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolPlausibilityLimitsInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolPlausibilityReferencesAndTolerancesInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolPlausibilityReferencesAndTolerancesInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolProductionDateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolProductionDateInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolPurityInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolPurityInfo", resourceCulture);
            }
        }
        
        public static string MethodSettingsProtocolPycnometerContentWeightInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolPycnometerContentWeightInfo", resourceCulture);
            }
        }
    }
}
