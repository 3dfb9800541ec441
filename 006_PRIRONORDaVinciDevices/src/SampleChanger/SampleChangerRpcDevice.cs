/*
 * Drives a sample changer through an RPC proxy and presents it as ISampleChangerDevice. OnStarting
 * looks up the device node, builds a proxy and a callback stub with this instance as server, and
 * stores both in thread-safe references that every call reads. Queries and cancels run
 * synchronously through the base Execute helper. The three moves and initialization go through
 * asynchronous request executors that start the RPC and then wait up to 60000 ms for a result.
 * OnMoveResult and OnInitResult pass those results to whichever executor has a request ongoing,
 * translate the enum values and raise events. Shutdown and disposal release the references and
 * fail any pending request.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Threading;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.SampleChanger;
using PRIRONOR.DaVinci.Devices.RpcDevice;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using log4net;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.Devices.SampleChanger {
    /// <summary>
    ///     <para>
    ///         Provides services of the Sample Changer device via the RPC API provided by the Low Level Control SW,
    ///         specifically <see cref="PRIRONOR.DaVinci.Devices.MtRpc.SampleChanger.ISampleChangerProxy" />.
    ///     </para>
    /// </summary>
    /// <remarks>
    ///     Thread-safety: This class itself is thread-safe, but individual callees need to be
    ///     reviewed for thread-safety, too.
    /// </remarks>
    public class SampleChangerRpcDevice : RpcDeviceServiceBase, ISampleChangerDevice,
        ISampleChangerCallbackServer {
        #region public properties

        /// <summary>
        /// Raised from OnInitResult only when an initialize request was ongoing, carrying the
        /// status derived from its result; it is raised after the status field has been updated.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces")]
        public event EventHandler<SampleChangerStatusEventArgs> SampleChangerStatusUpdated;

        /// <summary>
        /// Raised from OnMoveResult only when one of the three move executors had a request
        /// ongoing; an unmatched move result is logged and raises nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces")]
        public event EventHandler<SampleChangerMoveEventArgs> SampleChangerMoveFinished;

        #endregion

        #region private fields

        /// <summary>
        /// Set in OnStarting and released in ReleaseResources. Each executor and synchronous call
        /// is given this reference rather than a proxy, so they use whatever proxy OnStarting last
        /// stored.
        /// </summary>
        private readonly ThreadSafeReference<ISampleChangerProxy> _sampleChangerProxyReference =
            new ThreadSafeReference<ISampleChangerProxy>();

        /// <summary>
        /// Keeps the stub built in OnStarting, with this instance as its server, until
        /// ReleaseResources.
        /// </summary>
        private readonly ThreadSafeReference<ISampleChangerCallbackStub> _sampleChangerCallbackStubReference =
            new ThreadSafeReference<ISampleChangerCallbackStub>();

        private readonly IRpcDispatcher _dispatcher;

        private readonly ProxyFactory<ISampleChangerProxy> _sampleChangerProxyFactory;

        private readonly StubFactory<ISampleChangerCallbackServer, ISampleChangerCallbackStub>
            _sampleChangerCallbackStubFactory;

        /// <summary>
        /// One executor per move kind. If more than one has a request ongoing, OnMoveResult hands
        /// the result to the first one in the order vial, counterclockwise, clockwise.
        /// </summary>
        private readonly IAsyncRpcRequestExecutor<byte, SampleChangerMoveResult>
            _moveToVialRequestExecutor;

        private readonly IAsyncRpcRequestExecutor<byte, SampleChangerMoveResult>
            _moveCounterclockwiseRequestExecutor;

        private readonly IAsyncRpcRequestExecutor<byte, SampleChangerMoveResult>
            _moveClockwiseRequestExecutor;

        /// <summary>
        /// The bool argument has no meaning: Initialize always passes true and
        /// StartInitializeRequest ignores it.
        /// </summary>
        private readonly IAsyncRpcRequestExecutor<bool, SampleChangerInitializeResult> _initializeRequestExecutor;

        /// <summary>
        /// Timeout in ms for each proxy call. The result of a move or initialization arrives later
        /// through a callback and is governed by AsyncRpcCallbackTimeoutInMs.
        /// </summary>
        private const int DefaultCallTimeout = 2500;

        /// <summary>
        /// Time in ms an executor is given to receive the device result after it has started a move
        /// or initialization.
        /// </summary>
        private const int AsyncRpcCallbackTimeoutInMs = 60000;

        /// <summary>
        /// Device type and index passed to the lookup in OnStarting to find the single sample
        /// changer node.
        /// </summary>
        private const short SampleChangerDeviceType = 85;

        private const byte SampleChangerDeviceIndex = 0;

        /// <summary>
        /// Written only by OnInitResult. It keeps its default value until the first matched
        /// initialize result arrives.
        /// </summary>
        private SampleChangerStatus _sampleChangerStatus;

        #endregion

        #region construction / destruction

        /// <summary>
        /// Builds four executors that share the same proxy reference, timer factory and worker.
        /// Each executor wraps a request definition made of a name, the lambda that starts the RPC,
        /// and the shared exception mapping. The timer factory and worker are only null-checked and
        /// passed on, not stored. Nothing contacts the device until OnStarting sets a proxy.
        /// </summary>
        public SampleChangerRpcDevice(
            ProxyFactory<ISampleChangerProxy> sampleChangerProxyFactory,
            StubFactory<ISampleChangerCallbackServer, ISampleChangerCallbackStub>
                sampleChangerCallbackStubFactory, IRpcDispatcher dispatcher, ITimerFactory timerFactory,
            IWorker backgroundWorker) {
            _sampleChangerProxyFactory = sampleChangerProxyFactory.ThrowIfNull("sampleChangerProxyFactory");
            _sampleChangerCallbackStubFactory =
                sampleChangerCallbackStubFactory.ThrowIfNull("sampleChangerCallbackStubFactory");
            _dispatcher = dispatcher.ThrowIfNull("dispatcher");
            timerFactory.ThrowIfNull("timerFactory");
            backgroundWorker.ThrowIfNull("backgroundWorker");

            // The lambda receives a byte that has already been range-checked by
            // MoveToVialPosition.
            var moveToVialRequest = new DelegatingAsyncRequestDefinition<ISampleChangerProxy, byte>(
                "MoveToVialPosition",
                (proxy, position) => proxy.MoveToVialPosition(position, DefaultCallTimeout),
                MapRpcRequestStartExceptionDelegate);

            _moveToVialRequestExecutor =
                new AsyncRpcRequestExecutor<ISampleChangerProxy, byte, SampleChangerMoveResult>(Logger,
                    new RpcCallExecutor<ISampleChangerProxy>(this, _sampleChangerProxyReference), timerFactory,
                    backgroundWorker, moveToVialRequest);

            var moveCounterclockwiseRequest = new DelegatingAsyncRequestDefinition<ISampleChangerProxy, byte>(
                "MoveCounterclockwisePosition",
                (proxy, position) => proxy.MoveCounterclockwise(position, DefaultCallTimeout),
                MapRpcRequestStartExceptionDelegate);

            _moveCounterclockwiseRequestExecutor =
                new AsyncRpcRequestExecutor<ISampleChangerProxy, byte, SampleChangerMoveResult>(Logger,
                    new RpcCallExecutor<ISampleChangerProxy>(this, _sampleChangerProxyReference), timerFactory,
                    backgroundWorker, moveCounterclockwiseRequest);

            var moveClockwiseRequest = new DelegatingAsyncRequestDefinition<ISampleChangerProxy, byte>(
                "MoveClockwisePosition",
                (proxy, position) => proxy.MoveClockwise(position, DefaultCallTimeout),
                MapRpcRequestStartExceptionDelegate);

            _moveClockwiseRequestExecutor =
                new AsyncRpcRequestExecutor<ISampleChangerProxy, byte, SampleChangerMoveResult>(Logger,
                    new RpcCallExecutor<ISampleChangerProxy>(this, _sampleChangerProxyReference), timerFactory,
                    backgroundWorker, moveClockwiseRequest);

            // Initialize takes no argument, so StartInitializeRequest adapts it to the (proxy,
            // bool) shape the definition expects.
            var initializeRequest = new DelegatingAsyncRequestDefinition<ISampleChangerProxy, bool>(
                "Initialize",
                StartInitializeRequest,
                MapRpcRequestStartExceptionDelegate);

            _initializeRequestExecutor =
                new AsyncRpcRequestExecutor<ISampleChangerProxy, bool, SampleChangerInitializeResult>(Logger,
                    new RpcCallExecutor<ISampleChangerProxy>(this, _sampleChangerProxyReference), timerFactory,
                    backgroundWorker, initializeRequest);
        }

        /// <summary>
        /// A null lookup result reports Unavailable. Timeout, IO, ObjectDisposed and Spectra
        /// exceptions during the lookup are logged and reported as InitializationError instead of
        /// being thrown. Any other exception propagates. The proxy and stub are created only after
        /// a non-null lookup.
        /// </summary>
        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup) {
            IRpcDevice sampleChangerDevice;

            try {
                sampleChangerDevice =
                    rpcDeviceLookup.LookupSingle(SampleChangerDeviceType,
                        SampleChangerDeviceIndex);

                if (sampleChangerDevice == null) {
                    return RpcDeviceServiceStartResult.Unavailable;
                }
            } catch (TimeoutException ex) {
                LogExceptionDuringStartup(ex);
                return RpcDeviceServiceStartResult.InitializationError;
            } catch (IOException ex) {
                LogExceptionDuringStartup(ex);
                return RpcDeviceServiceStartResult.InitializationError;
            } catch (ObjectDisposedException ex) {
                LogExceptionDuringStartup(ex);
                return RpcDeviceServiceStartResult.InitializationError;
            } catch (SpectraException ex) {
                LogExceptionDuringStartup(ex);
                return RpcDeviceServiceStartResult.InitializationError;
            }

            // The proxy is bound to the node id returned by the lookup. The proxy and stub are set
            // in that order and stay in their references until ReleaseResources.
            ISampleChangerProxy sampleChangerProxy = _sampleChangerProxyFactory(sampleChangerDevice.NodeId, _dispatcher);
            _sampleChangerProxyReference.Set(sampleChangerProxy);

            ISampleChangerCallbackStub callbackStub = _sampleChangerCallbackStubFactory(this, _dispatcher);
            _sampleChangerCallbackStubReference.Set(callbackStub);

            return RpcDeviceServiceStartResult.Success;
        }

        private void LogExceptionDuringStartup(Exception exception) {
            Logger.Warn(
                "OnStarting has failed when trying to access sample changer. The sample changer was possibly already disconnected again.",
                exception);
        }

        /// <summary>
        /// Releases the proxy and stub first, then fails each pending request with a shutdown
        /// message. The executors are disposed only in OnDisposing.
        /// </summary>
        protected override void OnShuttingDown() {
            ReleaseResources();

            _initializeRequestExecutor.Fail("SampleChangerRpcDevice Shutdown");
            _moveClockwiseRequestExecutor.Fail("SampleChangerRpcDevice Shutdown");
            _moveCounterclockwiseRequestExecutor.Fail("SampleChangerRpcDevice Shutdown");
            _moveToVialRequestExecutor.Fail("SampleChangerRpcDevice Shutdown");
        }

        /// <summary>
        /// Base disposal runs first. Then every executor is failed with a disposal message before
        /// it is disposed, so pending callers get a result before the executor goes away.
        /// </summary>
        protected override void OnDisposing() {
            base.OnDisposing();

            _initializeRequestExecutor.Fail("SampleChangerRpcDevice Disposal");
            _moveClockwiseRequestExecutor.Fail("SampleChangerRpcDevice Disposal");
            _moveCounterclockwiseRequestExecutor.Fail("SampleChangerRpcDevice Disposal");
            _moveToVialRequestExecutor.Fail("SampleChangerRpcDevice Disposal");

            _initializeRequestExecutor.Dispose();
            _moveClockwiseRequestExecutor.Dispose();
            _moveCounterclockwiseRequestExecutor.Dispose();
            _moveToVialRequestExecutor.Dispose();
        }

        #endregion

        /// <summary>
        /// Returns once the request is started. onInitializeFinished receives the result that
        /// OnInitResult passes to the executor, under a 60000 ms timeout.
        /// </summary>
        public void Initialize(AsyncCallback<SampleChangerInitializeResult> onInitializeFinished) {
            _initializeRequestExecutor.Execute(true, onInitializeFinished, AsyncRpcCallbackTimeoutInMs);
        }

        /// <summary>
        /// Blocks for one proxy call with the 2500 ms timeout. Unlike the setter, it is passed no
        /// exception mapping delegate.
        /// </summary>
        public int GetLightBarrierHomePosDistance() {
            var distanceInSteps =
                Execute(_sampleChangerProxyReference, proxy => proxy.GetLightBarrierHomePosDistance(
                    DefaultCallTimeout),
                    "GetLightBarrierHomePosDistance");

            return distanceInSteps;
        }

        /// <summary>
        /// The checked cast runs inside the lambda. A value outside 0..65535, such as 70000 or -1,
        /// raises OverflowException when Execute invokes the lambda, before the proxy method is
        /// called.
        /// </summary>
        public void SetLightBarrierHomePosDistance(int distanceInSteps) {
            Execute(_sampleChangerProxyReference, proxy => proxy.SetLightBarrierHomePosDistance(
                checked((ushort)distanceInSteps),
                DefaultCallTimeout),
                    "SetLightBarrierHomePosDistance",
                    MapRpcRequestStartExceptionDelegate);
        }

        /// <summary>
        /// The checked cast runs before the executor is used, so a position such as 256 or -1
        /// throws OverflowException and no request is started.
        /// </summary>
        public void MoveToVialPosition(int position,
            AsyncCallback<SampleChangerMoveResult> onMoveToVialFinished) {

            _moveToVialRequestExecutor.Execute(checked((byte)position), onMoveToVialFinished,
                AsyncRpcCallbackTimeoutInMs);
        }

        /// <summary>
        /// The same 0..255 range applies to the number of positions. For example, 300 throws before
        /// anything is sent.
        /// </summary>
        public void MoveCounterclockwise(int numberOfPositions,
            AsyncCallback<SampleChangerMoveResult> onMoveFinished) {
            _moveCounterclockwiseRequestExecutor.Execute(checked((byte)numberOfPositions), onMoveFinished,
                AsyncRpcCallbackTimeoutInMs);
        }

        public void MoveClockwise(int numberOfPositions,
            AsyncCallback<SampleChangerMoveResult> onMoveFinished) {
            _moveClockwiseRequestExecutor.Execute(checked((byte)numberOfPositions), onMoveFinished,
                AsyncRpcCallbackTimeoutInMs);
        }

        /// <summary>
        /// CancelAndStay and CancelAndPosition differ only in the proxy method they invoke. Both
        /// synchronous calls use MapRpcRequestStartExceptionDelegate for device exceptions.
        /// </summary>
        public void CancelAndStay() {
            Execute(_sampleChangerProxyReference, proxy => proxy.CancelAndStay(DefaultCallTimeout),
                "CancelAndStay",
                MapRpcRequestStartExceptionDelegate);
        }

        public void CancelAndPosition() {
            Execute(_sampleChangerProxyReference, proxy => proxy.CancelAndPosition(DefaultCallTimeout),
                "CancelAndPosition",
                MapRpcRequestStartExceptionDelegate);
        }

        /// <summary>
        /// Fetches the raw position and status, then converts them. A status other than Positioned
        /// or Intermediate throws NotSupportedException.
        /// </summary>
        public SampleChangerPositionAndStatus GetCurrentPosition() {
            PositionAndStatus positionAndStatus = Execute(_sampleChangerProxyReference,
                proxy => proxy.GetCurrentPosition(DefaultCallTimeout),
                "GetCurrentPosition");

            SampleChangerPositionAndStatus resultObject = ToSampleChangerPositionAndStatus(positionAndStatus);

            return resultObject;
        }

        /// <summary>
        /// Returns the cached value from the last matched initialize result; no RPC is made.
        /// </summary>
        public SampleChangerStatus Status {
            get { return _sampleChangerStatus; }
        }

        #region events from sample changer to SpectraClient

        /// <summary>
        ///     This is a callback from the sample changer, which is called by MtRpc.
        /// </summary>
        /// <remarks>
        ///     This method is executed on a MtRpc thread.
        /// </remarks>
        [RpcRequestHandler("BusinessWorker")]
        public void OnMoveResult(MoveResult moveResult) {
            // The conversion runs first, so an unknown MoveResult value throws before any executor
            // is checked or any event is raised.
            var sampleChangerMoveResult = ToSampleChangerMoveResult(moveResult);
            bool hasRaisedEvent = false;

            // Only one executor receives the result. The vial move is checked first, then
            // counterclockwise, then clockwise.
            if (_moveToVialRequestExecutor.IsRequestOngoing) {
                _moveToVialRequestExecutor.HandleResult(sampleChangerMoveResult);
                hasRaisedEvent = true;
            } else if (_moveCounterclockwiseRequestExecutor.IsRequestOngoing) {
                _moveCounterclockwiseRequestExecutor.HandleResult(sampleChangerMoveResult);
                hasRaisedEvent = true;
            } else if (_moveClockwiseRequestExecutor.IsRequestOngoing) {
                _moveClockwiseRequestExecutor.HandleResult(sampleChangerMoveResult);
                hasRaisedEvent = true;
            } else {
                Logger.WarnFormat("OnMoveResult: No ongoing call. Ignoring result: {0}", moveResult);
            }

            // The event is raised after HandleResult, with the same converted result the executor
            // received.
            if (hasRaisedEvent) {
                SampleChangerMoveFinished.Raise(this, new SampleChangerMoveEventArgs(sampleChangerMoveResult));
            }
        }

        /// <summary>
        ///     This is a callback from the sample changer, which is called by MtRpc.
        /// </summary>
        /// <remarks>
        ///     This method is executed on a MtRpc thread.
        /// </remarks>
        [RpcRequestHandler("BusinessWorker")]
        public void OnInitResult(InitResult initResult) {
            // An unknown InitResult value throws here, before the executor is checked.
            var initializeResult = ToSampleChangerInitializeResult(initResult);
            var hasRaisedEvent = false;

            if (_initializeRequestExecutor.IsRequestOngoing) {
                _initializeRequestExecutor.HandleResult(initializeResult);
                hasRaisedEvent = true;

                // Successful maps to Ok and Failed to InitializationError. The status changes only
                // for a matched result, so an unsolicited initialize result leaves Status
                // unchanged.
                _sampleChangerStatus = ToSampleChangerStatus(initializeResult);
                SampleChangerStatusUpdated.Raise(this, new SampleChangerStatusEventArgs(_sampleChangerStatus));
            }

            if (!hasRaisedEvent) {
                Logger.WarnFormat("OnInitResult: No ongoing call. Ignoring result: {0}", initResult);
            }
        }

        #endregion

        /// <summary>
        /// Matches the request definition's (proxy, bool) signature; dummyParameter is ignored.
        /// </summary>
        private void StartInitializeRequest(ISampleChangerProxy proxy, bool dummyParameter) {
            proxy.Initialize(DefaultCallTimeout);
        }

        /// <summary>
        /// Translates device exceptions into Spectra ones. A refused operation becomes a CallError
        /// carrying SpectraOperationRefusedException. Initialization errors and access to an
        /// uninitialized device become a DeviceError carrying SpectraOperationFailedException, and
        /// the latter is also logged. Any other RpcException yields null, so no mapping is supplied
        /// for it.
        /// </summary>
        private RpcExceptionMapping MapRpcRequestStartExceptionDelegate(RpcException exception) {
            if (exception is SampleChangerOperationRefusedException) {
                return new RpcExceptionMapping(

                    RpcCallExceptionType.CallError,

                    new SpectraOperationRefusedException());
            }

            if (exception is SampleChangerInitializationErrorException) {
                return new RpcExceptionMapping(
                    RpcCallExceptionType.DeviceError,

                    new SpectraOperationFailedException());
            }

            if (exception is SampleChangerNotInitializedException) {
                Logger.Warn("Error accessing not initialized sample changer");

                return new RpcExceptionMapping(
                    RpcCallExceptionType.DeviceError,

                    new SpectraOperationFailedException());
            }

            return null;
        }

        /// <summary>
        /// Only Successful and Failed are mapped. Any other value throws NotSupportedException,
        /// whose message names the value and enum type.
        /// </summary>
        private static SampleChangerInitializeResult ToSampleChangerInitializeResult(InitResult result) {
            switch (result) {
                case InitResult.Successful:
                    return SampleChangerInitializeResult.Successful;
                case InitResult.Failed:
                    return SampleChangerInitializeResult.Failed;

                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
                        "Value {0} of {1} is not yet supported.", result, typeof (InitResult)));
            }
        }

        /// <summary>
        /// Only Positioned, Canceled and TooStrongResistanceError are mapped. Any other value
        /// throws NotSupportedException from inside OnMoveResult.
        /// </summary>
        private static SampleChangerMoveResult ToSampleChangerMoveResult(MoveResult result) {
            switch (result) {
                case MoveResult.Positioned:
                    return SampleChangerMoveResult.Positioned;
                case MoveResult.Canceled:
                    return SampleChangerMoveResult.Canceled;
                case MoveResult.TooStrongResistanceError:
                    return SampleChangerMoveResult.TooStrongResistanceError;

                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
                        "Value {0} of {1} is not yet supported.", result, typeof (MoveResult)));
            }
        }

        /// <summary>
        /// The position is copied unchanged; only the status enum is translated.
        /// </summary>
        private static SampleChangerPositionAndStatus ToSampleChangerPositionAndStatus(
            PositionAndStatus positionAndStatus) {
            SampleChangerVialPositionStatus sampleChangerVialPositionStatus;

            switch (positionAndStatus.Status) {
                case VialPositionStatus.Positioned:
                    sampleChangerVialPositionStatus = SampleChangerVialPositionStatus.Positioned;
                    break;
                case VialPositionStatus.Intermediate:
                    sampleChangerVialPositionStatus =
                        SampleChangerVialPositionStatus.Intermediate;
                    break;

                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
                        "Value {0} of {1} is not yet supported.", positionAndStatus.Status,
                        typeof (VialPositionStatus)));
            }

            var result = new SampleChangerPositionAndStatus(
                positionAndStatus.Position, sampleChangerVialPositionStatus);

            return result;
        }

        /// <summary>
        /// Converts the already-translated initialize result into the cached device status used by
        /// Status and SampleChangerStatusUpdated.
        /// </summary>
        private static SampleChangerStatus ToSampleChangerStatus(SampleChangerInitializeResult status) {
            switch (status) {
                case SampleChangerInitializeResult.Successful:
                    return SampleChangerStatus.Ok;

                case SampleChangerInitializeResult.Failed:
                    return SampleChangerStatus.InitializationError;

                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
                        "Value {0} of {1} is not yet supported.", status, typeof (SampleChangerInitializeResult)));
            }
        }

        /// <summary>
        /// Called from OnShuttingDown. It clears both references, so a later OnStarting must set
        /// them again.
        /// </summary>
        protected override void ReleaseResources() {
            _sampleChangerProxyReference.Release();
            _sampleChangerCallbackStubReference.Release();
        }
    }
}
