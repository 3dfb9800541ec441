namespace PRIRONOR.DaVinci.Base.TextResources {
    using System;
    
    
    public partial class TextResources {
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string GlobalTargetWeightCalculationModeNone {
            get {
                return ResourceManager.GetString("GlobalTargetWeightCalculationModeNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target concentration based.
        /// </summary>
        public static string GlobalTargetWeightCalculationModeTargetConcentrationBased {
            get {
                return ResourceManager.GetString("GlobalTargetWeightCalculationModeTargetConcentrationBased", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to °C.
        /// </summary>
        public static string GlobalTemperatureUnitCelsius {
            get {
                return ResourceManager.GetString("GlobalTemperatureUnitCelsius", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASTM 0.
        /// </summary>
        public static string GlobalTestWeightClassASTM0 {
            get {
                return ResourceManager.GetString("GlobalTestWeightClassASTM0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASTM 00.
        /// </summary>
        public static string GlobalTestWeightClassASTM00 {
            get {
                return ResourceManager.GetString("GlobalTestWeightClassASTM00", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASTM 000.
        /// </summary>
        public static string GlobalTestWeightClassASTM000 {
            get {
                return ResourceManager.GetString("GlobalTestWeightClassASTM000", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASTM 1.
        /// </summary>
        public static string GlobalTestWeightClassASTM1 {
            get {
                return ResourceManager.GetString("GlobalTestWeightClassASTM1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASTM 2.
        /// </summary>
        public static string GlobalTestWeightClassASTM2 {
            get {
                return ResourceManager.GetString("GlobalTestWeightClassASTM2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASTM 3.
        /// </summary>
        public static string GlobalTestWeightClassASTM3 {
            get {
                return ResourceManager.GetString("GlobalTestWeightClassASTM3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASTM 4.
        /// </summary>
        public static string GlobalTestWeightClassASTM4 {
            get {
                return ResourceManager.GetString("GlobalTestWeightClassASTM4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASTM 5.
        /// </summary>
        public static string GlobalTestWeightClassASTM5 {
            get {
                return ResourceManager.GetString("GlobalTestWeightClassASTM5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASTM 6.
        /// </summary>
        public static string GlobalTestWeightClassASTM6 {
            get {
                return ResourceManager.GetString("GlobalTestWeightClassASTM6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASTM 7.
        /// </summary>
        public static string GlobalTestWeightClassASTM7 {
            get {
                return ResourceManager.GetString("GlobalTestWeightClassASTM7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to E1.
        /// </summary>
        public static string GlobalTestWeightClassE1 {
            get {
                return ResourceManager.GetString("GlobalTestWeightClassE1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to E2.
        /// </summary>
        public static string GlobalTestWeightClassE2 {
            get {
                return ResourceManager.GetString("GlobalTestWeightClassE2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to F1.
        /// </summary>
        public static string GlobalTestWeightClassF1 {
            get {
                return ResourceManager.GetString("GlobalTestWeightClassF1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to F2.
        /// </summary>
        public static string GlobalTestWeightClassF2 {
            get {
                return ResourceManager.GetString("GlobalTestWeightClassF2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to M1.
        /// </summary>
        public static string GlobalTestWeightClassM1 {
            get {
                return ResourceManager.GetString("GlobalTestWeightClassM1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to M2.
        /// </summary>
        public static string GlobalTestWeightClassM2 {
            get {
                return ResourceManager.GetString("GlobalTestWeightClassM2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to M3.
        /// </summary>
        public static string GlobalTestWeightClassM3 {
            get {
                return ResourceManager.GetString("GlobalTestWeightClassM3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Own.
        /// </summary>
        public static string GlobalTestWeightClassOwn {
            get {
                return ResourceManager.GetString("GlobalTestWeightClassOwn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        public static string GlobalTestWeightReminderDisabled {
            get {
                return ResourceManager.GetString("GlobalTestWeightReminderDisabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enabled.
        /// </summary>
        public static string GlobalTestWeightReminderEnabled {
            get {
                return ResourceManager.GetString("GlobalTestWeightReminderEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test weights.
        /// </summary>
        public static string GlobalTestWeights {
            get {
                return ResourceManager.GetString("GlobalTestWeights", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tap to edit.
        /// </summary>
        public static string GlobalTextBoxPrompt {
            get {
                return ResourceManager.GetString("GlobalTextBoxPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tap to enter values.
        /// </summary>
        public static string GlobalTextBoxPromptUndefined {
            get {
                return ResourceManager.GetString("GlobalTextBoxPromptUndefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Days.
        /// </summary>
        public static string GlobalTimeDays {
            get {
                return ResourceManager.GetString("GlobalTimeDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hours.
        /// </summary>
        public static string GlobalTimeHours {
            get {
                return ResourceManager.GetString("GlobalTimeHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minutes.
        /// </summary>
        public static string GlobalTimeMinutes {
            get {
                return ResourceManager.GetString("GlobalTimeMinutes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Off.
        /// </summary>
        public static string GlobalTitrationRfidModeOff {
            get {
                return ResourceManager.GetString("GlobalTitrationRfidModeOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only write.
        /// </summary>
        public static string GlobalTitrationRfidModeOnlyWrite {
            get {
                return ResourceManager.GetString("GlobalTitrationRfidModeOnlyWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read and write.
        /// </summary>
        public static string GlobalTitrationRfidModeReadAndWrite {
            get {
                return ResourceManager.GetString("GlobalTitrationRfidModeReadAndWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Underload.
        /// </summary>
        public static string GlobalUnderload {
            get {
                return ResourceManager.GetString("GlobalUnderload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to s.
        /// </summary>
        public static string GlobalUnitDosingTime {
            get {
                return ResourceManager.GetString("GlobalUnitDosingTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last execution: Never.
        /// </summary>
        public static string GlobalUserAdjustmentLastExecutionNever {
            get {
                return ResourceManager.GetString("GlobalUserAdjustmentLastExecutionNever", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CMV.
        /// </summary>
        public static string GlobalValueCmv {
            get {
                return ResourceManager.GetString("GlobalValueCmv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string GlobalValueNo {
            get {
                return ResourceManager.GetString("GlobalValueNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to N/A.
        /// </summary>
        public static string GlobalValueNotAvailable {
            get {
                return ResourceManager.GetString("GlobalValueNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to N/D.
        /// </summary>
        public static string GlobalValueNotDefined {
            get {
                return ResourceManager.GetString("GlobalValueNotDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fast.
        /// </summary>
        public static string GlobalValueReleaseModeFast {
            get {
                return ResourceManager.GetString("GlobalValueReleaseModeFast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reliable.
        /// </summary>
        public static string GlobalValueReleaseModeReliable {
            get {
                return ResourceManager.GetString("GlobalValueReleaseModeReliable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reliable and Fast.
        /// </summary>
        public static string GlobalValueReleaseModeReliableAndFast {
            get {
                return ResourceManager.GetString("GlobalValueReleaseModeReliableAndFast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Very Fast.
        /// </summary>
        public static string GlobalValueReleaseModeVeryFast {
            get {
                return ResourceManager.GetString("GlobalValueReleaseModeVeryFast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Very Reliable.
        /// </summary>
        public static string GlobalValueReleaseModeVeryReliable {
            get {
                return ResourceManager.GetString("GlobalValueReleaseModeVeryReliable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System.
        /// </summary>
        public static string GlobalValueSystem {
            get {
                return ResourceManager.GetString("GlobalValueSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight.
        /// </summary>
        public static string GlobalValueWeight {
            get {
                return ResourceManager.GetString("GlobalValueWeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string GlobalValueYes {
            get {
                return ResourceManager.GetString("GlobalValueYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to cm³.
        /// </summary>
        public static string GlobalVolumeUnitCubicCentimeter {
            get {
                return ResourceManager.GetString("GlobalVolumeUnitCubicCentimeter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to installed.
        /// </summary>
        public static string GlobalWebServiceCertificateInstalled {
            get {
                return ResourceManager.GetString("GlobalWebServiceCertificateInstalled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to not installed.
        /// </summary>
        public static string GlobalWebServiceCertificateNotInstalled {
            get {
                return ResourceManager.GetString("GlobalWebServiceCertificateNotInstalled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HTTP.
        /// </summary>
        public static string GlobalWebServiceConnectionTypeHttp {
            get {
                return ResourceManager.GetString("GlobalWebServiceConnectionTypeHttp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HTTPS.
        /// </summary>
        public static string GlobalWebServiceConnectionTypeHttps {
            get {
                return ResourceManager.GetString("GlobalWebServiceConnectionTypeHttps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inactive.
        /// </summary>
        public static string GlobalWebServiceModeInactive {
            get {
                return ResourceManager.GetString("GlobalWebServiceModeInactive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MC Link.
        /// </summary>
        public static string GlobalWebServiceModeMCLink {
            get {
                return ResourceManager.GetString("GlobalWebServiceModeMCLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Public.
        /// </summary>
        public static string GlobalWebServiceModePublic {
            get {
                return ResourceManager.GetString("GlobalWebServiceModePublic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Immediate.
        /// </summary>
        public static string GlobalWeighingCaptureModeImmediate {
            get {
                return ResourceManager.GetString("GlobalWeighingCaptureModeImmediate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stable.
        /// </summary>
        public static string GlobalWeighingCaptureModeStableWeight {
            get {
                return ResourceManager.GetString("GlobalWeighingCaptureModeStableWeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Interval.
        /// </summary>
        public static string GlobalWeighingCaptureModeTimeInterval {
            get {
                return ResourceManager.GetString("GlobalWeighingCaptureModeTimeInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check Weighing.
        /// </summary>
        public static string GlobalWeighingModeCheckWeighing {
            get {
                return ResourceManager.GetString("GlobalWeighingModeCheckWeighing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dosing.
        /// </summary>
        public static string GlobalWeighingModeDosing {
            get {
                return ResourceManager.GetString("GlobalWeighingModeDosing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dynamic Weighing.
        /// </summary>
        public static string GlobalWeighingModeDynamicWeighing {
            get {
                return ResourceManager.GetString("GlobalWeighingModeDynamicWeighing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sensor Mode.
        /// </summary>
        public static string GlobalWeighingModeSensorMode {
            get {
                return ResourceManager.GetString("GlobalWeighingModeSensorMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Universal Weighing.
        /// </summary>
        public static string GlobalWeighingModeUniversal {
            get {
                return ResourceManager.GetString("GlobalWeighingModeUniversal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} s delay, {1} s.
        /// </summary>
        public static string GlobalWeightCaptureDelayAndDurationSuffix {
            get {
                return ResourceManager.GetString("GlobalWeightCaptureDelayAndDurationSuffix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply.
        /// </summary>
        public static string GlobalWorkactionApply {
            get {
                return ResourceManager.GetString("GlobalWorkactionApply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back.
        /// </summary>
        public static string GlobalWorkactionBack {
            get {
                return ResourceManager.GetString("GlobalWorkactionBack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string GlobalWorkactionCancel {
            get {
                return ResourceManager.GetString("GlobalWorkactionCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        public static string GlobalWorkactionClose {
            get {
                return ResourceManager.GetString("GlobalWorkactionClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm.
        /// </summary>
        public static string GlobalWorkactionConfirm {
            get {
                return ResourceManager.GetString("GlobalWorkactionConfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deselect all.
        /// </summary>
        public static string GlobalWorkactionDeselectAll {
            get {
                return ResourceManager.GetString("GlobalWorkactionDeselectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exit.
        /// </summary>
        public static string GlobalWorkactionExit {
            get {
                return ResourceManager.GetString("GlobalWorkactionExit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finish.
        /// </summary>
        public static string GlobalWorkactionFinalizationPageFinish {
            get {
                return ResourceManager.GetString("GlobalWorkactionFinalizationPageFinish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Info.
        /// </summary>
        public static string GlobalWorkactionInfo {
            get {
                return ResourceManager.GetString("GlobalWorkactionInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More.
        /// </summary>
        public static string GlobalWorkactionMore {
            get {
                return ResourceManager.GetString("GlobalWorkactionMore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next.
        /// </summary>
        public static string GlobalWorkactionNext {
            get {
                return ResourceManager.GetString("GlobalWorkactionNext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ok.
        /// </summary>
        public static string GlobalWorkactionOk {
            get {
                return ResourceManager.GetString("GlobalWorkactionOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string GlobalWorkactionPersistenceSave {
            get {
                return ResourceManager.GetString("GlobalWorkactionPersistenceSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset to default.
        /// </summary>
        public static string GlobalWorkactionResetToDefault {
            get {
                return ResourceManager.GetString("GlobalWorkactionResetToDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retry.
        /// </summary>
        public static string GlobalWorkactionRetry {
            get {
                return ResourceManager.GetString("GlobalWorkactionRetry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select all.
        /// </summary>
        public static string GlobalWorkactionSelectAll {
            get {
                return ResourceManager.GetString("GlobalWorkactionSelectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Added.
        /// </summary>
        public static string GroupAuditTrailActionAdded {
            get {
                return ResourceManager.GetString("GroupAuditTrailActionAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleted.
        /// </summary>
        public static string GroupAuditTrailActionDeleted {
            get {
                return ResourceManager.GetString("GroupAuditTrailActionDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updated.
        /// </summary>
        public static string GroupAuditTrailActionUpdated {
            get {
                return ResourceManager.GetString("GroupAuditTrailActionUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Groups.
        /// </summary>
        public static string GroupAuditTrailObjectName {
            get {
                return ResourceManager.GetString("GroupAuditTrailObjectName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameter.
        /// </summary>
        public static string GroupAuditTrailParameterName {
            get {
                return ResourceManager.GetString("GroupAuditTrailParameterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to allowed.
        /// </summary>
        public static string GroupAuditTrailParameterPermissionAllowed {
            get {
                return ResourceManager.GetString("GroupAuditTrailParameterPermissionAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to denied.
        /// </summary>
        public static string GroupAuditTrailParameterPermissionDenied {
            get {
                return ResourceManager.GetString("GroupAuditTrailParameterPermissionDenied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Permissions.
        /// </summary>
        public static string GroupAuditTrailParameterPermissions {
            get {
                return ResourceManager.GetString("GroupAuditTrailParameterPermissions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Administrator.
        /// </summary>
        public static string GroupNameAdministrator {
            get {
                return ResourceManager.GetString("GroupNameAdministrator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lab Manager.
        /// </summary>
        public static string GroupNameLabManager {
            get {
                return ResourceManager.GetString("GroupNameLabManager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quality Manager.
        /// </summary>
        public static string GroupNameQualityManager {
            get {
                return ResourceManager.GetString("GroupNameQualityManager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User.
        /// </summary>
        public static string GroupNameUser {
            get {
                return ResourceManager.GetString("GroupNameUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Canceling the print job...
        /// </summary>
        public static string GuiPrintJobCancelingMessage {
            get {
                return ResourceManager.GetString("GuiPrintJobCancelingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No office printer found.
        /// </summary>
        public static string GuiPrintJobErrorNoOfficePrinterTitle {
            get {
                return ResourceManager.GetString("GuiPrintJobErrorNoOfficePrinterTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No printer connected.
        ///
        ///Please switch to the printing page and connect a printer.
        ///
        ///(You can connect a printer in the menu &quot;Interface Settings &gt; Serial Interface &gt; Type &gt; Printer Balance&quot;.).
        /// </summary>
        public static string GuiPrintJobErrorNoPrinterMessage {
            get {
                return ResourceManager.GetString("GuiPrintJobErrorNoPrinterMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No strip printer found.
        /// </summary>
        public static string GuiPrintJobErrorNoStripPrinterTitle {
            get {
                return ResourceManager.GetString("GuiPrintJobErrorNoStripPrinterTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer out of memory.
        ///
        ///Printer memory is not sufficient to load the print job.
        ///
        ///Please connect less printing plugins.
        /// </summary>
        public static string GuiPrintJobErrorNotEnoughMemoryMessage {
            get {
                return ResourceManager.GetString("GuiPrintJobErrorNotEnoughMemoryMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer out of memory.
        /// </summary>
        public static string GuiPrintJobErrorNotEnoughMemoryTitle {
            get {
                return ResourceManager.GetString("GuiPrintJobErrorNotEnoughMemoryTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No USB device detected. Please connect a USB sensor, a USB balance or a strip printer to get in printing mode..
        /// </summary>
        public static string GuiPrintJobErrorNoUsbDevicesErrorMessage {
            get {
                return ResourceManager.GetString("GuiPrintJobErrorNoUsbDevicesErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No USB device found.
        /// </summary>
        public static string GuiPrintJobErrorNoUsbDevicesErrorTitle {
            get {
                return ResourceManager.GetString("GuiPrintJobErrorNoUsbDevicesErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The printer is offline.
        ///
        ///Please connect the printer to the RS-232 interface.
        ///
        ///Configuration details of the printer can be found in the operating manual of your printer..
        /// </summary>
        public static string GuiPrintJobErrorPrinterOfflineMessage {
            get {
                return ResourceManager.GetString("GuiPrintJobErrorPrinterOfflineMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer offline error.
        /// </summary>
        public static string GuiPrintJobErrorPrinterOfflineTitle {
            get {
                return ResourceManager.GetString("GuiPrintJobErrorPrinterOfflineTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer communication protocol error.
        ///
        ///Please switch the printing protocol in the settings menu of your printer to one of the following protocols PRIRONOR-SICS, Dymo or Zebra.
        /// </summary>
        public static string GuiPrintJobErrorPrinterUnknownErrorMessage {
            get {
                return ResourceManager.GetString("GuiPrintJobErrorPrinterUnknownErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer communication protocol error.
        /// </summary>
        public static string GuiPrintJobErrorPrinterUnknownErrorTitle {
            get {
                return ResourceManager.GetString("GuiPrintJobErrorPrinterUnknownErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing {0}/{1}...
        /// </summary>
        public static string GuiPrintJobPrintProgressMessage {
            get {
                return ResourceManager.GetString("GuiPrintJobPrintProgressMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print result count: {0}.
        /// </summary>
        public static string GuiPrintJobPrintProgressTitle {
            get {
                return ResourceManager.GetString("GuiPrintJobPrintProgressTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Proceeding the print job...
        /// </summary>
        public static string GuiPrintJobProceedingMessage {
            get {
                return ResourceManager.GetString("GuiPrintJobProceedingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retry print job...
        /// </summary>
        public static string GuiPrintJobRetryingMessage {
            get {
                return ResourceManager.GetString("GuiPrintJobRetryingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press all keys that have to function for your calibration / adjustment. In case some keys remain unlit repair, recalibration or readjustment may be required..
        /// </summary>
        public static string HardKeyLedTestMessage {
            get {
                return ResourceManager.GetString("HardKeyLedTestMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;b&gt;Tare&lt;/b&gt;.
        /// </summary>
        public static string HardKeyLedTestTareKey {
            get {
                return ResourceManager.GetString("HardKeyLedTestTareKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Key Backlight.
        /// </summary>
        public static string HardKeyLedTestTitle {
            get {
                return ResourceManager.GetString("HardKeyLedTestTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;b&gt;Zero&lt;/b&gt;.
        /// </summary>
        public static string HardKeyLedTestZeroKey {
            get {
                return ResourceManager.GetString("HardKeyLedTestZeroKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pressed: Hardware Service.
        /// </summary>
        public static string HardwareServiceButtonPressedAuditTrailAction {
            get {
                return ResourceManager.GetString("HardwareServiceButtonPressedAuditTrailAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attention: calibration and adjustment data are different.
        ///
        ///The balance contains calibration data, logging/GLP data and also usage data that cannot be changed via this menu.
        ///Do you want a detailed list of the calibration and adjustment data?
        /// </summary>
        public static string HistoryListPrintConfirmationMessageBoxMessage {
            get {
                return ResourceManager.GetString("HistoryListPrintConfirmationMessageBoxMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calibration and adjustment data.
        /// </summary>
        public static string HistoryListPrintConfirmationMessageBoxTitle {
            get {
                return ResourceManager.GetString("HistoryListPrintConfirmationMessageBoxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For the next conflicts, take the same decision.
        /// </summary>
        public static string ImportConflictDecisionForNextConflictsLabel {
            get {
                return ResourceManager.GetString("ImportConflictDecisionForNextConflictsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import anyway.
        /// </summary>
        public static string ImportConflictImportDoNotImportMethodLabel {
            get {
                return ResourceManager.GetString("ImportConflictImportDoNotImportMethodLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import option:.
        /// </summary>
        public static string ImportConflictImportMethodPrefix {
            get {
                return ResourceManager.GetString("ImportConflictImportMethodPrefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weighing balance: {0}.
        /// </summary>
        public static string ImportConflictImportNetworkConflictExistingBalanceId {
            get {
                return ResourceManager.GetString("ImportConflictImportNetworkConflictExistingBalanceId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP address: {0}.
        /// </summary>
        public static string ImportConflictImportNetworkConflictExistingBalanceIp {
            get {
                return ResourceManager.GetString("ImportConflictImportNetworkConflictExistingBalanceIp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weighing balance: {0}.
        /// </summary>
        public static string ImportConflictImportNetworkConflictImportedBalanceId {
            get {
                return ResourceManager.GetString("ImportConflictImportNetworkConflictImportedBalanceId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP address: {0}.
        /// </summary>
        public static string ImportConflictImportNetworkConflictImportedBalanceIp {
            get {
                return ResourceManager.GetString("ImportConflictImportNetworkConflictImportedBalanceIp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Existing settings are kept, the imported data are not updated..
        /// </summary>
        public static string ImportConflictImportNetworkConflictOptionExisting {
            get {
                return ResourceManager.GetString("ImportConflictImportNetworkConflictOptionExisting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imported settings are adopted, the IP address of the existing balance will change..
        /// </summary>
        public static string ImportConflictImportNetworkConflictOptionImport {
            get {
                return ResourceManager.GetString("ImportConflictImportNetworkConflictOptionImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Conflict: This IP address is also assigned to another weighing balance..
        /// </summary>
        public static string ImportConflictImportNetworkConflictStep1Message {
            get {
                return ResourceManager.GetString("ImportConflictImportNetworkConflictStep1Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings from the existing balance {0}:.
        /// </summary>
        public static string ImportConflictImportNetworkConflictStep2ExistingMessage {
            get {
                return ResourceManager.GetString("ImportConflictImportNetworkConflictStep2ExistingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imported settings from the balance {0}:.
        /// </summary>
        public static string ImportConflictImportNetworkConflictStep2ImportedMessage {
            get {
                return ResourceManager.GetString("ImportConflictImportNetworkConflictStep2ImportedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overwrite.
        /// </summary>
        public static string ImportConflictImportOverwriteMethodLabel {
            get {
                return ResourceManager.GetString("ImportConflictImportOverwriteMethodLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data is damaged.
        ///
        ///Cause:
        ///Data transfer errorartext.
        /// </summary>
        public static string ImportConflictLoadDataCorruptedMessage {
            get {
                return ResourceManager.GetString("ImportConflictLoadDataCorruptedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Balance is not accessible.
        ///
        ///Causes:
        ///Balance may be blocked.
        ///or
        ///Balance may be locked because of network conflict..
        /// </summary>
        public static string ImportConflictLoadDataInaccessibleFileMessage {
            get {
                return ResourceManager.GetString("ImportConflictLoadDataInaccessibleFileMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string ImportConflictLoadDataTitle {
            get {
                return ResourceManager.GetString("ImportConflictLoadDataTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown error.
        /// </summary>
        public static string ImportConflictLoadDataUnknownErrorMessage {
            get {
                return ResourceManager.GetString("ImportConflictLoadDataUnknownErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tolerance profiles of the method manager and the weighing balance are in conflict..
        ///Tolerance profiles were not imported..
        /// </summary>
        public static string ImportConflictWarningIncompatibleToleranceProfilesMessage {
            get {
                return ResourceManager.GetString("ImportConflictWarningIncompatibleToleranceProfilesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tolerance profile conflict.
        /// </summary>
        public static string ImportConflictWarningIncompatibleToleranceProfilesTitle {
            get {
                return ResourceManager.GetString("ImportConflictWarningIncompatibleToleranceProfilesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This method manager is not compatible with the destination weighing balance..
        ///No method manager and settings were transferred..
        /// </summary>
        public static string ImportConflictWarningIncompatibleWithBalanceTypeMessage {
            get {
                return ResourceManager.GetString("ImportConflictWarningIncompatibleWithBalanceTypeMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Destination balance not compatible.
        /// </summary>
        public static string ImportConflictWarningIncompatibleWithBalanceTypeTitle {
            get {
                return ResourceManager.GetString("ImportConflictWarningIncompatibleWithBalanceTypeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LFT is activated at startup in the weighing balance settings. This imported method is a non-LFT method..
        ///Method management does not change the LFT startup status in the settings..
        /// </summary>
        public static string ImportConflictWarningLftStartupMethodNotOverwrittenMessage {
            get {
                return ResourceManager.GetString("ImportConflictWarningLftStartupMethodNotOverwrittenMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Method startup conflict.
        /// </summary>
        public static string ImportConflictWarningLftStartupMethodNotOverwrittenTitle {
            get {
                return ResourceManager.GetString("ImportConflictWarningLftStartupMethodNotOverwrittenTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This method manager is already on the weighing balance..
        ///The methods contained in the method manager were not transferred..
        /// </summary>
        public static string ImportConflictWarningMethodAlreadyExistsMessage {
            get {
                return ResourceManager.GetString("ImportConflictWarningMethodAlreadyExistsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Method manager already exists.
        /// </summary>
        public static string ImportConflictWarningMethodAlreadyExistsTitle {
            get {
                return ResourceManager.GetString("ImportConflictWarningMethodAlreadyExistsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum number of method managers has been reached..
        ///This method is no longer available..
        /// </summary>
        public static string ImportConflictWarningMethodLimitReachedMessage {
            get {
                return ResourceManager.GetString("ImportConflictWarningMethodLimitReachedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Method managers limit has been reached.
        /// </summary>
        public static string ImportConflictWarningMethodLimitReachedTitle {
            get {
                return ResourceManager.GetString("ImportConflictWarningMethodLimitReachedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This method manager is not available due to missing licenses..
        /// </summary>
        public static string ImportConflictWarningMethodsWithNoLicenseOnTargetDeviceMessage {
            get {
                return ResourceManager.GetString("ImportConflictWarningMethodsWithNoLicenseOnTargetDeviceMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Method manager with missing licenses.
        /// </summary>
        public static string ImportConflictWarningMethodsWithNoLicenseOnTargetDeviceTitle {
            get {
                return ResourceManager.GetString("ImportConflictWarningMethodsWithNoLicenseOnTargetDeviceTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tolerance profiles of the imported method manager were not found on the weighing balance..
        ///Tolerance profiles were not imported..
        /// </summary>
        public static string ImportConflictWarningMissingToleranceProfilesMessage {
            get {
                return ResourceManager.GetString("ImportConflictWarningMissingToleranceProfilesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tolerance profiles missing.
        /// </summary>
        public static string ImportConflictWarningMissingToleranceProfilesTitle {
            get {
                return ResourceManager.GetString("ImportConflictWarningMissingToleranceProfilesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No method was transferred..
        /// </summary>
        public static string ImportConflictWarningNoMethodsImportedMessage {
            get {
                return ResourceManager.GetString("ImportConflictWarningNoMethodsImportedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No method on the weighing balance.
        /// </summary>
        public static string ImportConflictWarningNoMethodsImportedTitle {
            get {
                return ResourceManager.GetString("ImportConflictWarningNoMethodsImportedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Canceling the export...
        /// </summary>
        public static string ImportExportGuiServiceExportCancelingMessage {
            get {
                return ResourceManager.GetString("ImportExportGuiServiceExportCancelingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while writing to the USB device..
        /// </summary>
        public static string ImportExportGuiServiceExportErrorMessage {
            get {
                return ResourceManager.GetString("ImportExportGuiServiceExportErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exporting error.
        /// </summary>
        public static string ImportExportGuiServiceExportErrorMessageBoxTitle {
            get {
                return ResourceManager.GetString("ImportExportGuiServiceExportErrorMessageBoxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} of {1} voucher(s) imported.
        /// </summary>
        public static string ImportExportGuiServiceFinishedImport {
            get {
                return ResourceManager.GetString("ImportExportGuiServiceFinishedImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Importing the file on the balance has failed..
        /// </summary>
        public static string ImportExportGuiServiceFinishedImportFailure {
            get {
                return ResourceManager.GetString("ImportExportGuiServiceFinishedImportFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Canceling the import...
        /// </summary>
        public static string ImportExportGuiServiceImportCancelingMessage {
            get {
                return ResourceManager.GetString("ImportExportGuiServiceImportCancelingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import/Export Selection.
        /// </summary>
        public static string ImportExportGuiServiceImportExportSelectionInstruction {
            get {
                return ResourceManager.GetString("ImportExportGuiServiceImportExportSelectionInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Menu selection.
        /// </summary>
        public static string ImportExportGuiServiceImportExportSelectionTitle {
            get {
                return ResourceManager.GetString("ImportExportGuiServiceImportExportSelectionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attention: The import can take several minutes..
        /// </summary>
        public static string ImportExportGuiServiceImporting {
            get {
                return ResourceManager.GetString("ImportExportGuiServiceImporting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB data carrier was detected. By confirming you log off from the system and reboot the balance. Afterwards remove the data carrier..
        /// </summary>
        public static string ImportExportGuiServiceLogOffMessage {
            get {
                return ResourceManager.GetString("ImportExportGuiServiceLogOffMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export to USB data carrier.
        /// </summary>
        public static string ImportExportGuiServiceOptionExport {
            get {
                return ResourceManager.GetString("ImportExportGuiServiceOptionExport", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import from USB data carrier.
        /// </summary>
        public static string ImportExportGuiServiceOptionImport {
            get {
                return ResourceManager.GetString("ImportExportGuiServiceOptionImport", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import/Export to/from USB.
        /// </summary>
        public static string ImportExportGuiServiceOptionImportExport {
            get {
                return ResourceManager.GetString("ImportExportGuiServiceOptionImportExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import successful. Please reboot!
        /// </summary>
        public static string ImportExportGuiServiceRebootBalanceNeeded {
            get {
                return ResourceManager.GetString("ImportExportGuiServiceRebootBalanceNeeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exit.
        /// </summary>
        public static string ImportExportWorkactionLogOff {
            get {
                return ResourceManager.GetString("ImportExportWorkactionLogOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Substance name (optional).
        /// </summary>
        public static string ImportSubstanceNameSubstanceLabel {
            get {
                return ResourceManager.GetString("ImportSubstanceNameSubstanceLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To test USB communication between the balance and a USB memory stick, plug the stick into the USB port on the right side of the balance..
        /// </summary>
        public static string InterfaceLoopbackTestIntroductionMessage {
            get {
                return ResourceManager.GetString("InterfaceLoopbackTestIntroductionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB Memory Stick Test.
        /// </summary>
        public static string InterfaceLoopbackTestIntroductionTitle {
            get {
                return ResourceManager.GetString("InterfaceLoopbackTestIntroductionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK!
        ///
        ///USB communication valid..
        /// </summary>
        public static string InterfaceLoopbackTestResultMessage {
            get {
                return ResourceManager.GetString("InterfaceLoopbackTestResultMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB Memory Stick Test.
        /// </summary>
        public static string InterfaceLoopbackTestResultTitle {
            get {
                return ResourceManager.GetString("InterfaceLoopbackTestResultTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failure!
        /// </summary>
        public static string InternalAdjustmentAsFoundFailureMessage {
            get {
                return ResourceManager.GetString("InternalAdjustmentAsFoundFailureMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Executed.
        /// </summary>
        public static string InternalAdjustmentAsFoundNotExecutedMessage {
            get {
                return ResourceManager.GetString("InternalAdjustmentAsFoundNotExecutedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal adjustment not performed!
        ///
        ///Before using the balance, a leveling (as described in the user manual) is required..
        /// </summary>
        public static string InternalAdjustmentAsFoundNotPerformedMessage {
            get {
                return ResourceManager.GetString("InternalAdjustmentAsFoundNotPerformedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal adjustment successfully checked, no adjustment required!.
        /// </summary>
        public static string InternalAdjustmentAsFoundSuccessMessage {
            get {
                return ResourceManager.GetString("InternalAdjustmentAsFoundSuccessMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning!
        /// </summary>
        public static string InternalAdjustmentAsFoundWarningMessage {
            get {
                return ResourceManager.GetString("InternalAdjustmentAsFoundWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failure!.
        /// </summary>
        public static string InternalAdjustmentAsLeftFailureMessage {
            get {
                return ResourceManager.GetString("InternalAdjustmentAsLeftFailureMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Executed.
        /// </summary>
        public static string InternalAdjustmentAsLeftNotExecutedMessage {
            get {
                return ResourceManager.GetString("InternalAdjustmentAsLeftNotExecutedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adjustment successfully completed!.
        /// </summary>
        public static string InternalAdjustmentAsLeftSuccessMessage {
            get {
                return ResourceManager.GetString("InternalAdjustmentAsLeftSuccessMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check weighing easyCheck test is running. Please wait...
        ///
        ///The test runs approx. 1.5 minutes..
        /// </summary>
        public static string InternalAdjustmentAsLeftTestRunningMessage {
            get {
                return ResourceManager.GetString("InternalAdjustmentAsLeftTestRunningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adjustment not executed!.
        /// </summary>
        public static string InternalAdjustmentAsLeftWarningMessage {
            get {
                return ResourceManager.GetString("InternalAdjustmentAsLeftWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal adjustment has been cancelled!.
        /// </summary>
        public static string InternalAdjustmentCancelledMessage {
            get {
                return ResourceManager.GetString("InternalAdjustmentCancelledMessage", resourceCulture);
            }
        }
    }
}
