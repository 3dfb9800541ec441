/*
 * Implements the restart operations without hardware: start and shutdown do nothing, it always
 * reports 3 available restart modes, and it ignores every restart request.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
	public class DeviceRpcDeviceMock : RpcDeviceMockBase, IDeviceRpcDevice
	{
		protected override void OnStart()
		{
		}

		protected override void OnShutdown()
		{
		}

		public uint GetAvailableRestartModes()
		{
			return 3;
		}

		public void Restart(uint mode)
		{
		}
	}
}
