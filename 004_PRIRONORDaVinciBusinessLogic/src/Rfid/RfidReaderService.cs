/*
 * Manages three RFID readers: a dosing-module reader, an internal reader (the smart sample device)
 * and an external reader found among the peripheral manager's plugged devices. Activate wraps each
 * available device in a retrying device from the factory, builds a tag reader on top of it,
 * subscribes to its events and starts scanning with the ISO 14223 and ISO 15693 drivers. Tag
 * connect and disconnect events register and unregister TagOnReader subjects in a reservation
 * manager. Callers reserve a tag by reader type and UID and then use the reservation id to read,
 * write or format it, and each of these first checks that the tag is still on its reader. All
 * reader fields are swapped under _lockObj, subscriber notifications are queued on the business
 * worker, and Deactivate or Dispose undo what Activate set up.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.RfidReader;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid
{
	/// <summary>
	/// One instance serves all three reader types, so every public call picks its reader through
	/// GetReader from the RfidReaderType it is given.
	/// </summary>
	public class RfidReaderService : IRfidReaderService, IDisposable, IRfidTagEventSource, IOptionalModuleProvider, IActivatableService
	{
		private readonly IPeripheralManager 								_peripheralManager;
		private readonly IRfidReaderFactory 								_rfidReaderFactory;
		/// <summary>
		/// Raw devices from the constructor; they are used directly only for availability checks
		/// and are otherwise reached through the retrying wrappers created in Activate.
		/// </summary>
		private readonly IRfidReaderDevice 									_dosingReaderDevice;
		private readonly IRfidReaderDevice 									_smartSampleDevice;
		private readonly IWorker											_businessWorker;
		private readonly IReservationManager<TagOnReader>					_reservationManager;
		private readonly ILocalization 										_localization;

		private static readonly ILog Logger = LogManager.GetLogger(typeof(RfidReaderService));

		private readonly object 											_lockObj = new object();
		private volatile bool 												_disposed;
		/// <summary>
		/// Wrappers and tag readers are null until Activate (or, for the external reader, until it
		/// connects) and null again after Deactivate; a null tag reader makes GetReader report the
		/// reader as missing.
		/// </summary>
		private IRfidReaderDevice 											_retryingDosingReaderDevice;
		private IRfidReaderDevice 											_retryingSmartScanDevice;
		private IRfidReaderDevice											_retryingEasyScanDevice;
		private IRfidTagReader 												_dosingTagReader;
		private IRfidTagReader 												_smartScanTagReader;
		private IRfidTagReader												_easyScanTagReader;
		/// <summary>
		/// Activate and Deactivate use this flag as a guard, and tag events are dropped while it is
		/// false.
		/// </summary>
		private bool 														_isActivated;
		/// <summary>
		/// Lets an external reader that connects later start scanning at once if standalone
		/// scanning is on at that moment.
		/// </summary>
		private bool														_standaloneScanningActive;
		public event EventHandler<TagDataUpdatedEventArgs> 					TagDataUpdated;
		public event EventHandler<ExternalReaderConnectionStateChangedEventArgs> 	ExternalReaderConnectionStateChanged;
		public event EventHandler<RfidReaderStatusChangedEventArgs> 		RfidReaderStatusChanged;

		/// <summary>
		/// Private multicast handler list; it is changed only under _lockObj and invoked only from
		/// tasks queued on the business worker.
		/// </summary>
		private event TagConnectionStateChangedNotificationHandler TagConnectionStateChangedNotificationHandlers;

		public RfidReaderService(IPeripheralManager peripheralManager, IRfidReaderFactory rfidReaderFactory, IRfidReaderDevice dosingReaderDevice, 
								 IRfidReaderDevice smartSampleDevice, IWorker businessWorker, ITimerFactory timerFactory, ILocalization localization)
		{
			_peripheralManager = peripheralManager.ThrowIfNull("peripheralManager");
			_rfidReaderFactory = rfidReaderFactory.ThrowIfNull("rfidReaderFactory");
			_dosingReaderDevice = dosingReaderDevice.ThrowIfNull("dosingReaderDevice");
			_smartSampleDevice = smartSampleDevice.ThrowIfNull("smartSampleDevice");
			_businessWorker = businessWorker.ThrowIfNull("businessWorker");
			timerFactory.ThrowIfNull("timerFactory");
			_localization = localization.ThrowIfNull("localization");

			// The comparer matches subjects by tag reader and UID bytes, so a subject created for
			// a reservation finds the subject registered by a tag event even though they are
			// different objects.
			_reservationManager = new ReservationManager<TagOnReader>(timerFactory, businessWorker, TagOnReader.Comparer);
		}

        /// <summary>
        /// Adds the handler and takes a snapshot of the tags already present under the lock that
        /// NotifyTagConnectionStateChanged also takes, so no change notification is queued between
        /// the two steps; the snapshot is then replayed to the new handler alone on the business
        /// worker.
        /// </summary>
        public void SubscribeForTagConnectionStateChangedNotifications(
			TagConnectionStateChangedNotificationHandler tagConnectionStateChangedNotificationHandler)
		{
			lock (_lockObj)
			{
				TagConnectionStateChangedNotificationHandlers += tagConnectionStateChangedNotificationHandler;

				// GetReader takes _lockObj again, which is allowed because the lock is re-entrant
				// on the same thread.
				IDictionary<RfidReaderType, TagInfo> alreadyConnectedTags = GetConnectedTags();
				
				_businessWorker.DoTask(
					() => NotifyAlreadyConnectedTags(tagConnectionStateChangedNotificationHandler, alreadyConnectedTags));
			}
		}

		/// <summary>
		/// Readers that are null or hold no tag are left out; for example, if only the internal
		/// reader holds a tag, the result has one entry keyed Internal.
		/// </summary>
		private IDictionary<RfidReaderType, TagInfo> GetConnectedTags()
		{
			var connectedTags = new Dictionary<RfidReaderType, TagInfo>();

			RfidReaderType[] readerTypes = EnumHelper.GetValues<RfidReaderType>();
			foreach (RfidReaderType readerType in readerTypes)
			{
				TagInfo attachedTag = GetAttachedTag(readerType);
				if (attachedTag != null)
				{
					connectedTags.Add(readerType, attachedTag);
				}
			}

			return connectedTags;
		}

		/// <summary>
		/// Calls only the handler it is given, not the whole multicast list, so existing
		/// subscribers are not told a second time about tags they already know.
		/// </summary>
		private static void NotifyAlreadyConnectedTags(TagConnectionStateChangedNotificationHandler tagConnectionStateChangedNotificationHandler,
													   IDictionary<RfidReaderType, TagInfo> connectedTags)
		{
			foreach (KeyValuePair<RfidReaderType, TagInfo> connectedTag in connectedTags)
			{
				if (Logger.IsDebugEnabled)
				{
					Logger.DebugFormat("Notifying already connected RFID tag (ID: {0}, reader: {1}).", 
										ConvertTagUidToString(connectedTag.Value.UID), connectedTag.Key);
				}

				tagConnectionStateChangedNotificationHandler(connectedTag.Key, connectedTag.Value);
			}
		}

		public void UnsubscribeForTagConnectionStateChangedNotifications(
			TagConnectionStateChangedNotificationHandler tagConnectionStateChangedNotificationHandler)
		{
			lock (_lockObj)
			{
				TagConnectionStateChangedNotificationHandlers -= tagConnectionStateChangedNotificationHandler;
			}
		}

		/// <summary>
		/// Reads the raw device rather than the wrapper, so it can be true before Activate has run.
		/// </summary>
		public bool IsInternalReaderAvailable
		{
			get
			{
				return _smartSampleDevice.IsAvailable;
			}
		}

		/// <summary>
		/// Depends only on whether an external tag reader object exists: ConnectEasyScan sets it,
		/// and DisconnectEasyScan or Deactivate clear it. The peripheral's own state is not
		/// consulted.
		/// </summary>
		public ExternalReaderConnectionState ExternalReaderConnectionState
		{
			get
			{
		
				var connectionState = ExternalReaderConnectionState.Disconnected;
				if (_easyScanTagReader != null)
				{
					connectionState = ExternalReaderConnectionState.Connected;
				}
				return connectionState;
			}
		}

		/// <summary>
		/// Only readers with a retrying wrapper get an entry, so the dictionary is empty before
		/// Activate and lacks External while no external reader is connected.
		/// </summary>
		public IDictionary<RfidReaderType, RfidReaderStatus> RfidReaderStates
		{
			get
			{
				var rfidReaderStates = new Dictionary<RfidReaderType, RfidReaderStatus>();
				if (_retryingDosingReaderDevice != null)
				{
                    RfidReaderStatus status = GetRfidReaderStatus(_retryingDosingReaderDevice);
					rfidReaderStates.Add(RfidReaderType.Dosing, status);
				}

				if (_retryingSmartScanDevice != null)
				{
					RfidReaderStatus status = GetRfidReaderStatus(_retryingSmartScanDevice);
                    rfidReaderStates.Add(RfidReaderType.Internal, status);
				}

				if (_retryingEasyScanDevice != null)
				{
					RfidReaderStatus status = GetRfidReaderStatus(_retryingEasyScanDevice);
                    rfidReaderStates.Add(RfidReaderType.External, status);
				}

				return rfidReaderStates;
			}
		}

		private static RfidReaderStatus GetRfidReaderStatus(IRfidReaderDevice rfidReaderDevice)
		{
			ServiceStatus serviceStatus = rfidReaderDevice.ServiceStatus;
			RfidReaderStatus status = GetRfidReaderStatus(serviceStatus);
			return status;
		}

		/// <summary>
		/// Maps device service states to reader states, for example Initializing or
		/// IncompatibleInterfaceVersion to NotAvailable and Available to Ready; any other value
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		private static RfidReaderStatus GetRfidReaderStatus(ServiceStatus serviceStatus)
		{
			RfidReaderStatus rfidReaderStatus;
			switch (serviceStatus)
			{
				case ServiceStatus.NotInitialized:
				case ServiceStatus.Initializing:
					rfidReaderStatus = RfidReaderStatus.NotAvailable;
					break;
				case ServiceStatus.Available:
					rfidReaderStatus = RfidReaderStatus.Ready;
					break;
				case ServiceStatus.ConnectionError:
					rfidReaderStatus = RfidReaderStatus.ConnectionError;
					break;
				case ServiceStatus.IncompatibleInterfaceVersion:
					rfidReaderStatus = RfidReaderStatus.NotAvailable;
					break;
				default:
					throw new ArgumentOutOfRangeException("serviceStatus", 
						StringHelper.Format("Value '{0}' of '{1}' is not supported.", serviceStatus, typeof(ServiceStatus)));
			}
			return rfidReaderStatus;
		}

		/// <summary>
		/// Returns null both when the reader is missing and when it currently holds no tag.
		/// </summary>
		public TagInfo GetAttachedTag(RfidReaderType readerType)
		{
            IRfidTagReader tagReader = GetReader(readerType);
			
            if (tagReader != null)
            {
                return tagReader.CurrentTagInfo;
            }
            
			return null;
		}

		/// <summary>
		/// Reserves without waiting and returns false when the reader is missing (reservationId
		/// stays Guid.Empty) or when the reservation manager refuses because the tag is already
		/// reserved.
		/// </summary>
		public bool TryReserveRfidTag(RfidReaderType readerType, byte[] tagUid, out Guid reservationId)
		{
			reservationId = Guid.Empty;

			IRfidTagReader tagReader = GetReader(readerType);
			if (tagReader == null)
			{
				Logger.ErrorFormat("Reader of type '{0}' could not be aquired because it is not available.", readerType);
				return false;
			}

			var tagOnReader = TagOnReader.CreateSubjectForReservation(tagReader, tagUid);
			bool reservationSucceeded = _reservationManager.TryReserve(tagOnReader, out reservationId);
			if (!reservationSucceeded)
			{
				Logger.ErrorFormat("The tag with UID '{0}' on the reader of type '{1}' could not be aquired because it is already reserved.", 
									ConvertTagUidToString(tagUid),
									readerType);
			}

			return reservationSucceeded;
		}

		/// <summary>
		/// Formats each byte as two uppercase hex digits, for example bytes 4 and 161 become "0x04,
		/// 0xA1"; a null array makes Select throw ArgumentNullException.
		/// </summary>
		private static string ConvertTagUidToString(byte[] tagUid)
		{
			var stringUid = string.Join(", ", 
										 tagUid.Select(value => string.Format(CultureInfo.InvariantCulture, "0x{0:X2}", value)).ToArray());
			return stringUid;
		}

		/// <summary>
		/// Waiting variant: a null callback is replaced by NullHandler, and a missing reader faults
		/// the callback instead of throwing; otherwise the timeout and callback go unchanged to the
		/// reservation manager.
		/// </summary>
		public void ReserveRfidTag(RfidReaderType readerType, byte[] tagUid, int timeout, AsyncCallback<Guid> onTagReserved)
		{
			onTagReserved = onTagReserved ?? NullHandler;

		    IRfidTagReader tagReader = GetReader(readerType);
			if (tagReader == null)
			{
				var exception = new SpectraOperationFailedException(
					StringHelper.Format("Reader of type '{0}' could not be acquired because it is not available.", readerType));
				AsyncResult<Guid>.NotifyFaulted(onTagReserved, exception);
				return;
			}

			var tagOnReader = TagOnReader.CreateSubjectForReservation(tagReader, tagUid);
			_reservationManager.Reserve(tagOnReader, timeout, onTagReserved);
		}

		public void ReleaseRfidTag(Guid reservationId)
		{
			_reservationManager.Release(reservationId);
		}

		public byte[] GetTagUid(Guid reservationId)
		{
			// TagUid returns a new copy of the stored bytes on every read.
			TagOnReader tagOnReader = _reservationManager.GetReservationSubject(reservationId);
			return tagOnReader.TagUid;
		}

		public RfidReaderType GetReaderType(Guid reservationId)
		{
			TagOnReader tagOnReader = _reservationManager.GetReservationSubject(reservationId);
			return tagOnReader.TagReader.ReaderType;
		}

		public bool IsProtocolSupported(RfidReaderType rfidReaderType, Protocol protocol)
		{
            byte? driver = GetDriverOfProtocol(rfidReaderType, protocol);
            bool isSupported = driver.HasValue;
            return isSupported;
		}

		/// <summary>
		/// Returns null when the reader is missing, when it reports no driver for the protocol, or
		/// when the driver lookup fails with a SpectraException.
		/// </summary>
		public byte? GetDriverOfProtocol(RfidReaderType rfidReaderType, Protocol protocol)
		{
			IRfidTagReader rfidTagReader = GetReader(rfidReaderType);

			if (rfidTagReader == null)
			{
				Logger.WarnFormat("GetDriverOfProtocol: No reader found for reader type ({0})", rfidReaderType);
				return null;
			}

            var driver = GetDriverOfProtocol(rfidTagReader, protocol);
            // The checked cast throws OverflowException for a driver number above 255; a driver of
            // 3 comes back as (byte?)3.
            return driver.HasValue ? (byte?)checked((byte)driver.Value) : null;
		}

		[Obsolete("Use StartStandaloneScanning instead.")]
		public bool IsScanningActive(RfidReaderType readerType)
		{
            IRfidTagReader rfidTagReader = GetReader(readerType);
            
            if (rfidTagReader == null)
            {
                Logger.WarnFormat("IsScanningActive: No reader found for reader type ({0})", readerType);
                return false;
            }
            
			IEnumerable<int> drivers = GetDriversOfAllSupportedProtocols(rfidTagReader);

			var driverInfos = rfidTagReader.GetDriverInfos()
										   .Where(driverInfo => drivers.Contains(driverInfo.Driver)).ToArray();


			bool isScanningActive = driverInfos.Any(driverInfo => driverInfo.ScanningMode != ScanningMode.StopScanning);

			return isScanningActive;
		}

		[Obsolete("Use StartStandaloneScanning instead.")]
		public void StartScanning(RfidReaderType readerType)
		{
			IRfidTagReader rfidTagReader = GetReader(readerType);
            
            if (rfidTagReader == null)
            {
                Logger.WarnFormat("StartScanning: No reader found for reader type ({0})", readerType);
                return;
            }

			IEnumerable<int> drivers = GetDriversOfAllSupportedProtocols(rfidTagReader);

			rfidTagReader.StartScanning(drivers);
		}

		[Obsolete("Use StopStandaloneScanning instead.")]
		public void StopScanning(RfidReaderType readerType)
		{
			IRfidTagReader rfidTagReader = GetReader(readerType);
            
            if (rfidTagReader == null)
            {
                Logger.WarnFormat("StopScanning: No reader found for reader type ({0})", readerType);
                return;
            }

			IEnumerable<int> drivers = GetDriversOfAllSupportedProtocols(rfidTagReader);

			rfidTagReader.StopScanning(drivers);
		}

		/// <summary>
		/// Reads the field under the lock so the caller sees either the reader set up by Activate
		/// or ConnectEasyScan or null after teardown, never a partly assigned state; reader types
		/// other than the three handled here throw NotSupportedException.
		/// </summary>
		private IRfidTagReader GetReader(RfidReaderType readerType)
		{
			IRfidTagReader result;

			lock (_lockObj)
			{
				switch (readerType)
				{
					case RfidReaderType.Internal:
						result = _smartScanTagReader;
						break;
					case RfidReaderType.External:
						result = _easyScanTagReader;
						break;
					case RfidReaderType.Dosing:
						result = _dosingTagReader;
						break;
					default:
						string message = StringExtensions.FormatInvariant("{0}.{1} is not supported", typeof(RfidReaderType).Name, readerType);
						throw new NotSupportedException(message);
				}
			}

			return result;
		}

		/// <summary>
		/// The reservation's subject supplies the reader and UID; if another tag, or none, is now
		/// on that reader, the callback is faulted with SpectraOperationFailedException instead of
		/// issuing the read.
		/// </summary>
		public void ReadTagData(Guid reservationId, IEnumerable<DataBlockDefinition> tagDataBlockDefinitions,
								AsyncCallback<IEnumerable<TagDataBlock>> onTagDataRead)
		{
			onTagDataRead = onTagDataRead ?? NullHandler;
			TagOnReader tagOnReader = _reservationManager.GetReservationSubject(reservationId);

			if (IsReservedTagStillOnReader(tagOnReader))
			{
				tagOnReader.TagReader.ReadTagData(tagOnReader.TagUid, tagDataBlockDefinitions, onTagDataRead);
			}
			else
			{
				var exception = new SpectraOperationFailedException(
					StringHelper.Format("Reserved tag ({0}) was removed from reader ({1}).", ConvertTagUidToString(tagOnReader.TagUid), tagOnReader.TagReader.ReaderType));
				AsyncResult<IEnumerable<TagDataBlock>>.NotifyFaulted(onTagDataRead, exception);
			}
		}

		public void WriteTagData(Guid reservationId, IEnumerable<TagDataBlock> tagDataBlocks, 
								 AsyncCallback<CommandState> onTagDataWritten)
		{
			onTagDataWritten = onTagDataWritten ?? NullHandler;
			TagOnReader tagOnReader = _reservationManager.GetReservationSubject(reservationId);

			if (IsReservedTagStillOnReader(tagOnReader))
			{
				// The completion callback is wrapped so that TagDataUpdated fires for the UID
				// after the caller's callback, whatever outcome commandState carries; if the
				// caller's callback throws, the event is not raised.
				tagOnReader.TagReader.WriteTagData(tagOnReader.TagUid, tagDataBlocks,
												   commandState =>
													{
														onTagDataWritten(commandState);
														FireTagDataUpdated(tagOnReader.TagUid);
													});
			}
			else
			{
				var exception = new SpectraOperationFailedException(
					StringHelper.Format("Reserved tag ({0}) was removed from reader ({1}).", ConvertTagUidToString(tagOnReader.TagUid), tagOnReader.TagReader.ReaderType));
				AsyncResult<CommandState>.NotifyFaulted(onTagDataWritten, exception);
			}
		}

		public void FormatTag(Guid reservationId, AsyncCallback<CommandState> onTagFormatted)
		{
			onTagFormatted = onTagFormatted ?? NullHandler;
			TagOnReader tagOnReader = _reservationManager.GetReservationSubject(reservationId);

			if (IsReservedTagStillOnReader(tagOnReader))
			{
				tagOnReader.TagReader.FormatTag(tagOnReader.TagUid, onTagFormatted);
			}
			else
			{
				var exception = new SpectraOperationFailedException(
					StringHelper.Format("Reserved tag ({0}) was removed from reader ({1}).", ConvertTagUidToString(tagOnReader.TagUid), tagOnReader.TagReader.ReaderType));
				AsyncResult<CommandState>.NotifyFaulted(onTagFormatted, exception);
			}
		}

		/// <summary>
		/// Used in place of a missing callback: RethrowException surfaces any failure of the
		/// operation, cancellation is ignored, and every other exception propagates to whoever
		/// invoked the callback.
		/// </summary>
		private static void NullHandler<TResult>(AsyncResult<TResult> asyncResult)
		{
			try
			{
				asyncResult.RethrowException();
			}
			catch (SpectraOperationCanceledException)
			{
				// silently ignore "cancelation exception"
			}
		}

		/// <summary>
		/// Compares UIDs by content; with no tag on the reader the result is false.
		/// </summary>
		private static bool IsReservedTagStillOnReader(TagOnReader tagOnReader)
		{
			bool isTagOnReader = tagOnReader.TagReader.CurrentTagInfo != null
								 && tagOnReader.TagUid.ArrayEquals(tagOnReader.TagReader.CurrentTagInfo.UID);
			return isTagOnReader;
		}

		/// <summary>
		/// Repeated calls and calls after Dispose do nothing. Only devices reporting available get
		/// a wrapper and tag reader. The external reader is the first IRfidReaderPeripheral the
		/// peripheral manager lists, and its connection handler is attached even when it is still
		/// disconnected so that a later connection goes through ConnectEasyScan.
		/// </summary>
		public void Activate()
		{
			lock(_lockObj)
			{
				if (_disposed || _isActivated)
				{
					return;
				}

				if(_dosingReaderDevice.IsAvailable)
				{
				    _retryingDosingReaderDevice = _rfidReaderFactory.CreateRetryingReaderDevice(_dosingReaderDevice);
					_retryingDosingReaderDevice.ServiceStatusChanged += OnDosingReaderDeviceServiceStatusChanged;

					_dosingTagReader = _rfidReaderFactory.CreateTagReader(_retryingDosingReaderDevice, RfidReaderType.Dosing, _businessWorker);
                    _dosingTagReader.TagConnectionStateChanged += OnTagReaderTagConnectionStateChanged;
                }

				if(IsInternalReaderAvailable)
				{
					_retryingSmartScanDevice = _rfidReaderFactory.CreateRetryingReaderDevice(_smartSampleDevice);
					_retryingSmartScanDevice.ServiceStatusChanged += OnSmartScanDeviceServiceStatusChanged;

					_smartScanTagReader = _rfidReaderFactory.CreateTagReader(_retryingSmartScanDevice, RfidReaderType.Internal, _businessWorker);
					_smartScanTagReader.TagConnectionStateChanged += OnTagReaderTagConnectionStateChanged;
				}

				IPeripheral easyScanPeripheral = _peripheralManager.Peripherals
					.FirstOrDefault(peripheral => peripheral is IRfidReaderPeripheral);

				if (easyScanPeripheral != null)
				{
					// The peripheral also serves as the reader device that ConnectEasyScan wraps.
					var easyScan = (IRfidReaderPeripheral)easyScanPeripheral;
					easyScan.ConnectionStateChanged += OnEasyScanConnectionStateChanged;
					if (easyScan.ConnectionState == UsbRpcPeripheralConnectionState.Connected)
					{
						ConnectEasyScan(easyScan);
					}
				}

				_peripheralManager.DeviceRemoved += OnPeripheralManagerDeviceRemoved;
				_peripheralManager.DeviceAdded += OnPeripheralManagerDeviceAdded;

				// Set before scanning starts because OnTagReaderTagConnectionStateChanged drops
				// tag events while the flag is false.
				_isActivated = true;
				StartStandaloneScanning();
			}
		}

		/// <summary>
		/// Starts each present reader on its own, and a SpectraException from one is logged so the
		/// others still start. The flag is set even if every start failed or no reader exists.
		/// </summary>
		public void StartStandaloneScanning()
		{
			lock (_lockObj)
			{
				if (_dosingReaderDevice.IsAvailable && _dosingTagReader != null)
				{
					IEnumerable<int> driversDosing = GetDriversOfAllSupportedProtocols(_dosingTagReader);
					try
					{
						_dosingTagReader.StartScanning(driversDosing);
					}
					catch (SpectraException spEx)
					{
						Logger.Warn("StartScanning call on RFID reader of dosing module has failed.", spEx);
					}
				}

				if (IsInternalReaderAvailable && _smartScanTagReader != null)
				{
					IEnumerable<int> driversSmartScan = GetDriversOfAllSupportedProtocols(_smartScanTagReader);
					try
					{
						_smartScanTagReader.StartScanning(driversSmartScan);
					}
					catch (SpectraException spEx)
					{
						Logger.Warn("StartScanning call on SmartScan has failed.", spEx);
					}
		
				}

				StartStandaloneEasyScanScanning();

				_standaloneScanningActive = true;
			}
		}

		/// <summary>
		/// Callers hold _lockObj; with no external reader this does nothing.
		/// </summary>
		private void StartStandaloneEasyScanScanning()
		{

			if (_easyScanTagReader != null)
			{
				try
				{
					IEnumerable<int> driversEasyScan = GetDriversOfAllSupportedProtocols(_easyScanTagReader);
					_easyScanTagReader.StartScanning(driversEasyScan);
				}
				catch (SpectraException spEx)
				{
					Logger.Warn("StartScanning call on EasyScan has failed.", spEx);
				}
				
			}

		}

		/// <summary>
		/// Unhooks device added and removed events first, so no external reader connects during
		/// teardown. It then drops every reservation subject and stops scanning while the readers
		/// still exist. Each reader is then unsubscribed, disposed before its wrapper (the reader
		/// was built on that wrapper) and nulled. No disconnect notifications are sent for the
		/// dropped tags.
		/// </summary>
		public void Deactivate()
		{
			lock (_lockObj)
			{
				if (_disposed || !_isActivated)
				{
					return;
				}
				_peripheralManager.DeviceRemoved -= OnPeripheralManagerDeviceRemoved;
				_peripheralManager.DeviceAdded -= OnPeripheralManagerDeviceAdded;

				// A predicate that is always true removes every registered subject, whatever
				// reader it belongs to.
				_reservationManager.UnregisterSubjects(tagOnReader => true);

				StopStandaloneScanning();

				if (_smartScanTagReader != null)
				{
					_smartScanTagReader.TagConnectionStateChanged -= OnTagReaderTagConnectionStateChanged;
					_retryingSmartScanDevice.ServiceStatusChanged -= OnSmartScanDeviceServiceStatusChanged;
					if (_smartScanTagReader is IDisposable)
					{
						((IDisposable)_smartScanTagReader).Dispose();
					}
					if (_retryingSmartScanDevice is IDisposable)
					{
						((IDisposable)_retryingSmartScanDevice).Dispose();
					}
					_smartScanTagReader = null;
					_retryingSmartScanDevice = null;
				}

				if (_dosingTagReader != null)
				{
					_dosingTagReader.TagConnectionStateChanged -= OnTagReaderTagConnectionStateChanged;
					_retryingDosingReaderDevice.ServiceStatusChanged -= OnDosingReaderDeviceServiceStatusChanged;
					if (_dosingTagReader is IDisposable)
					{
						((IDisposable) _dosingTagReader).Dispose();
					}
					if (_retryingDosingReaderDevice is IDisposable)
					{
						((IDisposable)_retryingDosingReaderDevice).Dispose();
					}
					_dosingTagReader = null;
					_retryingDosingReaderDevice = null;
				}

				if (_easyScanTagReader != null)
				{
					_easyScanTagReader.TagConnectionStateChanged -= OnTagReaderTagConnectionStateChanged;
					_retryingEasyScanDevice.ServiceStatusChanged -= OnEasyScanDeviceServiceStatusChanged;
					if (_easyScanTagReader is IDisposable)
					{
						((IDisposable)_easyScanTagReader).Dispose();
					}
					if (_retryingEasyScanDevice is IDisposable)
					{
						((IDisposable)_retryingEasyScanDevice).Dispose();
					}
					_easyScanTagReader = null;
					_retryingEasyScanDevice = null;
				}

				// Detaches the connection handler from the first IRfidReaderPeripheral now listed,
				// the same lookup Activate uses.
				IPeripheral easyScan = _peripheralManager.Peripherals
					.FirstOrDefault(peripheral => peripheral is IRfidReaderPeripheral);
				if (easyScan != null)
				{
					var easyScanPeripheral = (IRfidReaderPeripheral)easyScan;
					easyScanPeripheral.ConnectionStateChanged -= OnEasyScanConnectionStateChanged;
				}

				_isActivated = false;
			}
		}

		/// <summary>
		/// Stops in the order internal, dosing, external. Readers are checked only for null, not
		/// for device availability, and each SpectraException is logged and does not stop the rest.
		/// </summary>
		public void StopStandaloneScanning()
		{
			lock(_lockObj)
			{
				if (_smartScanTagReader != null)
				{
					IEnumerable<int> driversSmart = GetDriversOfAllSupportedProtocols(_smartScanTagReader);
					try
					{
						_smartScanTagReader.StopScanning(driversSmart);
					}
					catch(SpectraException sEx)
					{
						Logger.Warn("StopScanning call on SmartScan has failed.", sEx);
					}
				}

				if (_dosingTagReader != null)
				{
					IEnumerable<int> driversDosing = GetDriversOfAllSupportedProtocols(_dosingTagReader);
				    try
                    {
				    	_dosingTagReader.StopScanning(driversDosing);
				    }
				    catch (SpectraException sEx)
				    {
				    	Logger.Warn("StopScanning call on RFID reader of dosing module has failed has failed.", sEx);
				    }
				}

				if (_easyScanTagReader != null)
				{
					IEnumerable<int> drilversEasyScan = GetDriversOfAllSupportedProtocols(_easyScanTagReader);
					try
					{
						_easyScanTagReader.StopScanning(drilversEasyScan);
					}
					catch(SpectraException sEx)
					{
						Logger.Warn("StopScanning call on EasyScan has failed.", sEx);
					}
				}
				_standaloneScanningActive = false;
			}
		}

		/// <summary>
		/// Empty when the internal reader device is unavailable; otherwise one entry holding the
		/// translated module name and the device's software version and hardware id.
		/// </summary>
		public IEnumerable<OptionalModuleInfo> OptionalModuleInfos
		{
			get
			{
				if (_smartSampleDevice == null || !_smartSampleDevice.IsAvailable)
				{
					return new List<OptionalModuleInfo>();
				}

				OptionalModuleInfo optionalModuleInfo = new OptionalModuleInfo(
					_localization.Translate("{GlobalDeviceTypeModulusRfidSmartSample}"),
					true, _smartSampleDevice.DeviceInfo.SoftwareInfo.Version, _smartSampleDevice.DeviceInfo.SoftwareInfo.HardwareId);
				return new List<OptionalModuleInfo> { optionalModuleInfo};
			}
		}

		/// <summary>
		/// The list holds the ISO 14223 driver first, then the ISO 15693 driver. It is empty when
		/// neither protocol is supported or both lookups failed.
		/// </summary>
		private static IEnumerable<int> GetDriversOfAllSupportedProtocols(IRfidTagReader reader)
		{
		    var drivers = new List<int>();
            
            int? driverOfProtocolEpcClass1Generation2 = GetDriverOfProtocol(reader, Protocol.ISO_14223);
            if (driverOfProtocolEpcClass1Generation2.HasValue)
            {
                drivers.Add(driverOfProtocolEpcClass1Generation2.Value);
            }

            int? driverOfProtocolIso15693 = GetDriverOfProtocol(reader, Protocol.Iso15693);
            if (driverOfProtocolIso15693.HasValue)
            {
                drivers.Add(driverOfProtocolIso15693.Value);
            }
            return drivers;
		}

		/// <summary>
		/// SpectraException from GetDriverInfos is logged and turned into null. More than one entry
		/// for the protocol makes SingleOrDefault throw InvalidOperationException, which is not
		/// caught here.
		/// </summary>
		private static int? GetDriverOfProtocol(IRfidTagReader reader, Protocol protocol)
		{
            int? driver = null;

            try
            {
                DriverInfo driverInfo = reader.GetDriverInfos().SingleOrDefault(info => info.Protocol == protocol);
                driver = driverInfo == null ? null : (int?)driverInfo.Driver;
            }
            catch (SpectraException spEx)
            {
                string readerTypeString = (reader != null) ? reader.ReaderType.ToString() : "n/a";
                Logger.Warn(StringHelper.Format("GetDriverInfos() has failed for reader '{0}' and protocol '{1}'.", readerTypeString, protocol), spEx);
            }

            return driver;
		}

		/// <summary>
		/// These three handlers are attached to the retrying wrappers in Activate and
		/// ConnectEasyScan and differ only in the reader type they report.
		/// </summary>
		private void OnSmartScanDeviceServiceStatusChanged(object sender, RpcServiceStatusChangedEventArgs serviceStatusEventArgs)
		{
			RaiseRfidReaderStatusChanged(RfidReaderType.Internal, serviceStatusEventArgs.Status);
		}

		private void OnDosingReaderDeviceServiceStatusChanged(object sender, RpcServiceStatusChangedEventArgs serviceStatusEventArgs)
		{
			RaiseRfidReaderStatusChanged(RfidReaderType.Dosing, serviceStatusEventArgs.Status);
		}

		private void OnEasyScanDeviceServiceStatusChanged(object sender, RpcServiceStatusChangedEventArgs serviceStatusEventArgs)
		{
			RaiseRfidReaderStatusChanged(RfidReaderType.External, serviceStatusEventArgs.Status);
		}

        /// <summary>
        /// Uses the same mapping as RfidReaderStates, so polled and pushed states agree; an
        /// unsupported status throws from inside the device's event.
        /// </summary>
        private void RaiseRfidReaderStatusChanged(RfidReaderType rfidReaderType, ServiceStatus serviceStatus)
        {
            RfidReaderStatus rfidReaderStatus = GetRfidReaderStatus(serviceStatus);
            RfidReaderStatusChanged.Raise(this, new RfidReaderStatusChangedEventArgs(rfidReaderType, rfidReaderStatus));
        }

		/// <summary>
		/// Drops the event when the service is disposed or inactive, checked under the lock.
		/// Because the comparer ignores Driver, a second Connected event for the same UID on the
		/// same reader is logged and dropped without notifying, even with a different driver. A
		/// Disconnected event removes the matching subject and is always passed on. For example,
		/// UID 01 02 connecting on the dosing reader registers once, and its disconnect unregisters
		/// it.
		/// </summary>
		private void OnTagReaderTagConnectionStateChanged(object sender, TagInfoEventArgs args)
		{
			IRfidTagReader tagReader;
			lock (_lockObj)
			{
				if (_disposed || !_isActivated)
				{
					return;
				}
			}
			tagReader = (IRfidTagReader)sender;

			var tagOnReader = TagOnReader.CreateSubjectForRegistration(tagReader, args.TagInfo.UID, args.TagInfo.Driver);
			if (args.TagInfo.TagConnState == TagConnState.Connected)
			{
			    if (_reservationManager.GetSubjects(registeredTag => TagOnReader.Comparer.Equals(registeredTag, tagOnReader)).Any())
			    {
			        Logger.WarnFormat("Tag ('{0}') has been connected a second time without being disconnected before " +
			                          "(happens if StartScanning is called twice for the same driver without calling StopScanning before).", ConvertTagUidToString(tagOnReader.TagUid));
			        return;
			    }
			    
                _reservationManager.RegisterSubject(tagOnReader);
			}
			else
			{
				_reservationManager.UnregisterSubjects(registeredTag => TagOnReader.Comparer.Equals(registeredTag, tagOnReader));
			}
			NotifyTagConnectionStateChanged(tagReader.ReaderType, args.TagInfo);
		}

		/// <summary>
		/// Copies the handler list under the lock and queues one task that calls every handler
		/// subscribed at that moment; later subscribe or unsubscribe calls do not affect tasks
		/// already queued.
		/// </summary>
		private void NotifyTagConnectionStateChanged(RfidReaderType rfidReaderType, 
													 TagInfo tagInfo)
		{
			lock (_lockObj)
			{
				var handlers = TagConnectionStateChangedNotificationHandlers;
				if (handlers != null)
				{
					_businessWorker.DoTask(() => handlers(rfidReaderType, tagInfo));
				}
			}
		}

		/// <summary>
		/// Raised on the thread that completes the write, not through the business worker.
		/// </summary>
		private void FireTagDataUpdated(byte[] uid)
		{
			var handler = TagDataUpdated;
			if (handler != null)
			{
				var args = new TagDataUpdatedEventArgs(uid);
				handler.Invoke(this, args);
			}
		}

		/// <summary>
		/// Reads the external reader under the lock, then acts on the peripheral's current
		/// ConnectionState rather than the state in args. It connects only when no reader exists
		/// and disconnects only when one does, so a repeated state is ignored. The event is raised
		/// outside the lock.
		/// </summary>
		private void OnEasyScanConnectionStateChanged(object sender, Devices.SerialRpcDevice.StateChangedEventArgs<UsbRpcPeripheralConnectionState> args)
		{
			IRfidTagReader easyScanTagReader;
			lock (_lockObj)
			{
				easyScanTagReader = _easyScanTagReader;
			}
			var easyScan = (IRfidReaderPeripheral)sender;
			if (easyScan.ConnectionState == UsbRpcPeripheralConnectionState.Connected && easyScanTagReader == null)
			{
				ConnectEasyScan(easyScan);
				FireExternalReaderConnectionStateChanged();
			}
			else if (easyScan.ConnectionState == UsbRpcPeripheralConnectionState.Disconnected && easyScanTagReader != null)
			{
				DisconnectEasyScan();
				FireExternalReaderConnectionStateChanged();
			}

		}

		/// <summary>
		/// Activate calls this already holding the lock; the connection handler does not, so it
		/// locks here. Scanning starts only while standalone scanning is on, so a reader plugged in
		/// after StopStandaloneScanning stays idle.
		/// </summary>
		private void ConnectEasyScan(IRfidReaderDevice easyScan)
		{
			lock (_lockObj)
			{
				_retryingEasyScanDevice = _rfidReaderFactory.CreateRetryingReaderDevice(easyScan);
				_retryingEasyScanDevice.ServiceStatusChanged += OnEasyScanDeviceServiceStatusChanged;

				_easyScanTagReader = _rfidReaderFactory.CreateTagReader(_retryingEasyScanDevice, 
																		  RfidReaderType.External, 
																		  _businessWorker);
				_easyScanTagReader.TagConnectionStateChanged += OnTagReaderTagConnectionStateChanged;

				if (_standaloneScanningActive)
				{
					StartStandaloneEasyScanScanning();
				}
			}
		}

		private void DisconnectEasyScan()
		{
			IEnumerable<TagOnReader> tagsOnReader;
			lock (_lockObj)
			{
				// Subjects are collected before they are unregistered so that disconnect
				// notifications can still be sent for them after the lock is released.
				tagsOnReader = _reservationManager.GetSubjects(tagOnReader => tagOnReader.TagReader == _easyScanTagReader);
				_reservationManager.UnregisterSubjects(tagOnReader => tagOnReader.TagReader  == _easyScanTagReader);
				

				_easyScanTagReader.TagConnectionStateChanged -= OnTagReaderTagConnectionStateChanged;
				
				var disposableReader = _easyScanTagReader as IDisposable;
				if (disposableReader != null)
				{
					disposableReader.Dispose();
				}

				var disposableDevice = _retryingEasyScanDevice as IDisposable;
				if (disposableDevice != null)
				{
					disposableDevice.Dispose();
				}

				_easyScanTagReader = null;
				_retryingEasyScanDevice = null;
			}
			NotifyTagsDisconnectedFromEasyScan(tagsOnReader);
		}

		/// <summary>
		/// Builds a Disconnected TagInfo for each subject the reader held; GetValueOrDefault puts 0
		/// in Driver when the subject has none.
		/// </summary>
		private void NotifyTagsDisconnectedFromEasyScan(IEnumerable<TagOnReader> tagsOnReader)
		{
			foreach (TagOnReader tagOnReader in tagsOnReader)
			{
				if (Logger.IsInfoEnabled)
				{
					Logger.InfoFormat("Notifying tag '{0}' as disconnected because external reader got disconnected.", 
									   ConvertTagUidToString(tagOnReader.TagUid));
				}

				var tagInfo = new TagInfo
							  {
							  	UID = tagOnReader.TagUid,
							  	TagConnState = TagConnState.Disconnected,
							  	Driver = tagOnReader.Driver.GetValueOrDefault(),
							  };
				NotifyTagConnectionStateChanged(tagOnReader.TagReader.ReaderType, tagInfo);
			}
		}

		private void FireExternalReaderConnectionStateChanged()
		{
			// The state is read after ConnectEasyScan or DisconnectEasyScan has finished, so it
			// matches the change just made.
			var args = new ExternalReaderConnectionStateChangedEventArgs(ExternalReaderConnectionState);
			ExternalReaderConnectionStateChanged.Raise(this, args);
		}

		/// <summary>
		/// Only detaches handlers: the tag reader, its wrapper and its reservation subjects stay in
		/// place.
		/// </summary>
		private void OnPeripheralManagerDeviceRemoved(object sender, PluggedDeviceInfoEventArgs args)
		{
			lock (_lockObj)
			{
				if (_easyScanTagReader != null && args.Device is IRfidReaderPeripheral)
				{
					_easyScanTagReader.TagConnectionStateChanged -= OnTagReaderTagConnectionStateChanged;
				}
				var easyScan = args.Device as IRfidReaderPeripheral;
				if (easyScan != null)
				{
					easyScan.ConnectionStateChanged -= OnEasyScanConnectionStateChanged;
				}
			}
		}

		/// <summary>
		/// After subscribing, the current connection state is replayed through the same handler, so
		/// a peripheral that is already connected when added is taken into use at once.
		/// </summary>
		private void OnPeripheralManagerDeviceAdded(object sender, PluggedDeviceInfoEventArgs args)
		{
			var peripheral = args.Device as IRfidReaderPeripheral;
			if (peripheral != null)
			{
				peripheral.ConnectionStateChanged += OnEasyScanConnectionStateChanged;
				var stateChangedEventArgs = new Devices.SerialRpcDevice.StateChangedEventArgs<UsbRpcPeripheralConnectionState>(peripheral.ConnectionState);
				OnEasyScanConnectionStateChanged(peripheral, stateChangedEventArgs);
			}
		}

        #region Implementation of IDisposable

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Deactivate runs only on the first call with disposing true; _disposed is set after it,
		/// because Deactivate returns at once when the flag is already set. After that, Activate
		/// and Deactivate do nothing.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					Deactivate();
				}
			}
			_disposed = true;
		}

        #endregion

		/// <summary>
		/// Reservation subject pairing a tag reader with a tag UID. Driver is set only for subjects
		/// created from tag events and stays null for those created for a reservation.
		/// </summary>
		private class TagOnReader
		{
			private readonly IEnumerable<byte> _tagUid;

			public static TagOnReader CreateSubjectForReservation(IRfidTagReader tagReader, byte[] tagUid)
			{
			    var tagOnReader = new TagOnReader(tagReader, tagUid);
				return tagOnReader;
			}
			
            private TagOnReader(IRfidTagReader tagReader, byte[] tagUid)
            {
                TagReader = tagReader.ThrowIfNull("tagReader");
                // A null UID becomes an empty array, so the comparer and hash never see null; a
                // non-null array is kept as given, not copied.
                _tagUid = (tagUid == null) ? new byte[0] : tagUid;
                Driver = null;
            }

            public static TagOnReader CreateSubjectForRegistration(IRfidTagReader tagReader, byte[] tagUid, byte driver)
            {
                var tagOnReader = new TagOnReader(tagReader, tagUid, driver);
                return tagOnReader;
            }

			private TagOnReader(IRfidTagReader tagReader, byte[] tagUid, byte driver)
			{
				TagReader = tagReader.ThrowIfNull("tagReader");
				_tagUid = (tagUid == null) ? new byte[0] : tagUid;
				Driver = driver;
			}

			#region Comparer

			private sealed class TagOnReaderComparer : IEqualityComparer<TagOnReader>
			{
				public bool Equals(TagOnReader x, TagOnReader y)
				{
					if (ReferenceEquals(x, y))
					{
						return true;
					}
					if (ReferenceEquals(x, null))
					{
						return false;
					}
					if (ReferenceEquals(y, null))
					{
						return false;
					}
					if (x.GetType() != y.GetType())
					{
						return false;
					}
					// Matches on tag reader equality and UID bytes in order; Driver plays no part.
					return Equals(x.TagReader, y.TagReader) && x._tagUid.SequenceEqual(y._tagUid);
				}

				/// <summary>
				/// BitConverter turns bytes 1 and 2 into "01-02"; equal UIDs give equal strings,
				/// which keeps the hash consistent with Equals, and 397 spreads the reader hash
				/// before the XOR.
				/// </summary>
				public int GetHashCode(TagOnReader obj)
				{
					string uid = BitConverter.ToString(obj.TagUid);
					unchecked
					{
						return (obj.TagReader.GetHashCode() * 397) ^ uid.GetHashCode();
					}
				}
			}

			/// <summary>
			/// Returns a new comparer on each read; it holds no state, so any instance behaves the
			/// same.
			/// </summary>
			public static IEqualityComparer<TagOnReader> Comparer
			{
				get
				{
					return new TagOnReaderComparer();
				}
			}

			#endregion

			public IRfidTagReader TagReader { get; private set; }
			/// <summary>
			/// A new array on every read, so changing the returned array leaves the stored bytes
			/// unchanged.
			/// </summary>
			public byte[] TagUid { get { return _tagUid.ToArray(); } }
			public byte? Driver { get; private set; }
		}
	}
}
