/*
 * Drives a dosing lift over RPC. It offers synchronous queries for status, current position,
 * vial-detected position and a cached maximum position. It also offers four asynchronous movements
 * that report through callbacks: vial detection, go to position, go to position with reduced
 * velocity, and a relative move. Each movement raises MovementStarted, starts the weighing status
 * stream, and hands the call to its own request executor. The device reports the end of a movement
 * through OnMovementResult, which stops the stream, gives the result to the executor that has a
 * request ongoing, and raises MovementFinished. OnStarting has to set the proxies, callback stub
 * and maximum position before the queries and movements can reach the device; shutdown and
 * disposal release them and fail pending requests.
 */
namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Base.Exceptions;
    using Base.Helpers;
    using Base.Threading;
    using Devices;
    using Generated;
    using Interfaces = PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
    using RpcDevice;
    using Spectra.BaseFramework;
    using Spectra.BaseFramework.Exceptions;
    using Spectra.BaseFramework.Threading;
    using Spectra.MtRpc;
    using SerialRpcDevice;

    /// <summary>
    /// The class has the same name as its namespace, so this naming rule is suppressed; the
    /// Interfaces alias separates the interface-side vial exception from the generated one.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    internal class DosingLift
        : RpcDeviceServiceBase,
        IDosingLift,
        IDosingLiftCallbackServer
    {
        /// <summary>
        /// Both proxy factories are invoked only in OnStarting, with a device node ID and the
        /// shared dispatcher.
        /// </summary>
        private readonly ProxyFactory<IWeighingStatusStreamProxy> _weighingStatusStreamProxyFactory;
        private readonly ProxyFactory<IDosingLiftProxy> _dosingLiftProxyFactory;

        /// <summary>
        /// Creates the callback stub with this instance as the server, which lets the device
        /// deliver OnMovementResult.
        /// </summary>
        private readonly StubFactory<IDosingLiftCallbackServer, IDosingLiftCallbackStub> _dosingLiftCallbackStubFactory;
        private readonly IRpcDispatcher _dispatcher;

        /// <summary>
        /// These references hold the live proxies and stub from OnStarting until ReleaseResources;
        /// every Execute call and every executor goes through them rather than through a proxy
        /// captured earlier.
        /// </summary>
        private readonly ThreadSafeReference<IWeighingStatusStreamProxy> _weighingStatusStreamProxyReference = new ThreadSafeReference
            <IWeighingStatusStreamProxy>();

        private readonly ThreadSafeReference<IDosingLiftProxy> _dosingLiftProxyReference
            = new ThreadSafeReference<IDosingLiftProxy>();

        private readonly ThreadSafeReference<IDosingLiftCallbackStub> _dosingLiftCallbackStubReference
            = new ThreadSafeReference<IDosingLiftCallbackStub>();

        /// <summary>
        /// Kept for the Cancel overload that takes a callback; it is also handed to each executor.
        /// </summary>
        private readonly IWorker _backgroundWorker;

        /// <summary>
        /// Vial detection takes no argument (null is passed). It completes with a mutable wrapper,
        /// so the completion step can replace Positioned with NoVialDetected.
        /// </summary>
        private readonly AsyncRpcRequestExecutor
                <IDosingLiftProxy, object, DetectVialResultWrapper>
          _detectVialRequestExecutor;

        /// <summary>
        /// The three movement executors take a float millimetre argument and finish with the
        /// DosingLiftResult that OnMovementResult hands to them.
        /// </summary>
        private readonly AsyncRpcRequestExecutor
                <IDosingLiftProxy, float, DosingLiftResult>
          _gotoPositionRequestExecutor;

        private readonly AsyncRpcRequestExecutor
                <IDosingLiftProxy, float, DosingLiftResult>
          _gotoPositionWithReducedVelocityRequestExecutor;

        private readonly AsyncRpcRequestExecutor
                <IDosingLiftProxy, float, DosingLiftResult>
            _moveRequestExecutor;

        /// <summary>
        /// Written under _lock in OnStarting and read under the same lock in GetMaximumPosition.
        /// </summary>
        private decimal _maximumPosition;

        /// <summary>
        /// DefaultCallTimeout is passed to each single proxy call; MoveDosingLiftTimeout limits a
        /// whole movement request and the cancel operations.
        /// </summary>
        private const int DefaultCallTimeout = 2500;
        /// <summary>
        /// Passed unchanged to StartStream on the weighing status stream proxy.
        /// </summary>
        private const int DosingStreamUpdateRate = 10;
        private const int MoveDosingLiftTimeout = 30000;

        private readonly object _lock = new object();

        /// <summary>
        /// Precision handed to NumberHelper.RoundAndAddUnwantedTrailingZeros for every position
        /// this class returns, the cached maximum included.
        /// </summary>
        public static int DosingLiftPositionPrecision
        {
            get { return 1; }
        }

        /// <summary>
        /// Throws through ThrowIfNull if any dependency is null. The timer factory is not stored;
        /// it is only passed on to the four executors built here.
        /// </summary>
        public DosingLift(
            ProxyFactory<IWeighingStatusStreamProxy> weighingStatusStreamProxyFactory,
            ProxyFactory<IDosingLiftProxy> dosingLiftProxyFactory,
            StubFactory
                <IDosingLiftCallbackServer, IDosingLiftCallbackStub> dosingLiftCallbackStubFactory,
            IRpcDispatcher dispatcher,
            ITimerFactory timerFactory,
            IWorker backgroundWorker)
        {
            _weighingStatusStreamProxyFactory = weighingStatusStreamProxyFactory.ThrowIfNull(
                "weighingStatusStreamProxyFactory");
            _dosingLiftProxyFactory = dosingLiftProxyFactory.ThrowIfNull("dosingLiftProxyFactory");
            _dosingLiftCallbackStubFactory = dosingLiftCallbackStubFactory.ThrowIfNull("dosingLiftCallbackStubFactory");
            _dispatcher = dispatcher.ThrowIfNull("dispatcher");
            timerFactory.ThrowIfNull("timerFactory");
            _backgroundWorker = backgroundWorker.ThrowIfNull("backgroundWorker");

            // The proxy reference is passed here, not the proxy itself, so the executors can be
            // built before OnStarting sets the proxy.
            var executeProxy = new RpcCallExecutor<IDosingLiftProxy>(this, _dosingLiftProxyReference);

            // Each definition pairs an operation name, the RPC call that only starts the action,
            // the exception mapping, and the cancel call. Completion arrives separately through
            // OnMovementResult.
            var dosingLiftDetectVialTaskDefinition =
                new DelegatingAsyncRequestDefinition<IDosingLiftProxy, object>(
                    "DetectVial",
                    (proxy, parameters) =>
                                  { proxy.DetectVial(DefaultCallTimeout); },
                    MapRpcRequestExceptionDelegate,
                    CancelDelegate);
            _detectVialRequestExecutor = new AsyncRpcRequestExecutor
                <IDosingLiftProxy, object, DetectVialResultWrapper>(
                Logger, executeProxy, timerFactory, backgroundWorker, dosingLiftDetectVialTaskDefinition);

            var gotoPositionMovementStartDefinition =
                new DelegatingAsyncRequestDefinition<IDosingLiftProxy, float>(
                    "GoToPosition",
                    (proxy, positionInMillimeter) =>
                                  { proxy.GoToPosition(positionInMillimeter, DefaultCallTimeout); },
                    MapRpcRequestExceptionDelegate,
                    CancelDelegate);
            _gotoPositionRequestExecutor = new AsyncRpcRequestExecutor
                <IDosingLiftProxy, float, DosingLiftResult>(
                Logger, executeProxy, timerFactory, backgroundWorker, gotoPositionMovementStartDefinition);

            var gotoPositionWithReducedVelocityMovementStartDefinition =
                new DelegatingAsyncRequestDefinition<IDosingLiftProxy, float>(
                    "GoToPositionWithReducedVelocity",
                    (proxy, positionInMillimeter) => { proxy.GoToPositionWithReducedVelocity(positionInMillimeter, DefaultCallTimeout); },
                    MapRpcRequestExceptionDelegate,
                    CancelDelegate);
            _gotoPositionWithReducedVelocityRequestExecutor = new AsyncRpcRequestExecutor
                <IDosingLiftProxy, float, DosingLiftResult>(
                Logger, executeProxy, timerFactory, backgroundWorker, gotoPositionWithReducedVelocityMovementStartDefinition);

            var moveMovementStartDefinition =
                new DelegatingAsyncRequestDefinition<IDosingLiftProxy, float>(
                    "Move",
                    (proxy, distanceInMillimeter) =>
                                  { proxy.Move(distanceInMillimeter, DefaultCallTimeout); },
                    MapRpcRequestExceptionDelegate,
                    CancelDelegate);
            _moveRequestExecutor = new AsyncRpcRequestExecutor<IDosingLiftProxy, float, DosingLiftResult>(Logger,
                executeProxy, timerFactory, backgroundWorker, moveMovementStartDefinition);
        }

        /// <summary>
        /// Shared by all four definitions, so cancelling any executor sends the same Cancel call to
        /// the device.
        /// </summary>
        private static void CancelDelegate(IDosingLiftProxy proxy)
        {
            proxy.Cancel(DefaultCallTimeout);
        }

        /// <summary>
        /// Turns the three device-specific RPC exceptions into the interface-side exception types
        /// as call errors; any other RpcException gets no mapping and null is returned.
        /// </summary>
        private static RpcExceptionMapping MapRpcRequestExceptionDelegate(RpcException rpcException)
        {
            if (rpcException is DosingLiftOperationRefusedException)
            {
                return new RpcExceptionMapping(
                    RpcCallExceptionType.CallError,
                    new SpectraOperationRefusedException(
                        "Dosing lift refused operation.",
                        rpcException));
            }

            if (rpcException is DosingLiftInitializationErrorException)
            {
                return new RpcExceptionMapping(
                    RpcCallExceptionType.CallError,
                    new SpectraOperationFailedException(
                        "Dosing lift initialization failed.",
                        rpcException));
            }

            // The generated type and the interface-side type share a name, so both are written
            // with their namespace to pick the right one.
            if (rpcException is Generated.DosingLiftNoVialDetectedException)
            {
                return new RpcExceptionMapping(
                    RpcCallExceptionType.CallError,
                    new Interfaces.DosingLiftNoVialDetectedException(
                        "Vial detect position not available (vial detection not executed or no vial detected).",
                        rpcException));
            }

            return null;
        }

        public DosingLiftStatus GetStatus()
        {
            Status status = Execute(
                _dosingLiftProxyReference,
                dosingLiftProxyReference => dosingLiftProxyReference.GetCurrentStatus(DefaultCallTimeout),
                "GetStatus");

            var dosingLiftStatus = ToDosingLiftStatus(status);

            Logger.DebugFormat("GetStatus finished => Status={0}", dosingLiftStatus);
            return dosingLiftStatus;
        }

        public decimal GetCurrentPosition()
        {
            // The position queries pass the mapping, so a missing vial-detect position comes back
            // as the interface-side DosingLiftNoVialDetectedException.
            float positionInMillimeter = Execute(
                _dosingLiftProxyReference,
                dosingLiftProxyReference => dosingLiftProxyReference.GetCurrentPosition(DefaultCallTimeout),
                "GetCurrentPosition",
                MapRpcRequestExceptionDelegate);

            // The float is cast to decimal and then rounded to DosingLiftPositionPrecision; for
            // example, a reading of 12.34f becomes 12.34m and rounds to 12.3.
            var calculatedPositionInMillimeter = NumberHelper.RoundAndAddUnwantedTrailingZeros(
                (decimal)positionInMillimeter,
                DosingLiftPositionPrecision);

            Logger.DebugFormat(
                "GetCurrentPosition finished => Position={0} mm",
                calculatedPositionInMillimeter);

            return calculatedPositionInMillimeter;
        }

        /// <summary>
        /// GetVialDetectPositionAndCallCallback depends on this method throwing the mapped no-vial
        /// exception when the device has no detected position.
        /// </summary>
        public decimal GetVialDetectedPosition()
        {
            float positionInMillimeter = Execute(
                _dosingLiftProxyReference,
                dosingLiftProxyReference => dosingLiftProxyReference.GetVialDetectedPosition(DefaultCallTimeout),
                "GetVialDetectedPosition",
                MapRpcRequestExceptionDelegate);

            var calculatedPositionInMillimeter = NumberHelper.RoundAndAddUnwantedTrailingZeros(
                (decimal)positionInMillimeter,
                DosingLiftPositionPrecision);

            Logger.DebugFormat(
                "GetVialDetectedPosition finished => Position={0} mm",
                calculatedPositionInMillimeter);

            return calculatedPositionInMillimeter;
        }

        public decimal GetMaximumPosition()
        {
            // _maximumPosition is only filled in OnStarting, so before start it would still hold
            // zero; the call is refused instead.
            if (ServiceStatus != ServiceStatus.Started)
            {
                throw new SpectraOperationRefusedException("Dosing lift has not been started!");
            }

            lock (_lock)
            {
                Logger.DebugFormat("GetMaximumPosition finshed => Position={0} mm", _maximumPosition);
                return _maximumPosition;
            }
        }

        /// <summary>
        /// MovementStarted is raised synchronously before each movement starts. MovementFinished is
        /// raised only when an ongoing request took the device's result.
        /// </summary>
        public event EventHandler MovementStarted;

        public event EventHandler<MovementFinishedEventArgs> MovementFinished;

        public void DetectVial(AsyncCallback<VialDetectionResult> onVialDetectionFinished)
        {
            // Only SpectraException is caught. A failure here is reported to the callback as
            // faulted, and the executor is never started.
            try
            {
                RaiseMovementStarted();
                StartStream();
            }
            catch (SpectraException spectraException)
            {
                AsyncResult<VialDetectionResult>.NotifyFaulted(onVialDetectionFinished, spectraException);
                return;
            }

            // The executor's completion goes to ReportVialDetectPosition instead of straight to
            // the caller, so the detected position can be added first.
            _detectVialRequestExecutor.Execute(
                null,
                vialDetectionResult => ReportVialDetectPosition(vialDetectionResult, onVialDetectionFinished),
                MoveDosingLiftTimeout);
        }

        /// <summary>
        /// A completed result goes on to the position lookup. Any other outcome is forwarded to the
        /// caller's callback with its exception unchanged.
        /// </summary>
        private void ReportVialDetectPosition(
            AsyncResult<DetectVialResultWrapper> vialDetectionResult,
            AsyncCallback<VialDetectionResult> onVialDetectionFinished)
        {
            vialDetectionResult.HandleWithNotCompleted(
                completedResult => GetVialDetectPositionAndCallCallback(completedResult.Result, onVialDetectionFinished),
                failedResult => failedResult.NotifyInheritNotCompleted(onVialDetectionFinished, exception => exception));
        }

        /// <summary>
        /// The position is queried only when the result is Positioned. For example, Positioned with
        /// a stored 8.5 mm yields (Positioned, 8.5); Canceled yields (Canceled, null); Positioned
        /// with no stored position becomes (NoVialDetected, null).
        /// </summary>
        private void GetVialDetectPositionAndCallCallback(
            DetectVialResultWrapper dosingLiftResultWrapper,
            AsyncCallback<VialDetectionResult> onVialDetectionFinished)
        {
            decimal? vialDetectedPosition = null;

            if (dosingLiftResultWrapper.DosingLiftResult == DosingLiftResult.Positioned)
            {
                try
                {
                    vialDetectedPosition = GetVialDetectedPosition();
                }
                catch (Interfaces.DosingLiftNoVialDetectedException)
                {
                    // Changes the wrapper in place so the result reported below reflects that no
                    // vial was found.
                    dosingLiftResultWrapper.DosingLiftResult = DosingLiftResult.NoVialDetected;
                }
                catch (SpectraException spectraException)
                {
                    // Any other query failure faults the callback, and no VialDetectionResult is
                    // produced.
                    AsyncResult<VialDetectionResult>.NotifyFaulted(onVialDetectionFinished, spectraException);
                    return;
                }
            }

            // The position part is added to the log line only when a position was obtained.
            var positionString = vialDetectedPosition.HasValue
                ? ", Position={0} mm".FormatInvariant(vialDetectedPosition)
                : string.Empty;

            Logger.DebugFormat(
                "GetVialDetectPositionAndCallCallback() Result={0}{1}",
                dosingLiftResultWrapper.DosingLiftResult,
                positionString);

            AsyncResult<VialDetectionResult>.NotifyCompleted(
                onVialDetectionFinished,
                new VialDetectionResult(dosingLiftResultWrapper.DosingLiftResult, vialDetectedPosition));
        }

        /// <summary>
        /// The decimal target is cast to float for the RPC call, so digits beyond float precision
        /// are lost.
        /// </summary>
        public void GoToPosition(decimal positionInMillimeter, AsyncCallback<DosingLiftResult> onGoToPositionFinished)
        {
            try
            {
                Logger.DebugFormat("GotoPosition({0} mm)", positionInMillimeter);
                RaiseMovementStarted();
                StartStream();
            }
            catch (SpectraException spectraException)
            {
                AsyncResult<DosingLiftResult>.NotifyFaulted(onGoToPositionFinished, spectraException);
                return;
            }

            // The callback is completed once OnMovementResult routes the device result to this
            // executor, or by the executor itself when MoveDosingLiftTimeout runs out.
            _gotoPositionRequestExecutor.Execute(
                (float)positionInMillimeter,
                onGoToPositionFinished,
                MoveDosingLiftTimeout);
        }

        public void GoToPositionWithReducedVelocity(decimal positionInMillimeter, AsyncCallback<DosingLiftResult> onGoToPositionWithReducedVelocityFinished)
        {
            try
            {
                Logger.DebugFormat("GoToPositionWithReducedVelocity({0} mm)", positionInMillimeter);
                RaiseMovementStarted();
                StartStream();
            }
            catch (SpectraException spectraException)
            {
                AsyncResult<DosingLiftResult>.NotifyFaulted(onGoToPositionWithReducedVelocityFinished, spectraException);
                return;
            }

            _gotoPositionWithReducedVelocityRequestExecutor.Execute(
                (float)positionInMillimeter,
                onGoToPositionWithReducedVelocityFinished,
                MoveDosingLiftTimeout);
        }

        /// <summary>
        /// Same flow as GoToPosition, except that the argument is a distance relative to the
        /// current position.
        /// </summary>
        public void Move(decimal distanceInMillimeter, AsyncCallback<DosingLiftResult> onMoveFinished)
        {
            try
            {
                Logger.DebugFormat("Move({0} mm)", distanceInMillimeter);
                RaiseMovementStarted();
                StartStream();
            }
            catch (SpectraException spectraException)
            {
                AsyncResult<DosingLiftResult>.NotifyFaulted(onMoveFinished, spectraException);
                return;
            }

            _moveRequestExecutor.Execute((float)distanceInMillimeter, onMoveFinished, MoveDosingLiftTimeout);
        }

        /// <summary>
        /// Cancels all four executors together with MoveDosingLiftTimeout; this overload also
        /// passes the background worker and reports to cancelCallback.
        /// </summary>
        public void Cancel(Base.Threading.AsyncCallback cancelCallback)
        {
            Logger.Debug("Cancel() with callback");
            AsyncRpcRequestExecutors.CancelAll(
                MoveDosingLiftTimeout,
                _backgroundWorker,
                cancelCallback,
                _detectVialRequestExecutor,
                _gotoPositionRequestExecutor,
                _gotoPositionWithReducedVelocityRequestExecutor,
                _moveRequestExecutor);
        }

        /// <summary>
        /// Same cancellation as above, without a completion callback or worker.
        /// </summary>
        public void Cancel()
        {
            Logger.Debug("Cancel()");
            AsyncRpcRequestExecutors.CancelAll(
                MoveDosingLiftTimeout,
                _detectVialRequestExecutor,
                _gotoPositionRequestExecutor,
                _gotoPositionWithReducedVelocityRequestExecutor,
                _moveRequestExecutor);
        }

        /// <summary>
        /// Called by the device through the callback stub; the attribute names the worker that runs
        /// the handler.
        /// </summary>
        [RpcRequestHandler("BusinessWorker")]
        public void OnMovementResult(MovementResult movementResult)
        {
            var dosingLiftResult = ToDosingLiftResult(movementResult);

            // The stream is stopped before the result is routed, so it is already off when waiters
            // are notified.
            StopStream();
            var movementStateResult = HandleMovingFinished(dosingLiftResult);
            // A null means no request was ongoing, so stray results do not raise MovementFinished.
            if (movementStateResult != null)
            {
                MovementFinished?.Invoke(this, new MovementFinishedEventArgs(movementStateResult.Value));
            }
        }

        /// <summary>
        /// Executors are checked in a fixed order, and the first one with an ongoing request takes
        /// the result. If more than one is ongoing, the later ones do not see it.
        /// </summary>
        private DosingLiftResult? HandleMovingFinished(DosingLiftResult dosingLiftResult)
        {
            if (_detectVialRequestExecutor.IsRequestOngoing)
            {
                Logger.DebugFormat("HandleMovingFinished() Detect vial result: {0}", dosingLiftResult);
                // The wrapper given to the executor is read back after HandleResult, and that
                // value is what the event reports.
                var result = new DetectVialResultWrapper { DosingLiftResult = dosingLiftResult };
                _detectVialRequestExecutor.HandleResult(result);
                return result.DosingLiftResult;
            }

            if (_gotoPositionRequestExecutor.IsRequestOngoing)
            {
                Logger.DebugFormat("HandleMovingFinished() Goto position result: {0}", dosingLiftResult);
                _gotoPositionRequestExecutor.HandleResult(dosingLiftResult);
                return dosingLiftResult;
            }

            if (_gotoPositionWithReducedVelocityRequestExecutor.IsRequestOngoing)
            {
                Logger.DebugFormat("HandleMovingFinished() Goto position with reduced velocity result: {0}", dosingLiftResult);
                _gotoPositionWithReducedVelocityRequestExecutor.HandleResult(dosingLiftResult);
                return dosingLiftResult;
            }

            if (_moveRequestExecutor.IsRequestOngoing)
            {
                Logger.DebugFormat("HandleMovingFinished() Move request result: {0}", dosingLiftResult);
                _moveRequestExecutor.HandleResult(dosingLiftResult);
                return dosingLiftResult;
            }

            Logger.WarnFormat("HandleMovingFinished() No ongoing request. Ignoring result: {0}", dosingLiftResult);
            return null;
        }

        /// <summary>
        /// Fails with Unavailable when the first lookup finds no device. When the stream device is
        /// missing, the result is MissingInterface, but the lift proxy and stub stay set. The
        /// maximum position is read last because it needs the lift proxy already in its reference.
        /// </summary>
        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            // The lookup identifiers are hard-coded.
            IRpcDevice dosingLiftRpcDevice = rpcDeviceLookup.LookupSingle(91, 0);
            if (dosingLiftRpcDevice == null)
            {
                return RpcDeviceServiceStartResult.Unavailable;
            }

            var dosingLiftProxy = _dosingLiftProxyFactory.Invoke(dosingLiftRpcDevice.NodeId, _dispatcher);
            _dosingLiftProxyReference.Set(dosingLiftProxy);

            var dosingLiftCallbackStub = _dosingLiftCallbackStubFactory.Invoke(this, _dispatcher);
            _dosingLiftCallbackStubReference.Set(dosingLiftCallbackStub);

            IRpcDevice weighingStatusStreamRpcDevice
                = rpcDeviceLookup.LookupSingle(97, 0);
            if (weighingStatusStreamRpcDevice == null)
            {
                Logger.Error("Missing interface of weighing status stream device.");
                return RpcDeviceServiceStartResult.MissingInterface;
            }

            var weighingStatusStreamProxy =
                _weighingStatusStreamProxyFactory.Invoke(
                    weighingStatusStreamRpcDevice.NodeId,
                    _dispatcher);
            _weighingStatusStreamProxyReference.Set(weighingStatusStreamProxy);

            // No exception mapping is passed here, so device errors while fetching the maximum are
            // not translated.
            float maximumPosition = Execute(
                _dosingLiftProxyReference,
                dosingLiftProxyReference => dosingLiftProxyReference.GetMaximumPosition(),
                "GetMaximumPosition");

            lock (_lock)
            {
                _maximumPosition = NumberHelper.RoundAndAddUnwantedTrailingZeros(
                    (decimal)maximumPosition,
                    DosingLiftPositionPrecision);
            }

            return RpcDeviceServiceStartResult.Success;
        }

        /// <summary>
        /// Resources are released first; then every executor is failed, so pending callbacks
        /// receive a failure instead of waiting for a result that cannot arrive.
        /// </summary>
        protected override void OnShuttingDown()
        {
            ReleaseResources();
            _gotoPositionRequestExecutor.Fail("DosingLift Shutdown");
            _gotoPositionWithReducedVelocityRequestExecutor.Fail("DosingLift Shutdown");
            _detectVialRequestExecutor.Fail("DosingLift Shutdown");
            _moveRequestExecutor.Fail("DosingLift Shutdown");
        }

        protected override void ReleaseResources()
        {
            _dosingLiftProxyReference.Release();
            _dosingLiftCallbackStubReference.Release();
            _weighingStatusStreamProxyReference.Release();
        }

        /// <summary>
        /// Pending requests are failed before their executors are disposed, so their callers are
        /// notified first.
        /// </summary>
        protected override void OnDisposing()
        {
            base.OnDisposing();

            _gotoPositionRequestExecutor.Fail("DosingLift Disposal");
            _gotoPositionWithReducedVelocityRequestExecutor.Fail("DosingLift Disposal");
            _detectVialRequestExecutor.Fail("DosingLift Disposal");
            _moveRequestExecutor.Fail("DosingLift Disposal");

            _gotoPositionRequestExecutor.Dispose();
            _gotoPositionWithReducedVelocityRequestExecutor.Dispose();
            _detectVialRequestExecutor.Dispose();
            _moveRequestExecutor.Dispose();
        }

        private void RaiseMovementStarted()
        {
            MovementStarted.Raise(this);
        }

        /// <summary>
        /// Exceptions from this call reach the movement methods, which report them to the caller's
        /// callback as faulted.
        /// </summary>
        private void StartStream()
        {
            Execute(
                _weighingStatusStreamProxyReference,
                proxy => proxy.StartStream(DosingStreamUpdateRate),
                "StartStream");
        }

        private void StopStream()
        {
            // Called from OnMovementResult on every device result, including results that no
            // request takes.
            Execute(_weighingStatusStreamProxyReference, proxy => proxy.StopStream(), "StopStream");
        }

        /// <summary>
        /// Mutable holder so the vial-detection completion step can overwrite the device result it
        /// received.
        /// </summary>
        private class DetectVialResultWrapper
        {
            public DosingLiftResult DosingLiftResult { get; set; }
        }

        /// <summary>
        /// Only InitializationError and Ok are mapped; any other Status value throws
        /// NotSupportedException.
        /// </summary>
        private static DosingLiftStatus ToDosingLiftStatus(Status status)
        {
            switch (status)
            {
                case Status.InitializationError:
                    return DosingLiftStatus.InitializationError;
                case Status.Ok:
                    return DosingLiftStatus.Ok;
                default:
                    throw new NotSupportedException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Value {0} of {1} is not yet supported.",
                            status,
                            typeof(Status)));
            }
        }

        /// <summary>
        /// Maps the four device movement results one to one. NoVialDetected never comes from here;
        /// only the vial-detection completion step sets it.
        /// </summary>
        private static DosingLiftResult ToDosingLiftResult(MovementResult movementResult)
        {
            switch (movementResult)
            {
                case MovementResult.Canceled:
                    return DosingLiftResult.Canceled;
                case MovementResult.PositionedDueToOverload:
                    return DosingLiftResult.PositionedDueToOverload;
                case MovementResult.PositionedDueToBlocking:
                    return DosingLiftResult.PositionedDueToBlocking;
                case MovementResult.Positioned:
                    return DosingLiftResult.Positioned;
                default:
                    throw new NotSupportedException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Value {0} of {1} is not yet supported.",
                            movementResult,
                            typeof(MovementResult)));
            }
        }
    }
}
