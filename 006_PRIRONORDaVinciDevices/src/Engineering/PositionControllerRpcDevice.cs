/*
 * Drives one position-control node over RPC. OnStarting must find exactly one matching device; it
 * then builds the proxy and subscribes to result events. Queries run synchronously through the
 * inherited Execute. Each move runs through a per-index AsyncRpcRequestExecutor that is created on
 * first use. The device later raises a result event, and HandleResult routes it to that index's
 * executor, which ends the move and calls its callback. While a move runs, further moves and
 * cancels for that index wait in one shared queue guarded by _lock, and the finished move's
 * callback drains them. Shutdown and disposal unsubscribe, release the proxy and fail every
 * executor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.Engineering;
using PRIRONOR.DaVinci.Devices.RpcDevice;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    using Devices = PRIRONOR.DaVinci.Devices.Engineering;

    /// <summary>
    /// PositionController device.
    /// </summary>
    public class PositionControllerRpcDevice : RpcDeviceServiceBase, IPositionControllerRpcDevice
    {
        /// <summary>
        /// The three timeouts are passed to proxy calls and to the executor: DefaultCallTimeout for
        /// single calls, the next one for a whole move, and CancelTimeout for cancel calls.
        /// </summary>
        private const int DefaultCallTimeout = 4000;
        private const int MoveToAbsolutePositionTimeout = 60000;
        private const int CancelTimeout = 10000;

        /// <summary>
        /// A list copy of the constructor argument, used in OnStarting to filter looked-up devices
        /// by type.
        /// </summary>
        private readonly List<DeviceType> _deviceTypesToConnect;
        /// <summary>
        /// Moves and cancels waiting behind a running move, kept in call order for all device
        /// indexes together. Only _lock guards it, and the running move's completion callback
        /// removes the items for its own index.
        /// </summary>
        private readonly List<MoveToAbsolutePositionQueueItem> _moveToAbsolutePositionQueue = new List<MoveToAbsolutePositionQueueItem>();
        private readonly object _lock = new object();

        /// <summary>
        /// One executor per device index, created lazily by GetRequestExecutor and emptied only in
        /// OnDisposing.
        /// </summary>
        private readonly Dictionary<byte, AsyncRpcRequestExecutor<IPositionControlProxy, MoveToPositionParameters, MoveToAbsolutePositionResult>> _requestExecutors = new Dictionary<byte, AsyncRpcRequestExecutor<IPositionControlProxy, MoveToPositionParameters, MoveToAbsolutePositionResult>>();
        private readonly ThreadSafeReference<IPositionControlProxy> _proxy = new ThreadSafeReference<IPositionControlProxy>();
        /// <summary>
        /// Set in OnStarting; HandleResult drops events whose NodeIdentifier differs from it.
        /// </summary>
        private byte _nodeIdentifier;
        private readonly ProxyFactory<IPositionControlProxy> _positionControlProxyFactory;
        private readonly IPositionControlCallbackProvider _positionControlCallbackProvider;
        private readonly IRpcDispatcher _rpcDispatcher;
        private readonly ITimerFactory _timerFactory;
        private readonly IWorker _backgroundWorker;
        /// <summary>
        /// Guid.Empty means the callback provider is not active; ReleaseResources deactivates only
        /// a non-empty value and then resets it, so a second release does not deactivate again.
        /// </summary>
        private Guid _positionUpdateActivation = Guid.Empty;

        /// <summary>
        /// Carries the move arguments to the executor's request delegate; Position is a float
        /// because the proxy call takes one.
        /// </summary>
        private class MoveToPositionParameters
        {
            public byte Index { get; set; }
            public float Position { get; set; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PositionControllerRpcDevice"/> class.
        /// </summary>
        /// <param name="deviceTypesToConnect">The device types to connect.</param>
        /// <param name="positionControlProxyFactory">The position control proxy factory.</param>
        /// <param name="rpcDispatcher">The RPC dispatcher.</param>
        /// <param name="positionControlCallbackProvider">The position update provider.</param>
        /// <param name="timerFactory">The timer factory.</param>
        /// <param name="backgroundWorker">The background worker.</param>
        /// <exception cref="System.ArgumentNullException">
        /// deviceTypesToConnect is null.
        /// or
        /// positionControlProxyFactory is null.
        /// or
        /// dispatcher is null.
        /// or
        /// positionUpdateProvider is null.
        /// or
        /// timerFactory is null.
        /// or
        /// backgroundWorker is null.
        /// </exception>
        public PositionControllerRpcDevice(IEnumerable<DeviceType> deviceTypesToConnect, ProxyFactory<IPositionControlProxy> positionControlProxyFactory, IRpcDispatcher rpcDispatcher, IPositionControlCallbackProvider positionControlCallbackProvider, ITimerFactory timerFactory, IWorker backgroundWorker)
        {
            _deviceTypesToConnect = ParameterHelper.ThrowIfNull(deviceTypesToConnect, "deviceTypesToConnect").ToList();
            _positionControlProxyFactory = ParameterHelper.ThrowIfNull(positionControlProxyFactory, "positionControlProxyFactory");
            _rpcDispatcher = ParameterHelper.ThrowIfNull(rpcDispatcher, "dispatcher");
            _positionControlCallbackProvider = ParameterHelper.ThrowIfNull(positionControlCallbackProvider, "positionUpdateProvider");
            _backgroundWorker = ParameterHelper.ThrowIfNull(backgroundWorker, "backgroundWorker");
            _timerFactory = ParameterHelper.ThrowIfNull(timerFactory, "timerFactory");
        }

        /// <summary>
        /// Gets the position control capabilities.
        /// </summary>
        /// <param name="deviceIndex">Index of the device.</param>
        /// <returns>
        /// The PositionControlCapabilities of the position controller
        /// </returns>
        public PositionControlCapabilities GetPositionControlCapabilities(byte deviceIndex)
        {
            // The lambda gets the proxy held in _proxy, so this fails the way Execute does if
            // OnStarting has not set one.
            MtRpc.Engineering.PositionControlCapabilities rpcCapabilities = Execute(_proxy, proxy => proxy.GetPositionControlCapabilities(deviceIndex, DefaultCallTimeout), "GetPositionControlCapabilities");

            // Converts the float minimum, maximum and accuracy to decimal and copies the device
            // name.
            return ConvertCapabilities(rpcCapabilities);
        }

        /// <summary>
        /// Gets the current position.
        /// </summary>
        /// <param name="deviceIndex">Index of the device.</param>
        /// <returns>
        /// The current position of the position controller
        /// </returns>
        public decimal GetCurrentPosition(byte deviceIndex)
        {
            float position = Execute(_proxy, proxy => proxy.GetCurrentPosition(deviceIndex, DefaultCallTimeout), "GetCurrentPosition");

            // Convert.ToDecimal on a float keeps at most 7 significant digits, e.g. 12.3456789f
            // becomes 12.34568.
            return System.Convert.ToDecimal(position);
        }

        /// <summary>
        /// Moves the position controller to an absolute position.
        /// </summary>
        /// <param name="deviceIndex">Index of the device.</param>
        /// <param name="position">The desired target position.</param>
        /// <param name="asyncCallback">A function to be called when to position has been reached (or |reached was canceled).</param>
        public void MoveToAbsolutePosition(byte deviceIndex, decimal position, AsyncCallback<MoveToAbsolutePositionResult> asyncCallback)
        {
            // With no callback supplied, NullResultHandler swallows cancellation, so superseded
            // moves stay silent, but other failures it rethrows.
            asyncCallback = asyncCallback ?? NullResultHandler;

            lock(_lock)
            {
                // Creates and caches the executor the first time this index is used.
                var requestExecutor = GetRequestExecutor(deviceIndex);
                if(requestExecutor.IsRequestOngoing)
                {
                    // The queue is shared by all device indexes, so only the first pending item
                    // for this device triggers a cancel; later items for it rely on that cancel
                    // already being under way.
                    if(!_moveToAbsolutePositionQueue.Any(item => item.DeviceIndex == deviceIndex))
                    {
                        requestExecutor.Cancel(CancelTimeout);
                    }

                    // A queued move only remembers its position; when the running move ends, only
                    // the last queued item can be started.
                    _moveToAbsolutePositionQueue.Add(new MoveToAbsolutePositionQueueItem(deviceIndex, position, asyncCallback));
                }
                else
                {
                    var executor = requestExecutor;
                    // Decimal to float narrows the value, e.g. 0.1M is sent as the nearest float.
                    var request = new MoveToPositionParameters { Index = deviceIndex, Position = System.Convert.ToSingle(position) };
                    // This callback runs when the executor ends the move with a result,
                    // cancellation or failure; the last argument bounds the whole move.
                    executor.Execute(request, result =>
                    {
                        try
                        {
                        // Runs the caller's callback first; finally makes sure the queue is
                        // drained even when that callback throws.
                        asyncCallback(result);
                        }
                        finally
                        {
                        List<MoveToAbsolutePositionQueueItem> queueItems;
                        lock (_lock)
                        {
                            // Snapshots and removes every queued item for this index only; items
                            // for other indexes stay in place.
                            queueItems = new List<MoveToAbsolutePositionQueueItem>(_moveToAbsolutePositionQueue.Where(item => item.DeviceIndex == deviceIndex));
                            _moveToAbsolutePositionQueue.RemoveAll(item => item.DeviceIndex == deviceIndex);
                            // Only the latest request wins. Queue [move A, move B]: B is started
                            // and A reported canceled. Queue [move A, cancel C]: nothing starts, A
                            // is canceled and C gets true. Queue [cancel C, move B]: B starts and
                            // C gets true.
                            if (queueItems.Count > 0 && !queueItems.Last().Cancel)
                            {
                                var nextItem = queueItems.RemoveLast();
                                // Re-enters _lock on the same thread, which Monitor permits. Going
                                // through the public entry point means the move starts directly or
                                // is queued again, depending on the executor's state.
                                MoveToAbsolutePosition(nextItem.DeviceIndex, nextItem.Position, nextItem.MoveCallback);
                            }
                        }

                        // Notifications run after the lock block, so caller code in these
                        // callbacks runs without _lock held.
                        foreach (var item in queueItems)
                        {
                            if (item.Cancel)
                            {
                                // True tells the canceller that the move it targeted has ended.
                                AsyncResult<bool>.NotifyCompleted(item.CancelCallback, true);
                            }
                            else
                            {
                                // Moves that were superseded by a later request are reported as
                                // canceled.
                                AsyncResult<MoveToAbsolutePositionResult>.NotifyCanceled(item.MoveCallback);
                            }
                        }
                        }
                    }, MoveToAbsolutePositionTimeout);
                }
            }
        }

        /// <summary>
        /// Cancels the move to absolute position.
        /// </summary>
        /// <param name="deviceIndex">Index of the device.</param>
        /// <param name="asyncCallback">The function to be called when the CancelMoveToAbsolutePosition call has finished. <br />
        /// The result passed to the callback contains a boolean with the canceled state of MoveToAbsolutePosition.<br />
        /// Note: Should the underlaying Cancel call fail a respective exception will be signalled with the result.
        /// </param>
        public void CancelMoveToAbsolutePosition(byte deviceIndex, AsyncCallback<bool> asyncCallback)
        {
            lock (_lock)
            {
                var requestExecutor = GetRequestExecutor(deviceIndex);
                if ((requestExecutor.IsRequestOngoing))
                {
                    // Same rule as for moves: only the first queued item for this device issues
                    // the cancel call.
                    if(!_moveToAbsolutePositionQueue.Any(item => item.DeviceIndex == deviceIndex))
                        requestExecutor.Cancel(CancelTimeout);
                    // The cancel item completes with true once the running move ends and the queue
                    // for this index is drained.
                    _moveToAbsolutePositionQueue.Add(new MoveToAbsolutePositionQueueItem(deviceIndex, asyncCallback));
                }
                else
                {
                    // No move is running for this index, so the result is false and nothing is
                    // queued.
                    AsyncResult<bool>.NotifyCompleted(asyncCallback, false);
                }
            }
        }

        /// <summary>
        /// Returns the cached executor for the index or builds one. The shown callers invoke it
        /// only while holding _lock, which protects _requestExecutors.
        /// </summary>
        private AsyncRpcRequestExecutor<IPositionControlProxy, MoveToPositionParameters, MoveToAbsolutePositionResult> GetRequestExecutor(byte deviceIndex)
        {
            AsyncRpcRequestExecutor<IPositionControlProxy, MoveToPositionParameters, MoveToAbsolutePositionResult> requestExecutor;

            if (_requestExecutors.TryGetValue(deviceIndex, out requestExecutor))
            {
                return requestExecutor;
            }

            // Takes the _proxy holder, not a proxy instance.
            var requestRpcCall = new RpcCallExecutor<IPositionControlProxy>(this, _proxy);
            // The move delegate reads the index from its parameters, while the cancel delegate
            // uses the captured deviceIndex. Both are the same because MoveToAbsolutePosition
            // fills Index with the key of this executor.
            var requestDefinition = new DelegatingAsyncRequestDefinition<IPositionControlProxy, MoveToPositionParameters>(
                "MoveToAbsolutePosition", 
                (proxy, parameters) => proxy.MoveToAbsolutePosition(parameters.Index, parameters.Position, DefaultCallTimeout), 
                MapRpcRequestExceptionDelegate, 
                proxy => proxy.CancelMoveToAbsolutePosition(deviceIndex, CancelTimeout));

            requestExecutor = new AsyncRpcRequestExecutor<IPositionControlProxy, MoveToPositionParameters, MoveToAbsolutePositionResult>(Logger, requestRpcCall, _timerFactory, _backgroundWorker, requestDefinition);

            _requestExecutors.Add(deviceIndex, requestExecutor);

            return requestExecutor;
        }

        #region Rpc Request handling

        /// <summary>
        /// Maps the two device-specific RPC exceptions to CallError with their Devices
        /// counterparts, and returns null for any other exception, leaving it unmapped.
        /// </summary>
        private static RpcExceptionMapping MapRpcRequestExceptionDelegate(PRIRONOR.Spectra.MtRpc.RpcException rpcException)
        {
            if (rpcException is MtRpc.Engineering.PositionControlOperationRefusedException)
            {
                return new RpcExceptionMapping(RpcCallExceptionType.CallError, new Devices.PositionControlOperationRefusedException());
            }
            if (rpcException is MtRpc.Engineering.PositionControlInitializationErrorException)
            {
                return new RpcExceptionMapping(RpcCallExceptionType.CallError, new Devices.PositionControlInitializationErrorException());
            }

            return null;
        }

        /// <summary>
        /// Called for each result event from the callback provider; events from other nodes are
        /// ignored.
        /// </summary>
        private void HandleResult(object sender, MoveToAbsolutePositionResultReceivedEventArgs args)
        {
            if (args.NodeIdentifier != _nodeIdentifier)
                return;

            lock (_lock)
            {
                // May create an executor for an index that has never been moved.
                var requestExecutor = GetRequestExecutor(args.Index);
                // Error and Positioned pass the reported position, converted to decimal, to the
                // executor. Canceled carries none, and an unknown status throws on the thread
                // raising the event.
                switch (args.Status)
                {
                    case MtRpc.Engineering.MoveToAbsolutePositionStatus.Error:
                        requestExecutor.HandleResult(new MoveToAbsolutePositionResult(Devices.MoveToAbsolutePositionStatus.Error, System.Convert.ToDecimal(args.Position)));
                        break;

                    case MtRpc.Engineering.MoveToAbsolutePositionStatus.Canceled:
                        requestExecutor.HandleResultCanceled();
                        break;

                    case MtRpc.Engineering.MoveToAbsolutePositionStatus.Positioned:
                        requestExecutor.HandleResult(new MoveToAbsolutePositionResult(Devices.MoveToAbsolutePositionStatus.Positioned, System.Convert.ToDecimal(args.Position)));
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("MoveToAbsolutePositionStatus '" + args.Status + "' unknown.");
                }
            }
        }
        #endregion


        /// <summary>
        /// Gets called when the service is starting.
        /// </summary>
        /// <param name="rpcDeviceLookup">The RPC device lookup.</param>
        /// <returns>
        /// RpcDeviceServiceStartResult.Success if everything is initialized correctly, an error result otherwise.
        /// </returns>
        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            try
            {
                // Only devices whose type is in _deviceTypesToConnect count, and exactly one is
                // required.
                var devicesAvailable = rpcDeviceLookup.Lookup((short)RpcDeviceType.PositionControl, 0);
                var devicesOfRequestedTypes = devicesAvailable.Where((device) => _deviceTypesToConnect.Contains(device.DeviceType)).ToList();

                if (devicesOfRequestedTypes.Count != 1)
                {
                    if (devicesOfRequestedTypes.Count > 1)
                    {
                        Logger.Error("Shutting down in error state. Multiple PositionControl interfaces.");
                        return RpcDeviceServiceStartResult.InitializationError;
                    }

                    // With no match, a second lookup without the extra argument decides the
                    // result. A matching device there gives InitializationError, logged as an
                    // error. None at all gives Unavailable, which is returned without logging.
                    var availableDevices = rpcDeviceLookup.Lookup((short)RpcDeviceType.PositionControl);
                    RpcDeviceServiceStartResult failureReason = availableDevices.Any(device => _deviceTypesToConnect.Contains(device.DeviceType)) ? RpcDeviceServiceStartResult.InitializationError : RpcDeviceServiceStartResult.Unavailable;
                    if(failureReason != RpcDeviceServiceStartResult.Unavailable)
                    {
                        Logger.Error("Shutting down in error state. No PositionControl interface: " + failureReason);
                    }

                    return failureReason;
                }

                // The node id must be stored before subscribing, or HandleResult would filter
                // against a stale value.
                _nodeIdentifier = devicesOfRequestedTypes[0].NodeId;

                var proxy = _positionControlProxyFactory(_nodeIdentifier, _rpcDispatcher);
                _proxy.Set(proxy);

                // Activation comes before subscription, and its Guid is kept so ReleaseResources
                // can deactivate it.
                _positionUpdateActivation = _positionControlCallbackProvider.Activate();
                _positionControlCallbackProvider.MoveToAbsolutePositionResultReceived += HandleResult;
            }
            catch (TimeoutException e)
            {
                // These four exception types, here and below, are logged as warnings and turned
                // into InitializationError; any other exception propagates out of OnStarting.
                LogExceptionDuringStartup(e);
                return RpcDeviceServiceStartResult.InitializationError;
            }
            catch (System.IO.IOException e)
            {
                LogExceptionDuringStartup(e);
                return RpcDeviceServiceStartResult.InitializationError;
            }
            catch (ObjectDisposedException e)
            {
                LogExceptionDuringStartup(e);
                return RpcDeviceServiceStartResult.InitializationError;
            }
            catch (SpectraException e)
            {
                LogExceptionDuringStartup(e);
                return RpcDeviceServiceStartResult.InitializationError;
            }

            return RpcDeviceServiceStartResult.Success;
        }

        private void LogExceptionDuringStartup(Exception exception)
        {
            Logger
                .Warn("OnStarting has failed when trying to access position controller. The position controller was possibly already disconnected again.", exception);
        }

        /// <summary>
        /// Gets called when the service is shutting down. In this method the service should stop its operational activity. The service is not yet completely stopped.
        /// The method MUST return immediatly.
        /// </summary>
        protected override void OnShuttingDown()
        {
            // Unsubscribes and releases the proxy first, so no device result can reach an executor
            // while it is failed.
            ReleaseResources();

            // Fails every executor created so far with a shutdown message, so the executor ends
            // outstanding moves instead of a device result.
            foreach (var executor in _requestExecutors.Values)
            {
                executor.Fail("PositionControllerRpcDevice Shutdown.");
            }
        }

        /// <summary>
        /// Releases resources that are not needed anymore.
        /// </summary>
        protected override void ReleaseResources()
        {
            _positionControlCallbackProvider.MoveToAbsolutePositionResultReceived -= HandleResult;
            if (_positionUpdateActivation != Guid.Empty)
            {
                _positionControlCallbackProvider.Deactivate(_positionUpdateActivation);
                _positionUpdateActivation = Guid.Empty;
            }

            // Drops the proxy, so later calls through _proxy no longer reach the device.
            _proxy.Release();
        }

        protected override void OnDisposing()
        {
            // After the base disposal, each executor is failed and then disposed; Clear means a
            // later GetRequestExecutor would build fresh ones.
            base.OnDisposing();

            foreach (var requestExecutor in _requestExecutors.Values)
			{
                requestExecutor.Fail("PositionControllerRpcDevice Disposal.");
                requestExecutor.Dispose();
			}

            _requestExecutors.Clear();
        }

        #region Convert

        private static PositionControlCapabilities ConvertCapabilities(MtRpc.Engineering.PositionControlCapabilities rpcCapabilities)
        {
            return new PositionControlCapabilities(
                System.Convert.ToDecimal(rpcCapabilities.MinPosition),
                System.Convert.ToDecimal(rpcCapabilities.MaxPosition),
                System.Convert.ToDecimal(rpcCapabilities.Accuracy),
                rpcCapabilities.DeviceName);
        }

        /// <summary>
        /// Default callback for moves started without one.
        /// </summary>
        private static void NullResultHandler(AsyncResult<MoveToAbsolutePositionResult> asyncResult)
        {
            try
            {
                // Rethrows the stored failure, if any; only SpectraOperationCanceledException is
                // caught and ignored.
                asyncResult.RethrowException();
            }
            catch (SpectraOperationCanceledException)
            {
            }
        }
        #endregion
    }
}
