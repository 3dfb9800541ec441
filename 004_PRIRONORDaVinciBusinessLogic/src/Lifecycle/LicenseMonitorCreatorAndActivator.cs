/*
 * Creates the license service and the license monitor, which also takes the application and the
 * system message service, then registers both in the container and activates the monitor at once.
 * Later Activate and Deactivate calls resolve the monitor from the container again. Dispose
 * unregisters and disposes the monitor, then removes the license service registration.
 */
using System;

using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.License;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;


namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  [CreatorDependency(typeof(IDaVinciApplication))]
  [CreatorRegistration(typeof(ILicenseService))]
  [CreatorRegistration(typeof(ILicenseMonitor))]
  [CreatorDependency(typeof(ISystemMessageService))]
  public class LicenseMonitorCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
  {
    #region Fields

    private readonly IocContainer _container;
    private static readonly ILog Log = LogManager.GetLogger(typeof(LicenseMonitorCreatorAndActivator));

    #endregion

    #region Construction

    public LicenseMonitorCreatorAndActivator(IocContainer container)
    {
      _container = ParameterHelper.ThrowIfNull(container, "container");
    }

    #endregion

    #region ICreator implementation

    public void Create()
    {
      Log.Debug("Creating license monitor");

      // The same LicenseService instance is registered and handed to the monitor, so container
      // users and the monitor share one object.
      var licenseService = new LicenseService();
      _container.RegisterStaticInstance<ILicenseService>(licenseService);

      var licenseMonitor = new LicenseMonitor(_container.GetInstance<IDaVinciApplication>(), licenseService, _container.GetInstance<ISystemMessageService>());
      _container.RegisterStaticInstance<ILicenseMonitor>(licenseMonitor);

      licenseMonitor.Activate();
    }

    #endregion

    #region IDisposable implementation

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion

    #region ICreatorAndActivator implementation

    public void Activate(AsyncCallback callback)
    {
      // Hands the private parameterless Activate below, together with the caller's callback, to
      // the base-class helper.
      ExecuteSyncActivate(Activate, callback);
    }

    private void Activate()
    {
      Log.Debug("Activating license monitor");

      _container.GetInstance<ILicenseMonitor>().Activate();
    }

    public void Deactivate()
    {
      Log.Debug("Deactivating license monitor");

      _container.GetInstance<ILicenseMonitor>().Deactivate();
    }

    #endregion

    #region private methods_

    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        Log.Debug("Disposing license monitor");

        ILicenseMonitor licenseMonitor;
        // The monitor is disposed only if it is still registered, and it is unregistered first so
        // the container no longer hands out an instance that is being disposed; the license
        // service registration is removed without disposing the service.
        if (_container.TryGetInstance(out licenseMonitor))
        {
          _container.UnregisterEntries<ILicenseMonitor>();
          licenseMonitor.Dispose();
        }

        _container.UnregisterEntries<ILicenseService>();
      }
    }

    #endregion
  }
}
