/*
 * Builds the pump service and its reservation manager, registers the service in the container, and
 * then starts, stops and tears it down through the lifecycle calls. Create resolves the timer
 * factory, the blockable worker and the peripheral manager. It wires them into a
 * ReservationManager of pump lists and into a PumpService, and registers the service as
 * IPumpService. Activate and Deactivate forward to that stored instance, so Create must have run
 * before either of them. Dispose removes the registration, then disposes the service and after it
 * the reservation manager.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    using System;
    using System.Collections.Generic;
    using log4net;
    using PRIRONOR.DaVinci.Base.ResourceManagement;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Pump;
    using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
    using PRIRONOR.DaVinci.Devices.Peripherals;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

    [CreatorDependency(typeof(IPeripheralManager))]
    [CreatorDependency(typeof(ITimerFactory))]
    [CreatorDependency(typeof(IWorker), Key = "BlockableBusinessWorker")]
    [CreatorRegistration(typeof(IPumpService))]
    public class PumpServiceCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(PumpServiceCreatorAndActivator));

        private readonly IocContainer _container;

        /// <summary>
        /// Set only in Create and cleared in Dispose; Activate and Deactivate use it without a null
        /// check.
        /// </summary>
        private PumpService _pumpService;

        private ReservationManager<IList<IPump>> _pumpServiceReservationManager;

        public PumpServiceCreatorAndActivator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        public void Create()
        {
            Log.Debug("Creating pump service");

            var timerFactory = _container.GetInstance<ITimerFactory>();
            var businessWorker = _container.GetInstance<IWorker>("BlockableBusinessWorker");
            var peripheralManager = _container.GetInstance<IPeripheralManager>();

            // The same blockable worker instance goes to both the reservation manager and the pump
            // service below, so the two share one worker.
            _pumpServiceReservationManager = new ReservationManager<IList<IPump>>(timerFactory, businessWorker);
            _pumpService = new PumpService(peripheralManager, _pumpServiceReservationManager, businessWorker);

            _container.RegisterStaticInstance<IPumpService>(_pumpService);
        }

        public void Activate(AsyncCallback callback)
        {
            // Hands the private parameterless Activate and the caller's callback to the base-class
            // helper.
            ExecuteSyncActivate(Activate, callback);
        }

        public void Deactivate()
        {
            _pumpService.Deactivate();
        }

        private void Activate()
        {
            _pumpService.Activate();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing pump service");

                // Unregistering comes first, so the container no longer hands out the service
                // while it is being disposed.
                _container.UnregisterEntries<IPumpService>();

                // Because of the null checks, a Dispose that follows an earlier Dispose, or that
                // runs without Create, skips these steps instead of dereferencing null.
                if (_pumpService != null)
                {
                    _pumpService.Dispose();
                    _pumpService = null;
                }

                if (_pumpServiceReservationManager != null)
                {
                    _pumpServiceReservationManager.Dispose();
                    _pumpServiceReservationManager = null;
                }
            }
        }
    }
}
