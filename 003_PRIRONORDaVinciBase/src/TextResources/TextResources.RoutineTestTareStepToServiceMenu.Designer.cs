namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {
        
        public static string RoutineTestTareStepRemoveWeightInstruction {
            get {
                return ResourceManager.GetString("RoutineTestTareStepRemoveWeightInstruction", resourceCulture);
            }
        }
        
        public static string RoutineTestTareStepSpecification {
            get {
                return ResourceManager.GetString("RoutineTestTareStepSpecification", resourceCulture);
            }
        }
        
        public static string RoutineTestTareWithNameStepSpecification {
            get {
                return ResourceManager.GetString("RoutineTestTareWithNameStepSpecification", resourceCulture);
            }
        }
        
        public static string RoutineTestTypeNameARPT1 {
            get {
                return ResourceManager.GetString("RoutineTestTypeNameARPT1", resourceCulture);
            }
        }
        
        public static string RoutineTestTypeNameEC {
            get {
                return ResourceManager.GetString("RoutineTestTypeNameEC", resourceCulture);
            }
        }
        
        public static string RoutineTestTypeNamePowderdosing {
            get {
                return ResourceManager.GetString("RoutineTestTypeNamePowderdosing", resourceCulture);
            }
        }
        
        public static string RoutineTestTypeNameRP1 {
            get {
                return ResourceManager.GetString("RoutineTestTypeNameRP1", resourceCulture);
            }
        }
        
        public static string RoutineTestTypeNameRPT1 {
            get {
                return ResourceManager.GetString("RoutineTestTypeNameRPT1", resourceCulture);
            }
        }
        
        public static string RoutineTestTypeNameSE1 {
            get {
                return ResourceManager.GetString("RoutineTestTypeNameSE1", resourceCulture);
            }
        }
        
        public static string RoutineTestTypeNameSE2 {
            get {
                return ResourceManager.GetString("RoutineTestTypeNameSE2", resourceCulture);
            }
        }
        
        public static string RoutineTestTypeNameSET1 {
            get {
                return ResourceManager.GetString("RoutineTestTypeNameSET1", resourceCulture);
            }
        }
        
        public static string RoutineTestTypeNameSET2 {
            get {
                return ResourceManager.GetString("RoutineTestTypeNameSET2", resourceCulture);
            }
        }
        
        public static string RoutineTestWeightInputWizardAddNew {
            get {
                return ResourceManager.GetString("RoutineTestWeightInputWizardAddNew", resourceCulture);
            }
        }
        
        public static string RoutineTestWeightInputWizardInstructionComment {
            get {
                return ResourceManager.GetString("RoutineTestWeightInputWizardInstructionComment", resourceCulture);
            }
        }
        
        public static string RoutineTestWeightStepInstructionComment {
            get {
                return ResourceManager.GetString("RoutineTestWeightStepInstructionComment", resourceCulture);
            }
        }
        
        public static string RoutineTestZeroStepInstruction {
            get {
                return ResourceManager.GetString("RoutineTestZeroStepInstruction", resourceCulture);
            }
        }
        
        public static string RoutineTestZeroStepInstructionComment {
            get {
                return ResourceManager.GetString("RoutineTestZeroStepInstructionComment", resourceCulture);
            }
        }
        
        public static string RoutineTestZeroStepWithDosingInstruction {
            get {
                return ResourceManager.GetString("RoutineTestZeroStepWithDosingInstruction", resourceCulture);
            }
        }
        
        public static string SampleChangerAdjustAdjustingPosition {
            get {
                return ResourceManager.GetString("SampleChangerAdjustAdjustingPosition", resourceCulture);
            }
        }
        
        public static string SampleChangerAdjustAttachDosingHeadTitle {
            get {
                return ResourceManager.GetString("SampleChangerAdjustAttachDosingHeadTitle", resourceCulture);
            }
        }
        
        public static string SampleChangerAdjustCanNotBeStartedTitle {
            get {
                return ResourceManager.GetString("SampleChangerAdjustCanNotBeStartedTitle", resourceCulture);
            }
        }
        
        public static string SampleChangerAdjustCanNotBeStartedWithoutHeadMessage {
            get {
                return ResourceManager.GetString("SampleChangerAdjustCanNotBeStartedWithoutHeadMessage", resourceCulture);
            }
        }
        
        public static string SampleChangerAdjustCanNotBeStartedWithPendingWorkMessage {
            get {
                return ResourceManager.GetString("SampleChangerAdjustCanNotBeStartedWithPendingWorkMessage", resourceCulture);
            }
        }
        
        public static string SampleChangerAdjustDosingHeadPositionWorkactionLabel {
            get {
                return ResourceManager.GetString("SampleChangerAdjustDosingHeadPositionWorkactionLabel", resourceCulture);
            }
        }
        
        public static string SampleChangerAdjustFinishAdjustment {
            get {
                return ResourceManager.GetString("SampleChangerAdjustFinishAdjustment", resourceCulture);
            }
        }
        
        public static string SampleChangerAdjustInstructionAdjustPositionAndConfirmWithFinish {
            get {
                return ResourceManager.GetString("SampleChangerAdjustInstructionAdjustPositionAndConfirmWithFinish", resourceCulture);
            }
        }
        
        public static string SampleChangerAdjustInstructionAdjustPositionAndConfirmWithNext {
            get {
                return ResourceManager.GetString("SampleChangerAdjustInstructionAdjustPositionAndConfirmWithNext", resourceCulture);
            }
        }
        
        public static string SampleChangerAdjustInstructionPlaceVialAtPositionOne {
            get {
                return ResourceManager.GetString("SampleChangerAdjustInstructionPlaceVialAtPositionOne", resourceCulture);
            }
        }
        
        public static string SampleChangerAdjustInstructionRemoveServiceHead {
            get {
                return ResourceManager.GetString("SampleChangerAdjustInstructionRemoveServiceHead", resourceCulture);
            }
        }
        
        public static string SampleChangerAdjustMoveToAdjustmentPosition {
            get {
                return ResourceManager.GetString("SampleChangerAdjustMoveToAdjustmentPosition", resourceCulture);
            }
        }
        
        public static string SampleChangerAdjustMoveToTakeOutMessage {
            get {
                return ResourceManager.GetString("SampleChangerAdjustMoveToTakeOutMessage", resourceCulture);
            }
        }
        
        public static string SampleChangerAdjustTitle {
            get {
                return ResourceManager.GetString("SampleChangerAdjustTitle", resourceCulture);
            }
        }
        
        public static string SampleChangerControlDefaultTitle {
            get {
                return ResourceManager.GetString("SampleChangerControlDefaultTitle", resourceCulture);
            }
        }
        
        public static string SampleChangerControlExcludeSpilloverRiskItemsMessage {
            get {
                return ResourceManager.GetString("SampleChangerControlExcludeSpilloverRiskItemsMessage", resourceCulture);
            }
        }
        
        public static string SampleChangerControlExcludeSpilloverRiskItemsTitle {
            get {
                return ResourceManager.GetString("SampleChangerControlExcludeSpilloverRiskItemsTitle", resourceCulture);
            }
        }
        
        public static string SampleChangerControlHomePositionButtonContent {
            get {
                return ResourceManager.GetString("SampleChangerControlHomePositionButtonContent", resourceCulture);
            }
        }
        
        public static string SampleChangerControlMoveMessage {
            get {
                return ResourceManager.GetString("SampleChangerControlMoveMessage", resourceCulture);
            }
        }
        
        public static string SampleChangerControlPositionTitle {
            get {
                return ResourceManager.GetString("SampleChangerControlPositionTitle", resourceCulture);
            }
        }
        
        public static string SampleChangerControlRackTitle {
            get {
                return ResourceManager.GetString("SampleChangerControlRackTitle", resourceCulture);
            }
        }
        
        public static string SampleChangerControlRemoveButtonContent {
            get {
                return ResourceManager.GetString("SampleChangerControlRemoveButtonContent", resourceCulture);
            }
        }
        
        public static string SampleChangerControlRemoveNextTitle {
            get {
                return ResourceManager.GetString("SampleChangerControlRemoveNextTitle", resourceCulture);
            }
        }
        
        public static string SampleChangerControlRemovePreviousTitle {
            get {
                return ResourceManager.GetString("SampleChangerControlRemovePreviousTitle", resourceCulture);
            }
        }
        
        public static string SampleChangerControlRemoveVesselsTitle {
            get {
                return ResourceManager.GetString("SampleChangerControlRemoveVesselsTitle", resourceCulture);
            }
        }
        
        public static string SampleChangerControlReplaceVesselsTitle {
            get {
                return ResourceManager.GetString("SampleChangerControlReplaceVesselsTitle", resourceCulture);
            }
        }
        
        public static string SampleChangerControlShowSpilloverRiskButtonContent {
            get {
                return ResourceManager.GetString("SampleChangerControlShowSpilloverRiskButtonContent", resourceCulture);
            }
        }
        
        public static string SampleChangerDefaultName {
            get {
                return ResourceManager.GetString("SampleChangerDefaultName", resourceCulture);
            }
        }
        
        public static string SampleChangerHomePositionTitle {
            get {
                return ResourceManager.GetString("SampleChangerHomePositionTitle", resourceCulture);
            }
        }
        
        public static string SampleChangerWorkflowStartNotYetInitializedMessage {
            get {
                return ResourceManager.GetString("SampleChangerWorkflowStartNotYetInitializedMessage", resourceCulture);
            }
        }
        
        public static string SampleChangerWorkflowStartNotYetInitializedTitle {
            get {
                return ResourceManager.GetString("SampleChangerWorkflowStartNotYetInitializedTitle", resourceCulture);
            }
        }
        
        public static string SampleChangerWorkflowStartValidationErrorPumpNotFound {
            get {
                return ResourceManager.GetString("SampleChangerWorkflowStartValidationErrorPumpNotFound", resourceCulture);
            }
        }
        
        public static string SampleChangerWorkflowStartValidationErrorPumpNotFoundWithExplanation {
            get {
                return ResourceManager.GetString("SampleChangerWorkflowStartValidationErrorPumpNotFoundWithExplanation", resourceCulture);
            }
        }
        
        public static string SampleChangerWorkflowStateTaskIsPausedLabel {
            get {
                return ResourceManager.GetString("SampleChangerWorkflowStateTaskIsPausedLabel", resourceCulture);
            }
        }
        
        public static string SampleChangerWorkflowStateTaskPausedAdjustmentFailed {
            get {
                return ResourceManager.GetString("SampleChangerWorkflowStateTaskPausedAdjustmentFailed", resourceCulture);
            }
        }
        
        public static string SampleChangerWorkflowStateTaskPausedByUser {
            get {
                return ResourceManager.GetString("SampleChangerWorkflowStateTaskPausedByUser", resourceCulture);
            }
        }
        
        public static string SampleChangerWorkflowStateTextCount {
            get {
                return ResourceManager.GetString("SampleChangerWorkflowStateTextCount", resourceCulture);
            }
        }
        
        public static string SelectionServiceNoItems {
            get {
                return ResourceManager.GetString("SelectionServiceNoItems", resourceCulture);
            }
        }
        
        public static string ServiceAdjustmentFactoryExternal3PtFineLinName {
            get {
                return ResourceManager.GetString("ServiceAdjustmentFactoryExternal3PtFineLinName", resourceCulture);
            }
        }
        
        public static string ServiceAdjustmentFactoryExternal5PtFineLinName {
            get {
                return ResourceManager.GetString("ServiceAdjustmentFactoryExternal5PtFineLinName", resourceCulture);
            }
        }
        
        public static string ServiceAdjustmentFactoryExternalCalName {
            get {
                return ResourceManager.GetString("ServiceAdjustmentFactoryExternalCalName", resourceCulture);
            }
        }
        
        public static string ServiceAdjustmentFactoryStandardCalName {
            get {
                return ResourceManager.GetString("ServiceAdjustmentFactoryStandardCalName", resourceCulture);
            }
        }
        
        public static string ServiceAdjustmentStateAdjusted {
            get {
                return ResourceManager.GetString("ServiceAdjustmentStateAdjusted", resourceCulture);
            }
        }
        
        public static string ServiceAdjustmentStateNotAdjusted {
            get {
                return ResourceManager.GetString("ServiceAdjustmentStateNotAdjusted", resourceCulture);
            }
        }
        
        public static string ServiceAdjustmentStatesPrescalerLabel {
            get {
                return ResourceManager.GetString("ServiceAdjustmentStatesPrescalerLabel", resourceCulture);
            }
        }
        
        public static string ServiceAdjustmentStatesProductionCalibrationLabel {
            get {
                return ResourceManager.GetString("ServiceAdjustmentStatesProductionCalibrationLabel", resourceCulture);
            }
        }
        
        public static string ServiceAdjustmentStatesProductionLinearizationLabel {
            get {
                return ResourceManager.GetString("ServiceAdjustmentStatesProductionLinearizationLabel", resourceCulture);
            }
        }
        
        public static string ServiceAdjustmentStatesStandardCalibrationLabel {
            get {
                return ResourceManager.GetString("ServiceAdjustmentStatesStandardCalibrationLabel", resourceCulture);
            }
        }
        
        public static string ServiceAdjustmentStatesTemperatureCorrectionLabel {
            get {
                return ResourceManager.GetString("ServiceAdjustmentStatesTemperatureCorrectionLabel", resourceCulture);
            }
        }
        
        public static string ServiceAdjustmentStatesTitle {
            get {
                return ResourceManager.GetString("ServiceAdjustmentStatesTitle", resourceCulture);
            }
        }
        
        public static string ServiceAdjustmentStatesUserCalibrationLabel {
            get {
                return ResourceManager.GetString("ServiceAdjustmentStatesUserCalibrationLabel", resourceCulture);
            }
        }
        
        public static string ServiceAdjustmentStatesUserLinearizationLabel {
            get {
                return ResourceManager.GetString("ServiceAdjustmentStatesUserLinearizationLabel", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailActionBridgeSerialNumberChanged {
            get {
                return ResourceManager.GetString("ServiceAuditTrailActionBridgeSerialNumberChanged", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailActionDefaultLanguageChanged {
            get {
                return ResourceManager.GetString("ServiceAuditTrailActionDefaultLanguageChanged", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailActionLastServiceDateChanged {
            get {
                return ResourceManager.GetString("ServiceAuditTrailActionLastServiceDateChanged", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailActionModulusDosingLiftSerialNumberChanged {
            get {
                return ResourceManager.GetString("ServiceAuditTrailActionModulusDosingLiftSerialNumberChanged", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailActionModulusLiquidDosingSerialNumberChanged {
            get {
                return ResourceManager.GetString("ServiceAuditTrailActionModulusLiquidDosingSerialNumberChanged", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailActionModulusMcpSerialNumberChanged {
            get {
                return ResourceManager.GetString("ServiceAuditTrailActionModulusMcpSerialNumberChanged", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailActionModulusPowderDosingSerialNumberChanged {
            get {
                return ResourceManager.GetString("ServiceAuditTrailActionModulusPowderDosingSerialNumberChanged", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailActionModulusSampleChangerSerialNumberChanged {
            get {
                return ResourceManager.GetString("ServiceAuditTrailActionModulusSampleChangerSerialNumberChanged", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailActionNextServiceDateChanged {
            get {
                return ResourceManager.GetString("ServiceAuditTrailActionNextServiceDateChanged", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailActionSerialNumberChanged {
            get {
                return ResourceManager.GetString("ServiceAuditTrailActionSerialNumberChanged", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailActionServiceContactInfoChanged {
            get {
                return ResourceManager.GetString("ServiceAuditTrailActionServiceContactInfoChanged", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailActionServiceTechnicianNameChanged {
            get {
                return ResourceManager.GetString("ServiceAuditTrailActionServiceTechnicianNameChanged", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailParameterBridgeSerialNumber {
            get {
                return ResourceManager.GetString("ServiceAuditTrailParameterBridgeSerialNumber", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailParameterDefaultLanguage {
            get {
                return ResourceManager.GetString("ServiceAuditTrailParameterDefaultLanguage", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailParameterLastServiceDate {
            get {
                return ResourceManager.GetString("ServiceAuditTrailParameterLastServiceDate", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailParameterNextServiceDate {
            get {
                return ResourceManager.GetString("ServiceAuditTrailParameterNextServiceDate", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailParameterSerialNumber {
            get {
                return ResourceManager.GetString("ServiceAuditTrailParameterSerialNumber", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailParameterServiceContactInfoLine1 {
            get {
                return ResourceManager.GetString("ServiceAuditTrailParameterServiceContactInfoLine1", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailParameterServiceContactInfoLine2 {
            get {
                return ResourceManager.GetString("ServiceAuditTrailParameterServiceContactInfoLine2", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailParameterServiceContactInfoLine3 {
            get {
                return ResourceManager.GetString("ServiceAuditTrailParameterServiceContactInfoLine3", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailParameterServiceContactInfoLine4 {
            get {
                return ResourceManager.GetString("ServiceAuditTrailParameterServiceContactInfoLine4", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailParameterServiceContactInfoLine5 {
            get {
                return ResourceManager.GetString("ServiceAuditTrailParameterServiceContactInfoLine5", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailParameterServiceContactInfoLine6 {
            get {
                return ResourceManager.GetString("ServiceAuditTrailParameterServiceContactInfoLine6", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailParameterServiceContactInfoLine7 {
            get {
                return ResourceManager.GetString("ServiceAuditTrailParameterServiceContactInfoLine7", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailParameterServiceContactInfoLine8 {
            get {
                return ResourceManager.GetString("ServiceAuditTrailParameterServiceContactInfoLine8", resourceCulture);
            }
        }
        
        public static string ServiceAuditTrailParameterServiceTechnicianName {
            get {
                return ResourceManager.GetString("ServiceAuditTrailParameterServiceTechnicianName", resourceCulture);
            }
        }
        
        public static string ServiceBackupRepairDataFailedPopupMessage {
            get {
                return ResourceManager.GetString("ServiceBackupRepairDataFailedPopupMessage", resourceCulture);
            }
        }
        
        public static string ServiceBackupRepairDataFailedPopupTitle {
            get {
                return ResourceManager.GetString("ServiceBackupRepairDataFailedPopupTitle", resourceCulture);
            }
        }
        
        public static string ServiceDeadLoadLabel {
            get {
                return ResourceManager.GetString("ServiceDeadLoadLabel", resourceCulture);
            }
        }
        
        public static string ServiceExportBalanceConfigurationFailedPopupMessage {
            get {
                return ResourceManager.GetString("ServiceExportBalanceConfigurationFailedPopupMessage", resourceCulture);
            }
        }
        
        public static string ServiceExportBalanceConfigurationFailedPopupTitle {
            get {
                return ResourceManager.GetString("ServiceExportBalanceConfigurationFailedPopupTitle", resourceCulture);
            }
        }
        
        public static string ServiceGuiServiceDeviceErrorMessageHeader {
            get {
                return ResourceManager.GetString("ServiceGuiServiceDeviceErrorMessageHeader", resourceCulture);
            }
        }
        
        public static string ServiceGuiServiceDeviceErrorTitle {
            get {
                return ResourceManager.GetString("ServiceGuiServiceDeviceErrorTitle", resourceCulture);
            }
        }
        
        public static string ServiceGuiServiceFileNotValidMessageBoxMessage {
            get {
                return ResourceManager.GetString("ServiceGuiServiceFileNotValidMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string ServiceGuiServiceFileNotValidMessageBoxTitle {
            get {
                return ResourceManager.GetString("ServiceGuiServiceFileNotValidMessageBoxTitle", resourceCulture);
            }
        }
        
        public static string ServiceGuiServiceFilesNotFoundMessageBoxMessage {
            get {
                return ResourceManager.GetString("ServiceGuiServiceFilesNotFoundMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string ServiceGuiServiceFilesNotFoundMessageBoxTitle {
            get {
                return ResourceManager.GetString("ServiceGuiServiceFilesNotFoundMessageBoxTitle", resourceCulture);
            }
        }
        
        public static string ServiceGuiServiceInternalErrorMessage {
            get {
                return ResourceManager.GetString("ServiceGuiServiceInternalErrorMessage", resourceCulture);
            }
        }
        
        public static string ServiceGuiServiceLarsConnectionErrorTitle {
            get {
                return ResourceManager.GetString("ServiceGuiServiceLarsConnectionErrorTitle", resourceCulture);
            }
        }
        
        public static string ServiceGuiServiceLarsPermissionErrorMessage {
            get {
                return ResourceManager.GetString("ServiceGuiServiceLarsPermissionErrorMessage", resourceCulture);
            }
        }
        
        public static string ServiceGuiServiceLegalForTradeRestrictionsErrorMessage {
            get {
                return ResourceManager.GetString("ServiceGuiServiceLegalForTradeRestrictionsErrorMessage", resourceCulture);
            }
        }
        
        public static string ServiceGuiServiceLftPressButtonErrorMessage {
            get {
                return ResourceManager.GetString("ServiceGuiServiceLftPressButtonErrorMessage", resourceCulture);
            }
        }
        
        public static string ServiceGuiServiceModeActivationUiNotReadyErrorMessage {
            get {
                return ResourceManager.GetString("ServiceGuiServiceModeActivationUiNotReadyErrorMessage", resourceCulture);
            }
        }
        
        public static string ServiceGuiServiceNotInUserModeErrorMessage {
            get {
                return ResourceManager.GetString("ServiceGuiServiceNotInUserModeErrorMessage", resourceCulture);
            }
        }
        
        public static string ServiceGuiServiceServiceModeActivationErrorTitle {
            get {
                return ResourceManager.GetString("ServiceGuiServiceServiceModeActivationErrorTitle", resourceCulture);
            }
        }
        
        public static string ServiceGuiServiceServiceModeActivationPermissionErrorMessage {
            get {
                return ResourceManager.GetString("ServiceGuiServiceServiceModeActivationPermissionErrorMessage", resourceCulture);
            }
        }
        
        public static string ServiceGuiServiceUserModeActivationErrorTitle {
            get {
                return ResourceManager.GetString("ServiceGuiServiceUserModeActivationErrorTitle", resourceCulture);
            }
        }
        
        public static string ServiceGwpConfigurationActivationMessage {
            get {
                return ResourceManager.GetString("ServiceGwpConfigurationActivationMessage", resourceCulture);
            }
        }
        
        public static string ServiceGwpConfigurationDefaultToleranceProfileMessage {
            get {
                return ResourceManager.GetString("ServiceGwpConfigurationDefaultToleranceProfileMessage", resourceCulture);
            }
        }
        
        public static string ServiceGwpConfigurationEntryMessageCanConfigure {
            get {
                return ResourceManager.GetString("ServiceGwpConfigurationEntryMessageCanConfigure", resourceCulture);
            }
        }
        
        public static string ServiceGwpConfigurationEntryMessageCanNotConfigure {
            get {
                return ResourceManager.GetString("ServiceGwpConfigurationEntryMessageCanNotConfigure", resourceCulture);
            }
        }
        
        public static string ServiceGwpConfigurationEntryPreconditionAdjustment {
            get {
                return ResourceManager.GetString("ServiceGwpConfigurationEntryPreconditionAdjustment", resourceCulture);
            }
        }
        
        public static string ServiceGwpConfigurationEntryPreconditionLeveling {
            get {
                return ResourceManager.GetString("ServiceGwpConfigurationEntryPreconditionLeveling", resourceCulture);
            }
        }
        
        public static string ServiceGwpConfigurationEntryPreconditionRoutineTests {
            get {
                return ResourceManager.GetString("ServiceGwpConfigurationEntryPreconditionRoutineTests", resourceCulture);
            }
        }
        
        public static string ServiceGwpConfigurationEntryPreconditionToleranceProfiles {
            get {
                return ResourceManager.GetString("ServiceGwpConfigurationEntryPreconditionToleranceProfiles", resourceCulture);
            }
        }
        
        public static string ServiceGwpConfigurationMissingSelectionMessageBoxMessage {
            get {
                return ResourceManager.GetString("ServiceGwpConfigurationMissingSelectionMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string ServiceGwpConfigurationRoutineTestsMessage {
            get {
                return ResourceManager.GetString("ServiceGwpConfigurationRoutineTestsMessage", resourceCulture);
            }
        }
        
        public static string ServiceGwpConfigurationToleranceProfilesMessage {
            get {
                return ResourceManager.GetString("ServiceGwpConfigurationToleranceProfilesMessage", resourceCulture);
            }
        }
        
        public static string ServiceHistoryListDataFilterConfigurationTitle {
            get {
                return ResourceManager.GetString("ServiceHistoryListDataFilterConfigurationTitle", resourceCulture);
            }
        }
        
        public static string ServiceHistoryListTitlePrefix {
            get {
                return ResourceManager.GetString("ServiceHistoryListTitlePrefix", resourceCulture);
            }
        }
        
        public static string ServiceHistoryListTitleSuffixDateFilter {
            get {
                return ResourceManager.GetString("ServiceHistoryListTitleSuffixDateFilter", resourceCulture);
            }
        }
        
        public static string ServiceHistoryListTitleSuffixUsersFilter {
            get {
                return ResourceManager.GetString("ServiceHistoryListTitleSuffixUsersFilter", resourceCulture);
            }
        }
        
        public static string ServiceHistoryListWorkActionExport {
            get {
                return ResourceManager.GetString("ServiceHistoryListWorkActionExport", resourceCulture);
            }
        }
        
        public static string ServiceHistoryListWorkActionFilter {
            get {
                return ResourceManager.GetString("ServiceHistoryListWorkActionFilter", resourceCulture);
            }
        }
        
        public static string ServiceHistoryListWorkActionNext {
            get {
                return ResourceManager.GetString("ServiceHistoryListWorkActionNext", resourceCulture);
            }
        }
        
        public static string ServiceHistoryListWorkActionPrevious {
            get {
                return ResourceManager.GetString("ServiceHistoryListWorkActionPrevious", resourceCulture);
            }
        }
        
        public static string ServiceHistoryListWorkActionPrint {
            get {
                return ResourceManager.GetString("ServiceHistoryListWorkActionPrint", resourceCulture);
            }
        }
        
        public static string ServiceHistoryNextServiceDatePrefix {
            get {
                return ResourceManager.GetString("ServiceHistoryNextServiceDatePrefix", resourceCulture);
            }
        }
        
        public static string ServiceHistoryServiceLabel {
            get {
                return ResourceManager.GetString("ServiceHistoryServiceLabel", resourceCulture);
            }
        }
        
        public static string ServiceImportLogConfigurationFailedPopupMessage {
            get {
                return ResourceManager.GetString("ServiceImportLogConfigurationFailedPopupMessage", resourceCulture);
            }
        }
        
        public static string ServiceImportLogConfigurationFailedPopupTitle {
            get {
                return ResourceManager.GetString("ServiceImportLogConfigurationFailedPopupTitle", resourceCulture);
            }
        }
        
        public static string ServiceImportLogConfigurationSuccessPopupMessage {
            get {
                return ResourceManager.GetString("ServiceImportLogConfigurationSuccessPopupMessage", resourceCulture);
            }
        }
        
        public static string ServiceMenuActivateAlibiLabel {
            get {
                return ResourceManager.GetString("ServiceMenuActivateAlibiLabel", resourceCulture);
            }
        }
        
        public static string ServiceMenuActivateSmartViewLabel {
            get {
                return ResourceManager.GetString("ServiceMenuActivateSmartViewLabel", resourceCulture);
            }
        }
        
        public static string ServiceMenuAdjustmentStateLabel {
            get {
                return ResourceManager.GetString("ServiceMenuAdjustmentStateLabel", resourceCulture);
            }
        }
        
        public static string ServiceMenuAdjustmentStateTitle {
            get {
                return ResourceManager.GetString("ServiceMenuAdjustmentStateTitle", resourceCulture);
            }
        }
        
        public static string ServiceMenuBackupRepairDataCancelingMessage {
            get {
                return ResourceManager.GetString("ServiceMenuBackupRepairDataCancelingMessage", resourceCulture);
            }
        }
        
        public static string ServiceMenuBackupRepairDataLabel {
            get {
                return ResourceManager.GetString("ServiceMenuBackupRepairDataLabel", resourceCulture);
            }
        }
        
        public static string ServiceMenuBackupRepairDataTitle {
            get {
                return ResourceManager.GetString("ServiceMenuBackupRepairDataTitle", resourceCulture);
            }
        }
        
        public static string ServiceMenuConfigureGwpLabel {
            get {
                return ResourceManager.GetString("ServiceMenuConfigureGwpLabel", resourceCulture);
            }
        }
        
        public static string ServiceMenuConfigureGwpMessageDeactivate {
            get {
                return ResourceManager.GetString("ServiceMenuConfigureGwpMessageDeactivate", resourceCulture);
            }
        }
        
        public static string ServiceMenuConfigureGwpMessageNoPermission {
            get {
                return ResourceManager.GetString("ServiceMenuConfigureGwpMessageNoPermission", resourceCulture);
            }
        }
        
        public static string ServiceMenuConfigureGwpQuestionDeactivate {
            get {
                return ResourceManager.GetString("ServiceMenuConfigureGwpQuestionDeactivate", resourceCulture);
            }
        }
        
        public static string ServiceMenuConfigureGwpTitle {
            get {
                return ResourceManager.GetString("ServiceMenuConfigureGwpTitle", resourceCulture);
            }
        }
        
        public static string ServiceMenuConfigureGwpTitleNoPermission {
            get {
                return ResourceManager.GetString("ServiceMenuConfigureGwpTitleNoPermission", resourceCulture);
            }
        }
        
        public static string ServiceMenuDeactivateAlibiLabel {
            get {
                return ResourceManager.GetString("ServiceMenuDeactivateAlibiLabel", resourceCulture);
            }
        }
        
        public static string ServiceMenuDeactivateServiceModeLabel {
            get {
                return ResourceManager.GetString("ServiceMenuDeactivateServiceModeLabel", resourceCulture);
            }
        }
        
        public static string ServiceMenuDeactivateServiceModeMessage {
            get {
                return ResourceManager.GetString("ServiceMenuDeactivateServiceModeMessage", resourceCulture);
            }
        }
        
        public static string ServiceMenuDeactivateServiceModeTitle {
            get {
                return ResourceManager.GetString("ServiceMenuDeactivateServiceModeTitle", resourceCulture);
            }
        }
        
        public static string ServiceMenuDeactivateSmartViewLabel {
            get {
                return ResourceManager.GetString("ServiceMenuDeactivateSmartViewLabel", resourceCulture);
            }
        }
        
        public static string ServiceMenuDeviceErrorsLabel {
            get {
                return ResourceManager.GetString("ServiceMenuDeviceErrorsLabel", resourceCulture);
            }
        }
        
        public static string ServiceMenuDisconnectLarsLabel {
            get {
                return ResourceManager.GetString("ServiceMenuDisconnectLarsLabel", resourceCulture);
            }
        }
    }
}
