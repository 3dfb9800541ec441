/*
 * Turns a changed setting into audit trail entries, each pairing a parameter name key with display
 * strings for the old and new value. A static map, built by the type initializer and only read
 * afterwards, ties each setting key to a converter method and a name key.
 * GenerateAuditTrailParameter looks the key up, runs that converter on both values through
 * reflection and returns one AuditTrailParameter. Weekday schedules do not use the map: each
 * weekday whose flag changed becomes its own entry, and its old and new values are two fixed
 * allowed/denied keys. Converters either pass text through, mask passwords, format numbers and
 * times, or delegate to ValueTranslator. Two internal accessors expose the map's setting keys and
 * name keys without exposing the converters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.AuditTrail {
    /// <summary>
    /// Every member is static; the suppressed rule concerns the implicit public constructor the
    /// class keeps because it is not declared static, so instances can be created but hold no
    /// state.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors")]
    public class AuditTrailParameterHelper {

        #region Fields
        /// <summary>
        /// Value keys written as the old and new value of each changed weekday: this one when the
        /// weekday's bit is set in that value, the denied key below when it is not.
        /// </summary>
        private const string AuditTrailParameterWeekdaysAllowed = "{GlobalAuditTrailParameterWeekdaysAllowed}";
        /// <summary>
        /// Same braced form as the name keys in the map, so both sides of a weekday entry are keys
        /// rather than final text.
        /// </summary>
        private const string AuditTrailParameterWeekdaysDenied = "{GlobalAuditTrailParameterWeekdaysDenied}";
        /// <summary>
        /// Fixed replacement for any non-empty password, so the audit trail shows neither the text
        /// nor its length; "abc" and a forty-character password both become this mask.
        /// </summary>
        private const string PasswordMask = "********";


        #region AsIs -> used with localized strings, that are already culture specific translated

        /// <summary>
        /// These delegate types exist only so a converter method group can be bound to a concrete
        /// delegate and stored as Delegate; only the delegate's Method is ever used, never a call
        /// through the delegate itself.
        /// </summary>
        private delegate string AsIs(string value);
        /// <summary>
        /// Takes a nullable decimal so a missing limit reaches DecimalToString and comes back as
        /// null instead of failing.
        /// </summary>
        private delegate string TranslationDecimalToString(decimal? value);
        /// <summary>
        /// Used for integer settings rendered with the invariant culture and for the one timeout
        /// rendered in the localization culture.
        /// </summary>
        private delegate string TranslationIntToString(int value);
        /// <summary>
        /// Takes a nullable TimeSpan so an unset start time passes through as null.
        /// </summary>
        private delegate string TranslationTimeSpanToString(TimeSpan? timeSpan);

        #endregion AsIs -> used with localized strings, that are already culture specific translated

        /// <summary>
        /// Used only to record an unknown setting key just before GenerateAuditTrailParameter
        /// throws.
        /// </summary>
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(AuditTrailParameterHelper));



        /// <summary>
        /// Immutable pair of a value converter and the name key that labels the parameter in the
        /// audit trail; the setters are private, so entries cannot change once the map is built.
        /// </summary>
        private class TranslationParameter {
            /// <summary>
            /// Stores both arguments unchecked; a null converter would surface only when
            /// GenerateAuditTrailParameter reads its Method.
            /// </summary>
            public TranslationParameter(Delegate translationKeyFunction, string audiTrailParameterNameKey) {
                TranslationKeyFunction = translationKeyFunction;
                AudiTrailParameterNameKey = audiTrailParameterNameKey;
            }

            #region Properties

            /// <summary>
            /// Typed as the Delegate base so converters with different parameter types (bool, int,
            /// enums, strings, nullable values) fit in one dictionary; this is why callers reach
            /// the method through reflection rather than a typed call.
            /// </summary>
            public Delegate TranslationKeyFunction {
                get;
                private set;
            }

            /// <summary>
            /// Name key passed as the first argument of AuditTrailParameter and returned by
            /// GetAuditTrailParameterName.
            /// </summary>
            public string AudiTrailParameterNameKey {
                get;
                private set;
            }

            #endregion Properties
        }

        /// <summary>
        /// Maps each setting key to its converter and name key. Keys must be unique: the collection
        /// initializer calls Add, so a duplicate throws while the type initializes and every later
        /// use of the class fails. Lookups use the default ordinal, case-sensitive comparer, so the
        /// literal keys "FileServerCredentialPassword" and "IPAddress" must match the callers'
        /// spelling exactly. Each converter must be a static method with one parameter that accepts
        /// the setting's runtime value, since it is invoked with no target. Different keys may
        /// share a name key, as the two export target entries and the four adjustment protocol
        /// entries do.
        /// </summary>
        private static readonly Dictionary<string, TranslationParameter> TranslationFunctions = new Dictionary<string, TranslationParameter>() {
            {BalanceSettingsMap.LevelingWarning.PropertyName, new TranslationParameter(new Func<LevelingWarningMode, string>(ValueTranslator.TranslationKey),
                    "{SystemSettingsInstrumentViewContentLevelingWarning}")},

            {BalanceSettingsMap.DisplayBrightness.PropertyName, new TranslationParameter(new Func<int, string>(ValueTranslator.TranslationKeyPercentInactive),
                    "{SystemSettingsDisplaySoundViewContentDisplayBrightness}")},

            {BalanceSettingsMap.SoundVolume.PropertyName, new TranslationParameter(new Func<int, string>(ValueTranslator.TranslationKeyPercentInactive),
                    "{SystemSettingsDisplaySoundViewContentSoundVolume}")},

            {BalanceSettingsMap.PlaySoundOnKeyPress.PropertyName, new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyActiveInactive),
                    "{SystemSettingsDisplaySoundViewContentPlaySoundOnKeyPress}")},

            {BalanceSettingsMap.PlaySoundOnInfo.PropertyName, new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyActiveInactive),
                    "{SystemSettingsDisplaySoundViewContentPlaySoundOnInfo}")},

            {BalanceSettingsMap.PlaySoundOnWarning.PropertyName, new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyActiveInactive),
                    "{SystemSettingsDisplaySoundViewContentPlaySoundOnWarning}")},

            {BalanceSettingsMap.PlaySoundOnError.PropertyName, new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyActiveInactive),
                    "{SystemSettingsDisplaySoundViewContentPlaySoundOnError}")},

            {BalanceSettingsMap.StatusLightBrightness.PropertyName, new TranslationParameter(new Func<int, string>(ValueTranslator.TranslationKeyPercentInactive),
                    "{SystemSettingsDisplaySoundViewContentStatusLightBrightness}")},

            {BalanceSettingsMap.StatusLightMode.PropertyName, new TranslationParameter(new Func<StatusLightMode, string>(ValueTranslator.TranslationKeyStatusLightMode),
                    "{SystemSettingsDisplaySoundViewContentStatusLightMode}")},

            {BalanceSettingsMap.StandbyTimeout.PropertyName, new TranslationParameter(new TranslationIntToString(IntToString),
                    "{SystemSettingsGeneralViewContentStandbyTimeoutAuditTrailParameter}")},

            {BalanceSettingsMap.StandbyEnabled.PropertyName, new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyActiveInactive),
                    "{SystemSettingsGeneralViewContentStandbyMode}")},

            {BalanceSettingsMap.BalanceId.PropertyName, new TranslationParameter(new AsIs(Identity), "{SystemSettingsGeneralViewContentBalanceId}")},

            {BalanceSettingsMap.ExportFileTransferType.PropertyName, new TranslationParameter(new Func<FileTransferType, string>(ValueTranslator.Translate),
                    "{SystemSettingsGeneralViewContentAutomaticExportTarget}")},

            {BalanceSettingsMap.ExportPath.PropertyName, new TranslationParameter(new AsIs(Identity), "{SystemSettingsGeneralViewContentExportPath}")},

            {BalanceSettingsMap.Language.PropertyName, new TranslationParameter(new Func<Language, string>(ValueTranslator.TranslationKeyLanguage),
                    "{SystemSettingsRegionLanguageLabel}")},

            {BalanceSettingsMap.KeyboardLayout.PropertyName, new TranslationParameter(new Func<string, string>(ValueTranslator.TranslationKeyKeyboardLayoutIdentifier),
                    "{SystemSettingsRegionKeyboardLayoutLabel}")},

            {BalanceSettingsMap.TimeFormat.PropertyName, new TranslationParameter(new Func<string, string>(ValueTranslator.TranslationKeyTimeFormat),
                    "{SystemSettingsRegionTimeFormatLabel}")},

            {BalanceSettingsMap.DateFormat.PropertyName, new TranslationParameter(new Func<string, string>(ValueTranslator.TranslationKeyDateFormat),
                    "{SystemSettingsRegionDateFormatLabel}")},

            {BalanceSettingsMap.TimeZone.PropertyName, new TranslationParameter(new AsIs(Identity), "{SystemSettingsRegionTimeZoneLabel}")},

            {nameof(ICommunicationSettings.AutomaticWeightValueOutputMode),
                  new TranslationParameter(new Func<AutomaticWeightValueOutputMode, string>(ValueTranslator.Translate),
                    "{SystemSettingsAutomaticWeightValueAuditTrailParameterOutputMode}")},

            {nameof(ICommunicationSettings.ContinuousModeUpdatesPerSecond), new TranslationParameter(new TranslationIntToString(IntToString),
                    "{SystemSettingsAuditTrailParameterContinuousModeUpdatesPerSecond}")},

            {nameof(ICommunicationSettings.ContinuousModeOutputFormat), new TranslationParameter(new Func<ContinuousModeOutputFormat, string>(ValueTranslator.Translate),
                    "{SystemSettingsAuditTrailParameterContinuousWeightOutputFormat}")},

            {nameof(ICommunicationSettings.ResultTransferTarget), new TranslationParameter(new Func<ResultTransferTarget, string>(ValueTranslator.Translate),
                    "{SystemSettingsQualityAuditTrailParameterResultTransferTarget}")},

            {nameof(ICommunicationSettings.UsbHidWeightValueFieldLength), new TranslationParameter(new TranslationIntToString(IntToString),
                    "{SystemSettingsQualityAuditTrailParameterUsbHidWeightValueLength}")},

            {nameof(ICommunicationSettings.UsbHidIsPlusSignEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyHidSign),
                    "{SystemSettingsQualityAuditTrailParameterUsbHidSign}")},

            {nameof(ICommunicationSettings.UsbHidIsSignPositionDetached), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyHidSignPosition),
                    "{SystemSettingsQualityAuditTrailParameterUsbHidSignPosition}")},

            {nameof(ICommunicationSettings.UsbHidDecimalDelimiter), new TranslationParameter(new Func<HidSpecialCharacter, string>(ValueTranslator.Translate),
                    "{SystemSettingsQualityAuditTrailParameterUsbHidDecimalDelimiter}")},

            {nameof(ICommunicationSettings.UsbHidIsNetIndicatorEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyActiveInactive),
                    "{SystemSettingsQualityAuditTrailParameterUsbHidNetIndicator}")},

            {nameof(ICommunicationSettings.UsbHidNetIndicatorFieldLength), new TranslationParameter(new TranslationIntToString(IntToString),
                    "{SystemSettingsQualityAuditTrailParameterUsbHidNetIndicatorFieldLength}")},

            {nameof(ICommunicationSettings.UsbHidIsUnitFieldEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyActiveInactive),
                    "{SystemSettingsQualityAuditTrailParameterUsbHidUnit}")},

            {nameof(ICommunicationSettings.UsbHidUnitFieldLength), new TranslationParameter(new TranslationIntToString(IntToString),
                    "{SystemSettingsQualityAuditTrailParameterUsbHidUnitFieldLength}")},

            {nameof(ICommunicationSettings.UsbHidIsResultId1Enabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyActiveInactive),
                    "{SystemSettingsQualityAuditTrailParameterUsbHidResultId1}")},

            {nameof(ICommunicationSettings.UsbHidIsResultId2Enabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyActiveInactive),
                    "{SystemSettingsQualityAuditTrailParameterUsbHidResultId2}")},

            {nameof(ICommunicationSettings.UsbHidIsDateEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyActiveInactive),
                    "{SystemSettingsQualityAuditTrailParameterUsbHidDate}")},

            {nameof(ICommunicationSettings.UsbHidIsTimeEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyActiveInactive),
                    "{SystemSettingsQualityAuditTrailParameterUsbHidTime}")},

            {nameof(ICommunicationSettings.UsbHidFieldDelimiter), new TranslationParameter(new Func<HidSpecialCharacter, string>(ValueTranslator.Translate),
                    "{SystemSettingsQualityAuditTrailParameterUsbHidFieldDelimiter}")},

            {nameof(ICommunicationSettings.UsbHidEndOfLineCharacter), new TranslationParameter(new Func<HidSpecialCharacter, string>(ValueTranslator.Translate),
                    "{SystemSettingsQualityAuditTrailParameterUsbHidEndOfLineCharacter}")},

            {nameof(ICommunicationSettings.SicsWeightFieldLength), new TranslationParameter(new TranslationIntToString(IntToString),
                    "{SystemSettingsQualityAuditTrailParameterCustomMtSicsWeightValueLength}")},

            {nameof(ICommunicationSettings.SicsIsPlusSignEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeySicsSign),
                    "{SystemSettingsQualityAuditTrailParameterCustomMtSicsSign}")},

            {nameof(ICommunicationSettings.SicsIsSignPositionDetached), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeySicsSignPosition),
                    "{SystemSettingsQualityAuditTrailParameterCustomMtSicsSignPosition}")},

            {nameof(ICommunicationSettings.SicsDecimalDelimiter), new TranslationParameter(new Func<HidSpecialCharacter, string>(ValueTranslator.Translate),
                    "{SystemSettingsQualityAuditTrailParameterCustomMtSicsDecimalDelimiter}")},

            {nameof(ICommunicationSettings.SicsIsNetIndicatorEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyActiveInactive),
                    "{SystemSettingsQualityAuditTrailParameterCustomMtSicsNetIndicator}")},

            {nameof(ICommunicationSettings.SicsNetIndicatorFieldLength), new TranslationParameter(new TranslationIntToString(IntToString),
                    "{SystemSettingsQualityAuditTrailParameterCustomMtSicsNetIndicatorFieldLength}")},

            {nameof(ICommunicationSettings.SicsIsUnitFieldEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyActiveInactive),
                    "{SystemSettingsQualityAuditTrailParameterCustomMtSicsUnit}")},

            {nameof(ICommunicationSettings.SicsUnitFieldLength), new TranslationParameter(new TranslationIntToString(IntToString),
                    "{SystemSettingsQualityAuditTrailParameterCustomMtSicsUnitFieldLength}")},

            {nameof(FirmwareUpdate.CommonWithUpdater.FirmwareUpdateFlagsCommon.IsAutomaticFirmwareUpdateDisabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslateAllowedNotAllowed),
                    "{SystemSettingsGeneralViewContentAutomaticFirmwareUpdate}")},

            {nameof(ICommunicationSettings.AutomaticExportTarget), new TranslationParameter(new Func<FileTransferType, string>(ValueTranslator.Translate),
                    "{SystemSettingsGeneralViewContentAutomaticExportTarget}")},

            {nameof(ISecuritySettings.UserManagementEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyActiveInactive),
                    "{SystemSettingsGeneralViewContentUserManagementMode}")},

            {nameof(ICommunicationSettings.LabXMode), new TranslationParameter(new Func<LabXMode, string>(ValueTranslator.TranslationKeyLabXMode),
                    "{SystemSettingsServicesViewContentLabXServiceMode}")},

            {nameof(ICommunicationSettings.LabXServicePort), new TranslationParameter(new TranslationIntToString(IntToString),
                    "{SystemSettingsServicesViewContentLabXServicePort}")},

            {nameof(ICommunicationSettings.MtSicsMode), new TranslationParameter(new Func<MtSicsMode, string>(ValueTranslator.TranslationKeyMtSicsMode),
                    "{SystemSettingsServicesViewContentMtSicsServiceMode}")},

            {nameof(ICommunicationSettings.MtSicsPort), new TranslationParameter(new TranslationIntToString(IntToString),
                    "{SystemSettingsServicesViewContentMtSicsServicePort}")},

            {nameof(ICommunicationSettings.WebServiceConnectionType), new TranslationParameter(new Func<object, string>(ValueTranslator.TranslateEnum),
                    "{SystemSettingsServicesViewContentWebServiceConnectionType}")},

            {nameof(ICommunicationSettings.WebServiceMode), new TranslationParameter(new Func<object, string>(ValueTranslator.TranslateEnum),
                    "{SystemSettingsServicesViewContentWebServiceMode}")},

            {nameof(ICommunicationSettings.WebServicePort), new TranslationParameter(new TranslationIntToString(IntToString),
                    "{SystemSettingsServicesViewContentWebServicePort}")},

            {nameof(ICommunicationSettings.WebServiceHttpsPort), new TranslationParameter(new TranslationIntToString(IntToString),
                    "{SystemSettingsServicesViewContentWebServiceHttpsPort}")},

            {nameof(ICommunicationSettings.WebServiceSessionTimeout), new TranslationParameter(new TranslationIntToString(IntToString),
                    "{SystemSettingsServicesViewContentWebServiceSessionTimeoutInMinutes}")},

            {nameof(ICommunicationSettings.WebServiceSessionClientPassword), new TranslationParameter(new AsIs(MaskPassword), "{SystemSettingsServicesViewContentWebServiceSessionPassword}")},

            {nameof(ICommunicationSettings.WebServiceCertificateInstalled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslateInstalledNotInstalled),
                    "{SystemSettingsServicesViewContentWebServiceHttpsCertificate}")},

            {nameof(ICommunicationSettings.WebServiceCertificatePassword), new TranslationParameter(new AsIs(MaskPassword), "{SystemSettingsServicesViewContentWebServiceCertificatePassword}")},

            {nameof(ICommunicationSettings.FileServerEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyActiveInactive),
                    "{SystemSettingsServicesFileServerEnabled}")},

            {nameof(ICommunicationSettings.FileServerAddress), new TranslationParameter(new AsIs(Identity),
                    "{SystemSettingsServicesFileServerName}")},

            {nameof(ICommunicationSettings.FileServerShareName), new TranslationParameter(new AsIs(Identity),
                    "{SystemSettingsServicesFileServerShareName}")},

            {nameof(ICommunicationSettings.FileServerCredentialDomainName), new TranslationParameter(new AsIs(Identity),
                    "{SystemSettingsServicesFileServerCredentialDomainName}")},

            {nameof(ICommunicationSettings.FileServerImportPath), new TranslationParameter(new AsIs(Identity), "{SystemSettingsServicesFileServerImportPath}")},

            {nameof(ICommunicationSettings.FileServerExportPath), new TranslationParameter(new AsIs(Identity), "{SystemSettingsServicesFileServerExportPath}")},

            {nameof(ICommunicationSettings.FileServerCredentialUserId), new TranslationParameter(new AsIs(Identity),
                    "{SystemSettingsServicesFileServerCredentialUserId}")},

            {"FileServerCredentialPassword", new TranslationParameter(new AsIs(MaskPassword),
                    "{SystemSettingsServicesFileServerCredentialPassword}")},

            {nameof(IQualityManagementSettings.GwpApprovedModeEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyActiveInactive),
                    "{SystemSettingsQualityViewContentGwpApprovedMode}")},

            {nameof(IQualityManagementSettings.RobustStaticDetectionModeEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslateRobustStaticDetectionMode),
                    "{SystemSettingsQualityContentViewElectrostaticDetectionTitle}")},

            {nameof(IHistorySettings.AuditTrailEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyActiveInactive),
                    "{SystemSettingsQualityViewContentAuditTrailMode}")},

            {nameof(IServiceSettings.ServiceReminderEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyReminder),
                    "{SystemSettingsQualityAuditTrailParameterServiceReminder}")},

            {nameof(IServiceSettings.ServiceReminderLeadTime), new TranslationParameter(new TranslationIntToString(IntToString),
                    "{SystemSettingsQualityAuditTrailParameterServiceReminderLeadTime}")},

            {nameof(IQualityManagementSettings.CalibrationReminderEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyReminder),
                    "{SystemSettingsQualityAuditTrailParameterBalanceRecalibrationReminder}")},

            {nameof(IQualityManagementSettings.CalibrationReminderLeadTime), new TranslationParameter(new TranslationIntToString(IntToString),
                    "{SystemSettingsQualityAuditTrailParameterBalanceRecalibrationReminderLeadTime}")},

            {nameof(IQualityManagementSettings.CalibrationBlockingEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyBalanceCalibrationExpiryMeasures),
                    "{SystemSettingsQualityAuditTrailParameterBalanceCalibrationExpiryMeasures}")},

            {nameof(IQualityManagementSettings.CalibrationBlockingDeadline), new TranslationParameter(new TranslationIntToString(IntToString),
                    "{SystemSettingsQualityAuditTrailParameterBalanceCalibrationExpiryMeasuresDeadline}")},

            {nameof(IQualityManagementSettings.TestWeightReminderLeadTime), new TranslationParameter(new TranslationIntToString(IntToString),
                    "{SystemSettingsQualityAuditTrailParameterTestWeightReminderLeadTime}")},

            {nameof(IQualityManagementSettings.TestWeightReminderEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyReminder),
                    "{SystemSettingsQualityAuditTrailParameterTestWeightReminder}")},

            {nameof(ISecuritySettings.AutomaticLogOffTimeout), new TranslationParameter(new TranslationIntToString(IntToStringCultureFromLocalizationService),
                    "{UserManagementGeneralViewContentAutomaticLogOffTimeout}")},

            {nameof(ISecuritySettings.AutomaticLogOffEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyActiveInactive),
                    "{UserManagementGeneralViewContentAutomaticLogOff}")},

            {nameof(ISecuritySettings.UsersProposalListEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyActiveInactive),
                    "{UserManagementGeneralViewContentUsersProposalList}")},

            {nameof(ISecuritySettings.PasswordResetAllowed), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslateAllowedNotAllowed),
                    "{UserManagementGeneralViewContentPasswordResetLabel}")},


            {nameof(Network.INetworkAdapterSettings.IsDhcpEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyIsDhcpEnabled),
                    "{SystemSettingsEthernetViewContentNetworkConfiguration}")},

            {"IPAddress", new TranslationParameter(new AsIs(Identity), "{SystemSettingsEthernetViewContentIpAddress}")},

            {nameof(Network.INetworkAdapterSettings.SubnetMask), new TranslationParameter(new AsIs(Identity), "{SystemSettingsEthernetViewContentSubnetMask}")},

            {nameof(Network.INetworkAdapterSettings.PrimaryDns), new TranslationParameter(new AsIs(Identity), "{SystemSettingsEthernetViewContentPrimaryDnsServer}")},

            {nameof(Network.INetworkAdapterSettings.SecondaryDns), new TranslationParameter(new AsIs(Identity), "{SystemSettingsEthernetViewContentSecondaryDnsServer}")},

            {nameof(Network.INetworkAdapterSettings.DefaultGateway), new TranslationParameter(new AsIs(Identity), "{SystemSettingsEthernetViewContentDefaultGateway}")},

            {nameof(ICommunicationSettings.HostName), new TranslationParameter(new AsIs(Identity), "{SystemSettingsEthernetViewContentHostName}")},

            {nameof(ICommunicationSettings.IsBluetoothEnabled), new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslationKeyActiveInactive),
                    "{SystemSettingsBluetoothViewContentActivation}")},

            {nameof(ICommunicationSettings.BluetoothId), new TranslationParameter(new AsIs(Identity), "{SystemSettingsBluetoothViewContentBluetoothIdentification}")},

            {AdjustmentSettingsMap.AdjustmentType.PropertyName, new TranslationParameter(new Func<AdjustmentType, string>(ValueTranslator.Translate),
                    "{UserAdjustmentSettingsStrategy}")},

            {AdjustmentSettingsMap.AsFoundActive.PropertyName, new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslateActiveInactive),
                    "{GlobalAdjustmentAsFoundActive}")},

            {AdjustmentSettingsMap.AsLeftActive.PropertyName, new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslateActiveInactive),
                    "{GlobalAdjustmentAsLeftActive}")},

            {AdjustmentSettingsMap.StartAfterLeveling.PropertyName, new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslateActiveInactive),
                    "{GlobalAdjustmentStartAfterLeveling}")},

            {AdjustmentSettingsMap.StartAfterTemperatureChange.PropertyName, new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslateActiveInactive),
                    "{GlobalAdjustmentStartAfterTemperatureChange}")},

            {AdjustmentSettingsMap.WarnLimit.PropertyName, new TranslationParameter(new TranslationDecimalToString(DecimalToString),
                    "{GlobalAdjustmentWarnLimit}")},

            {AdjustmentSettingsMap.BlockOnError.PropertyName, new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslateActiveInactive),
                    "{GlobalAdjustmentBlockOnError}")},

            {AdjustmentSettingsMap.ShouldPrintToStrip.PropertyName, new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslateActiveInactive),
                    "{GlobalAdjustmentShouldPrintToStrip}")},

            {AdjustmentSettingsMap.ShouldPrintToOffice.PropertyName, new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslateActiveInactive),
                    "{GlobalAdjustmentShouldPrintToOffice}")},

            {AdjustmentSettingsMap.ShouldPrintToPdf.PropertyName, new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslateActiveInactive),
                    "{GlobalAdjustmentShouldPrintToPdf}")},

            {AdjustmentSettingsMap.ShouldExport.PropertyName, new TranslationParameter(new Func<bool, string>(ValueTranslator.TranslateActiveInactive),
                    "{GlobalAdjustmentShouldExport}")},

            {AdjustmentSettingsMap.ErrorLimit.PropertyName, new TranslationParameter(new TranslationDecimalToString(DecimalToString),
                    "{GlobalAdjustmentErrorLimit}")},

            {AdjustmentSettingsMap.StartTime1.PropertyName, new TranslationParameter(new TranslationTimeSpanToString(TimeSpanToString),
                    "{GlobalAdjustmentStartTime1}")},

            {AdjustmentSettingsMap.StartTime2.PropertyName, new TranslationParameter(new TranslationTimeSpanToString(TimeSpanToString),
                    "{GlobalAdjustmentStartTime2}")},

            {AdjustmentSettingsMap.StartTime3.PropertyName, new TranslationParameter(new TranslationTimeSpanToString(TimeSpanToString),
                    "{GlobalAdjustmentStartTime3}")},

            {AdjustmentSettingsMap.InternalAdjustmentProtocolTitle.PropertyName, new TranslationParameter(new AsIs(Identity), "{GlobalAdjustmentProtocolConfiguration}")},

            {AdjustmentSettingsMap.InternalAdjustmentProtocolConfiguration.PropertyName, new TranslationParameter(new AsIs(Identity), "{GlobalAdjustmentProtocolConfiguration}")},

            {AdjustmentSettingsMap.ExternalAdjustmentProtocolTitle.PropertyName, new TranslationParameter(new AsIs(Identity), "{GlobalAdjustmentProtocolConfiguration}")},

            {AdjustmentSettingsMap.ExternalAdjustmentProtocolConfiguration.PropertyName, new TranslationParameter(new AsIs(Identity), "{GlobalAdjustmentProtocolConfiguration}")},

            {ModulesDosingSettingsMap.PurgeDuration.PropertyName, new TranslationParameter(new TranslationIntToString(IntToString),
                    "{PurgeLiquidDosingDuration}")},

            {ModulesDosingSettingsMap.PressureHoldDuration.PropertyName, new TranslationParameter(new TranslationIntToString(IntToString),
                "{SystemSettingsModulesDosingViewContentPressureHoldDuration}")},

            {ModulesDosingSettingsMap.TakeOutSide.PropertyName, new TranslationParameter(new Func<object, string>(ValueTranslator.TranslateEnum),
                    "{SystemSettingsModulesDosingViewContentTakeOutSide}")},
        };

        #endregion Fields

        /// <summary>
        /// Builds the audit entry for one changed setting. T only carries both values into an
        /// object array; whether they fit the converter is checked at run time, so a mismatch such
        /// as a long passed for an int setting throws from the reflection call instead of failing
        /// to compile. Enum settings mapped to a Func&lt;object, string&gt; converter accept any
        /// boxed value.
        /// </summary>
        public static AuditTrailParameter GenerateAuditTrailParameter<T>(string settingKey, T oldSettingValue, T newSettingValue) {
            // An unknown key is logged and raised as ArgumentOutOfRangeException, whereas
            // GetAuditTrailParameterName answers null for the same key.
            if (!TranslationFunctions.ContainsKey(settingKey)) {
                var message = "Unknown TranslationFunctions entry for '" + settingKey + "'";
                // The logged text is the same message the exception carries and names the key that
                // lacks an entry.
                Logger.Error(message);
                throw new ArgumentOutOfRangeException(nameof(settingKey), message);
            }

            // MethodInfo.Invoke with a null target works only because the converter is static; the
            // value is boxed into a one-element argument array and the result is cast back to
            // string. A null argument for a value-type parameter arrives as that type's default,
            // so it would read as 0 or false. An exception thrown inside a converter reaches the
            // caller wrapped in TargetInvocationException.
            var oldValue = (string)TranslationFunctions[settingKey].TranslationKeyFunction.Method.Invoke(null, new object[] { oldSettingValue });
            // Same converter for the new value; for a password key, old "" and new "abc" give ""
            // and "********", so the entry still shows that a password was set, and for a port, 80
            // and 8080 give "80" and "8080".
            var newValue = (string)TranslationFunctions[settingKey].TranslationKeyFunction.Method.Invoke(null, new object[] { newSettingValue });

            // The name comes from the entry, not from settingKey, so several settings can be
            // listed under one label.
            return new AuditTrailParameter(TranslationFunctions[settingKey].AudiTrailParameterNameKey, oldValue, newValue);
        }

        /// <summary>
        /// Returns one entry per weekday whose flag differs between the two values; unchanged
        /// weekdays yield nothing, and two equal values give an empty list.
        /// </summary>
        public static IEnumerable<AuditTrailParameter> GenerateAuditTrailParameterForSchedulingWeekdays(SchedulingWeekdays oldSettingValue, SchedulingWeekdays newSettingValue) {
            // Walks the members EnumHelper.GetValues returns for SchedulingWeekdays. If a
            // zero-valued member is among them, it never differs and is skipped; a member
            // combining several bits is included when any of its bits changes and reads as allowed
            // only when all of them are set.
            var listToReturn = EnumHelper.GetValues(typeof(SchedulingWeekdays))
                                         .Cast<SchedulingWeekdays>()
                                         .Where(w => (oldSettingValue & w) != (newSettingValue & w))
                                         .Select(w => {
                                             // The parameter name is the weekday's own translation
                                             // key, not a name key from the map.
                                             string key = ValueTranslator.TranslationKeyOfEnum(w);
                                             // Example: with flags A and B set in the old value
                                             // and A and C in the new one, B gives allowed then
                                             // denied, C gives denied then allowed, and A was
                                             // already filtered out.
                                             string oldValue = (oldSettingValue & w) == w ?
                                                 AuditTrailParameterWeekdaysAllowed : AuditTrailParameterWeekdaysDenied;
                                             string newValue = (newSettingValue & w) == w ?
                                                 AuditTrailParameterWeekdaysAllowed : AuditTrailParameterWeekdaysDenied;
                                             // Each entry pairs the weekday key with the allowed
                                             // or denied keys, all in the same braced form as the
                                             // map's name keys.
                                             return new AuditTrailParameter(key, oldValue, newValue);
                                         })
                                         .ToList();

            // ToList ran the query once, so the result is a fixed list and enumerating it twice
            // does not re-evaluate the filter against the arguments.
            return listToReturn;
        }

        /// <summary>
        /// Returns a new list of all setting keys in dictionary enumeration order, which is not a
        /// defined order; changing the list does not change the map.
        /// </summary>
        internal static List<string> GetTranslationFunctionsKeys() {
            return TranslationFunctions.Select(f => f.Key).ToList();
        }

        /// <summary>
        /// Null for an unknown key, so callers must check the result instead of catching an
        /// exception; several keys can return the same name key.
        /// </summary>
        internal static string GetAuditTrailParameterName(string translationKey) {
            return TranslationFunctions.ContainsKey(translationKey) ? TranslationFunctions[translationKey].AudiTrailParameterNameKey : null;
        }

        #region Helper: Convert value to string

        /// <summary>
        /// Invariant culture: 1234 becomes "1234" with no group separator, whatever the device
        /// language.
        /// </summary>
        private static string IntToString(int value) { return value.ToString(CultureInfo.InvariantCulture); }
        /// <summary>
        /// Null stays null through the null-conditional; 0.5m becomes "0.5" with a dot in every
        /// culture.
        /// </summary>
        private static string DecimalToString(decimal? value) { return value?.ToString(CultureInfo.InvariantCulture); }
        /// <summary>
        /// Null yields null; a non-null value is formatted by the ToTimeString extension.
        /// </summary>
        private static string TimeSpanToString(TimeSpan? value) { return value?.ToTimeString(); }

        /// <summary>
        /// Unlike IntToString, this formats with the Culture of the ILocalization resolved from the
        /// service locator on every call, so the text follows the culture current at the time of
        /// the call, and an ILocalization must be resolvable whenever this setting is audited.
        /// </summary>
        private static string IntToStringCultureFromLocalizationService(int value) {
            return value.ToString(ServiceLocator.Default.GetInstance<ILocalization>().Culture);
        }

        /// <summary>
        /// Passes text through unchanged, for values such as addresses, names and paths that are
        /// recorded verbatim; null stays null.
        /// </summary>
        private static string Identity(string value) { return value; }

        /// <summary>
        /// Null and empty values are returned as they are, so a cleared or never-set password stays
        /// distinguishable; any other value, of any length, becomes the fixed mask.
        /// </summary>
        private static string MaskPassword(string value) { return string.IsNullOrEmpty(value) ? value : PasswordMask; }

        #endregion Helper: Convert value to string
    }
}
