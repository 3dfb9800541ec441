/*
 * Builds the production-terminal services once, registers them in an IoC container, and brings
 * them up in stages driven by state changes of the serial RPC device registered as "DlcDevice".
 * The private constructor creates the creators, services, bridge, Ais command sink and EMC test
 * objects, and Create makes sure only one instance is ever built. Start subscribes to device state
 * changes and activates the device. The first Running or Aborted change initializes the bridge,
 * activates dependent services and then sets up the SICS server, the USB peripheral monitor and
 * the I4 timer. After that, USB plug and unplug events start or stop the SICS server on a COM port
 * and track the loopback port, and Dispose unregisters and releases everything in a fixed order.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Ports;
using System.Text.RegularExpressions;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Bridge;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Lifecycle;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager;
using PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal.EmcTest;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.DeviceState;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.DaVinci.Devices.SmartSens;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.Spectra.OperatingSystemInterface;
using Color = PRIRONOR.DaVinci.Base.Helpers.Color;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class DaVinciProductionBusinessLogic : IDaVinciProductionBusinessLogic, IDisposable
    {
        /// <summary>
        /// Milliseconds after startup finishes during which _sendI4 stays true.
        /// FinishDlcDeviceOnStateChanged passes it to Timer.Change as the due time, so the flag
        /// turns false 10 s later.
        /// </summary>
        private const int StartupI4SendPeriod = 10000;
        private static readonly ILog Log = LogManager.GetLogger(typeof (DaVinciProductionBusinessLogic));
        private static DaVinciProductionBusinessLogic _instance;
        private Ais _ais;
        /// <summary>
        /// Written from the timer's callback thread and read when the SICS server starts. It is
        /// volatile so the reader sees the change from the other thread.
        /// </summary>
        private volatile bool _sendI4 = true;
        /// <summary>
        /// Set once the startup path has run. From then on, DlcDeviceOnStateChanged only reacts to
        /// Aborted, by tearing the bridge down.
        /// </summary>
        private bool _dlcStartupFinished;
        private PeripheralMonitor _peripheralMonitor;
        private ProductionSicsServer _sicsServer;
        private ISerialPort _sicsServerSerialPort;
        private SdCardTest _sdcardTest;
        private UsbLoopbackTest _usbLoopbackTest;
        private EthernetLoopbackTest _ethernetLoopbackTest;
        /// <summary>
        /// These four flags keep which command categories were unlocked when the SICS server was
        /// last stopped. StartSicsServer unlocks them again, so unplugging and replugging the
        /// client adapter keeps earlier unlocks.
        /// </summary>
        private bool _isXaCommandUnlocked;
        private bool _isXmCommandUnlocked;
        private bool _isXpCommandUnlocked;
        private bool _isXuCommandUnlocked;
        private DateTimeService _dateTimeService;
        private ProductionAdjustmentService _adjustmentService;
        /// <summary>
        /// Null until SetupProductionSicsServer runs. Dispose checks for null before disposing it.
        /// </summary>
        private Timer _initialI4Timer;
        private readonly IProductionBridge _bridge;
        private readonly IWorker _businessWorker;
        private readonly TerminalResourceCreatorAndActivator _terminalResourceCreatorAndActivator;
        private readonly DeviceStateResourceAccessCreatorAndActivator _deviceStateResourceAccessCreatorAndActivator;
        private readonly BridgeInfoCreator _bridgeInfoCreator;
        private readonly DlcDeviceCreatorAndActivator _dlcDeviceCreator;
        private readonly EngineeringDeviceResourceAccessCreatorAndActivator _engineeringDeviceResourceAccessCreatorAndActivator;
        private readonly ISerialRpcDevice _dlcDevice;
        private readonly WeighingDisplayServiceCreatorAndActivator _weighingDisplayServiceCreator;
        private readonly IocContainer _iocContainer;
        private ICommandService _commandService;

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private DaVinciProductionBusinessLogic(IocContainer iocContainer)
        {
            Settings.SystemSettings.Balance.DisplayBrightness = 50;

            _iocContainer = iocContainer.ThrowIfNull("iocContainer");

            // Each creator's Create runs here. Activation comes later: the device creator's in
            // Start, and the terminal, engineering, device-state and weighing-display creators' in
            // ActivateServices, after the bridge is initialized.
            _dlcDeviceCreator = new DlcDeviceCreatorAndActivator(_iocContainer);
            _dlcDeviceCreator.Create();

            _engineeringDeviceResourceAccessCreatorAndActivator = new EngineeringDeviceResourceAccessCreatorAndActivator(_iocContainer);
            _engineeringDeviceResourceAccessCreatorAndActivator.Create();;

            _bridgeInfoCreator = new BridgeInfoCreator(_iocContainer);
            _bridgeInfoCreator.Create();

            _terminalResourceCreatorAndActivator = new TerminalResourceCreatorAndActivator(_iocContainer);
            _terminalResourceCreatorAndActivator.Create();
            
            var resetServiceCreator = new ResetServiceCreator(_iocContainer);
            resetServiceCreator.Create();
            
            // The localization must be registered before UpdateLanguage runs, because
            // UpdateLanguage resolves ILocalization from the container.
            iocContainer.RegisterStaticInstance<ILocalization>(new PRIRONOR.DaVinci.Base.Localization.Localization());
            UpdateLanguage();

            _deviceStateResourceAccessCreatorAndActivator = new DeviceStateResourceAccessCreatorAndActivator(_iocContainer);
            _deviceStateResourceAccessCreatorAndActivator.Create();

            _businessWorker = _iocContainer.GetInstance<IWorker>("BusinessWorker");

            IBridgeInfo bridgeInfo = iocContainer.GetInstance<IBridgeInfo>();
            _dlcDevice = iocContainer.GetInstance<ISerialRpcDevice>("DlcDevice");
            ITimerFactory timerFactory = iocContainer.GetInstance<ITimerFactory>();
            IDeviceFactory deviceFactory = iocContainer.GetInstance<IDeviceFactory>();
            IProductSoftwareInfo productSoftwareInfo = _iocContainer.GetInstance<IProductSoftwareInfo>();
            IDeviceStateService deviceStateservice = _iocContainer.GetInstance<IDeviceStateService>();

            // The bridge receives both the business worker and the "GuiWorker". It is registered
            // so that other services can resolve it as IProductionBridge.
            _bridge = new ProductionBridge(_iocContainer, _dlcDevice, _businessWorker, iocContainer.GetInstance<ISyncWorker>("GuiWorker"), bridgeInfo, timerFactory, deviceStateservice, deviceFactory, productSoftwareInfo);
            iocContainer.RegisterStaticInstance<IProductionBridge>(_bridge);

            _dateTimeService = new DateTimeService(OperatingSystemServicesLocator.Current.GetInstance<ITimeService>(), _businessWorker);

            _adjustmentService = new ProductionAdjustmentService();
            iocContainer.RegisterStaticInstance<IProductionAdjustmentService>(_adjustmentService);

            var loadcell = iocContainer.GetInstance<ILoadcell>();
            var loadcellSettings = iocContainer.GetInstance<ILoadcellSettings>();
            var weighingService = new ProductionWeighingService(loadcell, loadcellSettings);
            iocContainer.RegisterStaticInstance<IWeighingService>(weighingService);
            var weightDisplayCalculatorFactory = new WeighingInCalculatorFactory(loadcellSettings);
            // Registers the calculator factory's Create method as a delegate, so consumers get a
            // new calculator each time they invoke it.
            iocContainer.RegisterStaticInstance<Factory<IWeighingInCalculator>>(weightDisplayCalculatorFactory.Create);
            iocContainer.RegisterStaticInstance<IBasicRemoteWeighingService>(new BasicRemoteWeighingService(weighingService, loadcell, _businessWorker, null, null, null, null));
            iocContainer.RegisterStaticInstance<IProductionSmartSensService>(new ProductionSmartSensService(iocContainer.GetInstance<ISmartSens>()));

            _weighingDisplayServiceCreator = new WeighingDisplayServiceCreatorAndActivator(_iocContainer);
            _weighingDisplayServiceCreator.Create();

            var fileSystem = iocContainer.GetInstance<IFileSystem>();
            var firmwareUpdateService = new FirmwareUpdateService(bridgeInfo, fileSystem);
            iocContainer.RegisterStaticInstance<IFirmwareUpdateService>(firmwareUpdateService);
            // Runs during construction, before Start, so the layout-variant check does not depend
            // on the device coming up.
            firmwareUpdateService.EnsureTerminalLayoutVariant();

            // Ais is given SendCommandToAis as its sink. Commands sent before the SICS server
            // exists are dropped there.
            SetUpAis();
            SetUpEmcTests();
        }

        /// <summary>
        /// A second call throws InvalidOperationException, whatever container is passed. The single
        /// instance is also registered as IDaVinciProductionBusinessLogic.
        /// </summary>
        public static DaVinciProductionBusinessLogic Create(IocContainer iocContainer)
        {
            if (_instance == null)
            {
                _instance = new DaVinciProductionBusinessLogic(iocContainer);
                iocContainer.RegisterStaticInstance<IDaVinciProductionBusinessLogic>(_instance);

                return _instance;
            }
            throw new InvalidOperationException("Create can only be called once.");
        }

        public event EventHandler SicsServerAlreadySetup;
        public event EventHandler LoopbackNotConnected;

        /// <summary>
        /// _commandService is resolved here rather than in the constructor.
        /// ActivateProductionTerminalServices starts it once the bridge is up.
        /// </summary>
        public void Start()
        {
            _commandService = _iocContainer.GetInstance<ICommandService>();
            
            FirmwareUpdateFlagsCommon.ClearAllTemporary();

            // The handler is subscribed before Activate is called, so state changes raised during
            // activation reach it.
            _dlcDevice.StateChanged += DlcDeviceOnStateChanged;

            // A canceled activation throws, and a faulted one rethrows its exception, from the
            // activation callback. Only completion is logged quietly.
            _dlcDeviceCreator.Activate(result => result.Handle(
                completedResult =>
                {
                    Log.Debug("production business logic started.");
                },
                canceledResult =>
                {
                    Log.Error("dlcDeviceActivator.Activate canceled.");
                    throw new InvalidOperationException("dlcDeviceActivator canceled.");
                },
                faultedResult =>
                {
                    Log.Error("DlcDeviceCreator.Activate(). An exception has occurred.", faultedResult.Exception);
                    faultedResult.RethrowException();
                }));
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void DlcDeviceOnStateChanged(object sender, StateChangedEventArgs<SerialRpcDeviceState> args)
        {
            // Calls from other threads are re-posted to the business worker. This way
            // _dlcStartupFinished, the bridge and the startup sequence are only handled on that
            // worker.
            if (!_businessWorker.CheckAccess())
            {
                _businessWorker.DoTask(() => DlcDeviceOnStateChanged(sender, args));
                return;
            }

            // This checks the device's current State, not args.State, so a re-posted call acts on
            // the state at the time it runs.
            if (_dlcDevice.State == SerialRpcDeviceState.Aborted && _dlcStartupFinished)
            {
                Log.Error("Bridge connection error, tearing down bridge");
                Teardown();
            }

            // The startup path runs at most once: only while startup has not finished, and only
            // for the change that brought the device to Running or Aborted (a Connecting change
            // handled here after the device went on to Running does not start it a second time).
            // Once startup has finished, the only state change still acted on is Aborted, which
            // tears the bridge down.
            bool documentDeviceOnStateChangedMustRun = ((args.State == SerialRpcDeviceState.Aborted || args.State == SerialRpcDeviceState.Running) && !_dlcStartupFinished);
            if (!documentDeviceOnStateChangedMustRun)
            {
                return;
            }

            // When the current state is not Running (for example Aborted), the bridge is skipped
            // but the SICS server, monitor and I4 timer are still set up.
            if (_dlcDevice.State != SerialRpcDeviceState.Running)
            {
                FinishDlcDeviceOnStateChanged();
                return;
            }

            // If the software status is not UpToDate, startup is marked finished without calling
            // FinishDlcDeviceOnStateChanged. In that case the SICS server, peripheral monitor and
            // I4 timer are not created.
            if (_dlcDevice.AllSoftwareStatus != SoftwareStatus.UpToDate)
            {
                Log.Warn("Brigde software outdated. Do not try to initilize the brdige.");
                _dlcStartupFinished = true;
                return;
            }

            // Only SpectraException is caught here, and it causes a teardown. Any other exception
            // from Initialize propagates to the caller.
            bool initializeSuccessful = false;
            try
            {
                _bridge.Initialize();
                initializeSuccessful = true;
            }
            catch (PRIRONOR.Spectra.BaseFramework.Exceptions.SpectraException ex)
            {
                Log.Error("Error initializing bridge: tearing bridge down", ex);
                Teardown();
            }

            if (!initializeSuccessful)
            {
                FinishDlcDeviceOnStateChanged();
                return;
            }

            // FinishDlcDeviceOnStateChanged runs after the result is handled. If the faulted
            // handler rethrows, it is not reached.
            ActivateServices(asyncResult =>
            {
                asyncResult.Handle(
                    completedResult => { },
                    canceledResult => { },
                    faultedResult =>
                    {
                        Log.Error("DlcDeviceOnStateChanged Activate. An exception has occurred.", faultedResult.Exception);
                        faultedResult.RethrowException();
                    });

                FinishDlcDeviceOnStateChanged();
            });
        }

        /// <summary>
        /// Activates the four creators together on the business worker.
        /// ActivateProductionTerminalServices runs only when they all complete. Any result,
        /// including canceled or faulted, is passed on to the callback through NotifyInherit.
        /// </summary>
        private void ActivateServices(AsyncCallback callback)
        {
            CreatorAndActivatorBase.ActivateAll(asyncCallback =>
            {
                asyncCallback.HandleWithNotCompleted(completedResult => ActivateProductionTerminalServices(),
                                                     notCompletedResult => { });
                asyncCallback.NotifyInherit(callback);
            }, _iocContainer.GetInstance<IWorker>("BusinessWorker"), _terminalResourceCreatorAndActivator, _engineeringDeviceResourceAccessCreatorAndActivator, _deviceStateResourceAccessCreatorAndActivator, _weighingDisplayServiceCreator);
        }

        /// <summary>
        /// Sets the status light to RGB (0,0,0). It then activates the weighing service through the
        /// obsolete IActivatableService interface, with warning 618 suppressed, starts the command
        /// and date-time services, and starts the loadcell's display weight stream.
        /// </summary>
        private void ActivateProductionTerminalServices()
        {
            _iocContainer.GetInstance<IStatusLightService>().Color = Color.FromArgb(0, 0, 0).InnerObject;
            var loadcellService = _iocContainer.GetInstance<IWeighingService>();
#pragma warning disable 618
            ((IActivatableService)loadcellService).Activate();
#pragma warning restore 618

            _commandService.Start();
            _dateTimeService.Start();

            var loadcell = _iocContainer.GetInstance<ILoadcell>();
            loadcell.InitializeWeighingDisplayWeightStream();
        }

        /// <summary>
        /// The order matters. SetupProductionSicsServer creates _initialI4Timer and
        /// SetUpPluggableDeviceMonitor creates _peripheralMonitor, and both are used right after.
        /// Change(10000, -1) fires the timer once, with no repeat.
        /// </summary>
        private void FinishDlcDeviceOnStateChanged()
        {
            SetupProductionSicsServer();
            SetUpPluggableDeviceMonitor();
            _initialI4Timer.Change(StartupI4SendPeriod, -1);
            _peripheralMonitor.Activate();
            _dlcStartupFinished = true;
        }

        /// <summary>
        /// A SpectraException during teardown is only logged as a warning, so a failed teardown
        /// does not stop the state handler.
        /// </summary>
        private void Teardown()
        {
            try
            {
                _bridge.Teardown();
            }
            catch (PRIRONOR.Spectra.BaseFramework.Exceptions.SpectraException ex)
            {
                Log.Warn("Error during bridge teardown", ex);
            }
        }

        private void SetupProductionSicsServer()
        {
            // The timer is created disabled, with infinite due time and period.
            // FinishDlcDeviceOnStateChanged arms it. The state argument is not read by the
            // callback.
            _initialI4Timer = new Timer(I4SendTimerCallback, this, Timeout.Infinite, Timeout.Infinite);

            // The forwarding server is pointed at the device's SicsPort. Its events are registered
            // with the general exception handler, and UnregisterSicsServerEvents is handed to
            // ProductionSicsServer so the registration can be undone.
            var forwardingSicsServer = new ForwardingSicsServer(_businessWorker) { ForwardingPort = _dlcDevice.SicsPort };
            var generalExceptionHandler = _iocContainer.GetInstance<IGeneralExceptionHandler>();
            generalExceptionHandler.RegisterSicsServerEvents(forwardingSicsServer);

            var doorService = _iocContainer.GetInstance<IDoorService>();
            var deviceService = _iocContainer.GetInstance<IDeviceService>();
            _sicsServer = new ProductionSicsServer(forwardingSicsServer, _ais, doorService, generalExceptionHandler.UnregisterSicsServerEvents, deviceService);
        }

        /// <summary>
        /// The timer fires once, so _sendI4 stays false afterwards. Servers started more than 10 s
        /// after startup get false.
        /// </summary>
        private void I4SendTimerCallback(object state)
        {
            _sendI4 = false;
        }

        /// <summary>
        /// The three test objects are registered in the container under their concrete types.
        /// </summary>
        private void SetUpEmcTests()
        {
            _usbLoopbackTest = new UsbLoopbackTest();
            _sdcardTest = new SdCardTest(new FileSystem());
            _ethernetLoopbackTest = new EthernetLoopbackTest();
            _iocContainer.RegisterStaticInstance(_usbLoopbackTest);
            _iocContainer.RegisterStaticInstance(_sdcardTest);
            _iocContainer.RegisterStaticInstance(_ethernetLoopbackTest);
        }

        private void SetUpAis()
        {
            _ais = new Ais(SendCommandToAis);
            _iocContainer.RegisterStaticInstance<IAis>(_ais);
        }

        /// <summary>
        /// _sicsServer stays null until startup finishes, so until then commands from Ais are
        /// silently dropped.
        /// </summary>
        private void SendCommandToAis(SicsCommand command)
        {
            if (_sicsServer != null)
                _sicsServer.SendSicsCommand(command);
        }

        /// <summary>
        /// The monitor runs on the business worker. Its plug events are subscribed here, before
        /// FinishDlcDeviceOnStateChanged activates it.
        /// </summary>
        private void SetUpPluggableDeviceMonitor()
        {
            _peripheralMonitor = new PeripheralMonitor(() => new DeviceNotificationService(), _iocContainer.GetInstance<IWorker>("BusinessWorker"), new TimerFactory());
            _peripheralMonitor.UsbDevicePlugged += OnUsbDevicePlugged;
            _peripheralMonitor.UsbDeviceUnplugged += OnUsbDeviceUnplugged;
        }

        /// <summary>
        /// Only COM-port names are handled. The trailing colon is stripped, so "COM3:" becomes
        /// "COM3". The first ProductId/VendorId pair sets the loopback host port. The second starts
        /// the SICS server, or raises SicsServerAlreadySetup if a client port is already in use.
        /// Other devices are ignored.
        /// </summary>
        private void OnUsbDevicePlugged(object sender, UsbDeviceChangedEventArgs e)
        {
            if (DeviceNameIsComPort(e.Name))
            {
                if (e.ProductId == 0x2102 && e.VendorId == 0xEB8)
                {
                    if (_usbLoopbackTest != null)
                    {
                        _usbLoopbackTest.HostPortName = e.Name.TrimEnd(':');
                    }
                }
                else if (e.ProductId == 0x2106 && e.VendorId == 0xEB8)
                {
                    if (string.IsNullOrEmpty(_sicsServer.ClientPortName))
                    {
                        StartSicsServer(e.Name);
                    }
                    else
                        FireSicsServerAlreadySetup();
                }
            }
        }

        private void FireSicsServerAlreadySetup()
        {
            if(SicsServerAlreadySetup != null)
                SicsServerAlreadySetup(this, new EventArgs());
        }

        /// <summary>
        /// Unplugging the SICS client port stops the server and returns, so the loopback check is
        /// skipped. Otherwise, a match with the loopback host port raises LoopbackNotConnected.
        /// HostPortName keeps its value either way.
        /// </summary>
        private void OnUsbDeviceUnplugged(object sender, UsbDeviceChangedEventArgs e)
        {
            if (DeviceNameIsComPort(e.Name) && _sicsServer != null)
            {
                if (_sicsServer.ClientPortName == e.Name.TrimEnd(':'))
                {
                    StopSicsServer();
                    return;
                }
            }
            if (DeviceNameIsComPort(e.Name) && _usbLoopbackTest != null &&_usbLoopbackTest.HostPortName != null)
            {
                if (e.Name.TrimEnd(':').Equals(_usbLoopbackTest.HostPortName))
                {
                    if (LoopbackNotConnected != null)
                        LoopbackNotConnected(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Anchored pattern: "COM", one or more digits, then a colon. For example, "COM12:"
        /// matches, while "COM12" and "USB1:" do not.
        /// </summary>
        private static bool DeviceNameIsComPort(string deviceName)
        {
            return Regex.Match(deviceName, "^COM[0-9]+\\:$").Success;
        }

        /// <summary>
        /// The production serial settings are applied before Open. On any exception, the partly
        /// built port is disposed, a failure to dispose is only logged at debug level, and the
        /// original exception is rethrown.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static IVirtualSerialPort CreateVirtualSerialPort(string portName)
        {
            IVirtualSerialPort port = null;
            try
            {
                port = new VirtualSerialPort(new SerialPort {PortName = portName});
                ProductionSicsServer.ProductionSerialConfig.ApplyTo(port);
                port.Open();
                return port;
            }
            catch (Exception)
            {
                try
                {
                    if (port != null)
                        port.Dispose();
                }
                catch (Exception ex)
                {
                    Log.Debug("Error disposing serial port upon creation error: " + portName, ex);
                }
                throw;
            }
        }

        /// <summary>
        /// If the port cannot be opened because of an IOException or UnauthorizedAccessException, a
        /// warning is logged and the server is not started. Other exceptions propagate.
        /// </summary>
        private void StartSicsServer(string deviceName)
        {
            string portName = deviceName.TrimEnd(':');
            try
            {
                _sicsServerSerialPort = CreateVirtualSerialPort(portName);
            }
            catch (IOException ex)
            {
                Log.WarnFormat("Unable to create and open port for production adapter on {0}: {1} - {2}", portName, ex.GetType().Name, ex.Message);
                return;
            }
            catch (UnauthorizedAccessException ex)
            {
                Log.WarnFormat("Unable to create and open port for production adapter on {0}: {1} - {2}", portName, ex.GetType().Name, ex.Message);
                return;
            }
            var sicsPort = new SerialSicsPort(_sicsServerSerialPort);
            // Command categories unlocked before the last stop are unlocked again before Start.
            // _sendI4 is true only within the 10 s after startup finished.
            if (_isXaCommandUnlocked)
                _sicsServer.UnlockCommandCategory("XA");

            if (_isXmCommandUnlocked)
                _sicsServer.UnlockCommandCategory("XM");

            if (_isXpCommandUnlocked)
                _sicsServer.UnlockCommandCategory("XP");

            if (_isXuCommandUnlocked)
                _sicsServer.UnlockCommandCategory("XU");

            _sicsServer.Start(sicsPort, portName, _sendI4);
        }

        /// <summary>
        /// The lock state of each category is read before Stop, so StartSicsServer can restore it
        /// later. Only an IOException from disposing the port is caught.
        /// </summary>
        private void StopSicsServer()
        {
            _isXaCommandUnlocked = !_sicsServer.IsCommandCategoryLocked("XA");
            _isXmCommandUnlocked = !_sicsServer.IsCommandCategoryLocked("XM");
            _isXpCommandUnlocked = !_sicsServer.IsCommandCategoryLocked("XP");
            _isXuCommandUnlocked = !_sicsServer.IsCommandCategoryLocked("XU");
            _sicsServer.Stop();
            if (_sicsServerSerialPort != null)
            {
                try
                {
                    _sicsServerSerialPort.Dispose();
                }
                catch (IOException ex)
                {
                    Log.WarnFormat("Error disposing production adapter port on {0}: {1} - {2}", _sicsServerSerialPort.PortName, ex.GetType().Name, ex.Message);
                }
            }
        }

        /// <summary>
        /// The culture is always mapped from English. It is assigned only when it differs from the
        /// current one.
        /// </summary>
        private void UpdateLanguage()
        {
            var newculture = LanguageHelper.MapLanguageToCulture(Language.English);
            var localization = _iocContainer.GetInstance<ILocalization>();
            if (!newculture.Equals(localization.Culture))
                localization.Culture = newculture;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The smart-sens service is unregistered before it is disposed, so the container stops
        /// handing out the disposed instance. The device state handler is unhooked early, so no
        /// startup step runs while the rest is torn down.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                IProductionSmartSensService smartSensService;
                if (_iocContainer.TryGetInstance(out smartSensService))
                {
                    _iocContainer.UnregisterEntries<IProductionSmartSensService>();
                    smartSensService.Dispose();
                }

                if (_dlcDevice != null)
                {
                    _dlcDevice.StateChanged -= DlcDeviceOnStateChanged;
                }

                if (_dateTimeService != null)
                {
                    _dateTimeService.Dispose();
                    _dateTimeService = null;
                    _iocContainer.UnregisterEntries<IDateTimeService>();
                }

                _iocContainer.UnregisterEntries<IWeighingService>();

                _adjustmentService = null;
                _iocContainer.UnregisterEntries<IProductionAdjustmentService>();

                _usbLoopbackTest.Dispose();

                _iocContainer.UnregisterEntries<IKeyConfigurator>();
                _iocContainer.UnregisterEntries<IKeyEventHandlerService>();
                _iocContainer.UnregisterEntries<DaVinciProductionBusinessLogic>();

                if (_peripheralMonitor != null)
                {
                    _peripheralMonitor.UsbDevicePlugged -= OnUsbDevicePlugged;
                    _peripheralMonitor.UsbDeviceUnplugged -= OnUsbDeviceUnplugged;
                    _peripheralMonitor.Deactivate();
                    _peripheralMonitor.Dispose();
                }

                // Stop is called only while a client port is in use, but the server is disposed
                // whenever it exists.
                if (_sicsServer != null && !string.IsNullOrEmpty(_sicsServer.ClientPortName))
                {
                    _sicsServer.Stop();
                }
                if (_sicsServer != null)
                    _sicsServer.Dispose();

                if (_sicsServerSerialPort != null)
                {
                    try
                    {
                        _sicsServerSerialPort.Dispose();
                    }
                    catch (IOException ex)
                    {
                        Log.Error("Error disposing PRIRONOR-SICS server serial port", ex);
                    }
                }

                _weighingDisplayServiceCreator.Dispose();
                // The I4 timer is disposed before the bridge. The device, engineering and
                // device-state creators are each deactivated before they are disposed.
                if (_initialI4Timer != null)
                    _initialI4Timer.Dispose();
                _bridge.Dispose();

                //Dispose of bridge related components
                _terminalResourceCreatorAndActivator.Dispose();
                _bridgeInfoCreator.Dispose();
                _dlcDeviceCreator.Deactivate();
                _dlcDeviceCreator.Dispose();
                _engineeringDeviceResourceAccessCreatorAndActivator.Deactivate(); 
                _engineeringDeviceResourceAccessCreatorAndActivator.Dispose();
                _deviceStateResourceAccessCreatorAndActivator.Deactivate(); 
                _deviceStateResourceAccessCreatorAndActivator.Dispose(); 
            }
        }
    }
}
