/*
 * Creates the business-level network service from the operating-system network interface and the
 * communication settings, then registers it. Activate reads the load cell bridge serial number and
 * passes it to the service's Activate, falling back to an empty string. Deactivate does nothing,
 * and the service is released only by Dispose, which unregisters and then disposes it.
 */
using System;

using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Network;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.OperatingSystemInterface;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;
using INetworkService = PRIRONOR.DaVinci.BusinessLogic.Network.INetworkService;


namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  [CreatorDependency(typeof(ICommunicationSettings))]
  [CreatorRegistration(typeof(INetworkService))]
  public class NetworkServiceCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
  {
    #region Fields

    private readonly IocContainer _container;
    private static readonly ILog Log = LogManager.GetLogger(typeof(NetworkServiceCreatorAndActivator));

    #endregion

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="NetworkServiceCreatorAndActivator"/> class.
    /// </summary>
    /// <param name="container">The <paramref name="container"/> is the dependency injection container.</param>
    public NetworkServiceCreatorAndActivator(IocContainer container)
    {
      _container = ParameterHelper.ThrowIfNull(container, "container");
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Creates the network service.
    /// </summary>
    public void Create()
    {
      Log.Debug("Creating network service");

      // Two INetworkService types are in scope, and the alias at the top makes the short name mean
      // the business-logic one, so the operating-system interface is written out in full; it comes
      // from OperatingSystemServicesLocator, not from the IoC container.
      PRIRONOR.Spectra.OperatingSystemInterface.INetworkService networkOperatingSystemInterface = OperatingSystemServicesLocator.Current.GetInstance<PRIRONOR.Spectra.OperatingSystemInterface.INetworkService>();
      ICommunicationSettings communicationSettings = _container.GetInstance<ICommunicationSettings>();

      var networkService = new NetworkService(networkOperatingSystemInterface, communicationSettings);
      _container.RegisterStaticInstance<INetworkService>(networkService);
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
        Log.Debug("Disposing network service");

        INetworkService networkService;
        if (_container.TryGetInstance(out networkService))
        {
          // Unregistered before disposal so the container does not hand out a disposed service.
          _container.UnregisterEntries<INetworkService>();
          networkService.Dispose();
        }
      }
    }

    #endregion

    #region ICreatorAndActivator implementation

    public void Activate(AsyncCallback callback)
    {
      ExecuteSyncActivate(Activate, callback);
    }

    private void Activate()
    {
      // Starts empty so the network service is still activated when the serial number cannot be
      // read.
      string bridgeSerialNumber = string.Empty;
      try
      {
        ILoadcellSettings loadcellSettings = _container.GetInstance<ILoadcellSettings>();
        // Null and empty both map to string.Empty, so the service never receives null; any
        // non-empty serial number is passed unchanged.
        bridgeSerialNumber = string.IsNullOrEmpty(loadcellSettings.BridgeSerialNumber) ? string.Empty : loadcellSettings.BridgeSerialNumber;
      }
      catch (SpectraOperationFailedException)
      {
        // Only SpectraOperationFailedException is absorbed as a warning; other exceptions from
        // resolving or reading the settings propagate out of Activate.
        Log.Warn("LoadcellSettings.BridgeSerialNumber failed. DefaultHostName not initialized.");
      }
      _container.GetInstance<INetworkService>().Activate(bridgeSerialNumber);
    }

    public void Deactivate()
    {
    }

    #endregion
  }
}
