/*
 * Drives a liquid controller over MtRpc and maps the data between domain types and RPC types.
 * OnStarting looks the remote device up, builds a proxy from the injected factory and stores it in
 * a shared thread-safe reference. Each public call then runs through the base class Execute with
 * that reference, and shutdown releases it. Settings and modes are converted both ways. The
 * RPC-level refusal exception is rethrown as the local LiquidControlOperationRefusedException, so
 * callers never see the MtRpc type.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.Engineering;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
	/// <summary>
	/// An immutable domain view of the settings, using decimals and a uint duty cycle; the RPC type
	/// uses floats and a byte duty cycle.
	/// </summary>
	public class LiquidControlSettings
	{
		public LiquidControlSettings(decimal initialLength, uint dutyCycle, decimal dropDuration, uint dropFrequency)
		{
			InitialLength = initialLength;
			DutyCycle = dutyCycle;
			DropDuration = dropDuration;
			DropFrequency = dropFrequency;
		}

		public decimal InitialLength { get; private set; }

		public uint DutyCycle { get; private set; }

		public decimal DropDuration { get; private set; }

		public uint DropFrequency { get; private set; }
	}

	/// <summary>
	/// This is the local exception that SetLiquidControlSettings and SetLiquidControlMode throw
	/// when the RPC layer refuses an operation.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class LiquidControlOperationRefusedException : SpectraException
	{
		public LiquidControlOperationRefusedException()
			: base("Operation refused")
		{
		}
	}

	public class LiquidControllerRpcDevice : RpcDeviceServiceBase, ILiquidControllerRpcDevice
	{
		private readonly ProxyFactory<ILiquidControlProxy> _liquidControlProxyFactory;
		private readonly IRpcDispatcher _dispatcher;
		/// <summary>
		/// This reference is filled by OnStarting and cleared by ReleaseResources; it is the only
		/// state that the RPC calls share.
		/// </summary>
		private readonly ThreadSafeReference<ILiquidControlProxy> _proxy = new ThreadSafeReference<ILiquidControlProxy>();

		public LiquidControllerRpcDevice(
			ProxyFactory<ILiquidControlProxy> liquidControlProxyFactory,
			IRpcDispatcher dispatcher)
		{
			_liquidControlProxyFactory = ParameterHelper.ThrowIfNull(liquidControlProxyFactory, "liquidControlProxyFactory");
			_dispatcher = ParameterHelper.ThrowIfNull(dispatcher, "dispatcher");
		}

		public void SetLiquidControlSettings(LiquidControlSettings settings)
		{
			// Conversion runs before the try, so its errors reach the caller unchanged; for
			// example, a DutyCycle of 300 makes Convert.ToByte throw OverflowException before any
			// RPC is sent.
			var rpcSettings = ConvertMode(settings);
			try
			{
				// The string names the operation for the base class Execute, which receives the
				// shared proxy reference rather than a proxy instance.
				Execute(_proxy, (proxy) => proxy.SetLiquidControlSettings(rpcSettings), "SetLiquidControlSettings");
			}
			catch (MtRpc.Engineering.LiquidControlOperationRefusedException)
			{
				// Only the MtRpc refusal is translated here; any other exception from Execute
				// passes through untouched.
				throw new LiquidControlOperationRefusedException();
			}
		}

		public LiquidControlSettings GetLiquidControlSettings()
		{
			// No refusal handling here, unlike the setters; the float fields come back as
			// decimals, and a float such as 0.1f becomes 0.1 after Convert.ToDecimal rounding to
			// about seven significant digits.
			var rpcSettings = Execute(_proxy, proxy => proxy.GetLiquidControlSettings(), "GetLiquidControlSettings");
			return ConvertSettings(rpcSettings);
		}

		public void SetLiquidControlMode(LiquidControlMode mode)
		{
			// An enum value outside the four known modes throws InvalidOperationException here,
			// before the try, so no RPC is attempted.
			var rpcMode = ConvertMode(mode);
			try
			{
				Execute(_proxy, (proxy) => proxy.SetLiquidControlMode(rpcMode), "SetLiquidControlMode");
			}
			catch (MtRpc.Engineering.LiquidControlOperationRefusedException)
			{
				throw new LiquidControlOperationRefusedException();
			}
		}

		public LiquidControlMode GetLiquidControlMode()
		{
			// A mode value reported by the device outside the four known values surfaces as
			// InvalidOperationException from ConvertMode.
			var rpcMode = Execute(_proxy, proxy => proxy.GetLiquidControlMode(), "GetLiquidControlMode");
			return ConvertMode(rpcMode);
		}

		/// <summary>
		/// Returns Success only when the lookup by 2007 and 0 finds a device. Otherwise a second
		/// lookup by 2007 alone decides: found gives Error, which is logged, and not found gives
		/// Unavailable, which is not logged.
		/// </summary>
		protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
		{
			var importedDevice = rpcDeviceLookup.LookupSingle(2007, 0);
			if (importedDevice == null)
			{
				var result = rpcDeviceLookup.LookupSingle(2007) != null ?
					 RpcDeviceServiceStartResult.Error :
					 RpcDeviceServiceStartResult.Unavailable;
				if (result != RpcDeviceServiceStartResult.Unavailable)
				{
					Logger.Error("Shutting down in error state. No LiquidControl interface: " + result);
				}
				return result;
			}

			// The proxy is bound to the node id of the looked-up device and to the injected
			// dispatcher, and it becomes visible to later calls only once it is set on _proxy.
			var proxy = _liquidControlProxyFactory(importedDevice.NodeId, _dispatcher);
			_proxy.Set(proxy);
			return RpcDeviceServiceStartResult.Success;
		}

		protected override void OnShuttingDown()
		{
			// Shutdown and resource release share one path, so the proxy reference is released
			// either way.
			ReleaseResources();
		}

		protected override void ReleaseResources()
		{
			_proxy.Release();
		}

		/// <summary>
		/// Despite its name, this overload converts settings: decimals narrow to float, and the
		/// uint duty cycle narrows to byte with an overflow check, while DropFrequency is copied as
		/// is.
		/// </summary>
		private static MtRpc.Engineering.LiquidControlSettings ConvertMode(LiquidControlSettings settings)
		{
			var rpcSettings = new MtRpc.Engineering.LiquidControlSettings
			{
				InitialLength = System.Convert.ToSingle(settings.InitialLength),
				DutyCycle = System.Convert.ToByte(settings.DutyCycle),
				DropDuration = System.Convert.ToSingle(settings.DropDuration),
				DropFrequency = settings.DropFrequency
			};
			return rpcSettings;
		}

		private static LiquidControlSettings ConvertSettings(MtRpc.Engineering.LiquidControlSettings rpcSettings)
		{
			// Widening back: the byte duty cycle fits the uint parameter implicitly, and the
			// floats pass through Convert.ToDecimal.
			var settings = new LiquidControlSettings(System.Convert.ToDecimal(rpcSettings.InitialLength),
				rpcSettings.DutyCycle,
				System.Convert.ToDecimal(rpcSettings.DropDuration),
				rpcSettings.DropFrequency);
			return settings;
		}

		/// <summary>
		/// Maps the four RPC modes one to one onto the domain enum; any other value throws rather
		/// than being defaulted.
		/// </summary>
		private static LiquidControlMode ConvertMode(MtRpc.Engineering.LiquidControlMode rpcMode)
		{
			switch (rpcMode)
			{
				case MtRpc.Engineering.LiquidControlMode.LiquidOn:
					return LiquidControlMode.LiquidOn;
				case MtRpc.Engineering.LiquidControlMode.RepetitiveDrop:
					return LiquidControlMode.RepetitiveDrop;
				case MtRpc.Engineering.LiquidControlMode.SingleDrop:
					return LiquidControlMode.SingleDrop;
				case MtRpc.Engineering.LiquidControlMode.LiquidOff:
					return LiquidControlMode.LiquidOff;
				default:
					throw new System.InvalidOperationException(
						"Unknown liquid control mode: " + rpcMode);
			}
		}

		/// <summary>
		/// The mirror of the mapping above, so a mode survives a round trip through both switches
		/// unchanged.
		/// </summary>
		private static MtRpc.Engineering.LiquidControlMode ConvertMode(LiquidControlMode mode)
		{
			switch (mode)
			{
				case LiquidControlMode.LiquidOn:
					return MtRpc.Engineering.LiquidControlMode.LiquidOn;
				case LiquidControlMode.RepetitiveDrop:
					return MtRpc.Engineering.LiquidControlMode.RepetitiveDrop;
				case LiquidControlMode.SingleDrop:
					return MtRpc.Engineering.LiquidControlMode.SingleDrop;
				case LiquidControlMode.LiquidOff:
					return MtRpc.Engineering.LiquidControlMode.LiquidOff;
				default:
					throw new System.InvalidOperationException(
						"Unknown liquid control mode: " + mode);
			}
		}
	}
}
