/*
 * Wires up peripheral handling in two phases and chooses real or mock parts from
 * SystemSettings.Devices.DlcConfigured. Create registers a peripheral monitor and a printer model
 * detector, then builds and registers the peripheral manager with them and with factory delegates
 * for SICS ports and servers. Activate needs Create to have run: it registers a peripheral device
 * factory, initializes and activates the manager and the monitor, and subscribes to the monitor's
 * USB virtual COM port event to switch the USB services on or off. Deactivate undoes Activate in
 * reverse order, and Dispose releases what Create registered.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Communication;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.DigitalIO;
using PRIRONOR.DaVinci.Devices.Loadcell.Mocks;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  using System;
  using System.Diagnostics.CodeAnalysis;

  using PRIRONOR.DaVinci.Base;
  using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.ContinuousMode;
  using PRIRONOR.DaVinci.Devices;
  using PRIRONOR.Spectra.BaseFramework.Threading;
  using PRIRONOR.Spectra.Communication.Serial;

  using log4net;

  using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;
  using ITimerFactory = PRIRONOR.DaVinci.Base.Threading.ITimerFactory;
  using TimerFactory = PRIRONOR.DaVinci.Base.Threading.TimerFactory;

  /// <summary>
  /// Implements a <see cref="ICreatorAndActivator"/> for the Peripheral Manager.
  /// </summary>
  [CreatorDependency(typeof(IDaVinciBluetoothAdapter))]
  [CreatorDependency(typeof(IPermissionService))]
  [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
  [CreatorDependency(typeof(ITimerFactory))]
  [CreatorRegistration(typeof(IPeripheralMonitor))]
  [CreatorDependency(typeof(DaVinciDatabase))]
  [CreatorRegistration(typeof(IPeripheralManager))]
  [CreatorRegistration(typeof(IPrinterModelDetector))]
  public class PeripheralManagerCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
  {
    #region Static Fields

    /// <summary>
    /// The logger.
    /// </summary>
    private static readonly ILog Log = LogManager.GetLogger(typeof(PeripheralManagerCreatorAndActivator));

    #endregion

    #region Fields

    /// <summary>
    /// The IOC container reference.
    /// </summary>
    private readonly IocContainer _container;
    /// <summary>
    /// Every PRIRONOR-SICS server built by the factory delegates in Create and Activate gets this
    /// mode. Changing it here changes both paths.
    /// </summary>
    private const MtSicsServerOperatingMode DefaultMtSicsServerOperatingMode = MtSicsServerOperatingMode.NotLftCustomerMode;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PeripheralManagerCreatorAndActivator"/> class.
    /// </summary>
    public PeripheralManagerCreatorAndActivator(IocContainer container)
    {
      _container = ParameterHelper.ThrowIfNull(container, "container");
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Creates the the Peripheral Manager view instances.
    /// </summary>
    [SuppressMessage(
      "Microsoft.Maintainability", 
      "CA1506:AvoidExcessiveClassCoupling")]
    public void Create()
    {
      Log.Debug("Creating peripheral manager");
      IPeripheralMonitor monitor;
      // With DLC configured the real monitor is used, otherwise a mock built from the same
      // arguments; both get a DeviceNotificationService delegate, the BusinessWorker and a new
      // TimerFactory.
      if (SystemSettings.Devices.DlcConfigured)
      {
        monitor = new PeripheralMonitor(
          () => new DeviceNotificationService(), _container.GetInstance<IWorker>("BusinessWorker"), new TimerFactory());
      }
      else
      {
        monitor = new PeripheralMonitorMock(
          () => new DeviceNotificationService(), _container.GetInstance<IWorker>("BusinessWorker"), new TimerFactory());
      }
      
      _container.RegisterStaticInstance(monitor);

      IPrinterModelDetector detector;
      // Same switch as for the monitor, so the real monitor and the real detector always go
      // together, as do the two mocks.
      if (SystemSettings.Devices.DlcConfigured)
      {
        detector = new PrinterModelDetector();
        _container.RegisterStaticInstance(detector);
      }
      else
      {
        detector = new PrinterModelDetectorMock();
        _container.RegisterStaticInstance(detector);
      }
      var permissionService = _container.GetInstance<IPermissionService>();
      var bluetoothAdapter = _container.GetInstance<IDaVinciBluetoothAdapter>();
      var timerFactory = _container.GetInstance<ITimerFactory>();
      var peripheralDal = _container.GetInstance<DaVinciDatabase>().PeripheralDal;
      var businessWorker = _container.GetInstance<IWorker>("BusinessWorker");
      // The last three arguments are delegates rather than built objects; they create a writable
      // SICS port, a SICS server with DefaultMtSicsServerOperatingMode for a given port, and a
      // continuous-mode server for a port with false as its flag. Activate hands the device
      // factory the same three delegates, so both paths build servers alike.
      var manager = new PeripheralManager(
        detector,
        permissionService,
        bluetoothAdapter,
        timerFactory,
        peripheralDal,
        businessWorker,
        monitor, 
        CommunicationServicesFactory.CreateWritableSicsPort,
        (serverDescription, sicsPort) => CommunicationServicesFactory.CreateMtSicsServer(serverDescription, _container, DefaultMtSicsServerOperatingMode, sicsPort),
        sicsPort => CommunicationServicesFactory.CreateContinuousModeServer(_container, sicsPort, false));

      // Activate later resolves this instance by IPeripheralManager to initialize and activate it.
      _container.RegisterStaticInstance<IPeripheralManager>(manager);
    }

    /// <summary>
    /// Disposes the instance.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);

      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Activates the instance.
    /// </summary>
    /// <param name="callback">The callback.</param>
    public void Activate(AsyncCallback callback)
    {
      // Passes the private Activate and the callback to ExecuteSyncActivate from the base class.
      this.ExecuteSyncActivate(this.Activate, callback);
    }

    /// <summary>
    /// Activates the instance.
    /// </summary>
    [SuppressMessage(
      "Microsoft.Maintainability", 
      "CA1506:AvoidExcessiveClassCoupling", 
      Justification = "Activator needs to access many different types.")]
    private void Activate()
    {
      Log.Debug("Activating peripheral manager");
      // Create the IPeripheralDeviceFactory instance
      var blockableBusinessWorker = _container.GetInstance<IWorker>("BlockableBusinessWorker");
      var commandService = _container.GetInstance<ICommandService>();
      var deviceFactory = _container.GetInstance<IDeviceFactory>();
      var bridgeType = _container.GetInstance<IBridgeInfo>().BridgeType;
      // The GPIO control service comes from OperatingSystemServicesLocator rather than from the
      // container, and only the real factory uses it.
      var gpioControlService = OperatingSystemServicesLocator.Current.GetInstance<IGpioControlService>();
      IPeripheralDeviceFactory abstractDeviceFactory;
      // Real and mock factories get the same command service, worker, bridge type and three SICS
      // delegates. The real one also gets the device factory and a DigitalIODeviceFactory over
      // GPIO, and the mock gets the product software info and the dead-load mock.
      if (SystemSettings.Devices.DlcConfigured)
      {
        abstractDeviceFactory = new PeripheralDeviceFactory(
          commandService,
          deviceFactory,
          blockableBusinessWorker,
          bridgeType,
          CommunicationServicesFactory.CreateWritableSicsPort,
          (serverDescription, sicsPort) => CommunicationServicesFactory.CreateMtSicsServer(serverDescription, _container, DefaultMtSicsServerOperatingMode, sicsPort),
          sicsPort => CommunicationServicesFactory.CreateContinuousModeServer(_container, sicsPort, false),
          new DigitalIODeviceFactory(gpioControlService));
      }
      else
      {
        // Resolved only in the mock branch, so an IDeadLoadMock needs to be registered only when
        // DLC is not configured.
        var deadLoadMock = _container.GetInstance<IDeadLoadMock>();
        abstractDeviceFactory = new PeripheralDeviceMockFactory(
          commandService,
          blockableBusinessWorker,
          bridgeType,
          CommunicationServicesFactory.CreateWritableSicsPort,
          (serverDescription, sicsPort) => CommunicationServicesFactory.CreateMtSicsServer(serverDescription, _container, DefaultMtSicsServerOperatingMode, sicsPort),
          sicsPort => CommunicationServicesFactory.CreateContinuousModeServer(_container, sicsPort, false),
          _container.GetInstance<IProductSoftwareInfo>(),
          deadLoadMock);
      }
        
      // Deactivate unregisters this factory, so every Activate registers a newly built one.
      _container.RegisterStaticInstance(abstractDeviceFactory);
      // Initialize runs before Activate, so the manager has its device factory when it is
      // activated; the monitor is activated after the manager.
      _container.GetInstance<IPeripheralManager>().Initialize(abstractDeviceFactory);

      // Activate the peripheral manager and monitor
      _container.GetInstance<IPeripheralManager>().Activate();
      _container.GetInstance<IPeripheralMonitor>().Activate();

      #region USB event

      // The handler is attached last, after the monitor is active, and Deactivate detaches it
      // first, before the monitor stops.
      var monitor = _container.GetInstance<IPeripheralMonitor>();
      monitor.UsbFunctionVirtualComportEvent += this.OnUsbFunctionVirtualComport;

      #endregion
    }

    /// <summary>
    /// Deactivates the instance.
    /// </summary>
    public void Deactivate()
    {
      Log.Debug("Deactivating peripheral manager");
      var monitor = _container.GetInstance<IPeripheralMonitor>();
      monitor.UsbFunctionVirtualComportEvent -= this.OnUsbFunctionVirtualComport;
      // Monitor, then manager: the reverse of the activation order in Activate.
      _container.GetInstance<IPeripheralMonitor>().Deactivate();
      _container.GetInstance<IPeripheralManager>().Deactivate();
      // Removes the device factory so that the next Activate can register a new one built from the
      // current settings.
      _container.UnregisterEntries<IPeripheralDeviceFactory>();
    }

    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        Log.Debug("Disposing peripheral manager");
        IPeripheralManager peripheralManagerService;
        // Manager, detector and monitor are taken out of the container in that order. Manager and
        // monitor are also disposed, but only when the container yields them, while the detector
        // is only unregistered.
        if (_container.TryGetInstance(out peripheralManagerService))
        {
          _container.UnregisterEntries<IPeripheralManager>();
          peripheralManagerService.Dispose();
        }

        _container.UnregisterEntries<IPrinterModelDetector>();

        IPeripheralMonitor monitor;
        if (_container.TryGetInstance(out monitor))
        {
          _container.UnregisterEntries<IPeripheralMonitor>();
          monitor.Dispose();
        }
      }
    }

    #endregion

    private void OnUsbFunctionVirtualComport(object sender, DeviceChangedEventArgs args)
    {
      var systemSerialPort = _container.GetInstance<SystemSerialPort>();
      // Only the system serial port matters: with PortName "COM3", an event named "COM3:" passes,
      // while "COM4:" or "COM3" returns without action.
      if (!args.Name.Equals(systemSerialPort.PortName + ":"))
      {
        return;
      }

      // The USB services are resolved by the key UsbServicesCreator, and their work is queued on
      // the BusinessWorker instead of running inside the event handler.
      var usbSerivces = _container.GetInstance<ICreatorAndActivator>("UsbServicesCreator");
      var blockableBusinessWorker = _container.GetInstance<IWorker>("BusinessWorker");
      if (args.Attached)
      {
        // On attach the services are activated. Completed and canceled results are ignored, while
        // a fault is logged and its exception rethrown from within the callback.
        blockableBusinessWorker.DoTask(() => usbSerivces.Activate(result =>
          result.Handle(
            completedResult => { }, 
            canceledResult => { }, 
            faultedResult =>
            {
              Log.Error("UsbServicesCreator.Activte(). An exception has occurred.", faultedResult.Exception);
              faultedResult.RethrowException();
            })));
      }
      else
      {
        // On detach, the services' Deactivate is queued on the same worker.
        blockableBusinessWorker.DoTask(usbSerivces.Deactivate);
      }
    }
  }
}
