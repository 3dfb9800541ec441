namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {
        public static string ToleranceProfileAuditTrailParameterMilligram {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterMilligram", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterMinWeighType {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterMinWeighType", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterMomme {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterMomme", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterName {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterName", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterNewton {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterNewton", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterNone {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterNone", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterOunce {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterOunce", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterPennyweight {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterPennyweight", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterPercent {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterPercent", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterPieces {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterPieces", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterPound {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterPound", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterPoundOunce {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterPoundOunce", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterProfileAutomaticZeroDriftCompensation {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterProfileAutomaticZeroDriftCompensation", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterProfileEnvironmentMode {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterProfileEnvironmentMode", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterProfileReadability {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterProfileReadability", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterProfileValueReleaseMode {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterProfileValueReleaseMode", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterProfileWeighingMode {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterProfileWeighingMode", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterSafetyFactor {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterSafetyFactor", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterSingaporeTael {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterSingaporeTael", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterSmallestNetWeight1 {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterSmallestNetWeight1", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterSmallestNetWeight1Unit1 {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterSmallestNetWeight1Unit1", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterSmallestNetWeight2 {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterSmallestNetWeight2", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterSmallestNetWeight3 {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterSmallestNetWeight3", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterSmallestNetWeightUnit2 {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterSmallestNetWeightUnit2", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterSmallestNetWeightUnit3 {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterSmallestNetWeightUnit3", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterTaiwanTael {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterTaiwanTael", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterTareWeight1 {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterTareWeight1", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterTareWeight1Unit {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterTareWeight1Unit", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterTareWeight2 {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterTareWeight2", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterTareWeight2Unit {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterTareWeight2Unit", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterTareWeight3 {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterTareWeight3", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterTareWeight3Unit {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterTareWeight3Unit", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterTical {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterTical", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterTola {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterTola", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterTon {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterTon", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterTroyOunce {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterTroyOunce", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailParameterWeighingTolerance {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailParameterWeighingTolerance", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailUnitAllowed {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailUnitAllowed", resourceCulture);
            }
        }
        public static string ToleranceProfileAuditTrailUnitNotAllowed {
            get {
                return ResourceManager.GetString("ToleranceProfileAuditTrailUnitNotAllowed", resourceCulture);
            }
        }
        public static string ToleranceProfileFactoryName {
            get {
                return ResourceManager.GetString("ToleranceProfileFactoryName", resourceCulture);
            }
        }
        public static string ToleranceProfilesNone {
            get {
                return ResourceManager.GetString("ToleranceProfilesNone", resourceCulture);
            }
        }
        public static string TopFlyInContentNavigationAdjustments {
            get {
                return ResourceManager.GetString("TopFlyInContentNavigationAdjustments", resourceCulture);
            }
        }
        public static string TopFlyInContentNavigationManualOperations {
            get {
                return ResourceManager.GetString("TopFlyInContentNavigationManualOperations", resourceCulture);
            }
        }
        public static string TopFlyInContentNavigationMethods {
            get {
                return ResourceManager.GetString("TopFlyInContentNavigationMethods", resourceCulture);
            }
        }
        public static string TopFlyInContentNavigationRoutineTests {
            get {
                return ResourceManager.GetString("TopFlyInContentNavigationRoutineTests", resourceCulture);
            }
        }
        public static string TopFlyInContentNavigationTasks {
            get {
                return ResourceManager.GetString("TopFlyInContentNavigationTasks", resourceCulture);
            }
        }
        public static string TopFlyInTitle {
            get {
                return ResourceManager.GetString("TopFlyInTitle", resourceCulture);
            }
        }
        public static string TouchTestIntroductionMessage {
            get {
                return ResourceManager.GetString("TouchTestIntroductionMessage", resourceCulture);
            }
        }
        public static string TouchTestIntroductionTitle {
            get {
                return ResourceManager.GetString("TouchTestIntroductionTitle", resourceCulture);
            }
        }
        public static string TouchTestMissedMessage {
            get {
                return ResourceManager.GetString("TouchTestMissedMessage", resourceCulture);
            }
        }
        public static string TouchTestMissedTitle {
            get {
                return ResourceManager.GetString("TouchTestMissedTitle", resourceCulture);
            }
        }
        public static string TouchTestResultMessage {
            get {
                return ResourceManager.GetString("TouchTestResultMessage", resourceCulture);
            }
        }
        public static string TouchTestResultTitle {
            get {
                return ResourceManager.GetString("TouchTestResultTitle", resourceCulture);
            }
        }
        public static string TouchTestWorkactionPressHere {
            get {
                return ResourceManager.GetString("TouchTestWorkactionPressHere", resourceCulture);
            }
        }
        public static string TypeDataResetAuditTrailAction {
            get {
                return ResourceManager.GetString("TypeDataResetAuditTrailAction", resourceCulture);
            }
        }
        public static string UnattendedRoutineTestInstruction {
            get {
                return ResourceManager.GetString("UnattendedRoutineTestInstruction", resourceCulture);
            }
        }
        public static string UnattendedRoutineTestInstructionComment {
            get {
                return ResourceManager.GetString("UnattendedRoutineTestInstructionComment", resourceCulture);
            }
        }
        public static string UnblockSettingsPasswordPopupLabel {
            get {
                return ResourceManager.GetString("UnblockSettingsPasswordPopupLabel", resourceCulture);
            }
        }
        public static string UnblockSettingsPasswordPopupTitle {
            get {
                return ResourceManager.GetString("UnblockSettingsPasswordPopupTitle", resourceCulture);
            }
        }
        public static string UnknownPeripheralSoftwareVersion {
            get {
                return ResourceManager.GetString("UnknownPeripheralSoftwareVersion", resourceCulture);
            }
        }
        public static string UserAdjustmentSettingsLastWeekdayMessageBoxMessage {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsLastWeekdayMessageBoxMessage", resourceCulture);
            }
        }
        public static string UserAdjustmentSettingsLastWeekdayMessageBoxTitle {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsLastWeekdayMessageBoxTitle", resourceCulture);
            }
        }
        public static string UserAdjustmentSettingsLimits {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsLimits", resourceCulture);
            }
        }
        public static string UserAdjustmentSettingsNumberOfStartTimes {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsNumberOfStartTimes", resourceCulture);
            }
        }
        public static string UserAdjustmentSettingsNumberOfStartTimes0 {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsNumberOfStartTimes0", resourceCulture);
            }
        }
        public static string UserAdjustmentSettingsNumberOfStartTimes1 {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsNumberOfStartTimes1", resourceCulture);
            }
        }
        public static string UserAdjustmentSettingsNumberOfStartTimes2 {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsNumberOfStartTimes2", resourceCulture);
            }
        }
        public static string UserAdjustmentSettingsNumberOfStartTimes3 {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsNumberOfStartTimes3", resourceCulture);
            }
        }
        public static string UserAdjustmentSettingsStrategy {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsStrategy", resourceCulture);
            }
        }
        public static string UserAdjustmentSettingsTitlePrefix {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsTitlePrefix", resourceCulture);
            }
        }
        public static string UserAdjustmentSettingsWeekdays {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsWeekdays", resourceCulture);
            }
        }
        public static string UserAdjustmentSettingsWizardStep1 {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsWizardStep1", resourceCulture);
            }
        }
        public static string UserAdjustmentSettingsWizardStep2 {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsWizardStep2", resourceCulture);
            }
        }
        public static string UserAdjustmentSettingsWizardStep2Printing {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsWizardStep2Printing", resourceCulture);
            }
        }
        public static string UserAdjustmentSettingsWizardStep3 {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsWizardStep3", resourceCulture);
            }
        }
        public static string UserAdjustmentSettingsWizardStep4 {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsWizardStep4", resourceCulture);
            }
        }
        public static string UserAdjustmentSettingsWizardStep5Printing {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsWizardStep5Printing", resourceCulture);
            }
        }
        public static string UserAdjustmentSettingsWorkActionEditTestWeights {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsWorkActionEditTestWeights", resourceCulture);
            }
        }
        public static string UserAdjustmentsListActionsConfigure {
            get {
                return ResourceManager.GetString("UserAdjustmentsListActionsConfigure", resourceCulture);
            }
        }
        public static string UserAdjustmentsListActionsEditTestWeights {
            get {
                return ResourceManager.GetString("UserAdjustmentsListActionsEditTestWeights", resourceCulture);
            }
        }
        public static string UserAdjustmentsListActionsPrintAdjustmentSettings {
            get {
                return ResourceManager.GetString("UserAdjustmentsListActionsPrintAdjustmentSettings", resourceCulture);
            }
        }
        public static string UserAdjustmentsListActionsStart {
            get {
                return ResourceManager.GetString("UserAdjustmentsListActionsStart", resourceCulture);
            }
        }
        public static string UserAdjustmentsListEntryDueDateLabel {
            get {
                return ResourceManager.GetString("UserAdjustmentsListEntryDueDateLabel", resourceCulture);
            }
        }
        public static string UserAdjustmentsListEntryDueDateValueOverdue {
            get {
                return ResourceManager.GetString("UserAdjustmentsListEntryDueDateValueOverdue", resourceCulture);
            }
        }
        public static string UserAdjustmentsListEntryLastExecutionLabel {
            get {
                return ResourceManager.GetString("UserAdjustmentsListEntryLastExecutionLabel", resourceCulture);
            }
        }
        public static string UserAdjustmentsListViewCannotStartMessageBoxMessageAlreadyExecuting {
            get {
                return ResourceManager.GetString("UserAdjustmentsListViewCannotStartMessageBoxMessageAlreadyExecuting", resourceCulture);
            }
        }
        public static string UserAdjustmentsListViewCannotStartMessageBoxMessageNoConfigureRoutineTestPermission {
            get {
                return ResourceManager.GetString("UserAdjustmentsListViewCannotStartMessageBoxMessageNoConfigureRoutineTestPermission", resourceCulture);
            }
        }
        public static string UserAdjustmentsListViewCannotStartMessageBoxMessageNoExecutePermission {
            get {
                return ResourceManager.GetString("UserAdjustmentsListViewCannotStartMessageBoxMessageNoExecutePermission", resourceCulture);
            }
        }
        public static string UserAdjustmentsListViewCannotStartMessageBoxTitle {
            get {
                return ResourceManager.GetString("UserAdjustmentsListViewCannotStartMessageBoxTitle", resourceCulture);
            }
        }
        public static string UserAdjustmentsListViewCoachText {
            get {
                return ResourceManager.GetString("UserAdjustmentsListViewCoachText", resourceCulture);
            }
        }
        public static string UserAuditTrailActionAdded {
            get {
                return ResourceManager.GetString("UserAuditTrailActionAdded", resourceCulture);
            }
        }
        public static string UserAuditTrailActionDeleted {
            get {
                return ResourceManager.GetString("UserAuditTrailActionDeleted", resourceCulture);
            }
        }
        public static string UserAuditTrailActionPasswordChanged {
            get {
                return ResourceManager.GetString("UserAuditTrailActionPasswordChanged", resourceCulture);
            }
        }
        public static string UserAuditTrailActionPasswordReset {
            get {
                return ResourceManager.GetString("UserAuditTrailActionPasswordReset", resourceCulture);
            }
        }
        public static string UserAuditTrailActionPasswordResetRequested {
            get {
                return ResourceManager.GetString("UserAuditTrailActionPasswordResetRequested", resourceCulture);
            }
        }
        public static string UserAuditTrailActionUpdated {
            get {
                return ResourceManager.GetString("UserAuditTrailActionUpdated", resourceCulture);
            }
        }
        public static string UserAuditTrailObjectName {
            get {
                return ResourceManager.GetString("UserAuditTrailObjectName", resourceCulture);
            }
        }
        public static string UserAuditTrailParameterDoorKeyLeft {
            get {
                return ResourceManager.GetString("UserAuditTrailParameterDoorKeyLeft", resourceCulture);
            }
        }
        public static string UserAuditTrailParameterDoorKeyRight {
            get {
                return ResourceManager.GetString("UserAuditTrailParameterDoorKeyRight", resourceCulture);
            }
        }
        public static string UserAuditTrailParameterDoorOpeningWidth {
            get {
                return ResourceManager.GetString("UserAuditTrailParameterDoorOpeningWidth", resourceCulture);
            }
        }
        public static string UserAuditTrailParameterFirstName {
            get {
                return ResourceManager.GetString("UserAuditTrailParameterFirstName", resourceCulture);
            }
        }
        public static string UserAuditTrailParameterGroupAssigned {
            get {
                return ResourceManager.GetString("UserAuditTrailParameterGroupAssigned", resourceCulture);
            }
        }
        public static string UserAuditTrailParameterGroupNotAssigned {
            get {
                return ResourceManager.GetString("UserAuditTrailParameterGroupNotAssigned", resourceCulture);
            }
        }
        public static string UserAuditTrailParameterGroups {
            get {
                return ResourceManager.GetString("UserAuditTrailParameterGroups", resourceCulture);
            }
        }
        public static string UserAuditTrailParameterIsActive {
            get {
                return ResourceManager.GetString("UserAuditTrailParameterIsActive", resourceCulture);
            }
        }
        public static string UserAuditTrailParameterLanguage {
            get {
                return ResourceManager.GetString("UserAuditTrailParameterLanguage", resourceCulture);
            }
        }
        public static string UserAuditTrailParameterLastName {
            get {
                return ResourceManager.GetString("UserAuditTrailParameterLastName", resourceCulture);
            }
        }
        public static string UserAuditTrailParameterName {
            get {
                return ResourceManager.GetString("UserAuditTrailParameterName", resourceCulture);
            }
        }
        public static string UserAuditTrailParameterPasswordHash {
            get {
                return ResourceManager.GetString("UserAuditTrailParameterPasswordHash", resourceCulture);
            }
        }
        public static string UserAuditTrailParameterSmartSensLeft {
            get {
                return ResourceManager.GetString("UserAuditTrailParameterSmartSensLeft", resourceCulture);
            }
        }
        public static string UserAuditTrailParameterSmartSensRight {
            get {
                return ResourceManager.GetString("UserAuditTrailParameterSmartSensRight", resourceCulture);
            }
        }
        public static string UserManagementAuditTrailUserCreatedAction {
            get {
                return ResourceManager.GetString("UserManagementAuditTrailUserCreatedAction", resourceCulture);
            }
        }
        public static string UserManagementAuditTrailValueUser {
            get {
                return ResourceManager.GetString("UserManagementAuditTrailValueUser", resourceCulture);
            }
        }
        public static string UserManagementDeactivateUserMessageBoxTitle {
            get {
                return ResourceManager.GetString("UserManagementDeactivateUserMessageBoxTitle", resourceCulture);
            }
        }
        public static string UserManagementDeleteGroupFailureMessageBoxText {
            get {
                return ResourceManager.GetString("UserManagementDeleteGroupFailureMessageBoxText", resourceCulture);
            }
        }
        public static string UserManagementDeleteGroupFailureMessageBoxTitle {
            get {
                return ResourceManager.GetString("UserManagementDeleteGroupFailureMessageBoxTitle", resourceCulture);
            }
        }
        public static string UserManagementDeleteUserFailureMessageBoxText {
            get {
                return ResourceManager.GetString("UserManagementDeleteUserFailureMessageBoxText", resourceCulture);
            }
        }
        public static string UserManagementDeleteUserFailureMessageBoxTitle {
            get {
                return ResourceManager.GetString("UserManagementDeleteUserFailureMessageBoxTitle", resourceCulture);
            }
        }
        public static string UserManagementDenyOperationBlockUnblockMessageBoxTitle {
            get {
                return ResourceManager.GetString("UserManagementDenyOperationBlockUnblockMessageBoxTitle", resourceCulture);
            }
        }
        public static string UserManagementDenyOperationUserManagementMessageBoxTitle {
            get {
                return ResourceManager.GetString("UserManagementDenyOperationUserManagementMessageBoxTitle", resourceCulture);
            }
        }
        public static string UserManagementGeneralViewAuditTrailAutomaticLogOff {
            get {
                return ResourceManager.GetString("UserManagementGeneralViewAuditTrailAutomaticLogOff", resourceCulture);
            }
        }
        public static string UserManagementGeneralViewAuditTrailSettingChanged {
            get {
                return ResourceManager.GetString("UserManagementGeneralViewAuditTrailSettingChanged", resourceCulture);
            }
        }
        public static string UserManagementGeneralViewContentAutomaticLogOff {
            get {
                return ResourceManager.GetString("UserManagementGeneralViewContentAutomaticLogOff", resourceCulture);
            }
        }
        public static string UserManagementGeneralViewContentAutomaticLogOffTimeout {
            get {
                return ResourceManager.GetString("UserManagementGeneralViewContentAutomaticLogOffTimeout", resourceCulture);
            }
        }
        public static string UserManagementGeneralViewContentPasswordResetLabel {
            get {
                return ResourceManager.GetString("UserManagementGeneralViewContentPasswordResetLabel", resourceCulture);
            }
        }
        public static string UserManagementGeneralViewContentUsersProposalList {
            get {
                return ResourceManager.GetString("UserManagementGeneralViewContentUsersProposalList", resourceCulture);
            }
        }
        public static string UserManagementGeneralViewNewGroupWorkAction {
            get {
                return ResourceManager.GetString("UserManagementGeneralViewNewGroupWorkAction", resourceCulture);
            }
        }
        public static string UserManagementGeneralViewNewUserWorkAction {
            get {
                return ResourceManager.GetString("UserManagementGeneralViewNewUserWorkAction", resourceCulture);
            }
        }
        public static string UserManagementGeneralViewPrintAllWorkAction {
            get {
                return ResourceManager.GetString("UserManagementGeneralViewPrintAllWorkAction", resourceCulture);
            }
        }
        public static string UserManagementGeneralViewUserProposalsAuditTrailSettingChanged {
            get {
                return ResourceManager.GetString("UserManagementGeneralViewUserProposalsAuditTrailSettingChanged", resourceCulture);
            }
        }
        public static string UserManagementGroupDeleteGroupMessageBoxMessage {
            get {
                return ResourceManager.GetString("UserManagementGroupDeleteGroupMessageBoxMessage", resourceCulture);
            }
        }
        public static string UserManagementGroupDeleteGroupMessageBoxMessageGroup {
            get {
                return ResourceManager.GetString("UserManagementGroupDeleteGroupMessageBoxMessageGroup", resourceCulture);
            }
        }
        public static string UserManagementGroupDeleteGroupMessageBoxTitle {
            get {
                return ResourceManager.GetString("UserManagementGroupDeleteGroupMessageBoxTitle", resourceCulture);
            }
        }
        public static string UserManagementGroupDeleteGroupWorkAction {
            get {
                return ResourceManager.GetString("UserManagementGroupDeleteGroupWorkAction", resourceCulture);
            }
        }
        public static string UserManagementGroupGeneralPermissionsHeader {
            get {
                return ResourceManager.GetString("UserManagementGroupGeneralPermissionsHeader", resourceCulture);
            }
        }
        public static string UserManagementGroupGroupName {
            get {
                return ResourceManager.GetString("UserManagementGroupGroupName", resourceCulture);
            }
        }
        public static string UserManagementGroupIsAuditTrailEnabled {
            get {
                return ResourceManager.GetString("UserManagementGroupIsAuditTrailEnabled", resourceCulture);
            }
        }
        public static string UserManagementGroupIsBatchStatisticsResetEnabled {
            get {
                return ResourceManager.GetString("UserManagementGroupIsBatchStatisticsResetEnabled", resourceCulture);
            }
        }
        public static string UserManagementGroupIsBlockUnblockBalanceEnabled {
            get {
                return ResourceManager.GetString("UserManagementGroupIsBlockUnblockBalanceEnabled", resourceCulture);
            }
        }
        public static string UserManagementGroupIsCancelTaskEnabled {
            get {
                return ResourceManager.GetString("UserManagementGroupIsCancelTaskEnabled", resourceCulture);
            }
        }
        public static string UserManagementGroupIsConfigureDosingHeadEnabled {
            get {
                return ResourceManager.GetString("UserManagementGroupIsConfigureDosingHeadEnabled", resourceCulture);
            }
        }
        public static string UserManagementGroupIsConfigureSystemEnabled {
            get {
                return ResourceManager.GetString("UserManagementGroupIsConfigureSystemEnabled", resourceCulture);
            }
        }
        public static string UserManagementGroupIsExecuteServiceEnabled {
            get {
                return ResourceManager.GetString("UserManagementGroupIsExecuteServiceEnabled", resourceCulture);
            }
        }
        public static string UserManagementGroupIsExternalAdjustmentEnabled {
            get {
                return ResourceManager.GetString("UserManagementGroupIsExternalAdjustmentEnabled", resourceCulture);
            }
        }
        public static string UserManagementGroupIsMethodEditingEnabled {
            get {
                return ResourceManager.GetString("UserManagementGroupIsMethodEditingEnabled", resourceCulture);
            }
        }
        public static string UserManagementGroupIsOverwriteResultEnabled {
            get {
                return ResourceManager.GetString("UserManagementGroupIsOverwriteResultEnabled", resourceCulture);
            }
        }
        public static string UserManagementGroupIsTestEditingEnabled {
            get {
                return ResourceManager.GetString("UserManagementGroupIsTestEditingEnabled", resourceCulture);
            }
        }
        public static string UserManagementGroupIsTestExecutingEnabled {
            get {
                return ResourceManager.GetString("UserManagementGroupIsTestExecutingEnabled", resourceCulture);
            }
        }
        public static string UserManagementGroupIsUserManagementEditingEnabled {
            get {
                return ResourceManager.GetString("UserManagementGroupIsUserManagementEditingEnabled", resourceCulture);
            }
        }
        public static string UserManagementGroupNameExistsStatusBarMessage {
            get {
                return ResourceManager.GetString("UserManagementGroupNameExistsStatusBarMessage", resourceCulture);
            }
        }
        public static string UserManagementGroupQualityManagementAssignedUsersLabel {
            get {
                return ResourceManager.GetString("UserManagementGroupQualityManagementAssignedUsersLabel", resourceCulture);
            }
        }
        public static string UserManagementGroupQualityManagementPermissionsHeader {
            get {
                return ResourceManager.GetString("UserManagementGroupQualityManagementPermissionsHeader", resourceCulture);
            }
        }
        public static string UserManagementHostViewContentNavigationGeneral {
            get {
                return ResourceManager.GetString("UserManagementHostViewContentNavigationGeneral", resourceCulture);
            }
        }
        public static string UserManagementHostViewContentNavigationGroups {
            get {
                return ResourceManager.GetString("UserManagementHostViewContentNavigationGroups", resourceCulture);
            }
        }
        public static string UserManagementHostViewContentNavigationUsers {
            get {
                return ResourceManager.GetString("UserManagementHostViewContentNavigationUsers", resourceCulture);
            }
        }
        public static string UserManagementHostViewTitle {
            get {
                return ResourceManager.GetString("UserManagementHostViewTitle", resourceCulture);
            }
        }
        public static string UserManagementNewGroupName {
            get {
                return ResourceManager.GetString("UserManagementNewGroupName", resourceCulture);
            }
        }
        public static string UserManagementNewUserId {
            get {
                return ResourceManager.GetString("UserManagementNewUserId", resourceCulture);
            }
        }
        public static string UserManagementUserActive {
            get {
                return ResourceManager.GetString("UserManagementUserActive", resourceCulture);
            }
        }
        public static string UserManagementUserAssignedGroups {
            get {
                return ResourceManager.GetString("UserManagementUserAssignedGroups", resourceCulture);
            }
        }
        public static string UserManagementUserChangePassword {
            get {
                return ResourceManager.GetString("UserManagementUserChangePassword", resourceCulture);
            }
        }
        public static string UserManagementUserChangePasswordTitle {
            get {
                return ResourceManager.GetString("UserManagementUserChangePasswordTitle", resourceCulture);
            }
        }
        public static string UserManagementUserDeleteUser {
            get {
                return ResourceManager.GetString("UserManagementUserDeleteUser", resourceCulture);
            }
        }
        public static string UserManagementUserDeleteUserMessageBoxMessage {
            get {
                return ResourceManager.GetString("UserManagementUserDeleteUserMessageBoxMessage", resourceCulture);
            }
        }
        public static string UserManagementUserDeleteUserMessageBoxMessageUser {
            get {
                return ResourceManager.GetString("UserManagementUserDeleteUserMessageBoxMessageUser", resourceCulture);
            }
        }
        public static string UserManagementUserDeleteUserMessageBoxTitle {
            get {
                return ResourceManager.GetString("UserManagementUserDeleteUserMessageBoxTitle", resourceCulture);
            }
        }
        public static string UserManagementUserFirstName {
            get {
                return ResourceManager.GetString("UserManagementUserFirstName", resourceCulture);
            }
        }
    }
}
