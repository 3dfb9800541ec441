namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {

        public static string GlobalConcentrationUnitMilligramPerLiter {
            get {
                return ResourceManager.GetString("GlobalConcentrationUnitMilligramPerLiter", resourceCulture);
            }
        }

        public static string GlobalConcentrationUnitMilligramPerMilliliter {
            get {
                return ResourceManager.GetString("GlobalConcentrationUnitMilligramPerMilliliter", resourceCulture);
            }
        }

        public static string GlobalConcentrationUnitMillimolPerLiter {
            get {
                return ResourceManager.GetString("GlobalConcentrationUnitMillimolPerLiter", resourceCulture);
            }
        }

        public static string GlobalConcentrationUnitMolPerLiter {
            get {
                return ResourceManager.GetString("GlobalConcentrationUnitMolPerLiter", resourceCulture);
            }
        }

        public static string GlobalConcentrationUnitNone {
            get {
                return ResourceManager.GetString("GlobalConcentrationUnitNone", resourceCulture);
            }
        }

        public static string GlobalConcentrationUnitPercent {
            get {
                return ResourceManager.GetString("GlobalConcentrationUnitPercent", resourceCulture);
            }
        }

        public static string GlobalConcentrationUnitTypeGravimetric {
            get {
                return ResourceManager.GetString("GlobalConcentrationUnitTypeGravimetric", resourceCulture);
            }
        }

        public static string GlobalConcentrationUnitTypeVolumetric {
            get {
                return ResourceManager.GetString("GlobalConcentrationUnitTypeVolumetric", resourceCulture);
            }
        }

        public static string GlobalConnectionTypeBluetooth {
            get {
                return ResourceManager.GetString("GlobalConnectionTypeBluetooth", resourceCulture);
            }
        }

        public static string GlobalConnectionTypeNetwork {
            get {
                return ResourceManager.GetString("GlobalConnectionTypeNetwork", resourceCulture);
            }
        }

        public static string GlobalConnectionTypeUnknown {
            get {
                return ResourceManager.GetString("GlobalConnectionTypeUnknown", resourceCulture);
            }
        }

        public static string GlobalConnectionTypeUsbHost {
            get {
                return ResourceManager.GetString("GlobalConnectionTypeUsbHost", resourceCulture);
            }
        }

        public static string GlobalConnectionTypeUsbHostVirtual {
            get {
                return ResourceManager.GetString("GlobalConnectionTypeUsbHostVirtual", resourceCulture);
            }
        }

        public static string GlobalConnectionTypeUsbRs232 {
            get {
                return ResourceManager.GetString("GlobalConnectionTypeUsbRs232", resourceCulture);
            }
        }

        public static string GlobalContinuousModeOutputFormatAtMt {
            get {
                return ResourceManager.GetString("GlobalContinuousModeOutputFormatAtMt", resourceCulture);
            }
        }

        public static string GlobalContinuousModeOutputFormatMtSics {
            get {
                return ResourceManager.GetString("GlobalContinuousModeOutputFormatMtSics", resourceCulture);
            }
        }

        public static string GlobalContinuousModeOutputFormatPm {
            get {
                return ResourceManager.GetString("GlobalContinuousModeOutputFormatPm", resourceCulture);
            }
        }

        public static string GlobalCouplingPinMoveDown {
            get {
                return ResourceManager.GetString("GlobalCouplingPinMoveDown", resourceCulture);
            }
        }

        public static string GlobalCouplingPinMoveUp {
            get {
                return ResourceManager.GetString("GlobalCouplingPinMoveUp", resourceCulture);
            }
        }

        public static string GlobalCustomUnitFormulaDivisive {
            get {
                return ResourceManager.GetString("GlobalCustomUnitFormulaDivisive", resourceCulture);
            }
        }

        public static string GlobalCustomUnitFormulaMultiplicative {
            get {
                return ResourceManager.GetString("GlobalCustomUnitFormulaMultiplicative", resourceCulture);
            }
        }

        public static string GlobalCustomUnitFormulaUnitDeactivated {
            get {
                return ResourceManager.GetString("GlobalCustomUnitFormulaUnitDeactivated", resourceCulture);
            }
        }

        public static string GlobalDensityDeterminationTypePycno {
            get {
                return ResourceManager.GetString("GlobalDensityDeterminationTypePycno", resourceCulture);
            }
        }

        public static string GlobalDensityDeterminationTypeSinker {
            get {
                return ResourceManager.GetString("GlobalDensityDeterminationTypeSinker", resourceCulture);
            }
        }

        public static string GlobalDensityDeterminationTypeSolid {
            get {
                return ResourceManager.GetString("GlobalDensityDeterminationTypeSolid", resourceCulture);
            }
        }

        public static string GlobalDensityUnitGramPerCubicCentimeter {
            get {
                return ResourceManager.GetString("GlobalDensityUnitGramPerCubicCentimeter", resourceCulture);
            }
        }

        public static string GlobalDensityUnitGramPerLiter {
            get {
                return ResourceManager.GetString("GlobalDensityUnitGramPerLiter", resourceCulture);
            }
        }

        public static string GlobalDensityUnitKilogramPerCubicMeter {
            get {
                return ResourceManager.GetString("GlobalDensityUnitKilogramPerCubicMeter", resourceCulture);
            }
        }

        public static string GlobalDeviceTypeMagnusCellConnector {
            get {
                return ResourceManager.GetString("GlobalDeviceTypeMagnusCellConnector", resourceCulture);
            }
        }

        public static string GlobalDeviceTypeMagnusDlc {
            get {
                return ResourceManager.GetString("GlobalDeviceTypeMagnusDlc", resourceCulture);
            }
        }

        public static string GlobalDeviceTypeMagnusWeighingDisplay {
            get {
                return ResourceManager.GetString("GlobalDeviceTypeMagnusWeighingDisplay", resourceCulture);
            }
        }

        public static string GlobalDeviceTypeModulusCalDoorInclino {
            get {
                return ResourceManager.GetString("GlobalDeviceTypeModulusCalDoorInclino", resourceCulture);
            }
        }

        public static string GlobalDeviceTypeModulusDlc {
            get {
                return ResourceManager.GetString("GlobalDeviceTypeModulusDlc", resourceCulture);
            }
        }

        public static string GlobalDeviceTypeModulusDosingLift {
            get {
                return ResourceManager.GetString("GlobalDeviceTypeModulusDosingLift", resourceCulture);
            }
        }

        public static string GlobalDeviceTypeModulusFlapDrive {
            get {
                return ResourceManager.GetString("GlobalDeviceTypeModulusFlapDrive", resourceCulture);
            }
        }

        public static string GlobalDeviceTypeModulusInnerDoor {
            get {
                return ResourceManager.GetString("GlobalDeviceTypeModulusInnerDoor", resourceCulture);
            }
        }

        public static string GlobalDeviceTypeModulusLiquidDosing {
            get {
                return ResourceManager.GetString("GlobalDeviceTypeModulusLiquidDosing", resourceCulture);
            }
        }

        public static string GlobalDeviceTypeModulusMcp {
            get {
                return ResourceManager.GetString("GlobalDeviceTypeModulusMcp", resourceCulture);
            }
        }

        public static string GlobalDeviceTypeModulusPeltier {
            get {
                return ResourceManager.GetString("GlobalDeviceTypeModulusPeltier", resourceCulture);
            }
        }

        public static string GlobalDeviceTypeModulusPowderDosing {
            get {
                return ResourceManager.GetString("GlobalDeviceTypeModulusPowderDosing", resourceCulture);
            }
        }

        public static string GlobalDeviceTypeModulusPump {
            get {
                return ResourceManager.GetString("GlobalDeviceTypeModulusPump", resourceCulture);
            }
        }

        public static string GlobalDeviceTypeModulusRfidSmartSample {
            get {
                return ResourceManager.GetString("GlobalDeviceTypeModulusRfidSmartSample", resourceCulture);
            }
        }

        public static string GlobalDeviceTypeModulusSampleChanger {
            get {
                return ResourceManager.GetString("GlobalDeviceTypeModulusSampleChanger", resourceCulture);
            }
        }

        public static string GlobalDeviceTypeModulusTopDoor {
            get {
                return ResourceManager.GetString("GlobalDeviceTypeModulusTopDoor", resourceCulture);
            }
        }

        public static string GlobalDeviceTypePreciousDlc {
            get {
                return ResourceManager.GetString("GlobalDeviceTypePreciousDlc", resourceCulture);
            }
        }

        public static string GlobalDeviceTypePreciousInclinometer {
            get {
                return ResourceManager.GetString("GlobalDeviceTypePreciousInclinometer", resourceCulture);
            }
        }

        public static string GlobalDeviceTypeUnknown {
            get {
                return ResourceManager.GetString("GlobalDeviceTypeUnknown", resourceCulture);
            }
        }

        public static string GlobalDHCPDisabled {
            get {
                return ResourceManager.GetString("GlobalDHCPDisabled", resourceCulture);
            }
        }

        public static string GlobalDHCPEnabled {
            get {
                return ResourceManager.GetString("GlobalDHCPEnabled", resourceCulture);
            }
        }

        public static string GlobalDialogsApplyChangesMessageBoxMessage {
            get {
                return ResourceManager.GetString("GlobalDialogsApplyChangesMessageBoxMessage", resourceCulture);
            }
        }

        public static string GlobalDialogsApplyChangesMessageBoxTitle {
            get {
                return ResourceManager.GetString("GlobalDialogsApplyChangesMessageBoxTitle", resourceCulture);
            }
        }

        public static string GlobalDialogsConfirmationKeepChangeAnywayMessage {
            get {
                return ResourceManager.GetString("GlobalDialogsConfirmationKeepChangeAnywayMessage", resourceCulture);
            }
        }

        public static string GlobalDialogsDiscardChangesMessageBoxMessage {
            get {
                return ResourceManager.GetString("GlobalDialogsDiscardChangesMessageBoxMessage", resourceCulture);
            }
        }

        public static string GlobalDialogsDiscardChangesMessageBoxTitle {
            get {
                return ResourceManager.GetString("GlobalDialogsDiscardChangesMessageBoxTitle", resourceCulture);
            }
        }

        public static string GlobalDialogsDiscardChangesMessageBoxWarning {
            get {
                return ResourceManager.GetString("GlobalDialogsDiscardChangesMessageBoxWarning", resourceCulture);
            }
        }

        public static string GlobalDialogsTransactionErrorMessageBoxMessage {
            get {
                return ResourceManager.GetString("GlobalDialogsTransactionErrorMessageBoxMessage", resourceCulture);
            }
        }

        public static string GlobalDialogsTransactionErrorMessageBoxTitle {
            get {
                return ResourceManager.GetString("GlobalDialogsTransactionErrorMessageBoxTitle", resourceCulture);
            }
        }

        public static string GlobalDialogsTransactionErrorMessageBoxWarning {
            get {
                return ResourceManager.GetString("GlobalDialogsTransactionErrorMessageBoxWarning", resourceCulture);
            }
        }

        public static string GlobalDialogsWarnContinueChangeMessageBoxMessage {
            get {
                return ResourceManager.GetString("GlobalDialogsWarnContinueChangeMessageBoxMessage", resourceCulture);
            }
        }

        public static string GlobalDoorAutomationActionNoAction {
            get {
                return ResourceManager.GetString("GlobalDoorAutomationActionNoAction", resourceCulture);
            }
        }

        public static string GlobalDoorAutomationActionToggle {
            get {
                return ResourceManager.GetString("GlobalDoorAutomationActionToggle", resourceCulture);
            }
        }

        public static string GlobalDoorAutomationActionToggleLeft {
            get {
                return ResourceManager.GetString("GlobalDoorAutomationActionToggleLeft", resourceCulture);
            }
        }

        public static string GlobalDoorAutomationActionToggleRight {
            get {
                return ResourceManager.GetString("GlobalDoorAutomationActionToggleRight", resourceCulture);
            }
        }

        public static string GlobalDoorOpeningSideBoth {
            get {
                return ResourceManager.GetString("GlobalDoorOpeningSideBoth", resourceCulture);
            }
        }

        public static string GlobalDoorOpeningSideLeft {
            get {
                return ResourceManager.GetString("GlobalDoorOpeningSideLeft", resourceCulture);
            }
        }

        public static string GlobalDoorOpeningSideRight {
            get {
                return ResourceManager.GetString("GlobalDoorOpeningSideRight", resourceCulture);
            }
        }

        public static string GlobalDosingConcentrationUnitGramPerGram {
            get {
                return ResourceManager.GetString("GlobalDosingConcentrationUnitGramPerGram", resourceCulture);
            }
        }

        public static string GlobalDosingConcentrationUnitMicrogramPerGram {
            get {
                return ResourceManager.GetString("GlobalDosingConcentrationUnitMicrogramPerGram", resourceCulture);
            }
        }

        public static string GlobalDosingConcentrationUnitMilligramPerGram {
            get {
                return ResourceManager.GetString("GlobalDosingConcentrationUnitMilligramPerGram", resourceCulture);
            }
        }

        public static string GlobalDosingConcentrationUnitPartsPerMillion {
            get {
                return ResourceManager.GetString("GlobalDosingConcentrationUnitPartsPerMillion", resourceCulture);
            }
        }

        public static string GlobalDosingStatusBarMessage {
            get {
                return ResourceManager.GetString("GlobalDosingStatusBarMessage", resourceCulture);
            }
        }

        public static string GlobalDosingVolumetricConcentrationUnitGramPerLiter {
            get {
                return ResourceManager.GetString("GlobalDosingVolumetricConcentrationUnitGramPerLiter", resourceCulture);
            }
        }

        public static string GlobalDosingVolumetricConcentrationUnitGramPerMilliliter {
            get {
                return ResourceManager.GetString("GlobalDosingVolumetricConcentrationUnitGramPerMilliliter", resourceCulture);
            }
        }

        public static string GlobalDosingVolumetricConcentrationUnitMicrogramPerMilliliter {
            get {
                return ResourceManager.GetString("GlobalDosingVolumetricConcentrationUnitMicrogramPerMilliliter", resourceCulture);
            }
        }

        public static string GlobalDosingVolumetricConcentrationUnitMilligramPerMilliliter {
            get {
                return ResourceManager.GetString("GlobalDosingVolumetricConcentrationUnitMilligramPerMilliliter", resourceCulture);
            }
        }

        public static string GlobalDosingVolumetricConcentrationUnitMillimolPerLiter {
            get {
                return ResourceManager.GetString("GlobalDosingVolumetricConcentrationUnitMillimolPerLiter", resourceCulture);
            }
        }

        public static string GlobalDosingVolumetricConcentrationUnitMolPerLiter {
            get {
                return ResourceManager.GetString("GlobalDosingVolumetricConcentrationUnitMolPerLiter", resourceCulture);
            }
        }

        public static string GlobalDosingVolumetricConcentrationUnitNone {
            get {
                return ResourceManager.GetString("GlobalDosingVolumetricConcentrationUnitNone", resourceCulture);
            }
        }

        public static string GlobalEndOfLineCr {
            get {
                return ResourceManager.GetString("GlobalEndOfLineCr", resourceCulture);
            }
        }

        public static string GlobalEndOfLineCrLf {
            get {
                return ResourceManager.GetString("GlobalEndOfLineCrLf", resourceCulture);
            }
        }

        public static string GlobalEndOfLineLf {
            get {
                return ResourceManager.GetString("GlobalEndOfLineLf", resourceCulture);
            }
        }

        public static string GlobalEnvironmentModeAutomatic {
            get {
                return ResourceManager.GetString("GlobalEnvironmentModeAutomatic", resourceCulture);
            }
        }

        public static string GlobalEnvironmentModeStable {
            get {
                return ResourceManager.GetString("GlobalEnvironmentModeStable", resourceCulture);
            }
        }

        public static string GlobalEnvironmentModeStandard {
            get {
                return ResourceManager.GetString("GlobalEnvironmentModeStandard", resourceCulture);
            }
        }

        public static string GlobalEnvironmentModeUnstable {
            get {
                return ResourceManager.GetString("GlobalEnvironmentModeUnstable", resourceCulture);
            }
        }

        public static string GlobalEnvironmentModeVeryStable {
            get {
                return ResourceManager.GetString("GlobalEnvironmentModeVeryStable", resourceCulture);
            }
        }

        public static string GlobalEnvironmentModeVeryUnstable {
            get {
                return ResourceManager.GetString("GlobalEnvironmentModeVeryUnstable", resourceCulture);
            }
        }

        public static string GlobalExpiryModeDays {
            get {
                return ResourceManager.GetString("GlobalExpiryModeDays", resourceCulture);
            }
        }

        public static string GlobalExpiryModeFixed {
            get {
                return ResourceManager.GetString("GlobalExpiryModeFixed", resourceCulture);
            }
        }

        public static string GlobalExpiryModeOff {
            get {
                return ResourceManager.GetString("GlobalExpiryModeOff", resourceCulture);
            }
        }

        public static string GlobalFeederModelLv12 {
            get {
                return ResourceManager.GetString("GlobalFeederModelLv12", resourceCulture);
            }
        }

        public static string GlobalFeederModelUndefined {
            get {
                return ResourceManager.GetString("GlobalFeederModelUndefined", resourceCulture);
            }
        }

        public static string GlobalFeedRateFast {
            get {
                return ResourceManager.GetString("GlobalFeedRateFast", resourceCulture);
            }
        }

        public static string GlobalFeedRateNormal {
            get {
                return ResourceManager.GetString("GlobalFeedRateNormal", resourceCulture);
            }
        }

        public static string GlobalFeedRateSlow {
            get {
                return ResourceManager.GetString("GlobalFeedRateSlow", resourceCulture);
            }
        }

        public static string GlobalFeedRateVeryFast {
            get {
                return ResourceManager.GetString("GlobalFeedRateVeryFast", resourceCulture);
            }
        }

        public static string GlobalFetchingMeanWeightStatusBarMessage {
            get {
                return ResourceManager.GetString("GlobalFetchingMeanWeightStatusBarMessage", resourceCulture);
            }
        }

        public static string GlobalFetchingMeanWeightWithDelayStatusBarMessage {
            get {
                return ResourceManager.GetString("GlobalFetchingMeanWeightWithDelayStatusBarMessage", resourceCulture);
            }
        }

        public static string GlobalFetchingStableWeightStatusBarMessage {
            get {
                return ResourceManager.GetString("GlobalFetchingStableWeightStatusBarMessage", resourceCulture);
            }
        }

        public static string GlobalFetchingWeightCaptureDelayStatusBarMessage {
            get {
                return ResourceManager.GetString("GlobalFetchingWeightCaptureDelayStatusBarMessage", resourceCulture);
            }
        }

        public static string GlobalFetchingWeightStatusBarMessage {
            get {
                return ResourceManager.GetString("GlobalFetchingWeightStatusBarMessage", resourceCulture);
            }
        }

        public static string GlobalFileTransferTypeMediaTransferProtocol {
            get {
                return ResourceManager.GetString("GlobalFileTransferTypeMediaTransferProtocol", resourceCulture);
            }
        }

        public static string GlobalFileTransferTypeNetworkShare {
            get {
                return ResourceManager.GetString("GlobalFileTransferTypeNetworkShare", resourceCulture);
            }
        }

        public static string GlobalFileTransferTypeUsbDisk {
            get {
                return ResourceManager.GetString("GlobalFileTransferTypeUsbDisk", resourceCulture);
            }
        }

        public static string GlobalHandshakeNone {
            get {
                return ResourceManager.GetString("GlobalHandshakeNone", resourceCulture);
            }
        }

        public static string GlobalHandshakeRequestToSend {
            get {
                return ResourceManager.GetString("GlobalHandshakeRequestToSend", resourceCulture);
            }
        }

        public static string GlobalHandshakeRequestToSendXOnXOff {
            get {
                return ResourceManager.GetString("GlobalHandshakeRequestToSendXOnXOff", resourceCulture);
            }
        }

        public static string GlobalHandshakeXOnXOff {
            get {
                return ResourceManager.GetString("GlobalHandshakeXOnXOff", resourceCulture);
            }
        }

        public static string GlobalHidSpecialCharacterCarriageReturn {
            get {
                return ResourceManager.GetString("GlobalHidSpecialCharacterCarriageReturn", resourceCulture);
            }
        }

        public static string GlobalHidSpecialCharacterCarriageReturnLineFeed {
            get {
                return ResourceManager.GetString("GlobalHidSpecialCharacterCarriageReturnLineFeed", resourceCulture);
            }
        }

        public static string GlobalHidSpecialCharacterComma {
            get {
                return ResourceManager.GetString("GlobalHidSpecialCharacterComma", resourceCulture);
            }
        }

        public static string GlobalHidSpecialCharacterEnter {
            get {
                return ResourceManager.GetString("GlobalHidSpecialCharacterEnter", resourceCulture);
            }
        }

        public static string GlobalHidSpecialCharacterLineFeed {
            get {
                return ResourceManager.GetString("GlobalHidSpecialCharacterLineFeed", resourceCulture);
            }
        }

        public static string GlobalHidSpecialCharacterNoCharacter {
            get {
                return ResourceManager.GetString("GlobalHidSpecialCharacterNoCharacter", resourceCulture);
            }
        }

        public static string GlobalHidSpecialCharacterPeriod {
            get {
                return ResourceManager.GetString("GlobalHidSpecialCharacterPeriod", resourceCulture);
            }
        }

        public static string GlobalHidSpecialCharacterSemicolon {
            get {
                return ResourceManager.GetString("GlobalHidSpecialCharacterSemicolon", resourceCulture);
            }
        }

        public static string GlobalHidSpecialCharacterSpace {
            get {
                return ResourceManager.GetString("GlobalHidSpecialCharacterSpace", resourceCulture);
            }
        }

        public static string GlobalHidSpecialCharacterTabulator {
            get {
                return ResourceManager.GetString("GlobalHidSpecialCharacterTabulator", resourceCulture);
            }
        }

        public static string GlobalIdentifierRfidTagFieldLotName {
            get {
                return ResourceManager.GetString("GlobalIdentifierRfidTagFieldLotName", resourceCulture);
            }
        }

        public static string GlobalIdentifierRfidTagFieldSubstance {
            get {
                return ResourceManager.GetString("GlobalIdentifierRfidTagFieldSubstance", resourceCulture);
            }
        }

        public static string GlobalIdentifierSuffixCounter {
            get {
                return ResourceManager.GetString("GlobalIdentifierSuffixCounter", resourceCulture);
            }
        }

        public static string GlobalIdentifierSuffixFromRfidTag {
            get {
                return ResourceManager.GetString("GlobalIdentifierSuffixFromRfidTag", resourceCulture);
            }
        }

        public static string GlobalIdentifierSuffixNone {
            get {
                return ResourceManager.GetString("GlobalIdentifierSuffixNone", resourceCulture);
            }
        }

        public static string GlobalIdentifierSuffixTimestamp {
            get {
                return ResourceManager.GetString("GlobalIdentifierSuffixTimestamp", resourceCulture);
            }
        }

        public static string GlobalIndicatorColorBlack {
            get {
                return ResourceManager.GetString("GlobalIndicatorColorBlack", resourceCulture);
            }
        }

        public static string GlobalIndicatorColorBlue {
            get {
                return ResourceManager.GetString("GlobalIndicatorColorBlue", resourceCulture);
            }
        }

        public static string GlobalIndicatorColorGreen {
            get {
                return ResourceManager.GetString("GlobalIndicatorColorGreen", resourceCulture);
            }
        }

        public static string GlobalIndicatorColorNeutral {
            get {
                return ResourceManager.GetString("GlobalIndicatorColorNeutral", resourceCulture);
            }
        }

        public static string GlobalIndicatorColorNone {
            get {
                return ResourceManager.GetString("GlobalIndicatorColorNone", resourceCulture);
            }
        }

        public static string GlobalIndicatorColorRed {
            get {
                return ResourceManager.GetString("GlobalIndicatorColorRed", resourceCulture);
            }
        }

        public static string GlobalIndicatorColorWhite {
            get {
                return ResourceManager.GetString("GlobalIndicatorColorWhite", resourceCulture);
            }
        }

        public static string GlobalIndicatorColorYellow {
            get {
                return ResourceManager.GetString("GlobalIndicatorColorYellow", resourceCulture);
            }
        }

        public static string GlobalInvalidConfigurationMessageBoxTitle {
            get {
                return ResourceManager.GetString("GlobalInvalidConfigurationMessageBoxTitle", resourceCulture);
            }
        }

        public static string GlobalInvalidDataMessageBoxContent {
            get {
                return ResourceManager.GetString("GlobalInvalidDataMessageBoxContent", resourceCulture);
            }
        }

        public static string GlobalInvalidDataMessageBoxTitle {
            get {
                return ResourceManager.GetString("GlobalInvalidDataMessageBoxTitle", resourceCulture);
            }
        }

        public static string GlobalInvalidToleranceRangesMessageBoxContent {
            get {
                return ResourceManager.GetString("GlobalInvalidToleranceRangesMessageBoxContent", resourceCulture);
            }
        }

        public static string GlobalKeyboardLayout {
            get {
                return ResourceManager.GetString("GlobalKeyboardLayout", resourceCulture);
            }
        }

        public static string GlobalKeyboardLayoutCZ {
            get {
                return ResourceManager.GetString("GlobalKeyboardLayoutCZ", resourceCulture);
            }
        }

        public static string GlobalKeyboardLayoutDE {
            get {
                return ResourceManager.GetString("GlobalKeyboardLayoutDE", resourceCulture);
            }
        }

        public static string GlobalKeyboardLayoutEN {
            get {
                return ResourceManager.GetString("GlobalKeyboardLayoutEN", resourceCulture);
            }
        }

        public static string GlobalKeyboardLayoutES {
            get {
                return ResourceManager.GetString("GlobalKeyboardLayoutES", resourceCulture);
            }
        }

        public static string GlobalKeyboardLayoutFR {
            get {
                return ResourceManager.GetString("GlobalKeyboardLayoutFR", resourceCulture);
            }
        }

        public static string GlobalKeyboardLayoutHU {
            get {
                return ResourceManager.GetString("GlobalKeyboardLayoutHU", resourceCulture);
            }
        }

        public static string GlobalKeyboardLayoutJP {
            get {
                return ResourceManager.GetString("GlobalKeyboardLayoutJP", resourceCulture);
            }
        }

        public static string GlobalKeyboardLayoutPL {
            get {
                return ResourceManager.GetString("GlobalKeyboardLayoutPL", resourceCulture);
            }
        }

        public static string GlobalKeyboardLayoutRU {
            get {
                return ResourceManager.GetString("GlobalKeyboardLayoutRU", resourceCulture);
            }
        }

        public static string GlobalKeyboardLayoutZH_CHS {
            get {
                return ResourceManager.GetString("GlobalKeyboardLayoutZH_CHS", resourceCulture);
            }
        }

        public static string GlobalLabelCuttingModeAfterEachLabel {
            get {
                return ResourceManager.GetString("GlobalLabelCuttingModeAfterEachLabel", resourceCulture);
            }
        }

        public static string GlobalLabelCuttingModeAfterFinishingTask {
            get {
                return ResourceManager.GetString("GlobalLabelCuttingModeAfterFinishingTask", resourceCulture);
            }
        }

        public static string GlobalLabelCuttingModeOff {
            get {
                return ResourceManager.GetString("GlobalLabelCuttingModeOff", resourceCulture);
            }
        }

        public static string GlobalLabXModeInactive {
            get {
                return ResourceManager.GetString("GlobalLabXModeInactive", resourceCulture);
            }
        }

        public static string GlobalLabXModeNetwork {
            get {
                return ResourceManager.GetString("GlobalLabXModeNetwork", resourceCulture);
            }
        }

        public static string GlobalLabXModeUsb {
            get {
                return ResourceManager.GetString("GlobalLabXModeUsb", resourceCulture);
            }
        }

        public static string GlobalLanguageChinese {
            get {
                return ResourceManager.GetString("GlobalLanguageChinese", resourceCulture);
            }
        }

        public static string GlobalLanguageCzech {
            get {
                return ResourceManager.GetString("GlobalLanguageCzech", resourceCulture);
            }
        }

        public static string GlobalLanguageEnglish {
            get {
                return ResourceManager.GetString("GlobalLanguageEnglish", resourceCulture);
            }
        }

        public static string GlobalLanguageFrench {
            get {
                return ResourceManager.GetString("GlobalLanguageFrench", resourceCulture);
            }
        }

        public static string GlobalLanguageGerman {
            get {
                return ResourceManager.GetString("GlobalLanguageGerman", resourceCulture);
            }
        }

        public static string GlobalLanguageHungarian {
            get {
                return ResourceManager.GetString("GlobalLanguageHungarian", resourceCulture);
            }
        }

        public static string GlobalLanguageItalian {
            get {
                return ResourceManager.GetString("GlobalLanguageItalian", resourceCulture);
            }
        }

        public static string GlobalLanguageJapanese {
            get {
                return ResourceManager.GetString("GlobalLanguageJapanese", resourceCulture);
            }
        }

        public static string GlobalLanguagePolish {
            get {
                return ResourceManager.GetString("GlobalLanguagePolish", resourceCulture);
            }
        }

        public static string GlobalLanguagePortuguese {
            get {
                return ResourceManager.GetString("GlobalLanguagePortuguese", resourceCulture);
            }
        }

        public static string GlobalLanguageRussian {
            get {
                return ResourceManager.GetString("GlobalLanguageRussian", resourceCulture);
            }
        }

        public static string GlobalLanguageSpanish {
            get {
                return ResourceManager.GetString("GlobalLanguageSpanish", resourceCulture);
            }
        }

        public static string GlobalLevelingWarningModeForcedLeveling {
            get {
                return ResourceManager.GetString("GlobalLevelingWarningModeForcedLeveling", resourceCulture);
            }
        }

        public static string GlobalLevelingWarningModeOff {
            get {
                return ResourceManager.GetString("GlobalLevelingWarningModeOff", resourceCulture);
            }
        }

        public static string GlobalLevelingWarningModeOptionalLeveling {
            get {
                return ResourceManager.GetString("GlobalLevelingWarningModeOptionalLeveling", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageAddInvalidResult {
            get {
                return ResourceManager.GetString("GlobalMessageBoxMessageAddInvalidResult", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageAddInvalidResultOrNeutralizeElectrostaticCharge {
            get {
                return ResourceManager.GetString("GlobalMessageBoxMessageAddInvalidResultOrNeutralizeElectrostaticCharge", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageAddResultFailedAlibi {
            get {
                return ResourceManager.GetString("GlobalMessageBoxMessageAddResultFailedAlibi", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageAddResultFailedAlibiBusy {
            get {
                return ResourceManager.GetString("GlobalMessageBoxMessageAddResultFailedAlibiBusy", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageAddResultFailedAlibiFull {
            get {
                return ResourceManager.GetString("GlobalMessageBoxMessageAddResultFailedAlibiFull", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageAddResultFailedInvalidAlibi {
            get {
                return ResourceManager.GetString("GlobalMessageBoxMessageAddResultFailedInvalidAlibi", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageAddResultTimeoutOverload {
            get {
                return ResourceManager.GetString("GlobalMessageBoxMessageAddResultTimeoutOverload", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageAddResultTimeoutUndefined {
            get {
                return ResourceManager.GetString("GlobalMessageBoxMessageAddResultTimeoutUndefined", resourceCulture);
            }
        }
    }
}
