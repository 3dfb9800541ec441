using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater
{
    /// <summary>
    /// A Firmware packaage, as it is stored on the terminal.
    /// </summary>
    public class ProductSoftwarePackage
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ProductSoftwarePackage));

        internal static readonly string NewPackageDirectory = Path.Combine(FileSystem.Catalog.TempDirectory, "NewPackage");
        internal static readonly string CurrentPackageDirectory = Path.Combine(FileSystem.Catalog.InternalSdCardRoot, "CurrentPackage");
        internal static readonly string PreviousPackageDirectory = Path.Combine(FileSystem.Catalog.InternalSdCardRoot, "PreviousPackage");

        internal static readonly string TerminalOperatingSystemExtractionDirectory = Path.Combine(FileSystem.Catalog.TempDirectory, "TerminalOperatingSystem");
        internal static readonly string OptionalComponentsExtractionDirectory = Path.Combine(FileSystem.Catalog.TempDirectory, "OptionalComponents");
        internal static readonly string UpdaterExtractionDirectory = Path.Combine(FileSystem.Catalog.InternalSdCardRoot, "Installer");
        internal static readonly string PublicKeyInstallationDirectory = FileSystem.Catalog.CryptoStoreDirectory;

        private static readonly string LogoExtractionDirectory = Path.Combine(FileSystem.Catalog.TempDirectory, "Logo");
        private static readonly string InfoExtractionDirectory = Path.Combine(FileSystem.Catalog.TempDirectory, "ProductSoftwareInfo");

        private const string PackageDirectory = @"Package\";
        private const string UpdaterDirectory = @"Installer\";
        private const string TerminalApplicationDirectory = @"Data\TerminalApplication\";
        private const string OptionalComponentsDirectory = @"Data\OptionalComponents\";
        private const string PublicKeyDirectory = @"Data\PublicKey\";
        private const string DeviceSoftwareDirectory = @"Data\DeviceSoftware\";

        internal ProductSoftwarePackage(string fileLocation, string fileName, bool isExtracted)
        {
            FileName = fileName;
            FileLocation = fileLocation;
            IsExtracted = isExtracted;
        }

        // A copy is created using MemberwiseCopy and therefore we don't need an extra constructor
        private ProductSoftwarePackage()
        {
        }

        /// <summary>
        /// Occurs when analysis of the product software package is finished.
        /// </summary>
        public event EventHandler AnalysisFinished;

        /// <summary>
        /// Occurs when the progress of the extraction of the product software package changes.
        /// </summary>
        public event EventHandler<ProgressEventArgs> ExtractionProgress;

        /// <summary>
        /// Gets the name of the product software package file.
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Gets the name of the signature file.
        /// </summary>
        public string SignatureFileName
        {
            get
            {
                if (!IsExtracted)
                {
                    return String.Empty;
                }
                return FileName + ".sig";
            }
        }

        /// <summary>
        /// Gets the location of the product software package file within the file system.
        /// </summary>
        public string FileLocation { get; private set; }

        /// <summary>
        /// Gets the path of the product software package file.
        /// </summary>
        public string FilePath
        {
            get
            {
                return Path.Combine(FileLocation, FileName);
            }
        }

        /// <summary>
        /// Gets information about the product software package.
        /// </summary>
        public ProductSoftwareInfo Info { get; private set; }

        /// <summary>
        /// Indicates whether the product is extracted from the product software package file.
        /// </summary>
        public bool IsExtracted { get; private set; }

        /// <summary>
        /// Returns the list of optional components which belong to this platform and display size.
        /// </summary>
        public IList<string> OptionalComponentsForCurrentTerminal
        {
            get
            {
                var optionalComponents = Info.OptionalComponents.ToList();

                optionalComponents = FirmwareUpdateFlagsCommon.HasSmallDisplay
                    ? optionalComponents.Where(oc => !oc.Contains("_7_0")).ToList()
                    : optionalComponents.Where(oc => !oc.Contains("_4_3")).ToList();

                optionalComponents = FirmwareUpdateFlagsCommon.HasNoDoorHardKeys
                    ? optionalComponents.Where(oc => !oc.Contains("_Door")).ToList()
                    : optionalComponents.Where(oc => !oc.Contains("_NoDoor")).ToList();

                return optionalComponents;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Used by updater")]
        internal static void CleanupTemporaryFiles()
        {
            DirectoryHelper.DeleteRecursive(InfoExtractionDirectory);
            DirectoryHelper.DeleteRecursive(LogoExtractionDirectory);
            DirectoryHelper.DeleteRecursive(TerminalOperatingSystemExtractionDirectory);
            DirectoryHelper.DeleteRecursive(OptionalComponentsExtractionDirectory);
        }

        /// <summary>
        /// Analyzes the product software package file.
        /// </summary>
        internal void Analyze()
        {
            string infoFilePath = ExtractInfoFile();
            if (String.IsNullOrEmpty(infoFilePath))
            {
                return;
            }

            Info = ProductSoftwareInfo.CreateFromFile(infoFilePath);
            OnAnalysisFinished();
        }

        private static IFileSystem FileSystem
        {
            get
            {
                return ServiceLocator.Default.GetInstance<IFileSystem>();
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Used by terminal application")]
        internal ProductSoftwarePackage CopyToDirectory(string targetDirectory)
        {
            var copy = (ProductSoftwarePackage)MemberwiseClone();
            copy.FileLocation = targetDirectory;
            FileSystem.File.Copy(FilePath, Path.Combine(targetDirectory, FileName), true);

            if (IsExtracted)
            {
                FileSystem.File.Copy(Path.Combine(FileLocation, SignatureFileName), Path.Combine(targetDirectory, SignatureFileName), true);
            }

            return copy;
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Used by updater")]
        internal void MoveToDirectory(string targetDirectory)
        {
            FileSystem.File.Move(FilePath, Path.Combine(targetDirectory, FileName));

            if (IsExtracted)
            {
                FileSystem.File.Move(Path.Combine(FileLocation, SignatureFileName), Path.Combine(targetDirectory, SignatureFileName));
            }

            FileLocation = targetDirectory;
        }

        /// <summary>
        /// Validates the product software package file.
        /// </summary>
        /// <returns>
        /// true, if the product software package file is valid (e.g. signature OK); otherwise false.
        /// </returns>
        internal bool Validate()
        {
            if (!IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            var cryptographyService = OperatingSystemServicesLocator.Current.GetInstance<ICryptographyService>();
            var securityStatus = cryptographyService.AnalyzeSecurityStatus(CryptoStoreType.public_store);
            if (securityStatus == SecurityStatus.Disabled || securityStatus == SecurityStatus.None)
            {
                Log.InfoFormat("No validation: securityStatus={0}", securityStatus);
                return true;
            }

            if (securityStatus == SecurityStatus.Corrupt)
            {
                Log.Error("Validation error: Cryptography status is corrupt");
                return false;
            }

            var cryptographySession = cryptographyService.OpenSession(CryptoStoreType.public_store);

            if (cryptographySession == null)
            {
                Log.Error("Validation error: Cryptography session can't be created");
                return false;
            }

            if (!cryptographySession.AssignDefaultPublicKey())
            {
                Log.Error("Cryptography session can't assign default public key");
            }

            var verifyResult = cryptographySession.VerifySignature(FilePath);
            if (verifyResult != VerifySignatureResult.success)
            {
                Log.ErrorFormat("Validation failed: {0}", verifyResult);
                return false;
            }

            return true;
        }

        internal string ExtractInfoFile()
        {
            DirectoryHelper.CreateEmptyDirectory(InfoExtractionDirectory);
            using (var packageFile = Ionic.Zip.ZipFile.Read(FilePath))
            {
                packageFile.FlattenFoldersOnExtract = true;
                var productSoftwareInfoZipEntry = packageFile["ProductSoftwareInfo.xml"]; // hardcoded file name to avoid static double validations
                if (productSoftwareInfoZipEntry == null)
                {
                    throw new FileNotFoundException(StringHelper.Format("The file {0} is not found in {1}", "ProductSoftwareInfo.xml", FilePath));
                }

                productSoftwareInfoZipEntry.Extract(InfoExtractionDirectory);
            }

            string outputFilePath = Path.Combine(InfoExtractionDirectory, "ProductSoftwareInfo.xml");
            return FileSystem.File.Exists(outputFilePath) ? outputFilePath : null;
        }

        /// <summary>
        /// Extracts the product software package file into the directory of the new product software package (<see cref="NewPackageDirectory"/>).
        /// </summary>
        /// <returns>
        /// The product software package.
        /// </returns>
        internal ProductSoftwarePackage ExtractToNewPackageDirectory()
        {
            if (IsExtracted)
            {
                throw new InvalidOperationException("Package is already extracted");
            }

            DirectoryHelper.CreateEmptyDirectory(NewPackageDirectory);
            ExtractDirectory(FilePath, PackageDirectory, NewPackageDirectory, true);
            return new ProductSoftwarePackage(NewPackageDirectory, FileName, true);
        }

        /// <summary>
        /// Extracts the updater into the package directory of the updater (<see cref="UpdaterExtractionDirectory"/>).
        /// </summary>
        internal void ExtractUpdater()
        {
            if (!IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            DirectoryHelper.CreateEmptyDirectory(UpdaterExtractionDirectory);
            ExtractDirectory(FilePath, UpdaterDirectory, UpdaterExtractionDirectory, true);
        }

        /// <summary>
        /// Extracts the boot loader from the product software package file into the extraction directory (<see cref="TerminalOperatingSystemExtractionDirectory"/>).
        /// </summary>
        /// <returns>The file path of the extracted boot loader-file.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Used by updater")]
        internal string ExtractTerminalBootloader()
        {
            if (!IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            DirectoryHelper.CreateDirectory(TerminalOperatingSystemExtractionDirectory);
            return ExtractFile(FilePath, "EBOOTNAND.nb0", TerminalOperatingSystemExtractionDirectory);
        }

        /// <summary>
        /// Extracts the boot loader configuration from the product software package file into the extraction directory (<see cref="TerminalOperatingSystemExtractionDirectory"/>).
        /// </summary>
        /// <returns>The file path of the extracted boot loader configuration file.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Used by updater")]
        internal string ExtractTerminalBootloaderConfiguration()
        {
            if (!IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            DirectoryHelper.CreateDirectory(TerminalOperatingSystemExtractionDirectory);
            var fileName = FirmwareUpdateFlagsCommon.HasSmallDisplay ? "ebootnand_4_3.ecb" : "ebootnand_7_0.ecb";
            return ExtractFile(FilePath, fileName, TerminalOperatingSystemExtractionDirectory);
        }

        /// <summary>
        /// Extracts the terminal operating system from the product software package file into the extraction directory (<see cref="TerminalOperatingSystemExtractionDirectory"/>).
        /// </summary>
        /// <returns>The file path of the extracted terminal operating system-file.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Used by updater")]
        internal string ExtractTerminalOperatingSystem()
        {
            if (!IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            DirectoryHelper.CreateDirectory(TerminalOperatingSystemExtractionDirectory);
            return ExtractFile(FilePath, "nk.nb0", TerminalOperatingSystemExtractionDirectory);
        }

        /// <summary>
        /// Extracts an optional component into the extraction directory (<see cref="OptionalComponentsExtractionDirectory"/>).
        /// </summary>
        /// <param name="optionalComponentName">The name of the optional component.</param>
        /// <returns>The directory, where the optional components got extracted to</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Used by updater")]
        internal string ExtractOptionalComponent(string optionalComponentName)
        {
            if (!IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            string dataOptionalComponentsDirectory = OptionalComponentsDirectory + optionalComponentName + "\\";
            string outputDirectory = Path.Combine(OptionalComponentsExtractionDirectory, optionalComponentName);
            DirectoryHelper.CreateEmptyDirectory(outputDirectory);
            ExtractDirectory(FilePath, dataOptionalComponentsDirectory, outputDirectory, false);
            return outputDirectory;
        }

        /// <summary>
        /// Extracts the terminal application from the product software package file into the specified directory.
        /// </summary>
        /// <param name="applicationDirectory">The terminal application directory.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Used by updater")]
        internal void ExtractApplication(string applicationDirectory)
        {
            if (!IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            DirectoryHelper.CreateEmptyDirectory(applicationDirectory);
            ExtractDirectory(FilePath, TerminalApplicationDirectory, applicationDirectory, true);
        }

        /// <summary>
        /// Extracts the device software from the product software package file into the specified directory.
        /// </summary>
        /// <param name="deviceSoftwareDirectory">The directory to extract the device software to.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Used by updater")]
        internal void ExtractDeviceSoftware(string deviceSoftwareDirectory)
        {
            if (!IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            DirectoryHelper.CreateEmptyDirectory(deviceSoftwareDirectory);
            ExtractDirectory(FilePath, DeviceSoftwareDirectory, deviceSoftwareDirectory, true);
        }

        /// <summary>
        /// Extracts the boot logo from the product software package file into the extraction directory (<see cref="LogoExtractionDirectory"/>).
        /// </summary>
        /// <returns>The file path of the extracted boot logo-file.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Used by updater")]
        internal string ExtractBootLogo()
        {
            if (!IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            DirectoryHelper.CreateDirectory(LogoExtractionDirectory);
            var fileName = FirmwareUpdateFlagsCommon.HasSmallDisplay ? "BootLogo_4_3.bmp" : "BootLogo_7_0.bmp";
            return ExtractFile(FilePath, fileName, LogoExtractionDirectory);
        }

        /// <summary>
        /// Extracts the startup logo from the product software package file into the extraction directory (<see cref="LogoExtractionDirectory"/>).
        /// </summary>
        /// <returns>The file path of the extracted startup logo-file.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Used by updater")]
        internal string ExtractStartupLogo()
        {
            if (!IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            DirectoryHelper.CreateDirectory(LogoExtractionDirectory);
            var fileName = FirmwareUpdateFlagsCommon.HasSmallDisplay ? "StartupLogo_4_3.png" : "StartupLogo_7_0.png";
            return ExtractFile(FilePath, fileName, LogoExtractionDirectory);
        }

        /// <summary>
        /// Extracts public key files from the product software package file into the extraction directory (<see cref="PublicKeyInstallationDirectory"/>).
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Used by updater")]
        internal void InstallPublicKey()
        {
            if (!IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            Log.Debug("Creating empty public key directory...");
            DirectoryHelper.CreateEmptyDirectory(PublicKeyInstallationDirectory);

            Log.Debug("Extracting public key into directory...");
            ExtractDirectory(FilePath, PublicKeyDirectory, PublicKeyInstallationDirectory, true);
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Used by updater")]
        private static string ExtractFile(string packageFile, string fileName, string outputDirectory)
        {
            // Stays empty if the file is not found in the package.
            var extractedFile = string.Empty;

            using (var file = Ionic.Zip.ZipFile.Read(packageFile))
            {
                file.FlattenFoldersOnExtract = true;
                var zipEntry = file.Entries.FirstOrDefault(e => e.FileName.Contains(fileName));
                if (zipEntry != null)
                {
                    extractedFile = Path.Combine(outputDirectory, fileName);

                    // On MTC terminals some files will stay in ReadOnly mode. In a later extraction, this might yield to a UnauthorizedAccessException from DotNetZip (V1.9)
                    var tempFileName = extractedFile + ".tmp";
                    if (FileSystem.File.Exists(tempFileName))
                    {
                        FileSystem.File.Delete(tempFileName);
                    }

                    zipEntry.Extract(outputDirectory, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                }
            }

            return extractedFile;
        }

        private void ExtractDirectory(string packageFile, string baseDirectory, string outputBaseDirectory, bool reportProgress)
        {
            using (var file = Ionic.Zip.ZipFile.Read(packageFile))
            {
                file.FlattenFoldersOnExtract = true;
                var filesToExtract = file.Entries.Where(e => e.FileName.StartsWith(baseDirectory.Replace("\\", "/"), StringComparison.OrdinalIgnoreCase)).ToList();
                var filesCounter = filesToExtract.Count();
                var actualFileCounter = 1;
                foreach (var entry in filesToExtract)
                {
                    var relativeFileName = entry.FileName.Replace("/", "\\");
                    var filePath = relativeFileName.Replace(baseDirectory, string.Empty);
                    var subDirectory = !string.IsNullOrEmpty(filePath) ? Path.GetDirectoryName(filePath) : string.Empty;

                    // An entry whose folder is rooted or climbs with ".." would be written outside
                    // the output directory, so it is skipped.
                    if (!string.IsNullOrEmpty(subDirectory) && (Path.IsPathRooted(subDirectory) || subDirectory.Split('\\', '/').Contains("..")))
                    {
                        continue;
                    }

                    var fullSubDirectory = !string.IsNullOrEmpty(subDirectory) ? Path.Combine(outputBaseDirectory, subDirectory) : outputBaseDirectory;
                    if (!FileSystem.Directory.Exists(fullSubDirectory))
                    {
                        FileSystem.Directory.CreateDirectory(fullSubDirectory);
                    }

                    entry.Extract(fullSubDirectory);
                    if (reportProgress)
                    {
                        OnExtractionProgress(filesCounter, actualFileCounter++);
                    }
                }
            }
        }

        private void OnAnalysisFinished()
        {
            if (AnalysisFinished != null)
            {
                AnalysisFinished(this, new EventArgs());
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Used by updater")]
        private void OnExtractionProgress(int totalItems, int currentItem)
        {
            if (ExtractionProgress != null)
            {
                ExtractionProgress(this, new ProgressEventArgs(totalItems, currentItem));
            }
        }
    }
}
