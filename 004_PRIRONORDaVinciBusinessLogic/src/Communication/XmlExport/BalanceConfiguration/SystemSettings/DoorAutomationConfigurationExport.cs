/*
 * Builds the door automation part of the balance settings export from a freshly created door
 * automation adapter, shaping the tree by how many doors the balance has. With no doors it returns
 * a group constructed with false. With one door, the user settings become the header's own items
 * and the defaults go into a system defaults child. With several doors, each door gets its own
 * group named through GetDoorType, and the per-door defaults sit in a system defaults group after
 * any user door groups. Every path builds its rows with CreateAutomaticDoorSettingsItems.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.SystemSettings
{
	/// <summary>
	/// System settings export for the XML configuration format. Sort of a list of <see cref="Group"/> objects, containing the data to be exported.
	/// </summary>
	public static class DoorAutomationConfigurationExport
	{
		public static Group CreateDoorAutomationGroup()
		{
			var doorAutomationAdapter = new BalanceSettingsDoorAutomationReportDataAdapter();
			if (!doorAutomationAdapter.AreAnyDoorsAvailable)
			{
				// Returning a group instead of null lets the caller place the result in its child
				// list unconditionally.
				return new Group(false);
			}

			// Multi chamber balances leave the top level item list empty and put everything in
			// child groups; a single door balance flattens its user settings into the header
			// items.
			var isMultiChamber = doorAutomationAdapter.AreMultipleDoorsAvailable;
			var doorAutomationGroup = new Group("DoorAutomationHeader", "{StripPrintoutDoorAutomationHeader}")
			{
				ActiveItems = isMultiChamber ? new List<Item>() : CreateActiveItemsForSingleDoor(doorAutomationAdapter),
				ActiveGroups = isMultiChamber ? CreateActiveGroupsForMultipleDoors(doorAutomationAdapter) : CreateActiveGroupsForSingleDoor(doorAutomationAdapter)
			};
			return doorAutomationGroup;
		}

		private static List<Item> CreateActiveItemsForSingleDoor(BalanceSettingsDoorAutomationReportDataAdapter adapter)
		{
			if (adapter.AreUserSettingsAvailable)
			{
				// Single() throws unless exactly one user settings adapter exists. Without user
				// settings, the header gets an empty item list.
				var autoDoorItems = CreateAutomaticDoorSettingsItems(adapter.UserSettingsReportAdapters.Single());
				return autoDoorItems;
			}
			return new List<Item>();
		}

		private static List<Group> CreateActiveGroupsForSingleDoor(BalanceSettingsDoorAutomationReportDataAdapter adapter)
		{
			// Default settings are required in the single door path, and Single() throws if they
			// are absent or duplicated.
			var autoDoorItems = CreateAutomaticDoorSettingsItems(adapter.DefaultSettingsReportAdapters.Single());
			var systemDefaultDoorGroups = new List<Group>
			{
				new Group("SystemDefaultsHeader", "{StripPrintoutSystemDefaultsHeader}")
				{
					ActiveItems = autoDoorItems
				}
			};
			return systemDefaultDoorGroups;
		}



		private static List<Group> CreateActiveGroupsForMultipleDoors(BalanceSettingsDoorAutomationReportDataAdapter adapter)
		{
			var systemDefaultDoorGroups = Group.CreateList(
				adapter.DefaultSettingsReportAdapters, CreateAutomaticDoorSettingsGroup);
			var activeGroups = new List<Group>
			{
				new Group("SystemDefaultsHeader", "{StripPrintoutSystemDefaultsHeader}")
				{
					ActiveGroups = systemDefaultDoorGroups
				}
			};

			if (adapter.AreUserSettingsAvailable)
			{
				var userDoorGroups = Group.CreateList(
				adapter.UserSettingsReportAdapters, CreateAutomaticDoorSettingsGroup);
				// User door groups come first, and the system defaults group is appended after
				// them. Example: user settings for the left and right doors give [left, right,
				// SystemDefaults{left, right}]; without user settings the list is just
				// [SystemDefaults{...}].
				userDoorGroups.AddRange(activeGroups);
				return userDoorGroups;
			}
			return activeGroups;

		}

		private static Group CreateAutomaticDoorSettingsGroup(BalanceSettingsDoorAutomationSettingsReportDataAdapter adapter)
		{
			// The group key comes from adapter.Settings.SettingsType through GetDoorType, while
			// the second constructor argument is adapter.SettingsType.
			var doorType = GetDoorType(adapter.Settings.SettingsType);
			var autoDoorItems = CreateAutomaticDoorSettingsItems(adapter);
			var doorGroup = new Group(doorType, adapter.SettingsType)
			{
				ActiveItems = autoDoorItems
			};
			return doorGroup;
		}

		/// <summary>
		/// Doors with and without an inner door on the same side map to one key, so each side has a
		/// single key. Any value outside the five listed cases throws ArgumentOutOfRangeException.
		/// </summary>
		private static string GetDoorType(AutomaticDoorSettingsType settingsType)
		{
			string resourceString;
			switch (settingsType)
			{
				case AutomaticDoorSettingsType.LeftWithInner:
				case AutomaticDoorSettingsType.LeftWithoutInner:
					resourceString = "DoorAutomationDoorLeft";
					break;
				case AutomaticDoorSettingsType.RightWithInner:
				case AutomaticDoorSettingsType.RightWithoutInner:
					resourceString = "DoorAutomationDoorRight";
					break;
				case AutomaticDoorSettingsType.Top:
					resourceString = "DoorAutomationDoorTop";
					break;
				default:
					throw new ArgumentOutOfRangeException("settingsType");
			}
			return resourceString;
		}

		private static List<Item> CreateAutomaticDoorSettingsItems(BalanceSettingsDoorAutomationSettingsReportDataAdapter adapter)
		{
			// With inner doors present, the aperture and mode rows take outer door labels, and the
			// inner door aperture row, flagged by the same property, applies beside them. Without
			// inner doors, the plain labels are used and the inner aperture row gets false.
			var apertureResourceString = adapter.AreInnerDoorsAvailable
				? "{StripPrintoutDoorAutomationOuterDoorAperture}"
				: "{StripPrintoutDoorAutomationDoorAperture}";

			var doorModeResourceString = adapter.AreInnerDoorsAvailable
				? "{StripPrintoutDoorAutomationOuterDoorMode}"
				: "{StripPrintoutDoorAutomationDoorMode}";

			// Every action row needs AreActionsAvailable. The SmartView key and both SmartSens
			// rows additionally need their own availability flag.
			return new List<Item>
				{
					new Item("InnerDoorAperture", "{StripPrintoutDoorAutomationInnerDoorAperture}",
						adapter.InnerDoorAutomationAperture, adapter.AreInnerDoorsAvailable),
					new Item("DoorMode", doorModeResourceString, 
						adapter.DoorMode, adapter.IsDoorModeAvailable),
					new Item("DoorAperture", apertureResourceString, 
						adapter.DoorAutomationAperture, adapter.IsDoorAutomationApertureAvailable),
					new Item("DoorKeyLeft", "{StripPrintoutBalanceSettingsDoorKeyLeft}",
						adapter.DoorKeyLeftAction, adapter.AreActionsAvailable),
					new Item("DoorKeyRight", "{StripPrintoutBalanceSettingsDoorKeyRight}",
						adapter.DoorKeyRightAction, adapter.AreActionsAvailable),
					new Item("DoorKeySmartView", "{StripPrintoutBalanceSettingsDoorKeySmartView}",
						adapter.DoorKeySmartViewAction, adapter.AreActionsAvailable && adapter.IsSmartViewDoorKeyAvailable),
					new Item("SmartSensLeft", "{StripPrintoutBalanceSettingsSmartSensFunctionLeft}",
						adapter.SmartSensLeftAction, adapter.IsSmartSensAvailable && adapter.AreActionsAvailable),
					new Item("SmartSensRight", "{StripPrintoutBalanceSettingsSmartSensFunctionRight}",
						adapter.SmartSensRightAction, adapter.IsSmartSensAvailable && adapter.AreActionsAvailable),
					new Item("DoorDevices", "{StripPrintoutDoorAutomationDoorDevicesAction}", 
						adapter.DevicesAction, adapter.AreActionsAvailable),
					new Item("TareZeroResult", "{StripPrintoutDoorAutomationDoorTareZeroResultAction}",
						adapter.TareZeroResultAction, adapter.AreActionsAvailable)
				};
		}
	}
}
