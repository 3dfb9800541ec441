/*
 * Takes a one-time snapshot of the communication settings that control automatic weight value
 * output, covering the output mode, continuous mode, transfer target, USB HID fields and SICS
 * fields. Numeric lengths and rates are stored as invariant-culture strings. Boolean flags become
 * localized option texts or active/inactive texts. Enum-like values are kept as they are. Clone
 * uses a private copy constructor to produce an independent copy with the same values, so an
 * edited copy can be kept apart from the snapshot.
 */
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.Gui.Screens.Settings
{
    internal class AutomaticWeightValueSettings : ISettingsDataObject
    {
        /// <summary>
        /// Every value is read from SystemSettings.Communication once here; later changes to the
        /// system settings are not reflected in an existing instance.
        /// </summary>
        public AutomaticWeightValueSettings()
        {
            OutputMode = SystemSettings.Communication.AutomaticWeightValueOutputMode;
            // Formatted with the invariant culture, so the text does not depend on the current UI
            // culture's number formatting.
            ContinuousModeUpdatesPerSecond = SystemSettings.Communication.ContinuousModeUpdatesPerSecond.ToString(CultureInfo.InvariantCulture);
            ContinuousModeFormat = SystemSettings.Communication.ContinuousModeOutputFormat;

            Target = SystemSettings.Communication.ResultTransferTarget;

            HidWeightFieldLength = SystemSettings.Communication.UsbHidWeightValueFieldLength.ToString(CultureInfo.InvariantCulture);
            // The flag picks one of two translated texts: true gives the "for all values" option
            // and false gives the "for negative values" option, so the property holds display text
            // rather than a boolean.
            HidSign = SystemSettings.Communication.UsbHidIsPlusSignEnabled ? LocalizationHelper.Translate("{SystemSettingsUsbHidSignOptionForAllValues}") : LocalizationHelper.Translate("{SystemSettingsUsbHidSignOptionForNegativeValues}");
            // True (detached) maps to the "left of weight field" text and false to the "left of
            // weight digits" text.
            HidSignPosition = SystemSettings.Communication.UsbHidIsSignPositionDetached ? LocalizationHelper.Translate("{SystemSettingsUsbHidSignPositionOptionLeftOfWeightField}") : LocalizationHelper.Translate("{SystemSettingsUsbHidSignPositionOptionLeftOfWeightDigits}");
            // Delimiter and character values are copied unchanged, without translation.
            HidDecimalDelimiter = SystemSettings.Communication.UsbHidDecimalDelimiter;
            // Each on/off flag goes through ValueTranslator.TranslateActiveInactive to get its
            // display text.
            HidNetIndicator = ValueTranslator.TranslateActiveInactive(SystemSettings.Communication.UsbHidIsNetIndicatorEnabled);
            HidNetIndicatorFieldLength = SystemSettings.Communication.UsbHidNetIndicatorFieldLength.ToString(CultureInfo.InvariantCulture);
            HidUnit = ValueTranslator.TranslateActiveInactive(SystemSettings.Communication.UsbHidIsUnitFieldEnabled);
            HidUnitFieldLength = SystemSettings.Communication.UsbHidUnitFieldLength.ToString(CultureInfo.InvariantCulture);
            HidResultId1 = ValueTranslator.TranslateActiveInactive(SystemSettings.Communication.UsbHidIsResultId1Enabled);
            HidResultId2 = ValueTranslator.TranslateActiveInactive(SystemSettings.Communication.UsbHidIsResultId2Enabled);
            HidDate = ValueTranslator.TranslateActiveInactive(SystemSettings.Communication.UsbHidIsDateEnabled);
            HidTime = ValueTranslator.TranslateActiveInactive(SystemSettings.Communication.UsbHidIsTimeEnabled);
            HidFieldDelimiter = SystemSettings.Communication.UsbHidFieldDelimiter;

            HidEndOfLineCharacter = SystemSettings.Communication.UsbHidEndOfLineCharacter;
            SicsWeightFieldLength = SystemSettings.Communication.SicsWeightFieldLength.ToString(CultureInfo.InvariantCulture);
            // The SICS fields follow the same mapping as the HID ones but use their own
            // localization keys.
            SicsSign = SystemSettings.Communication.SicsIsPlusSignEnabled ? LocalizationHelper.Translate("{SystemSettingsCustomMtSicsSignOptionForAllValues}") : LocalizationHelper.Translate("{SystemSettingsCustomMtSicsSignOptionForNegativeValues}");

            SicsSignPosition = SystemSettings.Communication.SicsIsSignPositionDetached ? LocalizationHelper.Translate("{SystemSettingsCustomMtSicsSignPositionOptionLeftOfWeightField}") : LocalizationHelper.Translate("{SystemSettingsCustomMtSicsSignPositionOptionLeftOfWeightDigits}");
            SicsDecimalDelimiter = SystemSettings.Communication.SicsDecimalDelimiter;
            SicsNetIndicator = ValueTranslator.TranslateActiveInactive(SystemSettings.Communication.SicsIsNetIndicatorEnabled);
            SicsNetIndicatorFieldLength = SystemSettings.Communication.SicsNetIndicatorFieldLength.ToString(CultureInfo.InvariantCulture);
            SicsUnit = ValueTranslator.TranslateActiveInactive(SystemSettings.Communication.SicsIsUnitFieldEnabled);
            SicsUnitFieldLength = SystemSettings.Communication.SicsUnitFieldLength.ToString(CultureInfo.InvariantCulture);
        }
        
        /// <summary>
        /// Copies every property one by one; a property added to the class must also be copied
        /// here, or clones will leave it at its default.
        /// </summary>
        private AutomaticWeightValueSettings(AutomaticWeightValueSettings original)
        {
            OutputMode = original.OutputMode;
            ContinuousModeUpdatesPerSecond = original.ContinuousModeUpdatesPerSecond;
            ContinuousModeFormat = original.ContinuousModeFormat;

            Target = original.Target;

            HidWeightFieldLength = original.HidWeightFieldLength;
            HidSign = original.HidSign;
            HidSignPosition = original.HidSignPosition;
            HidDecimalDelimiter = original.HidDecimalDelimiter;
            HidNetIndicator = original.HidNetIndicator;
            HidNetIndicatorFieldLength = original.HidNetIndicatorFieldLength;
            HidUnit = original.HidUnit;
            HidUnitFieldLength = original.HidUnitFieldLength;
            HidResultId1 = original.HidResultId1;
            HidResultId2 = original.HidResultId2;
            HidDate = original.HidDate;
            HidTime = original.HidTime;
            HidFieldDelimiter = original.HidFieldDelimiter;

            HidEndOfLineCharacter = original.HidEndOfLineCharacter;
            SicsWeightFieldLength = original.SicsWeightFieldLength;
            SicsSign = original.SicsSign;
            SicsSignPosition = original.SicsSignPosition;
            SicsDecimalDelimiter = original.SicsDecimalDelimiter;
            SicsNetIndicator = original.SicsNetIndicator;
            SicsNetIndicatorFieldLength = original.SicsNetIndicatorFieldLength;
            SicsUnit = original.SicsUnit;
            SicsUnitFieldLength = original.SicsUnitFieldLength;
        }

        /// <summary>
        /// Returns the interface type, so callers need a cast to reach the typed properties.
        /// </summary>
        public ISettingsDataObject Clone()
        {
            return new AutomaticWeightValueSettings(this);
        }

        /// <summary>
        /// Plain settable properties; no validation or parsing happens in this class.
        /// </summary>
        public AutomaticWeightValueOutputMode OutputMode { get; set; }
        public string ContinuousModeUpdatesPerSecond { get; set; }
        public ContinuousModeOutputFormat ContinuousModeFormat { get; set; }

        public ResultTransferTarget Target { get; set; }

        /// <summary>
        /// Field lengths are kept as text; turning them back into numbers is left to whoever reads
        /// them.
        /// </summary>
        public string HidWeightFieldLength { get; set; }
        /// <summary>
        /// Holds translated text, so it can only be compared with text produced from the same
        /// localization keys.
        /// </summary>
        public string HidSign { get; set; }
        public string HidSignPosition { get; set; }
        public HidSpecialCharacter HidDecimalDelimiter { get; set; }
        public string HidNetIndicator { get; set; }
        public string HidNetIndicatorFieldLength { get; set; }
        public string HidUnit { get; set; }
        public string HidUnitFieldLength { get; set; }
        public string HidResultId1 { get; set; }
        public string HidResultId2 { get; set; }
        public string HidDate { get; set; }
        public string HidTime { get; set; }
        public HidSpecialCharacter HidFieldDelimiter { get; set; }
        public HidSpecialCharacter HidEndOfLineCharacter { get; set; }
        public string SicsWeightFieldLength { get; set; }
        public string SicsSign { get; set; }
        public string SicsSignPosition { get; set; }
        /// <summary>
        /// The SICS decimal delimiter uses the same HidSpecialCharacter type as the HID delimiters.
        /// </summary>
        public HidSpecialCharacter SicsDecimalDelimiter { get; set; }
        public string SicsNetIndicator { get; set; }
        public string SicsNetIndicatorFieldLength { get; set; }
        public string SicsUnit { get; set; }
        public string SicsUnitFieldLength { get; set; }
    }
}
