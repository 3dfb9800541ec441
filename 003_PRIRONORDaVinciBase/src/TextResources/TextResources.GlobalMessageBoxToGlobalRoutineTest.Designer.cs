namespace PRIRONOR.DaVinci.Base.TextResources
{
    public partial class TextResources
    {
        public static string GlobalMessageBoxMessageAddResultTimeoutUnderload
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageAddResultTimeoutUnderload", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageAddResultTimeoutUnstable
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageAddResultTimeoutUnstable", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageAlibiFailed
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageAlibiFailed", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageAlibiOperationRefused
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageAlibiOperationRefused", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageContinueTaring
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageContinueTaring", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageContinueTaringOrNeutralizeElectrostaticCharge
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageContinueTaringOrNeutralizeElectrostaticCharge", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageContinueZeroing
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageContinueZeroing", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageContinueZeroingOrNeutralizeElectrostaticCharge
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageContinueZeroingOrNeutralizeElectrostaticCharge", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecuted
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecuted", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedElectrodeLower
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedElectrodeLower", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedElectrodePrefix
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedElectrodePrefix", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedElectrodeUpper
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedElectrodeUpper", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedError
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedError", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedUnstable
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedUnstable", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageElectrostaticDetectionNotSupportedWithSmartSample
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageElectrostaticDetectionNotSupportedWithSmartSample", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageElectrostaticDetectionStateIsUnknown
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageElectrostaticDetectionStateIsUnknown", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageExecuteElectrostaticDetection
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageExecuteElectrostaticDetection", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageExpectedWeighingError
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageExpectedWeighingError", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageIonizerNotFound
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageIonizerNotFound", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageNeutralizeElectrostaticCharge
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageNeutralizeElectrostaticCharge", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageOperationNotPossible
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageOperationNotPossible", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageTareCannotStartOverload
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageTareCannotStartOverload", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageTareCannotStartUnderload
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageTareCannotStartUnderload", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageTareTimeoutNegativeGrossWeight
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageTareTimeoutNegativeGrossWeight", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageTareTimeoutOverload
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageTareTimeoutOverload", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageTareTimeoutUnderload
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageTareTimeoutUnderload", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageTareTimeoutUnstable
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageTareTimeoutUnstable", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageZeroTimeoutAboveZeroRange
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageZeroTimeoutAboveZeroRange", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageZeroTimeoutBelowZeroRange
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageZeroTimeoutBelowZeroRange", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageZeroTimeoutOverload
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageZeroTimeoutOverload", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageZeroTimeoutUnderload
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageZeroTimeoutUnderload", resourceCulture);
            }
        }

        public static string GlobalMessageBoxMessageZeroTimeoutUnstable
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxMessageZeroTimeoutUnstable", resourceCulture);
            }
        }

        public static string GlobalMessageBoxTitleAddResultFailed
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxTitleAddResultFailed", resourceCulture);
            }
        }

        public static string GlobalMessageBoxTitleAddResultTimeout
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxTitleAddResultTimeout", resourceCulture);
            }
        }

        public static string GlobalMessageBoxTitleElectrostaticChargeDetected
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxTitleElectrostaticChargeDetected", resourceCulture);
            }
        }

        public static string GlobalMessageBoxTitleElectrostaticDetectionError
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxTitleElectrostaticDetectionError", resourceCulture);
            }
        }

        public static string GlobalMessageBoxTitleElectrostaticDetectionNotWithSmartSample
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxTitleElectrostaticDetectionNotWithSmartSample", resourceCulture);
            }
        }

        public static string GlobalMessageBoxTitleIonizerNotFound
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxTitleIonizerNotFound", resourceCulture);
            }
        }

        public static string GlobalMessageBoxTitleOperationNotPossible
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxTitleOperationNotPossible", resourceCulture);
            }
        }

        public static string GlobalMessageBoxTitleTareCannotStart
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxTitleTareCannotStart", resourceCulture);
            }
        }

        public static string GlobalMessageBoxTitleTareTimeout
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxTitleTareTimeout", resourceCulture);
            }
        }

        public static string GlobalMessageBoxTitleZeroCannotStart
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxTitleZeroCannotStart", resourceCulture);
            }
        }

        public static string GlobalMessageBoxTitleZeroTimeout
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxTitleZeroTimeout", resourceCulture);
            }
        }

        public static string GlobalMessageBoxWorkactionAccept
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxWorkactionAccept", resourceCulture);
            }
        }

        public static string GlobalMessageBoxWorkactionBlock
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxWorkactionBlock", resourceCulture);
            }
        }

        public static string GlobalMessageBoxWorkactionCancel
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxWorkactionCancel", resourceCulture);
            }
        }

        public static string GlobalMessageBoxWorkactionCancelExporting
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxWorkactionCancelExporting", resourceCulture);
            }
        }

        public static string GlobalMessageBoxWorkactionCancelPrinting
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxWorkactionCancelPrinting", resourceCulture);
            }
        }

        public static string GlobalMessageBoxWorkactionDiscard
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxWorkactionDiscard", resourceCulture);
            }
        }

        public static string GlobalMessageBoxWorkactionDiscardItem
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxWorkactionDiscardItem", resourceCulture);
            }
        }

        public static string GlobalMessageBoxWorkactionExport
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxWorkactionExport", resourceCulture);
            }
        }

        public static string GlobalMessageBoxWorkactionFormatRfidTag
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxWorkactionFormatRfidTag", resourceCulture);
            }
        }

        public static string GlobalMessageBoxWorkactionImport
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxWorkactionImport", resourceCulture);
            }
        }

        public static string GlobalMessageBoxWorkactionNo
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxWorkactionNo", resourceCulture);
            }
        }

        public static string GlobalMessageBoxWorkactionPrint
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxWorkactionPrint", resourceCulture);
            }
        }

        public static string GlobalMessageBoxWorkactionRestart
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxWorkactionRestart", resourceCulture);
            }
        }

        public static string GlobalMessageBoxWorkactionRestore
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxWorkactionRestore", resourceCulture);
            }
        }

        public static string GlobalMessageBoxWorkactionRetry
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxWorkactionRetry", resourceCulture);
            }
        }

        public static string GlobalMessageBoxWorkactionServiceRequest
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxWorkactionServiceRequest", resourceCulture);
            }
        }

        public static string GlobalMessageBoxWorkactionUnblock
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxWorkactionUnblock", resourceCulture);
            }
        }

        public static string GlobalMessageBoxWorkactionYes
        {
            get
            {
                return ResourceManager.GetString("GlobalMessageBoxWorkactionYes", resourceCulture);
            }
        }

        public static string GlobalMethodAntistaticIsIonizerEnabled
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAntistaticIsIonizerEnabled", resourceCulture);
            }
        }

        public static string GlobalMethodAntistaticStaticDetectMode
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAntistaticStaticDetectMode", resourceCulture);
            }
        }

        public static string GlobalMethodAutomaticPreTareValue_FixedText_LFT
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAutomaticPreTareValue_FixedText_LFT", resourceCulture);
            }
        }

        public static string GlobalMethodAutomaticPreTareValueUnit
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAutomaticPreTareValueUnit", resourceCulture);
            }
        }

        public static string GlobalMethodAutomaticResult
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAutomaticResult", resourceCulture);
            }
        }

        public static string GlobalMethodAutomaticResultDelay
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAutomaticResultDelay", resourceCulture);
            }
        }

        public static string GlobalMethodAutomaticResultThreshold
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAutomaticResultThreshold", resourceCulture);
            }
        }

        public static string GlobalMethodAutomaticResultThresholdUnit
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAutomaticResultThresholdUnit", resourceCulture);
            }
        }

        public static string GlobalMethodAutomaticResultTrigger
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAutomaticResultTrigger", resourceCulture);
            }
        }

        public static string GlobalMethodAutomaticResultTriggerNone
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAutomaticResultTriggerNone", resourceCulture);
            }
        }

        public static string GlobalMethodAutomaticResultTriggerWithoutSampleTare
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAutomaticResultTriggerWithoutSampleTare", resourceCulture);
            }
        }

        public static string GlobalMethodAutomaticResultTriggerWithoutSampleTareBelowThreshold
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAutomaticResultTriggerWithoutSampleTareBelowThreshold", resourceCulture);
            }
        }

        public static string GlobalMethodAutomaticResultTriggerWithoutSampleTareExceedThreshold
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAutomaticResultTriggerWithoutSampleTareExceedThreshold", resourceCulture);
            }
        }

        public static string GlobalMethodAutomaticResultTriggerWithSampleTare
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAutomaticResultTriggerWithSampleTare", resourceCulture);
            }
        }

        public static string GlobalMethodAutomaticTareAfterResult
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAutomaticTareAfterResult", resourceCulture);
            }
        }

        public static string GlobalMethodAutomaticTareMode
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAutomaticTareMode", resourceCulture);
            }
        }

        public static string GlobalMethodAutomaticTareThreshold
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAutomaticTareThreshold", resourceCulture);
            }
        }

        public static string GlobalMethodAutomaticTareThresholdUnit
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAutomaticTareThresholdUnit", resourceCulture);
            }
        }

        public static string GlobalMethodAutomaticTaskCompletion
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAutomaticTaskCompletion", resourceCulture);
            }
        }

        public static string GlobalMethodAutomaticZero
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAutomaticZero", resourceCulture);
            }
        }

        public static string GlobalMethodAutomaticZeroThreshold
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAutomaticZeroThreshold", resourceCulture);
            }
        }

        public static string GlobalMethodAutomaticZeroThresholdUnit
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodAutomaticZeroThresholdUnit", resourceCulture);
            }
        }

        public static string GlobalMethodComment
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodComment", resourceCulture);
            }
        }

        public static string GlobalMethodCommentPrompt
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodCommentPrompt", resourceCulture);
            }
        }

        public static string GlobalMethodInfoUnit
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodInfoUnit", resourceCulture);
            }
        }

        public static string GlobalMethodIsLocked
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodIsLocked", resourceCulture);
            }
        }

        public static string GlobalMethodMethodName
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodMethodName", resourceCulture);
            }
        }

        public static string GlobalMethodProfile
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodProfile", resourceCulture);
            }
        }

        public static string GlobalMethodProfileUsage
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodProfileUsage", resourceCulture);
            }
        }

        public static string GlobalMethodTareMode
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodTareMode", resourceCulture);
            }
        }

        public static string GlobalMethodWeightCaptureMode
        {
            get
            {
                return ResourceManager.GetString("GlobalMethodWeightCaptureMode", resourceCulture);
            }
        }

        public static string GlobalMtSicsModeInactive
        {
            get
            {
                return ResourceManager.GetString("GlobalMtSicsModeInactive", resourceCulture);
            }
        }

        public static string GlobalMtSicsModeNetwork
        {
            get
            {
                return ResourceManager.GetString("GlobalMtSicsModeNetwork", resourceCulture);
            }
        }

        public static string GlobalMtSicsModeUsb
        {
            get
            {
                return ResourceManager.GetString("GlobalMtSicsModeUsb", resourceCulture);
            }
        }

        public static string GlobalOpeningWidthPerCent_100
        {
            get
            {
                return ResourceManager.GetString("GlobalOpeningWidthPerCent_100", resourceCulture);
            }
        }

        public static string GlobalOpeningWidthPerCent_25
        {
            get
            {
                return ResourceManager.GetString("GlobalOpeningWidthPerCent_25", resourceCulture);
            }
        }

        public static string GlobalOpeningWidthPerCent_50
        {
            get
            {
                return ResourceManager.GetString("GlobalOpeningWidthPerCent_50", resourceCulture);
            }
        }

        public static string GlobalOpeningWidthPerCent_75
        {
            get
            {
                return ResourceManager.GetString("GlobalOpeningWidthPerCent_75", resourceCulture);
            }
        }

        public static string GlobalOperationBlockUnblockBalance
        {
            get
            {
                return ResourceManager.GetString("GlobalOperationBlockUnblockBalance", resourceCulture);
            }
        }

        public static string GlobalOperationCancelTask
        {
            get
            {
                return ResourceManager.GetString("GlobalOperationCancelTask", resourceCulture);
            }
        }

        public static string GlobalOperationConfigureDosingHead
        {
            get
            {
                return ResourceManager.GetString("GlobalOperationConfigureDosingHead", resourceCulture);
            }
        }

        public static string GlobalOperationConfigureMethods
        {
            get
            {
                return ResourceManager.GetString("GlobalOperationConfigureMethods", resourceCulture);
            }
        }

        public static string GlobalOperationConfigureRoutineTests
        {
            get
            {
                return ResourceManager.GetString("GlobalOperationConfigureRoutineTests", resourceCulture);
            }
        }

        public static string GlobalOperationConfigureSystem
        {
            get
            {
                return ResourceManager.GetString("GlobalOperationConfigureSystem", resourceCulture);
            }
        }

        public static string GlobalOperationConfigureUserManagement
        {
            get
            {
                return ResourceManager.GetString("GlobalOperationConfigureUserManagement", resourceCulture);
            }
        }

        public static string GlobalOperationExcludeOverwriteResult
        {
            get
            {
                return ResourceManager.GetString("GlobalOperationExcludeOverwriteResult", resourceCulture);
            }
        }

        public static string GlobalOperationExecuteExternalAdjustments
        {
            get
            {
                return ResourceManager.GetString("GlobalOperationExecuteExternalAdjustments", resourceCulture);
            }
        }

        public static string GlobalOperationExecuteRoutineTests
        {
            get
            {
                return ResourceManager.GetString("GlobalOperationExecuteRoutineTests", resourceCulture);
            }
        }

        public static string GlobalOperationExecuteService
        {
            get
            {
                return ResourceManager.GetString("GlobalOperationExecuteService", resourceCulture);
            }
        }

        public static string GlobalOperationResetBatchStatistics
        {
            get
            {
                return ResourceManager.GetString("GlobalOperationResetBatchStatistics", resourceCulture);
            }
        }

        public static string GlobalOperationViewAuditTrail
        {
            get
            {
                return ResourceManager.GetString("GlobalOperationViewAuditTrail", resourceCulture);
            }
        }

        public static string GlobalOverload
        {
            get
            {
                return ResourceManager.GetString("GlobalOverload", resourceCulture);
            }
        }

        public static string GlobalPaperSizeA4
        {
            get
            {
                return ResourceManager.GetString("GlobalPaperSizeA4", resourceCulture);
            }
        }

        public static string GlobalPaperSizeLetter
        {
            get
            {
                return ResourceManager.GetString("GlobalPaperSizeLetter", resourceCulture);
            }
        }

        public static string GlobalParityEven
        {
            get
            {
                return ResourceManager.GetString("GlobalParityEven", resourceCulture);
            }
        }

        public static string GlobalParityMark
        {
            get
            {
                return ResourceManager.GetString("GlobalParityMark", resourceCulture);
            }
        }

        public static string GlobalParityNone
        {
            get
            {
                return ResourceManager.GetString("GlobalParityNone", resourceCulture);
            }
        }

        public static string GlobalParityOdd
        {
            get
            {
                return ResourceManager.GetString("GlobalParityOdd", resourceCulture);
            }
        }

        public static string GlobalParitySpace
        {
            get
            {
                return ResourceManager.GetString("GlobalParitySpace", resourceCulture);
            }
        }

        public static string GlobalPeripheralNameNotUniqueStatusMessage
        {
            get
            {
                return ResourceManager.GetString("GlobalPeripheralNameNotUniqueStatusMessage", resourceCulture);
            }
        }

        public static string GlobalPeripheralTypeAntiStaticKit
        {
            get
            {
                return ResourceManager.GetString("GlobalPeripheralTypeAntiStaticKit", resourceCulture);
            }
        }

        public static string GlobalPeripheralTypeBarcodeScanner
        {
            get
            {
                return ResourceManager.GetString("GlobalPeripheralTypeBarcodeScanner", resourceCulture);
            }
        }

        public static string GlobalPeripheralTypeErgoSens
        {
            get
            {
                return ResourceManager.GetString("GlobalPeripheralTypeErgoSens", resourceCulture);
            }
        }

        public static string GlobalPeripheralTypeFeeder
        {
            get
            {
                return ResourceManager.GetString("GlobalPeripheralTypeFeeder", resourceCulture);
            }
        }

        public static string GlobalPeripheralTypeFootSwitch
        {
            get
            {
                return ResourceManager.GetString("GlobalPeripheralTypeFootSwitch", resourceCulture);
            }
        }

        public static string GlobalPeripheralTypeLightBarrier
        {
            get
            {
                return ResourceManager.GetString("GlobalPeripheralTypeLightBarrier", resourceCulture);
            }
        }

        public static string GlobalPeripheralTypeMtSicsClient
        {
            get
            {
                return ResourceManager.GetString("GlobalPeripheralTypeMtSicsClient", resourceCulture);
            }
        }

        public static string GlobalPeripheralTypePassThrough
        {
            get
            {
                return ResourceManager.GetString("GlobalPeripheralTypePassThrough", resourceCulture);
            }
        }

        public static string GlobalPeripheralTypePrinter
        {
            get
            {
                return ResourceManager.GetString("GlobalPeripheralTypePrinter", resourceCulture);
            }
        }

        public static string GlobalPeripheralTypePump
        {
            get
            {
                return ResourceManager.GetString("GlobalPeripheralTypePump", resourceCulture);
            }
        }

        public static string GlobalPeripheralTypeRfidReader
        {
            get
            {
                return ResourceManager.GetString("GlobalPeripheralTypeRfidReader", resourceCulture);
            }
        }

        public static string GlobalPeripheralTypeSampleChanger
        {
            get
            {
                return ResourceManager.GetString("GlobalPeripheralTypeSampleChanger", resourceCulture);
            }
        }

        public static string GlobalPeripheralTypeUnknown
        {
            get
            {
                return ResourceManager.GetString("GlobalPeripheralTypeUnknown", resourceCulture);
            }
        }

        public static string GlobalPrinterCategoryLabelPrinter
        {
            get
            {
                return ResourceManager.GetString("GlobalPrinterCategoryLabelPrinter", resourceCulture);
            }
        }

        public static string GlobalPrinterCategoryOfficePrinter
        {
            get
            {
                return ResourceManager.GetString("GlobalPrinterCategoryOfficePrinter", resourceCulture);
            }
        }

        public static string GlobalPrinterCategoryStripPrinter
        {
            get
            {
                return ResourceManager.GetString("GlobalPrinterCategoryStripPrinter", resourceCulture);
            }
        }

        public static string GlobalPrinterLanguageEpsonEscP2
        {
            get
            {
                return ResourceManager.GetString("GlobalPrinterLanguageEpsonEscP2", resourceCulture);
            }
        }

        public static string GlobalPrinterLanguageHpPcl
        {
            get
            {
                return ResourceManager.GetString("GlobalPrinterLanguageHpPcl", resourceCulture);
            }
        }

        public static string GlobalPrinterLanguagePlainText
        {
            get
            {
                return ResourceManager.GetString("GlobalPrinterLanguagePlainText", resourceCulture);
            }
        }

        public static string GlobalPrinterLanguageZebraZpl
        {
            get
            {
                return ResourceManager.GetString("GlobalPrinterLanguageZebraZpl", resourceCulture);
            }
        }

        public static string GlobalPrinterModelClS631
        {
            get
            {
                return ResourceManager.GetString("GlobalPrinterModelClS631", resourceCulture);
            }
        }

        public static string GlobalPrinterModelP42
        {
            get
            {
                return ResourceManager.GetString("GlobalPrinterModelP42", resourceCulture);
            }
        }

        public static string GlobalPrinterModelP52
        {
            get
            {
                return ResourceManager.GetString("GlobalPrinterModelP52", resourceCulture);
            }
        }

        public static string GlobalPrinterModelP56
        {
            get
            {
                return ResourceManager.GetString("GlobalPrinterModelP56", resourceCulture);
            }
        }

        public static string GlobalPrinterModelP58
        {
            get
            {
                return ResourceManager.GetString("GlobalPrinterModelP58", resourceCulture);
            }
        }

        public static string GlobalPrinterModelUndefined
        {
            get
            {
                return ResourceManager.GetString("GlobalPrinterModelUndefined", resourceCulture);
            }
        }

        public static string GlobalPrinterSettingEndOfLineCarriegeReturn
        {
            get
            {
                return ResourceManager.GetString("GlobalPrinterSettingEndOfLineCarriegeReturn", resourceCulture);
            }
        }

        public static string GlobalPrinterSettingEndOfLineCarriegeReturnLineFeed
        {
            get
            {
                return ResourceManager.GetString("GlobalPrinterSettingEndOfLineCarriegeReturnLineFeed", resourceCulture);
            }
        }

        public static string GlobalPrinterSettingEndOfLineLineFeed
        {
            get
            {
                return ResourceManager.GetString("GlobalPrinterSettingEndOfLineLineFeed", resourceCulture);
            }
        }

        public static string GlobalProductionModeFixed
        {
            get
            {
                return ResourceManager.GetString("GlobalProductionModeFixed", resourceCulture);
            }
        }

        public static string GlobalProductionModeOff
        {
            get
            {
                return ResourceManager.GetString("GlobalProductionModeOff", resourceCulture);
            }
        }

        public static string GlobalProductionModeToday
        {
            get
            {
                return ResourceManager.GetString("GlobalProductionModeToday", resourceCulture);
            }
        }

        public static string GlobalPumpModelQL3
        {
            get
            {
                return ResourceManager.GetString("GlobalPumpModelQL3", resourceCulture);
            }
        }

        public static string GlobalPumpModelUndefined
        {
            get
            {
                return ResourceManager.GetString("GlobalPumpModelUndefined", resourceCulture);
            }
        }

        public static string GlobalReadability1000d
        {
            get
            {
                return ResourceManager.GetString("GlobalReadability1000d", resourceCulture);
            }
        }

        public static string GlobalReadability100d
        {
            get
            {
                return ResourceManager.GetString("GlobalReadability100d", resourceCulture);
            }
        }

        public static string GlobalReadability10d
        {
            get
            {
                return ResourceManager.GetString("GlobalReadability10d", resourceCulture);
            }
        }

        public static string GlobalReadability1d
        {
            get
            {
                return ResourceManager.GetString("GlobalReadability1d", resourceCulture);
            }
        }

        public static string GlobalReadability200d
        {
            get
            {
                return ResourceManager.GetString("GlobalReadability200d", resourceCulture);
            }
        }

        public static string GlobalReadability20d
        {
            get
            {
                return ResourceManager.GetString("GlobalReadability20d", resourceCulture);
            }
        }

        public static string GlobalReadability2d
        {
            get
            {
                return ResourceManager.GetString("GlobalReadability2d", resourceCulture);
            }
        }

        public static string GlobalReadability500d
        {
            get
            {
                return ResourceManager.GetString("GlobalReadability500d", resourceCulture);
            }
        }

        public static string GlobalReadability50d
        {
            get
            {
                return ResourceManager.GetString("GlobalReadability50d", resourceCulture);
            }
        }

        public static string GlobalReadability5d
        {
            get
            {
                return ResourceManager.GetString("GlobalReadability5d", resourceCulture);
            }
        }

        public static string GlobalResultTransferTargetBoth
        {
            get
            {
                return ResourceManager.GetString("GlobalResultTransferTargetBoth", resourceCulture);
            }
        }

        public static string GlobalResultTransferTargetHid
        {
            get
            {
                return ResourceManager.GetString("GlobalResultTransferTargetHid", resourceCulture);
            }
        }

        public static string GlobalResultTransferTargetMtSics
        {
            get
            {
                return ResourceManager.GetString("GlobalResultTransferTargetMtSics", resourceCulture);
            }
        }

        public static string GlobalResultTransferTargetMtSicsCustom
        {
            get
            {
                return ResourceManager.GetString("GlobalResultTransferTargetMtSicsCustom", resourceCulture);
            }
        }

        public static string GlobalRfidReaderModelEasyScanUsb
        {
            get
            {
                return ResourceManager.GetString("GlobalRfidReaderModelEasyScanUsb", resourceCulture);
            }
        }

        public static string GlobalRfidReaderModelUndefined
        {
            get
            {
                return ResourceManager.GetString("GlobalRfidReaderModelUndefined", resourceCulture);
            }
        }

        public static string GlobalRoutineTestBlockOnError
        {
            get
            {
                return ResourceManager.GetString("GlobalRoutineTestBlockOnError", resourceCulture);
            }
        }

        public static string GlobalRoutineTestExportDestination
        {
            get
            {
                return ResourceManager.GetString("GlobalRoutineTestExportDestination", resourceCulture);
            }
        }
    }
}
