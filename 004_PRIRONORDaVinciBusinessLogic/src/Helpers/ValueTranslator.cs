namespace PRIRONOR.DaVinci.BusinessLogic.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO.Ports;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.Exceptions;
    using PRIRONOR.DaVinci.BusinessLogic.Door;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using static PRIRONOR.DaVinci.BusinessLogic.Settings.SystemSettings;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.LabXContracts.Contracts.UserSoftwareInterface;
    using PRIRONOR.Spectra.BaseFramework;

    using MtRpc = PRIRONOR.DaVinci.Devices.MtRpc;

    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

    /// <summary>
    /// This class translates values to the corresponding value inside GUI and the other way around.
    /// For number formatting please use <see cref="PRIRONOR.DaVinci.Base.Helpers.NumberHelper"></see>!
    /// </summary>
    public static class ValueTranslator
    {
        #region Constants

        private const string PercentSuffix = " %";

        #endregion
        #region Constructors and Destructors
        /// <summary>
        /// Initializes static data, which is a mapping from format to resource key, of the
        /// <see cref="ValueTranslator"/> class.
        /// </summary>
        /// <returns>
        /// Returns a <see cref="Dictionary{String, Int32}"/> containing mapping information.
        /// </returns>
        private static Dictionary<string, int> InitializeDateFormats()
        {
            // Starts at 1, not 0, because the resource keys are numbered from 1.
            int resourceKeyIndex = 1;
            var resourceKeyMap = new Dictionary<string, int>();
            var balanceSettings = new BalanceSettings();
            // A fresh BalanceSettings is created only to read the list of available formats. The
            // mapping follows the order of that list.
            foreach (string format in balanceSettings.AvailableDateFormats)
            {
                // Add throws on a duplicate format string. Since this runs from a static field
                // initializer, that would surface as a TypeInitializationException.
                resourceKeyMap.Add(format, resourceKeyIndex);
                ++resourceKeyIndex;
            }
            return resourceKeyMap;
        }

        /// <summary>
        /// Initializes static data, which is a mapping from format to resource key, of the
        /// <see cref="ValueTranslator"/> class.
        /// </summary>
        /// <returns>
        /// Returns a <see cref="Dictionary{String, Int32}"/> containing mapping information.
        /// </returns>
        private static Dictionary<string, int> InitializeTimeFormats()
        {
            int resourceKeyIndex = 1;
            var resourceKeyMap = new Dictionary<string, int>();
            var balanceSettings = new BalanceSettings();
            // The time formats are numbered in list order from 1, like the date formats.
            foreach (string format in balanceSettings.AvailableTimeFormats)
            {
                resourceKeyMap.Add(format, resourceKeyIndex);
                ++resourceKeyIndex;
            }
            return resourceKeyMap;
        }
        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Translates the percent.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// Returns the translated percent value.
        /// </returns>
        public static string TranslatePercent(int value)
        {
            return LocalizationHelper.Translate(TranslationKeyPercent(value));
        }

        public static string TranslationKeyPercent(int value)
        {
            // The key is the number itself plus " %", so 5 gives "5 %". Translate is expected to
            // handle keys that are not resource entries.
            return value + PercentSuffix;
        }

        /// <summary>
        /// Translates the percent.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// Returns the translated percent value.
        /// </returns>
        public static string TranslatePercent(decimal value)
        {
            return LocalizationHelper.Translate(TranslationKeyPercent(value));
        }

        /// <summary>
        /// Translates the percent value using the given precision using a '.'.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="precision">
        /// The precision.
        /// </param>
        /// <returns>
        /// The translated value.
        /// </returns>
        public static string TranslatePercent(decimal value, int precision)
        {
            // Builds a format string such as "{0:N2}" for precision 2. The doubled braces survive
            // as literal braces. With the invariant culture, 3.14159 becomes "3.14", and 1234.5
            // with precision 1 becomes "1,234.5", including a group separator.
            string format = string.Format(CultureInfo.InvariantCulture, "{{0:N{0}}}", precision);
            string formattedValue = string.Format(CultureInfo.InvariantCulture, format, value);

            // The number is already formatted invariantly, so the key uses a '.' as the decimal
            // separator no matter what the current culture is.
            return LocalizationHelper.Translate(TranslationKeyPercent(formattedValue));
        }

        public static string TranslationKeyPercent(decimal value)
        {
            // Relies on decimal-to-string conversion with the current culture and keeps the
            // trailing zeros of the decimal, so 2.50m gives "2.50 %". This can differ from the key
            // built by the precision overload for the same value.
            return value + PercentSuffix;
        }

        public static string TranslationKeyPercent(string value)
        {
            return value + PercentSuffix;
        }

        /// <summary>
        /// Translates the percent value, but inactive is interpreted as zero.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// Returns the translated string.
        /// </returns>
        public static string TranslatePercentInactive(this int value)
        {
            return LocalizationHelper.Translate(TranslationKeyPercentInactive(value));
        }

        public static string TranslationKeyPercentInactive(int value)
        {
            // Zero and negative values both map to the inactive key, so -3 shows as inactive
            // rather than "-3 %".
            return value > 0 ? value + PercentSuffix : "{GlobalSettingInactive}";
        }

        /// <summary>
        /// Translates the percent.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// Returns the translated percent value.
        /// </returns>
        public static int TranslatePercent(string value)
        {
            // A text without the exact " %" suffix (space included, ordinal comparison) yields 0
            // rather than an error. For example, "5%" gives 0.
            if (!value.EndsWith(PercentSuffix, StringComparison.Ordinal))
            {
                return 0;
            }
            // Replace removes every occurrence of the suffix, not only the trailing one. What is
            // left must parse as an int; otherwise the result falls back to 0.
            value = value.Replace(PercentSuffix, string.Empty);
            // This is the inverse of the int key form, so "12 %" gives 12. A localized text that
            // differs from the key form parses to 0.
            return NumberHelper.ParseInt(value) ?? 0;
        }

        /// <summary>
        /// Translates active or inactive value.
        /// </summary>
        /// <param name="value">
        /// if set to <c>true</c> [value].
        /// </param>
        /// <returns>
        /// For true returns the translated active value. For false the inactive one.
        /// </returns>
        public static string TranslateActiveInactive(bool value)
        {
            return LocalizationHelper.Translate(TranslationKeyActiveInactive(value));
        }

        public static string TranslationKeyActiveInactive(bool value)
        {
            return value ? "{GlobalSettingActive}" : "{GlobalSettingInactive}";
        }

        /// <summary>
        /// Translates the active or inactive text back to its value.
        /// </summary>
        /// <param name="value">
        /// The translated text.
        /// </param>
        /// <returns>
        /// True if the text equals the translated active value; otherwise false.
        /// </returns>
        public static bool TranslateActiveInactive(string value)
        {
            // Reverse lookup compares against the translated active text in the current language.
            // Any other text, including null or text in another language, gives false.
            return value == LocalizationHelper.Translate(TranslationKeyActiveInactive(true));
        }

        public static string TranslateAllowedNotAllowed(bool value)
        {
            return LocalizationHelper.Translate(TranslationKeyAllowedNotAllowed(value));
        }

        public static string TranslationKeyAllowedNotAllowed(bool value)
        {
            return value ? "{GlobalSettingAllowed}" : "{GlobalSettingNotAllowed}";
        }

        /// <summary>
        /// Translates the allowed or not allowed text back to its value.
        /// </summary>
        /// <param name="value">
        /// The translated text.
        /// </param>
        /// <returns>
        /// True if the text equals the translated allowed value; otherwise false.
        /// </returns>
        public static bool TranslateAllowedNotAllowed(string value)
        {
            // Only the exact translated "allowed" text yields true; everything else counts as not
            // allowed.
            return value == LocalizationHelper.Translate(TranslationKeyAllowedNotAllowed(true));
        }

        /// <summary>
        /// Gets activated or deactivated translation.
        /// </summary>
        /// <param name="activated">
        /// The activated.
        /// </param>
        /// <returns>
        /// Returns a string containing the "deactivated" or "activated" translation.
        /// </returns>
        public static string TranslateActivatedDeactivated(bool activated)
        {
            // Uses the printer settings resource keys for every caller.
            return !activated
                ? LocalizationHelper.Translate("{SystemSettingsPrinterSettingsViewPeripheralDeactivated}")
                : LocalizationHelper.Translate("{SystemSettingsPrinterSettingsViewPeripheralActivated}");
        }

        /// <summary>
        /// Gets the installed or not installed translation.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// The translation for the value.
        /// </returns>
        public static string TranslateInstalledNotInstalled(bool value)
        {
            return !value
                ? LocalizationHelper.Translate("{GlobalWebServiceCertificateNotInstalled}")
                : LocalizationHelper.Translate("{GlobalWebServiceCertificateInstalled}");
        }
        public static bool TranslateBackInstalledNotInstalled(string value)
        {
            // Only the exact translated "installed" text yields true.
            return value == LocalizationHelper.Translate("{GlobalWebServiceCertificateInstalled}");
        }

        /// <summary>
        /// Generic method for transforming an ENUM value into its resource key.
        /// </summary>
        /// <param name="value">Input ENUM value, of a specific ENUM type.</param>
        /// <returns>Key to resource file.</returns>
        public static string TranslationKeyOfEnum(object value)
        {
            // Pretared has a fixed resource key of its own and bypasses the generic pattern. The
            // check uses Equals against the boxed enum, so only that TareStatus value matches, not
            // an equal integer of another enum type. A null value throws here.
            if (value.Equals(MtRpc.Weighing.TareStatus.Pretared))
            {
                return "{GlobalTareStatusPretared_FixedText_LFT}";
            }

            // EnumFormatString wrapped in braces gives "{Global{0}{1}}", so TareStatus.Tared
            // becomes "{GlobalTareStatusTared}". An undefined numeric enum value puts its number
            // into the key.
            // An enum value with alias names is named by its first declared field (aliases follow
            // the original member), so the key keeps the original name.
            return StringHelper.Format("{{"+EnumFormatString+"}}", value.GetType().Name, DeclaredName(value));
        }

        internal static object DeclaredName(object value)
        {
            var field = !value.GetType().IsEnum ? null : System.Linq.Enumerable.FirstOrDefault(value.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static), f => f.GetValue(null).Equals(value));
            return field != null ? (object)field.Name : value;
        }

        /// <summary>
        /// Generic method for translating an ENUM value.
        /// </summary>
        /// <param name="value">Input ENUM value, of a specific ENUM type.</param>
        /// <returns>Translated string.</returns>
        public static string TranslateEnum(this object value)
        {
            return LocalizationHelper.Translate(TranslationKeyOfEnum(value));
        }

        /// <summary>
        /// Translates the tare status.
        /// </summary>
        /// <param name="status">
        /// The status.
        /// </param>
        /// <returns>
        /// Returns the translated status value.
        /// </returns>
        public static string Translate(MtRpc.Weighing.TareStatus status)
        {
            return TranslateEnum(status);
        }

        /// <summary>
        /// Translates the RS232Mode.
        /// </summary>
        /// <param name="rs232Mode">
        /// The rs232Mode.
        /// </param>
        /// <returns>
        /// Returns the translated status value.
        /// </returns>
        public static string Translate(Rs232Mode rs232Mode)
        {
            return TranslateEnum(rs232Mode);
        }

        /// <summary>
        /// Translates the stopBits.
        /// </summary>
        /// <param name="stopBits">
        /// The stopBits.
        /// </param>
        /// <returns>
        /// Returns the translated status value.
        /// </returns>
        public static string Translate(StopBits stopBits)
        {
            return TranslateEnum(stopBits);
        }

        /// <summary>
        /// Translates the printer eol.
        /// </summary>
        /// <param name="printerEol">
        /// The printer eol.
        /// </param>
        /// <returns>
        /// The translate printer eol.
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eol")]
        public static string Translate(EndOfLine printerEol)
        {
            return TranslateEnum(printerEol);
        }

        /// <summary>
        /// Translates the character set.
        /// </summary>
        /// <param name="characterSet">
        /// The character set.
        /// </param>
        /// <returns>
        /// Returns the translated character set.
        /// </returns>
        public static string Translate(CharacterSet characterSet)
        {
            return TranslateEnum(characterSet);
        }

        public static string Translate(PrinterCategory category)
        {
            return TranslateEnum(category);
        }

        /// <summary>
        /// Translates the HidSpecialCharacter.
        /// </summary>
        /// <param name="mode">
        /// The <see cref="HidSpecialCharacter" /> mode.
        /// </param>
        /// <returns>
        /// Returns the translated string.
        /// </returns>
        public static string Translate(this HidSpecialCharacter mode)
        {
            return TranslateEnum(mode);
        }

        /// <summary>
        /// Translates the <see cref="ResultTransferTarget" />.
        /// </summary>
        /// <param name="target">
        /// The <see cref="ResultTransferTarget" />.
        /// </param>
        /// <returns>
        /// Returns the translated string.
        /// </returns>
        public static string Translate(this ResultTransferTarget target)
        {
            return TranslateEnum(target);
        }

        /// <summary>
        /// Translates the <see cref="AutomaticWeightValueOutputMode" />.
        /// </summary>
        /// <param name="target">
        /// The <see cref="AutomaticWeightValueOutputMode" />.
        /// </param>
        /// <returns>
        /// Returns the translated string.
        /// </returns>
        public static string Translate(this AutomaticWeightValueOutputMode target)
        {
            return TranslateEnum(target);
        }


        /// <summary>
        /// Translates the <see cref="ContinuousModeOutputFormat" />.
        /// </summary>
        /// <param name="target">
        /// The <see cref="ContinuousModeOutputFormat" />.
        /// </param>
        /// <returns>
        /// Returns the translated string.
        /// </returns>

        public static string Translate(this ContinuousModeOutputFormat target)
        {
            return TranslateEnum(target);
        }

        /// <summary>
        /// Gets the resource key of the automatic door mode.
        /// </summary>
        /// <param name="automaticDoorMode">
        /// The automatic door mode.
        /// </param>
        /// <returns>
        /// Returns the resource key.
        /// </returns>
        public static string TranslationKey(AutomaticDoorMode automaticDoorMode)
        {
            // The enum's name is embedded directly in the key, so renaming an AutomaticDoorMode
            // member changes the resource key it needs.
            return "{SystemSettingsDoorAutomationDoorMode" + automaticDoorMode + "}";
        }

        /// <summary>
        /// Translates the automatic door mode.
        /// </summary>
        /// <param name="automaticDoorMode">
        /// The automatic door mode.
        /// </param>
        /// <returns>
        /// Returns the translated string.
        /// </returns>
        public static string Translate(AutomaticDoorMode automaticDoorMode)
        {
            return LocalizationHelper.Translate(TranslationKey(automaticDoorMode));
        }

        /// <summary>
        /// Gets the resource key of the automatic door settings type.
        /// </summary>
        /// <param name="settingsType">
        /// The automatic door settings type.
        /// </param>
        /// <returns>
        /// Returns the resource key.
        /// </returns>
        public static string TranslationKey(AutomaticDoorSettingsType settingsType)
        {
            return "{SystemSettingsDoorAutomationSettingsType" + settingsType + "}";
        }

        /// <summary>
        /// Translates the automatic door settings type.
        /// </summary>
        /// <param name="automaticDoorSettingsType">
        /// The automatic door settings type.
        /// </param>
        /// <returns>
        /// Returns the translated string.
        /// </returns>
        public static string Translate(AutomaticDoorSettingsType automaticDoorSettingsType)
        {
            return LocalizationHelper.Translate(TranslationKey(automaticDoorSettingsType));
        }

        /// <summary>
        /// Translates the LevelingWarningMode.
        /// </summary>
        /// <param name="levelingWarningMode">The indicator if a check has to be done if the balance is horizontal.</param>
        /// <returns>Returns the translated resource key.</returns>
        public static string TranslationKey(LevelingWarningMode levelingWarningMode)
        {
            return "{SystemSettingsInstrumentViewContentLevelingWarning" + levelingWarningMode + "}";
        }

        /// <summary>
        /// Translates the LevelingWarningMode.
        /// </summary>
        /// <param name="levelingWarningMode">The indicator if a check has to be done if the balance is horizontal.</param>
        /// <returns>Returns the translated string.</returns>
        public static string Translate(LevelingWarningMode levelingWarningMode)
        {
            return LocalizationHelper.Translate(TranslationKey(levelingWarningMode));
        }

        /// <summary>
        /// Translates the EnvironmentMode.
        /// </summary>
        /// <param name="environmentMode">The environment mode.</param>
        /// <returns>Returns the translated string.</returns>
        public static string Translate(EnvironmentMode environmentMode)
        {
            return LocalizationHelper.Translate("{GlobalEnvironmentMode" + environmentMode + "}");
        }

        public static string Translate(WeighingMode weighingMode)
        {
            return LocalizationHelper.Translate("{GlobalWeighingMode" + weighingMode + "}");
        }

        public static string Translate(ValueReleaseMode valueReleaseMode)
        {
            return LocalizationHelper.Translate("{GlobalValueReleaseMode" + valueReleaseMode + "}");
        }

        /// <summary>
        /// Translates the readability.
        /// </summary>
        /// <param name="readability">The value to be translated.</param>
        /// <returns>Returns the translated string.</returns>
        public static string Translate(Readability readability)
        {
            // Same key as TranslateReadability, "{Global<value>}".
            return LocalizationHelper.Translate("{Global" + readability + "}");
        }

        /// <summary>
        /// Translates the auto zero drift compensation.
        /// </summary>
        /// <param name="active">if set to <c>true</c> [active].</param>
        /// <returns>Returns the translated string.</returns>
        public static string TranslateAutoZeroDriftCompensation(bool active)
        {
            return LocalizationHelper.Translate(active ? "{GlobalAutoZeroDriftCompensationModeActive}" : "{GlobalAutoZeroDriftCompensationModeInactive}");
        }

        /// <summary>
        /// Translates the formula mode.
        /// </summary>
        /// <param name="customUnitFormula">
        /// The custom unit formula.
        /// </param>
        /// <returns>
        /// Returns the translated string.
        /// </returns>
        public static string Translate(this CustomUnitFormula customUnitFormula)
        {
            return LocalizationHelper.Translate("{GlobalCustomUnitFormula" + customUnitFormula + "}");
        }

        /// <summary>
        /// Translates the active or inactive value for non global settings.
        /// </summary>
        /// <param name="value">
        /// if set to <c>true</c> [value].
        /// </param>
        /// <returns>
        /// For true returns the translated active value. For false the inactive one.
        /// </returns>
        public static string Translate(this bool value)
        {
            return LocalizationHelper.Translate(value ? "{GlobalSettingActive}" : "{GlobalSettingInactive}");
        }

        /// <summary>
        /// Translates the yes no.
        /// </summary>
        /// <param name="doorAutomationAction">
        /// The door automation action.
        /// </param>
        /// <returns>
        /// The translated value.
        /// </returns>
        public static string TranslateYesNo(DoorAutomationAction doorAutomationAction)
        {
            // Every action other than NoAction counts as "yes".
            bool booleanValue = doorAutomationAction != DoorAutomationAction.NoAction;
            return TranslateYesNo(booleanValue);
        }

        /// <summary>
        /// Translates the yesno value for non global settings.
        /// </summary>
        /// <param name="value">
        /// if set to <c>true</c> [value].
        /// </param>
        /// <returns>
        /// For true returns the translated yes value. For false the no one.
        /// </returns>
        public static string TranslateYesNo(this bool value)
        {
            return LocalizationHelper.Translate(value ? "{GlobalValueYes}" : "{GlobalValueNo}");
        }

        /// <summary>
        /// Translates the reminder value for strip printout.
        /// </summary>
        /// <param name="value">
        /// if set to <c>true</c> [value].
        /// </param>
        /// <returns>
        /// For true returns the translated active value. For false the inactive one.
        /// </returns>
        public static string TranslateReminderValue(bool value)
        {
            return LocalizationHelper.Translate(value ? "{StripPrintoutReminderEnabled}" : "{StripPrintoutReminderDisabled}");
        }

        /// <summary>
        /// Translates the readability.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// Returns the translated string.
        /// </returns>
        public static string TranslateReadability(Readability value)
        {
            return LocalizationHelper.Translate(StringHelper.Format("{{Global{0}}}", value));
        }

        /// <summary>
        /// Generic method for transforming a StripPrintout ENUM.
        /// </summary>
        /// <param name="value">Input ENUM value, of a specific ENUM type.</param>
        /// <returns>Translated string.</returns>
        public static string TranslateStripPrintoutEnum(this object value)
        {
            // Gives "{StripPrintout<TypeName><Value>}". It follows the generic enum rule, with a
            // different prefix and no special cases.
            return LocalizationHelper.Translate(StringHelper.Format("{{"+StripPrintoutEnumFormatString+"}}", value.GetType().Name, DeclaredName(value)));
        }

        public static string TranslateKeyboardLayout(string keyboardLanguageCode)
        {
            return LocalizationHelper.Translate(StringHelper.Format("{{GlobalKeyboardLayout{0}}}", keyboardLanguageCode));
        }

        public static string TranslateHidSign(bool isPlusSignEnabled)
        {
            return LocalizationHelper.Translate(TranslationKeyHidSign(isPlusSignEnabled));
        }
        public static string TranslationKeyHidSign(bool isPlusSignEnabled)
        {
            if (!isPlusSignEnabled)
            {
                return "{SystemSettingsUsbHidSignOptionForNegativeValues}";
            }

            return "{SystemSettingsUsbHidSignOptionForAllValues}";
        }

        public static string TranslateHidSignPosition(bool isSignPositionDetached)
        {
            return LocalizationHelper.Translate(TranslationKeyHidSignPosition(isSignPositionDetached));
        }
        public static string TranslationKeyHidSignPosition(bool isSignPositionDetached)
        {
            if (!isSignPositionDetached)
            {
                return "{SystemSettingsUsbHidSignPositionOptionLeftOfWeightDigits}";
            }

            return "{SystemSettingsUsbHidSignPositionOptionLeftOfWeightField}";
        }
        public static string TranslateSicsSign(bool isPlusSignEnabled)
        {
            return LocalizationHelper.Translate(TranslationKeySicsSign(isPlusSignEnabled));
        }
        public static string TranslationKeySicsSign(bool isPlusSignEnabled)
        {
            if (!isPlusSignEnabled)
            {
                return "{SystemSettingsCustomMtSicsSignOptionForNegativeValues}";
            }

            return "{SystemSettingsCustomMtSicsSignOptionForAllValues}";
        }

        public static string TranslateSicsSignPosition(bool isSignPositionDetached)
        {
            return LocalizationHelper.Translate(TranslationKeySicsSignPosition(isSignPositionDetached));
        }
        public static string TranslationKeySicsSignPosition(bool isSignPositionDetached)
        {
            if (!isSignPositionDetached)
            {
                return "{SystemSettingsCustomMtSicsSignPositionOptionLeftOfWeightDigits}";
            }

            return "{SystemSettingsCustomMtSicsSignPositionOptionLeftOfWeightField}";
        }
        /// <summary>
        /// Translates the current status light mode.
        /// </summary>
        /// <param name="mode">System status of balance status light.</param>
        /// <returns>Translated text of current status light mode.</returns>
        public static string TranslateStatusLightMode(StatusLightMode mode)
        {
            return LocalizationHelper.Translate(TranslationKeyStatusLightMode(mode));
        }
        public static string TranslationKeyStatusLightMode(StatusLightMode mode)
        {
            return "{SystemSettingsDisplaySoundViewContentStatusLight" + mode + "}";
        }

        /// <summary>
        /// Method translates whether reminder is enabled for next calibration.
        /// </summary>
        /// <param name="isReminderEnabled">boolean, if reminder is enabled or not.</param>
        /// <returns>translated string according to parameter.</returns>
        public static string TranslateReminder(bool isReminderEnabled)
        {
            return LocalizationHelper.Translate(TranslationKeyReminder(isReminderEnabled));
        }
        public static string TranslationKeyReminder(bool isReminderEnabled)
        {
            if (!isReminderEnabled)
            {
                return "{SystemSettingsQualityViewContentReminderOff}";
            }

            return "{SystemSettingsQualityViewContentReminderOn}";
        }

        /// <summary>
        /// Method translates whether balance calibration expiry mesures should be taken.
        /// </summary>
        /// <param name="isMeasuresEnabled">boolean, if balance calibration expiry mesures should be taken.</param>
        /// <returns>translated string according to parameter.</returns>
        public static string TranslateBalanceCalibrationExpiryMeasures(bool isMeasuresEnabled)
        {
            return LocalizationHelper.Translate(TranslationKeyBalanceCalibrationExpiryMeasures(isMeasuresEnabled));
        }
        public static string TranslationKeyBalanceCalibrationExpiryMeasures(bool isMeasuresEnabled)
        {
            if (!isMeasuresEnabled)
            {
                return "{SystemSettingsQualityViewContentBalanceCalibrationExpiryMeasuresOff}";
            }

            return "{SystemSettingsQualityViewContentBalanceCalibrationExpiryMeasuresOn}";
        }

        /// <summary>
        /// Method translates whether test weight reminder mode should be enabled.
        /// </summary>
        /// <param name="isReminderEnabled">boolean, if the reminder is enabled or not.</param>
        /// <returns>translated string according to parameter.</returns>
        public static string TranslateTestWeightReminderMode(bool isReminderEnabled)
        {
            return LocalizationHelper.Translate(TranslationKeyTestWeightReminderMode(isReminderEnabled));
        }
        public static string TranslationKeyTestWeightReminderMode(bool isReminderEnabled)
        {
            if (!isReminderEnabled)
            {
                return "{SystemSettingsQualityViewContentTestWeightReminderModeOff}";
            }

            return "{SystemSettingsQualityViewContentTestWeightReminderModeOn}";
        }

        public static string TranslateIsDhcpEnabled(bool isDhcpEnabled)
        {
            return LocalizationHelper.Translate(TranslationKeyIsDhcpEnabled(isDhcpEnabled));
        }

        public static string TranslationKeyIsDhcpEnabled(bool isDhcpEnabled)
        {
            if (!isDhcpEnabled)
            {
                return "{SystemSettingsEthernetViewContentNetworkConfigurationManual}";
            }

            return "{SystemSettingsEthernetViewContentNetworkConfigurationDhcp}";
        }

        public static string TranslateLanguage(Language language)
        {
            return LocalizationHelper.Translate(TranslationKeyLanguage(language));
        }

        public static string TranslationKeyLanguage(Language language)
        {
            return "{GlobalLanguage" + language + "}";
        }

        public static string TranslateKeyboardLayoutIdentifier(string keyboardLayoutIdentifier)
        {
            return LocalizationHelper.Translate(TranslationKeyKeyboardLayoutIdentifier(keyboardLayoutIdentifier));
        }

        public static string TranslationKeyKeyboardLayoutIdentifier(string keyboardLayoutIdentifier)
        {
            if (String.IsNullOrEmpty(keyboardLayoutIdentifier))
            {
                // Rejects null and empty input before building the key, so no key ends in
                // "...KeyboardLayout}".
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Identifier cannot be null or empty!"));
            }

            return "{SystemSettingsRegionKeyboardLayout" + keyboardLayoutIdentifier + "}";
        }

        public static string TranslateTimeFormat(string identifier)
        {
            return LocalizationHelper.Translate(TranslationKeyTimeFormat(identifier));
        }

        public static string TranslationKeyTimeFormat(string identifier)
        {
            if (String.IsNullOrEmpty(identifier))
            {
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Identifier cannot be null or empty!"));
            }

            int index;
            // An identifier that is not among the AvailableTimeFormats known when the class was
            // initialized is rejected. A format added later at run time is not picked up.
            if (!TimeFormatResourceKeyMapping.TryGetValue(identifier, out index))
            {
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "The time format: {0} does not exist!", identifier));
            }

            return "{SystemSettingsRegionTimeFormat_" + index + "}";
        }

        public static string TranslateDateFormat(string identifier)
        {
            return LocalizationHelper.Translate(TranslationKeyDateFormat(identifier));
        }

        public static string TranslationKeyDateFormat(string identifier)
        {
            if (String.IsNullOrEmpty(identifier))
            {
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Identifier cannot be null or empty!"));
            }

            int index;
            // An identifier that is not in the date format mapping built at class initialization
            // ends in an exception rather than a fallback key.
            if (!DateFormatResourceKeyMapping.TryGetValue(identifier, out index))
            {
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "The date format: {0} does not exist!", identifier));
            }

            return "{SystemSettingsRegionDateFormat_" + index + "}";
        }

        public static string TranslationKeyMtSicsMode(MtSicsMode mode)
        {
            // NotActive shares the generic inactive key. Every other mode gets a service-mode key
            // built from its name.
            return mode == MtSicsMode.Inactive ? "{GlobalSettingInactive}" : "{SystemSettingsServicesViewContentMtSicsServiceMode" + mode + "}";
        }

        public static string TranslationKeyLabXMode(LabXMode mode)
        {
            return mode == LabXMode.Inactive ? "{GlobalSettingInactive}" : "{SystemSettingsServicesViewContentLabXServiceMode" + mode + "}";
        }

        public static string TranslateRobustStaticDetectionMode(bool isRobustStaticDetectionModeEnabled)
        {
            return LocalizationHelper.Translate(TranslationKeyRobustStaticDetectionMode(isRobustStaticDetectionModeEnabled));
        }

        public static string TranslationKeyRobustStaticDetectionMode(bool isRobustStaticDetectionModeEnabled)
        {
            return isRobustStaticDetectionModeEnabled ? "{SystemSettingsQualityContentViewElectrostaticDetectionUnstableEnvironment}" : "{SystemSettingsQualityContentViewElectrostaticDetectionStandardEnvironment}";
        }

        /// <summary>
        /// Translates the <see cref="FileServiceType" />.
        /// </summary>
        /// <param name="fileServiceType">
        /// The target.
        /// </param>
        /// <returns>
        /// Returns the translated string.
        /// </returns>
        public static string Translate(FileServiceType fileServiceType)
        {
            return TranslateEnum(fileServiceType);
        }

        /// <summary>
        /// Translates the <see cref="FileTransferType" />.
        /// </summary>
        /// <param name="fileTransferType">
        /// The target.
        /// </param>
        /// <returns>
        /// Returns the translated string.
        /// </returns>
        public static string Translate(FileTransferType fileTransferType)
        {
            return TranslateEnum(fileTransferType);
        }

        /// <summary>
        /// Gets the resource key of the AdjustmentType.
        /// </summary>
        /// <param name="adjustmentType">
        /// The AdjustmentType.
        /// </param>
        /// <returns>
        /// Returns the resource key.
        /// </returns>
        public static string Translate(AdjustmentType adjustmentType)
        {
            // Unlike the other Translate overloads, this returns the resource key, not the
            // translated text.
            return "{AdjustmentTypeName" + adjustmentType + "}";
        }

        /// <summary>
        /// Translates the AdjustmentTrigger.
        /// </summary>
        /// <param name="adjustmentTrigger">
        /// The AdjustmentTrigger.
        /// </param>
        /// <returns>
        /// Returns the translated string.
        /// </returns>
        public static string Translate(AdjustmentTrigger adjustmentTrigger)
        {
            return TranslateEnum(adjustmentTrigger);
        }
        #endregion
        #region Fields
        /// <summary>
        /// Built once, when the class is first used. Each format from AvailableDateFormats gets its
        /// position counting from 1, so the first format maps to key
        /// "{SystemSettingsRegionDateFormat_1}". Reordering or inserting formats in that list
        /// shifts every later resource key. A duplicate format makes Dictionary.Add throw during
        /// type initialization, after which every member of this class fails.
        /// </summary>
        private static readonly Dictionary<string, int> DateFormatResourceKeyMapping = InitializeDateFormats();

        /// <summary>
        /// Same rule as the date mapping: the position in AvailableTimeFormats, counting from 1,
        /// becomes the suffix of "{SystemSettingsRegionTimeFormat_n}". The list order is therefore
        /// part of the resource key contract.
        /// </summary>
        private static readonly Dictionary<string, int> TimeFormatResourceKeyMapping = InitializeTimeFormats();

        /// <summary>
        /// The placeholders take the enum type name and then the value name. Callers add the
        /// surrounding braces, so the field has none.
        /// </summary>
        public static readonly string EnumFormatString = "Global" + "{0}" + "{1}";

        public static readonly string StripPrintoutEnumFormatString = "StripPrintout" + "{0}" + "{1}";

        public static readonly string LabelPrintoutEnumFormatString = "LabelPrintout" + "{0}" + "{1}";
        #endregion
    }
}
