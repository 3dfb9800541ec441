namespace PRIRONOR.DaVinci.Base.TextResources {
	public partial class TextResources {
		
		public static string FatalErrorExportDiagnosticReport {
			get {
				return ResourceManager.GetString("FatalErrorExportDiagnosticReport", resourceCulture);
			}
		}
		
		public static string FatalErrorIdentificationTitle {
			get {
				return ResourceManager.GetString("FatalErrorIdentificationTitle", resourceCulture);
			}
		}
		
		public static string FatalErrorMessage {
			get {
				return ResourceManager.GetString("FatalErrorMessage", resourceCulture);
			}
		}
		
		public static string FatalErrorReboot {
			get {
				return ResourceManager.GetString("FatalErrorReboot", resourceCulture);
			}
		}
		
		public static string FatalErrorResetBalance {
			get {
				return ResourceManager.GetString("FatalErrorResetBalance", resourceCulture);
			}
		}
		
		public static string FatalErrorResetBalanceLoginText {
			get {
				return ResourceManager.GetString("FatalErrorResetBalanceLoginText", resourceCulture);
			}
		}
		
		public static string FatalErrorResetBalanceWithLogin {
			get {
				return ResourceManager.GetString("FatalErrorResetBalanceWithLogin", resourceCulture);
			}
		}
		
		public static string FatalErrorTitle {
			get {
				return ResourceManager.GetString("FatalErrorTitle", resourceCulture);
			}
		}
		
		public static string FeederDefaultName {
			get {
				return ResourceManager.GetString("FeederDefaultName", resourceCulture);
			}
		}
		
		public static string FeederPeripheralSoftwareVersion {
			get {
				return ResourceManager.GetString("FeederPeripheralSoftwareVersion", resourceCulture);
			}
		}
		
		public static string FileGuiServiceCheckExportNetworkConnectionMsg {
			get {
				return ResourceManager.GetString("FileGuiServiceCheckExportNetworkConnectionMsg", resourceCulture);
			}
		}
		
		public static string FileGuiServiceCheckImportNetworkConnectionMsg {
			get {
				return ResourceManager.GetString("FileGuiServiceCheckImportNetworkConnectionMsg", resourceCulture);
			}
		}
		
		public static string FileGuiServiceCheckNetworkConnectionTitle {
			get {
				return ResourceManager.GetString("FileGuiServiceCheckNetworkConnectionTitle", resourceCulture);
			}
		}
		
		public static string FileGuiServiceInvalidCredentialsMsg {
			get {
				return ResourceManager.GetString("FileGuiServiceInvalidCredentialsMsg", resourceCulture);
			}
		}
		
		public static string FileGuiServiceInvalidCredentialsTitle {
			get {
				return ResourceManager.GetString("FileGuiServiceInvalidCredentialsTitle", resourceCulture);
			}
		}
		
		public static string FileGuiServiceNoExportServerFoundMsg {
			get {
				return ResourceManager.GetString("FileGuiServiceNoExportServerFoundMsg", resourceCulture);
			}
		}
		
		public static string FileGuiServiceNoImportServerFoundMsg {
			get {
				return ResourceManager.GetString("FileGuiServiceNoImportServerFoundMsg", resourceCulture);
			}
		}
		
		public static string FileGuiServiceNoServerFoundTitle {
			get {
				return ResourceManager.GetString("FileGuiServiceNoServerFoundTitle", resourceCulture);
			}
		}
		
		public static string FileGuiServiceTryAnotherExportTargetMsg {
			get {
				return ResourceManager.GetString("FileGuiServiceTryAnotherExportTargetMsg", resourceCulture);
			}
		}
		
		public static string FileGuiServiceTryAnotherImportSourceMsg {
			get {
				return ResourceManager.GetString("FileGuiServiceTryAnotherImportSourceMsg", resourceCulture);
			}
		}
		
		public static string FileServerLoginDomainLabel {
			get {
				return ResourceManager.GetString("FileServerLoginDomainLabel", resourceCulture);
			}
		}
		
		public static string FileServerLoginPasswordLabel {
			get {
				return ResourceManager.GetString("FileServerLoginPasswordLabel", resourceCulture);
			}
		}
		
		public static string FileServerLoginText {
			get {
				return ResourceManager.GetString("FileServerLoginText", resourceCulture);
			}
		}
		
		public static string FileServerLoginTitle {
			get {
				return ResourceManager.GetString("FileServerLoginTitle", resourceCulture);
			}
		}
		
		public static string FileServerLoginTryToConnect {
			get {
				return ResourceManager.GetString("FileServerLoginTryToConnect", resourceCulture);
			}
		}
		
		public static string FileServerLoginUserIdLabel {
			get {
				return ResourceManager.GetString("FileServerLoginUserIdLabel", resourceCulture);
			}
		}
		
		public static string FileServiceDestinationSelectionMessage {
			get {
				return ResourceManager.GetString("FileServiceDestinationSelectionMessage", resourceCulture);
			}
		}
		
		public static string FileServiceFileServerFolder {
			get {
				return ResourceManager.GetString("FileServiceFileServerFolder", resourceCulture);
			}
		}
		
		public static string FileServiceFileServerSelectionMessage {
			get {
				return ResourceManager.GetString("FileServiceFileServerSelectionMessage", resourceCulture);
			}
		}
		
		public static string FileServiceNetworkError {
			get {
				return ResourceManager.GetString("FileServiceNetworkError", resourceCulture);
			}
		}
		
		public static string FileServiceNetworkErrorMessage {
			get {
				return ResourceManager.GetString("FileServiceNetworkErrorMessage", resourceCulture);
			}
		}
		
		public static string FileServiceNotEnoughMemoryMessage {
			get {
				return ResourceManager.GetString("FileServiceNotEnoughMemoryMessage", resourceCulture);
			}
		}
		
		public static string FileServiceNotEnoughMemoryTitle {
			get {
				return ResourceManager.GetString("FileServiceNotEnoughMemoryTitle", resourceCulture);
			}
		}
		
		public static string FileServiceRadioButtonFileServer {
			get {
				return ResourceManager.GetString("FileServiceRadioButtonFileServer", resourceCulture);
			}
		}
		
		public static string FileServiceRadioButtonLocalFileSystem {
			get {
				return ResourceManager.GetString("FileServiceRadioButtonLocalFileSystem", resourceCulture);
			}
		}
		
		public static string FileServiceRadioButtonUsbStorageDevice {
			get {
				return ResourceManager.GetString("FileServiceRadioButtonUsbStorageDevice", resourceCulture);
			}
		}
		
		public static string FileServiceReadingMessage {
			get {
				return ResourceManager.GetString("FileServiceReadingMessage", resourceCulture);
			}
		}
		
		public static string FileServiceReadMessage {
			get {
				return ResourceManager.GetString("FileServiceReadMessage", resourceCulture);
			}
		}
		
		public static string FileServiceSavedMessage {
			get {
				return ResourceManager.GetString("FileServiceSavedMessage", resourceCulture);
			}
		}
		
		public static string FileServiceSavedMultipleMessage {
			get {
				return ResourceManager.GetString("FileServiceSavedMultipleMessage", resourceCulture);
			}
		}
		
		public static string FileServiceSavingMessage {
			get {
				return ResourceManager.GetString("FileServiceSavingMessage", resourceCulture);
			}
		}
		
		public static string FileServiceSavingMultipleMessage {
			get {
				return ResourceManager.GetString("FileServiceSavingMultipleMessage", resourceCulture);
			}
		}
		
		public static string FileServiceSearchingFilesMessage {
			get {
				return ResourceManager.GetString("FileServiceSearchingFilesMessage", resourceCulture);
			}
		}
		
		public static string FileServiceSearchingUsbDevices {
			get {
				return ResourceManager.GetString("FileServiceSearchingUsbDevices", resourceCulture);
			}
		}
		
		public static string FileServiceSourceSelectionMessage {
			get {
				return ResourceManager.GetString("FileServiceSourceSelectionMessage", resourceCulture);
			}
		}
		
		public static string FileServiceTargetSelectionMessage {
			get {
				return ResourceManager.GetString("FileServiceTargetSelectionMessage", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateAuditTrailAction {
			get {
				return ResourceManager.GetString("FirmwareUpdateAuditTrailAction", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateAuditTrailParameterSubsystem {
			get {
				return ResourceManager.GetString("FirmwareUpdateAuditTrailParameterSubsystem", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateAuditTrailParameterSystem {
			get {
				return ResourceManager.GetString("FirmwareUpdateAuditTrailParameterSystem", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateAuditTrailUserAutomaticInstallation {
			get {
				return ResourceManager.GetString("FirmwareUpdateAuditTrailUserAutomaticInstallation", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateEntryViewContentOptionRollback {
			get {
				return ResourceManager.GetString("FirmwareUpdateEntryViewContentOptionRollback", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateEntryViewContentOptionUpdate {
			get {
				return ResourceManager.GetString("FirmwareUpdateEntryViewContentOptionUpdate", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateEntryViewCurrentSoftwareIntroText {
			get {
				return ResourceManager.GetString("FirmwareUpdateEntryViewCurrentSoftwareIntroText", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateEntryViewProgressOverviewInformation {
			get {
				return ResourceManager.GetString("FirmwareUpdateEntryViewProgressOverviewInformation", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateEntryViewTitle {
			get {
				return ResourceManager.GetString("FirmwareUpdateEntryViewTitle", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateIncompatibilityViewInstruction {
			get {
				return ResourceManager.GetString("FirmwareUpdateIncompatibilityViewInstruction", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateIncompatibilityViewMessage {
			get {
				return ResourceManager.GetString("FirmwareUpdateIncompatibilityViewMessage", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateIncompatibilityViewTitle {
			get {
				return ResourceManager.GetString("FirmwareUpdateIncompatibilityViewTitle", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateLegalForTradeViewInstruction {
			get {
				return ResourceManager.GetString("FirmwareUpdateLegalForTradeViewInstruction", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateLegalForTradeViewMessage {
			get {
				return ResourceManager.GetString("FirmwareUpdateLegalForTradeViewMessage", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateLegalForTradeViewTitle {
			get {
				return ResourceManager.GetString("FirmwareUpdateLegalForTradeViewTitle", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateProgressActionsOk {
			get {
				return ResourceManager.GetString("FirmwareUpdateProgressActionsOk", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateRequestViewInstruction {
			get {
				return ResourceManager.GetString("FirmwareUpdateRequestViewInstruction", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateRequestViewMessage {
			get {
				return ResourceManager.GetString("FirmwareUpdateRequestViewMessage", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateRequestViewTitle {
			get {
				return ResourceManager.GetString("FirmwareUpdateRequestViewTitle", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateSourceErrorInstruction {
			get {
				return ResourceManager.GetString("FirmwareUpdateSourceErrorInstruction", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateSourceErrorMessage {
			get {
				return ResourceManager.GetString("FirmwareUpdateSourceErrorMessage", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateSourceErrorTitle {
			get {
				return ResourceManager.GetString("FirmwareUpdateSourceErrorTitle", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateValidationErrorInstruction {
			get {
				return ResourceManager.GetString("FirmwareUpdateValidationErrorInstruction", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateValidationErrorMessage {
			get {
				return ResourceManager.GetString("FirmwareUpdateValidationErrorMessage", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateValidationErrorTitle {
			get {
				return ResourceManager.GetString("FirmwareUpdateValidationErrorTitle", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateVersionCurrent {
			get {
				return ResourceManager.GetString("FirmwareUpdateVersionCurrent", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateVersionCurrentlyInstalled {
			get {
				return ResourceManager.GetString("FirmwareUpdateVersionCurrentlyInstalled", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateVersionDowngrade {
			get {
				return ResourceManager.GetString("FirmwareUpdateVersionDowngrade", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateVersionLabelCellConnector {
			get {
				return ResourceManager.GetString("FirmwareUpdateVersionLabelCellConnector", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateVersionLabelInclinometer {
			get {
				return ResourceManager.GetString("FirmwareUpdateVersionLabelInclinometer", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateVersionLabelLoadCell {
			get {
				return ResourceManager.GetString("FirmwareUpdateVersionLabelLoadCell", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateVersionLabelSystem {
			get {
				return ResourceManager.GetString("FirmwareUpdateVersionLabelSystem", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateVersionLabelWeighingDisplay {
			get {
				return ResourceManager.GetString("FirmwareUpdateVersionLabelWeighingDisplay", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateVersionUpgrade {
			get {
				return ResourceManager.GetString("FirmwareUpdateVersionUpgrade", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionAutomaticInstallationTitle {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionAutomaticInstallationTitle", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionAutomaticRollbackMessage {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionAutomaticRollbackMessage", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionAutomaticRollbackTitle {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionAutomaticRollbackTitle", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionCheckingPackageCoachTextLegalForTrade {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionCheckingPackageCoachTextLegalForTrade", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionCheckingPackageCoachTextStorage {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionCheckingPackageCoachTextStorage", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionCheckingPackageMessageGwp {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionCheckingPackageMessageGwp", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionCheckingPackageMessageIncompatibility {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionCheckingPackageMessageIncompatibility", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionCheckingPackageMessageInstallation {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionCheckingPackageMessageInstallation", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionCheckingPackageMessageInstallationDowngrade {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionCheckingPackageMessageInstallationDowngrade", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionCheckingPackageMessageLegalForTrade {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionCheckingPackageMessageLegalForTrade", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionCheckingPackageMessageRollback {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionCheckingPackageMessageRollback", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionCheckingPackageMessageStorage {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionCheckingPackageMessageStorage", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionCheckingPackageTitle {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionCheckingPackageTitle", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionCheckingPackageTitleDowngrade {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionCheckingPackageTitleDowngrade", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionCheckingPackageTitleGwp {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionCheckingPackageTitleGwp", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionCheckingPackageTitleIncompatibility {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionCheckingPackageTitleIncompatibility", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionCheckingPackageTitleLegalForTrade {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionCheckingPackageTitleLegalForTrade", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionCheckingPackageTitleStorage {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionCheckingPackageTitleStorage", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionInstallationMessage {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionInstallationMessage", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionInstallationTitle {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionInstallationTitle", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionRollbackMessage {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionRollbackMessage", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionRollbackTitle {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionRollbackTitle", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionWithErrorMessage {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionWithErrorMessage", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardCompletionWithErrorTitle {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardCompletionWithErrorTitle", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardPackageNotFoundIntroduction {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardPackageNotFoundIntroduction", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardPackageNotFoundText {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardPackageNotFoundText", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardPackageSelectionIntroduction {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardPackageSelectionIntroduction", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardProgressCanceling {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardProgressCanceling", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardProgressEstimation2Min {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardProgressEstimation2Min", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardProgressEstimation3Min {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardProgressEstimation3Min", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardProgressInstallingSystem {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardProgressInstallingSystem", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardProgressInstallingSystemDone {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardProgressInstallingSystemDone", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardProgressInstallingSystemFailed {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardProgressInstallingSystemFailed", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardProgressInstallingSystemPending {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardProgressInstallingSystemPending", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardProgressLoadingSubsystems {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardProgressLoadingSubsystems", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardProgressLoadingSubsystemsDone {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardProgressLoadingSubsystemsDone", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardProgressLoadingSubsystemsFailed {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardProgressLoadingSubsystemsFailed", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardProgressLoadingSubsystemsPending {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardProgressLoadingSubsystemsPending", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardProgressMigratingData {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardProgressMigratingData", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardProgressMigratingDataDone {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardProgressMigratingDataDone", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardProgressMigratingDataPending {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardProgressMigratingDataPending", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardProgressRollbackDone {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardProgressRollbackDone", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardProgressRollingBack {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardProgressRollingBack", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardProgressTransferringPackage {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardProgressTransferringPackage", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardProgressTransferringPackageDone {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardProgressTransferringPackageDone", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardPromptCheckingPackage {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardPromptCheckingPackage", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardPromptInstallationRunning {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardPromptInstallationRunning", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardPromptLoadingSubsystems {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardPromptLoadingSubsystems", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardPromptRollbackRunning {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardPromptRollbackRunning", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardPromptScanningSource {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardPromptScanningSource", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardRollbackLabelCurrentVersion {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardRollbackLabelCurrentVersion", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardRollbackLabelLastUpdate {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardRollbackLabelLastUpdate", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardRollbackLabelPreviousVersion {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardRollbackLabelPreviousVersion", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardRollbackMessage {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardRollbackMessage", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardRollbackNotPossibleMessage {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardRollbackNotPossibleMessage", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardRollbackNotPossibleTitle {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardRollbackNotPossibleTitle", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardRollbackTitle {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardRollbackTitle", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardSourceNamePrefix {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardSourceNamePrefix", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardSourceNotFoundIntroduction {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardSourceNotFoundIntroduction", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardSourceNotFoundText {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardSourceNotFoundText", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardSourceSelectionIntroduction {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardSourceSelectionIntroduction", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardViewAutomaticInstallationAfterReplacementStep1 {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardViewAutomaticInstallationAfterReplacementStep1", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardViewAutomaticInstallationAfterReplacementStep2 {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardViewAutomaticInstallationAfterReplacementStep2", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardViewAutomaticInstallationAfterReplacementStep3 {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardViewAutomaticInstallationAfterReplacementStep3", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardViewAutomaticInstallationStep1 {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardViewAutomaticInstallationStep1", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardViewAutomaticInstallationStep2 {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardViewAutomaticInstallationStep2", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardViewManualInstallationStep1 {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardViewManualInstallationStep1", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardViewManualInstallationStep2 {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardViewManualInstallationStep2", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardViewManualInstallationStep3 {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardViewManualInstallationStep3", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardViewManualInstallationStep4 {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardViewManualInstallationStep4", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardViewManualInstallationStep5 {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardViewManualInstallationStep5", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardViewManualRollbackStep1 {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardViewManualRollbackStep1", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardViewManualRollbackStep2 {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardViewManualRollbackStep2", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardViewManualRollbackStep3 {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardViewManualRollbackStep3", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardViewTitleRollback {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardViewTitleRollback", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardViewTitleUpdate {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardViewTitleUpdate", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardWarningPowerOff {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardWarningPowerOff", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardWarningRestart {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardWarningRestart", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardWarningTitle {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardWarningTitle", resourceCulture);
			}
		}
		
		public static string FirmwareUpdateWizardWarningUsbSource {
			get {
				return ResourceManager.GetString("FirmwareUpdateWizardWarningUsbSource", resourceCulture);
			}
		}
		
		public static string FootSwitchDefaultName {
			get {
				return ResourceManager.GetString("FootSwitchDefaultName", resourceCulture);
			}
		}
		
		public static string FormatRfidTagAccessingRfidTag {
			get {
				return ResourceManager.GetString("FormatRfidTagAccessingRfidTag", resourceCulture);
			}
		}
		
		public static string FormatRfidTagConfirmationText {
			get {
				return ResourceManager.GetString("FormatRfidTagConfirmationText", resourceCulture);
			}
		}
		
		public static string FormatRfidTagFinished {
			get {
				return ResourceManager.GetString("FormatRfidTagFinished", resourceCulture);
			}
		}
	}
}
