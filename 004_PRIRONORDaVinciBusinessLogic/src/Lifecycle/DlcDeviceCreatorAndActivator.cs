/*
 * Chooses between real DLC hardware on a serial port and a simulated balance, using
 * SystemSettings.Devices.DlcConfigured. It registers the resulting ISerialRpcDevice under
 * "DlcDevice", a matching IDeviceFactory without a key, and itself under "DlcDeviceCreator". Other
 * creators, such as the device-state one, read the "DlcDevice" entry after Create. Activate calls
 * Init on the registered device, and Deactivate only logs. Dispose unregisters all three entries
 * and disposes the device.
 */
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Loadcell.Mocks;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using System;
using System.IO.Ports;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    [CreatorRegistration(typeof(ISerialRpcDevice), Key = "DlcDevice")]
    [CreatorDependency(typeof(IWorker), Key = "BlockableBusinessWorker")]
    [CreatorDependency(typeof(ITimerFactory))]
    [CreatorRegistration(typeof(ICreatorAndActivator), Key = "DlcDeviceCreator")]
    [CreatorRegistration(typeof(IDeviceFactory))]
    [CreatorDependency(typeof(IProductSoftwareInfo))]
    [CreatorDependency(typeof(IWorker), Key = "DeviceWorker")]
    [CreatorDependency(typeof(IWorker), Key = "DriverWorker")]
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    public class DlcDeviceCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DlcDeviceCreatorAndActivator));
        private readonly IocContainer _container;

        public DlcDeviceCreatorAndActivator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        public void Create()
        {
            Log.Debug("Creating dlc device");

            bool dlcEnabled = SystemSettings.Devices.DlcConfigured;
            // The configured number is appended to "COM", so a setting of 3 gives "COM3".
            string serialPort = "COM" + SystemSettings.Devices.DlcSerialComPort;

            // SerialPort.GetPortNames lists the port names the operating system reports, logged
            // comma-separated, so the log shows them next to the configured name.
            Log.InfoFormat("Serial ports: {0}", string.Join(",", SerialPort.GetPortNames()));

            IProductSoftwareInfo productSoftwareInfo = _container.GetInstance<IProductSoftwareInfo>();

            IDeviceFactory deviceFactory;
            ISerialRpcDevice dlcDevice;
            // Fetched before the branch because both the real and the mock factory take the timer
            // factory and both business workers.
            ITimerFactory timerFactory = _container.GetInstance<ITimerFactory>();
            IWorker businessWorker = _container.GetInstance<IWorker>("BusinessWorker");
            IWorker blockableBusinessWorker = _container.GetInstance<IWorker>("BlockableBusinessWorker");
            if (dlcEnabled)
            {
                // The heartbeat setting is read only on the real-hardware path and passed to
                // SerialRpcDevice.
                bool heartbeatEnabled = SystemSettings.Devices.DlcHeartbeatEnabled;
                // The real factory and the serial device are built here, the device with the
                // product's device software and its own device and driver workers.
                deviceFactory = new DeviceFactory(timerFactory, businessWorker, blockableBusinessWorker);
                dlcDevice = new SerialRpcDevice(serialPort,
                                                productSoftwareInfo.DeviceSoftware,
                                                _container.GetInstance<IWorker>("DeviceWorker"),
                                                _container.GetInstance<IWorker>("DriverWorker"),
                                                heartbeatEnabled);
            }
            else
            {
                // The balance mock is built first because DlcDeviceMock wraps its DlcDevice and
                // InternalDevices.
                BalanceMock balanceMock = BalanceMock.Create(productSoftwareInfo.DeviceSoftware, new CustomUnitValidator(), MockSettings.General);
                // The mock factory receives the container itself along with the general mock
                // settings.
                deviceFactory = new DeviceMockFactory(_container, MockSettings.General, timerFactory, businessWorker, blockableBusinessWorker);
                dlcDevice = new DlcDeviceMock(balanceMock.DlcDevice, balanceMock.InternalDevices);
            }

            _container.RegisterStaticInstance(dlcDevice, "DlcDevice");
            _container.RegisterStaticInstance(deviceFactory);
            _container.RegisterStaticInstance<ICreatorAndActivator>(this, "DlcDeviceCreator");
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Activate(AsyncCallback callback)
        {
            ExecuteSyncActivate(Activate, callback);
        }

        private void Activate()
        {
            Log.Debug("Activating dlc device");
            // Create only constructs the device; Init is called only at activation.
            _container.GetInstance<ISerialRpcDevice>("DlcDevice").Init();
        }

        public void Deactivate()
        {
            Log.Debug("Deactivating dlc device");
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing dlc device");

                // The self and factory entries are removed without a check; the device is disposed
                // only if TryGetInstance still finds it under "DlcDevice".
                _container.UnregisterEntry<ICreatorAndActivator>("DlcDeviceCreator");

                _container.UnregisterEntries<IDeviceFactory>();

                ISerialRpcDevice dlcDevice;
                if (_container.TryGetInstance("DlcDevice", out dlcDevice))
                {
                    _container.UnregisterEntry<ISerialRpcDevice>("DlcDevice");
                    dlcDevice.Dispose();
                }
            }
        }
    }
}
