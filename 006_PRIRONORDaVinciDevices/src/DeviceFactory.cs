/*
 * Builds each instrument device object for the DaVinci device layer by pairing it with factories
 * for its RPC proxies and, for most devices, its callback stubs. The constructor stores one timer
 * factory and two workers, which the Create methods hand to the devices that take them. The RPC
 * dispatcher, or a serial RPC device that supplies one, comes with each call. Every Create method
 * builds new factories and a new device each time and caches nothing, so two calls yield two
 * independent devices. CreateDosingModule takes an existing dosing stream, and
 * CreateRfidReaderRpcService takes an existing callback provider; CreateDosingStream and
 * CreateRfidReaderCallbackProvider can build those first.
 */
namespace PRIRONOR.DaVinci.Devices
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.Door;
    using PRIRONOR.DaVinci.Devices.Door.Generated;
    using PRIRONOR.DaVinci.Devices.Engineering;
    using PRIRONOR.DaVinci.Devices.Feeder;
    using PRIRONOR.DaVinci.Devices.Feeder.Generated;
    using PRIRONOR.DaVinci.Devices.Inclinometer;
    using PRIRONOR.DaVinci.Devices.Inclinometer.Generated;
    using PRIRONOR.DaVinci.Devices.InternalIonizer;
    using PRIRONOR.DaVinci.Devices.InternalIonizer.Generated;
    using PRIRONOR.DaVinci.Devices.Mcp;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingStream;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingStream.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.Engineering;
    using PRIRONOR.DaVinci.Devices.MtRpc.Engineering.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette;
    using PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;
    using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.SampleChanger;
    using PRIRONOR.DaVinci.Devices.MtRpc.SampleChanger.Generated;
    using PRIRONOR.DaVinci.Devices.Pump;
    using PRIRONOR.DaVinci.Devices.Pump.Generated;
    using PRIRONOR.DaVinci.Devices.SampleChanger;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
    using PRIRONOR.DaVinci.Devices.StaticDetection;
    using PRIRONOR.DaVinci.Devices.StaticDetection.Generated;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.MtRpc;

    #endregion

    /// <summary>
    /// The suppression covers the class-coupling warning that comes from this one class referencing
    /// the proxy, stub and device types of every device family.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class DeviceFactory : IDeviceFactory
    {
        /// <summary>
        /// Worker given to every device built here that takes a worker, with two exceptions: the
        /// RFID reader service receives _businessWorker, and the inclinometer receives the caller's
        /// polling worker.
        /// </summary>
        private readonly IWorker _blockableBusinessWorker;

        #region Fields

        /// <summary>
        /// One timer factory is shared by every device built here that takes a timer factory, so
        /// they all draw timers from the same source.
        /// </summary>
        private readonly ITimerFactory _timerFactory;

        /// <summary>
        /// Only CreateRfidReaderRpcService passes this worker on; no other Create method touches
        /// it.
        /// </summary>
        private readonly IWorker _businessWorker;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// The three dependencies are stored once and reused by every Create call. Each one passes
        /// through ParameterHelper.ThrowIfNull before it is stored, so a bad argument surfaces here
        /// rather than on a later Create call.
        /// </summary>
        public DeviceFactory(
            ITimerFactory timerFactory,
            IWorker businessWorker,
            IWorker blockableBusinessWorker)
        {
            this._timerFactory = ParameterHelper.ThrowIfNull(timerFactory, "timerFactory");
            this._businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
            this._blockableBusinessWorker = ParameterHelper.ThrowIfNull(blockableBusinessWorker, "blockableBusinessWorker");
        }

        #endregion

        #region IDeviceFactory Members

        /// <summary>
        /// The inclinometer is the only device here whose worker comes from the caller as
        /// pollingWorker instead of from a field. It gets a proxy factory but no stub factory, so
        /// no callback server is wired for it by this method.
        /// </summary>
        public IInclinometer CreateInclinometer(
           IWorker pollingWorker,
           IRpcDispatcher dispatcher)
        {
            // The lambda receives a node id and a dispatcher and returns a new proxy for that
            // node; when it is invoked is up to the device that holds the factory.
            var proxyFactory = new ProxyFactory<IInclinometerProxy>((nodeId, rpcDispatcher) => new InclinometerProxy(nodeId, rpcDispatcher));
            var inclinometer = new Inclinometer.Inclinometer(proxyFactory, pollingWorker, this._timerFactory, dispatcher);

            return inclinometer;
        }

        /// <summary>
        /// hiddenDoors is passed through unchanged to the Door. Unlike the two suspended variants
        /// below, this door receives no DoorInitializationStrategy.
        /// </summary>
        public IDoor CreateDoor(IRpcDispatcher dispatcher, IEnumerable<DoorIdentifier> hiddenDoors)
        {
            // The DoorProxyFactory delegate receives a device type as its third argument but does
            // not use it, so every door node gets a DoorProxy whatever its device type.
            var proxyFactory = new DoorProxyFactory((nodeId, rpcDispatcher, deviceType) => new DoorProxy(nodeId, rpcDispatcher));

            var stubFactory = new StubFactory<IDoorCallbackServer, IDoorCallbackStub>((server, rpcDispatcher) => new DoorCallbackStub(server, dispatcher));
            var door = new Door.Door(
                proxyFactory,
                stubFactory,
                dispatcher,
                this._timerFactory,
                this._blockableBusinessWorker,
                hiddenDoors);

            return door;
        }

        /// <summary>
        /// Wires the same proxy factory, stub factory, timer factory and blockable worker as
        /// CreateDoor. The device class is SuspendedClosableAnalyticalDoor, and the caller's
        /// initialization strategy takes the place of the hidden-door list.
        /// </summary>
        public IDoor CreateSuspendedClosableAnalyticalDoor(IRpcDispatcher dispatcher, DoorInitializationStrategy doorInitializationStrategy)
        {
            var proxyFactory = new DoorProxyFactory((nodeId, rpcDispatcher, deviceType) => new DoorProxy(nodeId, rpcDispatcher));

            var stubFactory = new StubFactory<IDoorCallbackServer, IDoorCallbackStub>((server, rpcDispatcher) => new DoorCallbackStub(server, dispatcher));
            var door = new SuspendedClosableAnalyticalDoor(
                proxyFactory,
                stubFactory,
                dispatcher,
                this._timerFactory,
                this._blockableBusinessWorker,
                doorInitializationStrategy);

            return door;
        }

        /// <summary>
        /// Identical wiring to CreateSuspendedClosableAnalyticalDoor; only the constructed door
        /// class differs.
        /// </summary>
        public IDoor CreateSuspendedAnalyticalDoor(IRpcDispatcher dispatcher, DoorInitializationStrategy doorInitializationStrategy)
        {
            var proxyFactory = new DoorProxyFactory((nodeId, rpcDispatcher, deviceType) => new DoorProxy(nodeId, rpcDispatcher));

            var stubFactory = new StubFactory<IDoorCallbackServer, IDoorCallbackStub>((server, rpcDispatcher) => new DoorCallbackStub(server, dispatcher));
            var door = new SuspendedAnalyticalDoor(
                proxyFactory,
                stubFactory,
                dispatcher,
                this._timerFactory,
                this._blockableBusinessWorker,
                doorInitializationStrategy);

            return door;
        }

        /// <summary>
        /// The dosing lift takes two proxy factories, one for weighing status stream nodes and one
        /// for lift nodes, and the constructor receives them in that order ahead of the stub
        /// factory. Swapping them would not compile, since their proxy interface types differ.
        /// </summary>
        public IDosingLift CreateDosingLift(IRpcDispatcher dispatcher)
        {
            var weighingStatusStreamProxyFactory = new ProxyFactory<IWeighingStatusStreamProxy>((nodeId, rpcDispatcher) => new WeighingStatusStreamProxy(nodeId, rpcDispatcher));
            var dosingLiftProxyFactory = new ProxyFactory<IDosingLiftProxy>((nodeId, rpcDispatcher) => new DosingLiftProxy(nodeId, rpcDispatcher));
            var stubFactory = new StubFactory<IDosingLiftCallbackServer, IDosingLiftCallbackStub>((server, rpcDispatcher) => new DosingLiftCallbackStub(server, rpcDispatcher));
            var dosingLift = new DosingLift(weighingStatusStreamProxyFactory, dosingLiftProxyFactory, stubFactory, dispatcher, this._timerFactory, this._blockableBusinessWorker);

            return dosingLift;
        }

        /// <summary>
        /// The dosing stream is not created here; the module uses whatever stream instance the
        /// caller passes in, for example one returned by CreateDosingStream.
        /// </summary>
        public IDosingModule CreateDosingModule(IDosingStream dosingStream, IRpcDispatcher dispatcher)
        {
            var proxyFactory = new ProxyFactory<IDosingModuleProxy>((nodeId, rpcDispatcher) => new DosingModuleProxy(nodeId, rpcDispatcher));
            var stubFactory = new StubFactory<IDosingModuleCallbackServer, IDosingModuleCallbackStub>((server, rpcDispatcher) => new DosingModuleCallbackStub(server, rpcDispatcher));
            var dosingModule = new DosingModule(proxyFactory, stubFactory, dosingStream, dispatcher, this._timerFactory, this._blockableBusinessWorker);

            return dosingModule;
        }

        /// <summary>
        /// The stream device receives only its two factories and the dispatcher. It gets no timer
        /// factory or worker, unlike the dosing lift and dosing module.
        /// </summary>
        public IDosingStream CreateDosingStream(IRpcDispatcher dispatcher)
        {
            var proxyFactory = new ProxyFactory<IDosingStreamProxy>((nodeId, rpcDispatcher) => new DosingStreamProxy(nodeId, rpcDispatcher));
            var stubFactory = new StubFactory<IDosingStreamCallbackServer, IDosingStreamCallbackStub>((server, rpcDispatcher) => new DosingStreamCallbackStub(server, rpcDispatcher));
            var dosingStream = new DosingStream(proxyFactory, stubFactory, dispatcher);
            return dosingStream;
        }

        /// <summary>
        /// Follows the common pattern: a proxy factory, a stub factory, the dispatcher, the shared
        /// timer factory and the blockable worker.
        /// </summary>
        public IStaticDetection CreateStaticDetection(IRpcDispatcher dispatcher)
        {
            var proxyFactory = new ProxyFactory<IStaticDetectionProxy>((nodeId, disp) => new StaticDetectionProxy(nodeId, disp));
            var stubFactory = new StubFactory<IStaticDetectionCallbackServer, IStaticDetectionCallbackStub>((server, rpcDispatcher) => new StaticDetectionCallbackStub(server, rpcDispatcher));
            var staticDetection = new StaticDetection.StaticDetection(proxyFactory,
                                                      stubFactory,
                                                      dispatcher,
                                                      this._timerFactory,
                                                      this._blockableBusinessWorker);

            return staticDetection;
        }

        /// <summary>
        /// Same pattern as CreateStaticDetection, here for the pump device service.
        /// </summary>
        public IPumpDeviceService CreatePumpDeviceService(IRpcDispatcher dispatcher)
        {
            var proxyFactory = new ProxyFactory<IPumpProxy>((nodeId, rpcDispatcher) => new PumpProxy(nodeId, rpcDispatcher));
            var stubFactory = new StubFactory<IPumpCallbackServer, IPumpCallbackStub>((server, rpcDispatcher) => new PumpCallbackStub(server, rpcDispatcher));
            var pumpRpcService = new PumpDeviceService(proxyFactory, stubFactory, dispatcher, this._timerFactory, this._blockableBusinessWorker);

            return pumpRpcService;
        }

        /// <summary>
        /// deviceTypes is passed unchanged to the service. Callbacks reach the service through
        /// callbackProvider rather than through a stub factory built in this method, so the caller
        /// must first obtain a provider, for instance from CreateRfidReaderCallbackProvider.
        /// </summary>
        public IRfidReaderRpcService CreateRfidReaderRpcService(IRpcDispatcher dispatcher, DeviceType[] deviceTypes, IRfidReaderCallbackProvider callbackProvider)
        {
            var proxyFactory = new ProxyFactory<IRfidReaderProxy>((nodeId, rpcDispatcher) => new RfidReaderProxy(nodeId, rpcDispatcher));
            var rfidReaderService = new RfidReaderRpcService(deviceTypes, proxyFactory, callbackProvider, dispatcher, this._timerFactory, this._businessWorker);

            return rfidReaderService;
        }

        /// <summary>
        /// Wraps a new RFID callback stub factory together with the dispatcher in a provider. That
        /// provider is what CreateRfidReaderRpcService expects as its callbackProvider argument.
        /// </summary>
        public IRfidReaderCallbackProvider CreateRfidReaderCallbackProvider(IRpcDispatcher dispatcher)
        {
            var stubFactory = new StubFactory<IRfidReaderCallbackServer, IRfidReaderCallbackStub>((server, rpcDispatcher) => new RfidReaderCallbackStub(server, rpcDispatcher));

            return new RfidReaderCallbackProvider(dispatcher, stubFactory);
        }

        /// <summary>
        /// The feeder service receives only its factories and the dispatcher, with no timer factory
        /// or worker.
        /// </summary>
        public IFeederDeviceService CreateFeederDeviceService(IRpcDispatcher dispatcher)
        {
            var proxyFactory = new ProxyFactory<IFeederProxy>((nodeId, rpcDispatcher) => new FeederProxy(nodeId, dispatcher));
            var stubFactory = new StubFactory<IFeederCallbackServer, IFeederCallbackStub>((server, rpcDispatcher) => new FeederCallbackStub(server, dispatcher));

            var feederDeviceService = new FeederDeviceService(proxyFactory, stubFactory, dispatcher);
            return feederDeviceService;
        }

        /// <summary>
        /// Built the same way as the feeder: proxy and stub factories plus the dispatcher, with no
        /// timer factory or worker.
        /// </summary>
        public IInternalIonizerRpcDevice CreateInternalIonizer(IRpcDispatcher dispatcher)
        {
            var proxyFactory = new ProxyFactory<IInternalIonizerProxy>((nodeId, rpcDispatcher) => new InternalIonizerProxy(nodeId, dispatcher));
            var stubFactory = new StubFactory<IInternalIonizerCallbackServer, IInternalIonizerCallbackStub>((server, rpcDispatcher) => new InternalIonizerCallbackStub(server, dispatcher));

            var internalIonizerRpcDevice = new InternalIonizerRpcDevice(proxyFactory, stubFactory, dispatcher);
            return internalIonizerRpcDevice;
        }

        /// <summary>
        /// Returns the concrete SampleChangerRpcDevice type rather than an interface, and wires the
        /// shared timer factory and blockable worker.
        /// </summary>
        public SampleChangerRpcDevice CreateSampleChangerDevice(IRpcDispatcher dispatcher)
        {
            var proxyFactory = new ProxyFactory<ISampleChangerProxy>((nodeId, rpcDispatcher) => new SampleChangerProxy(nodeId, rpcDispatcher));
            var stubFactory = new StubFactory<ISampleChangerCallbackServer, ISampleChangerCallbackStub>((server, rpcDispatcher) => new SampleChangerCallbackStub(server, rpcDispatcher));

            var sampleChangerRpcDevice = new SampleChangerRpcDevice(proxyFactory, stubFactory, dispatcher, this._timerFactory, this._blockableBusinessWorker);
            return sampleChangerRpcDevice;
        }

        /// <summary>
        /// serialRpcDevice must not be null, because its RpcDispatcher is read for both the
        /// callback provider and the device. The device-type list is fixed to a single entry,
        /// DeviceType.ModulusSampleChanger, whatever serial device is supplied.
        /// </summary>
        public PositionControllerRpcDevice CreatePositionControllerDevice(ISerialRpcDevice serialRpcDevice)
        {
            var proxyFactory = new ProxyFactory<IPositionControlProxy>((nodeId, rpcDispatcher) => new PositionControlProxy(nodeId, rpcDispatcher));
            var stubFactory = new StubFactory<IPositionControlCallbackServer, IPositionControlCallbackStub>((server, rpcDispatcher) => new PositionControlCallbackStub(server, rpcDispatcher));
            // The callback provider is built inside this method from the stub factory, whereas the
            // RFID reader service has its provider passed in by the caller.
            var positionControlCallbackProvider = new PositionControlCallbackProvider(stubFactory, serialRpcDevice.RpcDispatcher);

            var positionControllerRpcDevice = new PositionControllerRpcDevice(new[] { DeviceType.ModulusSampleChanger }, proxyFactory, serialRpcDevice.RpcDispatcher, positionControlCallbackProvider, this._timerFactory, this._blockableBusinessWorker);
            return positionControllerRpcDevice;
        }

        /// <summary>
        /// Reads both Device and RpcDispatcher from serialRpcDevice, so a null argument fails
        /// before any configurator is built. No stub factory, timer factory or worker is involved.
        /// </summary>
        public DeviceConfiguratorRpcDevice CreateDeviceConfigurator(ISerialRpcDevice serialRpcDevice)
        {
            var proxyFactory = new ProxyFactory<IDeviceConfigurationProxy>((nodeId, rpcDispatcher) => new DeviceConfigurationProxy(nodeId, rpcDispatcher));
            var deviceConfiguratorRpcDevice = new DeviceConfiguratorRpcDevice(serialRpcDevice.Device, proxyFactory, serialRpcDevice.RpcDispatcher);

            return deviceConfiguratorRpcDevice;
        }

        /// <summary>
        /// Same pattern as the pump and static-detection devices: proxy and stub factories, the
        /// dispatcher, the shared timer factory and the blockable worker.
        /// </summary>
        public IMcpDevice CreateMcpDevice(IRpcDispatcher dispatcher)
        {
            var proxyFactory = new ProxyFactory<IMcpProxy>((nodeId, rpcDispatcher) => new McpProxy(nodeId, rpcDispatcher));
            var stubFactory = new StubFactory<IMcpCallbackServer, IMcpCallbackStub>((server, rpcDispatcher) => new McpCallbackStub(server, rpcDispatcher));
            var mcpDevice = new McpDevice(proxyFactory, stubFactory, dispatcher, this._timerFactory, this._blockableBusinessWorker);
            return mcpDevice;
        }

        #endregion
    }
}
