/*
 * Keeps liquid settings and mode in memory in place of a remote device: setters store the value
 * and getters return the last one stored, with start and shutdown doing nothing.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
	public class LiquidControllerRpcDeviceMock : RpcDeviceMockBase, ILiquidControllerRpcDevice
	{
		/// <summary>
		/// Volatile so a read on any thread sees the latest assignment; it starts as all-zero
		/// settings so the getter never returns null before the first set. The setter stores the
		/// caller's instance itself, which cannot change afterwards because its properties are only
		/// set in its constructor.
		/// </summary>
		private volatile LiquidControlSettings _liquidControlSettings = new LiquidControlSettings(0, 0, 0, 0);
		/// <summary>
		/// Until the first set, this holds the enum's default value, the member whose value is
		/// zero.
		/// </summary>
		private volatile LiquidControlMode _liquidControlMode;

		protected override void OnStart()
		{
		}

		protected override void OnShutdown()
		{
		}

		public void SetLiquidControlSettings(LiquidControlSettings settings)
		{
			_liquidControlSettings = settings;
		}

		public LiquidControlSettings GetLiquidControlSettings()
		{
			return _liquidControlSettings;
		}

		public void SetLiquidControlMode(LiquidControlMode mode)
		{
			_liquidControlMode = mode;
		}

		public LiquidControlMode GetLiquidControlMode()
		{
			return _liquidControlMode;
		}
	}
}
