/*
 * Builds the Bluetooth group of the interface settings from the system settings adapter, with the
 * adapter name and active state as items and IsBluetoothAdapterAvailable as the group's flag.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.SystemSettings
{
	public static class BluetoothAdapterExport
	{
		public static Group CreateGroup(SystemSettingsReportDataAdapter systemSettingsReportDataAdapter)
		{
			var bluetoothAdapterReportDataAdapter = systemSettingsReportDataAdapter.BluetoothAdapterReportDataAdapter;

			// The adapter properties are read while the items are built, whatever the availability
			// flag holds.
			return new Group("BluetoothHeader", "{StripPrintoutBluetoothAdapterHeader}", systemSettingsReportDataAdapter.IsBluetoothAdapterAvailable)
			{
				ActiveItems = new List<Item>
				{
					new Item("BluetoothAdapterName", "{StripPrintoutBluetoothAdapterName}", bluetoothAdapterReportDataAdapter.Name),
					new Item("BluetoothAdapterActive", "{StripPrintoutBluetoothAdapterActive}", bluetoothAdapterReportDataAdapter.IsActive)
				}
			};
		}
	}

}
