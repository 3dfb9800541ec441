using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.DaVinci.Devices.DeviceState;
using PRIRONOR.DaVinci.Devices.SmartSens.Generated;

namespace PRIRONOR.DaVinci.Devices.SmartSens
{
    /// <summary>
    /// v2.X implentation of the <see cref="ISmartSens"/>.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public class SmartSens : RpcDeviceServiceBase, ISmartSens, ISmartSensCallbackServer
    {
        /// <summary>
        /// A device state message counts as a SmartSens error only when both this source and the
        /// event code below match.
        /// </summary>
        private const ushort SmartSensePortExpander = 1411;
        private const ushort SmartSenseError = 4352;

        /// <summary>
        /// Guards _stub so that starting, shutting down and disposing never create or release the
        /// stub at the same time.
        /// </summary>
        private readonly object _lock = new object();
        private readonly IWorker _worker;
        private readonly IDeviceStateService _deviceStateService;
        private ISmartSensCallbackStub _stub;
        private readonly IRpcDispatcher _dispatcher;
        /// <summary>
        /// Volatile because OnStarting reads the factory outside the lock while OnDisposing may set
        /// it to null.
        /// </summary>
        private volatile StubFactory<ISmartSensCallbackServer, ISmartSensCallbackStub> _smartSensCallbackStubFactory =
            (server, d) => new SmartSensCallbackStub(server, d);

        /// <summary>
        /// Initializes a new instance of the <see cref="SmartSens"/> class.
        /// </summary>
        /// <param name="worker">The worker.</param>
        /// <param name="deviceStateService">The device state service.</param>
        /// <param name="dispatcher">The dispatcher.</param>
        public SmartSens(IWorker worker,  IDeviceStateService  deviceStateService, IRpcDispatcher dispatcher)
        {
            _worker = ParameterHelper.ThrowIfNull(worker, "worker");
            _deviceStateService = ParameterHelper.ThrowIfNull(deviceStateService, "deviceStateService");
            // Subscribed before the dispatcher check, so if that check throws, the handler stays
            // attached to the device state service.
            _deviceStateService.DeviceStateMessageOccurred += OnDeviceStateServiceDeviceStateMessageOccurred;
            _dispatcher = ParameterHelper.ThrowIfNull(dispatcher, "dispatcher");
        }

        /// <summary>
        /// Occurs when the SmartSens event is raised.
        /// </summary>
        public event EventHandler<SmartSensEventArgs> SmartSensEvent;

        private void OnDeviceStateServiceDeviceStateMessageOccurred(object sender, DeviceStateMessageEventArgs deviceStateMessageEventArgs)
        {
            var message = deviceStateMessageEventArgs.DeviceStateMessage;
            if (message.Source == SmartSensePortExpander && message.Event == SmartSenseError)
            {
                TriggerError();
            }
        }

        /// <summary>
        /// Gets or sets an injectable factory for creating the 'generated ISmartSensCallbackStub'' stub.
        /// </summary>
        public StubFactory<ISmartSensCallbackServer, ISmartSensCallbackStub> SmartSensCallbackStubFactory
        {
            get { return _smartSensCallbackStubFactory; }
            set { _smartSensCallbackStubFactory = value; }
        }

        /// <summary>
        /// Called when the service is starting.
        /// </summary>
        /// <param name="rpcDeviceLookup">An injected service lookup implementation which facilitates dependency resolution.</param>
        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            // Read once into a local so the null check and the call use the same value even if
            // disposal clears the field meanwhile.
            var smartSensCallbackStubFactory = _smartSensCallbackStubFactory;
            // A null factory means OnDisposing has run, so the service is reported as disposed
            // rather than started.
            if (smartSensCallbackStubFactory == null)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            lock (_lock)
            {
                _stub = smartSensCallbackStubFactory(this, _dispatcher);
            }

            return RpcDeviceServiceStartResult.Success;
        }

        /// <summary>
        /// Called when the device service is going down.
        /// </summary>
        protected override void OnShuttingDown()
        {
            lock (_lock)
            {
                ReleaseResources();
            }
        }
        
        /// <summary>
        /// Called when the SmartSens triggered an event.
        /// </summary>
        /// <param name="eventArgs">The SmartSensEvent</param>
        [RpcRequestHandler("BusinessWorker")]
        public void OnSmartSensEventUpdate(Event eventArgs)
        {
            Logger.DebugFormat("OnSmartSensEventUpdate: {0}", eventArgs);
            // Handlers run on the worker rather than the RPC request thread, so a slow subscriber
            // does not hold up the incoming call.
            _worker.DoTask(()=>
            {
                   // Copied to a local so a handler removed between the check and the call cannot
                   // cause a null invocation.
                   var eventHandler = SmartSensEvent;
                    if (eventHandler != null)
                    {
                        eventHandler(this, new SmartSensEventArgs(eventArgs));
                    }
            });
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <remarks>
        /// This method might release unmanaged objects created in OnStarting, which do not reference any service interface.
        /// A typical candidate are connection objects, which connect your service to environment.
        /// If unsure, make a call to Dispose() from inside the method. You'd need to guard against
        /// multiple free though, if the object might be passed to other parties!
        /// Either way, a call to Dispose() is required!
        /// You should not alter the internal state nor should you unset any reference to a service interface here!
        /// Otherwise you'll create a badly behaved service. Please be sure about the consequences.
        /// </remarks>
        protected override void ReleaseResources()
        {
            // Also called from shutdown and disposal, so the null check lets it run twice without
            // disposing the stub twice.
            if (_stub != null)
            {
                // use duck typing to avoid assuming IStub inherits from IDisposable in the future
                var disposableStub = _stub as IDisposable;
                if (disposableStub != null)
                {
                    disposableStub.Dispose();
                }
                else
                {
                    throw new NotImplementedException("The IStub implementation should derive from StubBase!");
                }
                // Cleared after disposing so that a later OnStarting creates a new stub.
                _stub = null;
            }
        }

        /// <summary>
        /// Logics for disposing
        /// </summary>
        protected override void OnDisposing()
        {
            lock (_lock)
            {
                // Unsubscribed first so that no further error messages reach TriggerError while
                // resources are being released.
                _deviceStateService.DeviceStateMessageOccurred -= OnDeviceStateServiceDeviceStateMessageOccurred;
                ReleaseResources();
                // Nulling the factory marks the service as disposed; any later OnStarting throws
                // ObjectDisposedException.
                _smartSensCallbackStubFactory = null;
            }

            base.OnDisposing();
        }
    }
}
