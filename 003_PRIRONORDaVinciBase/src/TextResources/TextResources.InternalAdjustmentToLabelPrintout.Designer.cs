namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {
        
        public static string InternalAdjustmentCancelledTestsMessage {
            get {
                return ResourceManager.GetString("InternalAdjustmentCancelledTestsMessage", resourceCulture);
            }
        }
        
        public static string InternalAdjustmentCompletionTitle {
            get {
                return ResourceManager.GetString("InternalAdjustmentCompletionTitle", resourceCulture);
            }
        }
        
        public static string InternalAdjustmentDefaultName {
            get {
                return ResourceManager.GetString("InternalAdjustmentDefaultName", resourceCulture);
            }
        }
        
        public static string InternalAdjustmentExitTestName {
            get {
                return ResourceManager.GetString("InternalAdjustmentExitTestName", resourceCulture);
            }
        }
        
        public static string InternalAdjustmentFactoryInternal3PtFineLinName {
            get {
                return ResourceManager.GetString("InternalAdjustmentFactoryInternal3PtFineLinName", resourceCulture);
            }
        }
        
        public static string InternalAdjustmentFactoryInternalCalName {
            get {
                return ResourceManager.GetString("InternalAdjustmentFactoryInternalCalName", resourceCulture);
            }
        }
        
        public static string InternalAdjustmentFailureBlockingMessage {
            get {
                return ResourceManager.GetString("InternalAdjustmentFailureBlockingMessage", resourceCulture);
            }
        }
        
        public static string InternalAdjustmentFailureInstructionMessage {
            get {
                return ResourceManager.GetString("InternalAdjustmentFailureInstructionMessage", resourceCulture);
            }
        }
        
        public static string InternalAdjustmentProgressWizardPopupMessageAdjustmentRunning {
            get {
                return ResourceManager.GetString("InternalAdjustmentProgressWizardPopupMessageAdjustmentRunning", resourceCulture);
            }
        }
        
        public static string IntervalWeighingTaskIdName1 {
            get {
                return ResourceManager.GetString("IntervalWeighingTaskIdName1", resourceCulture);
            }
        }
        
        public static string IntervalWeighingTaskIdName2 {
            get {
                return ResourceManager.GetString("IntervalWeighingTaskIdName2", resourceCulture);
            }
        }
        
        public static string IntervalWeighingTaskIdName3 {
            get {
                return ResourceManager.GetString("IntervalWeighingTaskIdName3", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewAuxiliaryLiquid {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewAuxiliaryLiquid", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewAuxiliaryLiquidDensity {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewAuxiliaryLiquidDensity", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewAuxiliaryLiquidDensityUnit {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewAuxiliaryLiquidDensityUnit", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewAuxiliaryLiquidName {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewAuxiliaryLiquidName", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewAverageAsNominalLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewAverageAsNominalLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewConcentrationTolerance {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewConcentrationTolerance", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewDilutionFactorLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewDilutionFactorLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewExcludePackagingLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewExcludePackagingLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewLiquid {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewLiquid", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewLiquidDensityLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewLiquidDensityLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewMolarMassLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewMolarMassLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewNominalWeightLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewNominalWeightLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewPackagingTareLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewPackagingTareLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewPlausibilityLimitsLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewPlausibilityLimitsLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewPlausibilityReferenceLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewPlausibilityReferenceLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewPumpPressureLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewPumpPressureLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewPurityLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewPurityLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewPycnometerVolume {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewPycnometerVolume", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewPycnometerVolumeUnit {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewPycnometerVolumeUnit", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewPycnometerWeightLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewPycnometerWeightLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewReferenceAverageWeightForOnePieceLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewReferenceAverageWeightForOnePieceLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewReferenceNumberOfPiecesLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewReferenceNumberOfPiecesLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewSinkerVolume {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewSinkerVolume", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewSinkerVolumeUnit {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewSinkerVolumeUnit", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewSolute {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewSolute", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewSolution {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewSolution", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewSolutionDensityLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewSolutionDensityLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewSolutionDisplayUnit {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewSolutionDisplayUnit", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewSolvent {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewSolvent", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewSubstanceLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewSubstanceLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewTargetConcentrationLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewTargetConcentrationLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewTargetVolumeLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewTargetVolumeLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewTargetWeightLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewTargetWeightLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewTemperature {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewTemperature", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewTemperatureUnit {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewTemperatureUnit", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewTitleSettings {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewTitleSettings", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewTitleWizard {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewTitleWizard", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewTolerance1MaxLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewTolerance1MaxLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewTolerance1MaxNotSetLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewTolerance1MaxNotSetLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewTolerance1MaxNotSmallEnoughLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewTolerance1MaxNotSmallEnoughLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewTolerance1MinLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewTolerance1MinLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewTolerance1MinNotSetLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewTolerance1MinNotSetLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewTolerance1MinNotSmallEnoughLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewTolerance1MinNotSmallEnoughLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewTolerance1NotSetLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewTolerance1NotSetLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewTolerance2MaxLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewTolerance2MaxLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewTolerance2MinLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewTolerance2MinLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewTolerance2NotSetLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewTolerance2NotSetLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewToleranceEnabledLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewToleranceEnabledLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewToleranceMaxLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewToleranceMaxLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewToleranceMinLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewToleranceMinLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewTolerancesLabel {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewTolerancesLabel", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewWorkActionAdd {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewWorkActionAdd", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewWorkActionClone {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewWorkActionClone", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewWorkActionConfirm {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewWorkActionConfirm", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewWorkActionMoveDown {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewWorkActionMoveDown", resourceCulture);
            }
        }
        
        public static string ItemTemplateEditorViewWorkActionMoveUp {
            get {
                return ResourceManager.GetString("ItemTemplateEditorViewWorkActionMoveUp", resourceCulture);
            }
        }
        
        public static string KeyboardAlphanumericProposalsPopupTitle {
            get {
                return ResourceManager.GetString("KeyboardAlphanumericProposalsPopupTitle", resourceCulture);
            }
        }
        
        public static string LabelPrintoutDosingHeadLabelFieldIdCurrentUser {
            get {
                return ResourceManager.GetString("LabelPrintoutDosingHeadLabelFieldIdCurrentUser", resourceCulture);
            }
        }
        
        public static string LabelPrintoutDosingHeadLabelFieldIdDensity {
            get {
                return ResourceManager.GetString("LabelPrintoutDosingHeadLabelFieldIdDensity", resourceCulture);
            }
        }
        
        public static string LabelPrintoutDosingHeadLabelFieldIdExpiryDate {
            get {
                return ResourceManager.GetString("LabelPrintoutDosingHeadLabelFieldIdExpiryDate", resourceCulture);
            }
        }
        
        public static string LabelPrintoutDosingHeadLabelFieldIdFillingDate {
            get {
                return ResourceManager.GetString("LabelPrintoutDosingHeadLabelFieldIdFillingDate", resourceCulture);
            }
        }
        
        public static string LabelPrintoutDosingHeadLabelFieldIdHeadId {
            get {
                return ResourceManager.GetString("LabelPrintoutDosingHeadLabelFieldIdHeadId", resourceCulture);
            }
        }
        
        public static string LabelPrintoutDosingHeadLabelFieldIdHeadType {
            get {
                return ResourceManager.GetString("LabelPrintoutDosingHeadLabelFieldIdHeadType", resourceCulture);
            }
        }
        
        public static string LabelPrintoutDosingHeadLabelFieldIdLotId {
            get {
                return ResourceManager.GetString("LabelPrintoutDosingHeadLabelFieldIdLotId", resourceCulture);
            }
        }
        
        public static string LabelPrintoutDosingHeadLabelFieldIdMolMass {
            get {
                return ResourceManager.GetString("LabelPrintoutDosingHeadLabelFieldIdMolMass", resourceCulture);
            }
        }
        
        public static string LabelPrintoutDosingHeadLabelFieldIdPrintDateTime {
            get {
                return ResourceManager.GetString("LabelPrintoutDosingHeadLabelFieldIdPrintDateTime", resourceCulture);
            }
        }
        
        public static string LabelPrintoutDosingHeadLabelFieldIdPurity {
            get {
                return ResourceManager.GetString("LabelPrintoutDosingHeadLabelFieldIdPurity", resourceCulture);
            }
        }
        
        public static string LabelPrintoutDosingHeadLabelFieldIdSubstance {
            get {
                return ResourceManager.GetString("LabelPrintoutDosingHeadLabelFieldIdSubstance", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdAverage {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdAverage", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdAverageDosingTime {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdAverageDosingTime", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdConcentration {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdConcentration", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdCurrentFlaskVolume {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdCurrentFlaskVolume", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdCurrentUser {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdCurrentUser", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdDensity {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdDensity", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdDosingDuration {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdDosingDuration", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdDosingHeadInfoExpiryDate {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdDosingHeadInfoExpiryDate", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdDosingHeadInfoFillingDate {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdDosingHeadInfoFillingDate", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdDosingHeadInfoLotId {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdDosingHeadInfoLotId", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdDosingHeadInfoSubstance {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdDosingHeadInfoSubstance", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdExpiryDate {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdExpiryDate", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdFactor {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdFactor", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdGrossWeight_FixedText_LFT {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdGrossWeight_FixedText_LFT", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdInTolerance {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdInTolerance", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdInToleranceInside {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdInToleranceInside", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdInToleranceOutside {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdInToleranceOutside", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdLabelCounter {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdLabelCounter", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdLowerTolerance {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdLowerTolerance", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdMaximum {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdMaximum", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdMethodName {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdMethodName", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdMinimum {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdMinimum", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdMolMass {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdMolMass", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdNetWeight_FixedText_LFT {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdNetWeight_FixedText_LFT", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdNumberOfItemsAboveUpperTolerance {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdNumberOfItemsAboveUpperTolerance", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdNumberOfItemsBelowLowerTolerance {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdNumberOfItemsBelowLowerTolerance", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdNumberOfItemsUsedForStatistics {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdNumberOfItemsUsedForStatistics", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdPreTareWeight_FixedText_LFT {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdPreTareWeight_FixedText_LFT", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdPrintDateTime {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdPrintDateTime", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdProductionDate {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdProductionDate", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdPurity {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdPurity", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdQuickState {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdQuickState", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdRange {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdRange", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdReferenceAverageWeightForOnePiece {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdReferenceAverageWeightForOnePiece", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdReferenceNumberOfPieces {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdReferenceNumberOfPieces", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdRelativeStandardDeviation {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdRelativeStandardDeviation", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSamplePosition {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSamplePosition", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSoluteDosingDuration {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSoluteDosingDuration", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSoluteDosingHeadInfoExpiryDate {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSoluteDosingHeadInfoExpiryDate", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSoluteDosingHeadInfoFillingDate {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSoluteDosingHeadInfoFillingDate", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSoluteDosingHeadInfoId {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSoluteDosingHeadInfoId", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSoluteDosingHeadInfoLiquidDensity {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSoluteDosingHeadInfoLiquidDensity", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSoluteDosingHeadInfoLotId {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSoluteDosingHeadInfoLotId", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSoluteDosingHeadInfoMolarMass {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSoluteDosingHeadInfoMolarMass", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSoluteDosingHeadInfoPurity {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSoluteDosingHeadInfoPurity", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSoluteDosingHeadInfoSubstance {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSoluteDosingHeadInfoSubstance", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSoluteLowerTolerance {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSoluteLowerTolerance", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSoluteMolMass {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSoluteMolMass", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSolutePurity {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSolutePurity", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSoluteTareWeight {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSoluteTareWeight", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSoluteTargetWeight {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSoluteTargetWeight", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSoluteToleranceState {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSoluteToleranceState", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSoluteUpperTolerance {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSoluteUpperTolerance", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSoluteWeight {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSoluteWeight", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSolutionActualConcentration {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSolutionActualConcentration", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSolutionActualWeight {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSolutionActualWeight", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSolutionConcentrationTolerance {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSolutionConcentrationTolerance", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSolutionConcentrationToleranceState {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSolutionConcentrationToleranceState", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSolutionDensity {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSolutionDensity", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSolutionDilutionFactor {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSolutionDilutionFactor", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSolutionSamplePosition {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSolutionSamplePosition", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSolutionTargetConcentration {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSolutionTargetConcentration", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSolutionTargetWeight {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSolutionTargetWeight", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSolutionVolumetricConcentration {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSolutionVolumetricConcentration", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSolventDosingDuration {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSolventDosingDuration", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSolventDosingHeadInfoExpiryDate {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSolventDosingHeadInfoExpiryDate", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSolventDosingHeadInfoFillingDate {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSolventDosingHeadInfoFillingDate", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSolventDosingHeadInfoId {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSolventDosingHeadInfoId", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSolventDosingHeadInfoLiquidDensity {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSolventDosingHeadInfoLiquidDensity", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSolventDosingHeadInfoLotId {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSolventDosingHeadInfoLotId", resourceCulture);
            }
        }
        
        public static string LabelPrintoutLabelFieldIdSolventDosingHeadInfoMolarMass {
            get {
                return ResourceManager.GetString("LabelPrintoutLabelFieldIdSolventDosingHeadInfoMolarMass", resourceCulture);
            }
        }
    }
}
