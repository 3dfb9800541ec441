using System.Collections.Generic;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.Bridge
{
	/// <summary>
	/// Provides information about the (changable) bridge the DaVinci is connected to.
	/// </summary>
	public class BridgeInfo : IBridgeInfo
	{
		#region Private constants

		private static readonly ILog Logger = LogManager.GetLogger(typeof (BridgeInfo));

		#endregion

		#region Private fields

		private readonly ISerialRpcDevice _dlcDevice;
		private readonly object _lock = new object();
		private bool _initialized;

		/// <summary>
		/// Guarded by _lock. The <see cref="InternalDevicesInfo"/> property returns a copy of this list.
		/// </summary>
		private List<DeviceInfo> _internalDevicesInfo = new List<DeviceInfo>();

		/// <summary>
		/// Volatile so the lock-free getters see values written under the lock by another thread;
		/// the two fields are read separately and may come from different Initialize/Teardown runs.
		/// </summary>
		private volatile BridgeType _bridgeType;
		private volatile DeviceInfo _dlcDeviceInfo;

		#endregion

		#region Construction

		public BridgeInfo(ISerialRpcDevice dlcDevice)
		{
			// Throws at construction on a null device, so later members can use it without checks.
			_dlcDevice = dlcDevice.ThrowIfNull("dlcDevice");
		}

		#endregion

		#region IBridgeInfo implementation

		/// <summary>
		/// Returns the <see cref="BridgeType"/> of the connected device.
		/// </summary>
		/// <remarks>This property is thread-safe.</remarks>
		public BridgeType BridgeType
		{
			get { return _bridgeType; }
		}

		/// <summary>
		/// The Information about the DLC which is connected to the instrument.
		/// May be null if <see cref="Initialize"/> has not been called yet or if there is
		/// no connected device found.
		/// </summary>
		/// <remarks>This property is thread-safe.</remarks>
		public DeviceInfo DlcDeviceInfo
		{
			get { return _dlcDeviceInfo; }
		}

		/// <summary>
		/// The list of devices associated with the DLC resp. bridge.
		/// Note that the list may be empty if no sub-devices are found.
		/// </summary>
		/// <remarks>This property is thread-safe.</remarks>
		public IList<DeviceInfo> InternalDevicesInfo
		{
			get
			{
				// Assure protection against concurrent access by returning a copy of the list!
				IList<DeviceInfo> devicesInfo;
				lock (_lock)
				{
					// Callers get a snapshot; changes made by Initialize or Teardown after this
					// point do not show up in it, and edits to the returned list never reach the
					// stored one.
					devicesInfo = new List<DeviceInfo>(_internalDevicesInfo);
				}
				return devicesInfo;
			}
		}

		/// <summary>
		/// The serial number of the connected bridge
		/// </summary>
		public string SerialNumber { get; internal set; }

		/// <summary>
		/// True if it is a XSR bridge
		/// </summary>
		public bool IsXsrBridge { get; internal set; }

		/// <summary>
		/// True if an internal device has an outdated software status.
		/// </summary>
		public bool HasSubDevicesWithOutdatedSoftwareStatus
		{
			// Read live from the device on each call, not cached by Initialize, so it is also
			// answered before initialization and after teardown.
			get { return _dlcDevice.HasSubDevicesWithOutdatedSoftwareStatus; }
		}

		/// <summary>
		/// Fills members which can first be filled when connection to the DLC is established.
		/// Does nothing when already initialized.
		/// 
		/// This method is meant to be called by LL-Operations Initialize().
		/// </summary>
		/// <remarks>
		/// This method is thread-safe, concerning its direct reads and writes.
		/// 
		/// Dependency:
		///     Depends on LL-Devices.
		/// </remarks>
		public void Initialize()
		{
			lock (_lock)
			{
				if (_initialized)
				{
					return;
				}

				// The flag is set before any device access, so if the DLC is missing or a read
				// below throws, later calls return early until Teardown resets it.
				_initialized = true;

				Logger.Debug("Initializing bridge info");

				// Create Device Info for Dlc ---------------------------------
				IRpcDevice dlc = _dlcDevice.Device;

				if (dlc == null)
				{
					throw new SpectraOperationFailedException("No DLC available on DlcDevice");
				}

				_dlcDeviceInfo = new DeviceInfo(dlc.DeviceType, dlc.DeviceSoftwareInfo, dlc.NodeInformation.SerialNumber);
				_bridgeType = DeviceInfo.ConvertDeviceTypeToBridgeType(_dlcDeviceInfo.DeviceType);

				// Create Device Infos for internal devices -------------------
				foreach (IRpcDevice internalDevice in _dlcDevice.InternalDevices.Where(
                    device => device.DeviceType != DeviceType.Unknown))
				{
					// The device type comes from the hardware id rather than the device's own
					// DeviceType; the Unknown filter above uses the latter.
					_internalDevicesInfo.Add(new DeviceInfo(
						DeviceTypes.FromHardwareId(internalDevice.DeviceSoftwareInfo.HardwareId),
						internalDevice.DeviceSoftwareInfo,
						internalDevice.NodeInformation.SerialNumber));
				}
			}
		}

		/// <summary>
		/// Clears all members filled by Initialize().
		/// 
		/// This method is meant to be called by LL-Operations Teardown().
		/// </summary>
		public void Teardown()
		{
			lock (_lock)
			{
				Logger.Debug("Clearing bridge info");

				_initialized = false;
				_bridgeType = BridgeType.Unknown;
				_dlcDeviceInfo = null;
				// A fresh list is assigned instead of clearing the old one, so copies already
				// handed out by InternalDevicesInfo stay untouched.
				_internalDevicesInfo = new List<DeviceInfo>();
			}
		}

		#endregion
	}
}
