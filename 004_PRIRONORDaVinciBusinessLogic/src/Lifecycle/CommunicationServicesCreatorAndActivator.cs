/*
 * Builds four communication services, registers them in the container, and switches some of them
 * on and off with the application lifecycle. Create builds, in this order, the hoovering service,
 * the customer MtSicsService, the production MtSics service and the USB HID service, each from
 * workers and services resolved in the container. Activate starts the MtSicsService and activates
 * USB HID only when the DLC device is not disabled, while Deactivate always deactivates USB HID.
 * Dispose removes and disposes the four services in roughly the reverse of creation order.
 */
using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Communication.UsbHid;
using PRIRONOR.DaVinci.BusinessLogic.Hoovering;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsService;
using PRIRONOR.DaVinci.BusinessLogic.Production;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.OperatingSystemInterface;
using log4net;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Creates and registers the Communication Service and activates and deactivates it
    /// </summary>
    [CreatorDependency(typeof(IWeighingTaskApplicationFacade))]
    [CreatorDependency(typeof(ISyncWorker), Key = "GuiWorker")]
    [CreatorDependency(typeof(IPeripheralManager))]
    [CreatorDependency(typeof(IStandbyService))]
    [CreatorDependency(typeof(IWorker), Key = "OutputWorker")]
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    [CreatorDependency(typeof(IUsbFunctionService))]
    [CreatorRegistration(typeof(IMtSicsService))]
    [CreatorRegistration(typeof(IProductionService))]
    [CreatorRegistration(typeof(UsbHidService))]
    [CreatorRegistration(typeof(IHooveringService))]
    public class CommunicationServicesCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(CommunicationServicesCreatorAndActivator));

        private readonly IocContainer _container;

        public CommunicationServicesCreatorAndActivator(IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        public void Create()
        {
            // Each step registers its service before the next one starts. If a step throws, the
            // services already registered stay in the container until Dispose removes them.
            Log.Debug("Creating communication services");
            CreateHooveringInfrastructure();
            CreateCustomerMtSicsInfrastructure();
            CreateProductionMtSicsInfrastructure();
            CreateUsbHidService();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Activate(AsyncCallback callback)
        {
            // Passes the private synchronous Activate and the callback to ExecuteSyncActivate
            // inherited from CreatorAndActivatorBase.
            ExecuteSyncActivate(Activate, callback);
        }

        private void Activate()
        {
            Log.Debug("Activating communication services");
            // With a disabled DLC device, the PRIRONOR-SICS service is not started and USB HID is
            // not activated.
            var dlcDevice = _container.GetInstance<ISerialRpcDevice>("DlcDevice");
            // Only the MtSicsService and USB HID are switched on here; the hoovering and
            // production services created in Create are not touched by Activate.
            if (!dlcDevice.Disabled)
            {
                var mtSicsService = _container.GetInstance<IMtSicsService>();
                mtSicsService.Start();

                var usbHidService = _container.GetInstance<UsbHidService>();
                usbHidService.Activate();
            }
        }

        public void Deactivate()
        {
            Log.Debug("Deactivating communication services");
            // Unlike Activate, this does not check the DLC device, so USB HID is deactivated even
            // when Activate skipped it. The MtSicsService started in Activate is not stopped here.
            var usbHidService = _container.GetInstance<UsbHidService>();
            usbHidService.Deactivate();
        }

        private void CreateCustomerMtSicsInfrastructure()
        {
            var businessWorker = _container.GetInstance<IWorker>("BusinessWorker");

            // The two server factories receive lambdas that call CommunicationServicesFactory with
            // this creator's container and pass null as the last argument. The container is
            // captured by reference, so servers are built from whatever it holds when a lambda is
            // invoked.
            var mtSicsService =
                new MtSicsService.MtSicsService(new DeviceNotificationService(),
                    new MtSicsServerFactory((serverDescription, operatingMode) =>
                            CommunicationServicesFactory.CreateMtSicsServer(serverDescription, _container, operatingMode, null)),
                    new ContinuousModeServerFactory(isNetwork => CommunicationServicesFactory.CreateContinuousModeServer(_container, null, isNetwork)),
                    new InternetWrapper(),
                    new SystemSocketFactory(),
                    new SicsPortFactory(),
                    businessWorker);
            _container.RegisterStaticInstance<IMtSicsService>(mtSicsService);
        }

        private void CreateHooveringInfrastructure()
        {
            var peripheralManager = _container.GetInstance<IPeripheralManager>();
            var outputWorker = _container.GetInstance<IWorker>("OutputWorker");
            var businessWorker = _container.GetInstance<IWorker>("BusinessWorker");
            var hooveringService = new HooveringService(peripheralManager, outputWorker, businessWorker);
            _container.RegisterStaticInstance<IHooveringService>(hooveringService);
        }

        private void CreateProductionMtSicsInfrastructure()
        {
            var guiWorker = _container.GetInstance<ISyncWorker>("GuiWorker");
            var peripheralManager = _container.GetInstance<IPeripheralManager>();
            var inactivityService = _container.GetInstance<IStandbyService>();
            // CreateProductionMtSicsServer is passed as a method group, so the production service
            // can build a server for any serial port it supplies.
            var productionMtSicsService =
                new ProductionMtSicsService(peripheralManager,
                                            guiWorker,
                                            inactivityService,
                                            CreateProductionMtSicsServer);
            _container.RegisterStaticInstance<IProductionService>(productionMtSicsService);
        }

        private IProductionMtSicsServer CreateProductionMtSicsServer(ISerialPort serialPort)
        {
            // Wraps the given port in a WritableSerialSicsPort, with 1024 as its second
            // constructor argument, before the factory builds the server on it.
            var serialSicsPort = new WritableSerialSicsPort(serialPort, 1024);
            var productionMtSicsServer = CommunicationServicesFactory.CreateProductionMtSicsServer(_container,
                                                                                                   serialSicsPort);
            return productionMtSicsServer;
        }

        private void CreateUsbHidService()
        {
            var weighingTaskApplicationFacade = _container.GetInstance<IWeighingTaskApplicationFacade>();
            // Read from the static SystemSettings at creation time and handed to the service as it
            // is.
            var communicationSettings = Settings.SystemSettings.Communication;
            var usbFunctionService = _container.GetInstance<IUsbFunctionService>();
            var usbHidService = new UsbHidService(weighingTaskApplicationFacade,
                                                  communicationSettings,
                                                  usbFunctionService);
            // Registered under its concrete type, so Activate, Deactivate and Dispose look it up
            // as UsbHidService rather than through an interface.
            _container.RegisterStaticInstance<UsbHidService>(usbHidService);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing communication services");
                UsbHidService usbHid;
                // Each service is looked up with TryGetInstance so Dispose copes with a partial or
                // missing Create. Its entry is unregistered before the object is disposed.
                if (_container.TryGetInstance(out usbHid))
                {
                    _container.UnregisterEntries<UsbHidService>();
                    usbHid.Dispose();
                }
                IProductionService productionService;
                if (_container.TryGetInstance(out productionService))
                {
                    _container.UnregisterEntries<IProductionService>();
                    ((IDisposable)productionService).Dispose();
                }
                IMtSicsService mtSicsService;
                if (_container.TryGetInstance(out mtSicsService))
                {
                    _container.UnregisterEntries<IMtSicsService>();
                    mtSicsService.Dispose();
                }
                IHooveringService hooveringService;
                if (_container.TryGetInstance(out hooveringService))
                {
                    _container.UnregisterEntries<IHooveringService>();
                    // The hoovering service is disposed only if it implements IDisposable;
                    // otherwise it is just unregistered.
                    var disposableHoovering = hooveringService as IDisposable;
                    if (disposableHoovering != null)
                    {
                        disposableHoovering.Dispose();
                    }
                }
            }
        }
    }
}
