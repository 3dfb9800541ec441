using System;
using System.IO;
using log4net;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.BusinessLogic.Communication.FileService;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Configuration
{
    /// <summary>
    /// Keeps the web service's pfx certificate as one file in the crypto store directory and
    /// validates pfx files through the pfx wrapper.
    /// </summary>
    public class CertificateService : ICertificateService
    {
        private const string PfxFileName = "WebService.pfx";

        private static readonly ILog Log = LogManager.GetLogger(typeof(CertificateService));

        private readonly IFileService _fileService;
        private readonly IFileSystem _fileSystem;
        private readonly ICryptoPfxNativeMethodsWrapper _pfxWrapper;

        public CertificateService(IFileService fileService, IFileSystem fileSystem, ICryptoPfxNativeMethodsWrapper pfxWrapper)
        {
            _fileService = fileService;
            _fileSystem = fileSystem;
            _pfxWrapper = pfxWrapper;
        }

        private string StoredPfxFilePath
        {
            get { return Path.Combine(_fileSystem.Catalog.CryptoStoreDirectory, PfxFileName); }
        }

        public bool StorePfxFile(string pfxFileAbsolutePath)
        {
            try
            {
                var content = _fileService.Open(pfxFileAbsolutePath);
                if (!_fileSystem.Directory.Exists(_fileSystem.Catalog.CryptoStoreDirectory))
                {
                    _fileSystem.Directory.CreateDirectory(_fileSystem.Catalog.CryptoStoreDirectory);
                }

                _fileService.Save(StoredPfxFilePath, content);
                return true;
            }
            catch (SpectraOperationFailedException ex)
            {
                Log.Error("Could not store the pfx file.", ex);
                return false;
            }
        }

        public byte[] GetPfxFileContent()
        {
            return _fileService.FileExists(StoredPfxFilePath) ? _fileService.Open(StoredPfxFilePath) : new byte[0];
        }

        public bool DeletePfxFile()
        {
            if (!_fileService.FileExists(StoredPfxFilePath))
            {
                return false;
            }

            _fileService.DeleteFile(StoredPfxFilePath);
            return true;
        }

        public bool ValidatePfx(string pfxFileAbsolutePath)
        {
            byte[] content;
            return TryOpen(pfxFileAbsolutePath, out content) && _pfxWrapper.ValidatePfx(content);
        }

        public CertificatePasswordValidation ValidatePfxPassword(string pfxFileAbsolutePath, string password)
        {
            byte[] content;
            return TryOpen(pfxFileAbsolutePath, out content)
                ? _pfxWrapper.ValidatePfxPassword(content, password)
                : CertificatePasswordValidation.Error;
        }

        private bool TryOpen(string absoluteFilePath, out byte[] content)
        {
            try
            {
                content = _fileService.Open(absoluteFilePath);
                return true;
            }
            catch (SpectraOperationFailedException ex)
            {
                Log.Error("Could not read the pfx file.", ex);
                content = null;
                return false;
            }
        }
    }
}
