namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {
        
        public static string PopupTaskCompletionErrorNoLabelPrinterTitle {
            get {
                return ResourceManager.GetString("PopupTaskCompletionErrorNoLabelPrinterTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionErrorNoLabelTemplateMessage {
            get {
                return ResourceManager.GetString("PopupTaskCompletionErrorNoLabelTemplateMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionErrorNoLabelTemplateTitle {
            get {
                return ResourceManager.GetString("PopupTaskCompletionErrorNoLabelTemplateTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionErrorNoOfficePrinterTitle {
            get {
                return ResourceManager.GetString("PopupTaskCompletionErrorNoOfficePrinterTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionErrorNoPrinterMessage {
            get {
                return ResourceManager.GetString("PopupTaskCompletionErrorNoPrinterMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionErrorNoStripPrinterTitle {
            get {
                return ResourceManager.GetString("PopupTaskCompletionErrorNoStripPrinterTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionErrorNotEnoughMemoryMessage {
            get {
                return ResourceManager.GetString("PopupTaskCompletionErrorNotEnoughMemoryMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionErrorNotEnoughMemoryTitle {
            get {
                return ResourceManager.GetString("PopupTaskCompletionErrorNotEnoughMemoryTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionErrorNoUsbDevicesErrorMessage {
            get {
                return ResourceManager.GetString("PopupTaskCompletionErrorNoUsbDevicesErrorMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionErrorNoUsbDevicesErrorTitle {
            get {
                return ResourceManager.GetString("PopupTaskCompletionErrorNoUsbDevicesErrorTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionErrorPrinterOfflineMessage {
            get {
                return ResourceManager.GetString("PopupTaskCompletionErrorPrinterOfflineMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionErrorPrinterOfflineTitle {
            get {
                return ResourceManager.GetString("PopupTaskCompletionErrorPrinterOfflineTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionErrorPrinterUnknownErrorMessage {
            get {
                return ResourceManager.GetString("PopupTaskCompletionErrorPrinterUnknownErrorMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionErrorPrinterUnknownErrorTitle {
            get {
                return ResourceManager.GetString("PopupTaskCompletionErrorPrinterUnknownErrorTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionExportProtocol {
            get {
                return ResourceManager.GetString("PopupTaskCompletionExportProtocol", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionFileExportProgressMessage {
            get {
                return ResourceManager.GetString("PopupTaskCompletionFileExportProgressMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionFileExportSearchingTargetMessage {
            get {
                return ResourceManager.GetString("PopupTaskCompletionFileExportSearchingTargetMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionMessage {
            get {
                return ResourceManager.GetString("PopupTaskCompletionMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionNoFinishedProcessMessage {
            get {
                return ResourceManager.GetString("PopupTaskCompletionNoFinishedProcessMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionNoFinishedProcessTitle {
            get {
                return ResourceManager.GetString("PopupTaskCompletionNoFinishedProcessTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionNoResultsMessage {
            get {
                return ResourceManager.GetString("PopupTaskCompletionNoResultsMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionNoResultsTitle {
            get {
                return ResourceManager.GetString("PopupTaskCompletionNoResultsTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionNotAllResultsMessage {
            get {
                return ResourceManager.GetString("PopupTaskCompletionNotAllResultsMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionNotAllResultsTitle {
            get {
                return ResourceManager.GetString("PopupTaskCompletionNotAllResultsTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionPrintLabel {
            get {
                return ResourceManager.GetString("PopupTaskCompletionPrintLabel", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionPrintProgressMessage {
            get {
                return ResourceManager.GetString("PopupTaskCompletionPrintProgressMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionPrintProtocol {
            get {
                return ResourceManager.GetString("PopupTaskCompletionPrintProtocol", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionProceedingMessage {
            get {
                return ResourceManager.GetString("PopupTaskCompletionProceedingMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionRetryingMessage {
            get {
                return ResourceManager.GetString("PopupTaskCompletionRetryingMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskCompletionTitle {
            get {
                return ResourceManager.GetString("PopupTaskCompletionTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskExcludeItemMessage {
            get {
                return ResourceManager.GetString("PopupTaskExcludeItemMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskExcludeItemMessageWarning {
            get {
                return ResourceManager.GetString("PopupTaskExcludeItemMessageWarning", resourceCulture);
            }
        }
        
        public static string PopupTaskExcludeItemTitle {
            get {
                return ResourceManager.GetString("PopupTaskExcludeItemTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskManualBatchStatisticsPrintTitle {
            get {
                return ResourceManager.GetString("PopupTaskManualBatchStatisticsPrintTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskManualProtocolExportTitle {
            get {
                return ResourceManager.GetString("PopupTaskManualProtocolExportTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskManualProtocolPrintTitle {
            get {
                return ResourceManager.GetString("PopupTaskManualProtocolPrintTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskManualTaskLabelPrintTitle {
            get {
                return ResourceManager.GetString("PopupTaskManualTaskLabelPrintTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskMoreActionsAlibiMemoryRetentionPeriod {
            get {
                return ResourceManager.GetString("PopupTaskMoreActionsAlibiMemoryRetentionPeriod", resourceCulture);
            }
        }
        
        public static string PopupTaskMoreActionsChangeDisplayUnit {
            get {
                return ResourceManager.GetString("PopupTaskMoreActionsChangeDisplayUnit", resourceCulture);
            }
        }
        
        public static string PopupTaskMoreActionsChangeInfoUnit {
            get {
                return ResourceManager.GetString("PopupTaskMoreActionsChangeInfoUnit", resourceCulture);
            }
        }
        
        public static string PopupTaskMoreActionsConfigureTare {
            get {
                return ResourceManager.GetString("PopupTaskMoreActionsConfigureTare", resourceCulture);
            }
        }
        
        public static string PopupTaskMoreActionsConfigureZero {
            get {
                return ResourceManager.GetString("PopupTaskMoreActionsConfigureZero", resourceCulture);
            }
        }
        
        public static string PopupTaskMoreActionsDeleteAllAlibiMemoryRecords {
            get {
                return ResourceManager.GetString("PopupTaskMoreActionsDeleteAllAlibiMemoryRecords", resourceCulture);
            }
        }
        
        public static string PopupTaskMoreActionsManageDosingHeadData {
            get {
                return ResourceManager.GetString("PopupTaskMoreActionsManageDosingHeadData", resourceCulture);
            }
        }
        
        public static string PopupTaskMoreActionsPurgeLiquidDosingHead {
            get {
                return ResourceManager.GetString("PopupTaskMoreActionsPurgeLiquidDosingHead", resourceCulture);
            }
        }
        
        public static string PopupTaskMoreActionsSaveAsMethodWithPredefinedItems {
            get {
                return ResourceManager.GetString("PopupTaskMoreActionsSaveAsMethodWithPredefinedItems", resourceCulture);
            }
        }
        
        public static string PopupTaskMoreActionsShowAlibiMemoryStatus {
            get {
                return ResourceManager.GetString("PopupTaskMoreActionsShowAlibiMemoryStatus", resourceCulture);
            }
        }
        
        public static string PopupTaskMoreActionsStartAdjustment {
            get {
                return ResourceManager.GetString("PopupTaskMoreActionsStartAdjustment", resourceCulture);
            }
        }
        
        public static string PopupTaskResetStatisticsMessage {
            get {
                return ResourceManager.GetString("PopupTaskResetStatisticsMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskResetStatisticsTitle {
            get {
                return ResourceManager.GetString("PopupTaskResetStatisticsTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskSaveAsMessage {
            get {
                return ResourceManager.GetString("PopupTaskSaveAsMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskSaveAsMethodName {
            get {
                return ResourceManager.GetString("PopupTaskSaveAsMethodName", resourceCulture);
            }
        }
        
        public static string PopupTaskSaveAsMethodNameInvalidMessage {
            get {
                return ResourceManager.GetString("PopupTaskSaveAsMethodNameInvalidMessage", resourceCulture);
            }
        }
        
        public static string PopupTaskSaveAsTitle {
            get {
                return ResourceManager.GetString("PopupTaskSaveAsTitle", resourceCulture);
            }
        }
        
        public static string PopupTasksListCancelMessage {
            get {
                return ResourceManager.GetString("PopupTasksListCancelMessage", resourceCulture);
            }
        }
        
        public static string PopupTasksListCancelMessageDetails {
            get {
                return ResourceManager.GetString("PopupTasksListCancelMessageDetails", resourceCulture);
            }
        }
        
        public static string PopupTasksListCancelMessageWarning {
            get {
                return ResourceManager.GetString("PopupTasksListCancelMessageWarning", resourceCulture);
            }
        }
        
        public static string PopupTasksListCancelTitle {
            get {
                return ResourceManager.GetString("PopupTasksListCancelTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskStatisticsTaskCompleteLine1Message {
            get {
                return ResourceManager.GetString("PopupTaskStatisticsTaskCompleteLine1Message", resourceCulture);
            }
        }
        
        public static string PopupTaskStatisticsTaskCompleteLine2Message {
            get {
                return ResourceManager.GetString("PopupTaskStatisticsTaskCompleteLine2Message", resourceCulture);
            }
        }
        
        public static string PopupTaskStatisticsTaskCompleteTitle {
            get {
                return ResourceManager.GetString("PopupTaskStatisticsTaskCompleteTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskTareConfigurationAutomaticTareThreshold {
            get {
                return ResourceManager.GetString("PopupTaskTareConfigurationAutomaticTareThreshold", resourceCulture);
            }
        }
        
        public static string PopupTaskTareConfigurationPreTareValue {
            get {
                return ResourceManager.GetString("PopupTaskTareConfigurationPreTareValue", resourceCulture);
            }
        }
        
        public static string PopupTaskTareConfigurationTareMode {
            get {
                return ResourceManager.GetString("PopupTaskTareConfigurationTareMode", resourceCulture);
            }
        }
        
        public static string PopupTaskTareConfigurationTitle {
            get {
                return ResourceManager.GetString("PopupTaskTareConfigurationTitle", resourceCulture);
            }
        }
        
        public static string PopupTaskZeroConfigurationAutomaticZero {
            get {
                return ResourceManager.GetString("PopupTaskZeroConfigurationAutomaticZero", resourceCulture);
            }
        }
        
        public static string PopupTaskZeroConfigurationAutomaticZeroThreshold {
            get {
                return ResourceManager.GetString("PopupTaskZeroConfigurationAutomaticZeroThreshold", resourceCulture);
            }
        }
        
        public static string PopupTaskZeroConfigurationTitle {
            get {
                return ResourceManager.GetString("PopupTaskZeroConfigurationTitle", resourceCulture);
            }
        }
        
        public static string PopupTestAutomaticFeederDisconnected {
            get {
                return ResourceManager.GetString("PopupTestAutomaticFeederDisconnected", resourceCulture);
            }
        }
        
        public static string PopupTestAutomaticFeederProgressMessage {
            get {
                return ResourceManager.GetString("PopupTestAutomaticFeederProgressMessage", resourceCulture);
            }
        }
        
        public static string PopupTestAutomaticFeederSuccessful {
            get {
                return ResourceManager.GetString("PopupTestAutomaticFeederSuccessful", resourceCulture);
            }
        }
        
        public static string PopupTestAutomaticFeederTimeout {
            get {
                return ResourceManager.GetString("PopupTestAutomaticFeederTimeout", resourceCulture);
            }
        }
        
        public static string PopupTestAutomaticFeederTitle {
            get {
                return ResourceManager.GetString("PopupTestAutomaticFeederTitle", resourceCulture);
            }
        }
        
        public static string PopupTestOrAdjustmentCompletionCombinedWeightTypeText {
            get {
                return ResourceManager.GetString("PopupTestOrAdjustmentCompletionCombinedWeightTypeText", resourceCulture);
            }
        }
        
        public static string PopupTestOrAdjustmentCompletionWeightTypeLabel {
            get {
                return ResourceManager.GetString("PopupTestOrAdjustmentCompletionWeightTypeLabel", resourceCulture);
            }
        }
        
        public static string PopupToleranceProfileAndDisplayUnitSelectionViewTitle {
            get {
                return ResourceManager.GetString("PopupToleranceProfileAndDisplayUnitSelectionViewTitle", resourceCulture);
            }
        }
        
        public static string PopupTolerancesMustBeInRangeMessage {
            get {
                return ResourceManager.GetString("PopupTolerancesMustBeInRangeMessage", resourceCulture);
            }
        }
        
        public static string PopupUnblockViewQuestion {
            get {
                return ResourceManager.GetString("PopupUnblockViewQuestion", resourceCulture);
            }
        }
        
        public static string PopupUnblockViewReasonBlockedAdjustmentFailed {
            get {
                return ResourceManager.GetString("PopupUnblockViewReasonBlockedAdjustmentFailed", resourceCulture);
            }
        }
        
        public static string PopupUnblockViewReasonBlockedCalibrationExpired {
            get {
                return ResourceManager.GetString("PopupUnblockViewReasonBlockedCalibrationExpired", resourceCulture);
            }
        }
        
        public static string PopupUnblockViewReasonBlockedManually {
            get {
                return ResourceManager.GetString("PopupUnblockViewReasonBlockedManually", resourceCulture);
            }
        }
        
        public static string PopupUnblockViewReasonBlockedTestFailed {
            get {
                return ResourceManager.GetString("PopupUnblockViewReasonBlockedTestFailed", resourceCulture);
            }
        }
        
        public static string PopupUnblockViewReasonMessage {
            get {
                return ResourceManager.GetString("PopupUnblockViewReasonMessage", resourceCulture);
            }
        }
        
        public static string PopupUnblockViewTitle {
            get {
                return ResourceManager.GetString("PopupUnblockViewTitle", resourceCulture);
            }
        }
        
        public static string PopupUsbPeripheralWizardAddPeripheralAlreadyAddedMessageBoxContent {
            get {
                return ResourceManager.GetString("PopupUsbPeripheralWizardAddPeripheralAlreadyAddedMessageBoxContent", resourceCulture);
            }
        }
        
        public static string PopupUsbPeripheralWizardAddPeripheralAlreadyAddedMessageBoxContentDevicesPrintersReference {
            get {
                return ResourceManager.GetString("PopupUsbPeripheralWizardAddPeripheralAlreadyAddedMessageBoxContentDevicesPrintersRef" +
                        "erence", resourceCulture);
            }
        }
        
        public static string PopupUsbPeripheralWizardAddPeripheralAlreadyAddedMessageBoxContentSettingsReference {
            get {
                return ResourceManager.GetString("PopupUsbPeripheralWizardAddPeripheralAlreadyAddedMessageBoxContentSettingsReference" +
                        "", resourceCulture);
            }
        }
        
        public static string PopupUsbPeripheralWizardAddPeripheralMessage {
            get {
                return ResourceManager.GetString("PopupUsbPeripheralWizardAddPeripheralMessage", resourceCulture);
            }
        }
        
        public static string PopupUsbPeripheralWizardAddPeripheralWorkActionTools {
            get {
                return ResourceManager.GetString("PopupUsbPeripheralWizardAddPeripheralWorkActionTools", resourceCulture);
            }
        }
        
        public static string PopupWebServiceCertificateFileConfigurationTitle {
            get {
                return ResourceManager.GetString("PopupWebServiceCertificateFileConfigurationTitle", resourceCulture);
            }
        }
        
        public static string PopupWebServiceCertificateFileCorruptMessage {
            get {
                return ResourceManager.GetString("PopupWebServiceCertificateFileCorruptMessage", resourceCulture);
            }
        }
        
        public static string PopupWebServiceCertificateFileDeleteQuestion {
            get {
                return ResourceManager.GetString("PopupWebServiceCertificateFileDeleteQuestion", resourceCulture);
            }
        }
        
        public static string PopupWebServiceCertificateFileDeleteTitle {
            get {
                return ResourceManager.GetString("PopupWebServiceCertificateFileDeleteTitle", resourceCulture);
            }
        }
        
        public static string PopupWebServiceCertificateFileTitle {
            get {
                return ResourceManager.GetString("PopupWebServiceCertificateFileTitle", resourceCulture);
            }
        }
        
        public static string PopupWebServicesDeleteCertificateFileFailedPopupMessage {
            get {
                return ResourceManager.GetString("PopupWebServicesDeleteCertificateFileFailedPopupMessage", resourceCulture);
            }
        }
        
        public static string PopupWebServicesSaveCertificateFileFailedPopupMessage {
            get {
                return ResourceManager.GetString("PopupWebServicesSaveCertificateFileFailedPopupMessage", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorBelowMinWeigh {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorBelowMinWeigh", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorCalculated {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorCalculated", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorCalibrationExpired {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorCalibrationExpired", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorCoachText {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorCoachText", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorDefaultCalibrationExpired {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorDefaultCalibrationExpired", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorDescriptionBelowMinWeigh {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorDescriptionBelowMinWeigh", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorDescriptionCalibrationExpired {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorDescriptionCalibrationExpired", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorDescriptionCalibrationInvalidated {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorDescriptionCalibrationInvalidated", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorDescriptionDefaultCalibrationExpired {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorDescriptionDefaultCalibrationExpired", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorDescriptionInternalAdjustmentDue {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorDescriptionInternalAdjustmentDue", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorDescriptionInternalAdjustmentNeverExecuted {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorDescriptionInternalAdjustmentNeverExecuted", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorDescriptionOverload {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorDescriptionOverload", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorDescriptionToleranceProfileNotGwp {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorDescriptionToleranceProfileNotGwp", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorDescriptionUnderload {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorDescriptionUnderload", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorElectrostaticChargeFound {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorElectrostaticChargeFound", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorElectrostaticChargeNotFound {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorElectrostaticChargeNotFound", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorElectrostaticDetecting {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorElectrostaticDetecting", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorElectrostaticDetectionError {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorElectrostaticDetectionError", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorElectrostaticDischarging {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorElectrostaticDischarging", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorElectrostaticDischargingInternal {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorElectrostaticDischargingInternal", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorGwpBalanceInvalid {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorGwpBalanceInvalid", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorGwpWeightInvalid {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorGwpWeightInvalid", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorGwpWeightPotentiallyValid {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorGwpWeightPotentiallyValid", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorOverload {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorOverload", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorPretared_FixedText_LFT {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorPretared_FixedText_LFT", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorTared {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorTared", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorTitle {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorTitle", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorToleranceProfileNotGwp {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorToleranceProfileNotGwp", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorUnderload {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorUnderload", resourceCulture);
            }
        }
        
        public static string PopupWeighingIndicatorUnstable {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorUnstable", resourceCulture);
            }
        }
        
        public static string PopupWeighingProcessErrorAutoResultTriggerMessage {
            get {
                return ResourceManager.GetString("PopupWeighingProcessErrorAutoResultTriggerMessage", resourceCulture);
            }
        }
        
        public static string PopupWeighingProcessErrorExternalDeviceConnectionMessage {
            get {
                return ResourceManager.GetString("PopupWeighingProcessErrorExternalDeviceConnectionMessage", resourceCulture);
            }
        }
        
        public static string PopupWeighingProcessErrorExternalDeviceStateMessage {
            get {
                return ResourceManager.GetString("PopupWeighingProcessErrorExternalDeviceStateMessage", resourceCulture);
            }
        }
        
        public static string PopupWeighingProcessErrorResultCreationMessage {
            get {
                return ResourceManager.GetString("PopupWeighingProcessErrorResultCreationMessage", resourceCulture);
            }
        }
        
        public static string PopupWeighingProcessErrorTareExecutionMessage {
            get {
                return ResourceManager.GetString("PopupWeighingProcessErrorTareExecutionMessage", resourceCulture);
            }
        }
        
        public static string PopupWeighingProcessErrorTitle {
            get {
                return ResourceManager.GetString("PopupWeighingProcessErrorTitle", resourceCulture);
            }
        }
        
        public static string PopupWeighingProcessTaskHasResultsMessage {
            get {
                return ResourceManager.GetString("PopupWeighingProcessTaskHasResultsMessage", resourceCulture);
            }
        }
        
        public static string PopupWeighingProcessTaskHasResultsTitle {
            get {
                return ResourceManager.GetString("PopupWeighingProcessTaskHasResultsTitle", resourceCulture);
            }
        }
        
        public static string PowderDosingTestBalanceBlockedMessageBoxMessage {
            get {
                return ResourceManager.GetString("PowderDosingTestBalanceBlockedMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string PowderDosingTestCanceledDueToHeadRemoveMessageBoxMessage {
            get {
                return ResourceManager.GetString("PowderDosingTestCanceledDueToHeadRemoveMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string PowderDosingTestCannotBePerformedMessageBoxTitle {
            get {
                return ResourceManager.GetString("PowderDosingTestCannotBePerformedMessageBoxTitle", resourceCulture);
            }
        }
        
        public static string PowderDosingTestFinishPendingWorkMessageBoxMessage {
            get {
                return ResourceManager.GetString("PowderDosingTestFinishPendingWorkMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string PowderDosingTestNotExecutedMessageBoxMessage {
            get {
                return ResourceManager.GetString("PowderDosingTestNotExecutedMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string PowderDosingTestOnLoginMessageBoxMessage {
            get {
                return ResourceManager.GetString("PowderDosingTestOnLoginMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string PowderDosingTestServiceModeMessageBoxMessage {
            get {
                return ResourceManager.GetString("PowderDosingTestServiceModeMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string PowderTestHeadDetectedMessageBoxTitle {
            get {
                return ResourceManager.GetString("PowderTestHeadDetectedMessageBoxTitle", resourceCulture);
            }
        }
        
        public static string PressureHoldDurationSuffix {
            get {
                return ResourceManager.GetString("PressureHoldDurationSuffix", resourceCulture);
            }
        }
        
        public static string PrintBatchStatisticsCancelingMessage {
            get {
                return ResourceManager.GetString("PrintBatchStatisticsCancelingMessage", resourceCulture);
            }
        }
        
        public static string PrintBatchStatisticsErrorNoOfficePrinterTitle {
            get {
                return ResourceManager.GetString("PrintBatchStatisticsErrorNoOfficePrinterTitle", resourceCulture);
            }
        }
        
        public static string PrintBatchStatisticsErrorNoPrinterMessage {
            get {
                return ResourceManager.GetString("PrintBatchStatisticsErrorNoPrinterMessage", resourceCulture);
            }
        }
        
        public static string PrintBatchStatisticsErrorNoStripPrinterTitle {
            get {
                return ResourceManager.GetString("PrintBatchStatisticsErrorNoStripPrinterTitle", resourceCulture);
            }
        }
        
        public static string PrintBatchStatisticsErrorPrinterOfflineMessage {
            get {
                return ResourceManager.GetString("PrintBatchStatisticsErrorPrinterOfflineMessage", resourceCulture);
            }
        }
        
        public static string PrintBatchStatisticsErrorPrinterOfflineTitle {
            get {
                return ResourceManager.GetString("PrintBatchStatisticsErrorPrinterOfflineTitle", resourceCulture);
            }
        }
        
        public static string PrintBatchStatisticsErrorPrinterUnknownErrorMessage {
            get {
                return ResourceManager.GetString("PrintBatchStatisticsErrorPrinterUnknownErrorMessage", resourceCulture);
            }
        }
        
        public static string PrintBatchStatisticsErrorPrinterUnknownErrorTitle {
            get {
                return ResourceManager.GetString("PrintBatchStatisticsErrorPrinterUnknownErrorTitle", resourceCulture);
            }
        }
        
        public static string PrintBatchStatisticsPrintProgressMessage {
            get {
                return ResourceManager.GetString("PrintBatchStatisticsPrintProgressMessage", resourceCulture);
            }
        }
        
        public static string PrintBatchStatisticsProceedingMessage {
            get {
                return ResourceManager.GetString("PrintBatchStatisticsProceedingMessage", resourceCulture);
            }
        }
        
        public static string PrintBatchStatisticsRetryingMessage {
            get {
                return ResourceManager.GetString("PrintBatchStatisticsRetryingMessage", resourceCulture);
            }
        }
        
        public static string PrintDosingHeadDataCancelingMessage {
            get {
                return ResourceManager.GetString("PrintDosingHeadDataCancelingMessage", resourceCulture);
            }
        }
        
        public static string PrintDosingHeadDataErrorNoLabelPrinterTitle {
            get {
                return ResourceManager.GetString("PrintDosingHeadDataErrorNoLabelPrinterTitle", resourceCulture);
            }
        }
        
        public static string PrintDosingHeadDataErrorNoLabelTemplateMessage {
            get {
                return ResourceManager.GetString("PrintDosingHeadDataErrorNoLabelTemplateMessage", resourceCulture);
            }
        }
        
        public static string PrintDosingHeadDataErrorNoLabelTemplateTitle {
            get {
                return ResourceManager.GetString("PrintDosingHeadDataErrorNoLabelTemplateTitle", resourceCulture);
            }
        }
        
        public static string PrintDosingHeadDataErrorNoPrinterMessage {
            get {
                return ResourceManager.GetString("PrintDosingHeadDataErrorNoPrinterMessage", resourceCulture);
            }
        }
        
        public static string PrintDosingHeadDataErrorNoStripPrinterTitle {
            get {
                return ResourceManager.GetString("PrintDosingHeadDataErrorNoStripPrinterTitle", resourceCulture);
            }
        }
    }
}
