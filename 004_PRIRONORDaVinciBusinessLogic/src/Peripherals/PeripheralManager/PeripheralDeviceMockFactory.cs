namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager
{
    using System;
    using System.IO.Ports;
    using System.Globalization;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Communication;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
    using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.ContinuousMode;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.AntistaticKit;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.BarcodeScanner;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Feeder;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PassThrough;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Pump;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.RfidReader;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.SampleChanger;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Switches;
    using PRIRONOR.DaVinci.BusinessLogic.Rfid;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.Bridge;
    using PRIRONOR.DaVinci.Devices.Loadcell.Mocks;
    using PRIRONOR.DaVinci.Devices.Peripherals;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.Communication.Serial;

    /// <summary>
    /// A mock for the <see cref="IPeripheralDeviceFactory"/>
    /// </summary>
    public class PeripheralDeviceMockFactory : IPeripheralDeviceFactory
    {
        #region Fields

        /// <summary>
        /// The command service factory.
        /// </summary>
        private readonly ICommandService _commandService;

        /// <summary>
        /// Defines the blocking <see cref="IWorker"/> that can be used to access the devices.
        /// </summary>
        private readonly IWorker _blockableBusinessWorker;

        /// <summary>
        /// Defines the bridge type, used to create AntistaticKit peripheral.
        /// </summary>
        private readonly BridgeType _bridgeType;

        /// <summary>
        /// Defines the factory method to create a serial PRIRONOR-SICS port pair.
        /// </summary>
        private readonly Factory<ISerialPort, EndOfLine, IWritableSicsPort> _writableSicsPortFactory;

        /// <summary>
        /// Defines the factory method to create SICS servers.
        /// </summary>
        private readonly MtSicsServerFactory _mtSicsServerFactory;

        /// <summary>
        /// Defines the factory method to create <see cref="IContinuousModeServer"/> instances.
        /// </summary>
        private readonly Factory<IWritableSicsPort, IContinuousModeServer> _continuousModeServerFactory;

        /// <summary>
        /// Defines the <see cref="IProductSoftwareInfo" /> instance to use.
        /// </summary>
        private readonly IProductSoftwareInfo _productSoftwareInfo;

        /// <summary>
        /// Defines the <see cref="IDeadLoadMock"/> instance to use.
        /// </summary>
        private readonly IDeadLoadMock _deadLoadMock;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PeripheralDeviceMockFactory"/> class.
        /// </summary>
        /// <param name="commandService">The command service.</param>
        /// <param name="blockableBusinessWorker">Defines the blocking <see cref="IWorker"/> that can be used to access the devices.</param>
        /// <param name="bridgeType">Defines the bridge type.</param>
        /// <param name="writableSicsPortFactory">Defines the factory method to create a serial PRIRONOR-SICS port pair.</param>
        /// <param name="mtSicsServerFactory">Defines the factory method to create SICS servers.</param>
        /// <param name="continuousModeServerFactory">Defines the factory method to create <see cref="IContinuousModeServer"/> instances.</param>
        /// <param name="productSoftwareInfo">Defines the <see cref="IProductSoftwareInfo"/> instance to use for the mocks reporting the sw version.</param>
        /// <param name="deadLoadMock">Defines the <see cref="IDeadLoadMock"/> instance to use.</param>
        public PeripheralDeviceMockFactory(ICommandService commandService, IWorker blockableBusinessWorker, BridgeType bridgeType, Factory<ISerialPort, EndOfLine, IWritableSicsPort> writableSicsPortFactory, MtSicsServerFactory mtSicsServerFactory, Factory<IWritableSicsPort, IContinuousModeServer> continuousModeServerFactory, IProductSoftwareInfo productSoftwareInfo, IDeadLoadMock deadLoadMock)
        {
            // All reference dependencies are checked for null so a misconfigured test setup fails
            // at construction.
            this._commandService = ParameterHelper.ThrowIfNull<ICommandService>(commandService, "commandService");
            this._blockableBusinessWorker = ParameterHelper.ThrowIfNull<IWorker>(blockableBusinessWorker, "blockableBusinessWorker");
            this._bridgeType = bridgeType;
            this._writableSicsPortFactory = ParameterHelper.ThrowIfNull<Factory<ISerialPort, EndOfLine, IWritableSicsPort>>(writableSicsPortFactory, "writableSicsPortFactory");
            this._mtSicsServerFactory = ParameterHelper.ThrowIfNull<MtSicsServerFactory>(mtSicsServerFactory, "mtSicsServerFactory");
            this._continuousModeServerFactory = ParameterHelper.ThrowIfNull<Factory<IWritableSicsPort, IContinuousModeServer>>(continuousModeServerFactory, "continuousModeServerFactory");
            // The software info is passed to the pump and sample changer mocks so they can report
            // a software version.
            this._productSoftwareInfo = ParameterHelper.ThrowIfNull(productSoftwareInfo, "productSoftwareInfo");
            // The dead load mock is needed only to build the simulated sample changer device.
            this._deadLoadMock = ParameterHelper.ThrowIfNull(deadLoadMock, "deadLoadMock");
        }

        #endregion

        #region IPeripheralFactory Members

        /// <summary>
        /// Creates the peripheral.
        /// </summary>
        /// <param name="entity">The device info.</param>
        /// <returns>
        /// The created peripheral.
        /// </returns>
        public IPeripheral CreatePeripheral(PeripheralEntity entity)
        {
            // A null entity throws before the switch reads its type.
            ParameterHelper.ThrowIfNull(entity, "entity");

            switch (entity.PeripheralType)
            {
                    /* Switches */
                case (int)PeripheralType.ErgoSens:
                    // ErgoSens and foot switch both use the same generic switch mock, so any
                    // behaviour they differ in on the real device is not simulated.
                    return new SwitchMock(entity, this._commandService);
                case (int)PeripheralType.FootSwitch:
                    return new SwitchMock(entity, this._commandService);
                case (int)PeripheralType.LightBarrier:
                    return new LightBarrierMock(entity, this._commandService);

                    /* Antistatic Kit */
                case (int)PeripheralType.AntiStaticKit:
                    return new AntistaticKitMock(entity);

                    /* Barcode Scanner */
                case (int)PeripheralType.BarcodeScanner:
                    return new BarcodeScanner(entity);

                    /* Printer */
                case (int)PeripheralType.Printer:
                    return new Printer(entity);

                case (int)PeripheralType.MtSicsClient:
                    // The SICS client is real, not mocked, so it still builds ports and servers
                    // through the injected factories.
                    return new MtSicsClient(entity, this._writableSicsPortFactory, this._mtSicsServerFactory, this._continuousModeServerFactory);
                   
                case (int)PeripheralType.PassThrough:
                    return new PassThroughDeviceMock(entity);
                case (int)PeripheralType.Feeder:
                    return new FeederMock(entity);
                    
                    /* Rfid */
                case (int)PeripheralType.RfidReader:
                    // Each call creates a new RFID reader mock, so two peripherals never share
                    // simulated reader state.
                    return new RfidReaderPeripheralMock(entity, new RfidReaderMock(this._blockableBusinessWorker));

                    /* PumpDevice */
                case (int)PeripheralType.Pump:
                    return new PumpMock(entity, this._productSoftwareInfo);

                    /* SampleChanger */
                case (int)PeripheralType.SampleChanger:
                    // A stored sample changer gets its own simulated device on the shared dead load
                    // mock, as a detected one does in the scan overload.
                    return new SampleChangerPeripheralMock(entity, new SampleChangerDeviceMock(this._deadLoadMock), this._blockableBusinessWorker, this._productSoftwareInfo);
                default:
                    throw new NotImplementedException(
                            string.Format(
                                    CultureInfo.CurrentCulture, 
                                    "Creation of PeripheralType {0} not yet possible with this factory.", 
                                    entity.PeripheralType));
            }
        }

        /// <summary>
        /// Creates the mock based on the scan data.
        /// </summary>
        /// <param name="vendorId">The USB vendor id.</param>
        /// <param name="productId">The USB product id.</param>
        /// <param name="serialNumber">The USB serial number.</param>
        /// <returns>
        /// The newly created peripheral object.
        /// </returns>
        public IPeripheral CreatePeripheral(int vendorId, int productId, string serialNumber)
        {
            // Non-matching vendor ids return null, the same as in the real factory.
            if (vendorId != UsbIdentities.MT_USB_VENDOR_ID)
            {
                return null;
            }

            // Unlike the real factory, pump and sample changer are created whatever the dosing
            // feature flag says, so tests see them even where the real factory would ignore the
            // device.
            switch (productId)
            {
                case UsbIdentities.USB_PRODUCT_ID_ERGOSENS:
                    return this.CreateNewErgoSens(vendorId, productId, serialNumber);
                case UsbIdentities.USB_PRODUCT_ID_FOOTSWITCH:
                    return this.CreateNewFootSwitch(vendorId, productId, serialNumber);
                case UsbIdentities.USB_PRODUCT_ID_LIGHTBARRIER:
                    // The detected light barrier is built as a generic switch mock, while one
                    // loaded from stored settings becomes a LightBarrierMock.
                    return this.CreateLightBarrier(vendorId, productId, serialNumber);
                case UsbIdentities.USB_PRODUCT_ID_ANTISTATIC_KIT:
                case UsbIdentities.USB_PRODUCT_ID_ANTISTATIC_KIT_HIGH_SPEED:
                case UsbIdentities.USB_PRODUCT_ID_ANTISTATIC_KIT_FULL_SPEED:
                    return this.CreateNewAntistaticKit(vendorId, productId, serialNumber);
                case UsbIdentities.USB_PRODUCT_ID_RFID_READER:
                    return this.CreateNewRfidReader(vendorId, productId, serialNumber);
                case UsbIdentities.USB_PRODUCT_ID_DOSINGUNIT_HIGH_PERFORMANCE:
                    return this.CreatePump(vendorId, productId, serialNumber);
                case UsbIdentities.USB_PRODUCT_ID_SAMPLE_CHANGER:
                    return this.CreateSampleChanger(vendorId, productId, serialNumber);
                case UsbIdentities.USB_PRODUCT_ID_Feeder:
                    return CreateFeeder(vendorId, productId, serialNumber);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Creates the new rfid reader.
        /// </summary>
        /// <param name="vendorId">The vendor id.</param>
        /// <param name="productId">The product id.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>The peripheral.</returns>
        private Peripheral CreateNewRfidReader(int vendorId, int productId, string serialNumber)
        {
            // Same defaults as the real factory's reader, so saved settings look the same in
            // simulation.
            var rfidReaderEntity = new PeripheralEntity()
            {
                Name = LocalizationHelper.Translate("{RfidReaderDefaultName}"), 
                UsbVendorId = vendorId, 
                UsbProductId = productId, 
                UsbSerialNumber = serialNumber, 
                PeripheralType = (int)PeripheralType.RfidReader, 
                ConnectionType = (int)ConnectionType.UsbSerial, 
                Model = (int)RfidReaderModel.Default,
                IsEnabled = true,
            };

            return new RfidReaderPeripheralMock(rfidReaderEntity, new RfidReaderMock(this._blockableBusinessWorker));
        }

        /// <summary>
        /// Creates the new antistatic kit.
        /// </summary>
        /// <param name="vendorId">The vendor id.</param>
        /// <param name="productId">The product id.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>The AntistaticKitMock.</returns>
        private IPeripheral CreateNewAntistaticKit(int vendorId, int productId, string serialNumber)
        {
            // Same defaults as the real factory: the activation mode follows the bridge type,
            // maximum duration 600, no extra run time after the door closes.
            var antistaticKitEntity = new PeripheralEntity()
            {
                UsbVendorId = vendorId, 
                UsbProductId = productId, 
                UsbSerialNumber = serialNumber, 
                PeripheralType = (int)PeripheralType.AntiStaticKit,
                ConnectionType = (int)ConnectionType.Usb, 
                AntiStaticActivation = (this._bridgeType == BridgeType.HighPerformance ? (int)AntistaticKitActivation.Full : (int)AntistaticKitActivation.MassCheckpointReached), 
                AntiStaticMaxDuration = 600, 
                AntiStaticAfterDoorClosedDuration = 0,
                Name = LocalizationHelper.Translate("{AntiStaticKitDefaultName}"),
            };

            return new AntistaticKitMock(antistaticKitEntity);
        }

        /// <summary>
        /// Creates the new ErgoSens.
        /// </summary>
        /// <param name="vendorId">The vendor id.</param>
        /// <param name="productId">The product id.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>The SwitchMock.</returns>
        private IPeripheral CreateNewErgoSens(int vendorId, int productId, string serialNumber)
        {
            var ergoSensEntity = new PeripheralEntity()
            {
                UsbVendorId = vendorId,
                UsbProductId = productId,
                UsbSerialNumber = serialNumber, 
                PeripheralType = (int)PeripheralType.ErgoSens, 
                ConnectionType = (int)ConnectionType.Usb, 
                SwitchAction = (int)SwitchAction.TareZeroStart,
                Name = LocalizationHelper.Translate("{ErgoSensDefaultName}"),     
            };

            return new SwitchMock(ergoSensEntity, this._commandService);
        }

        /// <summary>
        /// Creates the new FootSwitch.
        /// </summary>
        /// <param name="vendorId">The vendor id.</param>
        /// <param name="productId">The product id.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>The SwitchMock.</returns>
        private IPeripheral CreateNewFootSwitch(int vendorId, int productId, string serialNumber)
        {
            var footSwitchEntity = new PeripheralEntity
                                       {
                                           UsbVendorId = vendorId, 
                                           UsbProductId = productId, 
                                           UsbSerialNumber = serialNumber, 
                                           PeripheralType = (int)PeripheralType.FootSwitch, 
                                           ConnectionType = (int)ConnectionType.Usb, 
                                           SwitchAction = (int)SwitchAction.TareZeroStart, 
                                           Name = LocalizationHelper.Translate("{FootSwitchDefaultName}"), 
                                       };

            return new SwitchMock(footSwitchEntity, this._commandService);
        }

        /// <summary>
        /// Creates the new LightBarrier.
        /// </summary>
        /// <param name="vendorId">The vendor id.</param>
        /// <param name="productId">The product id.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>The SwitchMock.</returns>
        private IPeripheral CreateLightBarrier(int vendorId, int productId, string serialNumber)
        {
            var lightbarrierEntity = new PeripheralEntity
                                       {
                                           UsbVendorId = vendorId, 
                                           UsbProductId = productId, 
                                           UsbSerialNumber = serialNumber, 
                                           PeripheralType = (int)PeripheralType.LightBarrier, 
                                           ConnectionType = (int)ConnectionType.Usb, 
                                           SwitchAction = (int)SwitchAction.Start, 
                                           Name = LocalizationHelper.Translate("{LightBarrierDefaultName}"), 
                                       };

            return new SwitchMock(lightbarrierEntity, this._commandService);
        }

        /// <summary>
        /// Creates the Pump Object for the given USB VID, PID and Serial.
        /// </summary>
        /// <param name="vendorId">The vendor id.</param>
        /// <param name="productId">The product id.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>The <see cref="IPeripheral"/>.</returns>
        private IPeripheral CreatePump(int vendorId, int productId, string serialNumber)
        {
            // No model is set and the connection type is USB rather than USB serial as in the real
            // factory, so simulated pump settings differ from real ones.
            var pumpEntity = new PeripheralEntity
                                    {
                                        UsbVendorId = vendorId,
                                        UsbProductId = productId,
                                        UsbSerialNumber = serialNumber,
                                        PeripheralType = (int)PeripheralType.Pump,
                                        ConnectionType = (int)ConnectionType.Usb,
                                        Name = LocalizationHelper.Translate("{PumpDefaultName}"),
                                    };

            return new PumpMock(pumpEntity, this._productSoftwareInfo);
        }

        /// <summary>
        /// Creates the Sample Changer Object for the given USB VID, PID and Serial.
        /// </summary>
        /// <param name="vendorId">The vendor id.</param>
        /// <param name="productId">The product id.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>The <see cref="IPeripheral"/>.</returns>
        private IPeripheral CreateSampleChanger(int vendorId, int productId, string serialNumber)
        {
            // No model is set and the connection type is USB; the simulated device uses the shared
            // dead load mock.
            var sampleChangerEntity = new PeripheralEntity
            {
                UsbVendorId = vendorId,
                UsbProductId = productId,
                UsbSerialNumber = serialNumber,
                PeripheralType = (int)PeripheralType.SampleChanger,
                ConnectionType = (int)ConnectionType.Usb,
                Name = LocalizationHelper.Translate("{SampleChangerDefaultName}"),
            };

            // A new device mock is made per call, so each sample changer gets its own simulated
            // device on the shared dead load mock.
            var deviceMock = new SampleChangerDeviceMock(this._deadLoadMock);
            return new SampleChangerPeripheralMock(sampleChangerEntity, deviceMock, this._blockableBusinessWorker, this._productSoftwareInfo);
        }

        /// <summary>
        /// Creates the new Feeder Mock.
        /// </summary>
        /// <param name="vendorId">The vendor id.</param>
        /// <param name="productId">The product id.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>The <see cref="IFeeder"/>.</returns>
        private static IPeripheral CreateFeeder(int vendorId, int productId, string serialNumber)
        {
            // Uses the same serial defaults as the real feeder: 9600 baud, 8 data bits, parity 0,
            // one stop bit, handshake 0. It is static because it uses no instance state.
            var feederEntity = new PeripheralEntity
            {
                Name = LocalizationHelper.Translate("{FeederDefaultName}"),
                UsbVendorId = vendorId,
                UsbProductId = productId,
                UsbSerialNumber = serialNumber,
                PeripheralType = (int)PeripheralType.Feeder,
                ConnectionType = (int)ConnectionType.UsbSerial,
                IsEnabled = true,

                // Set default values for serial protocol transmission
                Rs232BaudRate = 9600,
                Rs232Bits = 8,
                Rs232Parity = 0,
                Rs232StopBits = (int)StopBits.One,
                Rs232Handshake = 0,
            };

            // The External model is set only for the known feeder id, as in the real factory.
            if (vendorId == UsbIdentities.MT_USB_VENDOR_ID && productId == UsbIdentities.USB_PRODUCT_ID_Feeder)
            {
                feederEntity.Model = (int)FeederModel.External;
            }

            return new FeederMock(feederEntity);
        }

        #endregion

    }
}
