/*
 * Talks to the rotational speed control node over RPC. OnStarting finds the node of type 2003 at
 * index 0, creates a proxy and activates the speed-update callback; ReleaseResources undoes both.
 * Reads are synchronous proxy calls with a 2000 ms timeout, and their wire values (float speeds,
 * RPC enums) are converted into decimal-based domain types. SetRotationalSpeed is asynchronous: it
 * records one pending request under _lock and sends the command. The caller's callback completes
 * when a matching RotationalSpeedUpdateReceived event arrives, or faults after 60000 ms through a
 * timer. Every path that ends a request goes through CleanupRequest, which frees the slot for the
 * next one.
 */
using System;
using System.Threading;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.Engineering;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using RpcRotationalSpeedAndStatus = PRIRONOR.DaVinci.Devices.MtRpc.Engineering.RotationalSpeedAndStatus;
using RpcRotationalSpeedControlCapabilities = PRIRONOR.DaVinci.Devices.MtRpc.Engineering.RotationalSpeedControlCapabilities;
using RpcRotationStatus = PRIRONOR.DaVinci.Devices.MtRpc.Engineering.RotationStatus;
using RpcRotationalSpeedControlOperationRefusedException = PRIRONOR.DaVinci.Devices.MtRpc.Engineering.RotationalSpeedControlOperationRefusedException;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// Real RPC device for the IRotationalSpeedControl implementation.
    /// </summary>
    public class RotationalSpeedControllerRpcDevice : RpcDeviceServiceBase, IRotationalSpeedControllerRpcDevice
    {
        /// <summary>
        /// Set in OnStarting and released in ReleaseResources; every Execute call reads the proxy
        /// through this reference.
        /// </summary>
        private readonly ThreadSafeReference<IRotationalSpeedControlProxy> _proxy = new ThreadSafeReference<IRotationalSpeedControlProxy>();
        /// <summary>
        /// Guards _setRotationalSpeedRequest together with the handler subscription and timer that
        /// belong to it. It is taken by SetRotationalSpeed, HandleResult, the timeout path and
        /// ReleaseResources.
        /// </summary>
        private readonly object _lock = new object();

        private readonly ProxyFactory<IRotationalSpeedControlProxy> _rotationalSpeedControlProxyFactory;
        private readonly IRotationalSpeedControlCallbackProvider _rotationalSpeedControlCallbackProvider;
        private readonly IRpcDispatcher _dispatcher;
        private readonly ITimerFactory _timerFactory;
        private readonly IWorker _backgroundWorker;
        /// <summary>
        /// Milliseconds passed to each proxy call, including the send of the set command itself.
        /// </summary>
        private const int DefaultCallTimeout = 2000;
        /// <summary>
        /// Milliseconds to wait for a matching speed update after the set command before the
        /// request faults with a timeout.
        /// </summary>
        private const int SetRotationalSpeedTimeout = 60000;
        /// <summary>
        /// Device type code looked up in OnStarting.
        /// </summary>
        private const short RotationalSpeedControlDeviceType = 2003;
        /// <summary>
        /// The single pending set request, or null when there is none. It is only read and written
        /// while _lock is held.
        /// </summary>
        private SetRotationalSpeedRequest _setRotationalSpeedRequest;
        /// <summary>
        /// Token returned by Activate in OnStarting and handed back to Deactivate on release.
        /// </summary>
        private Guid _rotationalSpeedUpdateActivation = Guid.Empty;

        /// <summary>
        /// Creates a new <see cref="RotationalSpeedControllerRpcDevice"/> instance.
        /// </summary>
        /// <param name="rotationalSpeedControlProxyFactory">Factory to create IServer instance for RPC</param>
        /// <param name="rotationalSpeedControlCallbackProvider">RotationalSpeedUpdate callback for RPC</param>
        /// <param name="dispatcher">The <see cref="IRpcDispatcher"/></param>
        /// <param name="timerFactory">The <see cref="ITimerFactory"/></param>
        /// <param name="backgroundWorker">Background worker used for using results from RPCs</param>
        public RotationalSpeedControllerRpcDevice(ProxyFactory<IRotationalSpeedControlProxy> rotationalSpeedControlProxyFactory, IRotationalSpeedControlCallbackProvider rotationalSpeedControlCallbackProvider, IRpcDispatcher dispatcher, ITimerFactory timerFactory, IWorker backgroundWorker)
        {
            _rotationalSpeedControlProxyFactory = ParameterHelper.ThrowIfNull(rotationalSpeedControlProxyFactory, "rotationalSpeedControlProxyFactory");
            _rotationalSpeedControlCallbackProvider = ParameterHelper.ThrowIfNull(rotationalSpeedControlCallbackProvider, "rotationalSpeedControlCallbackProvider");
            _dispatcher = ParameterHelper.ThrowIfNull(dispatcher, "dispatcher");
            _backgroundWorker = ParameterHelper.ThrowIfNull(backgroundWorker, "backgroundWorker");
            _timerFactory = ParameterHelper.ThrowIfNull(timerFactory, "timerFactory");
        }

        /// <inheritdoc cref="IRotationalSpeedControllerRpcDevice"/>
        public RotationalSpeedAndStatus GetCurrentRotationalSpeed(byte deviceIndex)
        {
            // Execute runs the proxy call under the given operation name. The float speed in the
            // reply is then widened to decimal.
            var rpcRotationalSpeedAndStatus = Execute(_proxy, proxy => proxy.GetCurrentRotationalSpeed(deviceIndex, DefaultCallTimeout), "GetCurrentRotationalSpeed");
            return ConvertRotationalSpeedAndStatus(rpcRotationalSpeedAndStatus);
        }

        /// <inheritdoc cref="IRotationalSpeedControllerRpcDevice"/>
        public RotationalSpeedControlCapabilities GetRotationalSpeedControlCapabilities(byte deviceIndex)
        {
            var rpcCapabilities = Execute(_proxy, proxy => proxy.GetRotationalSpeedControlCapabilities(deviceIndex, DefaultCallTimeout), "GetRotationalSpeedControlCapabilities");
            return ConvertCapabilities(rpcCapabilities);
        }

        /// <inheritdoc cref="IRotationalSpeedControllerRpcDevice"/>
        public void SetRotationalSpeed(byte deviceIndex, decimal rotationalSpeed, AsyncCallback<RotationalSpeedAndStatus> asyncCallback)
        {
            // The whole check-register-send sequence runs under the lock, so two concurrent
            // callers cannot both become the pending request.
            lock (_lock)
            {
                // A second request is not queued. Its callback is faulted with
                // RotationalSpeedControlOperationRefusedException, and the pending request carries
                // on untouched.
                if (_setRotationalSpeedRequest != null)
                {
                    HandleOngoingRequest(asyncCallback);
                    return;
                }

                // A named local function gives one delegate instance, which is stored in the
                // request so CleanupRequest can unsubscribe exactly that instance.
                void ResultHandler(object sender, RotationalSpeedUpdateReceivedEventArgs args) => HandleResult(args);
                // The handler is subscribed before the command is sent, so an update that arrives
                // right after the send is not missed.
                _rotationalSpeedControlCallbackProvider.RotationalSpeedUpdateReceived += ResultHandler;

                // One-shot timer: it fires once after 60000 ms because its period is
                // Timeout.Infinite.
                ITimer timer = _timerFactory.CreateTimer(state => HandleTimeoutDuringSetRotationalSpeed(), this, SetRotationalSpeedTimeout, Timeout.Infinite);
                var request = new SetRotationalSpeedRequest(deviceIndex, asyncCallback, ResultHandler, timer);
                _setRotationalSpeedRequest = request;

                // The wire takes a float, so the decimal is rounded to single precision; for
                // example, 123.456789m becomes about 123.45679f.
                float rpcRotationalSpeed = Convert.ToSingle(rotationalSpeed);
                try
                {
                    // Success here only means the command was accepted. The speed result arrives
                    // later through HandleResult.
                    Execute(_proxy, proxy => proxy.SetRotationalSpeed(deviceIndex, rpcRotationalSpeed, DefaultCallTimeout), "SetRotationalSpeed");
                }
                catch (RpcRotationalSpeedControlOperationRefusedException)
                {
                    // A refusal from the device ends the request at once. Its callback receives
                    // the domain version of the exception instead of the RPC one.
                    HandleSynchronousException(request, new RotationalSpeedControlOperationRefusedException());
                }
            }
        }

        /// <summary>
        /// Called while _lock is held. A null callback has no one to tell, so nothing is posted.
        /// </summary>
        private void HandleOngoingRequest(AsyncCallback<RotationalSpeedAndStatus> asyncCallback)
        {
            if (asyncCallback == null)
            {
                return;
            }

            // The fault is handed to the background worker instead of invoking the callback
            // directly inside SetRotationalSpeed while _lock is held.
            _backgroundWorker.DoTask(() =>
            {
                var exception = new RotationalSpeedControlOperationRefusedException();
                HandleFaultResult(asyncCallback, exception);
            });
        }

        /// <summary>
        /// Called with _lock held. Cleanup comes first so that a new request can start; the fault
        /// is then delivered through the worker.
        /// </summary>
        private void HandleSynchronousException(SetRotationalSpeedRequest request, Exception exceptionToReturn)
        {
            CleanupRequest(request);
            _backgroundWorker.DoTask(() => HandleFaultResult(request.AsyncCallback, exceptionToReturn));
        }

        /// <summary>
        /// Runs from the timer and re-posts itself so the timeout is handled on the background
        /// worker.
        /// </summary>
        private void HandleTimeoutDuringSetRotationalSpeed()
        {
            if (!_backgroundWorker.CheckAccess())
            {
                _backgroundWorker.DoTask(HandleTimeoutDuringSetRotationalSpeed);
                return;
            }

            SetRotationalSpeedRequest request;
            lock (_lock)
            {
                request = _setRotationalSpeedRequest;

                // HandleResult or ReleaseResources may already have cleared the request before the
                // timer fired, in which case there is nothing to do.
                if (request == null)
                {
                    return;
                }

                CleanupRequest(request);
            }

            // The callback is notified and the error is triggered outside the lock, after the slot
            // has been freed.
            var timeoutException = new SpectraTimeoutException();
            HandleFaultResult(request.AsyncCallback, timeoutException);
            TriggerError("SetRotationalSpeed Timeout");
        }

        /// <summary>
        /// Swallows an exception only if it is the very instance being reported, as happens when
        /// the callback rethrows the result's exception, for example NullResultHandler. Any other
        /// exception escapes.
        /// </summary>
        private static void HandleFaultResult(AsyncCallback<RotationalSpeedAndStatus> asyncCallback, Exception exceptionToReturn)
        {
            try
            {
                AsyncResult<RotationalSpeedAndStatus>.NotifyFaulted(asyncCallback, exceptionToReturn);
            }
            catch (Exception exception)
            {
                if (!ReferenceEquals(exception, exceptionToReturn))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Updates are ignored when no request is pending or when they name a different device
        /// index. The first matching update completes the request, whatever its status.
        /// </summary>
        private void HandleResult(RotationalSpeedUpdateReceivedEventArgs args)
        {
            SetRotationalSpeedRequest request;

            lock (_lock)
            {
                request = _setRotationalSpeedRequest;
                if (request == null)
                {
                    return;
                }

                if (args.Index != request.DeviceIndex)
                {
                    return;
                }

                CleanupRequest(request);
            }

            // Completion runs outside the lock, with the status mapped to the domain enum and the
            // float speed widened to decimal.
            AsyncResult<RotationalSpeedAndStatus>.NotifyCompleted(request.AsyncCallback, new RotationalSpeedAndStatus(ConvertRotationStatus(args.Status), Convert.ToDecimal(args.RotationalSpeed)));
        }

        /// <summary>
        /// Every caller holds _lock. Disposing the timer stops a later timeout, and removing the
        /// stored delegate stops further updates reaching this request.
        /// </summary>
        private void CleanupRequest(SetRotationalSpeedRequest request)
        {
            request.TimeoutTimer.Dispose();
            _rotationalSpeedControlCallbackProvider.RotationalSpeedUpdateReceived -= request.ResultHandler;
            _setRotationalSpeedRequest = null;
        }

        /// <inheritdoc cref="RpcDeviceServiceBase"/>
        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            // If the lookup at index 0 fails, a second lookup without an index decides the result.
            // A device of this type that exists elsewhere gives Error, which is logged; no device
            // at all gives Unavailable, which is returned silently.
            var rotationalSpeedControlNode = rpcDeviceLookup.LookupSingle(RotationalSpeedControlDeviceType, 0);
            if (rotationalSpeedControlNode == null)
            {
                var result = rpcDeviceLookup.LookupSingle(RotationalSpeedControlDeviceType) != null ? RpcDeviceServiceStartResult.Error : RpcDeviceServiceStartResult.Unavailable;
                if (result != RpcDeviceServiceStartResult.Unavailable)
                {
                    Logger.Error("Shutting down in error state. No RotationalSpeedControl interface: " + result);
                }

                return result;
            }

            // The proxy is stored before the callback is activated.
            IRotationalSpeedControlProxy proxy = _rotationalSpeedControlProxyFactory(rotationalSpeedControlNode.NodeId, _dispatcher);
            _proxy.Set(proxy);
            _rotationalSpeedUpdateActivation = _rotationalSpeedControlCallbackProvider.Activate();

            return RpcDeviceServiceStartResult.Success;
        }

        /// <inheritdoc cref="RpcDeviceServiceBase"/>
        protected override void OnShuttingDown()
        {
            ReleaseResources();
        }

        /// <inheritdoc cref="RpcDeviceServiceBase"/>
        protected override void ReleaseResources()
        {
            // A pending request is dropped here without its callback being notified.
            lock (_lock)
            {
                if (_setRotationalSpeedRequest != null)
                {
                    CleanupRequest(_setRotationalSpeedRequest);
                }
            }
            _rotationalSpeedControlCallbackProvider.Deactivate(_rotationalSpeedUpdateActivation);
            _proxy.Release();
        }

        private static RotationalSpeedControlCapabilities ConvertCapabilities(RpcRotationalSpeedControlCapabilities rpcCapabilities)
        {
            // Argument order is reverse maximum, forward maximum, accuracy, then name; each float
            // is widened to decimal.
            return new RotationalSpeedControlCapabilities(Convert.ToDecimal(rpcCapabilities.MaxRevRotSpeed),
                                                          Convert.ToDecimal(rpcCapabilities.MaxFwdRotSpeed),
                                                          Convert.ToDecimal(rpcCapabilities.Accuracy),
                                                          rpcCapabilities.DeviceName);
        }

        private static RotationalSpeedAndStatus ConvertRotationalSpeedAndStatus(RpcRotationalSpeedAndStatus rpcRotationalSpeedAndStatus)
        {
            var rotationalSpeedAndStatus = new RotationalSpeedAndStatus(ConvertRotationStatus(rpcRotationalSpeedAndStatus.Status), Convert.ToDecimal(rpcRotationalSpeedAndStatus.RotationalSpeed));
            return rotationalSpeedAndStatus;
        }

        /// <summary>
        /// One-to-one mapping of the five RPC statuses; any other value throws
        /// InvalidOperationException.
        /// </summary>
        private static RotationStatus ConvertRotationStatus(RpcRotationStatus rpcRotationStatus)
        {
            switch (rpcRotationStatus)
            {
                case RpcRotationStatus.Stopped:
                    return RotationStatus.Stopped;
                case RpcRotationStatus.StoppedDueToError:
                    return RotationStatus.StoppedDueToError;
                case RpcRotationStatus.Intermediate:
                    return RotationStatus.Intermediate;
                case RpcRotationStatus.SpeedNotReached:
                    return RotationStatus.SpeedNotReached;
                case RpcRotationStatus.Rotating:
                    return RotationStatus.Rotating;
                default:
                    throw new InvalidOperationException("Unknown status: " + rpcRotationStatus);
            }
        }
    }

    /// <summary>
    /// State for one pending set request: target index, callback, the subscribed handler and its
    /// timeout timer. It is not changed after construction.
    /// </summary>
    internal class SetRotationalSpeedRequest
    {
        public SetRotationalSpeedRequest(byte deviceIndex, AsyncCallback<RotationalSpeedAndStatus> asyncCallback, EventHandler<RotationalSpeedUpdateReceivedEventArgs> resultHandler, ITimer timeoutTimer)
        {
            DeviceIndex = deviceIndex;
            // A null callback is replaced by NullResultHandler, so the notify paths always have a
            // delegate to call.
            AsyncCallback = asyncCallback ?? NullResultHandler;
            ResultHandler = ParameterHelper.ThrowIfNull(resultHandler, "resultHandler");
            TimeoutTimer = ParameterHelper.ThrowIfNull(timeoutTimer, "timeoutTimer");
        }

        public byte DeviceIndex { get; private set; }
        public AsyncCallback<RotationalSpeedAndStatus> AsyncCallback { get; private set; }
        public EventHandler<RotationalSpeedUpdateReceivedEventArgs> ResultHandler { get; private set; }
        public ITimer TimeoutTimer { get; private set; }

        /// <summary>
        /// Rethrows the result's exception and swallows only cancellation. A timeout or refusal
        /// therefore leaves this method, and HandleFaultResult then swallows it because it is the
        /// same instance.
        /// </summary>
        private static void NullResultHandler(AsyncResult<RotationalSpeedAndStatus> asyncResult)
        {
            try
            {
                asyncResult.RethrowException();
            }
            catch (SpectraOperationCanceledException)
            {
            }
        }
    }
}
