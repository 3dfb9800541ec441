/*
 * Creates one RfidReaderService from the peripheral manager, a new RfidReaderFactory, the dosing
 * and smart-scan RFID reader devices, the business worker, the timer factory and the localization
 * service. It registers that single instance under both IRfidReaderService and
 * IRfidTagEventSource. Activate and Deactivate forward to the stored instance, so Create must run
 * first. Dispose removes both registrations and disposes the instance.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Rfid;
    using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;
    using PRIRONOR.DaVinci.Devices.Peripherals;
    using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
    using log4net;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using System;
    using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

    [CreatorDependency(typeof(IPeripheralManager))]
    [CreatorDependency(typeof(ITimerFactory))]
    [CreatorDependency(typeof(IRfidReaderDevice), Key = "DosingRfidReader")]
    [CreatorDependency(typeof(IRfidReaderDevice), Key = "SmartScanRfidReader")]
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    [CreatorRegistration(typeof(IRfidReaderService))]
    [CreatorRegistration(typeof(IRfidTagEventSource))]
    public class RfidCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(RfidCreatorAndActivator));

        private readonly IocContainer _container;

        /// <summary>
        /// Kept as a field so the lifecycle calls reach the concrete service; the container holds
        /// this same object under two interfaces.
        /// </summary>
        private RfidReaderService _rfidReaderService;

        public RfidCreatorAndActivator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        public void Create()
        {
            var timerFactory = _container.GetInstance<ITimerFactory>();
            var peripheralManager = _container.GetInstance<IPeripheralManager>();
            // The two reader devices are told apart only by their registration keys, and the
            // service receives the dosing reader before the smart-scan reader.
            var smartScanRfidReader = _container.GetInstance<IRfidReaderDevice>("SmartScanRfidReader");
            var dosingRfidReader = _container.GetInstance<IRfidReaderDevice>("DosingRfidReader");
            var businessWorker = _container.GetInstance<IWorker>("BusinessWorker");
            var localization = _container.GetInstance<ILocalization>();

            var factory = new RfidReaderFactory();

            _rfidReaderService = new RfidReaderService(peripheralManager, factory, dosingRfidReader, smartScanRfidReader, businessWorker, timerFactory, localization);
            _container.RegisterStaticInstance<IRfidReaderService>(_rfidReaderService);
            // Because the same object is registered twice, consumers of tag events and consumers
            // of the reader service share one instance and its state.
            _container.RegisterStaticInstance<IRfidTagEventSource>(_rfidReaderService);
        }

        public void Activate(AsyncCallback callback)
        {
            ExecuteSyncActivate(Activate, callback);
        }

        public void Deactivate()
        {
            Log.Debug("Deactivate rfid service");

            _rfidReaderService.Deactivate();
        }

        private void Activate()
        {
            Log.Debug("Activate rfid service");

            _rfidReaderService.Activate();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                Log.Debug("Disposing rfid service");

                // The event-source registration is removed without any check, before the reader
                // service lookup below.
                _container.UnregisterEntries<IRfidTagEventSource>();

                IRfidReaderService rfidReaderService;
                // The guard checks the container but disposes the field; once a Dispose has
                // completed the registration is gone, so a second call skips this block and never
                // touches the field cleared to null.
                if (_container.TryGetInstance(out rfidReaderService))
                {
                    _container.UnregisterEntries<IRfidReaderService>();
                    _rfidReaderService.Dispose();
                    _rfidReaderService = null;
                }
            }
        }
    }
}
