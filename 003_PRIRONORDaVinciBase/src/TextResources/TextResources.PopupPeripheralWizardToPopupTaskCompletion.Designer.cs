namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {
        
        public static string PopupPeripheralWizardConnectionSelectionBluetoothConnection {
            get {
                return ResourceManager.GetString("PopupPeripheralWizardConnectionSelectionBluetoothConnection", resourceCulture);
            }
        }
        
        public static string PopupPeripheralWizardConnectionSelectionUsbConnection {
            get {
                return ResourceManager.GetString("PopupPeripheralWizardConnectionSelectionUsbConnection", resourceCulture);
            }
        }
        
        public static string PopupPeripheralWizardConnectionSelectionViewMessage {
            get {
                return ResourceManager.GetString("PopupPeripheralWizardConnectionSelectionViewMessage", resourceCulture);
            }
        }
        
        public static string PopupPowderDosingTestIgnoreInitialDosingMessageBoxMessage {
            get {
                return ResourceManager.GetString("PopupPowderDosingTestIgnoreInitialDosingMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string PopupPowderDosingTestIgnoreInitialDosingMessageBoxTitle {
            get {
                return ResourceManager.GetString("PopupPowderDosingTestIgnoreInitialDosingMessageBoxTitle", resourceCulture);
            }
        }
        
        public static string PopupPretareResetFailedMessage_FixedText_LFT {
            get {
                return ResourceManager.GetString("PopupPretareResetFailedMessage_FixedText_LFT", resourceCulture);
            }
        }
        
        public static string PopupPretareResetFailedTitle_FixedText_LFT {
            get {
                return ResourceManager.GetString("PopupPretareResetFailedTitle_FixedText_LFT", resourceCulture);
            }
        }
        
        public static string PopupProcessStopMessage {
            get {
                return ResourceManager.GetString("PopupProcessStopMessage", resourceCulture);
            }
        }
        
        public static string PopupProcessStopMessageWarning {
            get {
                return ResourceManager.GetString("PopupProcessStopMessageWarning", resourceCulture);
            }
        }
        
        public static string PopupProcessStopTitle {
            get {
                return ResourceManager.GetString("PopupProcessStopTitle", resourceCulture);
            }
        }
        
        public static string PopupPurgeNotPossibleDueToCorruptDosingHeadDataContent {
            get {
                return ResourceManager.GetString("PopupPurgeNotPossibleDueToCorruptDosingHeadDataContent", resourceCulture);
            }
        }
        
        public static string PopupPurgeNotPossibleDueToIncompatibleDataVersionContent {
            get {
                return ResourceManager.GetString("PopupPurgeNotPossibleDueToIncompatibleDataVersionContent", resourceCulture);
            }
        }
        
        public static string PopupPurgeNotPossibleDueToInvalidDosingHeadDataContent {
            get {
                return ResourceManager.GetString("PopupPurgeNotPossibleDueToInvalidDosingHeadDataContent", resourceCulture);
            }
        }
        
        public static string PopupPurgeNotPossibleDueToInvalidDosingHeadFormatContent {
            get {
                return ResourceManager.GetString("PopupPurgeNotPossibleDueToInvalidDosingHeadFormatContent", resourceCulture);
            }
        }
        
        public static string PopupPurgeNotPossibleDueToRfidErrorContent1 {
            get {
                return ResourceManager.GetString("PopupPurgeNotPossibleDueToRfidErrorContent1", resourceCulture);
            }
        }
        
        public static string PopupPurgeNotPossibleDueToRfidErrorContent2 {
            get {
                return ResourceManager.GetString("PopupPurgeNotPossibleDueToRfidErrorContent2", resourceCulture);
            }
        }
        
        public static string PopupPurgeNotPossibleTitle {
            get {
                return ResourceManager.GetString("PopupPurgeNotPossibleTitle", resourceCulture);
            }
        }
        
        public static string PopupQuantosModuleNotAvailableDetails {
            get {
                return ResourceManager.GetString("PopupQuantosModuleNotAvailableDetails", resourceCulture);
            }
        }
        
        public static string PopupQuantosModuleNotAvailableMessage {
            get {
                return ResourceManager.GetString("PopupQuantosModuleNotAvailableMessage", resourceCulture);
            }
        }
        
        public static string PopupQuantosModuleNotAvailableTitle {
            get {
                return ResourceManager.GetString("PopupQuantosModuleNotAvailableTitle", resourceCulture);
            }
        }
        
        public static string PopupResultCreationNotAllowedMessage {
            get {
                return ResourceManager.GetString("PopupResultCreationNotAllowedMessage", resourceCulture);
            }
        }
        
        public static string PopupResultCreationNotAllowedTitle {
            get {
                return ResourceManager.GetString("PopupResultCreationNotAllowedTitle", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestApproachingNotificationDescription {
            get {
                return ResourceManager.GetString("PopupRoutineTestApproachingNotificationDescription", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestApproachingNotificationLoginScreenDescription {
            get {
                return ResourceManager.GetString("PopupRoutineTestApproachingNotificationLoginScreenDescription", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestBlockMessage {
            get {
                return ResourceManager.GetString("PopupRoutineTestBlockMessage", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestBlockTitle {
            get {
                return ResourceManager.GetString("PopupRoutineTestBlockTitle", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCancelRequestedMessage {
            get {
                return ResourceManager.GetString("PopupRoutineTestCancelRequestedMessage", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCancelRequestedMessageForcedBlocking {
            get {
                return ResourceManager.GetString("PopupRoutineTestCancelRequestedMessageForcedBlocking", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCancelRequestedTitle {
            get {
                return ResourceManager.GetString("PopupRoutineTestCancelRequestedTitle", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCancelRequestedWarningForcedBlocking {
            get {
                return ResourceManager.GetString("PopupRoutineTestCancelRequestedWarningForcedBlocking", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCannotStartBusyMessage {
            get {
                return ResourceManager.GetString("PopupRoutineTestCannotStartBusyMessage", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCannotStartBusyTitle {
            get {
                return ResourceManager.GetString("PopupRoutineTestCannotStartBusyTitle", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionActualWeightLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionActualWeightLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionAverageDosingTimeLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionAverageDosingTimeLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionAverageLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionAverageLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionCenterDeviationLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionCenterDeviationLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionCertificateDateLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionCertificateDateLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionCertificateIdLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionCertificateIdLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionCombinedWeightClassLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionCombinedWeightClassLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionCountLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionCountLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionDosingHeadIdLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionDosingHeadIdLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionDosingHeadTypeLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionDosingHeadTypeLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionDosingTimeLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionDosingTimeLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionDosingToleranceStateLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionDosingToleranceStateLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionErrorLimitLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionErrorLimitLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionLevelingAtTestStartLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionLevelingAtTestStartLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionLevelingNo {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionLevelingNo", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionLevelingOk {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionLevelingOk", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionMaximumLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionMaximumLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionMinimumLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionMinimumLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionMinTareWeightLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionMinTareWeightLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionNetWeightLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionNetWeightLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionNextCalibrationDateLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionNextCalibrationDateLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionPowderDosingTestDosingHeadIdLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionPowderDosingTestDosingHeadIdLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionPowderDosingTestDosingHeadTypeLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionPowderDosingTestDosingHeadTypeLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionPowderDosingTestDosingTimeLimitLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionPowderDosingTestDosingTimeLimitLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionPowderDosingTestStandardDeviationLimitLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionPowderDosingTestStandardDeviationLimitLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionPowderDosingTestSubstanceLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionPowderDosingTestSubstanceLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionPowderDosingTestTargetWeightLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionPowderDosingTestTargetWeightLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionPowderDosingTestToleranceLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionPowderDosingTestToleranceLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionPreparationInstructionsConfirmed {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionPreparationInstructionsConfirmed", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionPreparationInstructionsLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionPreparationInstructionsLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionPreparationInstructionsNotShown {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionPreparationInstructionsNotShown", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionResultIdLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionResultIdLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionStandardDeviationLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionStandardDeviationLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionStepDosingTimeLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionStepDosingTimeLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionStepLevelLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionStepLevelLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionStepNetWeightLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionStepNetWeightLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionStepResultError {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionStepResultError", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionStepResultLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionStepResultLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionStepResultOk {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionStepResultOk", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionStepResultWarning {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionStepResultWarning", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionStepToleranceStateLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionStepToleranceStateLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionTareNameLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionTareNameLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionTareWeightLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionTareWeightLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionTemperatureLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionTemperatureLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionTestEndLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionTestEndLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionTestFailureMessage {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionTestFailureMessage", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionTestNameLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionTestNameLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionTestPassedWithWarningMessage {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionTestPassedWithWarningMessage", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionTestResultCanceled {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionTestResultCanceled", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionTestResultFailed {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionTestResultFailed", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionTestResultLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionTestResultLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionTestResultOk {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionTestResultOk", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionTestResultOkWithWarning {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionTestResultOkWithWarning", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionTestStartLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionTestStartLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionTestSuccessMessage {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionTestSuccessMessage", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionTestTriggerLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionTestTriggerLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionTestTypeLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionTestTypeLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionTestWeightLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionTestWeightLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionTitle {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionTitle", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionTriggerAutomatic {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionTriggerAutomatic", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionTriggerManual {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionTriggerManual", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionUserNameLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionUserNameLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionWarningLimitLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionWarningLimitLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionWeightClassLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionWeightClassLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionWeightDeviationLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionWeightDeviationLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionWeightIdLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionWeightIdLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionWeightLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionWeightLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionWeightSetIdLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionWeightSetIdLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionWorkactionFinish {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionWorkactionFinish", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestCompletionZeroLabel {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionZeroLabel", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestDueNotificationBlockDescription {
            get {
                return ResourceManager.GetString("PopupRoutineTestDueNotificationBlockDescription", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestDueNotificationLoginScreenDescription {
            get {
                return ResourceManager.GetString("PopupRoutineTestDueNotificationLoginScreenDescription", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestDueNotificationNoBlockDescription {
            get {
                return ResourceManager.GetString("PopupRoutineTestDueNotificationNoBlockDescription", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestDueNotificationNoPermission {
            get {
                return ResourceManager.GetString("PopupRoutineTestDueNotificationNoPermission", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestFailedGwpTestDescription {
            get {
                return ResourceManager.GetString("PopupRoutineTestFailedGwpTestDescription", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestFailedNotificationTitle {
            get {
                return ResourceManager.GetString("PopupRoutineTestFailedNotificationTitle", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestFailedTestDescription {
            get {
                return ResourceManager.GetString("PopupRoutineTestFailedTestDescription", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestNoMatchingWeightAndCancelMessage {
            get {
                return ResourceManager.GetString("PopupRoutineTestNoMatchingWeightAndCancelMessage", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestNoMatchingWeightMessage {
            get {
                return ResourceManager.GetString("PopupRoutineTestNoMatchingWeightMessage", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestNoMatchingWeightTitle {
            get {
                return ResourceManager.GetString("PopupRoutineTestNoMatchingWeightTitle", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestNotExecutedNotificationDescription {
            get {
                return ResourceManager.GetString("PopupRoutineTestNotExecutedNotificationDescription", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestNotExecutedNotificationTitle {
            get {
                return ResourceManager.GetString("PopupRoutineTestNotExecutedNotificationTitle", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestNotificationLastExecution {
            get {
                return ResourceManager.GetString("PopupRoutineTestNotificationLastExecution", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestNotificationTestFrequency {
            get {
                return ResourceManager.GetString("PopupRoutineTestNotificationTestFrequency", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestNotificationTestName {
            get {
                return ResourceManager.GetString("PopupRoutineTestNotificationTestName", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestNotificationTitle {
            get {
                return ResourceManager.GetString("PopupRoutineTestNotificationTitle", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestNotificationWorkActionBlockBalance {
            get {
                return ResourceManager.GetString("PopupRoutineTestNotificationWorkActionBlockBalance", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestNotificationWorkActionLogOff {
            get {
                return ResourceManager.GetString("PopupRoutineTestNotificationWorkActionLogOff", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestNotificationWorkActionPostponeTest {
            get {
                return ResourceManager.GetString("PopupRoutineTestNotificationWorkActionPostponeTest", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestNotificationWorkActionSkipTest {
            get {
                return ResourceManager.GetString("PopupRoutineTestNotificationWorkActionSkipTest", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestNotificationWorkActionStartTest {
            get {
                return ResourceManager.GetString("PopupRoutineTestNotificationWorkActionStartTest", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestRetryOrBlockMessageMultipleRetries {
            get {
                return ResourceManager.GetString("PopupRoutineTestRetryOrBlockMessageMultipleRetries", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestRetryOrBlockMessageSingleRetry {
            get {
                return ResourceManager.GetString("PopupRoutineTestRetryOrBlockMessageSingleRetry", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestRetryOrBlockTitle {
            get {
                return ResourceManager.GetString("PopupRoutineTestRetryOrBlockTitle", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestWorkactionBlockBalance {
            get {
                return ResourceManager.GetString("PopupRoutineTestWorkactionBlockBalance", resourceCulture);
            }
        }
        
        public static string PopupRoutineTestWorkactionRetryTest {
            get {
                return ResourceManager.GetString("PopupRoutineTestWorkactionRetryTest", resourceCulture);
            }
        }
        
        public static string PopupSampleChangerProcessSpilloverWarningExcludeVesselsMessage {
            get {
                return ResourceManager.GetString("PopupSampleChangerProcessSpilloverWarningExcludeVesselsMessage", resourceCulture);
            }
        }
        
        public static string PopupSampleChangerProcessSpilloverWarningMessage {
            get {
                return ResourceManager.GetString("PopupSampleChangerProcessSpilloverWarningMessage", resourceCulture);
            }
        }
        
        public static string PopupSampleChangerProcessSpilloverWarningTaskPausedMessage {
            get {
                return ResourceManager.GetString("PopupSampleChangerProcessSpilloverWarningTaskPausedMessage", resourceCulture);
            }
        }
        
        public static string PopupSampleChangerProcessSpilloverWarningTitle {
            get {
                return ResourceManager.GetString("PopupSampleChangerProcessSpilloverWarningTitle", resourceCulture);
            }
        }
        
        public static string PopupSaveWebServiceCertificateFileTitle {
            get {
                return ResourceManager.GetString("PopupSaveWebServiceCertificateFileTitle", resourceCulture);
            }
        }
        
        public static string PopupSystemMessageSummaryTitle {
            get {
                return ResourceManager.GetString("PopupSystemMessageSummaryTitle", resourceCulture);
            }
        }
        
        public static string PopupSystemSettingsActivateUserManagementMessage {
            get {
                return ResourceManager.GetString("PopupSystemSettingsActivateUserManagementMessage", resourceCulture);
            }
        }
        
        public static string PopupSystemSettingsActivateUserManagementTitle {
            get {
                return ResourceManager.GetString("PopupSystemSettingsActivateUserManagementTitle", resourceCulture);
            }
        }
        
        public static string PopupSystemSettingsDeactivateGwpMessage {
            get {
                return ResourceManager.GetString("PopupSystemSettingsDeactivateGwpMessage", resourceCulture);
            }
        }
        
        public static string PopupSystemSettingsDeactivateGwpTitle {
            get {
                return ResourceManager.GetString("PopupSystemSettingsDeactivateGwpTitle", resourceCulture);
            }
        }
        
        public static string PopupSystemSettingsDeactivateUserManagementMessage {
            get {
                return ResourceManager.GetString("PopupSystemSettingsDeactivateUserManagementMessage", resourceCulture);
            }
        }
        
        public static string PopupSystemSettingsDeactivateUserManagementTitle {
            get {
                return ResourceManager.GetString("PopupSystemSettingsDeactivateUserManagementTitle", resourceCulture);
            }
        }
        
        public static string PopupSystemSettingsGryphon4100BarcodeViewMessage {
            get {
                return ResourceManager.GetString("PopupSystemSettingsGryphon4100BarcodeViewMessage", resourceCulture);
            }
        }
        
        public static string PopupSystemSettingsGryphon4100BarcodeViewTitle {
            get {
                return ResourceManager.GetString("PopupSystemSettingsGryphon4100BarcodeViewTitle", resourceCulture);
            }
        }
        
        public static string PopupSystemSettingsSetAdminPasswordTitle {
            get {
                return ResourceManager.GetString("PopupSystemSettingsSetAdminPasswordTitle", resourceCulture);
            }
        }
        
        public static string PopupSystemSettingsSetUnblockPasswordTitle {
            get {
                return ResourceManager.GetString("PopupSystemSettingsSetUnblockPasswordTitle", resourceCulture);
            }
        }
        
        public static string PopupTareStartFailedMessage {
            get {
                return ResourceManager.GetString("PopupTareStartFailedMessage", resourceCulture);
            }
        }
        
        public static string PopupTareStartFailedTitle {
            get {
                return ResourceManager.GetString("PopupTareStartFailedTitle", resourceCulture);
            }
        }
        
        public static string PopupTargetMustBeInRangeMessage {
            get {
                return ResourceManager.GetString("PopupTargetMustBeInRangeMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskAddResultTitle {
            get {
                return ResourceManager.GetString("PopupTaskAddResultTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskCancelCurrentSampleMessage {
            get {
                return ResourceManager.GetString("PopupTaskCancelCurrentSampleMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskCancelCurrentSampleTitle {
            get {
                return ResourceManager.GetString("PopupTaskCancelCurrentSampleTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskCancelMessage {
            get {
                return ResourceManager.GetString("PopupTaskCancelMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskCancelMessageWarning {
            get {
                return ResourceManager.GetString("PopupTaskCancelMessageWarning", resourceCulture);
            }
        }
        
        public static string PopupTaskCancelTitle {
            get {
                return ResourceManager.GetString("PopupTaskCancelTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionCancelingMessage {
            get {
                return ResourceManager.GetString("PopupTaskCompletionCancelingMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionContinueCompletePrompt {
            get {
                return ResourceManager.GetString("PopupTaskCompletionContinueCompletePrompt", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionErrorExportUnknownErrorMessage {
            get {
                return ResourceManager.GetString("PopupTaskCompletionErrorExportUnknownErrorMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionErrorExportUnknownErrorTitle {
            get {
                return ResourceManager.GetString("PopupTaskCompletionErrorExportUnknownErrorTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionErrorFileServerConnectionErrorMessage {
            get {
                return ResourceManager.GetString("PopupTaskCompletionErrorFileServerConnectionErrorMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionErrorFileServerConnectionErrorTitle {
            get {
                return ResourceManager.GetString("PopupTaskCompletionErrorFileServerConnectionErrorTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionErrorMultipleUsbDevicesErrorTitle {
            get {
                return ResourceManager.GetString("PopupTaskCompletionErrorMultipleUsbDevicesErrorTitle", resourceCulture);
            }
        }
    }
}
