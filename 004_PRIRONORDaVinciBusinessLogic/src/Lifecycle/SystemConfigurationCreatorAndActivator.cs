/*
 * Creates the system settings service from the dosing settings, RFID reader and pump services and
 * registers it as ISystemSettingsService. The instance is also kept in _systemSettingsService, and
 * Activate and Deactivate call it through that field, so Create must run before either of them.
 * Dispose removes the container entry only.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.Base.Extensions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.SystemConfiguration.SystemSettings;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    [CreatorRegistration(typeof (ISystemSettingsService))]
    [CreatorDependency(typeof (IModulesDosingSettings))]
    [CreatorDependency(typeof (IPumpService))]
    [CreatorDependency(typeof(IRfidReaderService))]
    public class SystemConfigurationCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = log4net.LogManager.GetLogger(typeof(SystemConfigurationCreatorAndActivator));

        private readonly Spectra.BaseFramework.Ioc.IocContainer _container;
        /// <summary>
        /// Assigned only in Create and null until then, so calling Activate or Deactivate before
        /// Create throws NullReferenceException.
        /// </summary>
        private ISystemSettingsService _systemSettingsService;

        public SystemConfigurationCreatorAndActivator(Spectra.BaseFramework.Ioc.IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        #region ICreatorAndActivator Members

        public void Create()
        {
            Log.Debug("Creating SystemConfiguration use case managers");

            // Each dependency is resolved by type and must already be registered, as the
            // CreatorDependency attributes on the class declare.
            var dosingSettingsService = _container.GetInstance<IModulesDosingSettings>();
            var rfidService = _container.GetInstance<IRfidReaderService>();
            var pumpService = _container.GetInstance<IPumpService>();
            _systemSettingsService = new SystemSettingsService(dosingSettingsService, rfidService, pumpService);
            _container.RegisterStaticInstance<ISystemSettingsService>(_systemSettingsService);
        }

        public void Activate(AsyncCallback callback)
        {
            ExecuteSyncActivate(Activate, callback);
        }

        private void Activate()
        {
            _systemSettingsService.Activate();
        }

        public void Deactivate()
        {
            _systemSettingsService.Deactivate();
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
                Log.Debug("Disposing SystemConfiguration use case managers");
                // Only the registration is removed; the service object is not disposed here.
                _container.UnregisterEntries<ISystemSettingsService>();
            }
        }
        #endregion
    }
 }
