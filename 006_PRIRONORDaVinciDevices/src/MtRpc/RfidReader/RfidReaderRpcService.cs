/*
 * Exposes one RFID reader reached over an RPC device link. On start it picks the first looked-up
 * device whose type is in the configured set, builds a proxy for that device's node id and
 * subscribes to the callback provider's tag events. Driver count, driver info and scanning
 * start/stop go straight through the proxy via Execute. Tag reads and writes are sent through two
 * async request executors and finish only when the matching callback event for the same node id
 * arrives. Shutdown releases the proxy and subscriptions and fails pending requests; device info
 * and driver count are shared state guarded by one lock.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.DaVinci.Devices.RpcDevice;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader
{
    /// <summary>
    /// Acts as both the RPC-backed service and the event source for tag presence; tag data results
    /// are delivered through per-call callbacks instead of events.
    /// </summary>
    public class RfidReaderRpcService : RpcDeviceServiceBase, IRfidReaderRpcService
    {
        /// <summary>
        /// The same value bounds every tag read and every tag write request handed to the
        /// executors.
        /// </summary>
        private const int RfidReadWriteTimeout = 30000;

        /// <summary>
        /// Filled in OnStarting and cleared in ReleaseResources; both executors and every Execute
        /// call reach the reader through this single reference, so they all share its lifetime.
        /// </summary>
        private readonly PRIRONOR.DaVinci.Base.Threading.ThreadSafeReference<Generated.IRfidReaderProxy> _proxyReference = new
            PRIRONOR.DaVinci.Base.Threading.ThreadSafeReference<Generated.IRfidReaderProxy>();

        private readonly ProxyFactory<Generated.IRfidReaderProxy> _readerProxyFactory;
        private readonly IRfidReaderCallbackProvider _rfidReaderCallbackProvider;
        /// <summary>
        /// Returned by Activate in OnStarting and handed back to Deactivate in ReleaseResources to
        /// end that activation.
        /// </summary>
        private System.Guid _rfidReaderCallbackProviderActivationId;
        private readonly IRpcDispatcher _dispatcher;
        private readonly DeviceType[] _deviceTypes;
        /// <summary>
        /// Guards _deviceInfo and _numberOfDrivers, which are written during start and read through
        /// the public properties.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Tracks the tag read that is currently pending; its result is supplied later by
        /// OnTagReadDataReceived through HandleResult.
        /// </summary>
        private readonly AsyncRpcRequestExecutor<Generated.IRfidReaderProxy, TagReadDataParameters,
            TagReadData> _tagReadDataRequestExecutor;

        private readonly AsyncRpcRequestExecutor<Generated.IRfidReaderProxy, TagWriteDataParameters, TagWriteState>
            _tagWriteDataRequestExecutor;

        private DeviceInfo _deviceInfo;
        /// <summary>
        /// Node id of the chosen reader; every callback handler compares against it and drops
        /// events from other nodes.
        /// </summary>
        private byte _nodeId;
        private int _numberOfDrivers;

        public event System.EventHandler<TagInfoEventArgs> TagInfoReceived;

        public RfidReaderRpcService(DeviceType[] deviceTypes, ProxyFactory<
                                                                  Generated.IRfidReaderProxy>
                                                              proxyFactory,
                                    IRfidReaderCallbackProvider rfidReaderCallbackProvider, IRpcDispatcher dispatcher,
                                    ITimerFactory timerFactory, IWorker backgroundWorker)
        {
            // timerFactory and backgroundWorker are only null-checked and passed to the executors;
            // they are not stored on the service.
            _deviceTypes = ParameterHelper.ThrowIfNull(deviceTypes, "deviceTypes");
            _readerProxyFactory = ParameterHelper.ThrowIfNull(proxyFactory, "proxyFactory");
            _rfidReaderCallbackProvider = ParameterHelper.ThrowIfNull(rfidReaderCallbackProvider,
                                                                      "rfidReaderCallbackProvider");
            _dispatcher = ParameterHelper.ThrowIfNull(dispatcher, "dispatcher");
            ParameterHelper.ThrowIfNull(timerFactory, "timerFactory");
            ParameterHelper.ThrowIfNull(backgroundWorker, "backgroundWorker");

            // One call executor bound to _proxyReference is shared by both request executors, so
            // reads and writes reach the same proxy as the synchronous calls.
            var rpcCallExecutor = new RpcCallExecutor<Generated.IRfidReaderProxy>(this,
                                                                                  _proxyReference);

            // The request delegate only sends the read command; the executor then waits, up to the
            // timeout given per call, for HandleResult or a failure.
            _tagReadDataRequestExecutor =
                new AsyncRpcRequestExecutor<Generated.IRfidReaderProxy, TagReadDataParameters,
                    TagReadData>(
                    this.Logger, rpcCallExecutor, timerFactory, backgroundWorker,
                    new DelegatingAsyncRequestDefinition<Generated.IRfidReaderProxy, TagReadDataParameters>(
                        "TagReadData",
                        (proxy, parameters) =>
                            proxy.TagReadData(parameters.Driver, parameters.Uid,
                                              parameters.Address, parameters.Size),
                        MapRpcRequestExceptionDelegate));

            // Same pattern as reads: the delegate sends the write command and the TagWriteState
            // result arrives later through OnTagWriteStateReceived.
            _tagWriteDataRequestExecutor =
                new AsyncRpcRequestExecutor<Generated.IRfidReaderProxy, TagWriteDataParameters,
                    TagWriteState>(
                    this.Logger, rpcCallExecutor, timerFactory, backgroundWorker,
                    new DelegatingAsyncRequestDefinition<Generated.IRfidReaderProxy, TagWriteDataParameters>(
                        "TagWriteData",
                        (proxy, parameters) =>
                            proxy.TagWriteData(parameters.Driver, parameters.Uid,
                                               parameters.Address, parameters.TagData),
                        MapRpcRequestExceptionDelegate));
        }

        /// <summary>
        /// Turns the three reader-specific RPC exceptions into call errors carrying a service-level
        /// exception with a readable message; returning null leaves any other RPC exception
        /// unmapped.
        /// </summary>
        private static RpcExceptionMapping MapRpcRequestExceptionDelegate(RpcException rpcException)
        {
            if (rpcException is RfidReaderInvalidUidException)
            {
                return new RpcExceptionMapping(RpcCallExceptionType.CallError,
                                               new SpectraOperationFailedException("Invalid UID provided."));
            }
            else if (rpcException is RfidReaderCommandInProgressException)
            {
                // A busy reader is reported as a refused operation rather than a failed one, so
                // callers can tell "try later" apart from a bad UID or a missing tag.
                return new RpcExceptionMapping(RpcCallExceptionType.CallError,
                                               new SpectraOperationRefusedException(
                                                   "Another command is already in progress."));
            }
            else if (rpcException is RfidReaderNoTransponderAvailableException)
            {
                return new RpcExceptionMapping(RpcCallExceptionType.CallError,
                                               new SpectraOperationFailedException(
                                                   "The RFID transponder with the requested UID is not available (anymore)."));
            }

            return null;
        }

        /// <summary>
        /// Null before a successful start, and also after a start whose lookup found no matching
        /// device or one without software info.
        /// </summary>
        public DeviceInfo DeviceInfo
        {
            get
            {
                DeviceInfo deviceInfo;

                lock (_lock)
                {
                    deviceInfo = _deviceInfo;
                }

                return deviceInfo;
            }
        }

        public int NumberOfDrivers
        {
            get
            {
                int numberOfDrivers;

                lock (_lock)
                {
                    numberOfDrivers = _numberOfDrivers;
                }

                return numberOfDrivers;
            }
        }

        /// <summary>
        /// Returns Unavailable when no matching device exists, InitializationError when one of the
        /// caught exceptions occurs, and Success only after the driver count was read.
        /// </summary>
        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            PRIRONOR.DaVinci.Devices.SerialRpcDevice.IRpcDevice rpcDevice = null;
            try
            {
                // The lookup arguments are passed through unchanged; among several matches the
                // first device in the returned list whose type is in _deviceTypes is taken.
                IList<PRIRONOR.DaVinci.Devices.SerialRpcDevice.IRpcDevice> rpcDevices =
                    rpcDeviceLookup.Lookup(23, 0);
                rpcDevice = rpcDevices.FirstOrDefault(device => _deviceTypes.Contains(device.DeviceType));
                // Runs before the null check, so a lookup with no match resets any earlier device
                // info to null.
                InitializeDeviceInfo(rpcDevice);
                if (rpcDevice == null)
                {
                    return RpcDeviceServiceStartResult.Unavailable;
                }

                _nodeId = rpcDevice.NodeId;

                Generated.IRfidReaderProxy proxy = _readerProxyFactory(_nodeId, _dispatcher);

                // The proxy has to be in the reference before the Execute call in the second try
                // block, which reads it from there.
                _proxyReference.Set(proxy);

                // Subscriptions follow activation; ReleaseResources undoes them in the reverse
                // order before deactivating with this id.
                _rfidReaderCallbackProviderActivationId =
                    _rfidReaderCallbackProvider.Activate();
                _rfidReaderCallbackProvider.TagInfoReceived += this.OnTagInfoReceived;
                _rfidReaderCallbackProvider.TagReadDataReceived += this.OnTagReadDataReceived;
                _rfidReaderCallbackProvider.TagWriteStateReceived += this.OnTagWriteStateReceived;
            }
            catch (System.TimeoutException e)
            {
                // Each of these four exception kinds is logged and mapped to InitializationError;
                // any other exception type leaves this method uncaught.
                LogExceptionDuringStartup(rpcDevice, e);
                return RpcDeviceServiceStartResult.InitializationError;
            }
            catch (IOException e)
            {
                LogExceptionDuringStartup(rpcDevice, e);
                return RpcDeviceServiceStartResult.InitializationError;
            }
            catch (System.ObjectDisposedException e)
            {
                LogExceptionDuringStartup(rpcDevice, e);
                return RpcDeviceServiceStartResult.InitializationError;
            }
            catch (Spectra.BaseFramework.Exceptions.SpectraException e)
            {
                LogExceptionDuringStartup(rpcDevice, e);
                return RpcDeviceServiceStartResult.InitializationError;
            }

            try
            {
                // The driver count is read once at start and kept; GetDriverInfos later loops over
                // this cached value.
                lock (_lock)
                {
                    _numberOfDrivers = this.Execute(_proxyReference, proxy => proxy.GetNumberOfDrivers(),
                                                    "GetNumberOfDrivers");
                }
            }
            catch (Spectra.BaseFramework.Exceptions.SpectraException e)
            {
                LogExceptionDuringStartup(rpcDevice, e);
                return RpcDeviceServiceStartResult.InitializationError;
            }

            return RpcDeviceServiceStartResult.Success;
        }

        /// <summary>
        /// Falls back to an empty device name when the device or its node information is null, so
        /// the warning can still be written.
        /// </summary>
        private void LogExceptionDuringStartup(PRIRONOR.DaVinci.Devices.SerialRpcDevice.IRpcDevice readerDevice,
                                               System.Exception exception)
        {
            string deviceName = string.Empty;
            if (readerDevice != null && readerDevice.NodeInformation != null)
            {
                deviceName = readerDevice.NodeInformation.Name;
            }

            Logger.Warn(
                StringHelper.Format(
                    @"OnStarting has failed when trying to access RFID reader ({0}). The reader was possibly already disconnected again.",
                    deviceName), exception);
        }

        private void InitializeDeviceInfo(PRIRONOR.DaVinci.Devices.SerialRpcDevice.IRpcDevice readerDevice)
        {
            // A device with no software info gives null device info, the same as no device at all.
            DeviceSoftwareInfo softwareInfo = readerDevice == null ? null : readerDevice.DeviceSoftwareInfo;

            lock (_lock)
            {
                _deviceInfo = softwareInfo != null ? new DeviceInfo(readerDevice.DeviceType, softwareInfo,
                                                                    readerDevice.NodeInformation.SerialNumber) : null;
            }
        }

        /// <summary>
        /// Resources are released first, so no further callback can complete a request; then any
        /// read or write still pending is failed with the shutdown reason.
        /// </summary>
        protected override void OnShuttingDown()
        {
            ReleaseResources();
            _tagReadDataRequestExecutor.Fail(@"RfidReaderRpcService Shutdown");
            _tagWriteDataRequestExecutor.Fail(@"RfidReaderRpcService Shutdown");
        }

        /// <summary>
        /// Pending requests are failed before the executors are disposed, so their callers are told
        /// the operation ended instead of waiting out the timeout.
        /// </summary>
        protected override void OnDisposing()
        {
            base.OnDisposing();

            _tagReadDataRequestExecutor.Fail(@"RfidReaderRpcService Disposal");
            _tagWriteDataRequestExecutor.Fail(@"RfidReaderRpcService Disposal");

            _tagReadDataRequestExecutor.Dispose();
            _tagWriteDataRequestExecutor.Dispose();
        }

        /// <summary>
        /// Makes one RPC per driver index from 0 up to the cached count minus one; for a count of 3
        /// it calls GetDriverInfo(0), (1) and (2), and a count of 0 returns an empty list.
        /// </summary>
        public IEnumerable<Generated.DriverInfo> GetDriverInfos()
        {
            var driverInfos = new List<Generated.DriverInfo>();

            for (byte driver = 0; driver < _numberOfDrivers; driver++)
            {
                var driverInfo = this.Execute(_proxyReference, p => p.GetDriverInfo(driver), @"GetDriverInfo");

                driverInfos.Add(driverInfo);
            }

            return driverInfos;
        }

        public void ScanningStart(
            IEnumerable<int> drivers)
        {
            // Each int is narrowed to a byte; in the default unchecked context a value of 257
            // becomes 1. ToArray fixes the list before it is captured by the RPC lambda.
            var byteDrivers = drivers.Select(d => (byte) d).ToArray();

            this.Execute(_proxyReference, proxy => proxy.ScanningStart(byteDrivers), @"ScanningStart");
        }

        public void ScanningStop(
            IEnumerable<int> drivers)
        {
            var byteDrivers = drivers.Select(d => (byte) d).ToArray();

            this.Execute(_proxyReference, proxy => proxy.ScanningStop(byteDrivers), @"ScanningStop");
        }

        /// <summary>
        /// Starts an asynchronous read whose result reaches onTagDataRead via
        /// OnTagReadDataReceived, the executor's HandleResult and then OnTagDataRead; a null
        /// callback is replaced by NullHandler.
        /// </summary>
        public void TagReadData(byte driver, byte[] uid, uint address, byte size,
                                AsyncCallback<TagReadData> onTagDataRead)
        {
            var tagReadDataCallback =
                new AsyncCallback<TagReadData>(
                    tagReadData => OnTagDataRead(tagReadData, onTagDataRead ?? NullHandler<TagReadData>));

            // The check avoids formatting the byte arrays into text when debug logging is off.
            if (Logger.IsDebugEnabled)
            {
                string log = StringHelper.Format(@"TagReadData: driver: '{0}', UID: '{1}', address: '{2}', size: '{3}'",
                                                 driver, ConvertByteArrayToString(uid), address, size);
                Logger.Debug(log);
            }

            // Packs the arguments into one value because the executor's request delegate takes a
            // single parameter object.
            var tagReadDataParameters = new TagReadDataParameters(driver, uid, address, size);

            _tagReadDataRequestExecutor.Execute(tagReadDataParameters, tagReadDataCallback,
                                                RfidReadWriteTimeout);
        }

        /// <summary>
        /// Logs the outcome and forwards the result unchanged; Result is read only when the status
        /// is Completed, since a failed result carries no tag data.
        /// </summary>
        private void OnTagDataRead(AsyncResult<TagReadData> readTagDataResult,
                                   AsyncCallback<TagReadData> onTagDataRead)
        {
            if (Logger.IsDebugEnabled)
            {
                string resultLog;

                if (readTagDataResult.Status == AsyncResultStatus.Completed)
                {
                    resultLog = StringHelper.Format(@"OnTagDataRead: command state: '{0}', tag data: '{1}'",
                                                    readTagDataResult.Result.CommandState,
                                                    ConvertByteArrayToString(readTagDataResult.Result.TagData));
                }
                else
                {
                    resultLog = @"OnTagDataRead: Failed.";
                }

                Logger.Debug(resultLog);
            }

            onTagDataRead.Invoke(readTagDataResult);
        }

        /// <summary>
        /// Renders bytes as two-digit hex values joined by commas, for example { 10, 255 } gives
        /// "0x0A, 0xFF"; null gives "n/a" and an empty array gives an empty string.
        /// </summary>
        private static string ConvertByteArrayToString(byte[] bytes)
        {
            string result = @"n/a";

            if (bytes != null)
            {
                result = string.Join(@", ",
                                     bytes.Select(
                                         value =>
                                         string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                       "0x{0:X2}", value)).
                                         ToArray());
            }

            return result;
        }

        /// <summary>
        /// Mirrors TagReadData: the write is sent now and the TagWriteState result comes back
        /// through OnTagWriteStateReceived and OnTagDataWritten.
        /// </summary>
        public void TagWriteData(byte driver, byte[] uid, uint address, byte[] tagData,
                                 AsyncCallback<TagWriteState> onTagDataWritten)
        {
            var tagWriteDataCallback =
                new AsyncCallback<TagWriteState>(
                    tagWriteState => OnTagDataWritten(tagWriteState,
                                                      onTagDataWritten ?? NullHandler<TagWriteState>));

            if (Logger.IsDebugEnabled)
            {
                string log =
                    StringHelper.Format(@"TagWriteData: driver: '{0}', UID: '{1}', address: '{2}', tagData: '{3}'", driver,
                                        ConvertByteArrayToString(uid), address, ConvertByteArrayToString(tagData));
                Logger.Debug(log);
            }

            var tagWriteDataParameters =
                new TagWriteDataParameters(driver, uid, address, tagData);

            // Uses the same timeout as reads; the write executor tracks its request separately
            // from the read executor.
            _tagWriteDataRequestExecutor.Execute(tagWriteDataParameters, tagWriteDataCallback, RfidReadWriteTimeout);
        }

        /// <summary>
        /// Only the command state is logged on success; the written data was already logged when
        /// the write was issued.
        /// </summary>
        private void OnTagDataWritten(AsyncResult<TagWriteState> tagWriteStateResult,
                                      AsyncCallback<TagWriteState> onTagDataWritten)
        {
            if (Logger.IsDebugEnabled)
            {
                string resultLog;

                if (tagWriteStateResult.Status == AsyncResultStatus.Completed)
                {
                    resultLog = StringHelper.Format(@"OnTagDataWritten: command state: '{0}'",
                                                    tagWriteStateResult.Result.CommandState);
                }
                else
                {
                    resultLog = @"OnTagDataWritten: Failed.";
                }

                Logger.Debug(resultLog);
            }

            onTagDataWritten.Invoke(tagWriteStateResult);
        }

        /// <summary>
        /// Used when a caller passes no callback; RethrowException raises the stored failure, so
        /// failures other than cancellation still surface instead of being silently dropped.
        /// </summary>
        private static void NullHandler<TResult>(AsyncResult<TResult> asyncResult)
        {
            // Empty try/catch handles the case that the operation is aborted because the RpcDeviceService is
            // shut down or disposed.
            try
            {
                asyncResult.RethrowException();
            }
            catch (SpectraOperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Events from other nodes share the same callback provider and are ignored here.
        /// </summary>
        private void OnTagInfoReceived(object sender, TagInfoReceivedEventArgs args)
        {
            if (args.NodeIdentifier != _nodeId)
            {
                return;
            }

            TagInfo tagInfo = args.TagInfo;

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug(StringHelper.Format(@"OnTagInfo received for tag UID '{0}' - {1}",
                                                 ConvertByteArrayToString(tagInfo.UID), tagInfo.TagConnState));
            }

            // IfStarted runs the lambda only in the started state, so tag presence events are not
            // forwarded to subscribers during start-up or after shutdown.
            bool isStarted = false;
            IfStarted(() => isStarted = true);

            if (isStarted)
            {
                // Copying the delegate to a local keeps the null check and the invocation on the
                // same handler list even if subscribers change meanwhile.
                var handler = TagInfoReceived;
                if (handler != null)
                {
                    handler(this, new TagInfoEventArgs(tagInfo));
                }
            }
        }

        /// <summary>
        /// A read result completes the pending read request only if one is ongoing; otherwise it is
        /// logged as a warning and discarded, for example when it arrives after the request already
        /// timed out or failed.
        /// </summary>
        private void OnTagReadDataReceived(object sender, TagReadDataReceivedEventArgs args)
        {
            if (args.NodeIdentifier != _nodeId)
            {
                return;
            }

            TagReadData tagReadData = args.TagReadData;

            if (_tagReadDataRequestExecutor.IsRequestOngoing)
            {
                Logger.Debug(@"OnTagReadData received, terminating tagReadDataRequest");
                _tagReadDataRequestExecutor.HandleResult(tagReadData);
            }
            else
            {
                Logger.WarnFormat(@"No ongoing TagReadData request. Ignoring result: {0}", tagReadData);
            }
        }

        /// <summary>
        /// Handled the same way as read results, but against the write executor, so a write result
        /// never completes a pending read.
        /// </summary>
        private void OnTagWriteStateReceived(object sender, TagWriteStateReceivedEventArgs args)
        {
            if (args.NodeIdentifier != _nodeId)
            {
                return;
            }

            TagWriteState tagWriteState = args.TagWriteState;

            if (_tagWriteDataRequestExecutor.IsRequestOngoing)
            {
                Logger.Debug(@"OnTagWriteState received, terminating tagWriteDataRequest");
                _tagWriteDataRequestExecutor.HandleResult(tagWriteState);
            }
            else
            {
                Logger.WarnFormat(@"No ongoing TagWriteData request. Ignoring result: {0}", tagWriteState);
            }
        }

        /// <summary>
        /// Called from OnShuttingDown; unsubscribing with the same method groups removes the
        /// handlers added in OnStarting, and Deactivate receives the id that Activate returned.
        /// </summary>
        protected override void ReleaseResources()
        {
            _proxyReference.Release();
            _rfidReaderCallbackProvider.TagInfoReceived -= OnTagInfoReceived;
            _rfidReaderCallbackProvider.TagReadDataReceived -= OnTagReadDataReceived;
            _rfidReaderCallbackProvider.TagWriteStateReceived -= OnTagWriteStateReceived;
            _rfidReaderCallbackProvider.Deactivate(_rfidReaderCallbackProviderActivationId);
        }

        /// <summary>
        /// Holds the read arguments for the executor; the UID array is kept by reference, so
        /// changing it after the call changes what the delegate sends.
        /// </summary>
        private struct TagReadDataParameters
        {
            public TagReadDataParameters(byte driver, byte[] uid, uint address, byte size)
                : this()
            {
                Driver = driver;
                Uid = uid;
                Address = address;
                Size = size;
            }

            public byte Driver { get; private set; }

            public byte[] Uid { get; private set; }

            public uint Address { get; private set; }

            public byte Size { get; private set; }
        }

        /// <summary>
        /// Holds the write arguments; both the UID and the tag data arrays are kept by reference
        /// rather than copied.
        /// </summary>
        private struct TagWriteDataParameters
        {
            public TagWriteDataParameters(byte driver, byte[] uid, uint address, byte[] tagData)
                : this()
            {
                Driver = driver;
                Uid = uid;
                Address = address;
                TagData = tagData;
            }

            public byte Driver { get; private set; }

            public byte[] Uid { get; private set; }

            public uint Address { get; private set; }

            public byte[] TagData { get; private set; }
        }
    }
}
