/*
 * Passes restart queries, restart requests and the availability check straight through to an
 * injected IDevice, adding no logic of its own.
 */
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
	public class DeviceService : IDeviceService
	{
		private readonly IDevice _device;

		public DeviceService(IDevice device)
		{
			// A null device is rejected here, so later calls can dereference _device without
			// checks.
			_device = ParameterHelper.ThrowIfNull(device, "device");
		}

		public uint GetAvailableRestartModes()
		{
			return _device.GetAvailableRestartModes();
		}

		public void Restart(uint mode)
		{
			_device.Restart(mode);
		}

		public bool IsAvailable
		{
			get
			{
				return _device.IsAvailable;
			}
		}
	}
}
