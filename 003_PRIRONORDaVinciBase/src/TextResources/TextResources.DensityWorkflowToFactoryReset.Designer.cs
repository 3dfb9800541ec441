namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {

        public static string DensityWorkflowInstructionResultAdded {
            get {
                return ResourceManager.GetString("DensityWorkflowInstructionResultAdded", resourceCulture);
            }
        }
        
        public static string DensityWorkflowInstructionTaringSinker {
            get {
                return ResourceManager.GetString("DensityWorkflowInstructionTaringSinker", resourceCulture);
            }
        }
        
        public static string DensityWorkflowInstructionTaringSolid {
            get {
                return ResourceManager.GetString("DensityWorkflowInstructionTaringSolid", resourceCulture);
            }
        }
        
        public static string DensityWorkflowInstructionWeighingPycnometer {
            get {
                return ResourceManager.GetString("DensityWorkflowInstructionWeighingPycnometer", resourceCulture);
            }
        }
        
        public static string DensityWorkflowInstructionWeighingSinker {
            get {
                return ResourceManager.GetString("DensityWorkflowInstructionWeighingSinker", resourceCulture);
            }
        }
        
        public static string DensityWorkflowInstructionWeighingSolidInAir {
            get {
                return ResourceManager.GetString("DensityWorkflowInstructionWeighingSolidInAir", resourceCulture);
            }
        }
        
        public static string DensityWorkflowInstructionWeighingSolidInLiquid {
            get {
                return ResourceManager.GetString("DensityWorkflowInstructionWeighingSolidInLiquid", resourceCulture);
            }
        }
        
        public static string DensityWorkflowInstructionZeroing {
            get {
                return ResourceManager.GetString("DensityWorkflowInstructionZeroing", resourceCulture);
            }
        }
        
        public static string DensityWorkflowItemParametersValidationCoachText {
            get {
                return ResourceManager.GetString("DensityWorkflowItemParametersValidationCoachText", resourceCulture);
            }
        }
        
        public static string DensityWorkflowItemParametersValidationErrorMessageHeader {
            get {
                return ResourceManager.GetString("DensityWorkflowItemParametersValidationErrorMessageHeader", resourceCulture);
            }
        }
        
        public static string DensityWorkflowItemParametersValidationTitle {
            get {
                return ResourceManager.GetString("DensityWorkflowItemParametersValidationTitle", resourceCulture);
            }
        }
        
        public static string DensityWorkflowMessageBoxContentCancelWithResult {
            get {
                return ResourceManager.GetString("DensityWorkflowMessageBoxContentCancelWithResult", resourceCulture);
            }
        }
        
        public static string DensityWorkflowMessageBoxTitleCancelWithResult {
            get {
                return ResourceManager.GetString("DensityWorkflowMessageBoxTitleCancelWithResult", resourceCulture);
            }
        }
        
        public static string DensityWorkflowPlausibilityValidationCoachText {
            get {
                return ResourceManager.GetString("DensityWorkflowPlausibilityValidationCoachText", resourceCulture);
            }
        }
        
        public static string DensityWorkflowPlausibilityValidationErrorMessage {
            get {
                return ResourceManager.GetString("DensityWorkflowPlausibilityValidationErrorMessage", resourceCulture);
            }
        }
        
        public static string DensityWorkflowPlausibilityValidationTitle {
            get {
                return ResourceManager.GetString("DensityWorkflowPlausibilityValidationTitle", resourceCulture);
            }
        }
        
        public static string DensityWorkflowStateTextNew {
            get {
                return ResourceManager.GetString("DensityWorkflowStateTextNew", resourceCulture);
            }
        }
        
        public static string DensityWorkflowStateTextTare {
            get {
                return ResourceManager.GetString("DensityWorkflowStateTextTare", resourceCulture);
            }
        }
        
        public static string DensityWorkflowStateTextWeight {
            get {
                return ResourceManager.GetString("DensityWorkflowStateTextWeight", resourceCulture);
            }
        }
        
        public static string DensityWorkflowStateTextWeightInAir {
            get {
                return ResourceManager.GetString("DensityWorkflowStateTextWeightInAir", resourceCulture);
            }
        }
        
        public static string DensityWorkflowStateTextWeightInLiquid {
            get {
                return ResourceManager.GetString("DensityWorkflowStateTextWeightInLiquid", resourceCulture);
            }
        }
        
        public static string DensityWorkflowStateTextZero {
            get {
                return ResourceManager.GetString("DensityWorkflowStateTextZero", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailActionUpdatedSystemDefault {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailActionUpdatedSystemDefault", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailActionUpdatedUser {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailActionUpdatedUser", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailObjectName {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailObjectName", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailObjectNameFlap {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailObjectNameFlap", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailObjectNameLeftWithInner {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailObjectNameLeftWithInner", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailObjectNameLeftWithoutInner {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailObjectNameLeftWithoutInner", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailObjectNameRightWithInner {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailObjectNameRightWithInner", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailObjectNameRightWithoutInner {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailObjectNameRightWithoutInner", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailObjectNameTop {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailObjectNameTop", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailParameterDevicesAction {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailParameterDevicesAction", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailParameterDoorAutomationAperture {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailParameterDoorAutomationAperture", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailParameterDoorKeyLeftAction {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailParameterDoorKeyLeftAction", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailParameterDoorKeyRightAction {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailParameterDoorKeyRightAction", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailParameterDoorKeySmartViewAction {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailParameterDoorKeySmartViewAction", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailParameterDoorMode {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailParameterDoorMode", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailParameterDoorModeAutomated {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailParameterDoorModeAutomated", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailParameterDoorModeManual {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailParameterDoorModeManual", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailParameterInnerDoorAutomationAperture {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailParameterInnerDoorAutomationAperture", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailParameterOuterDoorAutomationAperture {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailParameterOuterDoorAutomationAperture", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailParameterOuterDoorMode {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailParameterOuterDoorMode", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailParameterSmartSensLeftAction {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailParameterSmartSensLeftAction", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailParameterSmartSensRightAction {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailParameterSmartSensRightAction", resourceCulture);
            }
        }
        
        public static string DoorAutomationAuditTrailParameterTareZeroResultAction {
            get {
                return ResourceManager.GetString("DoorAutomationAuditTrailParameterTareZeroResultAction", resourceCulture);
            }
        }
        
        public static string DosingHeadDataInitializationFailedMessage {
            get {
                return ResourceManager.GetString("DosingHeadDataInitializationFailedMessage", resourceCulture);
            }
        }
        
        public static string DosingHeadDataInitializationFailedTitle {
            get {
                return ResourceManager.GetString("DosingHeadDataInitializationFailedTitle", resourceCulture);
            }
        }
        
        public static string DosingHeadDataReadErrorTitle {
            get {
                return ResourceManager.GetString("DosingHeadDataReadErrorTitle", resourceCulture);
            }
        }
        
        public static string DosingHeadLabelFieldIdCurrentUser {
            get {
                return ResourceManager.GetString("DosingHeadLabelFieldIdCurrentUser", resourceCulture);
            }
        }
        
        public static string DosingHeadLabelFieldIdDensity {
            get {
                return ResourceManager.GetString("DosingHeadLabelFieldIdDensity", resourceCulture);
            }
        }
        
        public static string DosingHeadLabelFieldIdEmpty {
            get {
                return ResourceManager.GetString("DosingHeadLabelFieldIdEmpty", resourceCulture);
            }
        }
        
        public static string DosingHeadLabelFieldIdExpiryDate {
            get {
                return ResourceManager.GetString("DosingHeadLabelFieldIdExpiryDate", resourceCulture);
            }
        }
        
        public static string DosingHeadLabelFieldIdFillingDate {
            get {
                return ResourceManager.GetString("DosingHeadLabelFieldIdFillingDate", resourceCulture);
            }
        }
        
        public static string DosingHeadLabelFieldIdHeadId {
            get {
                return ResourceManager.GetString("DosingHeadLabelFieldIdHeadId", resourceCulture);
            }
        }
        
        public static string DosingHeadLabelFieldIdHeadType {
            get {
                return ResourceManager.GetString("DosingHeadLabelFieldIdHeadType", resourceCulture);
            }
        }
        
        public static string DosingHeadLabelFieldIdInfoId1 {
            get {
                return ResourceManager.GetString("DosingHeadLabelFieldIdInfoId1", resourceCulture);
            }
        }
        
        public static string DosingHeadLabelFieldIdInfoId2 {
            get {
                return ResourceManager.GetString("DosingHeadLabelFieldIdInfoId2", resourceCulture);
            }
        }
        
        public static string DosingHeadLabelFieldIdInfoId3 {
            get {
                return ResourceManager.GetString("DosingHeadLabelFieldIdInfoId3", resourceCulture);
            }
        }
        
        public static string DosingHeadLabelFieldIdLotId {
            get {
                return ResourceManager.GetString("DosingHeadLabelFieldIdLotId", resourceCulture);
            }
        }
        
        public static string DosingHeadLabelFieldIdMolMass {
            get {
                return ResourceManager.GetString("DosingHeadLabelFieldIdMolMass", resourceCulture);
            }
        }
        
        public static string DosingHeadLabelFieldIdPrintDateTime {
            get {
                return ResourceManager.GetString("DosingHeadLabelFieldIdPrintDateTime", resourceCulture);
            }
        }
        
        public static string DosingHeadLabelFieldIdPurity {
            get {
                return ResourceManager.GetString("DosingHeadLabelFieldIdPurity", resourceCulture);
            }
        }
        
        public static string DosingHeadLabelFieldIdSubstance {
            get {
                return ResourceManager.GetString("DosingHeadLabelFieldIdSubstance", resourceCulture);
            }
        }
        
        public static string DosingHeadReadErrorWarningLabel {
            get {
                return ResourceManager.GetString("DosingHeadReadErrorWarningLabel", resourceCulture);
            }
        }
        
        public static string DosingHeadReadWriteErrorHintLabel {
            get {
                return ResourceManager.GetString("DosingHeadReadWriteErrorHintLabel", resourceCulture);
            }
        }
        
        public static string DosingHeadReadWriteErrorOnExternalReaderHintLabel {
            get {
                return ResourceManager.GetString("DosingHeadReadWriteErrorOnExternalReaderHintLabel", resourceCulture);
            }
        }
        
        public static string DosingHeadUnitGramPerMilliliter {
            get {
                return ResourceManager.GetString("DosingHeadUnitGramPerMilliliter", resourceCulture);
            }
        }
        
        public static string DosingHeadUnitGramPerMol {
            get {
                return ResourceManager.GetString("DosingHeadUnitGramPerMol", resourceCulture);
            }
        }
        
        public static string DosingHeadUnitPercent {
            get {
                return ResourceManager.GetString("DosingHeadUnitPercent", resourceCulture);
            }
        }
        
        public static string DosingJobListExecutionText {
            get {
                return ResourceManager.GetString("DosingJobListExecutionText", resourceCulture);
            }
        }
        
        public static string DosingJobListExecutionTitle {
            get {
                return ResourceManager.GetString("DosingJobListExecutionTitle", resourceCulture);
            }
        }
        
        public static string DosingPositionWizardAdaptHeightToCheckVesselAlignmentMessage {
            get {
                return ResourceManager.GetString("DosingPositionWizardAdaptHeightToCheckVesselAlignmentMessage", resourceCulture);
            }
        }
        
        public static string DosingPositionWizardDosingHeadPositionTitle {
            get {
                return ResourceManager.GetString("DosingPositionWizardDosingHeadPositionTitle", resourceCulture);
            }
        }
        
        public static string DosingPositionWizardFineAdjustPositionMessage {
            get {
                return ResourceManager.GetString("DosingPositionWizardFineAdjustPositionMessage", resourceCulture);
            }
        }
        
        public static string DosingPositionWizardFineAdjustPositionTitle {
            get {
                return ResourceManager.GetString("DosingPositionWizardFineAdjustPositionTitle", resourceCulture);
            }
        }
        
        public static string DosingPositionWizardGoToDosingPositionMessage {
            get {
                return ResourceManager.GetString("DosingPositionWizardGoToDosingPositionMessage", resourceCulture);
            }
        }
        
        public static string DosingPositionWizardGoToVialConfirmationMessage {
            get {
                return ResourceManager.GetString("DosingPositionWizardGoToVialConfirmationMessage", resourceCulture);
            }
        }
        
        public static string DosingPositionWizardGoToVialMessage {
            get {
                return ResourceManager.GetString("DosingPositionWizardGoToVialMessage", resourceCulture);
            }
        }
        
        public static string DosingPositionWizardMovingHeadMessage {
            get {
                return ResourceManager.GetString("DosingPositionWizardMovingHeadMessage", resourceCulture);
            }
        }
        
        public static string DosingPositionWizardPositionTooHighValidationMessage {
            get {
                return ResourceManager.GetString("DosingPositionWizardPositionTooHighValidationMessage", resourceCulture);
            }
        }
        
        public static string DosingPositionWizardPositionUndefinedTitle {
            get {
                return ResourceManager.GetString("DosingPositionWizardPositionUndefinedTitle", resourceCulture);
            }
        }
        
        public static string DosingPositionWizardSetPositionMessage {
            get {
                return ResourceManager.GetString("DosingPositionWizardSetPositionMessage", resourceCulture);
            }
        }
        
        public static string DosingPositionWizardSetPositionTitle {
            get {
                return ResourceManager.GetString("DosingPositionWizardSetPositionTitle", resourceCulture);
            }
        }
        
        public static string DosingWizardFindPositionWorkactionMessage {
            get {
                return ResourceManager.GetString("DosingWizardFindPositionWorkactionMessage", resourceCulture);
            }
        }
        
        public static string DosingWizardMoveToDosingPositionWorkactionMessage {
            get {
                return ResourceManager.GetString("DosingWizardMoveToDosingPositionWorkactionMessage", resourceCulture);
            }
        }
        
        public static string EditDosingHeadAttachHeadLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadAttachHeadLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadCancelEditLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadCancelEditLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadCancelEditWarningLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadCancelEditWarningLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadCancelWriteLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadCancelWriteLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadCancelWriteWarningLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadCancelWriteWarningLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadDataTitle {
            get {
                return ResourceManager.GetString("EditDosingHeadDataTitle", resourceCulture);
            }
        }
        
        public static string EditDosingHeadDensityLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadDensityLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadDoseLimitLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadDoseLimitLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadEditFinishedLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadEditFinishedLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadExpiryDateBeforeDosingLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadExpiryDateBeforeDosingLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadExpiryDateLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadExpiryDateLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadFillingDateLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadFillingDateLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadId1LabelLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadId1LabelLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadId1ValueLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadId1ValueLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadId2LabelLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadId2LabelLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadId2ValueLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadId2ValueLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadId3LabelLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadId3LabelLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadId3ValueLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadId3ValueLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadLotIdLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadLotIdLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadMolarMassLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadMolarMassLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadPlaceHeadLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadPlaceHeadLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadProtectedHeadTypeHintLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadProtectedHeadTypeHintLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadProtectedHeadTypeOnExternalReaderHintLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadProtectedHeadTypeOnExternalReaderHintLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadProtectedHeadTypeWarningLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadProtectedHeadTypeWarningLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadPumpPressureLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadPumpPressureLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadPurityLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadPurityLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadReadingDataLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadReadingDataLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadRemainingLiquidQuantitySuffix {
            get {
                return ResourceManager.GetString("EditDosingHeadRemainingLiquidQuantitySuffix", resourceCulture);
            }
        }
        
        public static string EditDosingHeadRemainingPowderQuantitySuffix {
            get {
                return ResourceManager.GetString("EditDosingHeadRemainingPowderQuantitySuffix", resourceCulture);
            }
        }
        
        public static string EditDosingHeadRemainingQuantityLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadRemainingQuantityLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadSubstanceLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadSubstanceLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadTappingBeforeDosingLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadTappingBeforeDosingLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadTappingDuringDosingLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadTappingDuringDosingLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadVerifyDoseLimitBeforeDosingLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadVerifyDoseLimitBeforeDosingLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadVerifyQuantityBeforeDosingLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadVerifyQuantityBeforeDosingLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadWriteErrorWarningLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadWriteErrorWarningLabel", resourceCulture);
            }
        }
        
        public static string EditDosingHeadWritingDataLabel {
            get {
                return ResourceManager.GetString("EditDosingHeadWritingDataLabel", resourceCulture);
            }
        }
        
        public static string ElevatedPermissionLoginViewWorkactionLogin {
            get {
                return ResourceManager.GetString("ElevatedPermissionLoginViewWorkactionLogin", resourceCulture);
            }
        }
        
        public static string ErgoSensDefaultName {
            get {
                return ResourceManager.GetString("ErgoSensDefaultName", resourceCulture);
            }
        }
        
        public static string ErrorScreenTextBridgeHasNoSerialNumber {
            get {
                return ResourceManager.GetString("ErrorScreenTextBridgeHasNoSerialNumber", resourceCulture);
            }
        }
        
        public static string ErrorScreenTextGwpModeError {
            get {
                return ResourceManager.GetString("ErrorScreenTextGwpModeError", resourceCulture);
            }
        }
        
        public static string ErrorScreenTextLevelingSensorError {
            get {
                return ResourceManager.GetString("ErrorScreenTextLevelingSensorError", resourceCulture);
            }
        }
        
        public static string ErrorScreenTextMissingLicenseAgreement {
            get {
                return ResourceManager.GetString("ErrorScreenTextMissingLicenseAgreement", resourceCulture);
            }
        }
        
        public static string ErrorScreenTextWeighingBridgeError {
            get {
                return ResourceManager.GetString("ErrorScreenTextWeighingBridgeError", resourceCulture);
            }
        }
        
        public static string ErrorScreenTextWrongBalanceAssembly {
            get {
                return ResourceManager.GetString("ErrorScreenTextWrongBalanceAssembly", resourceCulture);
            }
        }
        
        public static string ExportAlibiFileFailedPopupMessage {
            get {
                return ResourceManager.GetString("ExportAlibiFileFailedPopupMessage", resourceCulture);
            }
        }
        
        public static string ExportAlibiFileFailedPopupTitle {
            get {
                return ResourceManager.GetString("ExportAlibiFileFailedPopupTitle", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentCompletionTitle {
            get {
                return ResourceManager.GetString("ExternalAdjustmentCompletionTitle", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentFactoryExternal3PtFineLinName {
            get {
                return ResourceManager.GetString("ExternalAdjustmentFactoryExternal3PtFineLinName", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentFactoryExternal5PtFineLinName {
            get {
                return ResourceManager.GetString("ExternalAdjustmentFactoryExternal5PtFineLinName", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentFailureMessage {
            get {
                return ResourceManager.GetString("ExternalAdjustmentFailureMessage", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentInstructionComment {
            get {
                return ResourceManager.GetString("ExternalAdjustmentInstructionComment", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentPlaceWeightStepInstruction {
            get {
                return ResourceManager.GetString("ExternalAdjustmentPlaceWeightStepInstruction", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentPopupPreparationInstructionsMessage {
            get {
                return ResourceManager.GetString("ExternalAdjustmentPopupPreparationInstructionsMessage", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentPopupPreparationInstructionsMessageOkReference {
            get {
                return ResourceManager.GetString("ExternalAdjustmentPopupPreparationInstructionsMessageOkReference", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentPopupPreparationInstructionsTitle {
            get {
                return ResourceManager.GetString("ExternalAdjustmentPopupPreparationInstructionsTitle", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentPushLoadStepInstruction {
            get {
                return ResourceManager.GetString("ExternalAdjustmentPushLoadStepInstruction", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentRemoveWeightStepInstruction {
            get {
                return ResourceManager.GetString("ExternalAdjustmentRemoveWeightStepInstruction", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentStepSpecification {
            get {
                return ResourceManager.GetString("ExternalAdjustmentStepSpecification", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentStepSpecificationTitle {
            get {
                return ResourceManager.GetString("ExternalAdjustmentStepSpecificationTitle", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentStepsPlaceWeightInstruction {
            get {
                return ResourceManager.GetString("ExternalAdjustmentStepsPlaceWeightInstruction", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentStepsRemoveWeightInstruction {
            get {
                return ResourceManager.GetString("ExternalAdjustmentStepsRemoveWeightInstruction", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentStepTestWeightNameLabel {
            get {
                return ResourceManager.GetString("ExternalAdjustmentStepTestWeightNameLabel", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentStepTestWeightNominalWeightLabel {
            get {
                return ResourceManager.GetString("ExternalAdjustmentStepTestWeightNominalWeightLabel", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentSuccessMessage {
            get {
                return ResourceManager.GetString("ExternalAdjustmentSuccessMessage", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentTestWeightInformationSelectionInstructionComment {
            get {
                return ResourceManager.GetString("ExternalAdjustmentTestWeightInformationSelectionInstructionComment", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentWarningMessage {
            get {
                return ResourceManager.GetString("ExternalAdjustmentWarningMessage", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentWeightSpecification {
            get {
                return ResourceManager.GetString("ExternalAdjustmentWeightSpecification", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentWeightSpecificationTitle {
            get {
                return ResourceManager.GetString("ExternalAdjustmentWeightSpecificationTitle", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentWeightStepInstruction {
            get {
                return ResourceManager.GetString("ExternalAdjustmentWeightStepInstruction", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentZeroingStepInstruction {
            get {
                return ResourceManager.GetString("ExternalAdjustmentZeroingStepInstruction", resourceCulture);
            }
        }
        
        public static string ExternalAdjustmentZeroStepInstruction {
            get {
                return ResourceManager.GetString("ExternalAdjustmentZeroStepInstruction", resourceCulture);
            }
        }
        
        public static string ExternalServiceAdjustmentLoad1Label {
            get {
                return ResourceManager.GetString("ExternalServiceAdjustmentLoad1Label", resourceCulture);
            }
        }
        
        public static string ExternalServiceAdjustmentLoad2Label {
            get {
                return ResourceManager.GetString("ExternalServiceAdjustmentLoad2Label", resourceCulture);
            }
        }
        
        public static string ExternalServiceAdjustmentLoad3Label {
            get {
                return ResourceManager.GetString("ExternalServiceAdjustmentLoad3Label", resourceCulture);
            }
        }
        
        public static string ExternalServiceAdjustmentLoad4Label {
            get {
                return ResourceManager.GetString("ExternalServiceAdjustmentLoad4Label", resourceCulture);
            }
        }
        
        public static string ExternalServiceAdjustmentTotalNominalWeightLabel {
            get {
                return ResourceManager.GetString("ExternalServiceAdjustmentTotalNominalWeightLabel", resourceCulture);
            }
        }
        
        public static string FactoryDefinedMethodNameAutomatedDosing {
            get {
                return ResourceManager.GetString("FactoryDefinedMethodNameAutomatedDosing", resourceCulture);
            }
        }
        
        public static string FactoryResetAuditTrailAction {
            get {
                return ResourceManager.GetString("FactoryResetAuditTrailAction", resourceCulture);
            }
        }
        
        public static string FactoryResetInformation {
            get {
                return ResourceManager.GetString("FactoryResetInformation", resourceCulture);
            }
        }
        
        public static string FactoryResetInformationLFT {
            get {
                return ResourceManager.GetString("FactoryResetInformationLFT", resourceCulture);
            }
        }
        
        public static string FactoryResetOptionDeleteHistoryLabel {
            get {
                return ResourceManager.GetString("FactoryResetOptionDeleteHistoryLabel", resourceCulture);
            }
        }
        
        public static string FactoryResetOptionDeleteHistoryLabelXsr {
            get {
                return ResourceManager.GetString("FactoryResetOptionDeleteHistoryLabelXsr", resourceCulture);
            }
        }
    }
}
