/*
 * Wraps one dosing module reached over MtRpc. Queries and settings go straight through the proxy
 * held in _proxy. Long-running operations (coupling, decoupling, dosing, purging, pin moves) each
 * start through their own AsyncRpcRequestExecutor and finish later, when the device calls back
 * into the On* handlers. OnStarting looks up the device, records its info and creates the proxy
 * and callback stub; before that, and after ReleaseResources, no proxy is held. Each handler
 * passes the converted result to the matching executor and then raises the public event, while the
 * switch converters throw for any generated enum value they do not list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.RpcDevice;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule
{
    using AlgoGearSetting = Generated.AlgoGearSetting;
    using DosingParameter = Generated.DosingParameter;
    using Bridge = PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;

    /// <summary>
    /// Implements both the client interface and the generated callback server interface. The
    /// callback stub is created with this instance as its server, so device notifications arrive in
    /// the On* handlers of this class.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public class DosingModule : RpcDeviceServiceBase, Generated.IDosingModuleCallbackServer, IDosingModule
    {
        /// <summary>
        /// Passed as an argument to the proxy's CoupleHead and DecoupleHead calls. It is separate
        /// from the executor timeouts below, which limit how long to wait for the completing
        /// callback.
        /// </summary>
        private const int DefaultCallTimeout = 2500;
        /// <summary>
        /// Callback wait limit shared by couple, decouple, pin-up and pin-down requests.
        /// </summary>
        private const int PinMovementAsyncCallbackTimeout = 30000;
        /// <summary>
        /// Callback wait limit for a dosing run; it is far longer than the others because the run
        /// ends only when the device reports OnDosingFinished.
        /// </summary>
        private const int DosingAsyncCallbackTimeout = 3600000;
        /// <summary>
        /// Limit passed to Cancel for both dosing and purge requests.
        /// </summary>
        private const int CancelAsyncCallbackTimeout = 5000;
        /// <summary>
        /// Added to the requested purge duration to form the purge callback timeout; see Purge.
        /// </summary>
        private const int AsyncCallbackTimeoutSafetyMargin = 5000;
        /// <summary>
        /// First argument to IDosingStream.StartStream on both paths that start the stream:
        /// StartDosing and StartDosingStream.
        /// </summary>
        private const int DosingStreamUpdateRate = 11;
        /// <summary>
        /// The same index is used to command pin moves and to filter
        /// OnMoveToAbsolutePositionResult, so the two must stay equal.
        /// </summary>
        private const int DosingModuleCouplingPinIndex = 6;

        /// <summary>
        /// Called once per OnStarting with the device node id and the dispatcher; its product is
        /// stored in _proxy.
        /// </summary>
        private readonly ProxyFactory<Generated.IDosingModuleProxy> _dosingModuleProxyFactory;
        private readonly StubFactory<Generated.IDosingModuleCallbackServer, Generated.IDosingModuleCallbackStub> _dosingModuleCallbackStubFactory;
        private readonly IDosingStream _dosingStream;
        private readonly IRpcDispatcher _dispatcher;
        /// <summary>
        /// There is one executor per long-running operation. The callback handlers check
        /// IsRequestOngoing or call HandleResult on these executors to complete the request that a
        /// device notification belongs to.
        /// </summary>
        private readonly IAsyncRpcRequestExecutor<bool, CouplingResult> _coupleHeadRequestExecutor;
        private readonly IAsyncRpcRequestExecutor<bool, CouplingResult> _decoupleHeadRequestExecutor;
        private readonly IAsyncRpcRequestExecutor<StartDosingParameters, DosingResult> _doseRequestExecutor;
        private readonly IAsyncRpcRequestExecutor<uint, PurgeStatus> _purgeRequestExecutor;
        private readonly IAsyncRpcRequestExecutor<bool, MovePinResult> _movePinUpRequestExecutor;
        private readonly IAsyncRpcRequestExecutor<bool, MovePinResult> _movePinDownRequestExecutor;
        /// <summary>
        /// Empty until OnStarting sets it and emptied again by ReleaseResources. Every synchronous
        /// Execute call and every request executor reaches the device through this reference.
        /// </summary>
        private readonly ThreadSafeReference<Generated.IDosingModuleProxy> _proxy = new ThreadSafeReference<Generated.IDosingModuleProxy>();
        private readonly ThreadSafeReference<Generated.IDosingModuleCallbackStub> _callbackStub = new ThreadSafeReference<Generated.IDosingModuleCallbackStub>();
        /// <summary>
        /// Guards only _deviceInfo, which OnStarting writes and the DeviceInfo getter reads,
        /// possibly from another thread.
        /// </summary>
        private readonly object _lock = new object();
        private DeviceInfo _deviceInfo;
        public event EventHandler<DosingModuleStatusUpdateEventArgs> DosingModuleStatusUpdated;
        public event EventHandler<CouplingResultEventArgs> CouplingResultUpdated;
        public event EventHandler<PurgeStatusUpdatedEventArgs> PurgeStatusUpdated;
        public event EventHandler DosingStarted;
        public event EventHandler<DosingFinishedEventArgs> DosingFinished;

        public DosingModule(
            ProxyFactory<Generated.IDosingModuleProxy> dosingModuleProxyFactory,
            StubFactory<Generated.IDosingModuleCallbackServer, Generated.IDosingModuleCallbackStub> dosingModuleCallbackStubFactory,
            IDosingStream dosingStream,
            IRpcDispatcher dispatcher,
            ITimerFactory timerFactory,
            IWorker backgroundWorker)
        {
            _dosingModuleProxyFactory = dosingModuleProxyFactory.ThrowIfNull("dosingModuleProxyFactory");
            _dosingModuleCallbackStubFactory = dosingModuleCallbackStubFactory.ThrowIfNull("dosingModuleCallbackStubFactory");
            _dosingStream = dosingStream.ThrowIfNull("dosingStream");
            _dispatcher = dispatcher.ThrowIfNull("dispatcher");

            // One call executor, bound to this service and the shared proxy reference, is reused
            // by all six request executors.
            var rpcCallExecutor = new RpcCallExecutor<Generated.IDosingModuleProxy>(this, _proxy);

            // Coupling and decoupling are defined without a cancel delegate. Their bool request
            // parameter is a placeholder that the start methods ignore.
            var coupleHeadRequestDefinition = new DelegatingAsyncRequestDefinition<Generated.IDosingModuleProxy, bool>("CoupleHead", StartCoupleHeadRequest, MapRpcRequestException);
            _coupleHeadRequestExecutor = new AsyncRpcRequestExecutor<Generated.IDosingModuleProxy, bool, CouplingResult>(
                Logger, rpcCallExecutor, timerFactory, backgroundWorker, coupleHeadRequestDefinition);

            var decoupleHeadRequestDefinition = new DelegatingAsyncRequestDefinition<Generated.IDosingModuleProxy, bool>("DecoupleHead", StartDecoupleHeadRequest, MapRpcRequestException);
            _decoupleHeadRequestExecutor = new AsyncRpcRequestExecutor<Generated.IDosingModuleProxy, bool, CouplingResult>(
                Logger, rpcCallExecutor, timerFactory, backgroundWorker, decoupleHeadRequestDefinition);

            // Dosing is the only definition with a finished handler. OnDoseRequestFinished stops
            // the dosing stream that StartDosing may have started.
            var doseRequestDefinition = new DelegatingAsyncRequestDefinition<Generated.IDosingModuleProxy, StartDosingParameters>("StartDosing", StartDosingRequest, MapRpcRequestException, CancelDoseRequest);
            _doseRequestExecutor = new AsyncRpcRequestExecutor<Generated.IDosingModuleProxy, StartDosingParameters, DosingResult>(
                Logger, rpcCallExecutor, timerFactory, backgroundWorker, doseRequestDefinition)
                                       {
                                           RequestFinishedHandler = OnDoseRequestFinished
                                       };

            var purgeRequestDefinition = new DelegatingAsyncRequestDefinition<Generated.IDosingModuleProxy, uint>("StartPurge", StartPurgeRequest, MapRpcRequestException, CancelPurgeRequest);
            _purgeRequestExecutor = new AsyncRpcRequestExecutor<Generated.IDosingModuleProxy, uint, PurgeStatus>(
                Logger, rpcCallExecutor, timerFactory, backgroundWorker, purgeRequestDefinition);

            var movePinUpRequestDefinition = new DelegatingAsyncRequestDefinition<Generated.IDosingModuleProxy, bool>("MovePinUp", StartMovePinUpRequest, MapRpcRequestException, CancelPurgeRequest);
            _movePinUpRequestExecutor = new AsyncRpcRequestExecutor<Generated.IDosingModuleProxy, bool, MovePinResult>(
                Logger, rpcCallExecutor, timerFactory, backgroundWorker, movePinUpRequestDefinition);

            var movePinDownRequestDefinition = new DelegatingAsyncRequestDefinition<Generated.IDosingModuleProxy, bool>("MovePinDown", StartMovePinDownRequest, MapRpcRequestException, CancelPurgeRequest);
            _movePinDownRequestExecutor = new AsyncRpcRequestExecutor<Generated.IDosingModuleProxy, bool, MovePinResult>(
                Logger, rpcCallExecutor, timerFactory, backgroundWorker, movePinDownRequestDefinition);
        }

        /// <summary>
        /// Lets the request executors and Tap turn a device refusal into an
        /// OperationRefusedException reported as a call error. Returning null leaves every other
        /// RpcException to the generic handling.
        /// </summary>
        private static RpcExceptionMapping MapRpcRequestException(RpcException exception)
        {
            if (exception is Generated.DosingModuleOperationRefusedException)
            {
                return new RpcExceptionMapping(
                    RpcCallExceptionType.CallError,
                    new OperationRefusedException(exception));
            }

            return null; // RpcException will not be mapped, continue with generic handling.
        }

        public string SerialNumber { get; private set; }
        public DosingModuleType ModuleType { get; private set; }

        public DeviceInfo DeviceInfo
        {
            get
            {
                lock (_lock)
                {
                    return _deviceInfo;
                }
            }
        }

        public DosingStatus GetCurrentStatus()
        {
            Generated.Status status = Execute(_proxy, proxy => proxy.GetCurrentStatus());
            return ToDosingStatus(status);
        }

        /// <summary>
        /// Raises DosingStarted first, then starts the stream when the feature flag allows it, then
        /// sends the request. It returns without waiting; finishedCallback is driven by
        /// OnDosingFinished or by the executor's timeout.
        /// </summary>
        public void StartDosing(AlgorithmType algorithm, decimal targetWeightInGram, decimal lowerToleranceInPercent, decimal upperToleranceInPercent, bool isSafePosEqualDosingPos, AsyncCallback<DosingResult> finishedCallback)
        {
            DosingStarted.Raise(this);

            // With the extended-duration flag set, the stream is neither started here nor stopped
            // in OnDoseRequestFinished. The caller then controls it through StartDosingStream and
            // StopDosingStream.
            if (!FeatureFlags.IsExtendedDosingStreamDurationEnabled)
            {
                _dosingStream.StartStream(DosingStreamUpdateRate, algorithm);
            }

            var parameters = new StartDosingParameters(algorithm, targetWeightInGram, lowerToleranceInPercent, upperToleranceInPercent, isSafePosEqualDosingPos);
            _doseRequestExecutor.Execute(parameters, finishedCallback, DosingAsyncCallbackTimeout);
        }

        /// <summary>
        /// Starts the stream outside a dosing request, which is needed when the extended-duration
        /// flag keeps StartDosing from doing so.
        /// </summary>
        public void StartDosingStream(AlgorithmType algorithm)
        {
            _dosingStream.StartStream(DosingStreamUpdateRate, algorithm);
        }

        public void StopDosingStream()
        {
            _dosingStream.StopStream();
        }

        /// <summary>
        /// The decimals are narrowed to float for the proxy, keeping about seven significant
        /// digits. For example, 12.3456789 g reaches the device as roughly 12.34568.
        /// </summary>
        private static void StartDosingRequest(Generated.IDosingModuleProxy moduleProxy, StartDosingParameters parameters)
        {
            moduleProxy.StartDosing(
                ToProxyAlgorithmType(parameters.Algorithm),
                decimal.ToSingle(parameters.TargetWeight),
                decimal.ToSingle(parameters.LowerToleranceInPercent),
                decimal.ToSingle(parameters.UpperToleranceInPercent),
                parameters.IsSafePosEqualDosingPos);
        }

        /// <summary>
        /// Runs when the dose request ends. It applies the same flag test as StartDosing, so a
        /// stream started there is always stopped here.
        /// </summary>
        private void OnDoseRequestFinished()
        {
            if (!FeatureFlags.IsExtendedDosingStreamDurationEnabled)
            {
                _dosingStream.StopStream();
            }
        }

        /// <summary>
        /// Sends CancelDoseRequest through the executor. The dosing result itself still arrives
        /// through OnDosingFinished.
        /// </summary>
        public void CancelDosing()
        {
            _doseRequestExecutor.Cancel(CancelAsyncCallbackTimeout);
        }

        private static void CancelDoseRequest(Generated.IDosingModuleProxy proxy)
        {
            proxy.CancelDosing();
        }

        /// <summary>
        /// Synchronous overload that issues only the proxy call. No executor is marked ongoing, so
        /// a later OnCouplingResult only raises CouplingResultUpdated.
        /// </summary>
        public void DecoupleHead()
        {
            Execute(_proxy, proxy => proxy.DecoupleHead());
        }

        public void CoupleHead(AsyncCallback<CouplingResult> finishedCallback)
        {
            // The false argument is a placeholder; StartCoupleHeadRequest ignores it.
            _coupleHeadRequestExecutor.Execute(false, finishedCallback, PinMovementAsyncCallbackTimeout);
        }

        private static void StartCoupleHeadRequest(Generated.IDosingModuleProxy moduleProxy, bool dummyParameters)
        {
            moduleProxy.CoupleHead(DefaultCallTimeout);
        }

        public void DecoupleHead(AsyncCallback<CouplingResult> finishedCallback)
        {
            _decoupleHeadRequestExecutor.Execute(false, finishedCallback, PinMovementAsyncCallbackTimeout);
        }

        private static void StartDecoupleHeadRequest(Generated.IDosingModuleProxy moduleProxy, bool dummyParameters)
        {
            moduleProxy.DecoupleHead(DefaultCallTimeout);
        }

        public void MovePinUp(AsyncCallback<MovePinResult> finishedCallback)
        {
            _movePinUpRequestExecutor.Execute(true, finishedCallback, PinMovementAsyncCallbackTimeout);
        }
        /// <summary>
        /// Makes two device calls in sequence: it reads the coupling position, then commands the
        /// pin at that index to move there. Completion comes through
        /// OnMoveToAbsolutePositionResult.
        /// </summary>
        private static void StartMovePinUpRequest(Generated.IDosingModuleProxy moduleProxy, bool dummyParameter)
        {
            moduleProxy.MoveToAbsolutePosition(DosingModuleCouplingPinIndex, moduleProxy.GetCouplingPosition());
        }

        public void MovePinDown(AsyncCallback<MovePinResult> finishedCallback)
        {
            _movePinDownRequestExecutor.Execute(true, finishedCallback, PinMovementAsyncCallbackTimeout);
        }

        private static void StartMovePinDownRequest(Generated.IDosingModuleProxy moduleProxy, bool dummyParameter)
        {
            // Moves the same pin to the device's maximum position. The result is matched to the
            // pin-down executor in OnMoveToAbsolutePositionResult.
            moduleProxy.MoveToAbsolutePosition(DosingModuleCouplingPinIndex, moduleProxy.GetMaximumPosition());
        }

        public void Tap(int intensity)
        {
            // The checked cast throws OverflowException for any intensity outside 0 to 255 instead
            // of wrapping it. For example, 256 throws rather than becoming 0.
            Execute(_proxy, proxy => proxy.Tap(checked((byte)intensity)), mapRpcRequestException: MapRpcRequestException);
        }

        [SuppressMessage("Microsoft.Usage", "CA2233:OperationsShouldNotOverflow", MessageId = "duration+5000")]
        public void Purge(uint duration, AsyncCallback<PurgeStatus> finishedCallback)
        {
            // The callback timeout is the purge duration plus the safety margin, so a duration of
            // 10000 gives 15000. A duration above int.MaxValue, or a sum past it, throws
            // OverflowException before the request starts.
            _purgeRequestExecutor.Execute(duration, finishedCallback, checked((int)duration + AsyncCallbackTimeoutSafetyMargin));
        }

        private static void StartPurgeRequest(Generated.IDosingModuleProxy moduleProxy, uint duration)
        {
            moduleProxy.Purge(duration);
        }

        public void CancelPurge()
        {
            _purgeRequestExecutor.Cancel(CancelAsyncCallbackTimeout);
        }

        private static void CancelPurgeRequest(Generated.IDosingModuleProxy proxy)
        {
            proxy.CancelPurge();
        }

        public Generated.ParamAlgorithmPowder ReadParamAlgoPowder(decimal actualWeightInGram)
        {
            var param = Execute(_proxy, proxy => proxy.ReadParamAlgoPowder(decimal.ToSingle(actualWeightInGram)));
            return param;
        }

        public void WriteParamAlgoPowder(Generated.ParamAlgorithmPowder powderAlgorithmParameters)
        {
            Execute(_proxy, proxy => proxy.WriteParamAlgoPowder(powderAlgorithmParameters));
        }

        public Generated.ParamAlgorithmLiquid ReadParamAlgoLiquid()
        {
            var param = Execute(_proxy, proxy => proxy.ReadParamAlgoLiquid());
            return param;
        }

        public void WriteParamAlgoLiquid(Generated.ParamAlgorithmLiquid liquidAlgorithmParameters)
        {
            Execute(_proxy, proxy => proxy.WriteParamAlgoLiquid(liquidAlgorithmParameters));
        }

        public IEnumerable<AlgorithmType> GetSupportedAlgorithms()
        {
            ushort[] supportedAlgorithms = Execute(_proxy, proxy => proxy.GetSupportedAlgo());
            // Each raw ushort is cast to the generated enum and converted; an unknown value throws
            // InvalidOperationException. ToList makes that happen inside this call rather than
            // later, when the caller enumerates.
            return supportedAlgorithms.Select(algo => ToDeviceAlgorithmType((Generated.AlgorithmType)algo)).ToList();
        }

        public CouplingStatus GetCouplingStatus()
        {
            var status = Execute(_proxy, proxy => proxy.GetCouplingStatus());
            return ToCouplingStatus(status);
        }

        public float GetCouplingPosition()
        {
            var position = Execute(_proxy, proxy => proxy.GetCouplingPosition());
            return position;
        }

        public byte GetNumberOfDosingParameterSettings(AlgorithmType algorithmType)
        {
            var params_ = Execute(_proxy, proxy => proxy.GetNumberOfDosingParameterSettings(ToProxyAlgorithmType(algorithmType)));
            return params_;
        }

        public DosingParameter GetDosingParameterSetting(AlgorithmType algorithmType, byte index)
        {
            var params_ = Execute(_proxy, proxy => proxy.GetDosingParameterSetting(ToProxyAlgorithmType(algorithmType), index));
            return params_;
        }

        public void SetDosingParameterSetting(AlgorithmType algorithmType, byte index, float value)
        {
            Execute(_proxy, proxy => proxy.SetDosingParameterSetting(ToProxyAlgorithmType(algorithmType), index, value));
        }

        public void EnableSendDosingData(bool enable)
        {
            Execute(_proxy, proxy => proxy.EnableSendDosingData(enable));
        }

        public bool IsEnabledSendDosingData()
        {
            var status = Execute(_proxy, proxy => proxy.IsEnabledSendDosingData());
            return status;
        }

        public string QueryBuildDate()
        {
            var date = Execute(_proxy, proxy => proxy.QueryBuildDate());
            return date;
        }

        public byte GetNumberOfPowderAlgoGears()
        {
            var number = Execute(_proxy, proxy => proxy.GetNumberOfPowderAlgoGears());
            return number;
        }

        public AlgoGearSetting GetPowderAlgoGearSettings(byte gearNumber)
        {
            var settings = Execute(_proxy, proxy => proxy.GetPowderAlgoGearSettings(gearNumber));
            return settings;
        }

        public void SetPowderAlgoGearSettings(byte gearNumber, AlgoGearSetting gearSettings)
        {
            Execute(_proxy, proxy => proxy.SetPowderAlgoGearSettings(gearNumber, gearSettings));
        }

        /// <summary>
        /// Device callback for the end of a dosing run, marked to run on the "BusinessWorker"
        /// worker like the other handlers.
        /// </summary>
        [RpcRequestHandler("BusinessWorker")]
        public void OnDosingFinished(Generated.DosingResult dosingResult)
        {
            var result = ToDosingResult(dosingResult);
            // Completes the pending dose request (its callback and finished handler) before the
            // public event is raised.
            _doseRequestExecutor.HandleResult(result);

            // The handler is copied to a local so that an unsubscribe between the null test and
            // the call cannot cause a null invocation.
            var dosingFinished = DosingFinished;
            if (dosingFinished != null)
            {
                var args = new DosingFinishedEventArgs(result);
                dosingFinished(this, args);
            }
        }

        [RpcRequestHandler("BusinessWorker")]
        public void OnDosingModuleStatusUpdate(Generated.Status status)
        {
            DosingModuleStatusUpdated.Raise(this, new DosingModuleStatusUpdateEventArgs(ToDosingStatus(status)));
        }

        [RpcRequestHandler("BusinessWorker")]
        public void OnCouplingResult(Generated.CouplingResult result)
        {
            // A result whose underlying value is zero is not passed to an ongoing couple request.
            // Any other result completes it, including Decoupled, which ToCouplingResult also
            // reports as Success.
            if (_coupleHeadRequestExecutor.IsRequestOngoing && result != 0)
            {
                _coupleHeadRequestExecutor.HandleResult(ToCouplingResult(result));
            }

            // An ongoing decouple request takes any result except Coupled. If both requests are
            // ongoing, one notification can complete both.
            if (_decoupleHeadRequestExecutor.IsRequestOngoing && result != Generated.CouplingResult.Coupled)
            {
                _decoupleHeadRequestExecutor.HandleResult(ToCouplingResult(result));
            }

            // Raised for every result, whether or not a request consumed it. ToCouplingResult
            // throws for values other than Decoupled, Coupled and Failed.
            CouplingResultUpdated.Raise(this, new CouplingResultEventArgs(ToCouplingResult(result)));
        }

        [RpcRequestHandler("BusinessWorker")]
        public void OnPurgeStatusUpdate(Generated.PurgeStatus status)
        {
            var deviceStatus = ToPurgeStatus(status);
            // Every purge notification is passed to the purge executor, even if no purge request
            // is ongoing.
            _purgeRequestExecutor.HandleResult(deviceStatus);

            PurgeStatusUpdated.Raise(this, new PurgeStatusUpdatedEventArgs(deviceStatus));
        }

        [RpcRequestHandler("BusinessWorker")]
        public void OnMoveToAbsolutePositionResult(Generated.PositionControlIdentifier nodeIdentifier, byte index, Generated.MoveToAbsolutePositionStatus status, float position)
        {
            // Results for other position indices are ignored entirely.
            if (index == DosingModuleCouplingPinIndex)
            {
                // If both pin requests report ongoing, the second assignment lets the pin-down
                // executor take the result.
                var executor = _movePinUpRequestExecutor.IsRequestOngoing ? _movePinUpRequestExecutor : null;
                executor = _movePinDownRequestExecutor.IsRequestOngoing ? _movePinDownRequestExecutor : executor;
                if (executor == null)
                {
                    Logger.DebugFormat("Unexpected move to position result received: status={0}, position={1}", status, position);
                    return;
                }

                // Positioned means success and Error means a motor error. Every other status fails
                // the request with a message instead of passing it a result.
                switch (status)
                {
                    case Generated.MoveToAbsolutePositionStatus.Positioned:
                        executor.HandleResult(MovePinResult.Success);
                        break;
                    case Generated.MoveToAbsolutePositionStatus.Error:
                        executor.HandleResult(MovePinResult.MotorError);
                        break;
                    case Generated.MoveToAbsolutePositionStatus.Canceled: // Technically cancel is not supported
                        executor.Fail("Unexpected cancel status: Cancel is not supported");
                        break;
                    default:
                        executor.Fail("Unknown status: " + status);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns Unavailable, with no proxy or stub created, when no dosing device is found.
        /// Otherwise it sets the serial number and module type, then the proxy, then the callback
        /// stub.
        /// </summary>
        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            // Single because of single physical module.
            var dosingModuleDevice = rpcDeviceLookup.LookupSingle((short)RpcDeviceType.ModulusDosing, 0);
            // Called before the null check because it handles a missing device itself and must
            // clear DeviceInfo in that case too.
            InitializeDeviceInfo(dosingModuleDevice);

            if (dosingModuleDevice == null)
            {
                ModuleType = DosingModuleType.None;
                SerialNumber = null;
                return RpcDeviceServiceStartResult.Unavailable;
            }

            SerialNumber = dosingModuleDevice.NodeInformation.SerialNumber;
            // GetModuleType throws for device types other than powder and liquid dosing. That
            // throw happens before any proxy or stub is created.
            ModuleType = GetModuleType(dosingModuleDevice.DeviceType);

            // The proxy is stored before the callback stub exists, so a handler that runs once the
            // stub is active finds the proxy already set.
            var dosingModuleProxy = _dosingModuleProxyFactory(dosingModuleDevice.NodeId, _dispatcher);
            _proxy.Set(dosingModuleProxy);

            var dosingModuleCallbackStub = _dosingModuleCallbackStubFactory(this, _dispatcher);
            _callbackStub.Set(dosingModuleCallbackStub);

            return RpcDeviceServiceStartResult.Success;
        }

        private void InitializeDeviceInfo(IRpcDevice dosingModuleDevice)
        {
            // DeviceInfo becomes null when the device is absent or reports no software info.
            // Otherwise it is built from the device type, the software info and the node's serial
            // number.
            var dosingModuleDeviceSoftwareInfo = dosingModuleDevice?.DeviceSoftwareInfo;
            lock (_lock)
            {
                _deviceInfo = dosingModuleDeviceSoftwareInfo == null ? null : new DeviceInfo(dosingModuleDevice.DeviceType, dosingModuleDeviceSoftwareInfo, dosingModuleDevice.NodeInformation.SerialNumber);
            }
        }

        /// <summary>
        /// Public and static, so callers can map a device type without an instance. Any type other
        /// than powder or liquid dosing throws InvalidOperationException.
        /// </summary>
        public static DosingModuleType GetModuleType(DeviceType deviceType)
        {
            switch (deviceType)
            {
                case DeviceType.ModulusPowderDosing:
                    return DosingModuleType.Q3;
                case DeviceType.ModulusLiquidDosing:
                    return DosingModuleType.QLX3;
                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Not supported device type: {0}", deviceType));
            }
        }

        protected override void OnShuttingDown()
        {
            // The proxy and stub are released first, then every pending request is failed with a
            // shutdown reason instead of being left to run until its timeout.
            ReleaseResources();

            _coupleHeadRequestExecutor.Fail("DosingModule Shutdown");
            _decoupleHeadRequestExecutor.Fail("DosingModule Shutdown");
            _doseRequestExecutor.Fail("DosingModule Shutdown");
            _purgeRequestExecutor.Fail("DosingModule Shutdown");
            _movePinUpRequestExecutor.Fail("DosingModule Shutdown");
            _movePinDownRequestExecutor.Fail("DosingModule Shutdown");
        }

        /// <summary>
        /// Clears both references. Afterwards synchronous calls and new requests have no proxy to
        /// use until OnStarting runs again.
        /// </summary>
        protected override void ReleaseResources()
        {
            _proxy.Release();
            _callbackStub.Release();
        }

        protected override void OnDisposing()
        {
            // The base disposal runs first. Pending requests are then failed and only afterwards
            // disposed, so no executor is disposed with a request still open.
            base.OnDisposing();

            _coupleHeadRequestExecutor.Fail("DosingModule Disposal");
            _decoupleHeadRequestExecutor.Fail("DosingModule Disposal");
            _doseRequestExecutor.Fail("DosingModule Disposal");
            _purgeRequestExecutor.Fail("DosingModule Disposal");
            _movePinUpRequestExecutor.Fail("DosingModule Disposal");
            _movePinDownRequestExecutor.Fail("DosingModule Disposal");

            _coupleHeadRequestExecutor.Dispose();
            _decoupleHeadRequestExecutor.Dispose();
            _doseRequestExecutor.Dispose();
            _purgeRequestExecutor.Dispose();
            _movePinUpRequestExecutor.Dispose();
            _movePinDownRequestExecutor.Dispose();
        }

        /// <summary>
        /// The generated spelling Cancelled maps to Canceled. Any generated result without a case
        /// throws InvalidOperationException.
        /// </summary>
        private static DosingResult ToDosingResult(Generated.DosingResult result)
        {
            switch (result)
            {
                case Generated.DosingResult.Cancelled:
                    return DosingResult.Canceled;
                case Generated.DosingResult.PowderTooHard:
                    return DosingResult.PowderTooHard;
                case Generated.DosingResult.TimeoutFlowTooLow:
                    return DosingResult.TimeoutFlowTooLow;
                case Generated.DosingResult.Finished:
                    return DosingResult.Finished;
                case Generated.DosingResult.Error:
                    return DosingResult.Error;
                case Generated.DosingResult.Overload:
                    return DosingResult.Overload;
                case Generated.DosingResult.Underload:
                    return DosingResult.Underload;
                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Not supported dosing result: {0}", result));
            }
        }

        private static Bridge.CouplingStatus ToCouplingStatus(Generated.CouplingStatus status)
        {
            switch (status)
            {
                case Generated.CouplingStatus.Error:
                    return Bridge.CouplingStatus.Error;
                case Generated.CouplingStatus.BelowCoupled:
                    return Bridge.CouplingStatus.BelowCoupled;
                case Generated.CouplingStatus.Coupled:
                    return Bridge.CouplingStatus.Coupled;
                case Generated.CouplingStatus.BetweenCoupledAndDecoupled:
                    return Bridge.CouplingStatus.BetweenCoupledAndDecoupled;
                case Generated.CouplingStatus.Decoupled:
                    return Bridge.CouplingStatus.Decoupled;
                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Not supported coupling status: {0}", status));
            }
        }

        private static Bridge.PurgeStatus ToPurgeStatus(Generated.PurgeStatus status)
        {
            switch (status)
            {
                case Generated.PurgeStatus.Cancelled:
                    return Bridge.PurgeStatus.Canceled;
                case Generated.PurgeStatus.Finished:
                    return Bridge.PurgeStatus.Finished;
                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Not supported purge status: {0}", status));
            }
        }

        private static DosingStatus ToDosingStatus(Generated.Status status)
        {
            switch (status)
            {
                case Generated.Status.ErrorPuller:
                    return DosingStatus.ErrorPuller;
                case Generated.Status.ErrorRotation:
                    return DosingStatus.ErrorRotation;
                case Generated.Status.ErrorOpening:
                    return DosingStatus.ErrorOpening;
                case Generated.Status.ErrorDosingStream:
                    return DosingStatus.ErrorDosingStream;
                case Generated.Status.ErrorDosingStreamCounter:
                    return DosingStatus.ErrorDosingStreamCounter;
                case Generated.Status.Ok:
                    return DosingStatus.Ok;
                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Not supported dosing status: {0}", status));
            }
        }

        private static Bridge.CouplingResult ToCouplingResult(Generated.CouplingResult result)
        {
            // Coupled and Decoupled both map to Success, so which operation succeeded is known
            // only from the executor that received the result.
            switch (result)
            {
                case Generated.CouplingResult.Decoupled:
                case Generated.CouplingResult.Coupled:
                    return Bridge.CouplingResult.Success;
                case Generated.CouplingResult.Failed:
                    return Bridge.CouplingResult.PinUpDownMotorError;
                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Not supported coupling result: {0}", result));
            }
        }

        public static AlgorithmType ToDeviceAlgorithmType(Generated.AlgorithmType proxyAlgorithmType)
        {
            switch (proxyAlgorithmType)
            {
                case Generated.AlgorithmType.Liquid:
                    return AlgorithmType.Liquid;
                case Generated.AlgorithmType.Powder:
                    return AlgorithmType.Powder;
                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Not supported device algorithm type: {0}", proxyAlgorithmType));
            }
        }

        private static Generated.AlgorithmType ToProxyAlgorithmType(AlgorithmType type)
        {
            switch (type)
            {
                case AlgorithmType.Liquid:
                    return Generated.AlgorithmType.Liquid;
                case AlgorithmType.Powder:
                    return Generated.AlgorithmType.Powder;
                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Not supported algorithm type: {0}", type));
            }
        }

        /// <summary>
        /// Immutable bundle of the StartDosing arguments. The dose executor carries it to
        /// StartDosingRequest, which narrows the decimals to float.
        /// </summary>
        private class StartDosingParameters
        {
            public StartDosingParameters(AlgorithmType algorithm, decimal targetWeight, decimal lowerToleranceInPercent, decimal upperToleranceInPercent, bool isSafePosEqualDosingPos)
            {
                Algorithm = algorithm;
                TargetWeight = targetWeight;
                LowerToleranceInPercent = lowerToleranceInPercent;
                UpperToleranceInPercent = upperToleranceInPercent;
                IsSafePosEqualDosingPos = isSafePosEqualDosingPos;
            }

            public AlgorithmType Algorithm { get; private set; }
            public decimal TargetWeight { get; private set; }
            public decimal LowerToleranceInPercent { get; private set; }
            public decimal UpperToleranceInPercent { get; private set; }
            public bool IsSafePosEqualDosingPos { get; private set; }
        }
    }
}
