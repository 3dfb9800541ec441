/*
 * Builds the alibi memory service from the container's IAlibiMemory and ties its lifetime to the
 * container. Create must run first, because it registers the IAlibiMemoryService instance that
 * Activate later resolves and activates. Dispose takes that instance back out of the container and
 * disposes it. Activation runs synchronously, but its outcome is reported through the async
 * callback, so callers see success or failure the same way as for other activators.
 */
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.Devices.AlibiMemory;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  using System;

  using PRIRONOR.DaVinci.Base;
  using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
  using PRIRONOR.DaVinci.Devices.AlibiMemory;
  using PRIRONOR.Spectra.BaseFramework;
  using PRIRONOR.Spectra.BaseFramework.Ioc;

  using log4net;

  /// <summary>
  ///   Implements a ICreatorAndActivator for the AlibiMemoryService.
  /// </summary>
  [CreatorDependency(typeof(IAlibiMemory))]
  [CreatorRegistration(typeof(IAlibiMemoryService))]
  internal class AlibiMemoryServiceCreatorAndActivator : ICreatorAndActivator
  {
    #region Static Fields

    /// <summary>
    ///   The logger.
    /// </summary>
    private static readonly ILog Log = LogManager.GetLogger(typeof(AlibiMemoryServiceCreatorAndActivator));

    #endregion

    #region Fields

    /// <summary>
    ///   The IOC container reference.
    /// </summary>
    private readonly IocContainer _container;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    ///   Initializes a new instance of the <see cref="AlibiMemoryServiceCreatorAndActivator" /> class.
    /// </summary>
    internal AlibiMemoryServiceCreatorAndActivator(IocContainer container)
    {
      // A null container throws here, so every later member can use _container without further
      // checks.
      _container = ParameterHelper.ThrowIfNull(container, "container");
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    ///   Creates the service.
    /// </summary>
    public void Create()
    {
      Log.Debug("Creating alibi memory service");

      var alibiMemory = _container.GetInstance<IAlibiMemory>();
      // Registered as a static instance, so every later lookup of IAlibiMemoryService, including
      // the one in Activate below, gets this one object.
      _container.RegisterStaticInstance<IAlibiMemoryService>(new AlibiMemoryService(alibiMemory));
    }

    /// <summary>
    ///   Disposes the instance.
    /// </summary>
    public void Dispose()
    {
      // Dispose(bool) acts only when disposing is true, which this public method always passes.
      this.Dispose(true);

      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        Log.Debug("Disposing alibi service service");
        IAlibiMemoryService alibiMemoryService;
        // Runs only when the container yields a service, so calling Dispose when nothing is
        // registered does nothing; the entry is removed from the container before the service
        // itself is disposed.
        if (_container.TryGetInstance(out alibiMemoryService))
        {
          _container.UnregisterEntries<IAlibiMemoryService>();
          alibiMemoryService.Dispose();
        }
      }
    }

    public void Activate(PRIRONOR.DaVinci.Base.Threading.AsyncCallback callback)
    {
      ExecuteSyncActivate(this.Activate, callback);
    }

    /// <summary>
    /// Nothing is undone here; the service is released only in Dispose.
    /// </summary>
    public void Deactivate()
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    private static void ExecuteSyncActivate(Action activate, PRIRONOR.DaVinci.Base.Threading.AsyncCallback callback)
    {
      // Any exception from the activation step is caught and handed to the callback as a fault
      // instead of propagating to the caller; on success the callback is told the activation
      // completed.
      try
      {
        activate();
        PRIRONOR.DaVinci.Base.Threading.AsyncResult.NotifyCompleted(callback);
      }
      catch (Exception exception)
      {
        PRIRONOR.DaVinci.Base.Threading.AsyncResult.NotifyFaulted(callback, exception);
      }
    }

    #endregion

    #region Methods

    private void Activate()
    {
      var alibiMemoryService = _container.GetInstance<IAlibiMemoryService>();
      alibiMemoryService.Activate();
    }

    #endregion
  }
}
