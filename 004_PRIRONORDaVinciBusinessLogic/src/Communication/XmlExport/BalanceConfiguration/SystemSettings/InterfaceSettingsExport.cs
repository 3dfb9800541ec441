/*
 * Builds the interfaces section of the system settings export: a no interfaces row flagged by
 * AreNoInterfacesAvailable, followed by the Bluetooth and wired network groups built from the same
 * system settings adapter.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.SystemSettings
{
	public static class InterfaceSettingsExport
	{
		public static Group CreateGroup(SystemSettingsReportDataAdapter systemSettingsReportDataAdapter)
		{
			// Both child groups are added unconditionally, Bluetooth first and wired network
			// second.
			return new Group("SystemSettingsInterfaces", "{StripPrintoutSystemSettingsInterfaces}")
			{
				ActiveItems = new List<Item>
				{
					new Item("SystemSettingsNoInterfaces", "{StripPrintoutSystemSettingsNoInterfaces}", systemSettingsReportDataAdapter.AreNoInterfacesAvailable)
				},
				ActiveGroups = new List<Group>
				{
					BluetoothAdapterExport.CreateGroup(systemSettingsReportDataAdapter),
					WiredNetworkAdapterExport.CreateGroup(systemSettingsReportDataAdapter)
				}
			};
		}
	}
}
