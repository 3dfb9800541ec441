namespace PRIRONOR.DaVinci.Gui.Navigation {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ViewKeys {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ViewKeys() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PRIRONOR.DaVinci.Gui.Navigation.ViewKeys", typeof(ViewKeys).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string AccessRfidTagAccessingTag {
            get {
                return ResourceManager.GetString("AccessRfidTagAccessingTag", resourceCulture);
            }
        }

        internal static string AccessRfidTagErrorByFormatTag {
            get {
                return ResourceManager.GetString("AccessRfidTagErrorByFormatTag", resourceCulture);
            }
        }
        
        internal static string AccessRfidTagErrorByInitialReading {
            get {
                return ResourceManager.GetString("AccessRfidTagErrorByInitialReading", resourceCulture);
            }
        }
        
        internal static string AccessRfidTagFormattingComplete {
            get {
                return ResourceManager.GetString("AccessRfidTagFormattingComplete", resourceCulture);
            }
        }
        
        internal static string AccessRfidTagFormattingTag {
            get {
                return ResourceManager.GetString("AccessRfidTagFormattingTag", resourceCulture);
            }
        }
        
        internal static string AccessRfidTagRfidTagIsEmpty {
            get {
                return ResourceManager.GetString("AccessRfidTagRfidTagIsEmpty", resourceCulture);
            }
        }
        
        internal static string AccessRfidTagRfidTagReaderNotAvailable {
            get {
                return ResourceManager.GetString("AccessRfidTagRfidTagReaderNotAvailable", resourceCulture);
            }
        }
        
        internal static string AccessRfidTagShowPipetteTagData {
            get {
                return ResourceManager.GetString("AccessRfidTagShowPipetteTagData", resourceCulture);
            }
        }
        
        internal static string AccessRfidTagShowTitrationTagData {
            get {
                return ResourceManager.GetString("AccessRfidTagShowTitrationTagData", resourceCulture);
            }
        }
        
        internal static string AccessRfidTagShowUnknownTagData {
            get {
                return ResourceManager.GetString("AccessRfidTagShowUnknownTagData", resourceCulture);
            }
        }
        
        internal static string AccessRfidTagTagHasInvalidFormat {
            get {
                return ResourceManager.GetString("AccessRfidTagTagHasInvalidFormat", resourceCulture);
            }
        }
        
        internal static string AccessRfidTagTagNotAvailable {
            get {
                return ResourceManager.GetString("AccessRfidTagTagNotAvailable", resourceCulture);
            }
        }
        
        internal static string AccessRfidTagWaitingForTag {
            get {
                return ResourceManager.GetString("AccessRfidTagWaitingForTag", resourceCulture);
            }
        }
        
        internal static string AccessRfidTagWaitingForTagReconnected {
            get {
                return ResourceManager.GetString("AccessRfidTagWaitingForTagReconnected", resourceCulture);
            }
        }
        
        internal static string AdjustmentCompletion {
            get {
                return ResourceManager.GetString("AdjustmentCompletion", resourceCulture);
            }
        }

        internal static string AdjustmentData {
            get {
                return ResourceManager.GetString("AdjustmentData", resourceCulture);
            }
        }

        internal static string AdjustmentHistoryAdjustmentData {
            get {
                return ResourceManager.GetString("AdjustmentHistoryAdjustmentData", resourceCulture);
            }
        }
        
        internal static string AdjustmentHistoryDetail {
            get {
                return ResourceManager.GetString("AdjustmentHistoryDetail", resourceCulture);
            }
        }
        
        internal static string AdjustmentHistoryList {
            get {
                return ResourceManager.GetString("AdjustmentHistoryList", resourceCulture);
            }
        }
        
        internal static string AdjustmentMessageBoxExtraSmall {
            get {
                return ResourceManager.GetString("AdjustmentMessageBoxExtraSmall", resourceCulture);
            }
        }
        
        internal static string AdjustmentMessageBoxSmall {
            get {
                return ResourceManager.GetString("AdjustmentMessageBoxSmall", resourceCulture);
            }
        }
        
        internal static string AdjustmentMessageBoxSmallLargeIcon {
            get {
                return ResourceManager.GetString("AdjustmentMessageBoxSmallLargeIcon", resourceCulture);
            }
        }
        
        internal static string AdjustmentMultipleWorkaction {
            get {
                return ResourceManager.GetString("AdjustmentMultipleWorkaction", resourceCulture);
            }
        }

        internal static string AdjustmentSelection {
            get {
                return ResourceManager.GetString("AdjustmentSelection", resourceCulture);
            }
        }

        internal static string AdjustmentServiceRequest {
            get {
                return ResourceManager.GetString("AdjustmentServiceRequest", resourceCulture);
            }
        }

        internal static string AlibiMemoryHistoryAlibiMemoryData {
            get {
                return ResourceManager.GetString("AlibiMemoryHistoryAlibiMemoryData", resourceCulture);
            }
        }
        
        internal static string AlibiMemoryHistoryDetail {
            get {
                return ResourceManager.GetString("AlibiMemoryHistoryDetail", resourceCulture);
            }
        }
        
        internal static string AlibiMemoryHistoryList {
            get {
                return ResourceManager.GetString("AlibiMemoryHistoryList", resourceCulture);
            }
        }
        
        internal static string AuditTrailDetail {
            get {
                return ResourceManager.GetString("AuditTrailDetail", resourceCulture);
            }
        }
        
        internal static string AuditTrailList {
            get {
                return ResourceManager.GetString("AuditTrailList", resourceCulture);
            }
        }

        internal static string BacklightTest {
            get {
                return ResourceManager.GetString("BacklightTest", resourceCulture);
            }
        }

        internal static string BacklightTestIntroduction {
            get {
                return ResourceManager.GetString("BacklightTestIntroduction", resourceCulture);
            }
        }

        internal static string BacklightTestResult {
            get {
                return ResourceManager.GetString("BacklightTestResult", resourceCulture);
            }
        }

        internal static string BalanceConfigurationExport {
            get {
                return ResourceManager.GetString("BalanceConfigurationExport", resourceCulture);
            }
        }

        internal static string BalanceConfigurationImportExport {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportExport", resourceCulture);
            }
        }

        internal static string BalanceConfigurationImportWizard {
            get {
                return ResourceManager.GetString("BalanceConfigurationImportWizard", resourceCulture);
            }
        }

        internal static string BalanceInfo {
            get {
                return ResourceManager.GetString("BalanceInfo", resourceCulture);
            }
        }

        internal static string BusyIndicator {
            get {
                return ResourceManager.GetString("BusyIndicator", resourceCulture);
            }
        }

        internal static string CaptureDoorApertureKeyboard {
            get {
                return ResourceManager.GetString("CaptureDoorApertureKeyboard", resourceCulture);
            }
        }

        internal static string CaptureWeightKeyboard {
            get {
                return ResourceManager.GetString("CaptureWeightKeyboard", resourceCulture);
            }
        }
        
        internal static string DataFilterConfiguration {
            get {
                return ResourceManager.GetString("DataFilterConfiguration", resourceCulture);
            }
        }
        
        internal static string DataFilterConfigurationDate {
            get {
                return ResourceManager.GetString("DataFilterConfigurationDate", resourceCulture);
            }
        }
        
        internal static string DataFilterConfigurationIdRange {
            get {
                return ResourceManager.GetString("DataFilterConfigurationIdRange", resourceCulture);
            }
        }
        
        internal static string DataFilterConfigurationUsers {
            get {
                return ResourceManager.GetString("DataFilterConfigurationUsers", resourceCulture);
            }
        }
        
        internal static string DatePickerViewKey {
            get {
                return ResourceManager.GetString("DatePickerViewKey", resourceCulture);
            }
        }
        
        internal static string DatePickerWizardViewKey {
            get {
                return ResourceManager.GetString("DatePickerWizardViewKey", resourceCulture);
            }
        }
        
        internal static string DeadPixelTest {
            get {
                return ResourceManager.GetString("DeadPixelTest", resourceCulture);
            }
        }
        
        internal static string DeadPixelTestIntroduction {
            get {
                return ResourceManager.GetString("DeadPixelTestIntroduction", resourceCulture);
            }
        }
        
        internal static string DeadPixelTestResult {
            get {
                return ResourceManager.GetString("DeadPixelTestResult", resourceCulture);
            }
        }
        
        internal static string DeveloperTools {
            get {
                return ResourceManager.GetString("DeveloperTools", resourceCulture);
            }
        }

        internal static string Diagnostics {
            get {
                return ResourceManager.GetString("Diagnostics", resourceCulture);
            }
        }

        internal static string DosingHeadSettingsLabel {
            get {
                return ResourceManager.GetString("DosingHeadSettingsLabel", resourceCulture);
            }
        }

        internal static string DosingHeadSettingsLabelBarcode {
            get {
                return ResourceManager.GetString("DosingHeadSettingsLabelBarcode", resourceCulture);
            }
        }

        internal static string DosingHeadSettingsLabelFields {
            get {
                return ResourceManager.GetString("DosingHeadSettingsLabelFields", resourceCulture);
            }
        }

        internal static string DosingWizard {
            get {
                return ResourceManager.GetString("DosingWizard", resourceCulture);
            }
        }

        internal static string ElevatedLoginMessageBoxExtraSmall {
            get {
                return ResourceManager.GetString("ElevatedLoginMessageBoxExtraSmall", resourceCulture);
            }
        }

        internal static string ElevatedPermissionLogin {
            get {
                return ResourceManager.GetString("ElevatedPermissionLogin", resourceCulture);
            }
        }

        internal static string ElevatedPermissionLoginCore {
            get {
                return ResourceManager.GetString("ElevatedPermissionLoginCore", resourceCulture);
            }
        }

        internal static string EmvTests {
            get {
                return ResourceManager.GetString("EmvTests", resourceCulture);
            }
        }

        internal static string ErrorScreen {
            get {
                return ResourceManager.GetString("ErrorScreen", resourceCulture);
            }
        }

        internal static string ExternalAdjustment3PtFineLinearizationLoadStep {
            get {
                return ResourceManager.GetString("ExternalAdjustment3PtFineLinearizationLoadStep", resourceCulture);
            }
        }

        internal static string ExternalAdjustmentFactoryExternal3PtFineLinZeroingStep {
            get {
                return ResourceManager.GetString("ExternalAdjustmentFactoryExternal3PtFineLinZeroingStep", resourceCulture);
            }
        }

        internal static string ExternalAdjustmentFactoryExternal5PtFineLinLoadStep {
            get {
                return ResourceManager.GetString("ExternalAdjustmentFactoryExternal5PtFineLinLoadStep", resourceCulture);
            }
        }

        internal static string ExternalAdjustmentFactoryExternal5PtFineLinZeroingStep {
            get {
                return ResourceManager.GetString("ExternalAdjustmentFactoryExternal5PtFineLinZeroingStep", resourceCulture);
            }
        }

        internal static string ExternalAdjustmentPushLoadStep {
            get {
                return ResourceManager.GetString("ExternalAdjustmentPushLoadStep", resourceCulture);
            }
        }

        internal static string ExternalAdjustmentStepsFooter {
            get {
                return ResourceManager.GetString("ExternalAdjustmentStepsFooter", resourceCulture);
            }
        }

        internal static string ExternalAdjustmentStepsHeader {
            get {
                return ResourceManager.GetString("ExternalAdjustmentStepsHeader", resourceCulture);
            }
        }

        internal static string ExternalAdjustmentStepsList {
            get {
                return ResourceManager.GetString("ExternalAdjustmentStepsList", resourceCulture);
            }
        }

        internal static string ExternalAdjustmentWeightStep {
            get {
                return ResourceManager.GetString("ExternalAdjustmentWeightStep", resourceCulture);
            }
        }

        internal static string ExternalAdjustmentWorkScreen {
            get {
                return ResourceManager.GetString("ExternalAdjustmentWorkScreen", resourceCulture);
            }
        }

        internal static string ExternalAdjustmentZeroStep {
            get {
                return ResourceManager.GetString("ExternalAdjustmentZeroStep", resourceCulture);
            }
        }

        internal static string FatalError {
            get {
                return ResourceManager.GetString("FatalError", resourceCulture);
            }
        }

        internal static string FatalErrorDetail {
            get {
                return ResourceManager.GetString("FatalErrorDetail", resourceCulture);
            }
        }
        
        internal static string FatalPopupBalanceReset {
            get {
                return ResourceManager.GetString("FatalPopupBalanceReset", resourceCulture);
            }
        }
        
        internal static string FileServiceFileOptions {
            get {
                return ResourceManager.GetString("FileServiceFileOptions", resourceCulture);
            }
        }
        
        internal static string FileServiceFileSearch {
            get {
                return ResourceManager.GetString("FileServiceFileSearch", resourceCulture);
            }
        }
        
        internal static string FileServiceFileServerLogin {
            get {
                return ResourceManager.GetString("FileServiceFileServerLogin", resourceCulture);
            }
        }
        
        internal static string FileServiceFileServerSearch {
            get {
                return ResourceManager.GetString("FileServiceFileServerSearch", resourceCulture);
            }
        }
        
        internal static string FileServiceFileServerTestAccess {
            get {
                return ResourceManager.GetString("FileServiceFileServerTestAccess", resourceCulture);
            }
        }
        
        internal static string FileServiceUsbDiskSearch {
            get {
                return ResourceManager.GetString("FileServiceUsbDiskSearch", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdateConfirmation {
            get {
                return ResourceManager.GetString("FirmwareUpdateConfirmation", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdateEntry {
            get {
                return ResourceManager.GetString("FirmwareUpdateEntry", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdateIncompatibility {
            get {
                return ResourceManager.GetString("FirmwareUpdateIncompatibility", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdateLegalForTrade {
            get {
                return ResourceManager.GetString("FirmwareUpdateLegalForTrade", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdatePackageDetails {
            get {
                return ResourceManager.GetString("FirmwareUpdatePackageDetails", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdatePackageList {
            get {
                return ResourceManager.GetString("FirmwareUpdatePackageList", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdateProgress {
            get {
                return ResourceManager.GetString("FirmwareUpdateProgress", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdateRollback {
            get {
                return ResourceManager.GetString("FirmwareUpdateRollback", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdateSourceError {
            get {
                return ResourceManager.GetString("FirmwareUpdateSourceError", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdateUsbSourceList {
            get {
                return ResourceManager.GetString("FirmwareUpdateUsbSourceList", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdateValidationError {
            get {
                return ResourceManager.GetString("FirmwareUpdateValidationError", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdateWizard {
            get {
                return ResourceManager.GetString("FirmwareUpdateWizard", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdateWizardStages {
            get {
                return ResourceManager.GetString("FirmwareUpdateWizardStages", resourceCulture);
            }
        }

        internal static string GridSelection {
            get {
                return ResourceManager.GetString("GridSelection", resourceCulture);
            }
        }

        internal static string HardKeyLedTest {
            get {
                return ResourceManager.GetString("HardKeyLedTest", resourceCulture);
            }
        }

        internal static string Header {
            get {
                return ResourceManager.GetString("Header", resourceCulture);
            }
        }

        internal static string HeaderOverlay {
            get {
                return ResourceManager.GetString("HeaderOverlay", resourceCulture);
            }
        }

        internal static string ImportConflict {
            get {
                return ResourceManager.GetString("ImportConflict", resourceCulture);
            }
        }

        internal static string InterfaceLoopbackTest {
            get {
                return ResourceManager.GetString("InterfaceLoopbackTest", resourceCulture);
            }
        }

        internal static string InternalAdjustmentProgressWizardPopup {
            get {
                return ResourceManager.GetString("InternalAdjustmentProgressWizardPopup", resourceCulture);
            }
        }

        internal static string Keyboard {
            get {
                return ResourceManager.GetString("Keyboard", resourceCulture);
            }
        }
        
        internal static string KeyboardAlphanumericProposalsPopupViewKey {
            get {
                return ResourceManager.GetString("KeyboardAlphanumericProposalsPopupViewKey", resourceCulture);
            }
        }
        
        internal static string KeyboardAlphanumericRussianViewKey {
            get {
                return ResourceManager.GetString("KeyboardAlphanumericRussianViewKey", resourceCulture);
            }
        }
        
        internal static string KeyboardAlphanumericViewKey {
            get {
                return ResourceManager.GetString("KeyboardAlphanumericViewKey", resourceCulture);
            }
        }
        
        internal static string KeyboardNumericDecimalSignedUnitViewKey {
            get {
                return ResourceManager.GetString("KeyboardNumericDecimalSignedUnitViewKey", resourceCulture);
            }
        }
        
        internal static string KeyboardNumericDecimalSignedViewKey {
            get {
                return ResourceManager.GetString("KeyboardNumericDecimalSignedViewKey", resourceCulture);
            }
        }
        
        internal static string KeyboardNumericDecimalUncheckedViewKey {
            get {
                return ResourceManager.GetString("KeyboardNumericDecimalUncheckedViewKey", resourceCulture);
            }
        }
        
        internal static string KeyboardNumericDecimalUnitViewKey {
            get {
                return ResourceManager.GetString("KeyboardNumericDecimalUnitViewKey", resourceCulture);
            }
        }
        
        internal static string KeyboardNumericDecimalViewKey {
            get {
                return ResourceManager.GetString("KeyboardNumericDecimalViewKey", resourceCulture);
            }
        }
        
        internal static string KeyboardNumericIntegerSignedViewKey {
            get {
                return ResourceManager.GetString("KeyboardNumericIntegerSignedViewKey", resourceCulture);
            }
        }
        
        internal static string KeyboardNumericIntegerViewKey {
            get {
                return ResourceManager.GetString("KeyboardNumericIntegerViewKey", resourceCulture);
            }
        }

        internal static string LabXConnected {
            get {
                return ResourceManager.GetString("LabXConnected", resourceCulture);
            }
        }

        internal static string LabXConnecting {
            get {
                return ResourceManager.GetString("LabXConnecting", resourceCulture);
            }
        }

        internal static string LabXContainerScreen {
            get {
                return ResourceManager.GetString("LabXContainerScreen", resourceCulture);
            }
        }

        internal static string LabXContainerScreenGrid {
            get {
                return ResourceManager.GetString("LabXContainerScreenGrid", resourceCulture);
            }
        }

        internal static string LabXContainerScreenPropertyEditor {
            get {
                return ResourceManager.GetString("LabXContainerScreenPropertyEditor", resourceCulture);
            }
        }

        internal static string LabXContainerScreenUserMessage {
            get {
                return ResourceManager.GetString("LabXContainerScreenUserMessage", resourceCulture);
            }
        }

        internal static string LabXDialog {
            get {
                return ResourceManager.GetString("LabXDialog", resourceCulture);
            }
        }

        internal static string LabXDosingWizard {
            get {
                return ResourceManager.GetString("LabXDosingWizard", resourceCulture);
            }
        }

        internal static string LabXHome {
            get {
                return ResourceManager.GetString("LabXHome", resourceCulture);
            }
        }

        internal static string LabXInput {
            get {
                return ResourceManager.GetString("LabXInput", resourceCulture);
            }
        }

        internal static string LabXInputDialogPropertyEditor {
            get {
                return ResourceManager.GetString("LabXInputDialogPropertyEditor", resourceCulture);
            }
        }

        internal static string LabXInputMessage {
            get {
                return ResourceManager.GetString("LabXInputMessage", resourceCulture);
            }
        }

        internal static string LabXInputPropertyEditorFullScreenView {
            get {
                return ResourceManager.GetString("LabXInputPropertyEditorFullScreenView", resourceCulture);
            }
        }

        internal static string LabXInputPropertyEditorView {
            get {
                return ResourceManager.GetString("LabXInputPropertyEditorView", resourceCulture);
            }
        }

        internal static string LabXLeftFlyIn {
            get {
                return ResourceManager.GetString("LabXLeftFlyIn", resourceCulture);
            }
        }

        internal static string LabXLogin {
            get {
                return ResourceManager.GetString("LabXLogin", resourceCulture);
            }
        }

        internal static string LabXLoginCore {
            get {
                return ResourceManager.GetString("LabXLoginCore", resourceCulture);
            }
        }

        internal static string LabXMain {
            get {
                return ResourceManager.GetString("LabXMain", resourceCulture);
            }
        }

        internal static string LabXMessage {
            get {
                return ResourceManager.GetString("LabXMessage", resourceCulture);
            }
        }

        internal static string LabXMessageBoxExtraSmall {
            get {
                return ResourceManager.GetString("LabXMessageBoxExtraSmall", resourceCulture);
            }
        }

        internal static string LabXMessageBoxSmall {
            get {
                return ResourceManager.GetString("LabXMessageBoxSmall", resourceCulture);
            }
        }

        internal static string LabXMessageBoxSmallLargeIcon {
            get {
                return ResourceManager.GetString("LabXMessageBoxSmallLargeIcon", resourceCulture);
            }
        }

        internal static string LabXMultipleWorkaction {
            get {
                return ResourceManager.GetString("LabXMultipleWorkaction", resourceCulture);
            }
        }

        internal static string LabXPopupCopyHeadData {
            get {
                return ResourceManager.GetString("LabXPopupCopyHeadData", resourceCulture);
            }
        }

        internal static string LabXPopupEditHeadData {
            get {
                return ResourceManager.GetString("LabXPopupEditHeadData", resourceCulture);
            }
        }

        internal static string LabXPopupMoveDosingHeadToHome {
            get {
                return ResourceManager.GetString("LabXPopupMoveDosingHeadToHome", resourceCulture);
            }
        }

        internal static string LabXPopupPrintDosingHeadData {
            get {
                return ResourceManager.GetString("LabXPopupPrintDosingHeadData", resourceCulture);
            }
        }

        internal static string LabXPopupPurgeLiquidHead {
            get {
                return ResourceManager.GetString("LabXPopupPurgeLiquidHead", resourceCulture);
            }
        }

        internal static string LabXPopupViewHeadData {
            get {
                return ResourceManager.GetString("LabXPopupViewHeadData", resourceCulture);
            }
        }

        internal static string LabXPopupWeighingIndicatorGwp {
            get {
                return ResourceManager.GetString("LabXPopupWeighingIndicatorGwp", resourceCulture);
            }
        }

        internal static string LabXPopupWeighingIndicatorMain {
            get {
                return ResourceManager.GetString("LabXPopupWeighingIndicatorMain", resourceCulture);
            }
        }

        internal static string LabXRightFlyInContent {
            get {
                return ResourceManager.GetString("LabXRightFlyInContent", resourceCulture);
            }
        }

        internal static string LabXRightFlyInGrid {
            get {
                return ResourceManager.GetString("LabXRightFlyInGrid", resourceCulture);
            }
        }

        internal static string LabXRightFlyInPropertyEditor {
            get {
                return ResourceManager.GetString("LabXRightFlyInPropertyEditor", resourceCulture);
            }
        }

        internal static string LabXRightFlyInUserMessage {
            get {
                return ResourceManager.GetString("LabXRightFlyInUserMessage", resourceCulture);
            }
        }

        internal static string LabXSampleChangerControl {
            get {
                return ResourceManager.GetString("LabXSampleChangerControl", resourceCulture);
            }
        }

        internal static string LabXSelectionDialogGrid {
            get {
                return ResourceManager.GetString("LabXSelectionDialogGrid", resourceCulture);
            }
        }

        internal static string LabXServiceRequest {
            get {
                return ResourceManager.GetString("LabXServiceRequest", resourceCulture);
            }
        }

        internal static string LabXShortcutPages {
            get {
                return ResourceManager.GetString("LabXShortcutPages", resourceCulture);
            }
        }
        
        internal static string LabXShortcutPageView0 {
            get {
                return ResourceManager.GetString("LabXShortcutPageView0", resourceCulture);
            }
        }
        
        internal static string LabXShortcutPageView1 {
            get {
                return ResourceManager.GetString("LabXShortcutPageView1", resourceCulture);
            }
        }
        
        internal static string LabXShortcutPageView2 {
            get {
                return ResourceManager.GetString("LabXShortcutPageView2", resourceCulture);
            }
        }
        
        internal static string LabXShortcutPageView3 {
            get {
                return ResourceManager.GetString("LabXShortcutPageView3", resourceCulture);
            }
        }
        
        internal static string LabXShortcutPageView4 {
            get {
                return ResourceManager.GetString("LabXShortcutPageView4", resourceCulture);
            }
        }
        
        internal static string LabXShortcutPageView5 {
            get {
                return ResourceManager.GetString("LabXShortcutPageView5", resourceCulture);
            }
        }
        
        internal static string LabXShortcutPageView6 {
            get {
                return ResourceManager.GetString("LabXShortcutPageView6", resourceCulture);
            }
        }

        internal static string LabXStatusBar {
            get {
                return ResourceManager.GetString("LabXStatusBar", resourceCulture);
            }
        }

        internal static string LabXTopFlyInContent {
            get {
                return ResourceManager.GetString("LabXTopFlyInContent", resourceCulture);
            }
        }

        internal static string LabXTopFlyInGrid {
            get {
                return ResourceManager.GetString("LabXTopFlyInGrid", resourceCulture);
            }
        }

        internal static string LabXTopFlyInPropertyEditor {
            get {
                return ResourceManager.GetString("LabXTopFlyInPropertyEditor", resourceCulture);
            }
        }

        internal static string LabXTopFlyInUserMessage {
            get {
                return ResourceManager.GetString("LabXTopFlyInUserMessage", resourceCulture);
            }
        }

        internal static string LabXUserMessageInDialog {
            get {
                return ResourceManager.GetString("LabXUserMessageInDialog", resourceCulture);
            }
        }

        internal static string LabXUserMessageInInputScreen {
            get {
                return ResourceManager.GetString("LabXUserMessageInInputScreen", resourceCulture);
            }
        }

        internal static string LabXUserMessageInMessageScreen {
            get {
                return ResourceManager.GetString("LabXUserMessageInMessageScreen", resourceCulture);
            }
        }

        internal static string LabXWeighing {
            get {
                return ResourceManager.GetString("LabXWeighing", resourceCulture);
            }
        }

        internal static string LeftFlyIn {
            get {
                return ResourceManager.GetString("LeftFlyIn", resourceCulture);
            }
        }

        internal static string LeftFlyInContent {
            get {
                return ResourceManager.GetString("LeftFlyInContent", resourceCulture);
            }
        }

        internal static string LevelingAid {
            get {
                return ResourceManager.GetString("LevelingAid", resourceCulture);
            }
        }

        internal static string Licenses {
            get {
                return ResourceManager.GetString("Licenses", resourceCulture);
            }
        }

        internal static string LicenseWizardEnterSac {
            get {
                return ResourceManager.GetString("LicenseWizardEnterSac", resourceCulture);
            }
        }
        
        internal static string LicenseWizardShowLicense {
            get {
                return ResourceManager.GetString("LicenseWizardShowLicense", resourceCulture);
            }
        }
        
        internal static string LicenseWizardShowLri {
            get {
                return ResourceManager.GetString("LicenseWizardShowLri", resourceCulture);
            }
        }

        internal static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }

        internal static string LoginCore {
            get {
                return ResourceManager.GetString("LoginCore", resourceCulture);
            }
        }

        internal static string LoginPopupFactoryReset {
            get {
                return ResourceManager.GetString("LoginPopupFactoryReset", resourceCulture);
            }
        }

        internal static string ManualOperationsList {
            get {
                return ResourceManager.GetString("ManualOperationsList", resourceCulture);
            }
        }
        
        internal static string ManualOperationsListWorkActions {
            get {
                return ResourceManager.GetString("ManualOperationsListWorkActions", resourceCulture);
            }
        }
        
        internal static string MessageBoxExtraSmall {
            get {
                return ResourceManager.GetString("MessageBoxExtraSmall", resourceCulture);
            }
        }
        
        internal static string MessageBoxSmall {
            get {
                return ResourceManager.GetString("MessageBoxSmall", resourceCulture);
            }
        }
        
        internal static string MessageBoxSmallLargeIcon {
            get {
                return ResourceManager.GetString("MessageBoxSmallLargeIcon", resourceCulture);
            }
        }

        internal static string MethodSettings {
            get {
                return ResourceManager.GetString("MethodSettings", resourceCulture);
            }
        }

        internal static string MethodSettingsAutomatedDosing {
            get {
                return ResourceManager.GetString("MethodSettingsAutomatedDosing", resourceCulture);
            }
        }
        
        internal static string MethodSettingsAutomationConfiguration {
            get {
                return ResourceManager.GetString("MethodSettingsAutomationConfiguration", resourceCulture);
            }
        }
        
        internal static string MethodSettingsBaseConfiguration {
            get {
                return ResourceManager.GetString("MethodSettingsBaseConfiguration", resourceCulture);
            }
        }
        
        internal static string MethodSettingsDensityDetermination {
            get {
                return ResourceManager.GetString("MethodSettingsDensityDetermination", resourceCulture);
            }
        }
        
        internal static string MethodSettingsIdentification {
            get {
                return ResourceManager.GetString("MethodSettingsIdentification", resourceCulture);
            }
        }
        
        internal static string MethodSettingsIntervalWeighing {
            get {
                return ResourceManager.GetString("MethodSettingsIntervalWeighing", resourceCulture);
            }
        }
        
        internal static string MethodSettingsItemDefaultConfiguration {
            get {
                return ResourceManager.GetString("MethodSettingsItemDefaultConfiguration", resourceCulture);
            }
        }
        
        internal static string MethodSettingsItemTemplateEditor {
            get {
                return ResourceManager.GetString("MethodSettingsItemTemplateEditor", resourceCulture);
            }
        }
        
        internal static string MethodSettingsLabel {
            get {
                return ResourceManager.GetString("MethodSettingsLabel", resourceCulture);
            }
        }
        
        internal static string MethodSettingsLabelBarcode {
            get {
                return ResourceManager.GetString("MethodSettingsLabelBarcode", resourceCulture);
            }
        }
        
        internal static string MethodSettingsLabelFields {
            get {
                return ResourceManager.GetString("MethodSettingsLabelFields", resourceCulture);
            }
        }
        
        internal static string MethodSettingsPrintExport {
            get {
                return ResourceManager.GetString("MethodSettingsPrintExport", resourceCulture);
            }
        }
        
        internal static string MethodSettingsProtocolAndExport {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolAndExport", resourceCulture);
            }
        }
        
        internal static string MethodSettingsProtocolConfiguration {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolConfiguration", resourceCulture);
            }
        }
        
        internal static string MethodSettingsProtocolSection {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSection", resourceCulture);
            }
        }
        
        internal static string MethodSettingsSimpleFormulation {
            get {
                return ResourceManager.GetString("MethodSettingsSimpleFormulation", resourceCulture);
            }
        }
        
        internal static string MethodSettingsSolution {
            get {
                return ResourceManager.GetString("MethodSettingsSolution", resourceCulture);
            }
        }
        
        internal static string MethodSettingsTitration {
            get {
                return ResourceManager.GetString("MethodSettingsTitration", resourceCulture);
            }
        }
        
        internal static string MethodSettingsWeighingConfiguration {
            get {
                return ResourceManager.GetString("MethodSettingsWeighingConfiguration", resourceCulture);
            }
        }

        internal static string MethodsList {
            get {
                return ResourceManager.GetString("MethodsList", resourceCulture);
            }
        }
        
        internal static string MethodsListWorkActions {
            get {
                return ResourceManager.GetString("MethodsListWorkActions", resourceCulture);
            }
        }

        internal static string MethodWizard {
            get {
                return ResourceManager.GetString("MethodWizard", resourceCulture);
            }
        }

        internal static string MethodWizardConfiguration {
            get {
                return ResourceManager.GetString("MethodWizardConfiguration", resourceCulture);
            }
        }
        
        internal static string MethodWizardConfirmation {
            get {
                return ResourceManager.GetString("MethodWizardConfirmation", resourceCulture);
            }
        }
        
        internal static string MethodWizardIdentification {
            get {
                return ResourceManager.GetString("MethodWizardIdentification", resourceCulture);
            }
        }
        
        internal static string MethodWizardItemDefaultConfiguration {
            get {
                return ResourceManager.GetString("MethodWizardItemDefaultConfiguration", resourceCulture);
            }
        }
        
        internal static string MethodWizardItemDefaultConfigurationForSolution {
            get {
                return ResourceManager.GetString("MethodWizardItemDefaultConfigurationForSolution", resourceCulture);
            }
        }
        
        internal static string MethodWizardItemTemplateEditor {
            get {
                return ResourceManager.GetString("MethodWizardItemTemplateEditor", resourceCulture);
            }
        }
        
        internal static string MethodWizardType {
            get {
                return ResourceManager.GetString("MethodWizardType", resourceCulture);
            }
        }
        
        internal static string MethodWizardWizardStages {
            get {
                return ResourceManager.GetString("MethodWizardWizardStages", resourceCulture);
            }
        }

        internal static string MultipleWorkaction {
            get {
                return ResourceManager.GetString("MultipleWorkaction", resourceCulture);
            }
        }

        internal static string PeripheralUpdateDeviceVersion {
            get {
                return ResourceManager.GetString("PeripheralUpdateDeviceVersion", resourceCulture);
            }
        }
        
        internal static string PeripheralUpdateProgress {
            get {
                return ResourceManager.GetString("PeripheralUpdateProgress", resourceCulture);
            }
        }
        
        internal static string PeripheralUpdateWizard {
            get {
                return ResourceManager.GetString("PeripheralUpdateWizard", resourceCulture);
            }
        }
        
        internal static string PeripheralUpdateWizardStages {
            get {
                return ResourceManager.GetString("PeripheralUpdateWizardStages", resourceCulture);
            }
        }
        
        internal static string PeripheralWizardBluetoothAuthentication {
            get {
                return ResourceManager.GetString("PeripheralWizardBluetoothAuthentication", resourceCulture);
            }
        }
        
        internal static string PeripheralWizardConnectionSettings {
            get {
                return ResourceManager.GetString("PeripheralWizardConnectionSettings", resourceCulture);
            }
        }
        
        internal static string PeripheralWizardGryphon4100Barcode {
            get {
                return ResourceManager.GetString("PeripheralWizardGryphon4100Barcode", resourceCulture);
            }
        }
        
        internal static string PeripheralWizardName {
            get {
                return ResourceManager.GetString("PeripheralWizardName", resourceCulture);
            }
        }
        
        internal static string PeripheralWizardSelection {
            get {
                return ResourceManager.GetString("PeripheralWizardSelection", resourceCulture);
            }
        }
        
        internal static string PeripheralWizardSuccess {
            get {
                return ResourceManager.GetString("PeripheralWizardSuccess", resourceCulture);
            }
        }
        
        internal static string PopupAdjustmentNotification {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotification", resourceCulture);
            }
        }
        
        internal static string PopupAlibiMemoryInfo {
            get {
                return ResourceManager.GetString("PopupAlibiMemoryInfo", resourceCulture);
            }
        }
        
        internal static string PopupAlibiMemoryRetentionPeriod {
            get {
                return ResourceManager.GetString("PopupAlibiMemoryRetentionPeriod", resourceCulture);
            }
        }
        
        internal static string PopupBalanceBlockNotification {
            get {
                return ResourceManager.GetString("PopupBalanceBlockNotification", resourceCulture);
            }
        }
        
        internal static string PopupBalanceReset {
            get {
                return ResourceManager.GetString("PopupBalanceReset", resourceCulture);
            }
        }
        
        internal static string PopupCalibrationBlock {
            get {
                return ResourceManager.GetString("PopupCalibrationBlock", resourceCulture);
            }
        }
        
        internal static string PopupCalibrationNotification {
            get {
                return ResourceManager.GetString("PopupCalibrationNotification", resourceCulture);
            }
        }
        
        internal static string PopupCopyHeadData {
            get {
                return ResourceManager.GetString("PopupCopyHeadData", resourceCulture);
            }
        }
        
        internal static string PopupCredentials {
            get {
                return ResourceManager.GetString("PopupCredentials", resourceCulture);
            }
        }
        
        internal static string PopupDosingHeadDataReadError {
            get {
                return ResourceManager.GetString("PopupDosingHeadDataReadError", resourceCulture);
            }
        }
        
        internal static string PopupDosingJobList {
            get {
                return ResourceManager.GetString("PopupDosingJobList", resourceCulture);
            }
        }
        
        internal static string PopupDynamicWeighingEndResultScreen {
            get {
                return ResourceManager.GetString("PopupDynamicWeighingEndResultScreen", resourceCulture);
            }
        }
        
        internal static string PopupEditHeadData {
            get {
                return ResourceManager.GetString("PopupEditHeadData", resourceCulture);
            }
        }
        
        internal static string PopupImportSubstanceName {
            get {
                return ResourceManager.GetString("PopupImportSubstanceName", resourceCulture);
            }
        }
        
        internal static string PopupIncompatibleDosingHeadNotification {
            get {
                return ResourceManager.GetString("PopupIncompatibleDosingHeadNotification", resourceCulture);
            }
        }
        
        internal static string PopupInfoNotification {
            get {
                return ResourceManager.GetString("PopupInfoNotification", resourceCulture);
            }
        }
        
        internal static string PopupInfoUnitSelection {
            get {
                return ResourceManager.GetString("PopupInfoUnitSelection", resourceCulture);
            }
        }
        
        internal static string PopupManualBlock {
            get {
                return ResourceManager.GetString("PopupManualBlock", resourceCulture);
            }
        }
        
        internal static string PopupMoveDosingHeadToHome {
            get {
                return ResourceManager.GetString("PopupMoveDosingHeadToHome", resourceCulture);
            }
        }
        
        internal static string PopupPasswordChange {
            get {
                return ResourceManager.GetString("PopupPasswordChange", resourceCulture);
            }
        }
        
        internal static string PopupPeripheralWizardAddPeripheral {
            get {
                return ResourceManager.GetString("PopupPeripheralWizardAddPeripheral", resourceCulture);
            }
        }
        
        internal static string PopupPrintDosingHeadData {
            get {
                return ResourceManager.GetString("PopupPrintDosingHeadData", resourceCulture);
            }
        }
        
        internal static string PopupPurgeLiquidHead {
            get {
                return ResourceManager.GetString("PopupPurgeLiquidHead", resourceCulture);
            }
        }
        
        internal static string PopupRoutinePowderTestCompletionRoutineTestData {
            get {
                return ResourceManager.GetString("PopupRoutinePowderTestCompletionRoutineTestData", resourceCulture);
            }
        }
        
        internal static string PopupRoutineTestCompletion {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletion", resourceCulture);
            }
        }
        
        internal static string PopupRoutineTestCompletionRoutineTestData {
            get {
                return ResourceManager.GetString("PopupRoutineTestCompletionRoutineTestData", resourceCulture);
            }
        }
        
        internal static string PopupRoutineTestNotification {
            get {
                return ResourceManager.GetString("PopupRoutineTestNotification", resourceCulture);
            }
        }
        
        internal static string PopupSystemMessagesSummary {
            get {
                return ResourceManager.GetString("PopupSystemMessagesSummary", resourceCulture);
            }
        }
        
        internal static string PopupSystemSettingsGryphon4100Barcode {
            get {
                return ResourceManager.GetString("PopupSystemSettingsGryphon4100Barcode", resourceCulture);
            }
        }
        
        internal static string PopupTaskCompletion {
            get {
                return ResourceManager.GetString("PopupTaskCompletion", resourceCulture);
            }
        }
        
        internal static string PopupTaskMoreActions {
            get {
                return ResourceManager.GetString("PopupTaskMoreActions", resourceCulture);
            }
        }
        
        internal static string PopupTaskSaveAs {
            get {
                return ResourceManager.GetString("PopupTaskSaveAs", resourceCulture);
            }
        }
        
        internal static string PopupTaskTareConfiguration {
            get {
                return ResourceManager.GetString("PopupTaskTareConfiguration", resourceCulture);
            }
        }
        
        internal static string PopupTaskZeroConfiguration {
            get {
                return ResourceManager.GetString("PopupTaskZeroConfiguration", resourceCulture);
            }
        }
        
        internal static string PopupTestWeightNotification {
            get {
                return ResourceManager.GetString("PopupTestWeightNotification", resourceCulture);
            }
        }
        
        internal static string PopupToleranceProfileAndDisplayUnitSelection {
            get {
                return ResourceManager.GetString("PopupToleranceProfileAndDisplayUnitSelection", resourceCulture);
            }
        }
        
        internal static string PopupUnblock {
            get {
                return ResourceManager.GetString("PopupUnblock", resourceCulture);
            }
        }
        
        internal static string PopupUsbPeripheralWizardAddPeripheral {
            get {
                return ResourceManager.GetString("PopupUsbPeripheralWizardAddPeripheral", resourceCulture);
            }
        }
        
        internal static string PopupViewHeadData {
            get {
                return ResourceManager.GetString("PopupViewHeadData", resourceCulture);
            }
        }
        
        internal static string PopupWeighingIndicatorGwp {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorGwp", resourceCulture);
            }
        }
        
        internal static string PopupWeighingIndicatorMain {
            get {
                return ResourceManager.GetString("PopupWeighingIndicatorMain", resourceCulture);
            }
        }
        
        internal static string ProductionMain {
            get {
                return ResourceManager.GetString("ProductionMain", resourceCulture);
            }
        }

        internal static string RequestBalanceReset {
            get {
                return ResourceManager.GetString("RequestBalanceReset", resourceCulture);
            }
        }

        internal static string RequestResetPassword {
            get {
                return ResourceManager.GetString("RequestResetPassword", resourceCulture);
            }
        }

        internal static string RightFlyIn {
            get {
                return ResourceManager.GetString("RightFlyIn", resourceCulture);
            }
        }

        internal static string RightFlyInContent {
            get {
                return ResourceManager.GetString("RightFlyInContent", resourceCulture);
            }
        }

        internal static string RightFlyInLabX {
            get {
                return ResourceManager.GetString("RightFlyInLabX", resourceCulture);
            }
        }

        internal static string RoutineTestEccentricityWeightStep {
            get {
                return ResourceManager.GetString("RoutineTestEccentricityWeightStep", resourceCulture);
            }
        }

        internal static string RoutineTestPowderDosingFinishStep {
            get {
                return ResourceManager.GetString("RoutineTestPowderDosingFinishStep", resourceCulture);
            }
        }

        internal static string RoutineTestPowderDosingMoveVialOneStep {
            get {
                return ResourceManager.GetString("RoutineTestPowderDosingMoveVialOneStep", resourceCulture);
            }
        }

        internal static string RoutineTestPowderDosingPlaceContainerStep {
            get {
                return ResourceManager.GetString("RoutineTestPowderDosingPlaceContainerStep", resourceCulture);
            }
        }

        internal static string RoutineTestPowderDosingTestStep {
            get {
                return ResourceManager.GetString("RoutineTestPowderDosingTestStep", resourceCulture);
            }
        }

        internal static string RoutineTestRepeatabilityWeightStep {
            get {
                return ResourceManager.GetString("RoutineTestRepeatabilityWeightStep", resourceCulture);
            }
        }

        internal static string RoutineTestSensitivityWeightStep {
            get {
                return ResourceManager.GetString("RoutineTestSensitivityWeightStep", resourceCulture);
            }
        }

        internal static string RoutineTestSettings {
            get {
                return ResourceManager.GetString("RoutineTestSettings", resourceCulture);
            }
        }
        
        internal static string RoutineTestSettingsErrorManagement {
            get {
                return ResourceManager.GetString("RoutineTestSettingsErrorManagement", resourceCulture);
            }
        }
        
        internal static string RoutineTestSettingsNameAndType {
            get {
                return ResourceManager.GetString("RoutineTestSettingsNameAndType", resourceCulture);
            }
        }
        
        internal static string RoutineTestSettingsPlanning {
            get {
                return ResourceManager.GetString("RoutineTestSettingsPlanning", resourceCulture);
            }
        }
        
        internal static string RoutineTestSettingsProtocolConfiguration {
            get {
                return ResourceManager.GetString("RoutineTestSettingsProtocolConfiguration", resourceCulture);
            }
        }
        
        internal static string RoutineTestSettingsProtocolSection {
            get {
                return ResourceManager.GetString("RoutineTestSettingsProtocolSection", resourceCulture);
            }
        }
        
        internal static string RoutineTestSettingsSpecification {
            get {
                return ResourceManager.GetString("RoutineTestSettingsSpecification", resourceCulture);
            }
        }
        
        internal static string RoutineTestSettingsWeights {
            get {
                return ResourceManager.GetString("RoutineTestSettingsWeights", resourceCulture);
            }
        }
        
        internal static string RoutineTestSettingsWizardStages {
            get {
                return ResourceManager.GetString("RoutineTestSettingsWizardStages", resourceCulture);
            }
        }
        
        internal static string RoutineTestSettingsWorkActionsEditor {
            get {
                return ResourceManager.GetString("RoutineTestSettingsWorkActionsEditor", resourceCulture);
            }
        }
        
        internal static string RoutineTestSettingsWorkActionsWizard {
            get {
                return ResourceManager.GetString("RoutineTestSettingsWorkActionsWizard", resourceCulture);
            }
        }

        internal static string RoutineTestsList {
            get {
                return ResourceManager.GetString("RoutineTestsList", resourceCulture);
            }
        }
        
        internal static string RoutineTestStepsFooter {
            get {
                return ResourceManager.GetString("RoutineTestStepsFooter", resourceCulture);
            }
        }
        
        internal static string RoutineTestStepsHeader {
            get {
                return ResourceManager.GetString("RoutineTestStepsHeader", resourceCulture);
            }
        }
        
        internal static string RoutineTestStepsList {
            get {
                return ResourceManager.GetString("RoutineTestStepsList", resourceCulture);
            }
        }
        
        internal static string RoutineTestSuccess {
            get {
                return ResourceManager.GetString("RoutineTestSuccess", resourceCulture);
            }
        }

        internal static string RoutineTestsWorkActions {
            get {
                return ResourceManager.GetString("RoutineTestsWorkActions", resourceCulture);
            }
        }

        internal static string RoutineTestTareStep {
            get {
                return ResourceManager.GetString("RoutineTestTareStep", resourceCulture);
            }
        }

        internal static string RoutineTestTareStepWithPlaceRemoveWeight {
            get {
                return ResourceManager.GetString("RoutineTestTareStepWithPlaceRemoveWeight", resourceCulture);
            }
        }

        internal static string RoutineTestWorkScreen {
            get {
                return ResourceManager.GetString("RoutineTestWorkScreen", resourceCulture);
            }
        }

        internal static string RoutineTestZeroStep {
            get {
                return ResourceManager.GetString("RoutineTestZeroStep", resourceCulture);
            }
        }

        internal static string SampleChangerAdjustmentControl {
            get {
                return ResourceManager.GetString("SampleChangerAdjustmentControl", resourceCulture);
            }
        }

        internal static string SampleChangerControl {
            get {
                return ResourceManager.GetString("SampleChangerControl", resourceCulture);
            }
        }

        internal static string SampleChangerState {
            get {
                return ResourceManager.GetString("SampleChangerState", resourceCulture);
            }
        }

        internal static string SampleChangerWorkflowActionButton {
            get {
                return ResourceManager.GetString("SampleChangerWorkflowActionButton", resourceCulture);
            }
        }

        internal static string Selection {
            get {
                return ResourceManager.GetString("Selection", resourceCulture);
            }
        }
        
        internal static string ServiceAdjustmentStates {
            get {
                return ResourceManager.GetString("ServiceAdjustmentStates", resourceCulture);
            }
        }
        
        internal static string ServiceGwpConfigurationActivation {
            get {
                return ResourceManager.GetString("ServiceGwpConfigurationActivation", resourceCulture);
            }
        }
        
        internal static string ServiceGwpConfigurationDefaultToleranceProfile {
            get {
                return ResourceManager.GetString("ServiceGwpConfigurationDefaultToleranceProfile", resourceCulture);
            }
        }
        
        internal static string ServiceGwpConfigurationEntry {
            get {
                return ResourceManager.GetString("ServiceGwpConfigurationEntry", resourceCulture);
            }
        }
        
        internal static string ServiceGwpConfigurationRoutineTests {
            get {
                return ResourceManager.GetString("ServiceGwpConfigurationRoutineTests", resourceCulture);
            }
        }
        
        internal static string ServiceGwpConfigurationToleranceProfiles {
            get {
                return ResourceManager.GetString("ServiceGwpConfigurationToleranceProfiles", resourceCulture);
            }
        }
        
        internal static string ServiceHistoryList {
            get {
                return ResourceManager.GetString("ServiceHistoryList", resourceCulture);
            }
        }
        
        internal static string ServiceMenu {
            get {
                return ResourceManager.GetString("ServiceMenu", resourceCulture);
            }
        }
        
        internal static string ServiceRequest {
            get {
                return ResourceManager.GetString("ServiceRequest", resourceCulture);
            }
        }
        
        internal static string ServiceStateTransitionView {
            get {
                return ResourceManager.GetString("ServiceStateTransitionView", resourceCulture);
            }
        }
        
        internal static string ServiceWorkScreen {
            get {
                return ResourceManager.GetString("ServiceWorkScreen", resourceCulture);
            }
        }

        internal static string SettingsSharedBoundary {
            get {
                return ResourceManager.GetString("SettingsSharedBoundary", resourceCulture);
            }
        }
        
        internal static string SoundTest {
            get {
                return ResourceManager.GetString("SoundTest", resourceCulture);
            }
        }

        internal static string StandaloneStatusBar {
            get {
                return ResourceManager.GetString("StandaloneStatusBar", resourceCulture);
            }
        }

        internal static string Standby {
            get {
                return ResourceManager.GetString("Standby", resourceCulture);
            }
        }

        internal static string StatusLightTest {
            get {
                return ResourceManager.GetString("StatusLightTest", resourceCulture);
            }
        }

        internal static string SystemSettingsAutoWeightValueContentView {
            get {
                return ResourceManager.GetString("SystemSettingsAutoWeightValueContentView", resourceCulture);
            }
        }

        internal static string SystemSettingsBalanceContent {
            get {
                return ResourceManager.GetString("SystemSettingsBalanceContent", resourceCulture);
            }
        }

        internal static string SystemSettingsBluetoothBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsBluetoothBoundary", resourceCulture);
            }
        }

        internal static string SystemSettingsBluetoothContent {
            get {
                return ResourceManager.GetString("SystemSettingsBluetoothContent", resourceCulture);
            }
        }

        internal static string SystemSettingsDisplaySoundBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsDisplaySoundBoundary", resourceCulture);
            }
        }

        internal static string SystemSettingsDisplaySoundContent {
            get {
                return ResourceManager.GetString("SystemSettingsDisplaySoundContent", resourceCulture);
            }
        }

        internal static string SystemSettingsDoorAutomationDefaultSettingsBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationDefaultSettingsBoundary", resourceCulture);
            }
        }

        internal static string SystemSettingsDoorAutomationDefaultSettingsLinearContent {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationDefaultSettingsLinearContent", resourceCulture);
            }
        }

        internal static string SystemSettingsDoorAutomationDefaultSettingsRadialContent {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationDefaultSettingsRadialContent", resourceCulture);
            }
        }

        internal static string SystemSettingsDoorAutomationDoorsBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationDoorsBoundary", resourceCulture);
            }
        }

        internal static string SystemSettingsDoorAutomationDoorsContent {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationDoorsContent", resourceCulture);
            }
        }

        internal static string SystemSettingsDoorAutomationUserSettingsBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationUserSettingsBoundary", resourceCulture);
            }
        }

        internal static string SystemSettingsDoorAutomationUserSettingsLinearContent {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationUserSettingsLinearContent", resourceCulture);
            }
        }

        internal static string SystemSettingsDoorAutomationUserSettingsRadialContent {
            get {
                return ResourceManager.GetString("SystemSettingsDoorAutomationUserSettingsRadialContent", resourceCulture);
            }
        }

        internal static string SystemSettingsEthernetBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsEthernetBoundary", resourceCulture);
            }
        }

        internal static string SystemSettingsEthernetContent {
            get {
                return ResourceManager.GetString("SystemSettingsEthernetContent", resourceCulture);
            }
        }

        internal static string SystemSettingsGeneralBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsGeneralBoundary", resourceCulture);
            }
        }

        internal static string SystemSettingsGeneralContent {
            get {
                return ResourceManager.GetString("SystemSettingsGeneralContent", resourceCulture);
            }
        }

        internal static string SystemSettingsHost {
            get {
                return ResourceManager.GetString("SystemSettingsHost", resourceCulture);
            }
        }

        internal static string SystemSettingsInterfacesContent {
            get {
                return ResourceManager.GetString("SystemSettingsInterfacesContent", resourceCulture);
            }
        }

        internal static string SystemSettingsModulesDosingContent {
            get {
                return ResourceManager.GetString("SystemSettingsModulesDosingContent", resourceCulture);
            }
        }

        internal static string SystemSettingsModulesDosingHeadLabelSettingsBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsModulesDosingHeadLabelSettingsBoundary", resourceCulture);
            }
        }

        internal static string SystemSettingsPassThroughSettingsBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsPassThroughSettingsBoundary", resourceCulture);
            }
        }

        internal static string SystemSettingsPassThroughSettingsContent {
            get {
                return ResourceManager.GetString("SystemSettingsPassThroughSettingsContent", resourceCulture);
            }
        }

        internal static string SystemSettingsPeripheralDetailsBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsBoundary", resourceCulture);
            }
        }

        internal static string SystemSettingsPeripheralDetailsContent {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralDetailsContent", resourceCulture);
            }
        }

        internal static string SystemSettingsPeripheralRs232SettingsBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralRs232SettingsBoundary", resourceCulture);
            }
        }

        internal static string SystemSettingsPeripheralRs232SettingsContent {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralRs232SettingsContent", resourceCulture);
            }
        }

        internal static string SystemSettingsPeripheralsContent {
            get {
                return ResourceManager.GetString("SystemSettingsPeripheralsContent", resourceCulture);
            }
        }

        internal static string SystemSettingsPrinterSettingsBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsPrinterSettingsBoundary", resourceCulture);
            }
        }

        internal static string SystemSettingsPrinterSettingsContent {
            get {
                return ResourceManager.GetString("SystemSettingsPrinterSettingsContent", resourceCulture);
            }
        }

        internal static string SystemSettingsQualityActionsView {
            get {
                return ResourceManager.GetString("SystemSettingsQualityActionsView", resourceCulture);
            }
        }

        internal static string SystemSettingsQualityBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsQualityBoundary", resourceCulture);
            }
        }

        internal static string SystemSettingsQualityContent {
            get {
                return ResourceManager.GetString("SystemSettingsQualityContent", resourceCulture);
            }
        }

        internal static string SystemSettingsRegionBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsRegionBoundary", resourceCulture);
            }
        }
        internal static string SystemSettingsRegionContent {
            get {
                return ResourceManager.GetString("SystemSettingsRegionContent", resourceCulture);
            }
        }

        internal static string SystemSettingsRegionDefaultsBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsRegionDefaultsBoundary", resourceCulture);
            }
        }

        internal static string SystemSettingsRegionDefaultsContent {
            get {
                return ResourceManager.GetString("SystemSettingsRegionDefaultsContent", resourceCulture);
            }
        }

        internal static string SystemSettingsServicesContent {
            get {
                return ResourceManager.GetString("SystemSettingsServicesContent", resourceCulture);
            }
        }

        internal static string SystemSettingsServicesFileServerBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsServicesFileServerBoundary", resourceCulture);
            }
        }

        internal static string SystemSettingsServicesFileServerContent {
            get {
                return ResourceManager.GetString("SystemSettingsServicesFileServerContent", resourceCulture);
            }
        }

        internal static string SystemSettingsServicesWebServiceBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsServicesWebServiceBoundary", resourceCulture);
            }
        }

        internal static string SystemSettingsServicesWebServiceContent {
            get {
                return ResourceManager.GetString("SystemSettingsServicesWebServiceContent", resourceCulture);
            }
        }
        
        internal static string SystemSettingsToleranceProfileEditorBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorBoundary", resourceCulture);
            }
        }
        
        internal static string SystemSettingsToleranceProfileEditorContent {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileEditorContent", resourceCulture);
            }
        }
        
        internal static string SystemSettingsToleranceProfileMinWeighBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileMinWeighBoundary", resourceCulture);
            }
        }
        
        internal static string SystemSettingsToleranceProfileMinWeighContent {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileMinWeighContent", resourceCulture);
            }
        }
        
        internal static string SystemSettingsToleranceProfilesListBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfilesListBoundary", resourceCulture);
            }
        }
        
        internal static string SystemSettingsToleranceProfilesListContent {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfilesListContent", resourceCulture);
            }
        }
        
        internal static string SystemSettingsToleranceProfileUnitsBoundary {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitsBoundary", resourceCulture);
            }
        }
        
        internal static string SystemSettingsToleranceProfileUnitsContent {
            get {
                return ResourceManager.GetString("SystemSettingsToleranceProfileUnitsContent", resourceCulture);
            }
        }

        internal static string TaskInfoDosing {
            get {
                return ResourceManager.GetString("TaskInfoDosing", resourceCulture);
            }
        }

        internal static string TaskParametersImportantDensityDetermination {
            get {
                return ResourceManager.GetString("TaskParametersImportantDensityDetermination", resourceCulture);
            }
        }

        internal static string TaskParametersImportantDensityDeterminationConfirmation {
            get {
                return ResourceManager.GetString("TaskParametersImportantDensityDeterminationConfirmation", resourceCulture);
            }
        }

        internal static string TaskParametersImportantDosing {
            get {
                return ResourceManager.GetString("TaskParametersImportantDosing", resourceCulture);
            }
        }

        internal static string TaskParametersImportantGeneralWeighing {
            get {
                return ResourceManager.GetString("TaskParametersImportantGeneralWeighing", resourceCulture);
            }
        }

        internal static string TaskParametersImportantIntervalWeighing {
            get {
                return ResourceManager.GetString("TaskParametersImportantIntervalWeighing", resourceCulture);
            }
        }

        internal static string TaskParametersImportantPieceCounting {
            get {
                return ResourceManager.GetString("TaskParametersImportantPieceCounting", resourceCulture);
            }
        }

        internal static string TaskParametersImportantSimpleFormulation {
            get {
                return ResourceManager.GetString("TaskParametersImportantSimpleFormulation", resourceCulture);
            }
        }

        internal static string TaskParametersImportantSolutionConfirmation {
            get {
                return ResourceManager.GetString("TaskParametersImportantSolutionConfirmation", resourceCulture);
            }
        }

        internal static string TaskParametersImportantSqcWeighing {
            get {
                return ResourceManager.GetString("TaskParametersImportantSqcWeighing", resourceCulture);
            }
        }

        internal static string TaskParametersImportantTitration {
            get {
                return ResourceManager.GetString("TaskParametersImportantTitration", resourceCulture);
            }
        }

        internal static string TaskParametersMore {
            get {
                return ResourceManager.GetString("TaskParametersMore", resourceCulture);
            }
        }

        internal static string TaskParametersMoreAutomatedDosing {
            get {
                return ResourceManager.GetString("TaskParametersMoreAutomatedDosing", resourceCulture);
            }
        }

        internal static string TaskParametersMoreDensityDetermination {
            get {
                return ResourceManager.GetString("TaskParametersMoreDensityDetermination", resourceCulture);
            }
        }

        internal static string TaskParametersMoreGeneralWeighing {
            get {
                return ResourceManager.GetString("TaskParametersMoreGeneralWeighing", resourceCulture);
            }
        }

        internal static string TaskParametersMoreIntervalWeighing {
            get {
                return ResourceManager.GetString("TaskParametersMoreIntervalWeighing", resourceCulture);
            }
        }

        internal static string TaskParametersMorePieceCounting {
            get {
                return ResourceManager.GetString("TaskParametersMorePieceCounting", resourceCulture);
            }
        }

        internal static string TaskParametersMoreSimpleFormulation {
            get {
                return ResourceManager.GetString("TaskParametersMoreSimpleFormulation", resourceCulture);
            }
        }

        internal static string TaskParametersMoreSolution {
            get {
                return ResourceManager.GetString("TaskParametersMoreSolution", resourceCulture);
            }
        }

        internal static string TaskParametersMoreSqcWeighing {
            get {
                return ResourceManager.GetString("TaskParametersMoreSqcWeighing", resourceCulture);
            }
        }

        internal static string TaskParametersMoreTitration {
            get {
                return ResourceManager.GetString("TaskParametersMoreTitration", resourceCulture);
            }
        }

        internal static string TaskProtocolDensityDeterminationItemDetails {
            get {
                return ResourceManager.GetString("TaskProtocolDensityDeterminationItemDetails", resourceCulture);
            }
        }

        internal static string TaskProtocolFooter {
            get {
                return ResourceManager.GetString("TaskProtocolFooter", resourceCulture);
            }
        }

        internal static string TaskProtocolHeader {
            get {
                return ResourceManager.GetString("TaskProtocolHeader", resourceCulture);
            }
        }

        internal static string TaskProtocolList {
            get {
                return ResourceManager.GetString("TaskProtocolList", resourceCulture);
            }
        }

        internal static string TaskProtocolWeighingBatchStatisticsDetails {
            get {
                return ResourceManager.GetString("TaskProtocolWeighingBatchStatisticsDetails", resourceCulture);
            }
        }

        internal static string TaskProtocolWeighingItemDetails {
            get {
                return ResourceManager.GetString("TaskProtocolWeighingItemDetails", resourceCulture);
            }
        }

        internal static string TaskProtocolWeighingTaskStatisticsDetails {
            get {
                return ResourceManager.GetString("TaskProtocolWeighingTaskStatisticsDetails", resourceCulture);
            }
        }

        internal static string TasksList {
            get {
                return ResourceManager.GetString("TasksList", resourceCulture);
            }
        }

        internal static string TasksListWorkActions {
            get {
                return ResourceManager.GetString("TasksListWorkActions", resourceCulture);
            }
        }

        internal static string TaskWorkScreen {
            get {
                return ResourceManager.GetString("TaskWorkScreen", resourceCulture);
            }
        }
        
        internal static string TestHistoryDetail {
            get {
                return ResourceManager.GetString("TestHistoryDetail", resourceCulture);
            }
        }
        
        internal static string TestHistoryList {
            get {
                return ResourceManager.GetString("TestHistoryList", resourceCulture);
            }
        }
        
        internal static string TestHistoryRoutineTestData {
            get {
                return ResourceManager.GetString("TestHistoryRoutineTestData", resourceCulture);
            }
        }

        internal static string TestWeightEditor {
            get {
                return ResourceManager.GetString("TestWeightEditor", resourceCulture);
            }
        }

        internal static string TestWeightEditorDuringExecution {
            get {
                return ResourceManager.GetString("TestWeightEditorDuringExecution", resourceCulture);
            }
        }
        
        internal static string TimePickerViewKey {
            get {
                return ResourceManager.GetString("TimePickerViewKey", resourceCulture);
            }
        }
        
        internal static string TimePickerWizardViewKey {
            get {
                return ResourceManager.GetString("TimePickerWizardViewKey", resourceCulture);
            }
        }

        internal static string ToleranceProfileSelection {
            get {
                return ResourceManager.GetString("ToleranceProfileSelection", resourceCulture);
            }
        }

        internal static string TopFlyIn {
            get {
                return ResourceManager.GetString("TopFlyIn", resourceCulture);
            }
        }

        internal static string TopFlyInContent {
            get {
                return ResourceManager.GetString("TopFlyInContent", resourceCulture);
            }
        }

        internal static string TopFlyInLabX {
            get {
                return ResourceManager.GetString("TopFlyInLabX", resourceCulture);
            }
        }

        internal static string TouchTest {
            get {
                return ResourceManager.GetString("TouchTest", resourceCulture);
            }
        }

        internal static string TouchTestIntroduction {
            get {
                return ResourceManager.GetString("TouchTestIntroduction", resourceCulture);
            }
        }

        internal static string TouchTestResult {
            get {
                return ResourceManager.GetString("TouchTestResult", resourceCulture);
            }
        }
        
        internal static string UnattendedRoutineTestWorkScreen {
            get {
                return ResourceManager.GetString("UnattendedRoutineTestWorkScreen", resourceCulture);
            }
        }

        internal static string UserAdjustmentSettings {
            get {
                return ResourceManager.GetString("UserAdjustmentSettings", resourceCulture);
            }
        }
        
        internal static string UserAdjustmentSettingsErrorManagement {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsErrorManagement", resourceCulture);
            }
        }
        
        internal static string UserAdjustmentSettingsPlanning {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsPlanning", resourceCulture);
            }
        }
        
        internal static string UserAdjustmentSettingsProtocolConfiguration {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsProtocolConfiguration", resourceCulture);
            }
        }
        
        internal static string UserAdjustmentSettingsProtocolSection {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsProtocolSection", resourceCulture);
            }
        }
        
        internal static string UserAdjustmentSettingsSpecification {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsSpecification", resourceCulture);
            }
        }
        
        internal static string UserAdjustmentSettingsStrategy {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsStrategy", resourceCulture);
            }
        }
        
        internal static string UserAdjustmentSettingsWizardStages {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsWizardStages", resourceCulture);
            }
        }
        
        internal static string UserAdjustmentSettingsWorkActions {
            get {
                return ResourceManager.GetString("UserAdjustmentSettingsWorkActions", resourceCulture);
            }
        }

        internal static string UserAdjustmentsList {
            get {
                return ResourceManager.GetString("UserAdjustmentsList", resourceCulture);
            }
        }
        
        internal static string UserAdjustmentsListWorkActions {
            get {
                return ResourceManager.GetString("UserAdjustmentsListWorkActions", resourceCulture);
            }
        }

        internal static string UserManagementGeneralBoundary {
            get {
                return ResourceManager.GetString("UserManagementGeneralBoundary", resourceCulture);
            }
        }

        internal static string UserManagementGeneralContent {
            get {
                return ResourceManager.GetString("UserManagementGeneralContent", resourceCulture);
            }
        }

        internal static string UserManagementGroupBoundary {
            get {
                return ResourceManager.GetString("UserManagementGroupBoundary", resourceCulture);
            }
        }

        internal static string UserManagementGroupContent {
            get {
                return ResourceManager.GetString("UserManagementGroupContent", resourceCulture);
            }
        }

        internal static string UserManagementGroupsListBoundary {
            get {
                return ResourceManager.GetString("UserManagementGroupsListBoundary", resourceCulture);
            }
        }

        internal static string UserManagementGroupsListContent {
            get {
                return ResourceManager.GetString("UserManagementGroupsListContent", resourceCulture);
            }
        }

        internal static string UserManagementHost {
            get {
                return ResourceManager.GetString("UserManagementHost", resourceCulture);
            }
        }

        internal static string UserManagementListBoundary {
            get {
                return ResourceManager.GetString("UserManagementListBoundary", resourceCulture);
            }
        }

        internal static string UserManagementUserAssignedGroupsBoundary {
            get {
                return ResourceManager.GetString("UserManagementUserAssignedGroupsBoundary", resourceCulture);
            }
        }

        internal static string UserManagementUserAssignedGroupsContent {
            get {
                return ResourceManager.GetString("UserManagementUserAssignedGroupsContent", resourceCulture);
            }
        }

        internal static string UserManagementUserBoundary {
            get {
                return ResourceManager.GetString("UserManagementUserBoundary", resourceCulture);
            }
        }

        internal static string UserManagementUserContent {
            get {
                return ResourceManager.GetString("UserManagementUserContent", resourceCulture);
            }
        }

        internal static string UserManagementUsersListBoundary {
            get {
                return ResourceManager.GetString("UserManagementUsersListBoundary", resourceCulture);
            }
        }

        internal static string UserManagementUsersListContent {
            get {
                return ResourceManager.GetString("UserManagementUsersListContent", resourceCulture);
            }
        }
        
        internal static string WeighingItemWorkflowGuidanceImage {
            get {
                return ResourceManager.GetString("WeighingItemWorkflowGuidanceImage", resourceCulture);
            }
        }

        internal static string WeighingItemWorkflowGuidanceInstruction {
            get {
                return ResourceManager.GetString("WeighingItemWorkflowGuidanceInstruction", resourceCulture);
            }
        }

        internal static string WeighingItemWorkflowPrimaryActionXpr {
            get {
                return ResourceManager.GetString("WeighingItemWorkflowPrimaryActionXpr", resourceCulture);
            }
        }

        internal static string WeighingItemWorkflowPrimaryActionXsr {
            get {
                return ResourceManager.GetString("WeighingItemWorkflowPrimaryActionXsr", resourceCulture);
            }
        }

        internal static string WeightInputWizardExternalAdjustment {
            get {
                return ResourceManager.GetString("WeightInputWizardExternalAdjustment", resourceCulture);
            }
        }

        internal static string WeightInputWizardRoutineTest {
            get {
                return ResourceManager.GetString("WeightInputWizardRoutineTest", resourceCulture);
            }
        }

        internal static string WeightSelection {
            get {
                return ResourceManager.GetString("WeightSelection", resourceCulture);
            }
        }
        
        internal static string WeightSelectionDuringExecution {
            get {
                return ResourceManager.GetString("WeightSelectionDuringExecution", resourceCulture);
            }
        }

        internal static string WeightSelectionKeyboardExternalAdjustment {
            get {
                return ResourceManager.GetString("WeightSelectionKeyboardExternalAdjustment", resourceCulture);
            }
        }
        
        internal static string WeightSelectionKeyboardRoutineTest {
            get {
                return ResourceManager.GetString("WeightSelectionKeyboardRoutineTest", resourceCulture);
            }
        }
        
        internal static string WizardSelection {
            get {
                return ResourceManager.GetString("WizardSelection", resourceCulture);
            }
        }
    }
}
