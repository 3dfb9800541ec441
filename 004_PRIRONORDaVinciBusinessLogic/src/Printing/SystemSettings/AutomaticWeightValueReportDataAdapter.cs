/*
 * Reads the communication settings and presents each one the automatic weight value report needs,
 * either as printable text or as a bool that decides whether a group of lines appears. The
 * constructor stores SystemSettings.Communication once. Every property is then computed from that
 * stored object on each access, with nothing cached. Numbers are formatted with the invariant
 * culture, while enums and flags go through Translate or LocalizationHelper.
 */
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
	using SystemSettings = PRIRONOR.DaVinci.BusinessLogic.Settings.SystemSettings;

	public class AutomaticWeightValueReportDataAdapter : ReportDataAdapter
	{
		/// <summary>
		/// Captures the settings object here; if SystemSettings.Communication later returns a
		/// different object, this adapter keeps reading the one it got.
		/// </summary>
		public AutomaticWeightValueReportDataAdapter()
		{
			CommunicationSettings = SystemSettings.Communication;
		}

		private ICommunicationSettings CommunicationSettings { get; set; }

		#region Result Transfer

		#region Automatic Result Output

		/// <summary>
		/// At most one of this and IsContinuousOutputModeActive is true; any other output mode
		/// makes both false, which leaves only the mode line in the report.
		/// </summary>
		public bool IsProtocolOutputModeActive => CommunicationSettings.AutomaticWeightValueOutputMode == AutomaticWeightValueOutputMode.Protocol;

		public bool IsContinuousOutputModeActive => CommunicationSettings.AutomaticWeightValueOutputMode == AutomaticWeightValueOutputMode.Continuous;

		public string OutputMode => CommunicationSettings.AutomaticWeightValueOutputMode.Translate();

		/// <summary>
		/// The invariant culture keeps the digits the same whatever the UI culture, so a rate of 10
		/// prints as "10".
		/// </summary>
		public string ContinuousModeUpdatesPerSecond => CommunicationSettings.ContinuousModeUpdatesPerSecond.ToString(CultureInfo.InvariantCulture);

		public string ContinuousModeOutputFormat => CommunicationSettings.ContinuousModeOutputFormat.Translate();

		#endregion

		#region Target

		public string Target => CommunicationSettings.ResultTransferTarget.Translate();

		/// <summary>
		/// Both counts as HID, so the HID field block prints for both UsbHid and Both. Both does
		/// not show the PRIRONOR-SICS block, because that block needs MtSicsCustom exactly.
		/// </summary>
		public bool IsHidTargetActive => CommunicationSettings.ResultTransferTarget == ResultTransferTarget.Hid || CommunicationSettings.ResultTransferTarget == ResultTransferTarget.Both;

		/// <summary>
		/// Compared with MtSicsCustom exactly, so Both and Hid leave this false.
		/// </summary>
		public bool IsCustomMtSicsTargetActive => CommunicationSettings.ResultTransferTarget == ResultTransferTarget.MtSicsCustom;

		#endregion

		#region HID Target

		public string HidWeightFieldLength => CommunicationSettings.UsbHidWeightValueFieldLength.ToString(CultureInfo.InvariantCulture);

		/// <summary>
		/// Translates one of two descriptive keys instead of the bool itself, so the printout says
		/// whether the sign shows for all values or only for negative ones.
		/// </summary>
		public string HidSign => LocalizationHelper.Translate(CommunicationSettings.UsbHidIsPlusSignEnabled ? "{StripPrintoutUsbHidSettingSignForAllValues}" : "{StripPrintoutUsbHidSettingSignForNegativeValuesOnly}");

		public string HidSignPosition => LocalizationHelper.Translate(CommunicationSettings.UsbHidIsSignPositionDetached ? "{StripPrintoutUsbHidSettingSignLeftOfWeightField}" : "{StripPrintoutUsbHidSettingSignLeftOfWeightDigits}");

		public string HidDecimalDelimiter => CommunicationSettings.UsbHidDecimalDelimiter.Translate();

		public string HidNetIndicator => CommunicationSettings.UsbHidIsNetIndicatorEnabled.Translate();

		/// <summary>
		/// Same flag as HidNetIndicator, kept as a bool so the report can gate the field length
		/// line on it, while HidNetIndicator carries the translated text.
		/// </summary>
		public bool IsHidNetIndicatorActive => CommunicationSettings.UsbHidIsNetIndicatorEnabled;

		public string HidNetIndicatorFieldLength => CommunicationSettings.UsbHidNetIndicatorFieldLength.ToString(CultureInfo.InvariantCulture);

		public string HidUnit => CommunicationSettings.UsbHidIsUnitFieldEnabled.Translate();

		public bool IsHidUnitActive => CommunicationSettings.UsbHidIsUnitFieldEnabled;

		public string HidUnitFieldLength => CommunicationSettings.UsbHidUnitFieldLength.ToString(CultureInfo.InvariantCulture);

		public string HidResultId1 => CommunicationSettings.UsbHidIsResultId1Enabled.Translate();

		public string HidResultId2 => CommunicationSettings.UsbHidIsResultId2Enabled.Translate();

		public string HidDate => CommunicationSettings.UsbHidIsDateEnabled.Translate();

		public string HidTime => CommunicationSettings.UsbHidIsTimeEnabled.Translate();

		public string HidFieldDelimiter => CommunicationSettings.UsbHidFieldDelimiter.Translate();

		public string HidEndOfLineCharacter => CommunicationSettings.UsbHidEndOfLineCharacter.Translate();

		#endregion

		#region sICS Target

		/// <summary>
		/// The SICS properties mirror the HID ones but read their own settings, so the two targets'
		/// formats print independently of each other.
		/// </summary>
		public string SicsWeightFieldLength => CommunicationSettings.SicsWeightFieldLength.ToString(CultureInfo.InvariantCulture);

		public string SicsSign => LocalizationHelper.Translate(CommunicationSettings.SicsIsPlusSignEnabled ? "{StripPrintoutSicsSettingSignForAllValues}" : "{StripPrintoutSicsSettingSignForNegativeValuesOnly}");

		public string SicsSignPosition => LocalizationHelper.Translate(CommunicationSettings.SicsIsSignPositionDetached ? "{StripPrintoutSicsSettingSignLeftOfWeightField}" : "{StripPrintoutSicsSettingSignLeftOfWeightDigits}");

		public string SicsDecimalDelimiter => CommunicationSettings.SicsDecimalDelimiter.Translate();

		public string SicsNetIndicator => CommunicationSettings.SicsIsNetIndicatorEnabled.Translate();

		public bool IsSicsNetIndicatorActive => CommunicationSettings.SicsIsNetIndicatorEnabled;

		public string SicsNetIndicatorFieldLength => CommunicationSettings.SicsNetIndicatorFieldLength.ToString(CultureInfo.InvariantCulture);

		public string SicsUnit => CommunicationSettings.SicsIsUnitFieldEnabled.Translate();

		public bool IsSicsUnitActive => CommunicationSettings.SicsIsUnitFieldEnabled;

		public string SicsUnitFieldLength => CommunicationSettings.SicsUnitFieldLength.ToString(CultureInfo.InvariantCulture);

		#endregion

		#endregion
	}
}
