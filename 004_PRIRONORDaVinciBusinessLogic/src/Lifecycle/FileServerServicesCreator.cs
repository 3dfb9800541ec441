/*
 * Registers three file server services in the container: a network connection factory, a
 * credential storage service that keeps encrypted credentials in a file on the internal SD card,
 * and a certificate service. They rely on the business worker, the file system and the encryption
 * service already being registered. ExporterCreator later resolves the credential storage for its
 * file exporter. Dispose only removes the registrations, in reverse order.
 */
using System.IO;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Encryption;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer;
using PRIRONOR.DaVinci.BusinessLogic.Communication.FileService;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Configuration;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Creates and activates file server services.
    /// </summary>
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    [CreatorRegistration(typeof(INetworkConnectionFactory))]
    [CreatorDependency(typeof(IFileSystem))]
    [CreatorRegistration(typeof(ICredentialStorageService))]
    [CreatorDependency(typeof(IEncryptionService))]
    [CreatorRegistration(typeof(ICertificateService))]
    public class FileServerServicesCreator : ICreator
    {
        /// <summary>
        /// Shared logger for this creator's lifecycle messages.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(FileServerServicesCreator));

        /// <summary>
        /// Holds the dependencies and receives the registrations.
        /// </summary>
        private readonly IocContainer _container;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileServerServicesCreator" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public FileServerServicesCreator(IocContainer container)
        {
            // A null container fails at construction.
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        /// <summary>
        /// Creates the file server service.
        /// </summary>
        public void Create()
        {
            Log.Debug("Creating file server services");

            // Encryption service.
            var encryptionService = _container.GetInstance<IEncryptionService>();
            // The business worker is used only by the network connection factory.
            var worker = _container.GetInstance<IWorker>("BusinessWorker");
            var fileSystem = _container.GetInstance<IFileSystem>();

            // NetworkConnection factory
            _container.RegisterStaticInstance<INetworkConnectionFactory>(new NetworkConnectionFactory(worker, fileSystem));

            // CredentialStorageService
            var fileSystem2 = _container.GetInstance<IFileSystem>();
            // Combines the encryption service with a password store whose file is fs.dat in a
            // CurrentPersistency directory under the catalog's internal SD card root. Path.Combine
            // joins the root and CurrentPersistency with a separator. The root comes from
            // fileSystem2, while the store itself gets fileSystem; both are resolved the same way
            // from the container.
            var credentialStorageService = new FileServerCredentialStorageService(
                encryptionService,
                new FileSystemPasswordStorageService(Path.Combine(fileSystem2.Catalog.InternalSdCardRoot, "CurrentPersistency"), "fs.dat", fileSystem));
            _container.RegisterStaticInstance<ICredentialStorageService>(credentialStorageService);

            // The certificate service gets its own FileService, the file system and a wrapper
            // around native PFX crypto methods.
            _container.RegisterStaticInstance<ICertificateService>(
                new CertificateService(
                    new FileService(),
                    fileSystem2,
                    new CryptoPfxNativeMethodsWrapper()));
        }

        /// <summary>
        /// Performs application tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Only the managed path is used.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing file server services");

                // Registrations are removed in reverse of their order in Create; none of these
                // services is disposed here.
                _container.UnregisterEntries<ICertificateService>();
                _container.UnregisterEntries<ICredentialStorageService>();
                _container.UnregisterEntries<INetworkConnectionFactory>();
            }
        }
    }
}
