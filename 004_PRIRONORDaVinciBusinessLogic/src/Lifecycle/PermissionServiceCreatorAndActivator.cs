/*
 * Creates the permission service from the authenticated user provider, the authentication service
 * and the security settings, registers it in the container and drives its lifecycle. Create must
 * run before Activate and Deactivate, which both resolve the registered IPermissionService and
 * forward the call to it. Dispose removes the service from the container and disposes it if it
 * supports that.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  using System;

  using PRIRONOR.DaVinci.Base;
  using PRIRONOR.DaVinci.BusinessLogic.Utilities;
  using PRIRONOR.Spectra.BaseFramework;
  using PRIRONOR.Spectra.BaseFramework.Ioc;

  using log4net;

  using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

  /// <summary>
  /// Implements the a ICreatorAndActivator for the PermissionService.
  /// </summary>
  [CreatorDependency(typeof(IAuthenticatedUserProvider))]
  [CreatorDependency(typeof(IAuthenticationService))]
  [CreatorRegistration(typeof(IPermissionService))]
  [CreatorDependency(typeof(ISecuritySettings))]
  public class PermissionServiceCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
  {
    #region Static Fields

    /// <summary>
    /// The logger.
    /// </summary>
    private static readonly ILog Log = LogManager.GetLogger(typeof(PermissionServiceCreatorAndActivator));

    #endregion

    #region Fields

    /// <summary>
    /// The IOC container reference.
    /// </summary>
    private readonly IocContainer _container;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PermissionServiceCreatorAndActivator"/> class.
    /// </summary>
    public PermissionServiceCreatorAndActivator(IocContainer container)
    {
      // A null container throws here, before any lifecycle call can run.
      _container = ParameterHelper.ThrowIfNull(container, "container");
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Creates the service.
    /// </summary>
    public void Create()
    {
      Log.Debug("Creating permission services");
      var authenticationService = _container.GetInstance<IAuthenticationService>();
      var authenticatedUserProvider = _container.GetInstance<IAuthenticatedUserProvider>();
      var securitySettings = _container.GetInstance<ISecuritySettings>();

      // Registered as a static instance, so Activate, Deactivate and Dispose all reach this same
      // object.
      _container.RegisterStaticInstance<IPermissionService>(new PermissionService(authenticatedUserProvider, authenticationService, securitySettings));
    }

    /// <summary>
    /// Disposes the instance.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);

      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Activates the instance.
    /// </summary>
    /// <param name="callback">The callback.</param>
    public void Activate(AsyncCallback callback)
    {
      // Passes the private Activate to ExecuteSyncActivate from CreatorAndActivatorBase together
      // with the callback.
      ExecuteSyncActivate(this.Activate, callback);
    }

    /// <summary>
    /// Activates the instance.
    /// </summary>
    private void Activate()
    {
      Log.Debug("Activating permission services");
      var permissionService = _container.GetInstance<IPermissionService>();
      permissionService.Activate();
    }

    /// <summary>
    /// Deactivates the instance.
    /// </summary>
    public void Deactivate()
    {
      Log.Debug("Deactivating infrastructure services");
      var permissionService = _container.GetInstance<IPermissionService>();
      // Deactivate keeps the service registered; only Dispose takes it out of the container, so
      // Activate can resolve it again after a Deactivate.
      permissionService.Deactivate();
    }

    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        Log.Debug("Disposing permission services");
        IPermissionService permissionService;
        // Runs only when the container yields a service, so calling Dispose when nothing is
        // registered does nothing.
        if (_container.TryGetInstance(out permissionService))
        {
          // The entry is removed first. The object is then disposed only if it implements
          // IDisposable; otherwise the cast yields null and WhenNotNull skips the call.
          _container.UnregisterEntries<IPermissionService>();
          (permissionService as IDisposable).WhenNotNull(x => x.Dispose());
        }
      }
    }
    #endregion
  }
}
