/*
 * Drives a static detection device over RPC, turning each detection run into an asynchronous
 * request that completes when the device reports a final state. OnStarting looks up the device and
 * fills the shared proxy and callback stub references; until then, and after ReleaseResources,
 * those references are empty. StartDetection and CancelDetection go through one
 * AsyncRpcRequestExecutor, which uses the proxy reference at call time. The device's
 * OnDetectionStateChanged callback completes the pending request for any non-Running status and
 * raises DetectionStateChanged for every status. Shutdown and disposal fail any request still
 * pending.
 */
using System;

using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Threading;

using PRIRONOR.DaVinci.Devices.RpcDevice;
using PRIRONOR.DaVinci.Devices.StaticDetection.Generated;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;

using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.StaticDetection
{
    /// <summary>
    /// Implementation of the <see cref="IStaticDetection"/> interface 
    /// for device controlled via Rpc over serial connection.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public class StaticDetection : RpcDeviceServiceBase, IStaticDetectionCallbackServer, IStaticDetection
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StaticDetection"/> class, 
        /// using a specific <see cref="IRpc{TClient,TUClient,TServer,TUServer}"/> interface implementation.
        /// </summary>
        /// <param name="proxyFactory"><see cref="ProxyFactory{TProxy}"/> for creating a <see cref="IStaticDetectionProxy"/> implementation.</param>
        /// <param name="callbackStubFactory"><see cref="StubFactory{TServer,TStub}"/> for creating a <see cref="IStaticDetectionCallbackStub"/> implementation.</param>
        /// <param name="dispatcher">General dispatcher for communication with RPC devices.</param>
        /// <param name="timerFactory">Provider to create timers.</param>
        /// <param name="backgroundWorker"><see cref="IWorker"/> used for background tasks.</param>
        public StaticDetection(ProxyFactory<IStaticDetectionProxy> proxyFactory,
                               StubFactory<IStaticDetectionCallbackServer, IStaticDetectionCallbackStub> callbackStubFactory,
                               IRpcDispatcher dispatcher,
                               ITimerFactory timerFactory, IWorker backgroundWorker)
        {
            // Only the proxy factory, stub factory and dispatcher are kept; the timer factory and
            // worker are just checked here and handed to the request executor below.
            _staticDetectionProxyFactory = ParameterHelper.ThrowIfNull(proxyFactory, "proxyFactory");
            _staticDetectionCallbackStubFactory = ParameterHelper.ThrowIfNull(callbackStubFactory, "callbackStubFactory");
            _dispatcher = ParameterHelper.ThrowIfNull(dispatcher, "dispatcher");
            ParameterHelper.ThrowIfNull(timerFactory, "timerFactory");
            ParameterHelper.ThrowIfNull(backgroundWorker, "backgroundWorker");

            // Field initializers run before this body, so _proxy already exists here even though
            // it stays empty until OnStarting sets a proxy.
            var callExecutor =
                new RpcCallExecutor<IStaticDetectionProxy>(this, _proxy);

            // The start call converts the decimal threshold to double for the device and uses
            // DefaultCallTimeout; the cancel delegate calls CancelDetection on the same proxy.
            var asyncRequestDefinition =
                new DelegatingAsyncRequestDefinition<IStaticDetectionProxy, StaticDetectionParameters>("StartDetection",
                    (proxy, parameters) => proxy.StartDetection((double)parameters.Threshold, parameters.EnvironmentMode, DefaultCallTimeout),
                    MapRpcRequestException, // no own exceptions in rpcPeripheralDeviceSTD -> MapRpcRequestException -> return null
                    proxy => proxy.CancelDetection(DefaultCallTimeout));

	        // All detection runs share this one executor, which StartDetection, CancelDetection,
	        // the device callback, shutdown and disposal all use.
	        _startDetectionRequestExecutor =
                new AsyncRpcRequestExecutor<IStaticDetectionProxy, StaticDetectionParameters, StaticDetectionResult>(Logger, callExecutor,
                timerFactory, backgroundWorker, asyncRequestDefinition);
        }

        #endregion

        /// <summary>
        /// Occurs the detection state of the <see cref="StaticDetection"/> has been changed.
        /// </summary>
        public event EventHandler<DataEventArgs<StaticDetectionResult>> DetectionStateChanged;

        /// <summary>
        /// Both references are filled in OnStarting and emptied in ReleaseResources.
        /// </summary>
        private readonly ThreadSafeReference<IStaticDetectionProxy> _proxy = new ThreadSafeReference<IStaticDetectionProxy>();
        private readonly ThreadSafeReference<IStaticDetectionCallbackStub> _callbackStub = new ThreadSafeReference<IStaticDetectionCallbackStub>();

        private readonly IRpcDispatcher _dispatcher;
        private readonly ProxyFactory<IStaticDetectionProxy> _staticDetectionProxyFactory;
        private readonly StubFactory<IStaticDetectionCallbackServer, IStaticDetectionCallbackStub> _staticDetectionCallbackStubFactory;

        /// <summary>
        /// Timeout passed to each individual proxy call.
        /// </summary>
        private const int DefaultCallTimeout = 2500;
        /// <summary>
        /// Timeout handed to the executor for the whole run, from start until the device reports a
        /// final state; it is twelve times DefaultCallTimeout.
        /// </summary>
        private const int StaticDetectCallbackTimeout = 30000;

        private readonly AsyncRpcRequestExecutor<IStaticDetectionProxy, StaticDetectionParameters, StaticDetectionResult> _startDetectionRequestExecutor;

        /// <summary>
        /// Starts the detection of <see cref="IStaticDetection"/>.
        /// </summary>
        /// <param name="thresholdInGram">Threshold value in gram.</param>
        /// <param name="environmentMode">Mode defining the environment the callbacks are running in.</param>
        /// <param name="onStaticDetectionFinished">Delegate called when detect is finished.</param>
        public void StartDetection(decimal thresholdInGram,
                                   EnvironmentMode environmentMode,
                                   AsyncCallback<StaticDetectionResult> onStaticDetectionFinished)
        {
            // Threshold and mode are bundled so the executor can pass them to the start delegate
            // defined in the constructor.
            var parameters = new StaticDetectionParameters(thresholdInGram, environmentMode);
            _startDetectionRequestExecutor.Execute(parameters, onStaticDetectionFinished, StaticDetectCallbackTimeout);
        }

        /// <summary>
        /// Cancels the ongoing detection.
        /// </summary>
        public void CancelDetection()
        {
            // Same value as DefaultCallTimeout, but kept as a separate local.
            const int cancelTimeout = 2500;

            _startDetectionRequestExecutor.Cancel(cancelTimeout);
        }

        /// <summary>
        /// Gets the detection Type of the <see cref="IStaticDetection"/> interface.
        /// </summary>
        public StaticDetectionServiceType StaticDetectionServiceType
        {
            get
            {
                // Each read makes a live call to the device rather than returning a cached value.
                var result = Execute(_proxy, proxy => proxy.GetEsdType(DefaultCallTimeout), "GetEsdType");
                return result;
            }
        }

        /// <summary>
        /// Callback from device. Called, if the detection state changes.
        /// </summary>
        /// <param name="detectionStatus">Current detection status</param>
        /// <param name="weighingError">Deviation from threshold in percent. Positive values indicates over threshold, negative values under threshold. This value is only available if a person was present.</param>
        [RpcRequestHandler("BusinessWorker")]
        public void OnDetectionStateChanged(Generated.StaticDetectionStatus detectionStatus, double weighingError)
        {
            // Callbacks that arrive before start or after shutdown are dropped without completing
            // a request or raising the event.
            if (ServiceStatus != ServiceStatus.Started)
            {
                return;
            }

            var staticDetectionStatus = ToStaticDetectionStatus(detectionStatus);
            // The device sends the error as double; it becomes decimal here, matching the decimal
            // threshold on the public side.
            var staticDetectionResult = new StaticDetectionResult(staticDetectionStatus, (decimal)weighingError);

            // Running only reports progress, so the request stays pending; any other status, for
            // example ThresholdExceeded, completes it with this result before the event is raised.
            if (detectionStatus != Generated.StaticDetectionStatus.Running)
            {
                _startDetectionRequestExecutor.HandleResult(staticDetectionResult);
            }
            
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot cause a null invocation.
            var handler = DetectionStateChanged;
            if (handler != null)
            {
                handler(this, new DataEventArgs<StaticDetectionResult>(staticDetectionResult));
            }
        }

        /// <summary>
        /// Maps each device status to the public status of the same meaning, including the device's
        /// Unkown member to Unknown.
        /// </summary>
        private static StaticDetectionStatus ToStaticDetectionStatus(Generated.StaticDetectionStatus deviceStaticDetectionStatus)
        {
            switch (deviceStaticDetectionStatus)
            {
                case Generated.StaticDetectionStatus.NotAvailable:
                    return StaticDetectionStatus.NotAvailable;

                case Generated.StaticDetectionStatus.Running:
                { return StaticDetectionStatus.Running; }

                case Generated.StaticDetectionStatus.ThresholdExceeded:
                    return StaticDetectionStatus.ThresholdExceeded;

                case Generated.StaticDetectionStatus.BelowThreshold:
                    return StaticDetectionStatus.BelowThreshold;

                case Generated.StaticDetectionStatus.Stopped:
                    return StaticDetectionStatus.Stopped;

                case Generated.StaticDetectionStatus.UpperContactsOpen:
                    return StaticDetectionStatus.UpperContactsOpen;

                case Generated.StaticDetectionStatus.LowerContactsOpen:
                    return StaticDetectionStatus.LowerContactsOpen;

                case Generated.StaticDetectionStatus.Unstable:
                    return StaticDetectionStatus.Unstable;
                
                case Generated.StaticDetectionStatus.Unkown:
                    return StaticDetectionStatus.Unknown;

                default:
                    // Any value outside the named members throws out of OnDetectionStateChanged
                    // before a request is completed or the event is raised.
                    throw new ArgumentOutOfRangeException("deviceStaticDetectionStatus", StringHelper.Format("'{0}' is not supported.", deviceStaticDetectionStatus));
            }

        }

        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            // Asks for a single device of the static detection type, with 0 as the second
            // argument.
            IRpcDevice rpcDevice = rpcDeviceLookup.LookupSingle((short)RpcDeviceType.StaticDetectionService, 0);

            // Returning Unavailable here leaves both references empty, so later calls through the
            // proxy have no device to reach.
            if (rpcDevice == null)
            {
                // Normal case for systems without StatDetection
                return RpcDeviceServiceStartResult.Unavailable;
            }

            var proxy = _staticDetectionProxyFactory(rpcDevice.NodeId, _dispatcher);
            _proxy.Set(proxy);

            // The stub is built with this instance as the server, so device callbacks arrive at
            // OnDetectionStateChanged.
            var callbackStub = _staticDetectionCallbackStubFactory(this, _dispatcher);
            _callbackStub.Set(callbackStub);
            
            return RpcDeviceServiceStartResult.Success;
        }

        /// <summary>
        /// Resources are released first, then any pending detection request is failed, so its
        /// callback cannot wait for a device reply.
        /// </summary>
        protected override void OnShuttingDown()
        {
            ReleaseResources();
            _startDetectionRequestExecutor.Fail("StaticDetection Shutdown");
        }

        /// <summary>
        /// After the base disposal, any pending request is failed before the executor is disposed,
        /// so its caller is still notified.
        /// </summary>
        protected override void OnDisposing()
        {
            base.OnDisposing();
            _startDetectionRequestExecutor.Fail("StaticDetection Disposal");
            _startDetectionRequestExecutor.Dispose();
        }

        /// <summary>
        /// The callback stub is released before the proxy.
        /// </summary>
        protected override void ReleaseResources()
        {
            _callbackStub.Release();
            _proxy.Release();
        }

        /// <summary>
        /// Returns null for every exception; RPC failures from the start call get no
        /// device-specific mapping.
        /// </summary>
        private static RpcExceptionMapping MapRpcRequestException(Spectra.MtRpc.RpcException exception)
        {
            return null;
        }

        /// <summary>
        /// Holds the arguments of one StartDetection call; both values are set only by the
        /// constructor.
        /// </summary>
        private class StaticDetectionParameters
        {
            public StaticDetectionParameters(decimal thresholdInGram, EnvironmentMode environmentMode)
            {
                Threshold = thresholdInGram;
                EnvironmentMode = environmentMode;
            }

            public decimal Threshold { get; private set; }

            public EnvironmentMode EnvironmentMode { get; private set; }
        }
    }
}
