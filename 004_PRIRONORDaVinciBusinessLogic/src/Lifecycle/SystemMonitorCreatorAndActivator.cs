/*
 * Builds the system monitor from the system message service, the diagnostics service and the
 * business worker, registers it as ISystemMonitor, and forwards activation and deactivation to it.
 * The monitor is kept in _systemMonitor, so Create must run before Activate, Deactivate or Dispose
 * have anything to act on. Dispose removes the registration, then disposes the monitor.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.Base.Extensions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Diagnostics;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    [CreatorDependency(typeof(IDiagnosticsService))]
    [CreatorDependency(typeof(ISystemMessageService))]
    [CreatorRegistration(typeof(ISystemMonitor))]
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    public class SystemMonitorCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = log4net.LogManager.GetLogger(typeof(SystemMonitorCreatorAndActivator));

        private readonly Spectra.BaseFramework.Ioc.IocContainer _container;
        /// <summary>
        /// Held as the concrete SystemMonitor type and null until Create runs.
        /// </summary>
        private SystemMonitor _systemMonitor;

        public SystemMonitorCreatorAndActivator(Spectra.BaseFramework.Ioc.IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        #region ICreatorAndActivator Members

        public void Create()
        {
            Log.Debug("Creating system message service");

            var worker = _container.GetInstance<IWorker>("BusinessWorker");
            var diagnosticsService = _container.GetInstance<IDiagnosticsService>();
            var systemMessageService = _container.GetInstance<ISystemMessageService>();

            // The worker passed here is the shared one registered under "BusinessWorker", the same
            // key the dependency attribute declares.
            _systemMonitor = new SystemMonitor(systemMessageService, diagnosticsService, worker);
            _container.RegisterStaticInstance<ISystemMonitor>(_systemMonitor);
        }

        public void Activate(AsyncCallback callback)
        {
            ExecuteSyncActivate(Activate, callback);
        }

        private void Activate()
        {
            _systemMonitor.Activate();
        }

        public void Deactivate()
        {
            _systemMonitor.Deactivate();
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
                Log.Debug("Disposing system monitor");

                // When Create never ran, the null check skips unregistering and disposing.
                // Otherwise the entry is removed first, so a later container lookup cannot return
                // the disposed monitor.
                if (_systemMonitor != null)
                {
                    _container.UnregisterEntries<ISystemMonitor>();
                    _systemMonitor.Dispose();
                }
            }
        }
        #endregion
    }
 }
