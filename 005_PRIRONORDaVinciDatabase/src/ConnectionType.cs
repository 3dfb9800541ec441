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
		LAN,
		RS232
	}
}
