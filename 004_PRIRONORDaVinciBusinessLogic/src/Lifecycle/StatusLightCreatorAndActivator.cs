/*
 * Builds the status light controller from the status light device and the business worker,
 * registers it in the container, and drives its activation and deactivation. Create must run
 * first, because Activate and Deactivate look the controller up in the container on every call.
 * Create also registers this object under the key "StatusLightCreatorAndActivator". Dispose
 * removes the container entries, then disposes the controller and the status light device it found
 * there.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.Base.Extensions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// The attributes declare what this class registers and what must already be in the container
    /// when Create runs, including the worker keyed "BusinessWorker".
    /// </summary>
    [CreatorRegistration(typeof(IStatusLightController))]
    [CreatorRegistration(typeof(ICreatorAndActivator), Key = "StatusLightCreatorAndActivator")]
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    [CreatorDependency(typeof(IStatusLight))]
    public class StatusLightCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = log4net.LogManager.GetLogger(typeof(StatusLightCreatorAndActivator));
        private readonly Spectra.BaseFramework.Ioc.IocContainer _container;

        public StatusLightCreatorAndActivator(Spectra.BaseFramework.Ioc.IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        #region ICreatorAndActivator Members

        public void Create()
        {
            Log.Debug("Creating status light client.");

            var device = _container.GetInstance<IStatusLight>();
            var worker = _container.GetInstance<IWorker>("BusinessWorker");

            // One controller instance is shared through the container, and Activate, Deactivate
            // and Dispose all reach it from there rather than through a field.
            _container.RegisterStaticInstance<IStatusLightController>(new StatusLightController(device, worker));
            _container.RegisterStaticInstance<ICreatorAndActivator>(this, "StatusLightCreatorAndActivator");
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
                Log.Debug("Disposing status light client.");

                // Removes only this object's own keyed entry; the controller and device entries
                // are handled below.
                _container.UnregisterEntry<ICreatorAndActivator>("StatusLightCreatorAndActivator");

                IStatusLightController statusLight;

                // Each entry is unregistered before its object is disposed, so a later lookup
                // cannot return a disposed instance. When an entry is absent, nothing is disposed
                // for it.
                if (_container.TryGetInstance<IStatusLightController>(out statusLight))
                {
                    _container.UnregisterEntries<IStatusLightController>();
                    statusLight.Dispose();
                }

                IStatusLight device;

                if (_container.TryGetInstance<IStatusLight>(out device))
                {
                    _container.UnregisterEntries<IStatusLight>();
                    device.Dispose();
                }
            }
        }

        public void Activate(AsyncCallback callback)
        {
            // The private parameterless Activate is handed to the base class helper together with
            // the caller's callback.
            ExecuteSyncActivate(Activate, callback);
        }

        private void Activate()
        {
            Log.Debug("Activating status light client.");

            _container.GetInstance<IStatusLightController>().Activate();
        }

        public void Deactivate()
        {
            Log.Debug("Deactivating status light client.");

            _container.GetInstance<IStatusLightController>().Deactivate();
        }
        #endregion
    }
}
