namespace PRIRONOR.DaVinci.Base.TextResources
{
    public partial class TextResources {

        public static string StripPrintoutTaskItemCalculatedNetWeight {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemCalculatedNetWeight", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemComment {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemComment", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemConcentration {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemConcentration", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemConcentrationTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemConcentrationTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemConcentrationToleranceState {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemConcentrationToleranceState", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemDensity {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemDensity", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemDilutionFactor {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemDilutionFactor", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemDosingHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemDosingHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemDosingTargetWeight {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemDosingTargetWeight", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemExcluded {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemExcluded", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemExcludedYes {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemExcludedYes", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemExclusionComment {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemExclusionComment", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemExpiryDate {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemExpiryDate", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemFactor {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemFactor", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemFlaskVolume {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemFlaskVolume", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemGwpApprovedState {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemGwpApprovedState", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemLevelingState {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemLevelingState", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemLiquidDensity {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemLiquidDensity", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemLowerTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemLowerTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemMinWeighState {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemMinWeighState", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemMolMass {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemMolMass", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemNetExcludingPackagingTare {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemNetExcludingPackagingTare", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemNominal {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemNominal", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemPackagingTare {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemPackagingTare", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemPlausibilityLimits {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemPlausibilityLimits", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemPlausibilityReference {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemPlausibilityReference", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemProductionDate {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemProductionDate", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemPurity {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemPurity", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemQuickState {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemQuickState", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemQuickStateExcluded {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemQuickStateExcluded", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemQuickStateMarginal {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemQuickStateMarginal", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemQuickStateNotOk {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemQuickStateNotOk", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemQuickStateOk {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemQuickStateOk", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemReferenceWeight {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemReferenceWeight", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemSamplePosition {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemSamplePosition", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemSecondLowerTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemSecondLowerTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemSecondUpperTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemSecondUpperTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemsHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemsHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemSolutionDensity {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemSolutionDensity", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemSolutionHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemSolutionHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemStaticDetectionNotOk {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemStaticDetectionNotOk", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemStaticDetectionNotOkWeighingError {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemStaticDetectionNotOkWeighingError", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemStaticDetectionOk {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemStaticDetectionOk", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemStaticDetectionState {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemStaticDetectionState", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemStaticDetectionUnknown {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemStaticDetectionUnknown", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemSubstanceAmount {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemSubstanceAmount", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemTargetConcentration {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemTargetConcentration", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemTargetWeight {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemTargetWeight", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemTargetWeightSolution {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemTargetWeightSolution", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemTargetWeightSolvent {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemTargetWeightSolvent", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemToleranceMax {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemToleranceMax", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemToleranceMin {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemToleranceMin", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemToleranceState {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemToleranceState", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemToleranceStateInTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemToleranceStateInTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemToleranceStateMarginal {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemToleranceStateMarginal", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemToleranceStateOutOfTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemToleranceStateOutOfTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemUnitSecond {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemUnitSecond", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemUpperTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemUpperTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemUseAverageAsNominal {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemUseAverageAsNominal", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskItemUsePackagingTare {
            get {
                return ResourceManager.GetString("StripPrintoutTaskItemUsePackagingTare", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskLastAdjustmentHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTaskLastAdjustmentHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskLastAdjustmentTimestamp {
            get {
                return ResourceManager.GetString("StripPrintoutTaskLastAdjustmentTimestamp", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskLastRoutineTestAt {
            get {
                return ResourceManager.GetString("StripPrintoutTaskLastRoutineTestAt", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskLastRoutineTestHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTaskLastRoutineTestHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskLastRoutineTestName {
            get {
                return ResourceManager.GetString("StripPrintoutTaskLastRoutineTestName", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskLastRoutineTestResult {
            get {
                return ResourceManager.GetString("StripPrintoutTaskLastRoutineTestResult", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskLevelingHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTaskLevelingHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskLevelingState {
            get {
                return ResourceManager.GetString("StripPrintoutTaskLevelingState", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskLevelingStateQuality {
            get {
                return ResourceManager.GetString("StripPrintoutTaskLevelingStateQuality", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskMethodComment {
            get {
                return ResourceManager.GetString("StripPrintoutTaskMethodComment", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskMethodName {
            get {
                return ResourceManager.GetString("StripPrintoutTaskMethodName", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskMinWeighAbove {
            get {
                return ResourceManager.GetString("StripPrintoutTaskMinWeighAbove", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskMinWeighBelow {
            get {
                return ResourceManager.GetString("StripPrintoutTaskMinWeighBelow", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskMinWeighHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTaskMinWeighHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskMinWeighState {
            get {
                return ResourceManager.GetString("StripPrintoutTaskMinWeighState", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskMinWeighStateQuality {
            get {
                return ResourceManager.GetString("StripPrintoutTaskMinWeighStateQuality", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskPreTareWeight_FixedText_LFT {
            get {
                return ResourceManager.GetString("StripPrintoutTaskPreTareWeight_FixedText_LFT", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskPycnometerContentWeight {
            get {
                return ResourceManager.GetString("StripPrintoutTaskPycnometerContentWeight", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskPycnometerVolume {
            get {
                return ResourceManager.GetString("StripPrintoutTaskPycnometerVolume", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskPycnometerWeight {
            get {
                return ResourceManager.GetString("StripPrintoutTaskPycnometerWeight", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskQualityHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTaskQualityHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskResultAlibiId {
            get {
                return ResourceManager.GetString("StripPrintoutTaskResultAlibiId", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskResultComment {
            get {
                return ResourceManager.GetString("StripPrintoutTaskResultComment", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskResultHeaderSolute {
            get {
                return ResourceManager.GetString("StripPrintoutTaskResultHeaderSolute", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskResultHeaderSolvent {
            get {
                return ResourceManager.GetString("StripPrintoutTaskResultHeaderSolvent", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskResultsAboveLowerTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutTaskResultsAboveLowerTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskResultsAboveSecondUpperTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutTaskResultsAboveSecondUpperTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskResultsAboveUpperTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutTaskResultsAboveUpperTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskResultsBelowLowerTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutTaskResultsBelowLowerTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskResultsBelowSecondLowerTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutTaskResultsBelowSecondLowerTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskResultsBelowUpperTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutTaskResultsBelowUpperTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskResultsInTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutTaskResultsInTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskResultStability {
            get {
                return ResourceManager.GetString("StripPrintoutTaskResultStability", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskResultStabilityNotStable {
            get {
                return ResourceManager.GetString("StripPrintoutTaskResultStabilityNotStable", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskResultStabilityStable {
            get {
                return ResourceManager.GetString("StripPrintoutTaskResultStabilityStable", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskRoutineTestHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTaskRoutineTestHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskRoutineTestsHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTaskRoutineTestsHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskSampleVolume {
            get {
                return ResourceManager.GetString("StripPrintoutTaskSampleVolume", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskSampleWeightInAir {
            get {
                return ResourceManager.GetString("StripPrintoutTaskSampleWeightInAir", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskSampleWeightInLiquid {
            get {
                return ResourceManager.GetString("StripPrintoutTaskSampleWeightInLiquid", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskSecondStepTitleSolid {
            get {
                return ResourceManager.GetString("StripPrintoutTaskSecondStepTitleSolid", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskSinkerVolume {
            get {
                return ResourceManager.GetString("StripPrintoutTaskSinkerVolume", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskSolutionExpiryDate {
            get {
                return ResourceManager.GetString("StripPrintoutTaskSolutionExpiryDate", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskSolutionMolarMass {
            get {
                return ResourceManager.GetString("StripPrintoutTaskSolutionMolarMass", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskSolutionProductionDate {
            get {
                return ResourceManager.GetString("StripPrintoutTaskSolutionProductionDate", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskSolutionPurity {
            get {
                return ResourceManager.GetString("StripPrintoutTaskSolutionPurity", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskStatisticalEvaluationAverage {
            get {
                return ResourceManager.GetString("StripPrintoutTaskStatisticalEvaluationAverage", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskStatisticalEvaluationAverageDosingTime {
            get {
                return ResourceManager.GetString("StripPrintoutTaskStatisticalEvaluationAverageDosingTime", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskStatisticalEvaluationHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTaskStatisticalEvaluationHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskStatisticalEvaluationMaximum {
            get {
                return ResourceManager.GetString("StripPrintoutTaskStatisticalEvaluationMaximum", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskStatisticalEvaluationMinimum {
            get {
                return ResourceManager.GetString("StripPrintoutTaskStatisticalEvaluationMinimum", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskStatisticalEvaluationNumberOfItemsAboveUpperTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutTaskStatisticalEvaluationNumberOfItemsAboveUpperTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskStatisticalEvaluationNumberOfItemsBelowLowerTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutTaskStatisticalEvaluationNumberOfItemsBelowLowerTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskStatisticalEvaluationNumberOfItemsUsedForStatistics {
            get {
                return ResourceManager.GetString("StripPrintoutTaskStatisticalEvaluationNumberOfItemsUsedForStatistics", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskStatisticalEvaluationRange {
            get {
                return ResourceManager.GetString("StripPrintoutTaskStatisticalEvaluationRange", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskStatisticalEvaluationRelativeStandardDeviation {
            get {
                return ResourceManager.GetString("StripPrintoutTaskStatisticalEvaluationRelativeStandardDeviation", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskStatisticalEvaluationStandardDeviation {
            get {
                return ResourceManager.GetString("StripPrintoutTaskStatisticalEvaluationStandardDeviation", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskStatisticalEvaluationSum {
            get {
                return ResourceManager.GetString("StripPrintoutTaskStatisticalEvaluationSum", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskTareWeight_FixedText_LFT {
            get {
                return ResourceManager.GetString("StripPrintoutTaskTareWeight_FixedText_LFT", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskTemperature {
            get {
                return ResourceManager.GetString("StripPrintoutTaskTemperature", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskTimeSpanFrom {
            get {
                return ResourceManager.GetString("StripPrintoutTaskTimeSpanFrom", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskTimeSpanTo {
            get {
                return ResourceManager.GetString("StripPrintoutTaskTimeSpanTo", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskToleranceProfileHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTaskToleranceProfileHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskToleranceProfileLiquidHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTaskToleranceProfileLiquidHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskToleranceProfileLiquidName {
            get {
                return ResourceManager.GetString("StripPrintoutTaskToleranceProfileLiquidName", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskToleranceProfileName {
            get {
                return ResourceManager.GetString("StripPrintoutTaskToleranceProfileName", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskToleranceStateHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTaskToleranceStateHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskUnitGramPerLiter {
            get {
                return ResourceManager.GetString("StripPrintoutTaskUnitGramPerLiter", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskUnitGramPerMilliliter {
            get {
                return ResourceManager.GetString("StripPrintoutTaskUnitGramPerMilliliter", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskUnitGramPerMol {
            get {
                return ResourceManager.GetString("StripPrintoutTaskUnitGramPerMol", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskUnitMicrogramPerMilliliter {
            get {
                return ResourceManager.GetString("StripPrintoutTaskUnitMicrogramPerMilliliter", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskUnitMilligramPerLiter {
            get {
                return ResourceManager.GetString("StripPrintoutTaskUnitMilligramPerLiter", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskUnitMilligramPerMilliliter {
            get {
                return ResourceManager.GetString("StripPrintoutTaskUnitMilligramPerMilliliter", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskUnitMilliliter {
            get {
                return ResourceManager.GetString("StripPrintoutTaskUnitMilliliter", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskUnitMillimolPerLiter {
            get {
                return ResourceManager.GetString("StripPrintoutTaskUnitMillimolPerLiter", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskUnitMol {
            get {
                return ResourceManager.GetString("StripPrintoutTaskUnitMol", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskUnitMolPerLiter {
            get {
                return ResourceManager.GetString("StripPrintoutTaskUnitMolPerLiter", resourceCulture);
            }
        }
        
        public static string StripPrintoutTaskUnitPercent {
            get {
                return ResourceManager.GetString("StripPrintoutTaskUnitPercent", resourceCulture);
            }
        }
        
        public static string StripPrintoutTerminalSerialNumber {
            get {
                return ResourceManager.GetString("StripPrintoutTerminalSerialNumber", resourceCulture);
            }
        }
        
        public static string StripPrintoutTestHistoryHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTestHistoryHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutTestListHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTestListHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutTestNoTestsAvailable {
            get {
                return ResourceManager.GetString("StripPrintoutTestNoTestsAvailable", resourceCulture);
            }
        }
        
        public static string StripPrintoutTestWeightActualWeight {
            get {
                return ResourceManager.GetString("StripPrintoutTestWeightActualWeight", resourceCulture);
            }
        }
        
        public static string StripPrintoutTestWeightCertificateDate {
            get {
                return ResourceManager.GetString("StripPrintoutTestWeightCertificateDate", resourceCulture);
            }
        }
        
        public static string StripPrintoutTestWeightCertificateId {
            get {
                return ResourceManager.GetString("StripPrintoutTestWeightCertificateId", resourceCulture);
            }
        }
        
        public static string StripPrintoutTestWeightName {
            get {
                return ResourceManager.GetString("StripPrintoutTestWeightName", resourceCulture);
            }
        }
        
        public static string StripPrintoutTestWeightNextCalibrationDate {
            get {
                return ResourceManager.GetString("StripPrintoutTestWeightNextCalibrationDate", resourceCulture);
            }
        }
        
        public static string StripPrintoutTestWeightNominalWeight {
            get {
                return ResourceManager.GetString("StripPrintoutTestWeightNominalWeight", resourceCulture);
            }
        }
        
        public static string StripPrintoutTestWeightSettingsEmpty {
            get {
                return ResourceManager.GetString("StripPrintoutTestWeightSettingsEmpty", resourceCulture);
            }
        }
        
        public static string StripPrintoutTestWeightSettingsHeader {
            get {
                return ResourceManager.GetString("StripPrintoutTestWeightSettingsHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutTestWeightType {
            get {
                return ResourceManager.GetString("StripPrintoutTestWeightType", resourceCulture);
            }
        }
        
        public static string StripPrintoutTestWeightWeightClass {
            get {
                return ResourceManager.GetString("StripPrintoutTestWeightWeightClass", resourceCulture);
            }
        }
        
        public static string StripPrintoutTestWeightWeightId {
            get {
                return ResourceManager.GetString("StripPrintoutTestWeightWeightId", resourceCulture);
            }
        }
        
        public static string StripPrintoutTestWeightWeightSetId {
            get {
                return ResourceManager.GetString("StripPrintoutTestWeightWeightSetId", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileAllowedUnits {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileAllowedUnits", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileAllUnitsAllowed {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileAllUnitsAllowed", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileAutomaticZeroDriftCompensation {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileAutomaticZeroDriftCompensation", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileCalibrationCertificateId {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileCalibrationCertificateId", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileCalibrationDate {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileCalibrationDate", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileCalibrationHeader {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileCalibrationHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileCalibrationNextDate {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileCalibrationNextDate", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileDefaultWithName {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileDefaultWithName", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileEnvironmentMode {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileEnvironmentMode", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileExpansionFactor {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileExpansionFactor", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileHeader {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileIndicatorColor {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileIndicatorColor", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileIndicatorText {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileIndicatorText", resourceCulture);
            }
        }
    }
}
