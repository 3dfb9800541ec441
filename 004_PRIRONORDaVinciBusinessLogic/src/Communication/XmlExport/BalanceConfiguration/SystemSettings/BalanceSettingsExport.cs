/*
 * Assembles the balance settings section of the configuration export as one Group whose child
 * groups appear in a fixed order: door automation, weights and quality, automatic weight output,
 * the tolerance profile groups, regional options, display and sound, and general settings.
 * CreateGroup requires exactly one balance settings adapter from the system settings adapter and
 * hands it to the automatic weight and tolerance profile exports. The quality, region, display and
 * general adapters are created fresh here. Exceptions thrown by the helpers, such as the adapter
 * count check in the automatic weight export, pass through to the caller.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.SystemSettings
{

	public static class BalanceSettingsExport
	{
		/// <summary>
		/// Returns the header group with its child list attached at the end, so nothing is assigned
		/// to the header group until every child has been built.
		/// </summary>
		public static Group CreateGroup(SystemSettingsReportDataAdapter systemSettingsReportDataAdapter, IStaticDetectionService readOnlyStaticDetectionService)
		{
			// Zero or several balance settings adapters throw ArgumentException before any child
			// group or helper adapter is created.
			if (systemSettingsReportDataAdapter.BalanceSettingsReportDataAdapters.Count() != 1)
			{
				throw new ArgumentException("Expected only one balance settings report data adapter");
			}
			var balanceSettingsReportDataAdapter = systemSettingsReportDataAdapter.BalanceSettingsReportDataAdapters.First();
			// Only the quality adapter is given the static detection service. The other three take
			// no arguments, so nothing from the balance settings adapter selected above reaches
			// them.
			var balanceSettingsQualityReportDataAdapter = new BalanceSettingsQualityReportDataAdapter(readOnlyStaticDetectionService);
			var balanceSettingsRegionReportDataAdapter = new BalanceSettingsRegionReportDataAdapter();
			var balanceSettingsDisplaySoundReportDataAdapter = new BalanceSettingsDisplaySoundReportDataAdapter();
			var balanceSettingsGeneralReportDataAdapter = new BalanceSettingsGeneralReportDataAdapter();

			var group = new Group("BalanceSettingsHeader", "{StripPrintoutBalanceSettingsHeader}");

			// The first three children are fixed in this initializer. The door automation export
			// returns a Group(false) when no doors are available, so the list still holds a group
			// in first position. Rows with a fourth argument take their flag from the quality
			// adapter; for example, the calibration lead time row takes
			// IsCalibrationReminderEnabled while the enabled row itself has none.
			var activeGroups = new List<Group>
			{
				// 2.4.1 Door Automation Settings
				DoorAutomationConfigurationExport.CreateDoorAutomationGroup(),
				// 2.4.2 Weights & quality
				new Group("WeightsQualityHeader", "{StripPrintoutWeightsQualityHeader}")
				{
					ActiveItems = new List<Item>
					{
						new Item("LevelMode", "{StripPrintoutBalanceSettingsLevelingWarning}",
							balanceSettingsQualityReportDataAdapter.LevelingWarning),
						new Item("ElectrostaticDetectionMode", "{StripPrintoutBalanceSettingsElectrostaticDetection}",
							balanceSettingsQualityReportDataAdapter.ElectrostaticDetectionMode,
							balanceSettingsQualityReportDataAdapter.IsElectrostaticDetectionAvailable),
						new Item("GwpApprovedModeEnabled", "{StripPrintoutBalanceSettingsGwpApprovedModeEnabled}",
							balanceSettingsQualityReportDataAdapter.GwpApprovedModeEnabled),
						new Item("AuditTrailEnabled", "{StripPrintoutBalanceSettingsAuditTrailEnabled}",
							balanceSettingsQualityReportDataAdapter.AuditTrailEnabled,
							balanceSettingsQualityReportDataAdapter.AuditTrailAvailable),
						new Item("CalibrationReminderEnabled", "{StripPrintoutBalanceSettingsCalibrationReminderEnabled}",
							balanceSettingsQualityReportDataAdapter.CalibrationReminderEnabled),
						new Item("CalibrationReminderLeadTime", "{StripPrintoutBalanceSettingsCalibrationReminderLeadTime}",
							balanceSettingsQualityReportDataAdapter.CalibrationReminderLeadTime,
							balanceSettingsQualityReportDataAdapter.IsCalibrationReminderEnabled),
						new Item("CalibrationExpiryAction", "{StripPrintoutBalanceSettingsCalibrationExpiryAction}",
							balanceSettingsQualityReportDataAdapter.CalibrationExpiryAction),
						new Item("CalibrationExpiryBlockingDeadline", "{StripPrintoutBalanceSettingsCalibrationExpiryBlockingDeadline}",
							balanceSettingsQualityReportDataAdapter.CalibrationExpiryBlockingDeadline,
							balanceSettingsQualityReportDataAdapter.IsCalibrationExpiryActionBlocking),
						new Item("TestWeightReminderEnabled", "{StripPrintoutBalanceSettingsTestWeightReminderEnabled}",
							balanceSettingsQualityReportDataAdapter.TestWeightReminderEnabled),
						new Item("TestWeightReminderLeadTime", "{StripPrintoutBalanceSettingsTestWeightReminderLeadTime}",
							balanceSettingsQualityReportDataAdapter.TestWeightReminderLeadTime,
							balanceSettingsQualityReportDataAdapter.IsTestWeightReminderEnabled),
						new Item("ServiceReminderEnabled", "{StripPrintoutBalanceSettingsServiceReminderEnabled}",
							balanceSettingsQualityReportDataAdapter.ServiceReminderEnabled),
						new Item("ServiceReminderLeadTime", "{StripPrintoutBalanceSettingsServiceReminderLeadTime}",
							balanceSettingsQualityReportDataAdapter.ServiceReminderLeadTime,
							balanceSettingsQualityReportDataAdapter.IsServiceReminderEnabled)
					},
					ActiveGroups = new List<Group>
					{
						new Group("AlibiMemoryHeader","{StripPrintoutAlibiMemoryHeader}", balanceSettingsReportDataAdapter.IsAlibiMemorySupported)
						{
							// The alibi group carries IsAlibiMemorySupported as its own flag.
							// Inside it, the enabled row shows IsAlibiMemoryEnabledState, while
							// the retention period row is tied to the separate
							// IsAlibiMemoryEnabled.
							ActiveItems = new List<Item>
							{
								new Item("AlibiMemoryEnabled", "{StripPrintoutAlibiMemoryEnabled}", balanceSettingsReportDataAdapter.IsAlibiMemoryEnabledState),
								new Item("AlibiMemoryRetentionPeriod", "{StripPrintoutAlibiMemoryRetentionPeriod}", balanceSettingsReportDataAdapter.AlibiMemoryRetentionPeriodInDays, balanceSettingsReportDataAdapter.IsAlibiMemoryEnabled)
							}
						}
					}
				},
				// 2.4.3 USB-HID settings
				AutomaticWeightValueSettingsExport.CreateGroup(balanceSettingsReportDataAdapter)
				// 2.4.4 Tolerance settings
			};
			// Tolerance profiles may yield several groups, so they are appended with AddRange
			// after the collection initializer. They land after the automatic weight group and
			// before the regional group.
			activeGroups.AddRange(ToleranceProfileExport.CreateGroups(balanceSettingsReportDataAdapter));

			activeGroups.Add(
				// 2.4.5 Regional option
				new Group("RegionalOptionHeader", "{StripPrintoutRegionalOptionHeader}")
				{
					ActiveItems = new List<Item>
					{
						new Item("BalanceSettingsCurrentDate", "{StripPrintoutBalanceSettingsCurrentDate}", balanceSettingsRegionReportDataAdapter.CurrentDate),
						new Item("BalanceSettingsCurrentTime", "{StripPrintoutBalanceSettingsCurrentTime}", balanceSettingsRegionReportDataAdapter.CurrentTime),
						new Item("BalanceSettingsLanguage", "{StripPrintoutBalanceSettingsLanguage}", balanceSettingsRegionReportDataAdapter.UserOrSystemLanguage),
						new Item("BalanceSettingsTimeZone", "{StripPrintoutBalanceSettingsTimeZone}", balanceSettingsRegionReportDataAdapter.TimeZone),
						new Item("BalanceSettingsDateFormatLabel", "{StripPrintoutBalanceSettingsDateFormatLabel}", balanceSettingsRegionReportDataAdapter.DateFormat),
						new Item("BalanceSettingsTimeFormatLabel", "{StripPrintoutBalanceSettingsTimeFormatLabel}", balanceSettingsRegionReportDataAdapter.TimeFormat),
						new Item("BalanceSettingsKeyboardLayout", "{StripPrintoutBalanceSettingsKeyboardLayout}", balanceSettingsRegionReportDataAdapter.KeyboardLayout)
					},
					ActiveGroups = new List<Group>
					{
						new Group("SystemDefaultsHeader", "{StripPrintoutSystemDefaultsHeader}")
						{
							// The top level language row shows UserOrSystemLanguage, while this
							// system defaults child reuses the same key BalanceSettingsLanguage
							// with the plain Language value.
							ActiveItems = new List<Item>
							{
								new Item("BalanceSettingsLanguage", "{StripPrintoutBalanceSettingsLanguage}", balanceSettingsRegionReportDataAdapter.Language)
							}
						}
					}
				});

			// Display and sound rows carry no condition argument, unlike most rows in the sections
			// above.
			activeGroups.Add(
				// 2.4.6 Display & sound
				new Group("DisplaySoundHeader", "{StripPrintoutDisplaySoundHeader}")
				{
					ActiveItems = new List<Item>
					{
						new Item("BalanceSettingsDisplayBrightness", "{StripPrintoutBalanceSettingsDisplayBrightness}", balanceSettingsDisplaySoundReportDataAdapter.DisplayBrightness),
						new Item("BalanceSettingsSoundVolume", "{StripPrintoutBalanceSettingsSoundVolume}", balanceSettingsDisplaySoundReportDataAdapter.SoundVolume),
						new Item("BalanceSettingsPlaySoundOnKeyPress", "{StripPrintoutBalanceSettingsPlaySoundOnKeyPress}", balanceSettingsDisplaySoundReportDataAdapter.PlaySoundOnKeyPress),
						new Item("BalanceSettingsPlaySoundOnInfo", "{StripPrintoutBalanceSettingsPlaySoundOnInfo}", balanceSettingsDisplaySoundReportDataAdapter.PlaySoundOnInfo),
						new Item("BalanceSettingsPlaySoundOnWarning", "{StripPrintoutBalanceSettingsPlaySoundOnWarning}", balanceSettingsDisplaySoundReportDataAdapter.PlaySoundOnWarning),
						new Item("BalanceSettingsPlaySoundOnError", "{StripPrintoutBalanceSettingsPlaySoundOnError}", balanceSettingsDisplaySoundReportDataAdapter.PlaySoundOnError),
						new Item("BalanceSettingsStatusLightMode", "{StripPrintoutBalanceSettingsStatusLightMode}", balanceSettingsDisplaySoundReportDataAdapter.StatusLightMode),
						new Item("BalanceSettingsStatusLightBrightness", "{StripPrintoutBalanceSettingsStatusLightBrightness}", balanceSettingsDisplaySoundReportDataAdapter.StatusLightBrightness)
					}
				});

			// 2.4.7 General
			activeGroups.Add(new Group("GeneralHeader", "{StripPrintoutGeneralHeader}")
			{
				ActiveItems = new List<Item>
				{
					new Item("BalanceSettingsBalanceId", "{StripPrintoutBalanceSettingsBalanceId}", ReportDataAdapter.BalanceId),
					new Item("BalanceSettingsStandbyEnabled", "{StripPrintoutBalanceSettingsStandbyEnabled}", balanceSettingsGeneralReportDataAdapter.StandbyEnabled),
					new Item("BalanceSettingsStandbyTimeout", "{StripPrintoutBalanceSettingsStandbyTimeout}", balanceSettingsGeneralReportDataAdapter.StandbyTimeout),
					new Item("BalanceSettingsIsAutomaticFirmwareUpdateEnabled", "{StripPrintoutBalanceSettingsIsAutomaticFirmwareUpdateEnabled}", balanceSettingsGeneralReportDataAdapter.IsAutomaticFirmwareUpdateEnabled),
					new Item("CommunicationSettingsAutomaticExportTarget", "{StripPrintoutCommunicationSettingsAutomaticExportTarget}", balanceSettingsGeneralReportDataAdapter.AutoExportTarget),
					new Item("SecuritySettingsUserManagementEnabled", "{StripPrintoutSecuritySettingsUserManagementEnabled}", balanceSettingsGeneralReportDataAdapter.UserManagementEnabled),
					new Item("BalanceSettingsHasUnblockPassword", "{StripPrintoutBalanceSettingsHasUnblockPassword}", balanceSettingsGeneralReportDataAdapter.HasUnblockPassword, !balanceSettingsGeneralReportDataAdapter.IsUserManagementEnabled)
				}
			});

			// ActiveGroups is set once, after all sections are in place. In the general section,
			// BalanceId comes from the static ReportDataAdapter. The unblock password row is given
			// the negation of IsUserManagementEnabled, so its flag is true only when user
			// management is off.
			group.ActiveGroups = activeGroups;

			return group;
		}
	}
}
