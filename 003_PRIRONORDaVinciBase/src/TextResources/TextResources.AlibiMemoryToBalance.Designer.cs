namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {
        
        public static string AlibiMemoryDataTareWeightStatus {
            get {
                return ResourceManager.GetString("AlibiMemoryDataTareWeightStatus", resourceCulture);
            }
        }
        
        public static string AlibiMemoryDataTitlePrefix {
            get {
                return ResourceManager.GetString("AlibiMemoryDataTitlePrefix", resourceCulture);
            }
        }
        
        public static string AlibiMemoryDataVerification {
            get {
                return ResourceManager.GetString("AlibiMemoryDataVerification", resourceCulture);
            }
        }
        
        public static string AlibiMemoryDataVerificationInvalid {
            get {
                return ResourceManager.GetString("AlibiMemoryDataVerificationInvalid", resourceCulture);
            }
        }
        
        public static string AlibiMemoryDataVerificationValid {
            get {
                return ResourceManager.GetString("AlibiMemoryDataVerificationValid", resourceCulture);
            }
        }
        
        public static string AlibiMemoryHistoryLimitReachedText {
            get {
                return ResourceManager.GetString("AlibiMemoryHistoryLimitReachedText", resourceCulture);
            }
        }
        
        public static string AlibiMemoryHistoryLimitReachedTitle {
            get {
                return ResourceManager.GetString("AlibiMemoryHistoryLimitReachedTitle", resourceCulture);
            }
        }
        
        public static string AlibiMemoryHistoryListDataFilterConfigurationTitle {
            get {
                return ResourceManager.GetString("AlibiMemoryHistoryListDataFilterConfigurationTitle", resourceCulture);
            }
        }
        
        public static string AlibiMemoryHistoryListTitlePrefix {
            get {
                return ResourceManager.GetString("AlibiMemoryHistoryListTitlePrefix", resourceCulture);
            }
        }
        
        public static string AlibiMemoryHistoryListTitleSuffixDateFilter {
            get {
                return ResourceManager.GetString("AlibiMemoryHistoryListTitleSuffixDateFilter", resourceCulture);
            }
        }
        
        public static string AlibiMemoryHistoryListTitleSuffixUsersFilter {
            get {
                return ResourceManager.GetString("AlibiMemoryHistoryListTitleSuffixUsersFilter", resourceCulture);
            }
        }
        
        public static string AlibiMemoryHistoryListWorkActionExport {
            get {
                return ResourceManager.GetString("AlibiMemoryHistoryListWorkActionExport", resourceCulture);
            }
        }
        
        public static string AlibiMemoryHistoryListWorkActionFilter {
            get {
                return ResourceManager.GetString("AlibiMemoryHistoryListWorkActionFilter", resourceCulture);
            }
        }
        
        public static string AlibiMemoryHistoryListWorkActionNext {
            get {
                return ResourceManager.GetString("AlibiMemoryHistoryListWorkActionNext", resourceCulture);
            }
        }
        
        public static string AlibiMemoryHistoryListWorkActionPrevious {
            get {
                return ResourceManager.GetString("AlibiMemoryHistoryListWorkActionPrevious", resourceCulture);
            }
        }
        
        public static string AlibiMemoryHistoryListWorkActionPrint {
            get {
                return ResourceManager.GetString("AlibiMemoryHistoryListWorkActionPrint", resourceCulture);
            }
        }
        
        public static string AlibiMemoryInfoNewestRecord {
            get {
                return ResourceManager.GetString("AlibiMemoryInfoNewestRecord", resourceCulture);
            }
        }
        
        public static string AlibiMemoryInfoOldestRecord {
            get {
                return ResourceManager.GetString("AlibiMemoryInfoOldestRecord", resourceCulture);
            }
        }
        
        public static string AlibiMemoryInfoRemainingRecords {
            get {
                return ResourceManager.GetString("AlibiMemoryInfoRemainingRecords", resourceCulture);
            }
        }
        
        public static string AlibiMemoryInfoUsedMemory {
            get {
                return ResourceManager.GetString("AlibiMemoryInfoUsedMemory", resourceCulture);
            }
        }
        
        public static string AlibiMemoryMustHaveBalanceInfoContent {
            get {
                return ResourceManager.GetString("AlibiMemoryMustHaveBalanceInfoContent", resourceCulture);
            }
        }
        
        public static string AlibiMemoryMustHaveBalanceInfoTitle {
            get {
                return ResourceManager.GetString("AlibiMemoryMustHaveBalanceInfoTitle", resourceCulture);
            }
        }
        
        public static string AlibiMemoryRetentionPeriodLabel {
            get {
                return ResourceManager.GetString("AlibiMemoryRetentionPeriodLabel", resourceCulture);
            }
        }
        
        public static string AntiStaticKitDefaultName {
            get {
                return ResourceManager.GetString("AntiStaticKitDefaultName", resourceCulture);
            }
        }
        
        public static string AntistaticKitPeripheralActivationType {
            get {
                return ResourceManager.GetString("AntistaticKitPeripheralActivationType", resourceCulture);
            }
        }
        
        public static string AntistaticSettingsStaticDetectHardwareNotAvailable {
            get {
                return ResourceManager.GetString("AntistaticSettingsStaticDetectHardwareNotAvailable", resourceCulture);
            }
        }
        
        public static string ApplicationResetAuditTrailAction {
            get {
                return ResourceManager.GetString("ApplicationResetAuditTrailAction", resourceCulture);
            }
        }
        
        public static string AuditTrailActionAdded {
            get {
                return ResourceManager.GetString("AuditTrailActionAdded", resourceCulture);
            }
        }
        
        public static string AuditTrailActionDeleted {
            get {
                return ResourceManager.GetString("AuditTrailActionDeleted", resourceCulture);
            }
        }
        
        public static string AuditTrailActionUpdated {
            get {
                return ResourceManager.GetString("AuditTrailActionUpdated", resourceCulture);
            }
        }
        
        public static string AuditTrailEntryAction {
            get {
                return ResourceManager.GetString("AuditTrailEntryAction", resourceCulture);
            }
        }
        
        public static string AuditTrailEntryFieldName {
            get {
                return ResourceManager.GetString("AuditTrailEntryFieldName", resourceCulture);
            }
        }
        
        public static string AuditTrailEntryNewValue {
            get {
                return ResourceManager.GetString("AuditTrailEntryNewValue", resourceCulture);
            }
        }
        
        public static string AuditTrailEntryObjectKey {
            get {
                return ResourceManager.GetString("AuditTrailEntryObjectKey", resourceCulture);
            }
        }
        
        public static string AuditTrailEntryObjectName {
            get {
                return ResourceManager.GetString("AuditTrailEntryObjectName", resourceCulture);
            }
        }
        
        public static string AuditTrailEntryOldValue {
            get {
                return ResourceManager.GetString("AuditTrailEntryOldValue", resourceCulture);
            }
        }
        
        public static string AuditTrailEntryTimestamp {
            get {
                return ResourceManager.GetString("AuditTrailEntryTimestamp", resourceCulture);
            }
        }
        
        public static string AuditTrailEntryUserId {
            get {
                return ResourceManager.GetString("AuditTrailEntryUserId", resourceCulture);
            }
        }
        
        public static string AuditTrailListDataFilterConfigurationTitle {
            get {
                return ResourceManager.GetString("AuditTrailListDataFilterConfigurationTitle", resourceCulture);
            }
        }
        
        public static string AuditTrailListTitlePrefix {
            get {
                return ResourceManager.GetString("AuditTrailListTitlePrefix", resourceCulture);
            }
        }
        
        public static string AuditTrailListTitleSuffixDateFilter {
            get {
                return ResourceManager.GetString("AuditTrailListTitleSuffixDateFilter", resourceCulture);
            }
        }
        
        public static string AuditTrailListTitleSuffixUsersFilter {
            get {
                return ResourceManager.GetString("AuditTrailListTitleSuffixUsersFilter", resourceCulture);
            }
        }
        
        public static string AuditTrailListWorkActionExport {
            get {
                return ResourceManager.GetString("AuditTrailListWorkActionExport", resourceCulture);
            }
        }
        
        public static string AuditTrailListWorkActionFilter {
            get {
                return ResourceManager.GetString("AuditTrailListWorkActionFilter", resourceCulture);
            }
        }
        
        public static string AuditTrailListWorkActionNext {
            get {
                return ResourceManager.GetString("AuditTrailListWorkActionNext", resourceCulture);
            }
        }
        
        public static string AuditTrailListWorkActionPrevious {
            get {
                return ResourceManager.GetString("AuditTrailListWorkActionPrevious", resourceCulture);
            }
        }
        
        public static string AuditTrailListWorkActionPrint {
            get {
                return ResourceManager.GetString("AuditTrailListWorkActionPrint", resourceCulture);
            }
        }
        
        public static string AutomatedDosingResultIdName1 {
            get {
                return ResourceManager.GetString("AutomatedDosingResultIdName1", resourceCulture);
            }
        }
        
        public static string AutomatedDosingResultIdName2 {
            get {
                return ResourceManager.GetString("AutomatedDosingResultIdName2", resourceCulture);
            }
        }
        
        public static string AutomatedDosingResultIdName3 {
            get {
                return ResourceManager.GetString("AutomatedDosingResultIdName3", resourceCulture);
            }
        }
        
        public static string AutomatedDosingTaskIdName1 {
            get {
                return ResourceManager.GetString("AutomatedDosingTaskIdName1", resourceCulture);
            }
        }
        
        public static string AutomatedDosingTaskIdName2 {
            get {
                return ResourceManager.GetString("AutomatedDosingTaskIdName2", resourceCulture);
            }
        }
        
        public static string AutomatedDosingTaskIdName3 {
            get {
                return ResourceManager.GetString("AutomatedDosingTaskIdName3", resourceCulture);
            }
        }
        
        public static string AutomatedDosingTaskInfoDosingLimitLabel {
            get {
                return ResourceManager.GetString("AutomatedDosingTaskInfoDosingLimitLabel", resourceCulture);
            }
        }
        
        public static string AutomatedDosingTaskInfoExpiryDateLabel {
            get {
                return ResourceManager.GetString("AutomatedDosingTaskInfoExpiryDateLabel", resourceCulture);
            }
        }
        
        public static string AutomatedDosingTaskInfoMolarMassLabel {
            get {
                return ResourceManager.GetString("AutomatedDosingTaskInfoMolarMassLabel", resourceCulture);
            }
        }
        
        public static string AutomatedDosingTaskInfoRemainingDosagesLabel {
            get {
                return ResourceManager.GetString("AutomatedDosingTaskInfoRemainingDosagesLabel", resourceCulture);
            }
        }
        
        public static string AutomatedDosingTaskInfoRemainingQuantityLabel {
            get {
                return ResourceManager.GetString("AutomatedDosingTaskInfoRemainingQuantityLabel", resourceCulture);
            }
        }
        
        public static string AutomatedDosingTaskInfoSubstanceLabel {
            get {
                return ResourceManager.GetString("AutomatedDosingTaskInfoSubstanceLabel", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowSpilloverDetectedDetails {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowSpilloverDetectedDetails", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowSpilloverDetectedMessage {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowSpilloverDetectedMessage", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowSpilloverDetectedTitle {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowSpilloverDetectedTitle", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorCorruptDosingHeadData {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorCorruptDosingHeadData", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorDensityOnRfidUndefined {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorDensityOnRfidUndefined", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorDilutionFactorUndefined {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorDilutionFactorUndefined", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorDosingLimitTooLow {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorDosingLimitTooLow", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorDosingPositionUndefined {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorDosingPositionUndefined", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorIncompatibleDataVersion {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorIncompatibleDataVersion", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorInitialSolutionConcentrationUndefined {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorInitialSolutionConcentrationUndefined", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorInsufficientRemainingQuantity {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorInsufficientRemainingQuantity", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidCalculatedConcentrationMessage {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidCalculatedConcentrationMessage", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidDataItemHeader {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidDataItemHeader", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidDataItemOrTemplatesHeader {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidDataItemOrTemplatesHeader", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidDataTemplatesHeader {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidDataTemplatesHeader", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidDosingHeadData {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidDosingHeadData", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidDosingHeadDataHeader {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidDosingHeadDataHeader", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidTargetWeightCalculationHeader {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidTargetWeightCalculationHeader", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorLiquidToleranceProfileMissing {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorLiquidToleranceProfileMissing", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorLiquidToleranceProfileMissingWithExplanation {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorLiquidToleranceProfileMissingWithExplan" +
                        "ation", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorMolarMassIsEmpty {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorMolarMassIsEmpty", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorMolarMassOnRfidUndefined {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorMolarMassOnRfidUndefined", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorMolarMassUndefined {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorMolarMassUndefined", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorSubstanceExpired {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorSubstanceExpired", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorSubstanceNotMatching {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorSubstanceNotMatching", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetConcentrationUndefined {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetConcentrationUndefined", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetVolumeSolutionBelowMinimumValue {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetVolumeSolutionBelowMinimumValue", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetVolumeSolutionExceedsBalanceCapacity {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetVolumeSolutionExceedsBalanceCapa" +
                        "city", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetVolumeSolutionUndefined {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetVolumeSolutionUndefined", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetWeightSoluteTooLow {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetWeightSoluteTooLow", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetWeightSolutionUndefined {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetWeightSolutionUndefined", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetWeightUndefined {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetWeightUndefined", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWeighingItemWorkflowStartValidationErrorVialDetectPositionUndefined {
            get {
                return ResourceManager.GetString("AutomatedDosingWeighingItemWorkflowStartValidationErrorVialDetectPositionUndefined", resourceCulture);
            }
        }
        
        public static string AutomatedDosingWorkflowStateTextSubstance {
            get {
                return ResourceManager.GetString("AutomatedDosingWorkflowStateTextSubstance", resourceCulture);
            }
        }
        
        public static string AutomatedRoutineTestPopupWrongTareWeightMessage {
            get {
                return ResourceManager.GetString("AutomatedRoutineTestPopupWrongTareWeightMessage", resourceCulture);
            }
        }
        
        public static string AutomatedRoutineTestPopupWrongTareWeightWithNameMessage {
            get {
                return ResourceManager.GetString("AutomatedRoutineTestPopupWrongTareWeightWithNameMessage", resourceCulture);
            }
        }
        
        public static string AutomatedRoutineTestRepeatabilityWeightStepInstruction {
            get {
                return ResourceManager.GetString("AutomatedRoutineTestRepeatabilityWeightStepInstruction", resourceCulture);
            }
        }
        
        public static string AutomatedRoutineTestStepConfirmPlaceTareInstruction {
            get {
                return ResourceManager.GetString("AutomatedRoutineTestStepConfirmPlaceTareInstruction", resourceCulture);
            }
        }
        
        public static string AutomatedRoutineTestStepConfirmPlaceTareInstructionComment {
            get {
                return ResourceManager.GetString("AutomatedRoutineTestStepConfirmPlaceTareInstructionComment", resourceCulture);
            }
        }
        
        public static string AutomatedRoutineTestStepConfirmTarePositionInstruction {
            get {
                return ResourceManager.GetString("AutomatedRoutineTestStepConfirmTarePositionInstruction", resourceCulture);
            }
        }
        
        public static string AutomatedRoutineTestStepConfirmTarePositionInstructionComment {
            get {
                return ResourceManager.GetString("AutomatedRoutineTestStepConfirmTarePositionInstructionComment", resourceCulture);
            }
        }
        
        public static string AutomatedRoutineTestTareStepInstruction {
            get {
                return ResourceManager.GetString("AutomatedRoutineTestTareStepInstruction", resourceCulture);
            }
        }
        
        public static string AutomatedRoutineTestTareStepInstructionComment {
            get {
                return ResourceManager.GetString("AutomatedRoutineTestTareStepInstructionComment", resourceCulture);
            }
        }
        
        public static string AutomatedRoutineTestTareStepSpecification {
            get {
                return ResourceManager.GetString("AutomatedRoutineTestTareStepSpecification", resourceCulture);
            }
        }
        
        public static string AutomatedRoutineTestTareWithNameStepSpecification {
            get {
                return ResourceManager.GetString("AutomatedRoutineTestTareWithNameStepSpecification", resourceCulture);
            }
        }
        
        public static string AvailableMethodTypeAutomatedDosing {
            get {
                return ResourceManager.GetString("AvailableMethodTypeAutomatedDosing", resourceCulture);
            }
        }
        
        public static string AvailableMethodTypeDensityDetermination {
            get {
                return ResourceManager.GetString("AvailableMethodTypeDensityDetermination", resourceCulture);
            }
        }
        
        public static string AvailableMethodTypeDynamicWeighing {
            get {
                return ResourceManager.GetString("AvailableMethodTypeDynamicWeighing", resourceCulture);
            }
        }
        
        public static string AvailableMethodTypeGeneralWeighing {
            get {
                return ResourceManager.GetString("AvailableMethodTypeGeneralWeighing", resourceCulture);
            }
        }
        
        public static string AvailableMethodTypeIntervalWeighing {
            get {
                return ResourceManager.GetString("AvailableMethodTypeIntervalWeighing", resourceCulture);
            }
        }
        
        public static string AvailableMethodTypePieceCounting {
            get {
                return ResourceManager.GetString("AvailableMethodTypePieceCounting", resourceCulture);
            }
        }
        
        public static string AvailableMethodTypesHeader {
            get {
                return ResourceManager.GetString("AvailableMethodTypesHeader", resourceCulture);
            }
        }
        
        public static string AvailableMethodTypeSimpleFormulation {
            get {
                return ResourceManager.GetString("AvailableMethodTypeSimpleFormulation", resourceCulture);
            }
        }
        
        public static string AvailableMethodTypeSolution {
            get {
                return ResourceManager.GetString("AvailableMethodTypeSolution", resourceCulture);
            }
        }
        
        public static string AvailableMethodTypeSqcWeighing {
            get {
                return ResourceManager.GetString("AvailableMethodTypeSqcWeighing", resourceCulture);
            }
        }
        
        public static string AvailableMethodTypeTitration {
            get {
                return ResourceManager.GetString("AvailableMethodTypeTitration", resourceCulture);
            }
        }
        
        public static string BacklightTestIntroductionMessage {
            get {
                return ResourceManager.GetString("BacklightTestIntroductionMessage", resourceCulture);
            }
        }
        
        public static string BacklightTestIntroductionTitle {
            get {
                return ResourceManager.GetString("BacklightTestIntroductionTitle", resourceCulture);
            }
        }
        
        public static string BacklightTestResultMessage {
            get {
                return ResourceManager.GetString("BacklightTestResultMessage", resourceCulture);
            }
        }
        
        public static string BacklightTestResultTitle {
            get {
                return ResourceManager.GetString("BacklightTestResultTitle", resourceCulture);
            }
        }
        
        public static string BalanceAuditTrailActionUnblockPasswordReset {
            get {
                return ResourceManager.GetString("BalanceAuditTrailActionUnblockPasswordReset", resourceCulture);
            }
        }
        
        public static string BalanceAuditTrailActionUnblockPasswordResetRequested {
            get {
                return ResourceManager.GetString("BalanceAuditTrailActionUnblockPasswordResetRequested", resourceCulture);
            }
        }
        
        public static string BalanceBlockReasonAdjustmentFailed {
            get {
                return ResourceManager.GetString("BalanceBlockReasonAdjustmentFailed", resourceCulture);
            }
        }
        
        public static string BalanceBlockReasonCalibrationExpired {
            get {
                return ResourceManager.GetString("BalanceBlockReasonCalibrationExpired", resourceCulture);
            }
        }
        
        public static string BalanceBlockReasonManual {
            get {
                return ResourceManager.GetString("BalanceBlockReasonManual", resourceCulture);
            }
        }
        
        public static string BalanceBlockReasonTestFailed {
            get {
                return ResourceManager.GetString("BalanceBlockReasonTestFailed", resourceCulture);
            }
        }
        
        public static string BalanceBlockSystemMessageDescription {
            get {
                return ResourceManager.GetString("BalanceBlockSystemMessageDescription", resourceCulture);
            }
        }
        
        public static string BalanceBlockSystemMessageNoUser {
            get {
                return ResourceManager.GetString("BalanceBlockSystemMessageNoUser", resourceCulture);
            }
        }
        
        public static string BalanceBlockSystemMessageNoUserNoPassword {
            get {
                return ResourceManager.GetString("BalanceBlockSystemMessageNoUserNoPassword", resourceCulture);
            }
        }
        
        public static string BalanceBlockSystemMessageNoUserNoPasswordUnblockBalanceReference {
            get {
                return ResourceManager.GetString("BalanceBlockSystemMessageNoUserNoPasswordUnblockBalanceReference", resourceCulture);
            }
        }
        
        public static string BalanceBlockSystemMessageWithUser {
            get {
                return ResourceManager.GetString("BalanceBlockSystemMessageWithUser", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationAreaBalanceSettings {
            get {
                return ResourceManager.GetString("BalanceConfigurationAreaBalanceSettings", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationAreaMethods {
            get {
                return ResourceManager.GetString("BalanceConfigurationAreaMethods", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationAreaTests {
            get {
                return ResourceManager.GetString("BalanceConfigurationAreaTests", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationAreaTestsAndWeights {
            get {
                return ResourceManager.GetString("BalanceConfigurationAreaTestsAndWeights", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationAreaTestWeights {
            get {
                return ResourceManager.GetString("BalanceConfigurationAreaTestWeights", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationAreaUserManagement {
            get {
                return ResourceManager.GetString("BalanceConfigurationAreaUserManagement", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationExportCancelMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationExportCancelMessage", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationExportHeader {
            get {
                return ResourceManager.GetString("BalanceConfigurationExportHeader", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationImportAllMethodsMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportAllMethodsMessage", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationImportAllMethodsOnLftBalanceWarningMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportAllMethodsOnLftBalanceWarningMessage", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationImportAllMethodsWarningMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportAllMethodsWarningMessage", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationImportBalanceSettingsWarningMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportBalanceSettingsWarningMessage", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationImportCancelMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportCancelMessage", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationImportExistingLftMethodMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportExistingLftMethodMessage", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationImportExistingLftMethodWarningTitle {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportExistingLftMethodWarningTitle", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationImportExportCancelMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportExportCancelMessage", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationImportFromDifferentBalanceWarningMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportFromDifferentBalanceWarningMessage", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationImportFromDifferentBalanceWarningTitle {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportFromDifferentBalanceWarningTitle", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationImportFromDifferentTerminalTypeErrorMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportFromDifferentTerminalTypeErrorMessage", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationImportFromDifferentTerminalTypeErrorTitle {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportFromDifferentTerminalTypeErrorTitle", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationImportFromNewerDBVersionErrorMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportFromNewerDBVersionErrorMessage", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationImportFromNewerDBVersionErrorTitle {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportFromNewerDBVersionErrorTitle", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationImportGwpBalanceSettingsConflictMessage {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportGwpBalanceSettingsConflictMessage", resourceCulture);
            }
        }
        
        public static string BalanceConfigurationImportGwpBalanceSettingsConflictTitle {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportGwpBalanceSettingsConflictTitle", resourceCulture);
            }
        }
    }
}
