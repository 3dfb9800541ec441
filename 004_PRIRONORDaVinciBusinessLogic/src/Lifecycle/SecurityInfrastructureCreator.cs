/*
 * Creates one Aes256EncryptionService during startup and registers it as the container's
 * IEncryptionService, then removes that entry again on Dispose; there is no activation step.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  using System;

  using log4net;

  using PRIRONOR.DaVinci.Base.Encryption;
  using PRIRONOR.Spectra.BaseFramework;
  using PRIRONOR.Spectra.BaseFramework.Ioc;

  [CreatorRegistration(typeof(IEncryptionService))]
  public class SecurityInfrastructureCreator : ICreator
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(SecurityInfrastructureCreator));

    private readonly IocContainer _container;

    public SecurityInfrastructureCreator(IocContainer container)
    {
      _container = container.ThrowIfNull("container");
    }

    public void Create()
    {
      Log.Debug("Creating security infrastructure");

      var encryptionService = new Aes256EncryptionService();
      // One instance is created and registered here, so every later resolver of IEncryptionService
      // gets this same object.
      _container.RegisterStaticInstance<IEncryptionService>(encryptionService);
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
        Log.Debug("Disposing security infrastructure");

        // The encryption service itself is only unregistered here, not disposed.
        _container.UnregisterEntries<IEncryptionService>();
      }
    }
  }
}
