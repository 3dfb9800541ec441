namespace PRIRONOR.DaVinci.Base.TextResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class TextResources {

        /// <summary>
        ///   Looks up a localized string similar to You don&apos;t have permissions to add a device. Contact application administrator.
        ///
        ///WarningMessageBox.
        /// </summary>
        public static string PeripheralWizardAddDeviceOnLoginMessageBoxMessage {
            get {
                return ResourceManager.GetString("PeripheralWizardAddDeviceOnLoginMessageBoxMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Automatic Feeder is not supported in this software version.
        ///
        ///WarningMessageBox.
        /// </summary>
        public static string PeripheralWizardAutomaticFeederNotSupportedMessageBoxMessage {
            get {
                return ResourceManager.GetString("PeripheralWizardAutomaticFeederNotSupportedMessageBoxMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You Cannot Add a Device;
        ///Balance is blocked..
        /// </summary>
        public static string PeripheralWizardBalanceBlockedMessageBoxMessage {
            get {
                return ResourceManager.GetString("PeripheralWizardBalanceBlockedMessageBoxMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Authentication enabled.
        /// </summary>
        public static string PeripheralWizardBluetoothAuthenticationViewAuthenticationEnabledLabel {
            get {
                return ResourceManager.GetString("PeripheralWizardBluetoothAuthenticationViewAuthenticationEnabledLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PIN code.
        /// </summary>
        public static string PeripheralWizardBluetoothAuthenticationViewPinCodeLabel {
            get {
                return ResourceManager.GetString("PeripheralWizardBluetoothAuthenticationViewPinCodeLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure that you want to cancel initial setup?.
        /// </summary>
        public static string PeripheralWizardCancelConfirmationMessageBoxMessage {
            get {
                return ResourceManager.GetString("PeripheralWizardCancelConfirmationMessageBoxMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancel Configuration.
        /// </summary>
        public static string PeripheralWizardCancelConfirmationMessageBoxTitle {
            get {
                return ResourceManager.GetString("PeripheralWizardCancelConfirmationMessageBoxTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot Add Device.
        /// </summary>
        public static string PeripheralWizardCannotAddDeviceMessageBoxTitle {
            get {
                return ResourceManager.GetString("PeripheralWizardCannotAddDeviceMessageBoxTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You cannot add the device.
        ///There is an active error on the balance..
        /// </summary>
        public static string PeripheralWizardDeviceInErrorStateMessageBoxMessage {
            get {
                return ResourceManager.GetString("PeripheralWizardDeviceInErrorStateMessageBoxMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You cannot add the device.
        ///The device version is not supported by this software version..
        /// </summary>
        public static string PeripheralWizardDeviceVersionNotSupportedMessageBoxMessage {
            get {
                return ResourceManager.GetString("PeripheralWizardDeviceVersionNotSupportedMessageBoxMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}{11}{12}{13}{14}{15}{16}{17}{18}{19}{20}{21}{22}{23}{24}{25}{26}{27}{28}{29}{30}.
        /// </summary>
        public static string PeripheralWizardGryphon4100BarcodeMessage {
            get {
                return ResourceManager.GetString("PeripheralWizardGryphon4100BarcodeMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please specify name of the [deviceType] and confirm.&lt;br /&gt;&lt;br /&gt;You can also accept default name..
        /// </summary>
        public static string PeripheralWizardNameViewMessage {
            get {
                return ResourceManager.GetString("PeripheralWizardNameViewMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You don&apos;t have permission to add device.
        ///Contact application administrator for more details..
        /// </summary>
        public static string PeripheralWizardNoPermissionMessageBoxMessage {
            get {
                return ResourceManager.GetString("PeripheralWizardNoPermissionMessageBoxMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You cannot add multiple Internal Front-ends or devices of the types:.
        ///{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}{11}{12}{13}{14}{15}{16}{17}{18}{19}{20}{21}{22}{23}{24}{25}{26}{27}{28}{29}{30}.
        /// </summary>
        public static string PeripheralWizardOnlyOneDeviceAllowedMessageBoxMessage {
            get {
                return ResourceManager.GetString("PeripheralWizardOnlyOneDeviceAllowedMessageBoxMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Peripheral Name.
        /// </summary>
        public static string PeripheralWizardPeripheralNameViewPeripheralName {
            get {
                return ResourceManager.GetString("PeripheralWizardPeripheralNameViewPeripheralName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to RFID Reader is not supported in this software version.
        ///
        ///WarningMessageBox.
        /// </summary>
        public static string PeripheralWizardRfidReaderNotSupportedForXSRMessageBoxMessage {
            get {
                return ResourceManager.GetString("PeripheralWizardRfidReaderNotSupportedForXSRMessageBoxMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You are not allowed to configure peripherals in service mode..
        /// </summary>
        public static string PeripheralWizardServiceModeMessageBoxMessage {
            get {
                return ResourceManager.GetString("PeripheralWizardServiceModeMessageBoxMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Device has been successfully configured..
        /// </summary>
        public static string PeripheralWizardSuccessViewMessage {
            get {
                return ResourceManager.GetString("PeripheralWizardSuccessViewMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unavailable device version.
        /// </summary>
        public static string PeripheralWizardUnavailableDeviceVersion {
            get {
                return ResourceManager.GetString("PeripheralWizardUnavailableDeviceVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Printer (P52, “Matchpoint”).
        /// </summary>
        public static string PeripheralWizardUsbHostPeripheralModelSelectionViewPrinterP52 {
            get {
                return ResourceManager.GetString("PeripheralWizardUsbHostPeripheralModelSelectionViewPrinterP52", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Printer (P56, “MicroJet”).
        /// </summary>
        public static string PeripheralWizardUsbHostPeripheralModelSelectionViewPrinterP56 {
            get {
                return ResourceManager.GetString("PeripheralWizardUsbHostPeripheralModelSelectionViewPrinterP56", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Printer (P58, “MicroJet Plus”).
        /// </summary>
        public static string PeripheralWizardUsbHostPeripheralModelSelectionViewPrinterP58 {
            get {
                return ResourceManager.GetString("PeripheralWizardUsbHostPeripheralModelSelectionViewPrinterP58", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pass-Through.
        /// </summary>
        public static string PeripheralWizardUsbRs232PeripheralTypeSelectionViewPassThrough {
            get {
                return ResourceManager.GetString("PeripheralWizardUsbRs232PeripheralTypeSelectionViewPassThrough", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Printer (P42, “P148s”).
        /// </summary>
        public static string PeripheralWizardUsbRs232PeripheralTypeSelectionViewPrinterP42 {
            get {
                return ResourceManager.GetString("PeripheralWizardUsbRs232PeripheralTypeSelectionViewPrinterP42", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SICS Client.
        /// </summary>
        public static string PeripheralWizardUsbRs232PeripheralTypeSelectionViewSicsClient {
            get {
                return ResourceManager.GetString("PeripheralWizardUsbRs232PeripheralTypeSelectionViewSicsClient", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Which peripheral type do you want to configure?.
        /// </summary>
        public static string PeripheralWizardUsbSelectionViewMessage {
            get {
                return ResourceManager.GetString("PeripheralWizardUsbSelectionViewMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to USB Host.
        /// </summary>
        public static string PeripheralWizardUsbSelectionViewUsbHost {
            get {
                return ResourceManager.GetString("PeripheralWizardUsbSelectionViewUsbHost", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to USB RS232.
        /// </summary>
        public static string PeripheralWizardUsbSelectionViewUsbRs232 {
            get {
                return ResourceManager.GetString("PeripheralWizardUsbSelectionViewUsbRs232", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Peripheral Wizard.
        /// </summary>
        public static string PeripheralWizardViewTitle {
            get {
                return ResourceManager.GetString("PeripheralWizardViewTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Number of pieces.
        /// </summary>
        public static string PieceCountingResultIdName1 {
            get {
                return ResourceManager.GetString("PieceCountingResultIdName1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unit weight.
        /// </summary>
        public static string PieceCountingResultIdName2 {
            get {
                return ResourceManager.GetString("PieceCountingResultIdName2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mean sample weight.
        /// </summary>
        public static string PieceCountingResultIdName3 {
            get {
                return ResourceManager.GetString("PieceCountingResultIdName3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Minimum no. of pcs..
        /// </summary>
        public static string PieceCountingTaskIdName1 {
            get {
                return ResourceManager.GetString("PieceCountingTaskIdName1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Check at nominal unit weight.
        /// </summary>
        public static string PieceCountingTaskIdName2 {
            get {
                return ResourceManager.GetString("PieceCountingTaskIdName2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Re-compute of the unit weight when check error.
        /// </summary>
        public static string PieceCountingTaskIdName3 {
            get {
                return ResourceManager.GetString("PieceCountingTaskIdName3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Adjustment as found failed. Check charts for details..
        /// </summary>
        public static string PopupAdjustmentAsFoundFailedNotificationMessage {
            get {
                return ResourceManager.GetString("PopupAdjustmentAsFoundFailedNotificationMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Adjustment as found passed but close to tolerance limit. Check charts for details..
        /// </summary>
        public static string PopupAdjustmentAsFoundWarningNotificationMessage {
            get {
                return ResourceManager.GetString("PopupAdjustmentAsFoundWarningNotificationMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Adjustment as left deviation failed. Check device internal weight..
        /// </summary>
        public static string PopupAdjustmentAsLeftFailedNotificationMessage {
            get {
                return ResourceManager.GetString("PopupAdjustmentAsLeftFailedNotificationMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Adjustment as left deviation passed but close to tolerance limit. Check device internal weight..
        /// </summary>
        public static string PopupAdjustmentAsLeftWarningNotificationMessage {
            get {
                return ResourceManager.GetString("PopupAdjustmentAsLeftWarningNotificationMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Given password does not match the required password for block removal.
        ///Unblock failed..
        /// </summary>
        public static string PopupAdjustmentBlockMessage {
            get {
                return ResourceManager.GetString("PopupAdjustmentBlockMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Adjustment is pending.
        /// </summary>
        public static string PopupAdjustmentBlockTitle {
            get {
                return ResourceManager.GetString("PopupAdjustmentBlockTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Temperature and adjustment deviation are in error state. Check charts for details..
        /// </summary>
        public static string PopupAdjustmentLimitViolationNotificationMessage {
            get {
                return ResourceManager.GetString("PopupAdjustmentLimitViolationNotificationMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Automatic execution.
        /// </summary>
        public static string PopupAdjustmentNotificationAutomaticExecutionLabel {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotificationAutomaticExecutionLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Automatic adjustment session is going to start in one minute..
        /// </summary>
        public static string PopupAdjustmentNotificationAutomaticExecutionValue {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotificationAutomaticExecutionValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Deviation.
        /// </summary>
        public static string PopupAdjustmentNotificationDeviationLabel {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotificationDeviationLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Due time.
        /// </summary>
        public static string PopupAdjustmentNotificationDueTimeLabel {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotificationDueTimeLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0}.
        /// </summary>
        public static string PopupAdjustmentNotificationDueTimeValue {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotificationDueTimeValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Internal adjustment overdue.
        /// </summary>
        public static string PopupAdjustmentNotificationDueTitel {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotificationDueTitel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Adjustment as found failed.
        /// </summary>
        public static string PopupAdjustmentNotificationFailedTestTitel {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotificationFailedTestTitel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Adjustment failed, test weight displayed too high / low.
        ///
        ///Internal adjustment process cancelled.
        ///Place test weight as required and start adjustment again..
        /// </summary>
        public static string PopupAdjustmentNotificationGeneralFailureMessage {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotificationGeneralFailureMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Not executed time overdue / overload.
        /// </summary>
        public static string PopupAdjustmentNotificationGeneralFailureTitel {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotificationGeneralFailureTitel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Last execution.
        /// </summary>
        public static string PopupAdjustmentNotificationLastExecutionLabel {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotificationLastExecutionLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Temperature and adjustment deviation.
        /// </summary>
        public static string PopupAdjustmentNotificationLimitViolationTitel {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotificationLimitViolationTitel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The automatic adjustment session should be executed as soon as possible..
        /// </summary>
        public static string PopupAdjustmentNotificationMessage {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotificationMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Internal adjustment has been postponed on prompt..
        /// </summary>
        public static string PopupAdjustmentNotificationPostponedMessage {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotificationPostponedMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start time.
        /// </summary>
        public static string PopupAdjustmentNotificationStartTimeLabel {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotificationStartTimeLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} .
        /// </summary>
        public static string PopupAdjustmentNotificationStartTimeValue {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotificationStartTimeValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Temperature {0} times out of acceptable range..
        /// </summary>
        public static string PopupAdjustmentNotificationTemperatureTriggerValue {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotificationTemperatureTriggerValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Time trigger interval reached..
        /// </summary>
        public static string PopupAdjustmentNotificationTimeTriggerValue {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotificationTimeTriggerValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Trigger(s).
        /// </summary>
        public static string PopupAdjustmentNotificationTriggerLabel {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotificationTriggerLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Postpone.
        /// </summary>
        public static string PopupAdjustmentNotificationWorkActionPostponeAdjustment {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotificationWorkActionPostponeAdjustment", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start adjustment.
        /// </summary>
        public static string PopupAdjustmentNotificationWorkActionStartAdjustment {
            get {
                return ResourceManager.GetString("PopupAdjustmentNotificationWorkActionStartAdjustment", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Temperature or adjustment deviation has reached warning level. Execute adjustment as soon as possible..
        /// </summary>
        public static string PopupAdjustmentSystemLimitsNotificationMessage {
            get {
                return ResourceManager.GetString("PopupAdjustmentSystemLimitsNotificationMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Retrieve records failed.
        /// </summary>
        public static string PopupAlibiHistoryFailedTitle {
            get {
                return ResourceManager.GetString("PopupAlibiHistoryFailedTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete all entries failed.
        /// </summary>
        public static string PopupAlibiMemoryDeleteFailedTitle {
            get {
                return ResourceManager.GetString("PopupAlibiMemoryDeleteFailedTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete all entries will also remove already exported entries.
        /// </summary>
        public static string PopupAlibiMemoryDeleteHint {
            get {
                return ResourceManager.GetString("PopupAlibiMemoryDeleteHint", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure you would like to permanently to delete all records from alibi memory?.
        /// </summary>
        public static string PopupAlibiMemoryDeleteQuestion {
            get {
                return ResourceManager.GetString("PopupAlibiMemoryDeleteQuestion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete records.
        /// </summary>
        public static string PopupAlibiMemoryDeleteRecordsTitle {
            get {
                return ResourceManager.GetString("PopupAlibiMemoryDeleteRecordsTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Disable alibi memory failed.
        /// </summary>
        public static string PopupAlibiMemoryDisableFailedTitle {
            get {
                return ResourceManager.GetString("PopupAlibiMemoryDisableFailedTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enable alibi memory failed.
        /// </summary>
        public static string PopupAlibiMemoryEnableFailedTitle {
            get {
                return ResourceManager.GetString("PopupAlibiMemoryEnableFailedTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Retrieve information failed.
        /// </summary>
        public static string PopupAlibiMemoryInfoFailedTitle {
            get {
                return ResourceManager.GetString("PopupAlibiMemoryInfoFailedTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Alibi Memory Information.
        /// </summary>
        public static string PopupAlibiMemoryInfoViewTitle {
            get {
                return ResourceManager.GetString("PopupAlibiMemoryInfoViewTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Retention period.
        /// </summary>
        public static string PopupAlibiMemoryRetentionPeriodTitle {
            get {
                return ResourceManager.GetString("PopupAlibiMemoryRetentionPeriodTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Set retention period failed.
        /// </summary>
        public static string PopupAlibiMemorySetRetentionPeriodFailedTitle {
            get {
                return ResourceManager.GetString("PopupAlibiMemorySetRetentionPeriodFailedTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Barcode doesn&apos;t fulfill method requirements:
        ///
        ///{0}.
        /// </summary>
        public static string PopupBarcodeScanFailureMessage {
            get {
                return ResourceManager.GetString("PopupBarcodeScanFailureMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Barcode check failed.
        /// </summary>
        public static string PopupBarcodeScanFailureTitle {
            get {
                return ResourceManager.GetString("PopupBarcodeScanFailureTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Block.
        /// </summary>
        public static string PopupCalibrationNotificationBlockMessageBoxActionBlock {
            get {
                return ResourceManager.GetString("PopupCalibrationNotificationBlockMessageBoxActionBlock", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Blocking is configured to block weighing requests when the Calibration Status is &apos;Invalid-Service Required&apos;.
        ///
        ///Weighing requests are blocked..
        /// </summary>
        public static string PopupCalibrationNotificationBlockMessageBoxMessage {
            get {
                return ResourceManager.GetString("PopupCalibrationNotificationBlockMessageBoxMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Blocking is configured to block weighing requests when the Calibration Status is &apos;Invalid-Service Required&apos;..
        /// </summary>
        public static string PopupCalibrationNotificationBlockMessageBoxSettingDescription {
            get {
                return ResourceManager.GetString("PopupCalibrationNotificationBlockMessageBoxSettingDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Calibration Status is &apos;Invalid-Service Required&apos;.
        /// </summary>
        public static string PopupCalibrationNotificationBlockMessageBoxTitle {
            get {
                return ResourceManager.GetString("PopupCalibrationNotificationBlockMessageBoxTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please contact an authorized service representative from the manufacturer to clarify what caused calibration failure..
        /// </summary>
        public static string PopupCalibrationNotificationCalibrationInvalidService {
            get {
                return ResourceManager.GetString("PopupCalibrationNotificationCalibrationInvalidService", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Calibration failed. Remove load from the balance and update calibration..
        /// </summary>
        public static string PopupCalibrationNotificationCalibrationInvalidUpdate {
            get {
                return ResourceManager.GetString("PopupCalibrationNotificationCalibrationInvalidUpdate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Do you want to cancel the automated dosing process?.
        /// </summary>
        public static string PopupCancelAutomatedDosingProcessMessage {
            get {
                return ResourceManager.GetString("PopupCancelAutomatedDosingProcessMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancel automated dosing.
        /// </summary>
        public static string PopupCancelAutomatedDosingProcessTitle {
            get {
                return ResourceManager.GetString("PopupCancelAutomatedDosingProcessTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Do you want to cancel the solution process?.
        /// </summary>
        public static string PopupCancelSolutionProcessMessage {
            get {
                return ResourceManager.GetString("PopupCancelSolutionProcessMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancel solution.
        /// </summary>
        public static string PopupCancelSolutionProcessTitle {
            get {
                return ResourceManager.GetString("PopupCancelSolutionProcessTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Do you want to cancel the weighing process?.
        /// </summary>
        public static string PopupCancelWeighingProcessMessage {
            get {
                return ResourceManager.GetString("PopupCancelWeighingProcessMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancel weighing.
        /// </summary>
        public static string PopupCancelWeighingProcessTitle {
            get {
                return ResourceManager.GetString("PopupCancelWeighingProcessTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Checking credentials.
        /// </summary>
        public static string PopupCheckingCredentialsMessage {
            get {
                return ResourceManager.GetString("PopupCheckingCredentialsMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Verify password.
        /// </summary>
        public static string PopupCredentialViewCheckPasswordLabel {
            get {
                return ResourceManager.GetString("PopupCredentialViewCheckPasswordLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Domain.
        /// </summary>
        public static string PopupCredentialViewDomainLabel {
            get {
                return ResourceManager.GetString("PopupCredentialViewDomainLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File Server Credentials.
        /// </summary>
        public static string PopupCredentialViewFileServerTitle {
            get {
                return ResourceManager.GetString("PopupCredentialViewFileServerTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Password.
        /// </summary>
        public static string PopupCredentialViewPasswordLabel {
            get {
                return ResourceManager.GetString("PopupCredentialViewPasswordLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Credentials.
        /// </summary>
        public static string PopupCredentialViewTitle {
            get {
                return ResourceManager.GetString("PopupCredentialViewTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User Id.
        /// </summary>
        public static string PopupCredentialViewUserIdLabel {
            get {
                return ResourceManager.GetString("PopupCredentialViewUserIdLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Do you want to delete all results?.
        /// </summary>
        public static string PopupDeleteAllResultsMessage {
            get {
                return ResourceManager.GetString("PopupDeleteAllResultsMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete all results.
        /// </summary>
        public static string PopupDeleteAllResultsTitle {
            get {
                return ResourceManager.GetString("PopupDeleteAllResultsTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to results have been exported to the file server (Alibi Memory). If you delete all results, they will be no longer available for review..
        /// </summary>
        public static string PopupDeleteAllResultsWarning {
            get {
                return ResourceManager.GetString("PopupDeleteAllResultsWarning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Do you want to delete result &apos;{0}&apos;?.
        /// </summary>
        public static string PopupDeleteResultMessage {
            get {
                return ResourceManager.GetString("PopupDeleteResultMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete result.
        /// </summary>
        public static string PopupDeleteResultTitle {
            get {
                return ResourceManager.GetString("PopupDeleteResultTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Result Screen.
        /// </summary>
        public static string PopupEndResultScreenTitle {
            get {
                return ResourceManager.GetString("PopupEndResultScreenTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Target value exceeding tolerance limits..
        /// </summary>
        public static string PopupExceedingTargetAndTolerancesMessage {
            get {
                return ResourceManager.GetString("PopupExceedingTargetAndTolerancesMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Target value exceeding tolerance limits.
        /// </summary>
        public static string PopupExceedingTargetAndTolerancesTitle {
            get {
                return ResourceManager.GetString("PopupExceedingTargetAndTolerancesTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export alibi memory.
        /// </summary>
        public static string PopupExportAlibiMemoryTitle {
            get {
                return ResourceManager.GetString("PopupExportAlibiMemoryTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Some records have not been exported to the &apos;Alibi Memory&apos; folder. Check system log for details. No records have been exported..
        /// </summary>
        public static string PopupExportIntegrationFileFailedPopupMessage {
            get {
                return ResourceManager.GetString("PopupExportIntegrationFileFailedPopupMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export failed.
        /// </summary>
        public static string PopupExportIntegrationFileTitle {
            get {
                return ResourceManager.GetString("PopupExportIntegrationFileTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The file was not exported. Check system log for details..
        /// </summary>
        public static string PopupExportWebServicesDescriptionLanguageFileFailedPopupMessage {
            get {
                return ResourceManager.GetString("PopupExportWebServicesDescriptionLanguageFileFailedPopupMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export failed.
        /// </summary>
        public static string PopupExportWebServicesDescriptionLanguageFileTitle {
            get {
                return ResourceManager.GetString("PopupExportWebServicesDescriptionLanguageFileTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import Substance Name.
        /// </summary>
        public static string PopupImportSubstanceNameTitle {
            get {
                return ResourceManager.GetString("PopupImportSubstanceNameTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The reservoir volume {0} µl is incompatible with this balance and TOM software. Please change the reservoir..
        /// </summary>
        public static string PopupIncompatibleDosingHeadNotificationDescription {
            get {
                return ResourceManager.GetString("PopupIncompatibleDosingHeadNotificationDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  for the Q3 balance family.
        /// </summary>
        public static string PopupIncompatibleDosingHeadNotificationDetailDescriptionPostfixQ3 {
            get {
                return ResourceManager.GetString("PopupIncompatibleDosingHeadNotificationDetailDescriptionPostfixQ3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  for the QLX3 balance family.
        /// </summary>
        public static string PopupIncompatibleDosingHeadNotificationDetailDescriptionPostfixQLX3 {
            get {
                return ResourceManager.GetString("PopupIncompatibleDosingHeadNotificationDetailDescriptionPostfixQLX3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  Range{0} is from {1} to {2} µl.﻿.
        /// </summary>
        public static string PopupIncompatibleDosingHeadNotificationDetailDescriptionPrefix {
            get {
                return ResourceManager.GetString("PopupIncompatibleDosingHeadNotificationDetailDescriptionPrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  for the Q3 balance family and LM271 sample changer.&lt;br/&gt;&lt;br/&gt;In the case of Q3C-E dosing heads are not supported..
        /// </summary>
        public static string PopupIncompatibleDosingHeadNotificationDetailDescriptionSampleChanger {
            get {
                return ResourceManager.GetString("PopupIncompatibleDosingHeadNotificationDetailDescriptionSampleChanger", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove Reservoir.
        /// </summary>
        public static string PopupIncompatibleDosingHeadNotificationRemoveDosingHeadAction {
            get {
                return ResourceManager.GetString("PopupIncompatibleDosingHeadNotificationRemoveDosingHeadAction", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Incompatible Dosing Head.
        /// </summary>
        public static string PopupIncompatibleDosingHeadNotificationTitle {
            get {
                return ResourceManager.GetString("PopupIncompatibleDosingHeadNotificationTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unit.
        /// </summary>
        public static string PopupInfoUnitTitle {
            get {
                return ResourceManager.GetString("PopupInfoUnitTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to * Limit values automatically updated according to mean sample weight..
        /// </summary>
        public static string PopupInputLimitsDependOnAverageWeightMessage {
            get {
                return ResourceManager.GetString("PopupInputLimitsDependOnAverageWeightMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Internal adjustment (never executed).
        /// </summary>
        public static string PopupInternalAdjustmentNeverExecutedTitel {
            get {
                return ResourceManager.GetString("PopupInternalAdjustmentNeverExecutedTitel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The dosing limit has to be bigger then reservoir volume..
        /// </summary>
        public static string PopupInvalidDataDosingLimitTooLow {
            get {
                return ResourceManager.GetString("PopupInvalidDataDosingLimitTooLow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid Dosing Head Data.
        /// </summary>
        public static string PopupInvalidDataInvalidDosingHeadDataHeader {
            get {
                return ResourceManager.GetString("PopupInvalidDataInvalidDosingHeadDataHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid Dosing Head Data.
        /// </summary>
        public static string PopupInvalidDataInvalidDosingHeadDataTitle {
            get {
                return ResourceManager.GetString("PopupInvalidDataInvalidDosingHeadDataTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Quantity must be equal or smaller to QA + QS (limit value + safety)..
        /// </summary>
        public static string PopupInvalidDataRemainingQuantityInsufficient {
            get {
                return ResourceManager.GetString("PopupInvalidDataRemainingQuantityInsufficient", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Substance is expired. Change the substance and enter a new expiry date..
        /// </summary>
        public static string PopupInvalidDataSubstanceExpired {
            get {
                return ResourceManager.GetString("PopupInvalidDataSubstanceExpired", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid Data.
        /// </summary>
        public static string PopupInvalidDataText {
            get {
                return ResourceManager.GetString("PopupInvalidDataText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Dose limit should be less than or equal to the lower of the Maximum Reservoir Volume or (Remaining Quantity + Safety Quantity) (dose limit = limit + safety).
        /// </summary>
        public static string PopupInvalidDataTextDoseLimit {
            get {
                return ResourceManager.GetString("PopupInvalidDataTextDoseLimit", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Substance usage is limited by expiry date and storage time. Modifying Expiry Date may influence traceability and is typically not allowed for GXP labs..
        /// </summary>
        public static string PopupInvalidDataTextExpiryDate {
            get {
                return ResourceManager.GetString("PopupInvalidDataTextExpiryDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Filling Date influences the storage time and the expiry date, and this may influence traceability. Modifying Filling Date is typically not allowed for GXP labs..
        /// </summary>
        public static string PopupInvalidDataTextFillingDate {
            get {
                return ResourceManager.GetString("PopupInvalidDataTextFillingDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remaining Quantity must be bigger than zero..
        /// </summary>
        public static string PopupInvalidDataTextRemainingQuantity {
            get {
                return ResourceManager.GetString("PopupInvalidDataTextRemainingQuantity", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please press reload button to update Invalid Dosing Head Data..
        /// </summary>
        public static string PopupInvalidDataTitle {
            get {
                return ResourceManager.GetString("PopupInvalidDataTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The format of the other dosing head information entered is invalid. Prior to dosing, please correct the information..
        /// </summary>
        public static string PopupInvalidDosingHeadDataFormatText {
            get {
                return ResourceManager.GetString("PopupInvalidDosingHeadDataFormatText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid Data Format.
        /// </summary>
        public static string PopupInvalidDosingHeadDataFormatTitle {
            get {
                return ResourceManager.GetString("PopupInvalidDosingHeadDataFormatTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The license has been activated.
        ///
        ///The latest TOM Q3 features and updates will be available after restarting DaVinci..
        /// </summary>
        public static string PopupLicenseWizardLicenseActivatedMessageSqc {
            get {
                return ResourceManager.GetString("PopupLicenseWizardLicenseActivatedMessageSqc", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License Activation.
        /// </summary>
        public static string PopupLicenseWizardLicenseActivatedTitleSqc {
            get {
                return ResourceManager.GetString("PopupLicenseWizardLicenseActivatedTitleSqc", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please enter Sales Activation Code..
        /// </summary>
        public static string PopupLicenseWizardSacEmptyMessageSqc {
            get {
                return ResourceManager.GetString("PopupLicenseWizardSacEmptyMessageSqc", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid Sales Activation Code.
        /// </summary>
        public static string PopupLicenseWizardSacEmptyTitle {
            get {
                return ResourceManager.GetString("PopupLicenseWizardSacEmptyTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The Sales Activation Code is invalid.
        ///
        ///TOM Q3 feature remains limited..
        /// </summary>
        public static string PopupLicenseWizardSacInvalidMessageSqc {
            get {
                return ResourceManager.GetString("PopupLicenseWizardSacInvalidMessageSqc", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid Sales Activation Code.
        /// </summary>
        public static string PopupLicenseWizardSacInvalidTitle {
            get {
                return ResourceManager.GetString("PopupLicenseWizardSacInvalidTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unblock failed.
        ///
        ///Given password does not match the required password for block removal..
        /// </summary>
        public static string PopupManualBlockVerificationFailedMessage {
            get {
                return ResourceManager.GetString("PopupManualBlockVerificationFailedMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Device is blocked.
        /// </summary>
        public static string PopupManualBlockVerificationFailedTitle {
            get {
                return ResourceManager.GetString("PopupManualBlockVerificationFailedTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No user login configured, unit blocking is not possible..
        /// </summary>
        public static string PopupManualBlockViewMessageNoUserMgmt {
            get {
                return ResourceManager.GetString("PopupManualBlockViewMessageNoUserMgmt", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unblocking the unit requires the ENTER/Unblock password..
        /// </summary>
        public static string PopupManualBlockViewMessageUserMgmt {
            get {
                return ResourceManager.GetString("PopupManualBlockViewMessageUserMgmt", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Password.
        /// </summary>
        public static string PopupManualBlockViewPasswordLabel {
            get {
                return ResourceManager.GetString("PopupManualBlockViewPasswordLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The balance is blocked.
        ///
        ///Please contact the user responsible for unblocking to resume..
        /// </summary>
        public static string PopupManualBlockViewPasswordMessage {
            get {
                return ResourceManager.GetString("PopupManualBlockViewPasswordMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unblock device.
        /// </summary>
        public static string PopupManualBlockViewTitle {
            get {
                return ResourceManager.GetString("PopupManualBlockViewTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Limit of methods reached! 
        ///For Continue your work you need to remove not needed methods!.
        /// </summary>
        public static string PopupMethodLimitReachedMessage {
            get {
                return ResourceManager.GetString("PopupMethodLimitReachedMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Method limit reached!.
        /// </summary>
        public static string PopupMethodLimitReachedTitle {
            get {
                return ResourceManager.GetString("PopupMethodLimitReachedTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The LiquidApp pipetting profile was historicized by the new profile.
        ///Please check if the LiquidApp method tolerance is well configured, after changing it to the new profile..
        /// </summary>
        public static string PopupMethodSettingsHistoricizedMessage {
            get {
                return ResourceManager.GetString("PopupMethodSettingsHistoricizedMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Profile changed!.
        /// </summary>
        public static string PopupMethodSettingsHistoricizedTitle {
            get {
                return ResourceManager.GetString("PopupMethodSettingsHistoricizedTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The stable weight may not be reachable..
        /// </summary>
        public static string PopupMethodSettingsLiquidToleranceProfileStableWeightMayNotBeReachableTitle {
            get {
                return ResourceManager.GetString("PopupMethodSettingsLiquidToleranceProfileStableWeightMayNotBeReachableTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete &apos;{0}&apos;?.
        /// </summary>
        public static string PopupMethodsListDeleteMessage {
            get {
                return ResourceManager.GetString("PopupMethodsListDeleteMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete selected methods?.
        /// </summary>
        public static string PopupMethodsListDeleteMessageDetails {
            get {
                return ResourceManager.GetString("PopupMethodsListDeleteMessageDetails", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete Method(s).
        /// </summary>
        public static string PopupMethodsListDeleteTitle {
            get {
                return ResourceManager.GetString("PopupMethodsListDeleteTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The new password must consist of exactly 4 digits (0-9).
        /// </summary>
        public static string PopupPasswordChangeLengthMismatchMessage {
            get {
                return ResourceManager.GetString("PopupPasswordChangeLengthMismatchMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Change new password failed.
        /// </summary>
        public static string PopupPasswordChangeLengthMismatchTitle {
            get {
                return ResourceManager.GetString("PopupPasswordChangeLengthMismatchTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The new password and Verify password don&apos;t match.
        ///Please validate the operator entries..
        /// </summary>
        public static string PopupPasswordChangeMismatchMessage {
            get {
                return ResourceManager.GetString("PopupPasswordChangeMismatchMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Change new password failed.
        /// </summary>
        public static string PopupPasswordChangeMismatchTitle {
            get {
                return ResourceManager.GetString("PopupPasswordChangeMismatchTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Change new password failed.
        ///
        ///The &apos;Current password&apos; that you have entered does not match the ENTER/Unblock password.
        ///
        ///Please validate the operator entries..
        /// </summary>
        public static string PopupPasswordChangeVerificationFailedMessage {
            get {
                return ResourceManager.GetString("PopupPasswordChangeVerificationFailedMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Change new password failed.
        /// </summary>
        public static string PopupPasswordChangeVerificationFailedTitle {
            get {
                return ResourceManager.GetString("PopupPasswordChangeVerificationFailedTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Verify password.
        /// </summary>
        public static string PopupPasswordChangeViewCheckLabel {
            get {
                return ResourceManager.GetString("PopupPasswordChangeViewCheckLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New password.
        /// </summary>
        public static string PopupPasswordChangeViewNewLabel {
            get {
                return ResourceManager.GetString("PopupPasswordChangeViewNewLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Current password.
        /// </summary>
        public static string PopupPasswordChangeViewOldLabel {
            get {
                return ResourceManager.GetString("PopupPasswordChangeViewOldLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Change Password.
        /// </summary>
        public static string PopupPasswordChangeViewTitle {
            get {
                return ResourceManager.GetString("PopupPasswordChangeViewTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The &apos;Current password&apos; that you have entered does not match the ENTER / Unblock password for Administrator.
        ///
        ///Please validate the operator entries..
        /// </summary>
        public static string PopupPasswordEnterVerificationFailedMessage {
            get {
                return ResourceManager.GetString("PopupPasswordEnterVerificationFailedMessage", resourceCulture);
            }
        }
    }
}
