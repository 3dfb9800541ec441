namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {
        
        public static string StripPrintoutToleranceProfileMinWeighCertificateId {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileMinWeighCertificateId", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileMinWeighHeader {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileMinWeighHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileMinWeighMinimum {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileMinWeighMinimum", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileMinWeighTare {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileMinWeighTare", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileMinWeighType {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileMinWeighType", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileMinWeighTypeDynamic {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileMinWeighTypeDynamic", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileMinWeighTypeStaticMT {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileMinWeighTypeStaticMT", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileMinWeighTypeStaticThirdParty {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileMinWeighTypeStaticThirdParty", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileMinWeighTypeUser {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileMinWeighTypeUser", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileReadability {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileReadability", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileSafetyFactor {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileSafetyFactor", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileValueReleaseMode {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileValueReleaseMode", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileWeighingMode {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileWeighingMode", resourceCulture);
            }
        }
        
        public static string StripPrintoutToleranceProfileWeighingTolerance {
            get {
                return ResourceManager.GetString("StripPrintoutToleranceProfileWeighingTolerance", resourceCulture);
            }
        }
        
        public static string StripPrintoutUsbHidSettingDecimalDelimiter {
            get {
                return ResourceManager.GetString("StripPrintoutUsbHidSettingDecimalDelimiter", resourceCulture);
            }
        }
        
        public static string StripPrintoutUsbHidSettingEndOfLineCharacter {
            get {
                return ResourceManager.GetString("StripPrintoutUsbHidSettingEndOfLineCharacter", resourceCulture);
            }
        }
        
        public static string StripPrintoutUsbHidSettingFieldDelimiter {
            get {
                return ResourceManager.GetString("StripPrintoutUsbHidSettingFieldDelimiter", resourceCulture);
            }
        }
        
        public static string StripPrintoutUsbHidSettingIsHidDateEnabled {
            get {
                return ResourceManager.GetString("StripPrintoutUsbHidSettingIsHidDateEnabled", resourceCulture);
            }
        }
        
        public static string StripPrintoutUsbHidSettingIsHidResultId1Enabled {
            get {
                return ResourceManager.GetString("StripPrintoutUsbHidSettingIsHidResultId1Enabled", resourceCulture);
            }
        }
        
        public static string StripPrintoutUsbHidSettingIsHidResultId2Enabled {
            get {
                return ResourceManager.GetString("StripPrintoutUsbHidSettingIsHidResultId2Enabled", resourceCulture);
            }
        }
        
        public static string StripPrintoutUsbHidSettingIsHidTimeEnabled {
            get {
                return ResourceManager.GetString("StripPrintoutUsbHidSettingIsHidTimeEnabled", resourceCulture);
            }
        }
        
        public static string StripPrintoutUsbHidSettingIsNetIndicatorEnabled {
            get {
                return ResourceManager.GetString("StripPrintoutUsbHidSettingIsNetIndicatorEnabled", resourceCulture);
            }
        }
        
        public static string StripPrintoutUsbHidSettingIsPlusSignEnabled {
            get {
                return ResourceManager.GetString("StripPrintoutUsbHidSettingIsPlusSignEnabled", resourceCulture);
            }
        }
        
        public static string StripPrintoutUsbHidSettingIsSignPositionDetached {
            get {
                return ResourceManager.GetString("StripPrintoutUsbHidSettingIsSignPositionDetached", resourceCulture);
            }
        }
        
        public static string StripPrintoutUsbHidSettingIsUnitFieldEnabledValue {
            get {
                return ResourceManager.GetString("StripPrintoutUsbHidSettingIsUnitFieldEnabledValue", resourceCulture);
            }
        }
        
        public static string StripPrintoutUsbHidSettingNetIndicatorFieldLength {
            get {
                return ResourceManager.GetString("StripPrintoutUsbHidSettingNetIndicatorFieldLength", resourceCulture);
            }
        }
        
        public static string StripPrintoutUsbHidSettingsHeader {
            get {
                return ResourceManager.GetString("StripPrintoutUsbHidSettingsHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutUsbHidSettingSignForAllValues {
            get {
                return ResourceManager.GetString("StripPrintoutUsbHidSettingSignForAllValues", resourceCulture);
            }
        }
        
        public static string StripPrintoutUsbHidSettingSignForNegativeValuesOnly {
            get {
                return ResourceManager.GetString("StripPrintoutUsbHidSettingSignForNegativeValuesOnly", resourceCulture);
            }
        }
        
        public static string StripPrintoutUsbHidSettingSignLeftOfWeightDigits {
            get {
                return ResourceManager.GetString("StripPrintoutUsbHidSettingSignLeftOfWeightDigits", resourceCulture);
            }
        }
        
        public static string StripPrintoutUsbHidSettingSignLeftOfWeightField {
            get {
                return ResourceManager.GetString("StripPrintoutUsbHidSettingSignLeftOfWeightField", resourceCulture);
            }
        }
        
        public static string StripPrintoutUsbHidSettingsResultTransferTarget {
            get {
                return ResourceManager.GetString("StripPrintoutUsbHidSettingsResultTransferTarget", resourceCulture);
            }
        }
        
        public static string StripPrintoutUsbHidSettingUnitFieldLength {
            get {
                return ResourceManager.GetString("StripPrintoutUsbHidSettingUnitFieldLength", resourceCulture);
            }
        }
        
        public static string StripPrintoutUsbHidSettingWeightValueFieldLength {
            get {
                return ResourceManager.GetString("StripPrintoutUsbHidSettingWeightValueFieldLength", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementAutomaticLogOff {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementAutomaticLogOff", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementAutomaticLogOffTimeout {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementAutomaticLogOffTimeout", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementAutomaticLogOffTimeoutValue {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementAutomaticLogOffTimeoutValue", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementBalancePermissionsHeader {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementBalancePermissionsHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementGeneralHeader {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementGeneralHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementGeneralPermissionsHeader {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementGeneralPermissionsHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementGroupHeader {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementGroupHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementHeader {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementOperationBlockUnblockBalance {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementOperationBlockUnblockBalance", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementOperationCancelTask {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementOperationCancelTask", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementOperationConfigureDosingHead {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementOperationConfigureDosingHead", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementOperationConfigureMethods {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementOperationConfigureMethods", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementOperationConfigureRoutineTests {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementOperationConfigureRoutineTests", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementOperationConfigureSystem {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementOperationConfigureSystem", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementOperationConfigureUserManagement {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementOperationConfigureUserManagement", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementOperationExcludeOverwriteResult {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementOperationExcludeOverwriteResult", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementOperationExecuteExternalAdjustments {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementOperationExecuteExternalAdjustments", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementOperationExecuteRoutineTests {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementOperationExecuteRoutineTests", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementOperationExecuteService {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementOperationExecuteService", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementOperationResetBatchStatistics {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementOperationResetBatchStatistics", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementOperationViewAuditTrail {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementOperationViewAuditTrail", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementPasswordResetAllowed {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementPasswordResetAllowed", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementQualityManagementPermissionsHeader {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementQualityManagementPermissionsHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementUserAssignedGroupsHeader {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementUserAssignedGroupsHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementUserFirstName {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementUserFirstName", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementUserHeader {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementUserHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementUserLanguage {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementUserLanguage", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementUserLastName {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementUserLastName", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementUserManagementPermissionsHeader {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementUserManagementPermissionsHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementUsersProposalListEnabled {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementUsersProposalListEnabled", resourceCulture);
            }
        }
        
        public static string StripPrintoutUserManagementUserStatus {
            get {
                return ResourceManager.GetString("StripPrintoutUserManagementUserStatus", resourceCulture);
            }
        }
        
        public static string StripPrintoutWebServiceConfigurationHeader {
            get {
                return ResourceManager.GetString("StripPrintoutWebServiceConfigurationHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutWebServiceHeader {
            get {
                return ResourceManager.GetString("StripPrintoutWebServiceHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutWebServiceHttpsPort {
            get {
                return ResourceManager.GetString("StripPrintoutWebServiceHttpsPort", resourceCulture);
            }
        }
        
        public static string StripPrintoutWebServiceMode {
            get {
                return ResourceManager.GetString("StripPrintoutWebServiceMode", resourceCulture);
            }
        }
        
        public static string StripPrintoutWebServicePort {
            get {
                return ResourceManager.GetString("StripPrintoutWebServicePort", resourceCulture);
            }
        }
        
        public static string StripPrintoutWeighingItemDosingHeadInfoDensityOfLiquid {
            get {
                return ResourceManager.GetString("StripPrintoutWeighingItemDosingHeadInfoDensityOfLiquid", resourceCulture);
            }
        }
        
        public static string StripPrintoutWeighingItemDosingHeadInfoExpiryDate {
            get {
                return ResourceManager.GetString("StripPrintoutWeighingItemDosingHeadInfoExpiryDate", resourceCulture);
            }
        }
        
        public static string StripPrintoutWeighingItemDosingHeadInfoFillingDate {
            get {
                return ResourceManager.GetString("StripPrintoutWeighingItemDosingHeadInfoFillingDate", resourceCulture);
            }
        }
        
        public static string StripPrintoutWeighingItemDosingHeadInfoHeadId {
            get {
                return ResourceManager.GetString("StripPrintoutWeighingItemDosingHeadInfoHeadId", resourceCulture);
            }
        }
        
        public static string StripPrintoutWeighingItemDosingHeadInfoHeadType {
            get {
                return ResourceManager.GetString("StripPrintoutWeighingItemDosingHeadInfoHeadType", resourceCulture);
            }
        }
        
        public static string StripPrintoutWeighingItemDosingHeadInfoLotId {
            get {
                return ResourceManager.GetString("StripPrintoutWeighingItemDosingHeadInfoLotId", resourceCulture);
            }
        }
        
        public static string StripPrintoutWeighingItemDosingHeadInfoMolarMass {
            get {
                return ResourceManager.GetString("StripPrintoutWeighingItemDosingHeadInfoMolarMass", resourceCulture);
            }
        }
        
        public static string StripPrintoutWeighingItemDosingHeadInfoPurity {
            get {
                return ResourceManager.GetString("StripPrintoutWeighingItemDosingHeadInfoPurity", resourceCulture);
            }
        }
        
        public static string StripPrintoutWeighingItemDosingHeadInfoSubstance {
            get {
                return ResourceManager.GetString("StripPrintoutWeighingItemDosingHeadInfoSubstance", resourceCulture);
            }
        }
        
        public static string StripPrintoutWeighingItemReferenceAverageWeightForOnePiece {
            get {
                return ResourceManager.GetString("StripPrintoutWeighingItemReferenceAverageWeightForOnePiece", resourceCulture);
            }
        }
        
        public static string StripPrintoutWeighingItemReferenceNumberOfPieces {
            get {
                return ResourceManager.GetString("StripPrintoutWeighingItemReferenceNumberOfPieces", resourceCulture);
            }
        }
        
        public static string StripPrintoutWeighingMethodProtocol {
            get {
                return ResourceManager.GetString("StripPrintoutWeighingMethodProtocol", resourceCulture);
            }
        }
        
        public static string StripPrintoutWeighingResultNetWeight_FixedText_LFT {
            get {
                return ResourceManager.GetString("StripPrintoutWeighingResultNetWeight_FixedText_LFT", resourceCulture);
            }
        }
        
        public static string StripPrintoutWeightsQualityHeader {
            get {
                return ResourceManager.GetString("StripPrintoutWeightsQualityHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutWiredNetworkAdapterDefaultGateway {
            get {
                return ResourceManager.GetString("StripPrintoutWiredNetworkAdapterDefaultGateway", resourceCulture);
            }
        }
        
        public static string StripPrintoutWiredNetworkAdapterDhcpEnabled {
            get {
                return ResourceManager.GetString("StripPrintoutWiredNetworkAdapterDhcpEnabled", resourceCulture);
            }
        }
        
        public static string StripPrintoutWiredNetworkAdapterHeader {
            get {
                return ResourceManager.GetString("StripPrintoutWiredNetworkAdapterHeader", resourceCulture);
            }
        }
        
        public static string StripPrintoutWiredNetworkAdapterHostName {
            get {
                return ResourceManager.GetString("StripPrintoutWiredNetworkAdapterHostName", resourceCulture);
            }
        }
        
        public static string StripPrintoutWiredNetworkAdapterIpAddress {
            get {
                return ResourceManager.GetString("StripPrintoutWiredNetworkAdapterIpAddress", resourceCulture);
            }
        }
        
        public static string StripPrintoutWiredNetworkAdapterMacAddress {
            get {
                return ResourceManager.GetString("StripPrintoutWiredNetworkAdapterMacAddress", resourceCulture);
            }
        }
        
        public static string StripPrintoutWiredNetworkAdapterPrimaryDns {
            get {
                return ResourceManager.GetString("StripPrintoutWiredNetworkAdapterPrimaryDns", resourceCulture);
            }
        }
        
        public static string StripPrintoutWiredNetworkAdapterSecondaryDns {
            get {
                return ResourceManager.GetString("StripPrintoutWiredNetworkAdapterSecondaryDns", resourceCulture);
            }
        }
        
        public static string StripPrintoutWiredNetworkAdapterSubnetMask {
            get {
                return ResourceManager.GetString("StripPrintoutWiredNetworkAdapterSubnetMask", resourceCulture);
            }
        }
        
        public static string StripWebServiceCertificateInstalled {
            get {
                return ResourceManager.GetString("StripWebServiceCertificateInstalled", resourceCulture);
            }
        }
        
        public static string StripWebServiceSessionTimeoutInMinutes {
            get {
                return ResourceManager.GetString("StripWebServiceSessionTimeoutInMinutes", resourceCulture);
            }
        }
        
        public static string SwitchToLabXNotPossibleMessage {
            get {
                return ResourceManager.GetString("SwitchToLabXNotPossibleMessage", resourceCulture);
            }
        }
        
        public static string SwitchToLabXNotPossibleTitle {
            get {
                return ResourceManager.GetString("SwitchToLabXNotPossibleTitle", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionAlibiMemoryAlmostFull {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionAlibiMemoryAlmostFull", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionAlibiMemoryFull {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionAlibiMemoryFull", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionAlibiMemoryNotWorking {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionAlibiMemoryNotWorking", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionAutomaticDoorErrorFlap {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionAutomaticDoorErrorFlap", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionAutomaticDoorErrorLeftInner {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionAutomaticDoorErrorLeftInner", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionAutomaticDoorErrorLeftOuter {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionAutomaticDoorErrorLeftOuter", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionAutomaticDoorErrorRadial {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionAutomaticDoorErrorRadial", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionAutomaticDoorErrorRightInner {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionAutomaticDoorErrorRightInner", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionAutomaticDoorErrorRightOuter {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionAutomaticDoorErrorRightOuter", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionAutomaticDoorErrorTop {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionAutomaticDoorErrorTop", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionAutomaticDoorNotWorking {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionAutomaticDoorNotWorking", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionAutomaticInternalIonizerNotWorking {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionAutomaticInternalIonizerNotWorking", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionBalanceResetFailed {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionBalanceResetFailed", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionCalibrationExpired {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionCalibrationExpired", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionCalibrationReminder {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionCalibrationReminder", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionCriticalMemoryUsage {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionCriticalMemoryUsage", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionCriticalSystemStorageUsage {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionCriticalSystemStorageUsage", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionDateNotSetOrLost {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionDateNotSetOrLost", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionDetailsAlibiMemoryNotWorking {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionDetailsAlibiMemoryNotWorking", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionDetailsDosingLiftMovingDueToBlocking {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionDetailsDosingLiftMovingDueToBlocking", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionDetailsDosingModuleCouplingError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionDetailsDosingModuleCouplingError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionDetailsDosingModuleGeneralError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionDetailsDosingModuleGeneralError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionDetailsSampleChangerInitializeError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionDetailsSampleChangerInitializeError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionDetailsSampleChangerMissingError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionDetailsSampleChangerMissingError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionDetailsSampleChangerTooStrongResistanceError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionDetailsSampleChangerTooStrongResistanceError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionDetailsUnknownSubDeviceDetected {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionDetailsUnknownSubDeviceDetected", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionDosingLiftMovingDueToBlocking {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionDosingLiftMovingDueToBlocking", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionDosingLiftNotWorking {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionDosingLiftNotWorking", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionDosingModuleCouplingError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionDosingModuleCouplingError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionDosingModuleGeneralError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionDosingModuleGeneralError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionDosingProcessFailed {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionDosingProcessFailed", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionGwpModeHasError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionGwpModeHasError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionHighMemoryUsage {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionHighMemoryUsage", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionHighSystemStorageUsage {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionHighSystemStorageUsage", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionLevelingSensorError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionLevelingSensorError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionLicenseAgreementMissing {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionLicenseAgreementMissing", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionMcpConnectionError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionMcpConnectionError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionMcpInitializationError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionMcpInitializationError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionMcpTempOrOverCurrentError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionMcpTempOrOverCurrentError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionMoveDosingHeadToHomeFailed {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionMoveDosingHeadToHomeFailed", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionNoPumpAttached {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionNoPumpAttached", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionOutOfLevel {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionOutOfLevel", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionPairingError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionPairingError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionPumpHardwareError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionPumpHardwareError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionPumpNoPressureDecreaseWithOpenValveError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionPumpNoPressureDecreaseWithOpenValveError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionPumpNoPressureIncreaseError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionPumpNoPressureIncreaseError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionPumpOverpressureError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionPumpOverpressureError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionRfidReaderConnectionError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionRfidReaderConnectionError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionRfidReaderConnectionErrorDosingReaderDescription {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionRfidReaderConnectionErrorDosingReaderDescription", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionRfidReaderConnectionErrorEasyScan {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionRfidReaderConnectionErrorEasyScan", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionRfidReaderConnectionErrorInternalReaderDescription {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionRfidReaderConnectionErrorInternalReaderDescription", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionSampleChangerInitializeError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionSampleChangerInitializeError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionSampleChangerMissingError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionSampleChangerMissingError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionSampleChangerTooStrongResistanceError {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionSampleChangerTooStrongResistanceError", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionServiceReminder {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionServiceReminder", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionSmartSensNotWorking {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionSmartSensNotWorking", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionStaticDetectionNotWorking {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionStaticDetectionNotWorking", resourceCulture);
            }
        }
        
        public static string SystemMessageDescriptionTestWeight {
            get {
                return ResourceManager.GetString("SystemMessageDescriptionTestWeight", resourceCulture);
            }
        }
    }
}
