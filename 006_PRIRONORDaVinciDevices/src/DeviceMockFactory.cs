namespace PRIRONOR.DaVinci.Devices
{
    using Base.Threading;
    using Door;
    using Inclinometer;
    using InternalIonizer;
    using Loadcell;
    using Loadcell.Mocks;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.OperatingSystemInterface;
    using Mcp;
    using MtRpc.DosingLift;
    using MtRpc.DosingModule;
    using MtRpc.DosingModule.Generated;
    using MtRpc.DosingStream.Generated;
    using MtRpc.DosingLift.Generated;
    using MtRpc.RfidReader;
    using Pump;
    using SampleChanger;
    using StaticDetection;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// This class is responsible for creating the mocks for all davinci devices.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public partial class DeviceMockFactory : IDeviceFactory, IDisposable
    {
        /// <summary>Ioc Container used for creating mock instances</summary>
        private readonly IocContainer container;

        /// <summary>Interface for mock settings, i.e. start-up times for door open/closed</summary>
        private readonly IMockSettings mockSettings;

        /// <summary>Main business worker where most set requests should be executed.</summary>
        private readonly IWorker businessWorker;

        /// <summary>Factory for creating timers.</summary>
        private readonly ITimerFactory timerFactory;

        /// <summary>Business worker, which can be blocked by the worker of a <see cref="IRfidReader"/>.</summary>
        private readonly IWorker blockableBusinessWorker;

        /// <summary>[ProxyObject] - [RpcProxyMock]</summary>
        private readonly IDictionary<object, IProxy> proxies = new Dictionary<object, IProxy>();

        /// <summary>
        /// Maps each RFID reader proxy mock to the dispatcher it was created with.
        /// CreateRfidReaderCallbackProvider uses this to find every mock that shares its
        /// dispatcher, because those mocks receive their callback server from a separate provider.
        /// </summary>
        private readonly Dictionary<RfidReaderProxyMock, IRpcDispatcher> rfidReaderProxyMocks = new Dictionary<RfidReaderProxyMock, IRpcDispatcher>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceMockFactory"/> class.
        /// </summary>
        /// <param name="container">The Ioc Container used to create the mocks.</param>
        /// <param name="mockSettings">Interface for mock settings, i.e. start-up times for door open/closed.</param>
        /// <param name="timerFactory">Factory for creating timers</param>
        /// <param name="businessWorker">Main business worker</param>
        /// <param name="blockableBusinessWorker">Business worker, which can be blocked by the worker of a <see cref="IRfidReader"/>.</param>
        public DeviceMockFactory(IocContainer container, IMockSettings mockSettings, ITimerFactory timerFactory, IWorker businessWorker, IWorker blockableBusinessWorker)
        {
            // All five dependencies are required. They are checked up front so a missing one fails
            // here, not later inside a device callback.
            ParameterHelper.ThrowIfNull(container, nameof(container));
            ParameterHelper.ThrowIfNull(mockSettings, nameof(mockSettings));
            ParameterHelper.ThrowIfNull(timerFactory, nameof(timerFactory));
            ParameterHelper.ThrowIfNull(businessWorker, nameof(businessWorker));
            ParameterHelper.ThrowIfNull(blockableBusinessWorker, nameof(blockableBusinessWorker));

            this.container = container;
            this.mockSettings = mockSettings;
            this.timerFactory = timerFactory;
            this.businessWorker = businessWorker;
            this.blockableBusinessWorker = blockableBusinessWorker;
        }

        /// <summary>
        /// Get the proxy mock for the given device instance.
        /// </summary>
        /// <param name="device">Actuator</param>
        /// <returns>Proxy Mock, If device does not exist returns null</returns>
        public IProxy GetProxyMock(object device)
        {
            // A null device makes ContainsKey throw ArgumentNullException. An unknown device
            // yields null.
            if (this.proxies.ContainsKey(device))
            {
                return this.proxies[device];
            }

            return null;
        }

        /// <summary>
        /// Create inclinometer device
        /// </summary>
        /// <param name="pollingWorker">The polling worker</param>
        /// <param name="dispatcher">Rpc-Device dispatcher</param>
        /// <returns>
        /// Returns an instance of Inclinometer
        /// </returns>
        public Inclinometer.IInclinometer CreateInclinometer(IWorker pollingWorker, IRpcDispatcher dispatcher)
        {
            var proxyMock = new InclinometerProxyMock();

            // The factory hands out the same mock on every call. Each call overwrites
            // TargetNodeId, so the mock keeps only the last node id requested.
            var proxyFactory = new ProxyFactory<Inclinometer.Generated.IInclinometerProxy>((nodeId, rpcDispatcher) =>
            {
                proxyMock.TargetNodeId = nodeId;
                return proxyMock;
            });

            var inclinometer = new Inclinometer.Inclinometer(proxyFactory, pollingWorker, this.timerFactory, dispatcher);

            // Device instances are the keys. Adding the same device twice throws
            // ArgumentException, so each create call must build a new device.
            this.proxies.Add(inclinometer, proxyMock);

            return inclinometer;
        }

        /// <summary>
        /// Create door device
        /// </summary>
        /// <param name="dispatcher">Rpc-Device dispatcher</param>
        /// <param name="hiddenDoors">A collection of doors that cannot be associated with this device.</param>
        /// <returns>
        /// Returns an instance of Door
        /// </returns>
        public IDoor CreateDoor(IRpcDispatcher dispatcher, IEnumerable<DoorIdentifier> hiddenDoors)
        {
            var proxyMock = new DoorProxyMock(this.businessWorker);

            // The mock's simulated doors are built from the device type passed in when the door
            // asks for its proxy. This happens during construction of the door, not here.
            var proxyFactory = new DoorProxyFactory((nodeId, rpcDispatcher, deviceType) =>
            {
                proxyMock.TargetNodeId = nodeId;
                proxyMock.CreateDoors(deviceType);
                return proxyMock;
            });

            // The proxy mock also serves as the callback stub, so it can raise door events through
            // the server the door registers.
            var callbackFactory = new StubFactory<Door.Generated.IDoorCallbackServer, Door.Generated.IDoorCallbackStub>((server, rpcDispatcher) =>
            {
                proxyMock.CallbackServer = server;
                return proxyMock;
            });

            // Doors run their work on the blockable worker, while the mock itself uses the main
            // business worker.
            var door = new Door.Door(proxyFactory, callbackFactory, dispatcher, this.timerFactory, this.blockableBusinessWorker, hiddenDoors);

            this.proxies.Add(door, proxyMock);
            return door;
        }

        /// <summary>
        /// Creeate a suspended closeable door
        /// </summary>
        /// <param name="dispatcher">Rpc-Device dispatcher</param>
        /// <param name="doorInitializationStrategy">How to initialize the d7 door device</param>
        /// <returns>
        /// Returns a suspended, closeable d8 door
        /// </returns>
        public IDoor CreateSuspendedClosableAnalyticalDoor(IRpcDispatcher dispatcher, DoorInitializationStrategy doorInitializationStrategy)
        {
            var proxyMock = new DoorProxyMock(this.businessWorker);

            var proxyFactory = new DoorProxyFactory((nodeId, rpcDispatcher, deviceType) =>
            {
                proxyMock.TargetNodeId = nodeId;
                proxyMock.CreateDoors(deviceType);
                return proxyMock;
            });

            var callbackFactory = new StubFactory<Door.Generated.IDoorCallbackServer, Door.Generated.IDoorCallbackStub>((server, rpcDispatcher) =>
            {
                proxyMock.CallbackServer = server;
                return proxyMock;
            });

            var door = new Door.SuspendedClosableAnalyticalDoor(proxyFactory, callbackFactory, dispatcher, this.timerFactory, this.blockableBusinessWorker, doorInitializationStrategy);

            this.proxies.Add(door, proxyMock);

            return door;
        }

        /// <summary>
        /// Creeate a suspended door
        /// </summary>
        /// <param name="dispatcher">Rpc-Device dispatcher</param>
        /// <param name="doorInitializationStrategy">How to initialize the d7 door device</param>
        /// <returns>
        /// Returns a suspended d8 door
        /// </returns>
        public IDoor CreateSuspendedAnalyticalDoor(IRpcDispatcher dispatcher, DoorInitializationStrategy doorInitializationStrategy)
        {
            var proxyMock = new DoorProxyMock(this.businessWorker);

            var proxyFactory = new DoorProxyFactory((nodeId, rpcDispatcher, deviceType) =>
            {
                proxyMock.TargetNodeId = nodeId;
                proxyMock.CreateDoors(deviceType);
                return proxyMock;
            });

            var callbackFactory = new StubFactory<Door.Generated.IDoorCallbackServer, Door.Generated.IDoorCallbackStub>((server, rpcDispatcher) =>
            {
                proxyMock.CallbackServer = server;
                return proxyMock;
            });

            var door = new Door.SuspendedAnalyticalDoor(proxyFactory, callbackFactory, dispatcher, this.timerFactory, this.blockableBusinessWorker, doorInitializationStrategy);

            this.proxies.Add(door, proxyMock);

            return door;
        }

        /// <summary>
        /// Creates the dosing lift.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <returns></returns>
        public IDosingLift CreateDosingLift(IRpcDispatcher dispatcher)
        {
            var weighingStatusStreamProxyMock = new WeighingStatusStreamProxyMock();
            var weighingStatusStreamProxyFactory = new ProxyFactory<IWeighingStatusStreamProxy>((nodeId, rpcDispatcher) =>
            {
                weighingStatusStreamProxyMock.TargetNodeId = nodeId;
                return weighingStatusStreamProxyMock;
            });

            var dosingLiftProxyMock = new DosingLiftProxyMock(businessWorker);
            var dosingLiftProxyFactory = new ProxyFactory<IDosingLiftProxy>((nodeId, rpcDispatcher) =>
            {
                dosingLiftProxyMock.TargetNodeId = nodeId;
                return dosingLiftProxyMock;
            });

            // The dosing lift mock is both its proxy and its callback stub. The weighing status
            // stream uses its own mock and has no callback.
            var dosingLiftCallbackFactory = new StubFactory<IDosingLiftCallbackServer, IDosingLiftCallbackStub>((server, rpcDispatcher) =>
            {
                dosingLiftProxyMock.CallbackServer = server;
                return dosingLiftProxyMock;
            });

            var dosingLift = new MtRpc.DosingLift.DosingLift(weighingStatusStreamProxyFactory, dosingLiftProxyFactory, dosingLiftCallbackFactory, dispatcher, this.timerFactory, this.blockableBusinessWorker);

            proxies.Add(dosingLift, dosingLiftProxyMock);
            return dosingLift;
        }

        public IDosingModule CreateDosingModule(IDosingStream dosingStream, IRpcDispatcher dispatcher)
        {
            // The serial device is resolved from the container under the name "DlcDevice" at
            // creation time, so that registration must exist before this call.
            var dosingModuleProxyMock = new DosingModuleProxyMock(container.GetInstance<SerialRpcDevice.ISerialRpcDevice>("DlcDevice"), this.timerFactory, this.businessWorker);
            var dosingModuleProxyFactory = new ProxyFactory<IDosingModuleProxy>((nodeId, rpcDispatcher) =>
            {
                dosingModuleProxyMock.TargetNodeId = nodeId;
                return dosingModuleProxyMock;
            });

            var dosingModuleCallbackFactory = new StubFactory<IDosingModuleCallbackServer, IDosingModuleCallbackStub>((server, rpcDispatcher) =>
            {
                dosingModuleProxyMock.CallbackServer = server;
                return dosingModuleProxyMock;
            });

            var dosingModule = new DosingModule(dosingModuleProxyFactory, dosingModuleCallbackFactory, dosingStream, dispatcher, timerFactory, blockableBusinessWorker);

            // On a balance with a dosing module what the module doses lands on the pan: the
            // load-cell mock weighs the dosed quantity (less its tare) instead of a random load.
            var internalDevices = container.GetInstance<SerialRpcDevice.ISerialRpcDevice>("DlcDevice").InternalDevices;
            if (internalDevices.Any(device => device.DeviceType == SerialRpcDevice.DeviceType.ModulusPowderDosing || device.DeviceType == SerialRpcDevice.DeviceType.ModulusLiquidDosing))
            {
                var loadcellMock = container.GetInstance<ILoadcellMock>();
                var load = 0m;
                var loadLock = new object();
                dosingModuleProxyMock.Dosed += (sender, e) =>
                {
                    lock (loadLock)
                    {
                        load += e.DoseWeight;
                    }

                    loadcellMock.ForceUpdate();
                };
                loadcellMock.IsRandom = () => false;
                loadcellMock.SetResult = result => { };
                loadcellMock.GetNextResult = result =>
                {
                    decimal gross;
                    lock (loadLock)
                    {
                        gross = load;
                    }

                    var weight = result.DisplayWeight;
                    var tare = decimal.Parse(weight.TareValue.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
                    weight.GrossValue.Value = gross.ToString("F5", CultureInfo.InvariantCulture);
                    weight.NetValue.Value = (gross - tare).ToString("F5", CultureInfo.InvariantCulture);
                    weight.Properties.Stable = true;
                    return result;
                };
            }

            proxies.Add(dosingModule, dosingModuleProxyMock);
            return dosingModule;
        }

        public IDosingStream CreateDosingStream(IRpcDispatcher dispatcher)
        {
            // The stream mock reads the loadcell resolved from the container when this method is
            // called.
            var proxyMock = new MtRpc.DosingStream.DosingStreamProxyMock(container.GetInstance<ILoadcell>(), this.businessWorker);
            var proxyFactory = new ProxyFactory<IDosingStreamProxy>((nodeId, rpcDispatcher) =>
            {
                proxyMock.TargetNodeId = nodeId;
                return proxyMock;
            });

            var callbackFactory = new StubFactory<IDosingStreamCallbackServer, IDosingStreamCallbackStub>((server, rpcDispatcher) =>
            {
                proxyMock.CallbackServer = server;
                return proxyMock;
            });
            var dosingStream = new MtRpc.DosingStream.DosingStream(proxyFactory, callbackFactory, dispatcher);

            proxies.Add(dosingStream, proxyMock);
            return dosingStream;
        }

        /// <summary>
        /// Creates the static detection.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <returns></returns>
        public IStaticDetection CreateStaticDetection(IRpcDispatcher dispatcher)
        {
            // The bridge type is read through a delegate each time the mock asks for it. Bridge
            // info therefore only has to be in the container by then, not when this factory method
            // runs.
            var proxyMock = new StaticDetectionProxyMock(() => container.GetInstance<Bridge.IBridgeInfo>().BridgeType);

            var proxyFactory = new ProxyFactory<StaticDetection.Generated.IStaticDetectionProxy>((nodeId, rpcDispatcher) =>
            {
                proxyMock.TargetNodeId = nodeId;
                return proxyMock;
            });

            var callbackFactory = new StubFactory<StaticDetection.Generated.IStaticDetectionCallbackServer, StaticDetection.Generated.IStaticDetectionCallbackStub>((server, rpcDispatcher) =>
            {
                proxyMock.CallbackServer = server;
                return proxyMock;
            });
            
            var staticDetection = new StaticDetection.StaticDetection(proxyFactory, callbackFactory, dispatcher, this.timerFactory, this.blockableBusinessWorker);
            
            proxies.Add(staticDetection, proxyMock);
            return staticDetection;
        }

        /// <summary>
        /// Creates the rfid reader device service.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <param name="deviceTypes">The device types.</param>
        /// <param name="callbackProvider">an instance which knows the stub that rememebers the callback interface</param>
        /// <returns></returns>
        public IRfidReaderRpcService CreateRfidReaderRpcService(
            IRpcDispatcher dispatcher,
            SerialRpcDevice.DeviceType[] deviceTypes,
            IRfidReaderCallbackProvider callbackProvider)
        {
            // The workers are resolved from the container by name here, not taken from the fields
            // injected into the constructor.
            var proxyMock = new RfidReaderProxyMock(
                this.container.GetInstance<IWorker>("BusinessWorker"),
                this.container.GetInstance<IWorker>("BlockableBusinessWorker"));
            // The mock is registered before anything else is built, so a callback provider created
            // later for this dispatcher can hand it the callback server.
            this.rfidReaderProxyMocks.Add(proxyMock, dispatcher);

            // The dosing head of the mock settings lies on the 125 kHz driver of the dosing module's
            // reader; the reader finds it when it starts scanning.
            if (deviceTypes.Contains(SerialRpcDevice.DeviceType.ModulusPowderDosing) && !string.IsNullOrEmpty(this.mockSettings.DosingHeadTagFile))
            {
                proxyMock.ConnectTag(0, this.mockSettings.DosingHeadTagFile);
                proxyMock.ScanningStop(new byte[] { 0 });
            }
            
            var proxyFactory = new ProxyFactory<MtRpc.RfidReader.Generated.IRfidReaderProxy>((nodeId, rpcDispatcher) =>
            {
                proxyMock.TargetNodeId = nodeId;
                return proxyMock;
            });

            // The reader service runs on the main business worker, not the blockable one used by
            // the other devices.
            var rfidReader = new RfidReaderRpcService(
                deviceTypes,
                proxyFactory,
                callbackProvider,
                dispatcher,
                this.timerFactory,
                this.businessWorker);

            proxies.Add(rfidReader, proxyMock);
            return rfidReader;
        }

        public IRfidReaderCallbackProvider CreateRfidReaderCallbackProvider(IRpcDispatcher dispatcher)
        {
            var callbackFactory = new StubFactory<MtRpc.RfidReader.Generated.IRfidReaderCallbackServer, MtRpc.RfidReader.Generated.IRfidReaderCallbackStub>((server, rpcDispatcher) =>
            {
                // This runs when the stub is requested, not when the provider is built. Only mocks
                // already registered by CreateRfidReaderRpcService with the same dispatcher get
                // the server. Several readers on one dispatcher all receive the same server.
                foreach (var proxyMock in this.rfidReaderProxyMocks.Where(mocks => mocks.Value == dispatcher).Select(mock => mock.Key))
                {
                    proxyMock.CallbackServer = server;
                }
                
                // The RFID mock is never returned as its own callback stub, unlike the other
                // devices. A separate stub mock stands in for it.
                return new RfidReaderCallbackStubMock();
            });
            return new RfidReaderCallbackProvider(dispatcher, callbackFactory);
        }

        /// <summary>
        /// Creates the internal ionizer.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <returns></returns>
        public IInternalIonizerRpcDevice CreateInternalIonizer(IRpcDispatcher dispatcher)
        {
            var internalIonizerMock = new InternalIonizerProxyMock(this.mockSettings);

            var proxyFactory = new ProxyFactory<InternalIonizer.Generated.IInternalIonizerProxy>((nodeId, rpcDispatcher) =>
            {
                internalIonizerMock.TargetNodeId = nodeId;
                return internalIonizerMock;
            });

            var callbackFactory = new StubFactory<InternalIonizer.Generated.IInternalIonizerCallbackServer, InternalIonizer.Generated.IInternalIonizerCallbackStub>((server, rpcDispatcher) =>
            {
                internalIonizerMock.CallbackServer = server;
                return internalIonizerMock;
            });
            
            var internalIonizer = new InternalIonizerRpcDevice(proxyFactory, callbackFactory, dispatcher);
            proxies.Add(internalIonizer, internalIonizerMock);
            return internalIonizer;
        }

        /// <summary>
        /// Creating the Mcp device
        /// </summary>
        ///  <param name="dispatcher">The dispatcher.</param>
        /// <returns></returns>
        public IMcpDevice CreateMcpDevice(IRpcDispatcher dispatcher)
        {
            // No proxy is registered for this device, so GetProxyMock returns null for it.
            return new McpDeviceMock(this.businessWorker);
        }

        public void Dispose()
        {
            this.Dispose(true);
            // No finalizer is shown, so the false branch of Dispose(bool) does nothing.
            GC.SuppressFinalize(this); // as suggested by FCop
        }

        /// <summary>
        /// Dispose the object 
        /// </summary>
        /// <param name="disposing">Normal call is true, else it is taking place during GC with false</param>
        private void Dispose(bool disposing)
        {
            // Only the proxy mocks are disposed. The devices returned to callers stay owned by
            // them.
            if (disposing)
            {
                // Dispose all proxies
                foreach (var proxy in this.proxies)
                {
                    // Mocks that do not implement IDisposable are skipped.
                    var disposableProxy = proxy.Value as IDisposable;
                    disposableProxy?.Dispose();
                }
            }
        }
    }
}
