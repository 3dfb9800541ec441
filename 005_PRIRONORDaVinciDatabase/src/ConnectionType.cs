namespace PRIRONOR.DaVinci.Database
{
	/// <summary>
	/// How a peripheral is connected to the terminal.
	/// </summary>
	public enum ConnectionType
	{
		Usb,
		Rs232,
		Ftdi,
		Ethernet,
		Bluetooth,
		// The printer stores Ethernet and Rs232; the report adapter reads them under these names.
		LAN = Ethernet,
		RS232 = Rs232,
		UsbSerial = 5,
		Rs232AndUsb,
		UsbHid,
		USB = Usb
	}
}
