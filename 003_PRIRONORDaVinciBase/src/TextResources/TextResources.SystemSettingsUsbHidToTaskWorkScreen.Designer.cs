namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {
        
        public static string SystemSettingsUsbHidSignOptionForNegativeValues {
            get {
                return ResourceManager.GetString("SystemSettingsUsbHidSignOptionForNegativeValues", resourceCulture);
            }
        }
        
        public static string SystemSettingsUsbHidSignPositionLabel {
            get {
                return ResourceManager.GetString("SystemSettingsUsbHidSignPositionLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsUsbHidSignPositionOptionLeftOfWeightDigits {
            get {
                return ResourceManager.GetString("SystemSettingsUsbHidSignPositionOptionLeftOfWeightDigits", resourceCulture);
            }
        }
        
        public static string SystemSettingsUsbHidSignPositionOptionLeftOfWeightField {
            get {
                return ResourceManager.GetString("SystemSettingsUsbHidSignPositionOptionLeftOfWeightField", resourceCulture);
            }
        }
        
        public static string SystemSettingsUsbHidUnitFieldLengthLabel {
            get {
                return ResourceManager.GetString("SystemSettingsUsbHidUnitFieldLengthLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsUsbHidUnitLabel {
            get {
                return ResourceManager.GetString("SystemSettingsUsbHidUnitLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsUsbHidWeightValueLengthLabel {
            get {
                return ResourceManager.GetString("SystemSettingsUsbHidWeightValueLengthLabel", resourceCulture);
            }
        }
        
        public static string TaskExportProtocolTitle {
            get {
                return ResourceManager.GetString("TaskExportProtocolTitle", resourceCulture);
            }
        }
        
        public static string TaskParametersAttachDosingHead {
            get {
                return ResourceManager.GetString("TaskParametersAttachDosingHead", resourceCulture);
            }
        }
        
        public static string TaskParametersAttachDosingHeadForComponent1 {
            get {
                return ResourceManager.GetString("TaskParametersAttachDosingHeadForComponent1", resourceCulture);
            }
        }
        
        public static string TaskParametersAttachDosingHeadForComponent1WithSubstance {
            get {
                return ResourceManager.GetString("TaskParametersAttachDosingHeadForComponent1WithSubstance", resourceCulture);
            }
        }
        
        public static string TaskParametersAttachDosingHeadWithSubstance {
            get {
                return ResourceManager.GetString("TaskParametersAttachDosingHeadWithSubstance", resourceCulture);
            }
        }
        
        public static string TaskParametersAttachLiquidHeadForComponent2 {
            get {
                return ResourceManager.GetString("TaskParametersAttachLiquidHeadForComponent2", resourceCulture);
            }
        }
        
        public static string TaskParametersAttachLiquidHeadForComponent2WithSubstance {
            get {
                return ResourceManager.GetString("TaskParametersAttachLiquidHeadForComponent2WithSubstance", resourceCulture);
            }
        }
        
        public static string TaskParametersDosingHeadDataInvalid {
            get {
                return ResourceManager.GetString("TaskParametersDosingHeadDataInvalid", resourceCulture);
            }
        }
        
        public static string TaskParametersMoreTitleDuringTaskExecution {
            get {
                return ResourceManager.GetString("TaskParametersMoreTitleDuringTaskExecution", resourceCulture);
            }
        }
        
        public static string TaskParametersMoreTitleDuringTaskStart {
            get {
                return ResourceManager.GetString("TaskParametersMoreTitleDuringTaskStart", resourceCulture);
            }
        }
        
        public static string TaskParametersPlaceContainerAndTareText1 {
            get {
                return ResourceManager.GetString("TaskParametersPlaceContainerAndTareText1", resourceCulture);
            }
        }
        
        public static string TaskParametersPlaceContainerAndTareText2 {
            get {
                return ResourceManager.GetString("TaskParametersPlaceContainerAndTareText2", resourceCulture);
            }
        }
        
        public static string TaskParametersPlaceSampleVesselsOnSampleChanger {
            get {
                return ResourceManager.GetString("TaskParametersPlaceSampleVesselsOnSampleChanger", resourceCulture);
            }
        }
        
        public static string TaskParametersReadingDosingHeadData {
            get {
                return ResourceManager.GetString("TaskParametersReadingDosingHeadData", resourceCulture);
            }
        }
        
        public static string TaskProtocolAirDensityCompensationLabel {
            get {
                return ResourceManager.GetString("TaskProtocolAirDensityCompensationLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolAlibiRecordIdLabel {
            get {
                return ResourceManager.GetString("TaskProtocolAlibiRecordIdLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolAuxiliaryLiquidDensityLabel {
            get {
                return ResourceManager.GetString("TaskProtocolAuxiliaryLiquidDensityLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolAuxiliaryLiquidNameLabel {
            get {
                return ResourceManager.GetString("TaskProtocolAuxiliaryLiquidNameLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolAverageDosingTimeLabel {
            get {
                return ResourceManager.GetString("TaskProtocolAverageDosingTimeLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolAverageLabel {
            get {
                return ResourceManager.GetString("TaskProtocolAverageLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolCoachTextAddResult {
            get {
                return ResourceManager.GetString("TaskProtocolCoachTextAddResult", resourceCulture);
            }
        }
        
        public static string TaskProtocolCoachTextSelectItem {
            get {
                return ResourceManager.GetString("TaskProtocolCoachTextSelectItem", resourceCulture);
            }
        }
        
        public static string TaskProtocolComponentOneSectionTitle {
            get {
                return ResourceManager.GetString("TaskProtocolComponentOneSectionTitle", resourceCulture);
            }
        }
        
        public static string TaskProtocolComponentTwoSectionTitle {
            get {
                return ResourceManager.GetString("TaskProtocolComponentTwoSectionTitle", resourceCulture);
            }
        }
        
        public static string TaskProtocolConcentrationLabel {
            get {
                return ResourceManager.GetString("TaskProtocolConcentrationLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolConcentrationStateNotOk {
            get {
                return ResourceManager.GetString("TaskProtocolConcentrationStateNotOk", resourceCulture);
            }
        }
        
        public static string TaskProtocolConcentrationStateOk {
            get {
                return ResourceManager.GetString("TaskProtocolConcentrationStateOk", resourceCulture);
            }
        }
        
        public static string TaskProtocolConcentrationStateUndefined {
            get {
                return ResourceManager.GetString("TaskProtocolConcentrationStateUndefined", resourceCulture);
            }
        }
        
        public static string TaskProtocolConcentrationToleranceLabel {
            get {
                return ResourceManager.GetString("TaskProtocolConcentrationToleranceLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolConcentrationToleranceStateLabel {
            get {
                return ResourceManager.GetString("TaskProtocolConcentrationToleranceStateLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolCountOfTasksLabel {
            get {
                return ResourceManager.GetString("TaskProtocolCountOfTasksLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolDensityLabel {
            get {
                return ResourceManager.GetString("TaskProtocolDensityLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolDilutionFactorLabel {
            get {
                return ResourceManager.GetString("TaskProtocolDilutionFactorLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolDosingDurationLabel {
            get {
                return ResourceManager.GetString("TaskProtocolDosingDurationLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolEndTimeLabel {
            get {
                return ResourceManager.GetString("TaskProtocolEndTimeLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolFactorLabel {
            get {
                return ResourceManager.GetString("TaskProtocolFactorLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolFinalStateLabel {
            get {
                return ResourceManager.GetString("TaskProtocolFinalStateLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolGrossWeightLabel {
            get {
                return ResourceManager.GetString("TaskProtocolGrossWeightLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolGwpApprovedLabel {
            get {
                return ResourceManager.GetString("TaskProtocolGwpApprovedLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolInfoWeightLabel {
            get {
                return ResourceManager.GetString("TaskProtocolInfoWeightLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolItemAddedStatusBarMessage {
            get {
                return ResourceManager.GetString("TaskProtocolItemAddedStatusBarMessage", resourceCulture);
            }
        }
        
        public static string TaskProtocolItemCommentLabel {
            get {
                return ResourceManager.GetString("TaskProtocolItemCommentLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolLevelingAtEndLabel {
            get {
                return ResourceManager.GetString("TaskProtocolLevelingAtEndLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolLevelingAtStartLabel {
            get {
                return ResourceManager.GetString("TaskProtocolLevelingAtStartLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolLevelingLabel {
            get {
                return ResourceManager.GetString("TaskProtocolLevelingLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolLevelingNotOk {
            get {
                return ResourceManager.GetString("TaskProtocolLevelingNotOk", resourceCulture);
            }
        }
        
        public static string TaskProtocolLevelingOk {
            get {
                return ResourceManager.GetString("TaskProtocolLevelingOk", resourceCulture);
            }
        }
        
        public static string TaskProtocolLevelingUnknown {
            get {
                return ResourceManager.GetString("TaskProtocolLevelingUnknown", resourceCulture);
            }
        }
        
        public static string TaskProtocolLotIdLabel {
            get {
                return ResourceManager.GetString("TaskProtocolLotIdLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolLowerToleranceSqcLabel {
            get {
                return ResourceManager.GetString("TaskProtocolLowerToleranceSqcLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolMaximumLabel {
            get {
                return ResourceManager.GetString("TaskProtocolMaximumLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolMinimumLabel {
            get {
                return ResourceManager.GetString("TaskProtocolMinimumLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolMinWeighLabel {
            get {
                return ResourceManager.GetString("TaskProtocolMinWeighLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolMinWeighNotOk {
            get {
                return ResourceManager.GetString("TaskProtocolMinWeighNotOk", resourceCulture);
            }
        }
        
        public static string TaskProtocolMinWeighNotSet {
            get {
                return ResourceManager.GetString("TaskProtocolMinWeighNotSet", resourceCulture);
            }
        }
        
        public static string TaskProtocolMinWeighOk {
            get {
                return ResourceManager.GetString("TaskProtocolMinWeighOk", resourceCulture);
            }
        }
        
        public static string TaskProtocolMolarMassLabel {
            get {
                return ResourceManager.GetString("TaskProtocolMolarMassLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolMolMassLabel {
            get {
                return ResourceManager.GetString("TaskProtocolMolMassLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolNetWeightExcludingPackagingLabel {
            get {
                return ResourceManager.GetString("TaskProtocolNetWeightExcludingPackagingLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolNetWeightLabel {
            get {
                return ResourceManager.GetString("TaskProtocolNetWeightLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolNumberOfItemsAboveLowerToleranceLabel {
            get {
                return ResourceManager.GetString("TaskProtocolNumberOfItemsAboveLowerToleranceLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolNumberOfItemsAboveSecondUpperToleranceLabel {
            get {
                return ResourceManager.GetString("TaskProtocolNumberOfItemsAboveSecondUpperToleranceLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolNumberOfItemsAboveUpperToleranceLabel {
            get {
                return ResourceManager.GetString("TaskProtocolNumberOfItemsAboveUpperToleranceLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolNumberOfItemsBelowLowerToleranceLabel {
            get {
                return ResourceManager.GetString("TaskProtocolNumberOfItemsBelowLowerToleranceLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolNumberOfItemsBelowSecondLowerToleranceLabel {
            get {
                return ResourceManager.GetString("TaskProtocolNumberOfItemsBelowSecondLowerToleranceLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolNumberOfItemsBelowUpperToleranceLabel {
            get {
                return ResourceManager.GetString("TaskProtocolNumberOfItemsBelowUpperToleranceLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolNumberOfItemsBetweenFirstAndSecondLowerToleranceLabel {
            get {
                return ResourceManager.GetString("TaskProtocolNumberOfItemsBetweenFirstAndSecondLowerToleranceLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolNumberOfItemsBetweenFirstAndSecondUpperToleranceLabel {
            get {
                return ResourceManager.GetString("TaskProtocolNumberOfItemsBetweenFirstAndSecondUpperToleranceLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolNumberOfItemsInToleranceLabel {
            get {
                return ResourceManager.GetString("TaskProtocolNumberOfItemsInToleranceLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolNumberOfItemsSqcAboveLowerToleranceLabel {
            get {
                return ResourceManager.GetString("TaskProtocolNumberOfItemsSqcAboveLowerToleranceLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolNumberOfItemsSqcAboveUpperToleranceLabel {
            get {
                return ResourceManager.GetString("TaskProtocolNumberOfItemsSqcAboveUpperToleranceLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolNumberOfItemsSqcBelowLowerToleranceLabel {
            get {
                return ResourceManager.GetString("TaskProtocolNumberOfItemsSqcBelowLowerToleranceLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolNumberOfItemsSqcBelowUpperToleranceLabel {
            get {
                return ResourceManager.GetString("TaskProtocolNumberOfItemsSqcBelowUpperToleranceLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolNumberOfItemsSqcInToleranceLabel {
            get {
                return ResourceManager.GetString("TaskProtocolNumberOfItemsSqcInToleranceLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolNumberOfItemsUsedForStatisticsLabel {
            get {
                return ResourceManager.GetString("TaskProtocolNumberOfItemsUsedForStatisticsLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolPackagingLabel {
            get {
                return ResourceManager.GetString("TaskProtocolPackagingLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolPresetTareWeightLabel_FixedText_LFT {
            get {
                return ResourceManager.GetString("TaskProtocolPresetTareWeightLabel_FixedText_LFT", resourceCulture);
            }
        }
        
        public static string TaskProtocolProcessCounterLabel {
            get {
                return ResourceManager.GetString("TaskProtocolProcessCounterLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolProcessProgressLabel {
            get {
                return ResourceManager.GetString("TaskProtocolProcessProgressLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolProcessStartDateAndTimeLabel {
            get {
                return ResourceManager.GetString("TaskProtocolProcessStartDateAndTimeLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolPurityLabel {
            get {
                return ResourceManager.GetString("TaskProtocolPurityLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolPycnometerVolumeLabel {
            get {
                return ResourceManager.GetString("TaskProtocolPycnometerVolumeLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolPycnometerWeightLabel {
            get {
                return ResourceManager.GetString("TaskProtocolPycnometerWeightLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolQuickStateExcluded {
            get {
                return ResourceManager.GetString("TaskProtocolQuickStateExcluded", resourceCulture);
            }
        }
        
        public static string TaskProtocolQuickStateLabel {
            get {
                return ResourceManager.GetString("TaskProtocolQuickStateLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolQuickStateMarginal {
            get {
                return ResourceManager.GetString("TaskProtocolQuickStateMarginal", resourceCulture);
            }
        }
        
        public static string TaskProtocolQuickStateNotOk {
            get {
                return ResourceManager.GetString("TaskProtocolQuickStateNotOk", resourceCulture);
            }
        }
        
        public static string TaskProtocolQuickStateOk {
            get {
                return ResourceManager.GetString("TaskProtocolQuickStateOk", resourceCulture);
            }
        }
        
        public static string TaskProtocolQuickStateUndefined {
            get {
                return ResourceManager.GetString("TaskProtocolQuickStateUndefined", resourceCulture);
            }
        }
        
        public static string TaskProtocolRangeLabel {
            get {
                return ResourceManager.GetString("TaskProtocolRangeLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolReferenceAverageWeightForOnePieceLabel {
            get {
                return ResourceManager.GetString("TaskProtocolReferenceAverageWeightForOnePieceLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolReferenceNumberOfPiecesLabel {
            get {
                return ResourceManager.GetString("TaskProtocolReferenceNumberOfPiecesLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolRelativeStandardDeviationLabel {
            get {
                return ResourceManager.GetString("TaskProtocolRelativeStandardDeviationLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolSampleChangerPositionLabel {
            get {
                return ResourceManager.GetString("TaskProtocolSampleChangerPositionLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolSampleVolumeLabel {
            get {
                return ResourceManager.GetString("TaskProtocolSampleVolumeLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolSecondLowerToleranceSqcLabel {
            get {
                return ResourceManager.GetString("TaskProtocolSecondLowerToleranceSqcLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolSecondUpperToleranceSqcLabel {
            get {
                return ResourceManager.GetString("TaskProtocolSecondUpperToleranceSqcLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolSinkerVolumeLabel {
            get {
                return ResourceManager.GetString("TaskProtocolSinkerVolumeLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolSolutionSectionTitle {
            get {
                return ResourceManager.GetString("TaskProtocolSolutionSectionTitle", resourceCulture);
            }
        }
        
        public static string TaskProtocolSqcStatisticsShortLabel {
            get {
                return ResourceManager.GetString("TaskProtocolSqcStatisticsShortLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolStabilityLabel {
            get {
                return ResourceManager.GetString("TaskProtocolStabilityLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolStabilityNotOk {
            get {
                return ResourceManager.GetString("TaskProtocolStabilityNotOk", resourceCulture);
            }
        }
        
        public static string TaskProtocolStabilityOk {
            get {
                return ResourceManager.GetString("TaskProtocolStabilityOk", resourceCulture);
            }
        }
        
        public static string TaskProtocolStandardDeviationLabel {
            get {
                return ResourceManager.GetString("TaskProtocolStandardDeviationLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolStartTimeLabel {
            get {
                return ResourceManager.GetString("TaskProtocolStartTimeLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolStaticChargeLabel {
            get {
                return ResourceManager.GetString("TaskProtocolStaticChargeLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolStaticDetectionNotOk {
            get {
                return ResourceManager.GetString("TaskProtocolStaticDetectionNotOk", resourceCulture);
            }
        }
        
        public static string TaskProtocolStaticDetectionNotOkWeighingError {
            get {
                return ResourceManager.GetString("TaskProtocolStaticDetectionNotOkWeighingError", resourceCulture);
            }
        }
        
        public static string TaskProtocolStaticDetectionOk {
            get {
                return ResourceManager.GetString("TaskProtocolStaticDetectionOk", resourceCulture);
            }
        }
        
        public static string TaskProtocolStaticDetectionUnknown {
            get {
                return ResourceManager.GetString("TaskProtocolStaticDetectionUnknown", resourceCulture);
            }
        }
        
        public static string TaskProtocolStatisticsLabel {
            get {
                return ResourceManager.GetString("TaskProtocolStatisticsLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolSubstanceAmountLabel {
            get {
                return ResourceManager.GetString("TaskProtocolSubstanceAmountLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolSubstanceNameLabel {
            get {
                return ResourceManager.GetString("TaskProtocolSubstanceNameLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolSumLabel {
            get {
                return ResourceManager.GetString("TaskProtocolSumLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolTareWeightLabel {
            get {
                return ResourceManager.GetString("TaskProtocolTareWeightLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolTargetConcentrationLabel {
            get {
                return ResourceManager.GetString("TaskProtocolTargetConcentrationLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolTargetVolumeLabel {
            get {
                return ResourceManager.GetString("TaskProtocolTargetVolumeLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolTargetWeightLabel {
            get {
                return ResourceManager.GetString("TaskProtocolTargetWeightLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolTaskStatisticsLabel {
            get {
                return ResourceManager.GetString("TaskProtocolTaskStatisticsLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolTemperatureLabel {
            get {
                return ResourceManager.GetString("TaskProtocolTemperatureLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolTestAndAdjustmentLabel {
            get {
                return ResourceManager.GetString("TaskProtocolTestAndAdjustmentLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolTestAndAdjustmentStateNotOk {
            get {
                return ResourceManager.GetString("TaskProtocolTestAndAdjustmentStateNotOk", resourceCulture);
            }
        }
        
        public static string TaskProtocolTestAndAdjustmentStateNotSet {
            get {
                return ResourceManager.GetString("TaskProtocolTestAndAdjustmentStateNotSet", resourceCulture);
            }
        }
        
        public static string TaskProtocolTestAndAdjustmentStateOk {
            get {
                return ResourceManager.GetString("TaskProtocolTestAndAdjustmentStateOk", resourceCulture);
            }
        }
        
        public static string TaskProtocolTimestampLabel {
            get {
                return ResourceManager.GetString("TaskProtocolTimestampLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolTitle {
            get {
                return ResourceManager.GetString("TaskProtocolTitle", resourceCulture);
            }
        }
        
        public static string TaskProtocolToleranceLabel {
            get {
                return ResourceManager.GetString("TaskProtocolToleranceLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolToleranceMarginal {
            get {
                return ResourceManager.GetString("TaskProtocolToleranceMarginal", resourceCulture);
            }
        }
        
        public static string TaskProtocolToleranceMaxLabel {
            get {
                return ResourceManager.GetString("TaskProtocolToleranceMaxLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolToleranceMinLabel {
            get {
                return ResourceManager.GetString("TaskProtocolToleranceMinLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolToleranceNotOk {
            get {
                return ResourceManager.GetString("TaskProtocolToleranceNotOk", resourceCulture);
            }
        }
        
        public static string TaskProtocolToleranceNotSet {
            get {
                return ResourceManager.GetString("TaskProtocolToleranceNotSet", resourceCulture);
            }
        }
        
        public static string TaskProtocolToleranceOk {
            get {
                return ResourceManager.GetString("TaskProtocolToleranceOk", resourceCulture);
            }
        }
        
        public static string TaskProtocolUpperToleranceSqcLabel {
            get {
                return ResourceManager.GetString("TaskProtocolUpperToleranceSqcLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolVolumetricConcentrationLabel {
            get {
                return ResourceManager.GetString("TaskProtocolVolumetricConcentrationLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolWeightInAirLabel {
            get {
                return ResourceManager.GetString("TaskProtocolWeightInAirLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolWeightInAirSectionTitle {
            get {
                return ResourceManager.GetString("TaskProtocolWeightInAirSectionTitle", resourceCulture);
            }
        }
        
        public static string TaskProtocolWeightInLiquidLabel {
            get {
                return ResourceManager.GetString("TaskProtocolWeightInLiquidLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolWeightInLiquidSectionTitle {
            get {
                return ResourceManager.GetString("TaskProtocolWeightInLiquidSectionTitle", resourceCulture);
            }
        }
        
        public static string TaskProtocolWeightLabel {
            get {
                return ResourceManager.GetString("TaskProtocolWeightLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolWeightOfContentLabel {
            get {
                return ResourceManager.GetString("TaskProtocolWeightOfContentLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolWeightOfDisplacedLiquidLabel {
            get {
                return ResourceManager.GetString("TaskProtocolWeightOfDisplacedLiquidLabel", resourceCulture);
            }
        }
        
        public static string TaskProtocolWeightSectionTitle {
            get {
                return ResourceManager.GetString("TaskProtocolWeightSectionTitle", resourceCulture);
            }
        }
        
        public static string TaskProtocolWorkActionAddResult {
            get {
                return ResourceManager.GetString("TaskProtocolWorkActionAddResult", resourceCulture);
            }
        }
        
        public static string TaskProtocolWorkActionCompleteTask {
            get {
                return ResourceManager.GetString("TaskProtocolWorkActionCompleteTask", resourceCulture);
            }
        }
        
        public static string TaskProtocolWorkActionExcludeItem {
            get {
                return ResourceManager.GetString("TaskProtocolWorkActionExcludeItem", resourceCulture);
            }
        }
        
        public static string TaskProtocolWorkActionPause {
            get {
                return ResourceManager.GetString("TaskProtocolWorkActionPause", resourceCulture);
            }
        }
        
        public static string TaskProtocolWorkActionPrintStatistics {
            get {
                return ResourceManager.GetString("TaskProtocolWorkActionPrintStatistics", resourceCulture);
            }
        }
        
        public static string TaskProtocolWorkActionResetProtocol {
            get {
                return ResourceManager.GetString("TaskProtocolWorkActionResetProtocol", resourceCulture);
            }
        }
        
        public static string TaskProtocolWorkActionResetStatistics {
            get {
                return ResourceManager.GetString("TaskProtocolWorkActionResetStatistics", resourceCulture);
            }
        }
        
        public static string TaskProtocolWorkActionResume {
            get {
                return ResourceManager.GetString("TaskProtocolWorkActionResume", resourceCulture);
            }
        }
        
        public static string TaskProtocolWorkActionSampleChangerTakeOutItem {
            get {
                return ResourceManager.GetString("TaskProtocolWorkActionSampleChangerTakeOutItem", resourceCulture);
            }
        }
        
        public static string TaskProtocolWorkActionStart {
            get {
                return ResourceManager.GetString("TaskProtocolWorkActionStart", resourceCulture);
            }
        }
        
        public static string TaskProtocolWorkActionStop {
            get {
                return ResourceManager.GetString("TaskProtocolWorkActionStop", resourceCulture);
            }
        }
        
        public static string TasksListViewWorkActionCancel {
            get {
                return ResourceManager.GetString("TasksListViewWorkActionCancel", resourceCulture);
            }
        }
        
        public static string TasksListViewWorkActionContinue {
            get {
                return ResourceManager.GetString("TasksListViewWorkActionContinue", resourceCulture);
            }
        }
        
        public static string TaskWorkScreenAverageWeightForOnePieceLabel {
            get {
                return ResourceManager.GetString("TaskWorkScreenAverageWeightForOnePieceLabel", resourceCulture);
            }
        }
        
        public static string TaskWorkScreenLowerTargetTolerancePrompt {
            get {
                return ResourceManager.GetString("TaskWorkScreenLowerTargetTolerancePrompt", resourceCulture);
            }
        }
        
        public static string TaskWorkScreenParametersAuxiliaryLiquid {
            get {
                return ResourceManager.GetString("TaskWorkScreenParametersAuxiliaryLiquid", resourceCulture);
            }
        }
        
        public static string TaskWorkScreenParametersAuxiliaryLiquidDensity {
            get {
                return ResourceManager.GetString("TaskWorkScreenParametersAuxiliaryLiquidDensity", resourceCulture);
            }
        }
        
        public static string TaskWorkScreenParametersAuxiliaryLiquidDensityUnit {
            get {
                return ResourceManager.GetString("TaskWorkScreenParametersAuxiliaryLiquidDensityUnit", resourceCulture);
            }
        }
        
        public static string TaskWorkScreenParametersAuxiliaryLiquidName {
            get {
                return ResourceManager.GetString("TaskWorkScreenParametersAuxiliaryLiquidName", resourceCulture);
            }
        }
        
        public static string TaskWorkScreenParametersDensityOfSolution {
            get {
                return ResourceManager.GetString("TaskWorkScreenParametersDensityOfSolution", resourceCulture);
            }
        }
        
        public static string TaskWorkScreenParametersDensityOfSolutionSuffix {
            get {
                return ResourceManager.GetString("TaskWorkScreenParametersDensityOfSolutionSuffix", resourceCulture);
            }
        }
        
        public static string TaskWorkScreenParametersDeterminationType {
            get {
                return ResourceManager.GetString("TaskWorkScreenParametersDeterminationType", resourceCulture);
            }
        }
    }
}
