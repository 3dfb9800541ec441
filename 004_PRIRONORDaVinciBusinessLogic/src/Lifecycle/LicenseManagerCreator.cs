/*
 * Builds one license manager and registers it in the IoC container under both ILicenseManager and
 * ILicenseCheck, so both contracts resolve to the same object. The master-key flag is read once
 * from the mock settings when Create runs. The bridge serial number is instead given as a callback
 * that the license manager can call later. Dispose removes the ILicenseManager registrations.
 */
using System;

using log4net;
using PRIRONOR.DaVinci.BusinessLogic.License;
using PRIRONOR.DaVinci.BusinessLogic.License.Lri;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Mocks;
using PRIRONOR.DaVinci.Devices.Settings;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Exceptions;


namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  [CreatorRegistration(typeof(ILicenseManager))]
  [CreatorRegistration(typeof(ILicenseCheck))]
  [CreatorDependency(typeof(IMockSettings))]
  [CreatorDependency(typeof(ILicenseSettings))]
  public class LicenseManagerCreator : ICreator
  {
    #region Fields

    private readonly IocContainer _container;
    private static readonly ILog Log = LogManager.GetLogger(typeof(LicenseManagerCreator));

    #endregion

    #region Construction

    public LicenseManagerCreator(IocContainer container)
    {
      _container = ParameterHelper.ThrowIfNull(container, "container");
    }

    #endregion

    #region ICreator implementation

    public void Create()
    {
      Log.Debug("Creating license manager");

      var mockSettings = _container.GetInstance<IMockSettings>();
      // A missing mock-settings instance counts as inactive: null gives false, and only a
      // registered instance whose IsMasterLicenseKeyActive is true gives true.
      bool isMasterLicenceKeyActive = mockSettings != null && mockSettings.IsMasterLicenseKeyActive;

      // GetBridgeSerialNumber is passed as a method group, not as its result, so the lookup runs
      // each time the license manager calls it, and ILoadcellSettings need not be registered when
      // Create runs.
      var theLicenseManager = new LicenseManager(new LriFactory(), _container.GetInstance<ILicenseSettings>(), GetBridgeSerialNumber, isMasterLicenceKeyActive);

      _container.RegisterStaticInstance<ILicenseManager>(theLicenseManager);
      _container.RegisterStaticInstance<ILicenseCheck>(theLicenseManager);
    }

    #endregion

    #region private methods

    /// <summary>
    /// Returns the load cell bridge serial number, or null when ILoadcellSettings is not registered
    /// or reading it throws SpectraOperationFailedException; both cases are logged as warnings
    /// instead of propagating, while other exception types are not caught.
    /// </summary>
    private string GetBridgeSerialNumber()
    {
      try
      {
        ILoadcellSettings loadcellSettings;
        if (_container.TryGetInstance<ILoadcellSettings>(out loadcellSettings))
        {
          return loadcellSettings.BridgeSerialNumber;
        }
        else
        {
          Log.Warn("GetBridgeSerialNumber called without registerd ILoadcellSettings.");
        }
      }
      catch (SpectraOperationFailedException ex)
      {
        Log.Warn("BridgeSerialNumber not available.", ex);
      }

      return null;
    }

    #endregion

    #region IDisposable implementation

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        Log.Debug("Disposing license manager");

        _container.UnregisterEntries<ILicenseManager>();
      }
    }

    #endregion
  }
}
