/*
 * Wraps a peripheral in event arguments, always passing true as the base constructor's second
 * argument.
 */
namespace PRIRONOR.DaVinci.Devices.Peripherals
{
	using PRIRONOR.DaVinci.BusinessLogic.Peripherals;

	public class SupportedDeviceInfoEventArgs : PluggedDeviceInfoEventArgs
	{
		public SupportedDeviceInfoEventArgs(IPeripheral device)
			: base(device, true)
		{
		}
	}
}
