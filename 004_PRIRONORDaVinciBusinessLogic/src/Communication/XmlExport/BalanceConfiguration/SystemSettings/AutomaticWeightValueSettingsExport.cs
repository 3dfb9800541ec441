/*
 * Builds the auto weight output settings group of the balance configuration export from the single
 * automatic weight value adapter held by the balance settings adapter. CreateGroup first checks
 * that exactly one such adapter exists. It then derives a few booleans from the adapter's mode and
 * target flags and passes them to the Items. The output mode row gets no flag, the target row
 * depends on protocol mode, the HID rows on HID output, the SICS rows on SICS output, and the last
 * two rows on continuous mode. Field length rows add a further condition on their own indicator or
 * unit setting.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.SystemSettings
{
	public static class AutomaticWeightValueSettingsExport
	{
		public static Group CreateGroup(BalanceSettingsReportDataAdapter balanceSettingsReportDataAdapter)
		{
			// Count() walks the whole adapter sequence, and both zero adapters and two or more
			// throw here. An empty balance setting therefore fails with this ArgumentException
			// rather than at First() below.
			if (balanceSettingsReportDataAdapter.AutomaticWeightValueReportDataAdapters.Count() != 1)
			{
				throw new ArgumentException("Expected only one usb HID report data adapter");
			}

			// Because the check above passed, First() always finds an element. Despite the
			// variable name, this same adapter also supplies the SICS and continuous mode values
			// below.
			var usbHidReportDataAdapter = balanceSettingsReportDataAdapter.AutomaticWeightValueReportDataAdapters.First();
			// HID output needs both protocol output mode and the HID target. Example: protocol
			// mode on with the HID target off gives false, so every HID row, field lengths
			// included, receives false.
			var isUsbHidOutput = usbHidReportDataAdapter.IsProtocolOutputModeActive && usbHidReportDataAdapter.IsHidTargetActive;
			// Field length flags nest one level deeper. The net indicator length flag is true only
			// when HID output is true and the HID net indicator is active, and the unit length
			// flag below follows the same pattern with the unit setting.
			var isUsbHidNetIndicatorEnabled = isUsbHidOutput && usbHidReportDataAdapter.IsHidNetIndicatorActive;
			var isUsbHidUnitEnabled = isUsbHidOutput && usbHidReportDataAdapter.IsHidUnitActive;

			// The SICS flags mirror the HID ones but use the custom MtSics target flag and the
			// SICS indicator and unit settings. Protocol output mode is required here as well.
			var isSicsOutput = usbHidReportDataAdapter.IsProtocolOutputModeActive && usbHidReportDataAdapter.IsCustomMtSicsTargetActive;
			var isSicsNetIndicatorEnabled = isSicsOutput && usbHidReportDataAdapter.IsSicsNetIndicatorActive;
			var isSicsUnitEnabled = isSicsOutput && usbHidReportDataAdapter.IsSicsUnitActive;

			// The SICS rows reuse the same item keys as the HID rows and differ only in label,
			// value and flag. The two continuous mode rows depend only on
			// IsContinuousOutputModeActive, not on the protocol mode or target flags.
			return new Group("AutoWeightOutputSettings", "{StripPrintoutUsbHidSettingsHeader}")
			{
				ActiveItems = new List<Item>
				{
					new Item("AutoWeightOutputMode", "{StripPrintoutAutomaticWeightValueOutputModeLabel}", usbHidReportDataAdapter.OutputMode),
					new Item("AutoWeightOutputTarget", "{StripPrintoutUsbHidSettingsResultTransferTarget}", usbHidReportDataAdapter.Target, usbHidReportDataAdapter.IsProtocolOutputModeActive),
					new Item("AutoWeightOutputResultId1", "{StripPrintoutUsbHidSettingIsHidResultId1Enabled}", usbHidReportDataAdapter.HidResultId1, isUsbHidOutput),
					new Item("AutoWeightOutputResultId2", "{StripPrintoutUsbHidSettingIsHidResultId2Enabled}", usbHidReportDataAdapter.HidResultId2, isUsbHidOutput),
					new Item("AutoWeightOutputDate", "{StripPrintoutUsbHidSettingIsHidDateEnabled}", usbHidReportDataAdapter.HidDate, isUsbHidOutput),
					new Item("AutoWeightOutputTime", "{StripPrintoutUsbHidSettingIsHidTimeEnabled}", usbHidReportDataAdapter.HidTime, isUsbHidOutput),
					new Item("AutoWeightOutputNetIndicator", "{StripPrintoutUsbHidSettingIsNetIndicatorEnabled}", usbHidReportDataAdapter.HidNetIndicator, isUsbHidOutput),
					new Item("AutoWeightOutputNetIndicatorFieldLength", "{StripPrintoutUsbHidSettingNetIndicatorFieldLength}", usbHidReportDataAdapter.HidNetIndicatorFieldLength, isUsbHidNetIndicatorEnabled),
					new Item("AutoWeightOutputWeightFieldLength", "{StripPrintoutUsbHidSettingWeightValueFieldLength}", usbHidReportDataAdapter.HidWeightFieldLength, isUsbHidOutput),
					new Item("AutoWeightOutputSign", "{StripPrintoutUsbHidSettingIsPlusSignEnabled}", usbHidReportDataAdapter.HidSign, isUsbHidOutput),
					new Item("AutoWeightOutputSignPosition", "{StripPrintoutUsbHidSettingIsSignPositionDetached}", usbHidReportDataAdapter.HidSignPosition, isUsbHidOutput),
					new Item("AutoWeightOutputDecimalDelimiter", "{StripPrintoutUsbHidSettingDecimalDelimiter}", usbHidReportDataAdapter.HidDecimalDelimiter, isUsbHidOutput),
					new Item("AutoWeightOutputUnit", "{StripPrintoutUsbHidSettingIsUnitFieldEnabledValue}", usbHidReportDataAdapter.HidUnit, isUsbHidOutput),
					new Item("AutoWeightOutputUnitFieldLength", "{StripPrintoutUsbHidSettingUnitFieldLength}", usbHidReportDataAdapter.HidUnitFieldLength, isUsbHidUnitEnabled),
					new Item("AutoWeightOutputFieldDelimiter", "{StripPrintoutUsbHidSettingFieldDelimiter}", usbHidReportDataAdapter.HidFieldDelimiter, isUsbHidOutput),
					new Item("AutoWeightOutputEndOfLineCharacter", "{StripPrintoutUsbHidSettingEndOfLineCharacter}", usbHidReportDataAdapter.HidEndOfLineCharacter, isUsbHidOutput),

					new Item("AutoWeightOutputNetIndicator", "{StripPrintoutSicsSettingIsNetIndicatorEnabled}", usbHidReportDataAdapter.SicsNetIndicator, isSicsOutput),
					new Item("AutoWeightOutputNetIndicatorFieldLength", "{StripPrintoutSicsSettingNetIndicatorFieldLength}", usbHidReportDataAdapter.SicsNetIndicatorFieldLength, isSicsNetIndicatorEnabled),
					new Item("AutoWeightOutputWeightFieldLength", "{StripPrintoutSicsSettingWeightValueFieldLength}", usbHidReportDataAdapter.SicsWeightFieldLength, isSicsOutput),
					new Item("AutoWeightOutputSign", "{StripPrintoutSicsSettingIsPlusSignEnabled}", usbHidReportDataAdapter.SicsSign, isSicsOutput),
					new Item("AutoWeightOutputSignPosition", "{StripPrintoutSicsSettingIsSignPositionDetached}", usbHidReportDataAdapter.SicsSignPosition, isSicsOutput),
					new Item("AutoWeightOutputDecimalDelimiter", "{StripPrintoutSicsSettingDecimalDelimiter}", usbHidReportDataAdapter.SicsDecimalDelimiter, isSicsOutput),
					new Item("AutoWeightOutputUnit", "{StripPrintoutSicsSettingIsUnitFieldEnabledValue}", usbHidReportDataAdapter.SicsUnit, isSicsOutput),
					new Item("AutoWeightOutputUnitFieldLength", "{StripPrintoutSicsSettingUnitFieldLength}", usbHidReportDataAdapter.SicsUnitFieldLength, isSicsUnitEnabled),

					new Item("ContinuousWeightUpdatesPerSecond", "{StripPrintoutContinuousModeUpdatesPerSecondLabel}", usbHidReportDataAdapter.ContinuousModeUpdatesPerSecond, usbHidReportDataAdapter.IsContinuousOutputModeActive),
					new Item("ContinuousWeightOutputFormat", "{StripPrintoutContinuousWeightOutputFormatLabel}", usbHidReportDataAdapter.ContinuousModeOutputFormat, usbHidReportDataAdapter.IsContinuousOutputModeActive),
				}
			};

		}

	}
}
