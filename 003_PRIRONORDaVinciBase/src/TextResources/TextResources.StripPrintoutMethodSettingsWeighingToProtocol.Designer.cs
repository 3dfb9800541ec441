namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {
        
        public static string StripPrintoutMethodSettingsWeighingAutomation {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsWeighingAutomation", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsWeighingHeader {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsWeighingHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsWeighingItemHeader {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsWeighingItemHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsWeightCaptureDelay {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsWeightCaptureDelay", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsWeightCaptureDuration {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsWeightCaptureDuration", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsWeightCaptureMode {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsWeightCaptureMode", resourceCulture);
            }
        }
        
        public static string StripPrintoutModuleHardwareId {
            get {
                return ResourceManager.GetString("StripPrintoutModuleHardwareId", resourceCulture);
            }
        }
        
        public static string StripPrintoutModuleVersion {
            get {
                return ResourceManager.GetString("StripPrintoutModuleVersion", resourceCulture);
            }
        }
        
        public static string StripPrintoutMtSicsHeader {
            get {
                return ResourceManager.GetString("StripPrintoutMtSicsHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutMtSicsMode {
            get {
                return ResourceManager.GetString("StripPrintoutMtSicsMode", resourceCulture);
            }
        }
        
        public static string StripPrintoutMtSicsPort {
            get {
                return ResourceManager.GetString("StripPrintoutMtSicsPort", resourceCulture);
            }
        }
        
        public static string StripPrintoutNextServiceDate {
            get {
                return ResourceManager.GetString("StripPrintoutNextServiceDate", resourceCulture);
            }
        }
        
        public static string StripPrintoutNotApplicable {
            get {
                return ResourceManager.GetString("StripPrintoutNotApplicable", resourceCulture);
            }
        }
        
        public static string StripPrintoutNotAvailable {
            get {
                return ResourceManager.GetString("StripPrintoutNotAvailable", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralBaudrate {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralBaudrate", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralCharacterSet {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralCharacterSet", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralConnectionType {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralConnectionType", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralDataBits {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralDataBits", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralEndOfLine {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralEndOfLine", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralHandshake {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralHandshake", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralHeaderAntiStaticKit {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralHeaderAntiStaticKit", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralHeaderBarcodeScanner {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralHeaderBarcodeScanner", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralHeaderErgoSens {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralHeaderErgoSens", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralHeaderFeeder {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralHeaderFeeder", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralHeaderFootSwitch {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralHeaderFootSwitch", resourceCulture);
            }
        }
        
        public static string StripPrintoutPeripheralHeaderLightBarrier {
            get {
                return ResourceManager.GetString("StripPrintoutPeripheralHeaderLightBarrier", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsResultIdLabel1 {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsResultIdLabel1", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsResultIdLabel2 {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsResultIdLabel2", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsResultIdLabel3 {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsResultIdLabel3", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsResultIds {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsResultIds", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsRfidModeLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsRfidModeLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsPurityLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsPurityLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsPycnometerVolume {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsPycnometerVolume", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsPycnometerVolumeUnit {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsPycnometerVolumeUnit", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsPycnometerWeight {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsPycnometerWeight", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsReferenceNumberOfPiecesLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsReferenceNumberOfPiecesLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsReferenceWeight {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsReferenceWeight", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSafePositionLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSafePositionLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsShowInfoWeight {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsShowInfoWeight", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSimpleFormulationHeader {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSimpleFormulationHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSinkerVolume {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSinkerVolume", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSinkerVolumeUnit {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSinkerVolumeUnit", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSmartTrac {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSmartTrac", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSoluteHeader {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSoluteHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSoluteLowerTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSoluteLowerTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSoluteMolarMass {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSoluteMolarMass", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSolutePurity {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSolutePurity", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSoluteTargetWeight {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSoluteTargetWeight", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSoluteUpperTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSoluteUpperTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSoluteWeighingType {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSoluteWeighingType", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSolutionCheckOverflow {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSolutionCheckOverflow", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSolutionConcentrationTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSolutionConcentrationTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSolutionConcentrationUnit {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSolutionConcentrationUnit", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSolutionDensity {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSolutionDensity", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSolutionDilutedStockSolutionConcentrationUnit {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSolutionDilutedStockSolutionConcentrationUnit", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSolutionDisplayUnit {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSolutionDisplayUnit", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSolutionExpiryDateMode {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSolutionExpiryDateMode", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSolutionExpiryPeriod {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSolutionExpiryPeriod", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSolutionHeader {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSolutionHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSolutionProductionDateMode {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSolutionProductionDateMode", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSolutionStockSolutionConcentration {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSolutionStockSolutionConcentration", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSolutionTarget {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSolutionTarget", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSolutionTargetConcentration {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSolutionTargetConcentration", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSolutionTargetConcentrationUnitType {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSolutionTargetConcentrationUnitType", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSolutionType {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSolutionType", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSolutionUseDensityFromDosingHead {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSolutionUseDensityFromDosingHead", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSolutionVolumetricConcentrationUnit {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSolutionVolumetricConcentrationUnit", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSolventHeader {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSolventHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSqciquidSampleEnabledLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSqciquidSampleEnabledLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSqcLiquidDensityLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSqcLiquidDensityLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSqcNominalLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSqcNominalLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSqcPackagingTareLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSqcPackagingTareLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSqcPlausibilityLimitsLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSqcPlausibilityLimitsLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSqcPlausibilityReferenceLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSqcPlausibilityReferenceLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSqcSecondLowerToleranceLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSqcSecondLowerToleranceLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSqcSecondToleranceEnabledLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSqcSecondToleranceEnabledLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSqcSecondUpperToleranceLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSqcSecondUpperToleranceLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSqcUseAverageAsNominalLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSqcUseAverageAsNominalLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSqcUsePackagingTareLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSqcUsePackagingTareLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSubstanceLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSubstanceLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsSubstanceName {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsSubstanceName", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsTargetConcentrationLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsTargetConcentrationLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsTargetWeightCalculationMode {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsTargetWeightCalculationMode", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsTargetWeightLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsTargetWeightLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsTaskIdLabel1 {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsTaskIdLabel1", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsTaskIdLabel2 {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsTaskIdLabel2", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsTaskIdLabel3 {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsTaskIdLabel3", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsTaskIds {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsTaskIds", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsTaskStatisticsLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsTaskStatisticsLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsTemperature {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsTemperature", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsTemperatureUnit {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsTemperatureUnit", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsTemplatesHeader {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsTemplatesHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsTitrationHeader {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsTitrationHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsToleranceMaxLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsToleranceMaxLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsToleranceMinLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsToleranceMinLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsToleranceProfile {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsToleranceProfile", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsVialDetectFineAdjustmentLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsVialDetectFineAdjustmentLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsVialDetectLabel {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsVialDetectLabel", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolTargetTolerancesInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolTargetTolerancesInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolMolMassInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolMolMassInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolNetExcludingPackagingInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolNetExcludingPackagingInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolNominalAndTolerancesInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolNominalAndTolerancesInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolNumberOfItemsAboveUpperToleranceInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolNumberOfItemsAboveUpperToleranceInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolNumberOfItemsBelowLowerToleranceInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolNumberOfItemsBelowLowerToleranceInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolNumberOfItemsUsedForStatisticsInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolNumberOfItemsUsedForStatisticsInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolPackagingTareInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolPackagingTareInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolPlausibilityLimitsInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolPlausibilityLimitsInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolPlausibilityReferencesAndTolerancesInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolPlausibilityReferencesAndTolerancesInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolProductionDateInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolProductionDateInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolPurityInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolPurityInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolPycnometerContentWeightInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolPycnometerContentWeightInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolPycnometerVolumeInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolPycnometerVolumeInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolPycnometerWeightInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolPycnometerWeightInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolQuality {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolQuality", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolQuickStateInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolQuickStateInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolRangeInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolRangeInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolReferenceNumberOfPiecesInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolReferenceNumberOfPiecesInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolReferenceWeightInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolReferenceWeightInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolRelativeStandardDeviationInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolRelativeStandardDeviationInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolResult {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolResult", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolResultCreationTimestampInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolResultCreationTimestampInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolResultFirstStep {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolResultFirstStep", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolResultIdentifierInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolResultIdentifierInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolResultSecondStep {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolResultSecondStep", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolRoutineTestLastExecutionDateInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolRoutineTestLastExecutionDateInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolRoutineTestNameInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolRoutineTestNameInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolRoutineTestResultInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolRoutineTestResultInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolSamplePosition {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolSamplePosition", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolSampleVolumeInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolSampleVolumeInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolSampleWeightInAirInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolSampleWeightInAirInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolSampleWeightInLiquidInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolSampleWeightInLiquidInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolSecondStepTargetWeight {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolSecondStepTargetWeight", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolSinkerVolumeInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolSinkerVolumeInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolSoftwareVersionInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolSoftwareVersionInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolSolution {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolSolution", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolStabilityInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolStabilityInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolStandardDeviationInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolStandardDeviationInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolSubstanceAmountInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolSubstanceAmountInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolSumInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolSumInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolTareWeightInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolTareWeightInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolTask {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolTask", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolTaskIdentifierInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolTaskIdentifierInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolTaskStatistics {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolTaskStatistics", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolTemperatureInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolTemperatureInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolToleranceChartInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolToleranceChartInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolToleranceProfilInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolToleranceProfilInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolToleranceStateInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolToleranceStateInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolUseAverageAsNominalInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolUseAverageAsNominalInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolUsePackagingTareInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolUsePackagingTareInfo", resourceCulture);
            }
        }
        
        public static string StripPrintoutMethodSettingsProtocolWeightInfo {
            get {
                return ResourceManager.GetString("StripPrintoutMethodSettingsProtocolWeightInfo", resourceCulture);
            }
        }
    }
}
