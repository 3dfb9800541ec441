/*
 * Registers a new Localization object as the ILocalization instance in Create and removes that
 * registration when the creator is disposed, without disposing the localization object itself.
 */
using System;

using log4net;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;


namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  [CreatorRegistration(typeof(ILocalization))]
  public class LocalizationManagerCreator : ICreator
  {
    #region Fields

    private readonly IocContainer _container;
    private static readonly ILog Log = LogManager.GetLogger(typeof(LocalizationManagerCreator));

    #endregion

    #region Construction

    public LocalizationManagerCreator(IocContainer container)
    {
      _container = ParameterHelper.ThrowIfNull(container, "container");
    }

    #endregion

    #region ICreator implementation

    public void Create()
    {
      Log.Debug("Creating localization manager");

      _container.RegisterStaticInstance<ILocalization>(new PRIRONOR.DaVinci.Base.Localization.Localization());
    }

    #endregion

    #region IDisposable implementation

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Work happens only on the managed path where disposing is true; the class has no finalizer,
    /// so the public Dispose is the only caller.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        Log.Debug("Disposing localization manager");

        _container.UnregisterEntries<ILocalization>();
      }
    }

    #endregion
  }
}
