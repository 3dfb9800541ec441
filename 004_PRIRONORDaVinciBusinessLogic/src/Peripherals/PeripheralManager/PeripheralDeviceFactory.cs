namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager
{
    using System;
    using System.IO.Ports;
    using System.Globalization;
    using System.Linq;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Communication;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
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
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices;
    using PRIRONOR.DaVinci.Devices.Bridge;
    using PRIRONOR.DaVinci.Devices.DigitalIO;
    using PRIRONOR.DaVinci.Devices.Peripherals;
    using PRIRONOR.DaVinci.WebServiceContracts.Enums;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.Communication.Serial;

    /// <summary>
    /// Creates the peripheral devices.
    /// </summary>
    public class PeripheralDeviceFactory : IPeripheralDeviceFactory
    {
        #region Fields

        /// <summary>
        /// Defines the commandService accessed in the factory
        /// </summary>
        private readonly ICommandService _commandService;

        /// <summary>
        /// Defines the deviceFactory accessed in the factory
        /// </summary>
        private readonly IDeviceFactory _deviceFactory;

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
        /// Defines the factory method to create <see cref="IContinuousModeServer"/>.
        /// </summary>
        private readonly Factory<IWritableSicsPort, IContinuousModeServer> _continuousModeServerFactory;

        /// <summary>
        /// Defines the <see cref="IDigitalIODeviceFactory"/> instance to use.
        /// </summary>
        private readonly IDigitalIODeviceFactory _digitalIODeviceFactory;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PeripheralDeviceFactory"/> class
        /// </summary>
        /// <param name="commandService">Defines the commandService accessed in the factory</param>
        /// <param name="deviceFactory">Defines the deviceFactory accessed in the factory</param>
        /// <param name="blockableBusinessWorker">Defines the blocking <see cref="IWorker"/> that can be used to access the devices.</param>
        /// <param name="bridgeType">Defines the bridge type.</param>
        /// <param name="writableSicsPortFactory">Defines the factory method to create a serial PRIRONOR-SICS port pair.</param>
        /// <param name="mtSicsServerFactory">Defines the factory method to create SICS servers.</param>
        /// <param name="continuousModeServerFactory">Defines the factory method to create <see cref="IContinuousModeServer"/>.</param>
        /// <param name="digitalIODeviceFactory">Defines the <see cref="IDigitalIODeviceFactory"/> instance to use.</param>
        public PeripheralDeviceFactory(ICommandService commandService, IDeviceFactory deviceFactory, IWorker blockableBusinessWorker, BridgeType bridgeType, Factory<ISerialPort, EndOfLine, IWritableSicsPort> writableSicsPortFactory, MtSicsServerFactory mtSicsServerFactory, Factory<IWritableSicsPort, IContinuousModeServer> continuousModeServerFactory, IDigitalIODeviceFactory digitalIODeviceFactory)
        {
            // Every injected dependency except the bridge type is checked for null here, so a
            // missing one fails at construction rather than when a peripheral of that kind is
            // first built.
            this._commandService = ParameterHelper.ThrowIfNull(commandService, "commandService");
            this._deviceFactory = ParameterHelper.ThrowIfNull(deviceFactory, "deviceFactory");
            this._blockableBusinessWorker = ParameterHelper.ThrowIfNull(blockableBusinessWorker, "blockableBusinessWorker");
            // An enum value cannot be null, so it is stored without a check; it later decides the
            // default antistatic activation mode for detected kits.
            this._bridgeType = bridgeType;
            this._writableSicsPortFactory = ParameterHelper.ThrowIfNull(writableSicsPortFactory, "writableSicsPortFactory");
            this._mtSicsServerFactory = ParameterHelper.ThrowIfNull(mtSicsServerFactory, "mtSicsServerFactory");
            this._continuousModeServerFactory = ParameterHelper.ThrowIfNull(continuousModeServerFactory, "continuousModeServerFactory");
            this._digitalIODeviceFactory = ParameterHelper.ThrowIfNull(digitalIODeviceFactory, "digitalIODeviceFactory");
        }

        #endregion Constructors

        #region Public methods and operators

         /// <summary>
        /// Creates a new Device from the DeviceInfo given
        /// </summary>
        /// <param name="entity">Defines the deviceInfo that is used for the processing in the method</param>
        /// <returns>Returns an IPeripheral Object</returns>
        public IPeripheral CreatePeripheral(PeripheralEntity entity)
        {
            // A null entity throws before the switch reads its type.
            ParameterHelper.ThrowIfNull(entity, "entity");

            // The stored type is an int, so each case casts the enum; a stored value with no
            // matching case reaches the default branch and throws.
            switch (entity.PeripheralType)
            {
                case (int)PeripheralType.ErgoSens:
                    return new ErgoSens(entity, this._commandService, this._blockableBusinessWorker, this._digitalIODeviceFactory);
                case (int)PeripheralType.FootSwitch:
                    return new FootSwitch(entity, this._commandService, this._blockableBusinessWorker, this._digitalIODeviceFactory);
                case (int)PeripheralType.LightBarrier:
                    return new LightBarrier(entity, this._commandService, this._blockableBusinessWorker, this._digitalIODeviceFactory);
                case (int)PeripheralType.AntiStaticKit:
                    return new AntistaticKit(entity, this._digitalIODeviceFactory);
                case (int)PeripheralType.BarcodeScanner:
                    return new BarcodeScanner(entity);
                case (int)PeripheralType.Printer:
                    return new Printer(entity);
                case (int)PeripheralType.MtSicsClient:
                    // The server factory is wrapped in a lambda here, whereas the mock factory
                    // passes it directly; both hand the client a way to build a server for a
                    // description and port.
                    return new MtSicsClient(entity, _writableSicsPortFactory, (description, port) => _mtSicsServerFactory.Invoke(description, port), this._continuousModeServerFactory);
                case (int)PeripheralType.PassThrough:
                    return new PassThroughDevice(entity);
                case (int)PeripheralType.Feeder:
                    return new Feeder(entity, this._deviceFactory);
                case (int)PeripheralType.RfidReader:
                    return new RfidReaderPeripheral(entity, this._deviceFactory);
                case (int)PeripheralType.Pump:
                    return new PumpPeripheral(entity, this._deviceFactory);
                case (int)PeripheralType.SampleChanger:
                    return new SampleChangerPeripheral(entity, this._deviceFactory);
                default:
                    // Unknown types throw instead of returning null, so callers loading stored
                    // settings must expect an exception for unsupported types.
                    throw new NotImplementedException(string.Format(CultureInfo.CurrentCulture, "Creation of PeripheralType {0} not yet possible with this factory.", entity.PeripheralType));
            }
        }

        #endregion

        #region IPeripheralFactory Members

        /// <summary>
        /// Creates a new Device from scan data given
        /// </summary>
        /// <param name="vendorId">The USB vendor id.</param>
        /// <param name="productId">The USB product id.</param>
        /// <param name="serialNumber">The USB serial number.</param>
        /// <returns>
        /// The newly created peripheral object.
        /// </returns>
        public IPeripheral CreatePeripheral(int vendorId, int productId, string serialNumber)
        {
            // Only devices with this vendor id are recognised; anything else returns null, so
            // callers must treat null as "not a peripheral we build".
            if (vendorId != UsbIdentities.MT_USB_VENDOR_ID)
            {
                return null;
            }

            // Unlisted product ids fall through the switch and return null at the end.
            switch (productId)
            {
                case UsbIdentities.USB_PRODUCT_ID_ERGOSENS:
                    return this.CreateErgoSens(vendorId, productId, serialNumber);
                case UsbIdentities.USB_PRODUCT_ID_FOOTSWITCH:
                    return this.CreateFootSwitch(vendorId, productId, serialNumber);
                case UsbIdentities.USB_PRODUCT_ID_LIGHTBARRIER:
                    return this.CreateLightBarrier(vendorId, productId, serialNumber);
                // Three product ids map to the same antistatic kit creation, so all of them get
                // identical default settings.
                case UsbIdentities.USB_PRODUCT_ID_ANTISTATIC_KIT:
                case UsbIdentities.USB_PRODUCT_ID_ANTISTATIC_KIT_HIGH_SPEED:
                case UsbIdentities.USB_PRODUCT_ID_ANTISTATIC_KIT_FULL_SPEED:
                    return this.CreateAntistaticKit(vendorId, productId, serialNumber);
                case UsbIdentities.USB_PRODUCT_ID_RFID_READER:
                    return this.CreateRfidReader(vendorId, productId, serialNumber);
                case UsbIdentities.USB_PRODUCT_ID_DOSINGUNIT_HIGH_PERFORMANCE:
                    // When dosing is not available the pump case breaks out and the method returns
                    // null, so the device is ignored rather than rejected with an error.
                    if (FeatureFlags.IsDosingAvailable)
                    {
                        return this.CreatePump(vendorId, productId, serialNumber);
                    }

                    break;
                case UsbIdentities.USB_PRODUCT_ID_Feeder:
                    return this.CreateFeeder(vendorId, productId, serialNumber);
                case UsbIdentities.USB_PRODUCT_ID_SAMPLE_CHANGER:
                    // The sample changer follows the same rule: without dosing enabled it is
                    // ignored and null is returned.
                    if (FeatureFlags.IsDosingAvailable)
                    {
                        return this.CreateSampleChanger(vendorId, productId, serialNumber);
                    }

                    break;
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Creates the new rfid reader.
        /// </summary>
        /// <param name="vendorId">The vendor id.</param>
        /// <param name="productId">The product id.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>The peripheral.</returns>
        private Peripheral CreateRfidReader(int vendorId, int productId, string serialNumber)
        {
            // Default settings for a newly detected reader; it is enabled immediately and uses a
            // USB serial connection.
            var rfidReaderEntity = new PeripheralEntity
            {
                Name = LocalizationHelper.Translate("{RfidReaderDefaultName}"),
                UsbVendorId = vendorId,
                UsbProductId = productId,
                UsbSerialNumber = serialNumber,
                PeripheralType = (int)PeripheralType.RfidReader,
                ConnectionType = (int)ConnectionType.UsbSerial,
                Model = (int)RfidReaderModel.Default,
                IsEnabled = true
            };

            return new RfidReaderPeripheral(rfidReaderEntity, this._deviceFactory);
        }

        /// <summary>
        /// Creates the new Antistatic Kit for the given USB VID, PID and Serial
        /// </summary>
        /// <param name="vendorId">
        /// The vendor id.
        /// </param>
        /// <param name="productId">
        /// The product id.
        /// </param>
        /// <param name="serialNumber">
        /// The serial number.
        /// </param>
        /// <returns>
        /// The <see cref="IPeripheral"/>.
        /// </returns>
        private IPeripheral CreateAntistaticKit(
            int vendorId,
            int productId,
            string serialNumber)
        {
            // Defaults for a newly detected kit: a HighPerformance bridge activates it fully, any
            // other bridge activates it when the mass checkpoint is reached. The maximum duration
            // is 600 and no run time is added after the door closes.
            var antistaticKitEntity = new PeripheralEntity
            {
                UsbVendorId = vendorId,
                UsbProductId = productId,
                UsbSerialNumber = serialNumber,
                PeripheralType = (int)PeripheralType.AntiStaticKit,
                ConnectionType = (int)ConnectionType.Usb,
                AntiStaticActivation =
                                (this._bridgeType == BridgeType.HighPerformance ? (int)AntistaticKitActivation.Full : (int)AntistaticKitActivation.MassCheckpointReached),
                AntiStaticMaxDuration = 600,
                AntiStaticAfterDoorClosedDuration = 0,
                Name = LocalizationHelper.Translate("{AntiStaticKitDefaultName}")
            };

            return new AntistaticKit(antistaticKitEntity, this._digitalIODeviceFactory);
        }

        /// <summary>
        /// Creates the new ErgoSens Object for the given USB VID, PID and Serial
        /// </summary>
        /// <param name="vendorId">
        /// The vendor id.
        /// </param>
        /// <param name="productId">
        /// The product id.
        /// </param>
        /// <param name="serialNumber">
        /// The serial number.
        /// </param>
        /// <returns>
        /// The <see cref="IPeripheral"/>.
        /// </returns>
        private IPeripheral CreateErgoSens(int vendorId, int productId, string serialNumber)
        {
            // ErgoSens defaults to tare, zero and start; unlike the RFID reader and feeder,
            // IsEnabled is not set here.
            var ergoSensEntity = new PeripheralEntity
            {
                UsbVendorId = vendorId,
                UsbProductId = productId,
                UsbSerialNumber = serialNumber,
                PeripheralType = (int)PeripheralType.ErgoSens,
                ConnectionType = (int)ConnectionType.Usb,
                SwitchAction = (int)SwitchAction.TareZeroStart,
                Name = LocalizationHelper.Translate("{ErgoSensDefaultName}")
            };

            return new ErgoSens(ergoSensEntity, this._commandService, this._blockableBusinessWorker, this._digitalIODeviceFactory);
        }

        /// <summary>
        /// Creates the new FootSwitch Object for the given USB VID, PID and Serial
        /// </summary>
        /// <param name="vendorId">
        /// The vendor id.
        /// </param>
        /// <param name="productId">
        /// The product id.
        /// </param>
        /// <param name="serialNumber">
        /// The serial number.
        /// </param>
        /// <returns>
        /// The <see cref="IPeripheral"/>.
        /// </returns>
        private IPeripheral CreateFootSwitch(int vendorId, int productId, string serialNumber)
        {
            var footSwitchEntity = new PeripheralEntity
            {
                UsbVendorId = vendorId,
                UsbProductId = productId,
                UsbSerialNumber = serialNumber,
                PeripheralType = (int)PeripheralType.FootSwitch,
                ConnectionType = (int)ConnectionType.Usb,
                SwitchAction = (int)SwitchAction.TareZeroStart,
                Name = LocalizationHelper.Translate("{FootSwitchDefaultName}")
            };

            return new FootSwitch(footSwitchEntity, this._commandService, this._blockableBusinessWorker, this._digitalIODeviceFactory);
        }

        /// <summary>
        /// Creates the new LightBarrier Object for the given USB VID, PID and Serial
        /// </summary>
        /// <param name="vendorId">
        /// The vendor id.
        /// </param>
        /// <param name="productId">
        /// The product id.
        /// </param>
        /// <param name="serialNumber">
        /// The serial number.
        /// </param>
        /// <returns>
        /// The <see cref="IPeripheral"/>.
        /// </returns>
        private IPeripheral CreateLightBarrier(int vendorId, int productId, string serialNumber)
        {
            // The light barrier defaults to start only, while the foot switch and ErgoSens default
            // to tare, zero and start.
            var lightBarrierEntity = new PeripheralEntity
            {
                UsbVendorId = vendorId,
                UsbProductId = productId,
                UsbSerialNumber = serialNumber,
                PeripheralType = (int)PeripheralType.LightBarrier,
                ConnectionType = (int)ConnectionType.Usb,
                SwitchAction = (int)SwitchAction.Start,
                Name = LocalizationHelper.Translate("{LightBarrierDefaultName}")
            };

            return new LightBarrier(lightBarrierEntity, this._commandService, this._blockableBusinessWorker, this._digitalIODeviceFactory);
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
            // The model stays Unknown unless the vendor and product id match the high performance
            // dosing unit; the switch calls this only for that id, so the check only matters if
            // another caller is added.
            var pumpModel = PumpModel.Undefined;
            if (vendorId == UsbIdentities.MT_USB_VENDOR_ID && productId == UsbIdentities.USB_PRODUCT_ID_DOSINGUNIT_HIGH_PERFORMANCE)
            {
                pumpModel = PumpModel.HighPerformance;
            }

            var pumpEntity = new PeripheralEntity
            {
                UsbVendorId = vendorId,
                UsbProductId = productId,
                UsbSerialNumber = serialNumber,
                PeripheralType = (int)PeripheralType.Pump,
                ConnectionType = (int)ConnectionType.UsbSerial,
                Model = (int)pumpModel,
                Name = LocalizationHelper.Translate("{PumpDefaultName}"),
            };

            return new PumpPeripheral(pumpEntity, this._deviceFactory);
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
            // As with the pump, the model is Default only for the known sample changer id and
            // Unknown otherwise.
            var sampleChangerModel = SampleChangerModel.Undefined;
            if (vendorId == UsbIdentities.MT_USB_VENDOR_ID && productId == UsbIdentities.USB_PRODUCT_ID_SAMPLE_CHANGER)
            {
                sampleChangerModel = SampleChangerModel.Default;
            }

            var sampleChangerEntity = new PeripheralEntity
            {
                UsbVendorId = vendorId,
                UsbProductId = productId,
                UsbSerialNumber = serialNumber,
                PeripheralType = (int)PeripheralType.SampleChanger,
                ConnectionType = (int)ConnectionType.UsbSerial,
                Model = (int)sampleChangerModel,
                Name = LocalizationHelper.Translate("{SampleChangerDefaultName}"),
            };

            return new SampleChangerPeripheral(sampleChangerEntity, this._deviceFactory);
        }

        /// <summary>
        /// Creates the Feeder Object for the given USB VID, PID and Serial.
        /// </summary>
        /// <param name="vendorId">The vendor id.</param>
        /// <param name="productId">The product id.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>The <see cref="IFeeder" />.</returns>
        private IFeeder CreateFeeder(int vendorId, int productId, string serialNumber)
        {
            // Feeder defaults use 9600 baud, 8 data bits, parity 0, one stop bit and handshake 0
            // on a USB serial link.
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

            // The External model is set only for the known feeder id; for any other id the model
            // keeps whatever default the entity has.
            if (vendorId == UsbIdentities.MT_USB_VENDOR_ID && productId == UsbIdentities.USB_PRODUCT_ID_Feeder)
            {
                feederEntity.Model = (int)FeederModel.External;
            }

            return new Feeder(feederEntity, this._deviceFactory);
        }

    }
}
