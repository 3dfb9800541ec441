/*
 * Simulates an RFID reader device with three virtual drivers, each of which can hold one tag
 * loaded from a file. ConnectTag, DisconnectTag and ScanningStart report tag state through
 * TagInfoReceived, using the tag's own Info object. TagReadData and TagWriteData check the driver
 * and UID on the caller's thread, then do the tag access on the blockable worker and finish
 * through the supplied callback. EnforcedCommandState lets a caller override the outcome of those
 * commands. ServiceStatus is guarded by a lock and raises ServiceStatusChanged only when the value
 * changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.RfidReader;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using RfidTagMock = PRIRONOR.DaVinci.BusinessLogic.Peripherals.RfidReader.RfidTagMock;

namespace PRIRONOR.DaVinci.BusinessLogic
{
	public sealed class RfidReaderMock : IRfidReaderDevice
	{
		private readonly IWorker _blockableBusinessWorker;
		private readonly Random _random;
		private EventHandler<TagInfoEventArgs> _tagInfoReceived;
		private EventHandler<RpcServiceStatusChangedEventArgs> _serviceStatusChanged;
		/// <summary>
		/// One slot per driver, indexed by driver number, so valid driver numbers are 0 to 2,
		/// matching the three entries in Drivers.
		/// </summary>
		private readonly RfidTagMock[] _connectedTags = new RfidTagMock[3];
		private readonly object _lock = new object();
		private ServiceStatus _serviceStatus = ServiceStatus.Started;

		public RfidReaderMock( IWorker blockWorker )
		{
			_blockableBusinessWorker = ParameterHelper.ThrowIfNull( blockWorker, "blockWorker" );
			_random = new Random();

			Drivers = new[]
			{
				new DriverInfo
				{
					Driver = 0,
					Name = "Virtual Driver #1",
					CarrierFrequency = CarrierFrequency.Rf_125kHz,
					Protocol = Protocol.ISO_14223,
					ScanningMode = ScanningMode.NotActiv,
					TagConnState = TagConnState.Disconnected
				},
				new DriverInfo
				{
					Driver = 1,
					Name = "Virtual Driver #2",
					CarrierFrequency = CarrierFrequency.Rf_13_56MHz,
					Protocol = Protocol.ISO_15693,
					ScanningMode = ScanningMode.NotActiv,
					TagConnState = TagConnState.Disconnected
				},
				new DriverInfo
				{
					Driver = 2,
					Name = "Virtual Driver #3",
					CarrierFrequency = CarrierFrequency.Rf_13_56MHz,
					Protocol = Protocol.ISO_14443B,
					ScanningMode = ScanningMode.NotActiv,
					TagConnState = TagConnState.Disconnected
				}
			};
		}

		public event EventHandler<TagInfoEventArgs> TagInfoReceived
		{
			add { _tagInfoReceived += value; }
			remove { _tagInfoReceived -= value; }
		}

		public IEnumerable<DriverInfo> Drivers { get; private set; }

		public IEnumerable<RfidTagMock> Tags
		{
			// Returns a snapshot copy of the slots, with null entries for drivers that have no
			// tag.
			get { return _connectedTags.ToList(); }
		}

		public void ConnectTag(int driver, string tagFile)
		{
			RfidTagMock rfidTag;

			// The tag kind comes from the file name prefix, ignoring case: for example,
			// "HITAG_a.bin" gives a HitagRfidTag. An unknown prefix throws before any slot or
			// driver state changes.
			if (Path.GetFileName(tagFile).StartsWith("Hitag", StringComparison.OrdinalIgnoreCase))
			{
				rfidTag = new HitagRfidTag(driver, tagFile);
			}
			else if (Path.GetFileName(tagFile).StartsWith("Icode", StringComparison.OrdinalIgnoreCase))
			{
				rfidTag = new IcodeRfidTag(driver, tagFile);
			}
			else
			{
				throw new NotImplementedException("Rfid tag type is not implemented!");
			}

			// A tag already in this slot is replaced without a disconnect notification.
			_connectedTags[driver] = rfidTag;
			Drivers.ElementAt(driver).TagConnState = TagConnState.Connected;

			// Copying the delegate to a local first keeps a concurrent unsubscribe from nulling it
			// between the check and the call.
			var callback = _tagInfoReceived;
			if (callback != null)
			{
				callback(this, new TagInfoEventArgs(rfidTag.Info));
			}
		}

		public void DisconnectTag(int driver)
		{
			var rfidTag = _connectedTags[driver];

			_connectedTags[driver] = null;
			if (rfidTag != null)
			{
				// The tag's own Info is marked disconnected, so the notification below reports
				// that state.
				rfidTag.Info.TagConnState = TagConnState.Disconnected;
			}
			Drivers.ElementAt(driver).TagConnState = TagConnState.Disconnected;

			var callback = _tagInfoReceived;
			// Listeners are notified only when a tag was actually removed, while an empty slot
			// just resets the driver state.
			if (callback != null && rfidTag != null)
			{
				callback(this, new TagInfoEventArgs(rfidTag.Info));
			}
		}

		public CommandState? EnforcedCommandState { get; set; }

		public bool IsAvailable
		{
			get { return true; }
		}

		public ServiceStatus ServiceStatus
		{
			get
			{
				lock (_lock)
				{
					return _serviceStatus;
				}
			}
			set
			{
				ServiceStatus oldStatus;

				// The swap happens under the lock, but the event is raised outside it, so handlers
				// run without holding _lock.
				lock (_lock)
				{
					oldStatus = _serviceStatus;
					_serviceStatus = value;
				}

				if (oldStatus != value)
				{
					_serviceStatusChanged.Raise(this, new RpcServiceStatusChangedEventArgs(value));
				}
			}
		}

		public event EventHandler<RpcServiceStatusChangedEventArgs> ServiceStatusChanged
		{
			add { _serviceStatusChanged += value; }
			remove { _serviceStatusChanged -= value; }
		}

		public DeviceInfo DeviceInfo { get; set; }

		public int NumberOfDrivers
		{
			get { return Drivers.Count(); }
		}

		public IEnumerable<DriverInfo> GetDriverInfos()
		{
			return Drivers;
		}

		public void ScanningStart(IEnumerable<int> drivers)
		{
			foreach (var driver in drivers)
			{
				var driverInfo = Drivers.ElementAt(driver);
				driverInfo.ScanningMode = ScanningMode.Running;

				// Tags connected before scanning started are reported again here, so a listener
				// that subscribed late still learns of them.
				if (_connectedTags[driver] != null && Drivers.ElementAt(driver).TagConnState == TagConnState.Connected)
				{
					var callback = _tagInfoReceived;
					if (callback != null)
					{
						callback(this, new TagInfoEventArgs(_connectedTags[driver].Info));
					}
				}
			}
		}

		public void ScanningStop(IEnumerable<int> drivers)
		{
			foreach (var driver in drivers)
			{
				var driverInfo = Drivers.ElementAt(driver);
				driverInfo.ScanningMode = ScanningMode.NotActiv;
			}
		}

		public void TagReadData(byte driver, byte[] uid, uint address, byte size,
			AsyncCallback<TagReadData> onTagDataRead)
		{
			var rfidTag =
				Tags.FirstOrDefault(tag => tag != null && tag.Info.Driver == driver);

			// An unknown driver, an empty slot or a UID mismatch returns silently, and
			// onTagDataRead is then never called.
			if (rfidTag == null || !rfidTag.Info.UID.SequenceEqual(uid))
			{
				return;
			}

			// Next(65535) yields 0 to 65534, so the cast to ushort cannot overflow.
			ushort requestId = (ushort) _random.Next(65535);

			_blockableBusinessWorker.DoTask(() =>
			{
				byte[] tagData;

				var commandState = rfidTag.ReadTagContent((int) address, size, out tagData);

				// The override replaces only the state, and tagData still holds whatever the real
				// read returned.
				if (EnforcedCommandState != null)
				{
					commandState = EnforcedCommandState.Value;
				}

				if (onTagDataRead != null)
				{
					var tagReadData = new TagReadData
					{
						CommandState = commandState,
						Driver = driver,
						RequestId = requestId,
						TagData = tagData
					};

					//Simulate a slow worker device
					Thread.Sleep( 200 );

					AsyncResult<TagReadData>.NotifyCompleted(onTagDataRead, tagReadData);
				}
			});
		}

		public void TagWriteData(byte driver, byte[] uid, uint address, byte[] tagData,
			AsyncCallback<TagWriteState> onTagDataWritten)
		{
			var rfidTag =
				Tags.FirstOrDefault(tag => tag != null && tag.Info.Driver == driver);

			if (rfidTag == null || !rfidTag.Info.UID.SequenceEqual(uid))
			{
				return;
			}

			ushort requestId = (ushort) _random.Next(65535);

			_blockableBusinessWorker.DoTask(() =>
			{
				var commandState = CommandState.Ok;

				if (EnforcedCommandState != null)
				{
					commandState = EnforcedCommandState.Value;
				}

				// A forced state other than Ok skips the write, so tag content stays unchanged,
				// while a forced Ok writes as normal.
				if (commandState == CommandState.Ok)
				{
					commandState = rfidTag.WriteTagContent((int) address, tagData);
				}

				// Without a callback the write still happens, but no result is produced and there
				// is no delay.
				if (onTagDataWritten != null)
				{
					var tagWriteState = new TagWriteState
					{
						Driver = driver,
						CommandState = commandState,
						RequestId = requestId
					};

					//Simulate a slow worker device
					Thread.Sleep( 200 );

					AsyncResult<TagWriteState>.NotifyCompleted(onTagDataWritten, tagWriteState);
				}
			});
		}
	}
}
