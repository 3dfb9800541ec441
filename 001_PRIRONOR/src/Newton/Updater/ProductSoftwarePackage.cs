/*
 * Wraps a product software zip archive, read with DotNetZip, and extracts its parts into fixed
 * folders on the temporary area, the internal SD card and the flash disk. Analyze pulls
 * ProductSoftwareInfo.xml out of the outer archive and fills Info. ExtractToNewPackageDirectory
 * unpacks the Package folder and returns a second instance, flagged IsExtracted, that points at
 * the inner archive. Validation, signature-aware copy and move, and every Extract and
 * InstallPublicKey call are meant for that extracted instance, and the guarded methods throw
 * InvalidOperationException otherwise. Whole folders go through ExtractDirectory, which can raise
 * ExtractionProgress, while single files go through ExtractFile, and display-dependent file
 * choices read FirmwareUpdateFlagsCommon.
 */
namespace PRIRONOR.Newton.Updater
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using DaVinci.Base.Progress;
    using Ionic.Zip;
    using log4net;
    using Spectra.OperatingSystemInterface;
    using Spectra.BaseFramework;

    public class ProductSoftwarePackage
    {
        /// <summary>
        /// Archive-relative folder prefixes written with backslashes. ExtractDirectory turns them
        /// into forward slashes to match zip entry names, and the trailing separator lets the
        /// prefix be stripped cleanly from entry paths.
        /// </summary>
        private const string PackageDirectory = @"Package\";
        private const string UpdaterDirectory = @"Installer\";
        private const string TerminalApplicationDirectory = @"Data\TerminalApplication\";
        private const string OptionalComponentsDirectory = @"Data\OptionalComponents\";
        private const string PublicKeyDirectory = @"Data\PublicKey\";
        private const string DeviceSoftwareDirectory = @"Data\DeviceSoftware\";

        private static readonly ILog Log =
            LogManager.GetLogger(typeof(ProductSoftwarePackage));

        /// <summary>
        /// Extraction and installation targets shared by all instances. Program deletes
        /// NewPackageDirectory and UpdaterExtractionDirectory when undoing an update, while
        /// CleanupTemporaryFiles removes only the purely temporary ones.
        /// </summary>
        internal static readonly string NewPackageDirectory =
            Path.Combine(BaseDirectories.TemporaryDirectory, "NewPackage");

        internal static readonly string CurrentPackageDirectory =
            Path.Combine(BaseDirectories.InternalSdCardRootDirectory, "CurrentPackage");

        internal static readonly string PreviousPackageDirectory =
            Path.Combine(BaseDirectories.InternalSdCardRootDirectory, "PreviousPackage");

        internal static readonly string TerminalOperatingSystemExtractionDirectory =
            Path.Combine(BaseDirectories.TemporaryDirectory, "TerminalOperatingSystem");

        internal static readonly string OptionalComponentsExtractionDirectory =
            Path.Combine(BaseDirectories.TemporaryDirectory, "OptionalComponents");

        internal static readonly string UpdaterExtractionDirectory =
            Path.Combine(BaseDirectories.InternalSdCardRootDirectory, "Installer");

        internal static readonly string PublicKeyInstallationDirectory =
            Path.Combine(BaseDirectories.FlashDiskRootDirectory, "CryptoStore");

        private static readonly string LogoExtractionDirectory =
            Path.Combine(BaseDirectories.TemporaryDirectory, "Logo");

        private static readonly string InfoExtractionDirectory =
            Path.Combine(BaseDirectories.TemporaryDirectory, "ProductSoftwareInfo");

        /// <summary>
        /// isExtracted decides whether SignatureFileName is set, whether copy and move carry a
        /// signature file, and whether the extraction methods may run.
        /// </summary>
        internal ProductSoftwarePackage(string fileLocation, string fileName, bool isExtracted)
        {
            this.FileName = fileName;
            this.FileLocation = fileLocation;
            this.IsExtracted = isExtracted;
        }

        private ProductSoftwarePackage()
        {
        }

        /// <summary>
        /// Raised by Analyze only after Info has been loaded, never when the info file is absent on
        /// disk after extraction.
        /// </summary>
        public event EventHandler AnalysisFinished;

        /// <summary>
        /// Raised once per extracted entry by folder extractions that request progress, carrying
        /// the total entry count and a 1-based position.
        /// </summary>
        public event EventHandler<ProgressEventArgs> ExtractionProgress;

        public string FileName { get; private set; }

        /// <summary>
        /// Empty for an outer archive, so copy and move only touch a signature file for extracted
        /// packages; for example, FileName update.zip gives update.zip.sig.
        /// </summary>
        public string SignatureFileName
        {
            get
            {
                if (!this.IsExtracted)
                {
                    return string.Empty;
                }

                return this.FileName + ".sig";
            }
        }

        public string FileLocation { get; private set; }

        public string FilePath
        {
            get { return Path.Combine(this.FileLocation, this.FileName); }
        }

        /// <summary>
        /// Null until Analyze succeeds, because Analyze is the only code that sets it.
        /// </summary>
        public ProductSoftwareInfo Info { get; private set; }

        public bool IsExtracted { get; private set; }

        /// <summary>
        /// Filters Info.OptionalComponents by substring on two hardware flags, so Analyze must have
        /// filled Info first. Example: [A_4_3, A_7_0, B_Door, B_NoDoor] on a small display without
        /// door keys loses A_7_0 and then B_Door, leaving [A_4_3, B_NoDoor]. "_NoDoor" does not
        /// contain "_Door", so each door filter removes only its own variant, and names with no
        /// marker always remain.
        /// </summary>
        public IList<string> OptionalComponentsForCurrentTerminal
        {
            get
            {
                var components = this.Info.OptionalComponents.ToList();
                components = FirmwareUpdateFlagsCommon.HasSmallDisplay ?
                    components.Where(oc => !oc.Contains("_7_0")).ToList() :
                    components.Where(oc => !oc.Contains("_4_3")).ToList();
                components = FirmwareUpdateFlagsCommon.HasNoDoorHardKeys ?
                    components.Where(oc => !oc.Contains("_Door")).ToList() :
                    components.Where(oc => !oc.Contains("_NoDoor")).ToList();
                return components;
            }
        }

        /// <summary>
        /// Removes only the temporary extraction folders; the new package, current, previous,
        /// installer and key folders are left in place.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Used by updater")]
        internal static void CleanupTemporaryFiles()
        {
            DirectoryHelper.DeleteRecursive(InfoExtractionDirectory);
            DirectoryHelper.DeleteRecursive(LogoExtractionDirectory);
            DirectoryHelper.DeleteRecursive(TerminalOperatingSystemExtractionDirectory);
            DirectoryHelper.DeleteRecursive(OptionalComponentsExtractionDirectory);
        }

        /// <summary>
        /// When the extracted info file cannot be found on disk, it returns without setting Info or
        /// raising AnalysisFinished. An archive with no such entry instead surfaces as
        /// FileNotFoundException from ExtractInfoFile.
        /// </summary>
        internal void Analyze()
        {
            var infoFilePath = this.ExtractInfoFile();
            if (string.IsNullOrEmpty(infoFilePath))
            {
                return;
            }

            this.Info = ProductSoftwareInfo.CreateFromFile(infoFilePath);
            this.OnAnalysisFinished();
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Used by terminal application")]
        internal ProductSoftwarePackage CopyToDirectory(string targetDirectory)
        {
            // MemberwiseClone is a shallow copy: the clone shares Info and the current event
            // subscribers, and only its FileLocation changes, so this instance still points at the
            // source directory.
            var copy = (ProductSoftwarePackage)this.MemberwiseClone();
            copy.FileLocation = targetDirectory;

            // Overwrites any file of the same name already in the target directory.
            File.Copy(this.FilePath, Path.Combine(targetDirectory, this.FileName), true);

            if (this.IsExtracted)
            {
                File.Copy(
                    Path.Combine(this.FileLocation, this.SignatureFileName), Path.Combine(targetDirectory, this.SignatureFileName), true);
            }

            return copy;
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Used by updater")]
        internal void MoveToDirectory(string targetDirectory)
        {
            // Unlike CopyToDirectory, this moves the files and updates this instance itself;
            // File.Move throws when the target file already exists.
            File.Move(this.FilePath, Path.Combine(targetDirectory, this.FileName));

            if (this.IsExtracted)
            {
                File.Move(Path.Combine(this.FileLocation, this.SignatureFileName), Path.Combine(targetDirectory, this.SignatureFileName));
            }

            this.FileLocation = targetDirectory;
        }

        /// <summary>
        /// A true result means the package may be installed. If signature checking is disabled or
        /// no security is configured, it passes without reading the file, a corrupt crypto store
        /// fails it, and in any other state VerifySignature on FilePath decides.
        /// </summary>
        internal bool Validate()
        {
            if (!this.IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            var cryptographyService = OperatingSystemServicesLocator.Current.GetInstance<ICryptographyService>();
            var security = cryptographyService.AnalyzeSecurityStatus(CryptoStoreType.Persistent);
            if (security == SecurityStatus.Disabled || security == SecurityStatus.None)
            {
                Log.InfoFormat("No validation: securityStatus={0}", security);
                return true;
            }

            if (security == SecurityStatus.Corrupt)
            {
                Log.Error("Validation error: Cryptography status is corrupt");
                return false;
            }

            var cryptographySession = cryptographyService.OpenSession(CryptoStoreType.Persistent);
            if (cryptographySession == null)
            {
                Log.Error("Validation error: Cryptography session can't be created");
                return false;
            }

            // A failed default key assignment is only logged; the signature check below still
            // decides the result.
            if (!cryptographySession.AssignDefaultPublicKey())
            {
                Log.Error("Cryptography session can't assign default public key");
            }

            var verifyResult = cryptographySession.VerifySignature(this.FilePath);
            if (verifyResult != VerifySignatureResult.Success)
            {
                Log.ErrorFormat("Validation failed: {0}", verifyResult);
                return false;
            }

            return true;
        }

        internal string ExtractInfoFile()
        {
            // Emptying the folder first stops a stale info file from an earlier package from
            // satisfying the File.Exists check below.
            DirectoryHelper.CreateEmptyDirectory(InfoExtractionDirectory);

            using (var zip = ZipFile.Read(this.FilePath))
            {
                // Flattening puts the entry straight into InfoExtractionDirectory, which is why
                // the expected path below is just that folder plus the file name.
                zip.FlattenFoldersOnExtract = true;

                // The indexer looks the entry up by its full name, so the info file has to sit at
                // the archive root to be found.
                var infoEntry = zip["ProductSoftwareInfo.xml"];
                if (infoEntry == null)
                {
                    throw new FileNotFoundException(StringHelper.Format(
                        "The file {0} is not found in {1}", new object[] { "ProductSoftwareInfo.xml", this.FilePath }));
                }

                infoEntry.Extract(InfoExtractionDirectory);
            }

            var infoFilePath = Path.Combine(InfoExtractionDirectory, "ProductSoftwareInfo.xml");
            return File.Exists(infoFilePath) ? infoFilePath : null;
        }

        internal ProductSoftwarePackage ExtractToNewPackageDirectory()
        {
            if (this.IsExtracted)
            {
                throw new InvalidOperationException("Package is already extracted");
            }

            // Emptying NewPackageDirectory first replaces anything left there by an earlier
            // attempt.
            DirectoryHelper.CreateEmptyDirectory(NewPackageDirectory);

            this.ExtractDirectory(this.FilePath, PackageDirectory, NewPackageDirectory, true);

            // The new instance reads from NewPackageDirectory under the same file name, so the
            // Package folder must supply an inner archive named like the outer one. It is flagged
            // extracted but has no Info until it is analyzed itself.
            return new ProductSoftwarePackage(NewPackageDirectory, this.FileName, true);
        }

        internal void ExtractUpdater()
        {
            if (!this.IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            // The installer folder lives on the SD card, not the temporary area, and is emptied
            // before every extraction.
            DirectoryHelper.CreateEmptyDirectory(UpdaterExtractionDirectory);

            this.ExtractDirectory(this.FilePath, UpdaterDirectory, UpdaterExtractionDirectory, true);
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Used by updater")]
        internal string ExtractTerminalBootloader()
        {
            if (!this.IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            // Uses CreateDirectory rather than CreateEmptyDirectory because the bootloader, its
            // configuration and the OS image share this folder, so extracting one must not wipe
            // the others.
            DirectoryHelper.CreateDirectory(TerminalOperatingSystemExtractionDirectory);

            return ExtractFile(this.FilePath, "EBOOTNAND.nb0", TerminalOperatingSystemExtractionDirectory);
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Used by updater")]
        internal string ExtractTerminalBootloaderConfiguration()
        {
            if (!this.IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            DirectoryHelper.CreateDirectory(TerminalOperatingSystemExtractionDirectory);

            // Chooses the configuration by display size, following the same _4_3 and _7_0 naming
            // as the logos and the optional component filter.
            var fileName = FirmwareUpdateFlagsCommon.HasSmallDisplay ? "ebootnand_4_3.ecb" : "ebootnand_7_0.ecb";
            return ExtractFile(this.FilePath, fileName, TerminalOperatingSystemExtractionDirectory);
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Used by updater")]
        internal string ExtractTerminalOperatingSystem()
        {
            if (!this.IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            DirectoryHelper.CreateDirectory(TerminalOperatingSystemExtractionDirectory);

            return ExtractFile(this.FilePath, "nk.nb0", TerminalOperatingSystemExtractionDirectory);
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Used by updater")]
        internal string ExtractOptionalComponent(string optionalComponentName)
        {
            if (!this.IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            // Example: a component named Foo gives the archive prefix Data\OptionalComponents\Foo\
            // and the target folder OptionalComponents\Foo in the temporary area. Only that
            // component's folder is emptied, so components extracted earlier remain.
            var optionalComponentSourceDirectory = OptionalComponentsDirectory + optionalComponentName + @"\";
            var optionalComponentDestinationDirectory = Path.Combine(OptionalComponentsExtractionDirectory, optionalComponentName);
            DirectoryHelper.CreateEmptyDirectory(optionalComponentDestinationDirectory);

            // No progress events are raised for optional components.
            this.ExtractDirectory(
                this.FilePath, optionalComponentSourceDirectory, optionalComponentDestinationDirectory, false);

            return optionalComponentDestinationDirectory;
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Used by updater")]
        internal void ExtractApplication(string applicationDirectory)
        {
            if (!this.IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            // The caller's folder is emptied first, so anything already inside
            // applicationDirectory is removed.
            DirectoryHelper.CreateEmptyDirectory(applicationDirectory);

            this.ExtractDirectory(this.FilePath, TerminalApplicationDirectory, applicationDirectory, true);
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Used by updater")]
        internal void ExtractDeviceSoftware(string deviceSoftwareDirectory)
        {
            if (!this.IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            DirectoryHelper.CreateEmptyDirectory(deviceSoftwareDirectory);

            this.ExtractDirectory(this.FilePath, DeviceSoftwareDirectory, deviceSoftwareDirectory, true);
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Used by updater")]
        internal string ExtractBootLogo()
        {
            if (!this.IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            // Both logos share this folder without clearing it, so the boot logo and the startup
            // logo can sit side by side.
            DirectoryHelper.CreateDirectory(LogoExtractionDirectory);

            var fileName = FirmwareUpdateFlagsCommon.HasSmallDisplay ? "BootLogo_4_3.bmp" : "BootLogo_7_0.bmp";
            return ExtractFile(this.FilePath, fileName, LogoExtractionDirectory);
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Used by updater")]
        internal string ExtractStartupLogo()
        {
            if (!this.IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            DirectoryHelper.CreateDirectory(LogoExtractionDirectory);

            var fileName = FirmwareUpdateFlagsCommon.HasSmallDisplay ? "StartupLogo_4_3.png" : "StartupLogo_7_0.png";
            return ExtractFile(this.FilePath, fileName, LogoExtractionDirectory);
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Used by updater")]
        internal void InstallPublicKey()
        {
            if (!this.IsExtracted)
            {
                throw new InvalidOperationException("Package needs to be extracted first");
            }

            Log.Debug("Creating empty public key directory...");
            // Replaces the whole key store folder with the contents of the package's
            // Data\PublicKey folder.
            DirectoryHelper.CreateEmptyDirectory(PublicKeyInstallationDirectory);

            Log.Debug("Extracting public key into directory...");
            this.ExtractDirectory(this.FilePath, PublicKeyDirectory, PublicKeyInstallationDirectory, true);
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Used by updater")]
        private static string ExtractFile(string packageFile, string fileName, string outputDirectory)
        {
            // Stays an empty string, not null, when no entry matches.
            string filePath = string.Empty;

            using (var zip = ZipFile.Read(packageFile))
            {
                zip.FlattenFoldersOnExtract = true;

                // Takes the first entry whose name merely contains fileName, case-sensitively and
                // at any depth. With flattening, that file lands directly in outputDirectory,
                // which matches filePath below.
                var zipEntry = zip.Entries.FirstOrDefault(e => e.FileName.Contains(fileName));
                if (zipEntry != null)
                {
                    filePath = Path.Combine(outputDirectory, fileName);
                    var tmpfilePath = filePath + ".tmp";

                    if (File.Exists(tmpfilePath))
                    {
                        File.Delete(tmpfilePath);
                    }

                    // Overwrites a copy extracted earlier instead of failing.
                    zipEntry.Extract(outputDirectory, ExtractExistingFileAction.OverwriteSilently);
                }
            }

            return filePath;
        }

        /// <summary>
        /// Extracts every entry under baseDirectory and rebuilds the folder structure below it
        /// under outputBaseDirectory.
        /// </summary>
        private void ExtractDirectory(string packageFile, string baseDirectory, string outputBaseDirectory, bool reportProgress)
        {
            using (var zip = ZipFile.Read(packageFile))
            {
                // With folders flattened, each entry lands directly in the directory passed to
                // Extract, so the subfolder below baseDirectory has to be rebuilt by hand below.
                zip.FlattenFoldersOnExtract = true;

                // The prefix match is case-insensitive and runs after the backslash prefix is
                // turned into the forward slashes that zip entry names use.
                var entriesToExtract =
                    zip.Entries.Where(e => e.FileName.StartsWith(baseDirectory.Replace(@"\", "/"), StringComparison.CurrentCultureIgnoreCase)).ToList();
                var entriesCount = entriesToExtract.Count();
                var currentEntry = 1;

                foreach (var entry in entriesToExtract)
                {
                    var filePath = entry.FileName.Replace("/", @"\");
                    // Example: entry Data/OptionalComponents/Foo/bin/x.dll with base
                    // Data\OptionalComponents\Foo\ becomes bin\x.dll, so fileDirectory is bin and
                    // the file goes to outputBaseDirectory\bin. This Replace is ordinal,
                    // case-sensitive and removes every occurrence of the base, unlike the
                    // case-insensitive filter above.
                    var filePathWithoutBase = filePath.Replace(baseDirectory, string.Empty);
                    // A folder entry equal to the base strips to an empty string and so maps to
                    // outputBaseDirectory itself.
                    var fileDirectory = !string.IsNullOrEmpty(filePathWithoutBase) ? Path.GetDirectoryName(filePathWithoutBase) : string.Empty;
                    // Entries whose remaining folder is rooted, contains a colon or climbs with ..
                    // are logged and skipped, so output stays under outputBaseDirectory.
                    if (!string.IsNullOrEmpty(fileDirectory) && !IsRelativeSubDirectory(fileDirectory))
                    {
                        Log.WarnFormat("Skipping package entry outside of target directory: {0}", entry.FileName);
                        continue;
                    }

                    var outputDirectoryForCurrentEntry = !string.IsNullOrEmpty(fileDirectory) ? Path.Combine(outputBaseDirectory, fileDirectory) : outputBaseDirectory;

                    if (!Directory.Exists(outputDirectoryForCurrentEntry))
                    {
                        Directory.CreateDirectory(outputDirectoryForCurrentEntry);
                    }

                    entry.Extract(outputDirectoryForCurrentEntry);

                    // Sends the total count and the 1-based position; with reportProgress false,
                    // as for optional components, nothing is raised.
                    if (reportProgress)
                    {
                        this.OnExtractionProgress(entriesCount, currentEntry++);
                    }
                }
            }
        }

        /// <summary>
        /// Rejects rooted paths, anything containing a colon such as C:foo, and any segment that is
        /// .. after trimming, such as bin\..\x. Plain relative folders such as bin\sub pass.
        /// </summary>
        private static bool IsRelativeSubDirectory(string directory)
        {
            if (Path.IsPathRooted(directory) || directory.IndexOf(':') >= 0)
            {
                return false;
            }

            foreach (var segment in directory.Split('\\', '/'))
            {
                if (segment.Trim() == "..")
                {
                    return false;
                }
            }

            return true;
        }

        private void OnAnalysisFinished()
        {
            if (this.AnalysisFinished != null)
            {
                this.AnalysisFinished(this, new EventArgs());
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Used by updater")]
        private void OnExtractionProgress(int totalItems, int currentItem)
        {
            if (this.ExtractionProgress != null)
            {
                this.ExtractionProgress(this, new ProgressEventArgs(totalItems, currentItem));
            }
        }
    }
}
