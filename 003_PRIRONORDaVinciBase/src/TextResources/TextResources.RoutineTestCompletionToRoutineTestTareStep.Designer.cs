#pragma warning disable 1591

namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {
        
        public static string RoutineTestCompletionRetryingMessage {
            get {
                return ResourceManager.GetString("RoutineTestCompletionRetryingMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestDueSystemMessageDescription {
            get {
                return ResourceManager.GetString("RoutineTestDueSystemMessageDescription", resourceCulture);
            }
        }
        
        public static string RoutineTestEccentricityWeightStepInstruction {
            get {
                return ResourceManager.GetString("RoutineTestEccentricityWeightStepInstruction", resourceCulture);
            }
        }
        
        public static string RoutineTestFailedGwpSystemMessageDescription {
            get {
                return ResourceManager.GetString("RoutineTestFailedGwpSystemMessageDescription", resourceCulture);
            }
        }
        
        public static string RoutineTestFailedSystemMessageDescription {
            get {
                return ResourceManager.GetString("RoutineTestFailedSystemMessageDescription", resourceCulture);
            }
        }
        
        public static string RoutineTestInstructionCommentConfirmWithButton {
            get {
                return ResourceManager.GetString("RoutineTestInstructionCommentConfirmWithButton", resourceCulture);
            }
        }
        
        public static string RoutineTestIsDueCannotLoginMessageBoxMessage {
            get {
                return ResourceManager.GetString("RoutineTestIsDueCannotLoginMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestIsDueCannotLoginMessageBoxTitle {
            get {
                return ResourceManager.GetString("RoutineTestIsDueCannotLoginMessageBoxTitle", resourceCulture);
            }
        }
        
        public static string RoutineTestNoMinWeighTestHeadAttached {
            get {
                return ResourceManager.GetString("RoutineTestNoMinWeighTestHeadAttached", resourceCulture);
            }
        }
        
        public static string RoutineTestNoMinWeighTestHeadAttachedTitle {
            get {
                return ResourceManager.GetString("RoutineTestNoMinWeighTestHeadAttachedTitle", resourceCulture);
            }
        }
        
        public static string RoutineTestNotificationTestAlreadyExecutingMessageBoxMessage {
            get {
                return ResourceManager.GetString("RoutineTestNotificationTestAlreadyExecutingMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestNotificationTestCannotStartMessageBoxTitle {
            get {
                return ResourceManager.GetString("RoutineTestNotificationTestCannotStartMessageBoxTitle", resourceCulture);
            }
        }
        
        public static string RoutineTestPopupBalanceOutOfLevelMessage {
            get {
                return ResourceManager.GetString("RoutineTestPopupBalanceOutOfLevelMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestPopupControlLimitExceededBalanceOutOfLevelMessage {
            get {
                return ResourceManager.GetString("RoutineTestPopupControlLimitExceededBalanceOutOfLevelMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestPopupControlLimitExceededMessage {
            get {
                return ResourceManager.GetString("RoutineTestPopupControlLimitExceededMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestPopupDeviceCommunicationFailure {
            get {
                return ResourceManager.GetString("RoutineTestPopupDeviceCommunicationFailure", resourceCulture);
            }
        }
        
        public static string RoutineTestPopupFailedTitle {
            get {
                return ResourceManager.GetString("RoutineTestPopupFailedTitle", resourceCulture);
            }
        }
        
        public static string RoutineTestPopupMeasurementAbortedOverloadMessage {
            get {
                return ResourceManager.GetString("RoutineTestPopupMeasurementAbortedOverloadMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestPopupMeasurementAbortedTitle {
            get {
                return ResourceManager.GetString("RoutineTestPopupMeasurementAbortedTitle", resourceCulture);
            }
        }
        
        public static string RoutineTestPopupMeasurementAbortedUnderloadMessage {
            get {
                return ResourceManager.GetString("RoutineTestPopupMeasurementAbortedUnderloadMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestPopupMeasurementAbortedUnstableMessage {
            get {
                return ResourceManager.GetString("RoutineTestPopupMeasurementAbortedUnstableMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestPopupPositionErrorOrControlLimitExceededMessage {
            get {
                return ResourceManager.GetString("RoutineTestPopupPositionErrorOrControlLimitExceededMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestPopupPreparationInstructionsMessage {
            get {
                return ResourceManager.GetString("RoutineTestPopupPreparationInstructionsMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestPopupPreparationInstructionsMessageOkReference {
            get {
                return ResourceManager.GetString("RoutineTestPopupPreparationInstructionsMessageOkReference", resourceCulture);
            }
        }
        
        public static string RoutineTestPopupPreparationInstructionsTitle {
            get {
                return ResourceManager.GetString("RoutineTestPopupPreparationInstructionsTitle", resourceCulture);
            }
        }
        
        public static string RoutineTestPopupWrongTareWeightMessage {
            get {
                return ResourceManager.GetString("RoutineTestPopupWrongTareWeightMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestPopupWrongTareWeightTitle {
            get {
                return ResourceManager.GetString("RoutineTestPopupWrongTareWeightTitle", resourceCulture);
            }
        }
        
        public static string RoutineTestPopupWrongTareWeightWithNameMessage {
            get {
                return ResourceManager.GetString("RoutineTestPopupWrongTareWeightWithNameMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestPopupWrongTestWeightMessage {
            get {
                return ResourceManager.GetString("RoutineTestPopupWrongTestWeightMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestPopupWrongTestWeightOfArpt1Message {
            get {
                return ResourceManager.GetString("RoutineTestPopupWrongTestWeightOfArpt1Message", resourceCulture);
            }
        }
        
        public static string RoutineTestPopupWrongTestWeightTitle {
            get {
                return ResourceManager.GetString("RoutineTestPopupWrongTestWeightTitle", resourceCulture);
            }
        }
        
        public static string RoutineTestPowderDosingMoveVialOneStepTestSpecificationLabel {
            get {
                return ResourceManager.GetString("RoutineTestPowderDosingMoveVialOneStepTestSpecificationLabel", resourceCulture);
            }
        }
        
        public static string RoutineTestPowderDosingMoveVialOneToTakeOutStepInstruction {
            get {
                return ResourceManager.GetString("RoutineTestPowderDosingMoveVialOneToTakeOutStepInstruction", resourceCulture);
            }
        }
        
        public static string RoutineTestPowderDosingMoveVialOneToTakeOutStepInstructionComment {
            get {
                return ResourceManager.GetString("RoutineTestPowderDosingMoveVialOneToTakeOutStepInstructionComment", resourceCulture);
            }
        }
        
        public static string RoutineTestPowderDosingMovingVialOneToHomeStepInstruction {
            get {
                return ResourceManager.GetString("RoutineTestPowderDosingMovingVialOneToHomeStepInstruction", resourceCulture);
            }
        }
        
        public static string RoutineTestPowderDosingMovingVialOneToHomeStepInstructionComment {
            get {
                return ResourceManager.GetString("RoutineTestPowderDosingMovingVialOneToHomeStepInstructionComment", resourceCulture);
            }
        }
        
        public static string RoutineTestPowderDosingMovingVialOneToTakeOutLoadingStepInstruction {
            get {
                return ResourceManager.GetString("RoutineTestPowderDosingMovingVialOneToTakeOutLoadingStepInstruction", resourceCulture);
            }
        }
        
        public static string RoutineTestPowderDosingMovingVialOneToTakeOutStepInstructionComment {
            get {
                return ResourceManager.GetString("RoutineTestPowderDosingMovingVialOneToTakeOutStepInstructionComment", resourceCulture);
            }
        }
        
        public static string RoutineTestPowderDosingMovingVialOneToTakeOutUnloadingStepInstruction {
            get {
                return ResourceManager.GetString("RoutineTestPowderDosingMovingVialOneToTakeOutUnloadingStepInstruction", resourceCulture);
            }
        }
        
        public static string RoutineTestPowderDosingPlaceContainerStepInstruction {
            get {
                return ResourceManager.GetString("RoutineTestPowderDosingPlaceContainerStepInstruction", resourceCulture);
            }
        }
        
        public static string RoutineTestPowderDosingPlaceContainerStepTestSpecificationLabel {
            get {
                return ResourceManager.GetString("RoutineTestPowderDosingPlaceContainerStepTestSpecificationLabel", resourceCulture);
            }
        }
        
        public static string RoutineTestPowderDosingSampleChangerPlaceContainerStepInstruction {
            get {
                return ResourceManager.GetString("RoutineTestPowderDosingSampleChangerPlaceContainerStepInstruction", resourceCulture);
            }
        }
        
        public static string RoutineTestPowderDosingSampleChangerPlaceContainerStepInstructionComment {
            get {
                return ResourceManager.GetString("RoutineTestPowderDosingSampleChangerPlaceContainerStepInstructionComment", resourceCulture);
            }
        }
        
        public static string RoutineTestPowderDosingSampleChangerPlaceContainerStepTestSpecificationLabel {
            get {
                return ResourceManager.GetString("RoutineTestPowderDosingSampleChangerPlaceContainerStepTestSpecificationLabel", resourceCulture);
            }
        }
        
        public static string RoutineTestPowderDosingTestInitializationStepInstruction {
            get {
                return ResourceManager.GetString("RoutineTestPowderDosingTestInitializationStepInstruction", resourceCulture);
            }
        }
        
        public static string RoutineTestPowderDosingTestName {
            get {
                return ResourceManager.GetString("RoutineTestPowderDosingTestName", resourceCulture);
            }
        }
        
        public static string RoutineTestPowderDosingTestStepInstruction {
            get {
                return ResourceManager.GetString("RoutineTestPowderDosingTestStepInstruction", resourceCulture);
            }
        }
        
        public static string RoutineTestRepeatabilityWeightStepInstruction {
            get {
                return ResourceManager.GetString("RoutineTestRepeatabilityWeightStepInstruction", resourceCulture);
            }
        }
        
        public static string RoutineTestSensitivityWeightStepInstruction {
            get {
                return ResourceManager.GetString("RoutineTestSensitivityWeightStepInstruction", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsAdvancedErrorManagement {
            get {
                return ResourceManager.GetString("RoutineTestSettingsAdvancedErrorManagement", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsBlockOnError {
            get {
                return ResourceManager.GetString("RoutineTestSettingsBlockOnError", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsChangeTypeMessageBoxMessage {
            get {
                return ResourceManager.GetString("RoutineTestSettingsChangeTypeMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsChangeTypeMessageBoxTitle {
            get {
                return ResourceManager.GetString("RoutineTestSettingsChangeTypeMessageBoxTitle", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsChangeTypeMessageBoxWarning {
            get {
                return ResourceManager.GetString("RoutineTestSettingsChangeTypeMessageBoxWarning", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsConfigureTareMessageBoxMessage {
            get {
                return ResourceManager.GetString("RoutineTestSettingsConfigureTareMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsConfigureTestPointMessageBoxMessage {
            get {
                return ResourceManager.GetString("RoutineTestSettingsConfigureTestPointMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsConfigureTwoTestPointsMessageBoxMessage {
            get {
                return ResourceManager.GetString("RoutineTestSettingsConfigureTwoTestPointsMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsDay {
            get {
                return ResourceManager.GetString("RoutineTestSettingsDay", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsEnabled {
            get {
                return ResourceManager.GetString("RoutineTestSettingsEnabled", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsEnterNameMessageBoxMessage {
            get {
                return ResourceManager.GetString("RoutineTestSettingsEnterNameMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsErrorLimit {
            get {
                return ResourceManager.GetString("RoutineTestSettingsErrorLimit", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsFrequency {
            get {
                return ResourceManager.GetString("RoutineTestSettingsFrequency", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsGwpInfoText {
            get {
                return ResourceManager.GetString("RoutineTestSettingsGwpInfoText", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsHasNoTestPointWeightsMessage {
            get {
                return ResourceManager.GetString("RoutineTestSettingsHasNoTestPointWeightsMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsLastWeekdayMessageBoxMessage {
            get {
                return ResourceManager.GetString("RoutineTestSettingsLastWeekdayMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsLastWeekdayMessageBoxTitle {
            get {
                return ResourceManager.GetString("RoutineTestSettingsLastWeekdayMessageBoxTitle", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsLimitsEccentricity {
            get {
                return ResourceManager.GetString("RoutineTestSettingsLimitsEccentricity", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsLimitsRepeatability {
            get {
                return ResourceManager.GetString("RoutineTestSettingsLimitsRepeatability", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsNominalWeight {
            get {
                return ResourceManager.GetString("RoutineTestSettingsNominalWeight", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsNotification {
            get {
                return ResourceManager.GetString("RoutineTestSettingsNotification", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsNotificationInterval {
            get {
                return ResourceManager.GetString("RoutineTestSettingsNotificationInterval", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsNotificationTime {
            get {
                return ResourceManager.GetString("RoutineTestSettingsNotificationTime", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsPreparationInstructions {
            get {
                return ResourceManager.GetString("RoutineTestSettingsPreparationInstructions", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsProtocolCombinedWeight {
            get {
                return ResourceManager.GetString("RoutineTestSettingsProtocolCombinedWeight", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsProtocolFooter {
            get {
                return ResourceManager.GetString("RoutineTestSettingsProtocolFooter", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsProtocolHeader {
            get {
                return ResourceManager.GetString("RoutineTestSettingsProtocolHeader", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsProtocolHeaderTextLabel {
            get {
                return ResourceManager.GetString("RoutineTestSettingsProtocolHeaderTextLabel", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsProtocolLayout {
            get {
                return ResourceManager.GetString("RoutineTestSettingsProtocolLayout", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsRepetitionCount {
            get {
                return ResourceManager.GetString("RoutineTestSettingsRepetitionCount", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsResultCalculation {
            get {
                return ResourceManager.GetString("RoutineTestSettingsResultCalculation", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsResultCalculationActual {
            get {
                return ResourceManager.GetString("RoutineTestSettingsResultCalculationActual", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsResultCalculationNominal {
            get {
                return ResourceManager.GetString("RoutineTestSettingsResultCalculationNominal", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsRetryCount {
            get {
                return ResourceManager.GetString("RoutineTestSettingsRetryCount", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsRoutineTestName {
            get {
                return ResourceManager.GetString("RoutineTestSettingsRoutineTestName", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsRoutineTestType {
            get {
                return ResourceManager.GetString("RoutineTestSettingsRoutineTestType", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsShouldPrintToStrip {
            get {
                return ResourceManager.GetString("RoutineTestSettingsShouldPrintToStrip", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsStartTime {
            get {
                return ResourceManager.GetString("RoutineTestSettingsStartTime", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsTareContainer {
            get {
                return ResourceManager.GetString("RoutineTestSettingsTareContainer", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsTareContainerName {
            get {
                return ResourceManager.GetString("RoutineTestSettingsTareContainerName", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsTareContainerWeight {
            get {
                return ResourceManager.GetString("RoutineTestSettingsTareContainerWeight", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsTestPoint {
            get {
                return ResourceManager.GetString("RoutineTestSettingsTestPoint", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsTestPoint1 {
            get {
                return ResourceManager.GetString("RoutineTestSettingsTestPoint1", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsTestPoint2 {
            get {
                return ResourceManager.GetString("RoutineTestSettingsTestPoint2", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsTitlePrefixEditor {
            get {
                return ResourceManager.GetString("RoutineTestSettingsTitlePrefixEditor", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsTitlePrefixWizard {
            get {
                return ResourceManager.GetString("RoutineTestSettingsTitlePrefixWizard", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsToleranceNaming {
            get {
                return ResourceManager.GetString("RoutineTestSettingsToleranceNaming", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsWarningLimit {
            get {
                return ResourceManager.GetString("RoutineTestSettingsWarningLimit", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsWeekday {
            get {
                return ResourceManager.GetString("RoutineTestSettingsWeekday", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsWeekdayNone {
            get {
                return ResourceManager.GetString("RoutineTestSettingsWeekdayNone", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsWeekdayOccurrence {
            get {
                return ResourceManager.GetString("RoutineTestSettingsWeekdayOccurrence", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsWeekdays {
            get {
                return ResourceManager.GetString("RoutineTestSettingsWeekdays", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsWeightClass {
            get {
                return ResourceManager.GetString("RoutineTestSettingsWeightClass", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsWizardStep1 {
            get {
                return ResourceManager.GetString("RoutineTestSettingsWizardStep1", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsWizardStep2 {
            get {
                return ResourceManager.GetString("RoutineTestSettingsWizardStep2", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsWizardStep3of4 {
            get {
                return ResourceManager.GetString("RoutineTestSettingsWizardStep3of4", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsWizardStep3of5 {
            get {
                return ResourceManager.GetString("RoutineTestSettingsWizardStep3of5", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsWizardStep4of4 {
            get {
                return ResourceManager.GetString("RoutineTestSettingsWizardStep4of4", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsWizardStep4of5 {
            get {
                return ResourceManager.GetString("RoutineTestSettingsWizardStep4of5", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsWizardStep5of5 {
            get {
                return ResourceManager.GetString("RoutineTestSettingsWizardStep5of5", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsWizardStep5Printing {
            get {
                return ResourceManager.GetString("RoutineTestSettingsWizardStep5Printing", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsWizardStep6Printing {
            get {
                return ResourceManager.GetString("RoutineTestSettingsWizardStep6Printing", resourceCulture);
            }
        }
        
        public static string RoutineTestSettingsWorkActionEditTestWeights {
            get {
                return ResourceManager.GetString("RoutineTestSettingsWorkActionEditTestWeights", resourceCulture);
            }
        }
        
        public static string RoutineTestsListActionsAdd {
            get {
                return ResourceManager.GetString("RoutineTestsListActionsAdd", resourceCulture);
            }
        }
        
        public static string RoutineTestsListActionsDelete {
            get {
                return ResourceManager.GetString("RoutineTestsListActionsDelete", resourceCulture);
            }
        }
        
        public static string RoutineTestsListActionsEdit {
            get {
                return ResourceManager.GetString("RoutineTestsListActionsEdit", resourceCulture);
            }
        }
        
        public static string RoutineTestsListActionsEditTestWeights {
            get {
                return ResourceManager.GetString("RoutineTestsListActionsEditTestWeights", resourceCulture);
            }
        }
        
        public static string RoutineTestsListActionsPrint {
            get {
                return ResourceManager.GetString("RoutineTestsListActionsPrint", resourceCulture);
            }
        }
        
        public static string RoutineTestsListActionsStart {
            get {
                return ResourceManager.GetString("RoutineTestsListActionsStart", resourceCulture);
            }
        }
        
        public static string RoutineTestsListDeleteTestMessageBoxMessage {
            get {
                return ResourceManager.GetString("RoutineTestsListDeleteTestMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string RoutineTestsListDeleteTestMessageBoxMessageDetails {
            get {
                return ResourceManager.GetString("RoutineTestsListDeleteTestMessageBoxMessageDetails", resourceCulture);
            }
        }
        
        public static string RoutineTestsListDeleteTestMessageBoxTitle {
            get {
                return ResourceManager.GetString("RoutineTestsListDeleteTestMessageBoxTitle", resourceCulture);
            }
        }
        
        public static string RoutineTestsListEntryDueDateLabel {
            get {
                return ResourceManager.GetString("RoutineTestsListEntryDueDateLabel", resourceCulture);
            }
        }
        
        public static string RoutineTestsListEntryDueDateValueDays {
            get {
                return ResourceManager.GetString("RoutineTestsListEntryDueDateValueDays", resourceCulture);
            }
        }
        
        public static string RoutineTestsListEntryDueDateValueDisabled {
            get {
                return ResourceManager.GetString("RoutineTestsListEntryDueDateValueDisabled", resourceCulture);
            }
        }
        
        public static string RoutineTestsListEntryDueDateValueManual {
            get {
                return ResourceManager.GetString("RoutineTestsListEntryDueDateValueManual", resourceCulture);
            }
        }
        
        public static string RoutineTestsListEntryDueDateValueOverdue {
            get {
                return ResourceManager.GetString("RoutineTestsListEntryDueDateValueOverdue", resourceCulture);
            }
        }
        
        public static string RoutineTestsListEntryDueDateValueToday {
            get {
                return ResourceManager.GetString("RoutineTestsListEntryDueDateValueToday", resourceCulture);
            }
        }
        
        public static string RoutineTestsListEntryDueDateValueTomorrow {
            get {
                return ResourceManager.GetString("RoutineTestsListEntryDueDateValueTomorrow", resourceCulture);
            }
        }
        
        public static string RoutineTestsListEntryLastExecutionLabel {
            get {
                return ResourceManager.GetString("RoutineTestsListEntryLastExecutionLabel", resourceCulture);
            }
        }
        
        public static string RoutineTestsListViewCannotExecuteMessageBoxTitle {
            get {
                return ResourceManager.GetString("RoutineTestsListViewCannotExecuteMessageBoxTitle", resourceCulture);
            }
        }
        
        public static string RoutineTestsListViewCannotStartMessageBoxMessageAlreadyExecuting {
            get {
                return ResourceManager.GetString("RoutineTestsListViewCannotStartMessageBoxMessageAlreadyExecuting", resourceCulture);
            }
        }
        
        public static string RoutineTestsListViewCannotStartMessageBoxMessageEccentricityTestNotExecutable {
            get {
                return ResourceManager.GetString("RoutineTestsListViewCannotStartMessageBoxMessageEccentricityTestNotExecutable", resourceCulture);
            }
        }
        
        public static string RoutineTestsListViewCannotStartMessageBoxMessageInactiveTest {
            get {
                return ResourceManager.GetString("RoutineTestsListViewCannotStartMessageBoxMessageInactiveTest", resourceCulture);
            }
        }
        
        public static string RoutineTestsListViewCannotStartMessageBoxMessageNoDosingAutomation {
            get {
                return ResourceManager.GetString("RoutineTestsListViewCannotStartMessageBoxMessageNoDosingAutomation", resourceCulture);
            }
        }
        
        public static string RoutineTestsListViewCannotStartMessageBoxMessageNoExecutePermission {
            get {
                return ResourceManager.GetString("RoutineTestsListViewCannotStartMessageBoxMessageNoExecutePermission", resourceCulture);
            }
        }
        
        public static string RoutineTestsListViewCannotStartMessageBoxMessageNotConfiguredTest {
            get {
                return ResourceManager.GetString("RoutineTestsListViewCannotStartMessageBoxMessageNotConfiguredTest", resourceCulture);
            }
        }
        
        public static string RoutineTestsListViewCannotStartMessageBoxMessageTolerancesOutOfRange {
            get {
                return ResourceManager.GetString("RoutineTestsListViewCannotStartMessageBoxMessageTolerancesOutOfRange", resourceCulture);
            }
        }
        
        public static string RoutineTestsListViewCoachText {
            get {
                return ResourceManager.GetString("RoutineTestsListViewCoachText", resourceCulture);
            }
        }
        
        public static string RoutineTestStatusMinDate {
            get {
                return ResourceManager.GetString("RoutineTestStatusMinDate", resourceCulture);
            }
        }
        
        public static string RoutineTestStepChosenTestWeightsTitle {
            get {
                return ResourceManager.GetString("RoutineTestStepChosenTestWeightsTitle", resourceCulture);
            }
        }
        
        public static string RoutineTestStepChosenTestWeightTitle {
            get {
                return ResourceManager.GetString("RoutineTestStepChosenTestWeightTitle", resourceCulture);
            }
        }
        
        public static string RoutineTestStepDosingHeadIdLabel {
            get {
                return ResourceManager.GetString("RoutineTestStepDosingHeadIdLabel", resourceCulture);
            }
        }
        
        public static string RoutineTestStepExpiryDateLabel {
            get {
                return ResourceManager.GetString("RoutineTestStepExpiryDateLabel", resourceCulture);
            }
        }
        
        public static string RoutineTestStepNominalWeightLabel {
            get {
                return ResourceManager.GetString("RoutineTestStepNominalWeightLabel", resourceCulture);
            }
        }
        
        public static string RoutineTestStepPowderDosingHeadTitle {
            get {
                return ResourceManager.GetString("RoutineTestStepPowderDosingHeadTitle", resourceCulture);
            }
        }
        
        public static string RoutineTestStepRemainingDosesLabel {
            get {
                return ResourceManager.GetString("RoutineTestStepRemainingDosesLabel", resourceCulture);
            }
        }
        
        public static string RoutineTestStepsDosingItemName {
            get {
                return ResourceManager.GetString("RoutineTestStepsDosingItemName", resourceCulture);
            }
        }
        
        public static string RoutineTestStepsEccentricityWeightItemName {
            get {
                return ResourceManager.GetString("RoutineTestStepsEccentricityWeightItemName", resourceCulture);
            }
        }
        
        public static string RoutineTestStepsInitializationItemName {
            get {
                return ResourceManager.GetString("RoutineTestStepsInitializationItemName", resourceCulture);
            }
        }
        
        public static string RoutineTestStepSpecificationTitle {
            get {
                return ResourceManager.GetString("RoutineTestStepSpecificationTitle", resourceCulture);
            }
        }
        
        public static string RoutineTestStepsRepeatabilityWeightItemName {
            get {
                return ResourceManager.GetString("RoutineTestStepsRepeatabilityWeightItemName", resourceCulture);
            }
        }
        
        public static string RoutineTestStepsSensitivityWeightItemName {
            get {
                return ResourceManager.GetString("RoutineTestStepsSensitivityWeightItemName", resourceCulture);
            }
        }
        
        public static string RoutineTestStepsTareItemName {
            get {
                return ResourceManager.GetString("RoutineTestStepsTareItemName", resourceCulture);
            }
        }
        
        public static string RoutineTestStepsTareItemSpecification {
            get {
                return ResourceManager.GetString("RoutineTestStepsTareItemSpecification", resourceCulture);
            }
        }
        
        public static string RoutineTestStepSubstanceLabel {
            get {
                return ResourceManager.GetString("RoutineTestStepSubstanceLabel", resourceCulture);
            }
        }
        
        public static string RoutineTestStepsWorkactionCompleteTest {
            get {
                return ResourceManager.GetString("RoutineTestStepsWorkactionCompleteTest", resourceCulture);
            }
        }
        
        public static string RoutineTestStepTargetWeightLabel {
            get {
                return ResourceManager.GetString("RoutineTestStepTargetWeightLabel", resourceCulture);
            }
        }
        
        public static string RoutineTestStepWeightClassLabel {
            get {
                return ResourceManager.GetString("RoutineTestStepWeightClassLabel", resourceCulture);
            }
        }
        
        public static string RoutineTestSuccessInstruction {
            get {
                return ResourceManager.GetString("RoutineTestSuccessInstruction", resourceCulture);
            }
        }
        
        public static string RoutineTestSuccessInstructionComment {
            get {
                return ResourceManager.GetString("RoutineTestSuccessInstructionComment", resourceCulture);
            }
        }
        
        public static string RoutineTestSuccessInstructionCommentCompleteTestReference {
            get {
                return ResourceManager.GetString("RoutineTestSuccessInstructionCommentCompleteTestReference", resourceCulture);
            }
        }
        
        public static string RoutineTestSuccessInstructionWithSuppressedFinishedDialogComment {
            get {
                return ResourceManager.GetString("RoutineTestSuccessInstructionWithSuppressedFinishedDialogComment", resourceCulture);
            }
        }
        
        public static string RoutineTestTareStepInstructionComment {
            get {
                return ResourceManager.GetString("RoutineTestTareStepInstructionComment", resourceCulture);
            }
        }
        
        public static string RoutineTestTareStepPlaceContainerInstruction {
            get {
                return ResourceManager.GetString("RoutineTestTareStepPlaceContainerInstruction", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
