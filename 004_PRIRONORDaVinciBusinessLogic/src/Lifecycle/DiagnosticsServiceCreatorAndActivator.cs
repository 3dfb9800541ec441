/*
 * Creates a DiagnosticsService over WindowsDiagnosticData and the container's timer factory, and
 * registers it as IDiagnosticsService. Activate fetches it from the container and starts it.
 * Deactivate only logs, so the service keeps running until Dispose removes it from the container
 * and disposes it.
 */
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Diagnostics;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using System;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    [CreatorDependency(typeof(ITimerFactory))]
    [CreatorRegistration(typeof(IDiagnosticsService))]
    public class DiagnosticsServiceCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DiagnosticsServiceCreatorAndActivator));
        private readonly IocContainer _container;

        public DiagnosticsServiceCreatorAndActivator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        public void Create()
        {
            Log.Debug("Creating diagnose service");

            ITimerFactory timerFactory = _container.GetInstance<ITimerFactory>();
            // The container holds the only reference, so Activate and Dispose both look the
            // service up there.
            _container.RegisterStaticInstance<IDiagnosticsService>(new DiagnosticsService(new WindowsDiagnosticData(), timerFactory));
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
            Log.Debug("Activating diagnose service");

            _container.GetInstance<IDiagnosticsService>().Start();
        }

        public void Deactivate()
        {
            Log.Debug("Deactivating diagnose service");
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing diagnose service");

                IDiagnosticsService diagnosticsService;
                // TryGetInstance makes Dispose a no-op for the service when Create never ran or a
                // previous Dispose already unregistered it.
                if (_container.TryGetInstance(out diagnosticsService))
                {
                    _container.UnregisterEntries<IDiagnosticsService>();
                    diagnosticsService.Dispose();
                }
            }
        }
    }
}
