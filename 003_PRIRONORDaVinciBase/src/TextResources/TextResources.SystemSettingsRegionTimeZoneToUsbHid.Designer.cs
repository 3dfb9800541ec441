namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {
        
        public static string SystemSettingsRegionTimeZoneUrumqi {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneUrumqi", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneVienna {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneVienna", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneVilnius {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneVilnius", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneVladivostok {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneVladivostok", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneVolgograd {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneVolgograd", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneWarsaw {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneWarsaw", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneWellington {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneWellington", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneWestCentralAfrica {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneWestCentralAfrica", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneYakutsk {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneYakutsk", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneYangonRangoon {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneYangonRangoon", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneYerevan {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneYerevan", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneZagreb {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneZagreb", resourceCulture);
            }
        }
        
        public static string SystemSettingsResultTransferTargetLabel {
            get {
                return ResourceManager.GetString("SystemSettingsResultTransferTargetLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsServiceFileServerViewSetFileServerCredentialsWorkAction {
            get {
                return ResourceManager.GetString("SystemSettingsServiceFileServerViewSetFileServerCredentialsWorkAction", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesFileServerAddress {
            get {
                return ResourceManager.GetString("SystemSettingsServicesFileServerAddress", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesFileServerChangeConfigurationMsg {
            get {
                return ResourceManager.GetString("SystemSettingsServicesFileServerChangeConfigurationMsg", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesFileServerCheckNetworkConnectionMsg {
            get {
                return ResourceManager.GetString("SystemSettingsServicesFileServerCheckNetworkConnectionMsg", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesFileServerCredentialDomainName {
            get {
                return ResourceManager.GetString("SystemSettingsServicesFileServerCredentialDomainName", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesFileServerCredentialPassword {
            get {
                return ResourceManager.GetString("SystemSettingsServicesFileServerCredentialPassword", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesFileServerCredentialUserId {
            get {
                return ResourceManager.GetString("SystemSettingsServicesFileServerCredentialUserId", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesFileServerDeprecatedSmbMessage {
            get {
                return ResourceManager.GetString("SystemSettingsServicesFileServerDeprecatedSmbMessage", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesFileServerDeprecatedSmbMessage2 {
            get {
                return ResourceManager.GetString("SystemSettingsServicesFileServerDeprecatedSmbMessage2", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesFileServerDeprecatedSmbTitle {
            get {
                return ResourceManager.GetString("SystemSettingsServicesFileServerDeprecatedSmbTitle", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesFileServerEnabled {
            get {
                return ResourceManager.GetString("SystemSettingsServicesFileServerEnabled", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesFileServerExportPath {
            get {
                return ResourceManager.GetString("SystemSettingsServicesFileServerExportPath", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesFileServerImportPath {
            get {
                return ResourceManager.GetString("SystemSettingsServicesFileServerImportPath", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesFileServerInvalidCredentialsMsg {
            get {
                return ResourceManager.GetString("SystemSettingsServicesFileServerInvalidCredentialsMsg", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesFileServerLockedCredentialsMessage {
            get {
                return ResourceManager.GetString("SystemSettingsServicesFileServerLockedCredentialsMessage", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesFileServerName {
            get {
                return ResourceManager.GetString("SystemSettingsServicesFileServerName", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesFileServerNoServerFoundMsg {
            get {
                return ResourceManager.GetString("SystemSettingsServicesFileServerNoServerFoundMsg", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesFileServerShareName {
            get {
                return ResourceManager.GetString("SystemSettingsServicesFileServerShareName", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesFileServerViewTitle {
            get {
                return ResourceManager.GetString("SystemSettingsServicesFileServerViewTitle", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesViewContentFileServerConfigurationOption {
            get {
                return ResourceManager.GetString("SystemSettingsServicesViewContentFileServerConfigurationOption", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesViewContentFileServerOption {
            get {
                return ResourceManager.GetString("SystemSettingsServicesViewContentFileServerOption", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesViewContentLabXServiceMode {
            get {
                return ResourceManager.GetString("SystemSettingsServicesViewContentLabXServiceMode", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesViewContentLabXServiceModeNetwork {
            get {
                return ResourceManager.GetString("SystemSettingsServicesViewContentLabXServiceModeNetwork", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesViewContentLabXServiceModeUsb {
            get {
                return ResourceManager.GetString("SystemSettingsServicesViewContentLabXServiceModeUsb", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesViewContentLabXServicePort {
            get {
                return ResourceManager.GetString("SystemSettingsServicesViewContentLabXServicePort", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesViewContentMtSicsServiceMode {
            get {
                return ResourceManager.GetString("SystemSettingsServicesViewContentMtSicsServiceMode", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesViewContentMtSicsServiceModeNetwork {
            get {
                return ResourceManager.GetString("SystemSettingsServicesViewContentMtSicsServiceModeNetwork", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesViewContentMtSicsServiceModeUsb {
            get {
                return ResourceManager.GetString("SystemSettingsServicesViewContentMtSicsServiceModeUsb", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesViewContentMtSicsServicePort {
            get {
                return ResourceManager.GetString("SystemSettingsServicesViewContentMtSicsServicePort", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesViewContentWebServiceCertificatePassword {
            get {
                return ResourceManager.GetString("SystemSettingsServicesViewContentWebServiceCertificatePassword", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesViewContentWebServiceConfigurationOption {
            get {
                return ResourceManager.GetString("SystemSettingsServicesViewContentWebServiceConfigurationOption", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesViewContentWebServiceConnectionType {
            get {
                return ResourceManager.GetString("SystemSettingsServicesViewContentWebServiceConnectionType", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesViewContentWebServiceHttpsCertificate {
            get {
                return ResourceManager.GetString("SystemSettingsServicesViewContentWebServiceHttpsCertificate", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesViewContentWebServiceHttpsPort {
            get {
                return ResourceManager.GetString("SystemSettingsServicesViewContentWebServiceHttpsPort", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesViewContentWebServiceMode {
            get {
                return ResourceManager.GetString("SystemSettingsServicesViewContentWebServiceMode", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesViewContentWebServicePort {
            get {
                return ResourceManager.GetString("SystemSettingsServicesViewContentWebServicePort", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesViewContentWebServiceSessionPassword {
            get {
                return ResourceManager.GetString("SystemSettingsServicesViewContentWebServiceSessionPassword", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesViewContentWebServiceSessionTimeoutInMinutes {
            get {
                return ResourceManager.GetString("SystemSettingsServicesViewContentWebServiceSessionTimeoutInMinutes", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesWebServicePasswordMissingMessage {
            get {
                return ResourceManager.GetString("SystemSettingsServicesWebServicePasswordMissingMessage", resourceCulture);
            }
        }
        
        public static string SystemSettingsServicesWebServiceViewTitle {
            get {
                return ResourceManager.GetString("SystemSettingsServicesWebServiceViewTitle", resourceCulture);
            }
        }
        
        public static string SystemSettingsServiceWebServiceViewDeleteWebServiceCertificateWorkAction {
            get {
                return ResourceManager.GetString("SystemSettingsServiceWebServiceViewDeleteWebServiceCertificateWorkAction", resourceCulture);
            }
        }
        
        public static string SystemSettingsServiceWebServiceViewLoadWebServiceCertificateWorkAction {
            get {
                return ResourceManager.GetString("SystemSettingsServiceWebServiceViewLoadWebServiceCertificateWorkAction", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewActionDelete {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewActionDelete", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewActionSetAsDefault {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewActionSetAsDefault", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewAllowedUnits {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewAllowedUnits", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewAutoZeroDriftCompensation {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewAutoZeroDriftCompensation", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewAutoZeroDriftCompensationShort {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewAutoZeroDriftCompensationShort", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewCalibrationCertificate {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewCalibrationCertificate", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewCalibrationDate {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewCalibrationDate", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewCalibrationSelectionNone {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewCalibrationSelectionNone", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewCannotDeleteMessageBoxMessage {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewCannotDeleteMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewConfirmChangesMessageBoxMessage1 {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewConfirmChangesMessageBoxMessage1", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewConfirmChangesMessageBoxMessage2 {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewConfirmChangesMessageBoxMessage2", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewConfirmChangesMessageBoxTitle {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewConfirmChangesMessageBoxTitle", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewDeleteMessageBoxMessage {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewDeleteMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewDeleteMessageBoxTitle {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewDeleteMessageBoxTitle", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewDeleteProfileInInvalidState {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewDeleteProfileInInvalidState", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewDeleteProfileIsLastOne {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewDeleteProfileIsLastOne", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewDeleteProfileReferenced {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewDeleteProfileReferenced", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewDeleteReferencedProfile {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewDeleteReferencedProfile", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewEmptyNameMessageBoxMessage {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewEmptyNameMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewEnvironment {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewEnvironment", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewGwpInfoText {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewGwpInfoText", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewIndicatorColor {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewIndicatorColor", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewIndicatorText {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewIndicatorText", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewMinWeigh {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewMinWeigh", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewName {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewName", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewNextCalibrationDate {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewNextCalibrationDate", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewReadability {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewReadability", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewSetAsDefaultMessageBoxMessage1 {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewSetAsDefaultMessageBoxMessage1", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewSetAsDefaultMessageBoxMessage2 {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewSetAsDefaultMessageBoxMessage2", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewSetAsDefaultMessageBoxTitle {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewSetAsDefaultMessageBoxTitle", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewTitle {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewTitle", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewValueRelease {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewValueRelease", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileEditorViewWeighingMode {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorViewWeighingMode", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileIndicatorTextNotSetValidationMessage {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileIndicatorTextNotSetValidationMessage", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileIndicatorTextToLongMessage {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileIndicatorTextToLongMessage", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileMinWeighViewCertificateNumber {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileMinWeighViewCertificateNumber", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileMinWeighViewExpansionFactor {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileMinWeighViewExpansionFactor", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileMinWeighViewMinWeighType {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileMinWeighViewMinWeighType", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileMinWeighViewMinWeighTypeDynamic {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileMinWeighViewMinWeighTypeDynamic", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileMinWeighViewMinWeighTypeStaticMT {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileMinWeighViewMinWeighTypeStaticMT", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileMinWeighViewMinWeighTypeStaticThirdParty {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileMinWeighViewMinWeighTypeStaticThirdParty", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileMinWeighViewMinWeighTypeUser {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileMinWeighViewMinWeighTypeUser", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileMinWeighViewSafetyFactor {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileMinWeighViewSafetyFactor", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileMinWeighViewSmallestNetWeight {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileMinWeighViewSmallestNetWeight", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileMinWeighViewTareWeight {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileMinWeighViewTareWeight", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileMinWeighViewTitle {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileMinWeighViewTitle", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileMinWeighViewWeighingTolerance {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileMinWeighViewWeighingTolerance", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfilesListViewTitle {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfilesListViewTitle", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfilesViewAddWorkAction {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfilesViewAddWorkAction", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfilesViewDefaultSuffix {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfilesViewDefaultSuffix", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitBaht {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitBaht", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitCarat {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitCarat", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitCurrency1 {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitCurrency1", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitCurrency2 {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitCurrency2", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitCustom1 {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitCustom1", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitCustom2 {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitCustom2", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitGrain {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitGrain", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitGram {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitGram", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitHongKongTael {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitHongKongTael", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitKilogram {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitKilogram", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitMesghal {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitMesghal", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitMicrogram {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitMicrogram", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitMilligram {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitMilligram", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitMomme {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitMomme", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitNewton {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitNewton", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitNone {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitNone", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitOunce {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitOunce", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitPennyweight {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitPennyweight", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitPercent {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitPercent", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitPieces {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitPieces", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitPound {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitPound", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitPoundOunce {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitPoundOunce", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitSingaporeTael {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitSingaporeTael", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitsViewLastAllowedUnitMessageBoxMessage {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitsViewLastAllowedUnitMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitsViewLastAllowedUnitMessageBoxTitle {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitsViewLastAllowedUnitMessageBoxTitle", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitsViewTitle {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitsViewTitle", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitsViewUnitAllowed {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitsViewUnitAllowed", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitsViewUnitNotAllowed {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitsViewUnitNotAllowed", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitsViewUsedUnitMessageBoxMessage {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitsViewUsedUnitMessageBoxMessage", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitsViewUsedUnitMessageBoxTitle {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitsViewUsedUnitMessageBoxTitle", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitTaiwanTael {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitTaiwanTael", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitTical {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitTical", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitTola {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitTola", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitTon {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitTon", resourceCulture);
            }
        }
        
        public static string SystemSettingsToleranceProfileUnitTroyOunce {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitTroyOunce", resourceCulture);
            }
        }
        
        public static string SystemSettingsUsbHidDecimalDelimiterLabel {
            get {
                return ResourceManager.GetString("SystemSettingsUsbHidDecimalDelimiterLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsUsbHidEndOfLineCharacterLabel {
            get {
                return ResourceManager.GetString("SystemSettingsUsbHidEndOfLineCharacterLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsUsbHidFieldDelimiterLabel {
            get {
                return ResourceManager.GetString("SystemSettingsUsbHidFieldDelimiterLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsUsbHidNetIndicatorFieldLengthLabel {
            get {
                return ResourceManager.GetString("SystemSettingsUsbHidNetIndicatorFieldLengthLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsUsbHidNetIndicatorLabel {
            get {
                return ResourceManager.GetString("SystemSettingsUsbHidNetIndicatorLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsUsbHidSettingsLabel {
            get {
                return ResourceManager.GetString("SystemSettingsUsbHidSettingsLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsUsbHidSignLabel {
            get {
                return ResourceManager.GetString("SystemSettingsUsbHidSignLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsUsbHidSignOptionForAllValues {
            get {
                return ResourceManager.GetString("SystemSettingsUsbHidSignOptionForAllValues", resourceCulture);
            }
        }
    }
}
