using System;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.OperatingSystemInterface;

using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Creates the Bluetooth adapter (the mock when no DLC is configured, like the peripheral
    /// manager), activates it with the balance's serial number as default Bluetooth id and
    /// deactivates it again.
    /// </summary>
    [CreatorDependency(typeof(IAuditTrailService))]
    [CreatorDependency(typeof(IBridgeInfo))]
    [CreatorDependency(typeof(IWorker), Key = "BlockableBusinessWorker")]
    [CreatorRegistration(typeof(IDaVinciBluetoothAdapter))]
    public class BluetoothAdapterCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(BluetoothAdapterCreatorAndActivator));

        private readonly IocContainer _container;

        public BluetoothAdapterCreatorAndActivator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        public void Create()
        {
            Log.Debug("Creating bluetooth adapter");

            IDaVinciBluetoothAdapter adapter = SystemSettings.Devices.DlcConfigured
                ? (IDaVinciBluetoothAdapter)new DaVinciBluetoothAdapter(SystemSettings.Communication, new DeviceNotificationService(), _container.GetInstance<IAuditTrailService>())
                : new DaVinciBluetoothAdapterMock(_container.GetInstance<IWorker>("BlockableBusinessWorker"));
            _container.RegisterStaticInstance(adapter);
        }

        public void Activate(AsyncCallback callback)
        {
            ExecuteSyncActivate(Activate, callback);
        }

        public void Deactivate()
        {
            Log.Debug("Deactivating bluetooth adapter");
            _container.GetInstance<IDaVinciBluetoothAdapter>().Deactivate();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Activate()
        {
            Log.Debug("Activating bluetooth adapter");
            _container.GetInstance<IDaVinciBluetoothAdapter>().StartActivating(_container.GetInstance<IBridgeInfo>().SerialNumber);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing bluetooth adapter");

                IDaVinciBluetoothAdapter adapter;
                if (_container.TryGetInstance(out adapter))
                {
                    _container.UnregisterEntries<IDaVinciBluetoothAdapter>();
                    adapter.Dispose();
                }
            }
        }
    }
}
