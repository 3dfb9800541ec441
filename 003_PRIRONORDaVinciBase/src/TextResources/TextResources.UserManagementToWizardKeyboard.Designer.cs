namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {

        public static string UserManagementUserIdExistsStatusBarMessage {
            get {
                return ResourceManager.GetString("UserManagementUserIdExistsStatusBarMessage", resourceCulture);
            }
        }
        
        public static string UserManagementUserLanguage {
            get {
                return ResourceManager.GetString("UserManagementUserLanguage", resourceCulture);
            }
        }
        
        public static string UserManagementUserLastName {
            get {
                return ResourceManager.GetString("UserManagementUserLastName", resourceCulture);
            }
        }
        
        public static string UserManagementUserNoGroupAssignments {
            get {
                return ResourceManager.GetString("UserManagementUserNoGroupAssignments", resourceCulture);
            }
        }
        
        public static string UserManagementUserSetPasswordTitle {
            get {
                return ResourceManager.GetString("UserManagementUserSetPasswordTitle", resourceCulture);
            }
        }
        
        public static string UserManagementUserUserId {
            get {
                return ResourceManager.GetString("UserManagementUserUserId", resourceCulture);
            }
        }
        
        public static string UserModeActivationAuditTrailAction {
            get {
                return ResourceManager.GetString("UserModeActivationAuditTrailAction", resourceCulture);
            }
        }
        
        public static string UserModeLarsConnectedLabel {
            get {
                return ResourceManager.GetString("UserModeLarsConnectedLabel", resourceCulture);
            }
        }
        
        public static string UserNameAdministrator {
            get {
                return ResourceManager.GetString("UserNameAdministrator", resourceCulture);
            }
        }
        
        public static string UserNameUser {
            get {
                return ResourceManager.GetString("UserNameUser", resourceCulture);
            }
        }
        
        public static string ValidateLftStartupNoMethod {
            get {
                return ResourceManager.GetString("ValidateLftStartupNoMethod", resourceCulture);
            }
        }
        
        public static string ValidateLftStartupNoProfile {
            get {
                return ResourceManager.GetString("ValidateLftStartupNoProfile", resourceCulture);
            }
        }
        
        public static string ValidateLftStartupWrongReadability {
            get {
                return ResourceManager.GetString("ValidateLftStartupWrongReadability", resourceCulture);
            }
        }
        
        public static string ValidateLftStartupWrongUnit {
            get {
                return ResourceManager.GetString("ValidateLftStartupWrongUnit", resourceCulture);
            }
        }
        
        public static string ValidateValueExceedsTargetWeight {
            get {
                return ResourceManager.GetString("ValidateValueExceedsTargetWeight", resourceCulture);
            }
        }
        
        public static string ValidationAllowedEnvironmentMode {
            get {
                return ResourceManager.GetString("ValidationAllowedEnvironmentMode", resourceCulture);
            }
        }
        
        public static string ValidationAllowedReadability {
            get {
                return ResourceManager.GetString("ValidationAllowedReadability", resourceCulture);
            }
        }
        
        public static string ValidationAllowedValueReleaseMode {
            get {
                return ResourceManager.GetString("ValidationAllowedValueReleaseMode", resourceCulture);
            }
        }
        
        public static string ValidationAllowedWeighingMode {
            get {
                return ResourceManager.GetString("ValidationAllowedWeighingMode", resourceCulture);
            }
        }
        
        public static string ValidationAlphanumeric {
            get {
                return ResourceManager.GetString("ValidationAlphanumeric", resourceCulture);
            }
        }
        
        public static string ValidationAtLeastOneItemRequired {
            get {
                return ResourceManager.GetString("ValidationAtLeastOneItemRequired", resourceCulture);
            }
        }
        
        public static string ValidationAutomaticZeroDriftCompensation {
            get {
                return ResourceManager.GetString("ValidationAutomaticZeroDriftCompensation", resourceCulture);
            }
        }
        
        public static string ValidationBlockPermission {
            get {
                return ResourceManager.GetString("ValidationBlockPermission", resourceCulture);
            }
        }
        
        public static string ValidationBlockPermissionExecuteServiceIsActive {
            get {
                return ResourceManager.GetString("ValidationBlockPermissionExecuteServiceIsActive", resourceCulture);
            }
        }
        
        public static string ValidationBoundarySpaces {
            get {
                return ResourceManager.GetString("ValidationBoundarySpaces", resourceCulture);
            }
        }
        
        public static string ValidationCalibrationTypeChange {
            get {
                return ResourceManager.GetString("ValidationCalibrationTypeChange", resourceCulture);
            }
        }
        
        public static string ValidationContinuousMinWeighConfiguration {
            get {
                return ResourceManager.GetString("ValidationContinuousMinWeighConfiguration", resourceCulture);
            }
        }
        
        public static string ValidationCustomUnitInUse {
            get {
                return ResourceManager.GetString("ValidationCustomUnitInUse", resourceCulture);
            }
        }
        
        public static string ValidationCustomUnitNameInvalidKnownUnit {
            get {
                return ResourceManager.GetString("ValidationCustomUnitNameInvalidKnownUnit", resourceCulture);
            }
        }
        
        public static string ValidationCustomUnitNameInvalidLength {
            get {
                return ResourceManager.GetString("ValidationCustomUnitNameInvalidLength", resourceCulture);
            }
        }
        
        public static string ValidationCustomUnitNameInvalidSimilarToKnownUnit {
            get {
                return ResourceManager.GetString("ValidationCustomUnitNameInvalidSimilarToKnownUnit", resourceCulture);
            }
        }
        
        public static string ValidationCustomUnitNameInvalidSimilarToSpecialString {
            get {
                return ResourceManager.GetString("ValidationCustomUnitNameInvalidSimilarToSpecialString", resourceCulture);
            }
        }
        
        public static string ValidationCustomUnitNameInvalidSpecialString {
            get {
                return ResourceManager.GetString("ValidationCustomUnitNameInvalidSpecialString", resourceCulture);
            }
        }
        
        public static string ValidationEmptyMinWeighConfiguration {
            get {
                return ResourceManager.GetString("ValidationEmptyMinWeighConfiguration", resourceCulture);
            }
        }
        
        public static string ValidationFileNameCharacter {
            get {
                return ResourceManager.GetString("ValidationFileNameCharacter", resourceCulture);
            }
        }
        
        public static string ValidationFilePathCharacter {
            get {
                return ResourceManager.GetString("ValidationFilePathCharacter", resourceCulture);
            }
        }
        
        public static string ValidationGroupBlockPermission {
            get {
                return ResourceManager.GetString("ValidationGroupBlockPermission", resourceCulture);
            }
        }
        
        public static string ValidationGroupDelete {
            get {
                return ResourceManager.GetString("ValidationGroupDelete", resourceCulture);
            }
        }
        
        public static string ValidationGroupUnmanaged {
            get {
                return ResourceManager.GetString("ValidationGroupUnmanaged", resourceCulture);
            }
        }
        
        public static string ValidationGroupUserMgmtPermission {
            get {
                return ResourceManager.GetString("ValidationGroupUserMgmtPermission", resourceCulture);
            }
        }
        
        public static string ValidationGroupWithUsers {
            get {
                return ResourceManager.GetString("ValidationGroupWithUsers", resourceCulture);
            }
        }
        
        public static string ValidationHostNameCharacter {
            get {
                return ResourceManager.GetString("ValidationHostNameCharacter", resourceCulture);
            }
        }
        
        public static string ValidationIncompleteMinWeighSetting {
            get {
                return ResourceManager.GetString("ValidationIncompleteMinWeighSetting", resourceCulture);
            }
        }
        
        public static string ValidationInvalidControlLimit {
            get {
                return ResourceManager.GetString("ValidationInvalidControlLimit", resourceCulture);
            }
        }
        
        public static string ValidationInvalidLimitUnit {
            get {
                return ResourceManager.GetString("ValidationInvalidLimitUnit", resourceCulture);
            }
        }
        
        public static string ValidationInvalidMinimalTareWeightUnit {
            get {
                return ResourceManager.GetString("ValidationInvalidMinimalTareWeightUnit", resourceCulture);
            }
        }
        
        public static string ValidationInvalidNominalUnit {
            get {
                return ResourceManager.GetString("ValidationInvalidNominalUnit", resourceCulture);
            }
        }
        
        public static string ValidationInvalidWarningLimit {
            get {
                return ResourceManager.GetString("ValidationInvalidWarningLimit", resourceCulture);
            }
        }
        
        public static string ValidationIpAddress {
            get {
                return ResourceManager.GetString("ValidationIpAddress", resourceCulture);
            }
        }
        
        public static string ValidationIpAddressNotSupported {
            get {
                return ResourceManager.GetString("ValidationIpAddressNotSupported", resourceCulture);
            }
        }
        
        public static string ValidationMandatoryInput {
            get {
                return ResourceManager.GetString("ValidationMandatoryInput", resourceCulture);
            }
        }
        
        public static string ValidationMandatoryMinWeighCalibration {
            get {
                return ResourceManager.GetString("ValidationMandatoryMinWeighCalibration", resourceCulture);
            }
        }
        
        public static string ValidationNull {
            get {
                return ResourceManager.GetString("ValidationNull", resourceCulture);
            }
        }
        
        public static string ValidationRemovingOfUsedTargetAndTolerances {
            get {
                return ResourceManager.GetString("ValidationRemovingOfUsedTargetAndTolerances", resourceCulture);
            }
        }
        
        public static string ValidationRequiredPropertyValue {
            get {
                return ResourceManager.GetString("ValidationRequiredPropertyValue", resourceCulture);
            }
        }
        
        public static string ValidationServerName {
            get {
                return ResourceManager.GetString("ValidationServerName", resourceCulture);
            }
        }
        
        public static string ValidationSubnetMask {
            get {
                return ResourceManager.GetString("ValidationSubnetMask", resourceCulture);
            }
        }
        
        public static string ValidationTextLength {
            get {
                return ResourceManager.GetString("ValidationTextLength", resourceCulture);
            }
        }
        
        public static string ValidationTextLengthMaxOnly {
            get {
                return ResourceManager.GetString("ValidationTextLengthMaxOnly", resourceCulture);
            }
        }
        
        public static string ValidationToleranceProfileEdit {
            get {
                return ResourceManager.GetString("ValidationToleranceProfileEdit", resourceCulture);
            }
        }
        
        public static string ValidationToleranceProfileNotGwpCompatible {
            get {
                return ResourceManager.GetString("ValidationToleranceProfileNotGwpCompatible", resourceCulture);
            }
        }
        
        public static string ValidationUniqueValue {
            get {
                return ResourceManager.GetString("ValidationUniqueValue", resourceCulture);
            }
        }
        
        public static string ValidationUnitInUseNewProfile {
            get {
                return ResourceManager.GetString("ValidationUnitInUseNewProfile", resourceCulture);
            }
        }
        
        public static string ValidationUnsupportedWeightUnits {
            get {
                return ResourceManager.GetString("ValidationUnsupportedWeightUnits", resourceCulture);
            }
        }
        
        public static string ValidationUserCurrent {
            get {
                return ResourceManager.GetString("ValidationUserCurrent", resourceCulture);
            }
        }
        
        public static string ValidationUserDeactivate {
            get {
                return ResourceManager.GetString("ValidationUserDeactivate", resourceCulture);
            }
        }
        
        public static string ValidationUserDelete {
            get {
                return ResourceManager.GetString("ValidationUserDelete", resourceCulture);
            }
        }
        
        public static string ValidationUserGroupRemove {
            get {
                return ResourceManager.GetString("ValidationUserGroupRemove", resourceCulture);
            }
        }
        
        public static string ValidationUserManagementPermission {
            get {
                return ResourceManager.GetString("ValidationUserManagementPermission", resourceCulture);
            }
        }
        
        public static string ValidationUserUnmanaged {
            get {
                return ResourceManager.GetString("ValidationUserUnmanaged", resourceCulture);
            }
        }
        
        public static string ValidationWebServicePort {
            get {
                return ResourceManager.GetString("ValidationWebServicePort", resourceCulture);
            }
        }
        
        public static string WebServiceCertificatePopupPasswordLengthValidationFailedMessage {
            get {
                return ResourceManager.GetString("WebServiceCertificatePopupPasswordLengthValidationFailedMessage", resourceCulture);
            }
        }
        
        public static string WebServiceCertificateSettingsPasswordPopupLabel {
            get {
                return ResourceManager.GetString("WebServiceCertificateSettingsPasswordPopupLabel", resourceCulture);
            }
        }
        
        public static string WebServiceCertificateSettingsPasswordPopupTitle {
            get {
                return ResourceManager.GetString("WebServiceCertificateSettingsPasswordPopupTitle", resourceCulture);
            }
        }
        
        public static string WebServiceMessageBoxSessionClientPasswordValidationFailedMessage {
            get {
                return ResourceManager.GetString("WebServiceMessageBoxSessionClientPasswordValidationFailedMessage", resourceCulture);
            }
        }
        
        public static string WebServiceMessageBoxSessionClientPasswordValidationFailedTitle {
            get {
                return ResourceManager.GetString("WebServiceMessageBoxSessionClientPasswordValidationFailedTitle", resourceCulture);
            }
        }
        
        public static string WeighingItemExclusionCommentCaptureWeightNotStable {
            get {
                return ResourceManager.GetString("WeighingItemExclusionCommentCaptureWeightNotStable", resourceCulture);
            }
        }
        
        public static string WeighingItemExclusionCommentCaptureWeightOverload {
            get {
                return ResourceManager.GetString("WeighingItemExclusionCommentCaptureWeightOverload", resourceCulture);
            }
        }
        
        public static string WeighingItemExclusionCommentCaptureWeightUnderload {
            get {
                return ResourceManager.GetString("WeighingItemExclusionCommentCaptureWeightUnderload", resourceCulture);
            }
        }
        
        public static string WeighingItemExclusionCommentDefault {
            get {
                return ResourceManager.GetString("WeighingItemExclusionCommentDefault", resourceCulture);
            }
        }
        
        public static string WeighingItemExclusionCommentDensityDeterminationCanceled {
            get {
                return ResourceManager.GetString("WeighingItemExclusionCommentDensityDeterminationCanceled", resourceCulture);
            }
        }
        
        public static string WeighingItemExclusionCommentDensityOutsidePlausibility {
            get {
                return ResourceManager.GetString("WeighingItemExclusionCommentDensityOutsidePlausibility", resourceCulture);
            }
        }
        
        public static string WeighingItemExclusionCommentDosingAborted {
            get {
                return ResourceManager.GetString("WeighingItemExclusionCommentDosingAborted", resourceCulture);
            }
        }
        
        public static string WeighingItemExclusionCommentDosingCanceled {
            get {
                return ResourceManager.GetString("WeighingItemExclusionCommentDosingCanceled", resourceCulture);
            }
        }
        
        public static string WeighingItemExclusionCommentHeadCouplingOperationError {
            get {
                return ResourceManager.GetString("WeighingItemExclusionCommentHeadCouplingOperationError", resourceCulture);
            }
        }
        
        public static string WeighingItemExclusionCommentPlausibility {
            get {
                return ResourceManager.GetString("WeighingItemExclusionCommentPlausibility", resourceCulture);
            }
        }
        
        public static string WeighingItemExclusionCommentSolutionPreparationInvalidResult {
            get {
                return ResourceManager.GetString("WeighingItemExclusionCommentSolutionPreparationInvalidResult", resourceCulture);
            }
        }
        
        public static string WeighingItemExclusionCommentSpilloverRisk {
            get {
                return ResourceManager.GetString("WeighingItemExclusionCommentSpilloverRisk", resourceCulture);
            }
        }
        
        public static string WeighingItemExclusionCommentTargetExceedsBalanceCapacity {
            get {
                return ResourceManager.GetString("WeighingItemExclusionCommentTargetExceedsBalanceCapacity", resourceCulture);
            }
        }
        
        public static string WeighingItemExclusionCommentVialNotFound {
            get {
                return ResourceManager.GetString("WeighingItemExclusionCommentVialNotFound", resourceCulture);
            }
        }
        
        public static string WeighingViewCalculatedConcentrationText {
            get {
                return ResourceManager.GetString("WeighingViewCalculatedConcentrationText", resourceCulture);
            }
        }
        
        public static string WeighingViewInfoWeightText {
            get {
                return ResourceManager.GetString("WeighingViewInfoWeightText", resourceCulture);
            }
        }
        
        public static string WeightInputWizardErrorPopupMessage {
            get {
                return ResourceManager.GetString("WeightInputWizardErrorPopupMessage", resourceCulture);
            }
        }
        
        public static string WeightInputWizardErrorPopupNoTestWeightMessage {
            get {
                return ResourceManager.GetString("WeightInputWizardErrorPopupNoTestWeightMessage", resourceCulture);
            }
        }
        
        public static string WeightInputWizardErrorPopupTitle {
            get {
                return ResourceManager.GetString("WeightInputWizardErrorPopupTitle", resourceCulture);
            }
        }
        
        public static string WeightInputWizardNominalWeightLabel {
            get {
                return ResourceManager.GetString("WeightInputWizardNominalWeightLabel", resourceCulture);
            }
        }
        
        public static string WeightInputWizardSelectionInstruction {
            get {
                return ResourceManager.GetString("WeightInputWizardSelectionInstruction", resourceCulture);
            }
        }
        
        public static string WeightInputWizardSelectionLabel {
            get {
                return ResourceManager.GetString("WeightInputWizardSelectionLabel", resourceCulture);
            }
        }
        
        public static string WeightInputWizardSelectionTitle {
            get {
                return ResourceManager.GetString("WeightInputWizardSelectionTitle", resourceCulture);
            }
        }
        
        public static string WizardKeyboardWorkactionAccept {
            get {
                return ResourceManager.GetString("WizardKeyboardWorkactionAccept", resourceCulture);
            }
        }
    }
}
