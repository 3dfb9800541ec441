/*
 * Registers a ToleranceProfileService at creation. At activation it ensures the service's default
 * data exists, but only when the serial RPC device keyed "DlcDevice" is not disabled. Deactivation
 * only logs. Dispose removes the registration and disposes the service if one is found.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.Base.Extensions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    [CreatorRegistration(typeof(IToleranceProfileService))]

    public class ToleranceProfileServiceCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = log4net.LogManager.GetLogger(typeof(ToleranceProfileServiceCreatorAndActivator));
        private readonly Spectra.BaseFramework.Ioc.IocContainer _container;

        public ToleranceProfileServiceCreatorAndActivator(Spectra.BaseFramework.Ioc.IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        #region ICreatorAndActivator Members

        public void Create()
        {
            Log.Debug("Creating tolerance profile service");
            _container.RegisterStaticInstance<IToleranceProfileService>(new ToleranceProfileService());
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
            Log.Debug("Activating tolerance profile service");

            // The device is resolved at activation time, not at creation, so it must be registered
            // under the key "DlcDevice" by then.
            var dlcDevice = _container.GetInstance<ISerialRpcDevice>("DlcDevice");

            // With the device disabled, activation leaves the profile data untouched.
            if (!dlcDevice.Disabled)
            {
                // EnsureDefaultData is called through the concrete type, so the cast requires the
                // registered instance to be a ToleranceProfileService. Any other implementation
                // would make it throw InvalidCastException.
                var defaultProfile = (ToleranceProfileService)_container.GetInstance<IToleranceProfileService>();
                defaultProfile.EnsureDefaultData();
            }
        }

        public void Deactivate()
        {
            Log.Debug("Deactivating tolerance profile service");
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing tolerance profile service");

                IToleranceProfileService profileService;

                // If the entry is present, it is unregistered first and the service is then
                // disposed. If it is absent, only the log line is written.
                if (_container.TryGetInstance(out profileService))
                {
                    _container.UnregisterEntries<IToleranceProfileService>();
                    profileService.Dispose();
                }
            }
        }
        #endregion
    }
}
