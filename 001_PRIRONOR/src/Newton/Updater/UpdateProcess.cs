using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;

using log4net;

using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.Newton.Updater
{
    /// <summary>
    /// Updater sub functionality for installation and rollback.
    /// </summary>
    /// <remarks>
    /// Some details about using WindowsCE directories:<br/>
    /// - UserFlashStore = '\Application'<br/>
    /// - DefaultUserFlashStore = '\UsbDisk\ApplicationRescue\Application'<br/>
    /// - Application = FirmwareUpdateConstants.TerminalApplicationDirectory = '\Application'<br/>
    /// - SettingsFiles = '\UsbDisk\UsbApplication'<br/>
    /// </remarks>
    internal class UpdateProcess
    {
        /// <summary>
        /// Relative location of the package to run the automatic software update.
        /// </summary>
        private const string AutomaticUpdatePackageSearchLocation = @"UsbDisk\AutomaticUpdatePayload";

        private static readonly ILog Log = LogManager.GetLogger(typeof(UpdateProcess));

        /// <summary>
        /// For installation.
        /// </summary>
        private readonly IOperatingSystemImageInstallerService _installerService;

        /// <summary>
        /// For installation.
        /// </summary>
        private readonly ProductSoftwareInfo _currentVersionInfo;

        /// <summary>
        /// To copy terminal application files.
        /// </summary>
        private readonly FileManager _fileManager;

        /// <summary>
        /// Created by initiation operations. Used by other activities.
        /// </summary>
        private ProductSoftwarePackage _newPackage;

        #region Default: Constructor, Properties

        public UpdateProcess()
        {
            // The file manager's copy progress is routed into Progress.StateProgress, so Progress
            // must exist before the handler is attached, because OnUpdateProgress writes to it.
            _fileManager = new FileManager();
            Progress = new UpdateProgress();
            _fileManager.OperationProgress += OnUpdateProgress;

            // Snapshot of the installed component versions, taken once; Execute compares the
            // package's versions against it. Installations made later by the same instance do not
            // refresh it.
            _currentVersionInfo = ProductSoftwareInfo.CreateFromInstallation();
            _installerService = OperatingSystemServicesLocator.Current.GetInstance<IOperatingSystemImageInstallerService>();
        }

        /// <summary>
        /// Shared progress sink: every stage sets State and StateProgress here, and both the file
        /// manager and package extraction events also feed StateProgress through OnUpdateProgress.
        /// </summary>
        public UpdateProgress Progress { get; private set; }

        #endregion

        #region Public: InitiateAutomaticInstallation, Execute, TriggerFinish, Prepare..., Reboot..., Cleanup

        /// <summary>
        /// Checks the USB payload in this order: update allowed, exactly one package, version
        /// match, free storage, copy or extract, validation. Any failure, including an exception,
        /// reports the error, blocks until the USB disk is removed and returns false. On success
        /// the validated package sits in the new-package directory with its updater extracted, and
        /// IsAutomaticInstallation is set.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Crash of updater has to be avoided")]
        public bool InitiateAutomaticInstallation(UpdateProgressReporting reporting)
        {
            try
            {
                // Checked before the USB disk is searched, so a disabled update touches no files.
                if (FirmwareUpdateFlagsCommon.IsAutomaticFirmwareUpdateDisabled)
                {
                    ReportErrorAndAskToRemoveUsbDisk(reporting, "Firmware update on system start is not allowed.\n\n--> Check system settings.");
                    return false;
                }

                var finder = new ProductSoftwareFinder();
                IList<ProductSoftwarePackage> packages = finder.FindAllPackages(AutomaticUpdatePackageSearchLocation);

                // Exactly one package is required; with zero or several the choice would be
                // ambiguous, so both cases stop here.
                if (packages.Count < 1)
                {
                    ReportErrorAndAskToRemoveUsbDisk(reporting, "No package found under 'UsbDisk\\AutomaticUpdatePayload'.\n\n--> Check USB disk");
                    return false;
                }
                if (packages.Count > 1)
                {
                    // Packages that were only deleted to the recycle bin are still found by the
                    // search, hence the hint in the message.
                    ReportErrorAndAskToRemoveUsbDisk(reporting, "More than one package found under 'UsbDisk\\AutomaticUpdatePayload'.\n\n--> Check USB disk (empty also recycle bin).");
                    return false;
                }

                var package = packages.First();
                package.Analyze();

                string updaterVersionString = ReadUpdaterVersionString();
                string packageVersion = package.Info.Version;
                if (!updaterVersionString.Equals(packageVersion))
                {
                    string error = string.Format(CultureInfo.InvariantCulture,
                                                 "Updater version '{0}' doesn't match package version '{1}'.",
                                                 updaterVersionString, packageVersion);
                    ReportErrorAndAskToRemoveUsbDisk(reporting, error);
                    return false;
                }

                // Checked before anything is copied or extracted, so a lack of space leaves the
                // new-package directory untouched.
                if (!FirmwareUpdateStorageCheck.HasEnoughStorageForInstallation(package.FilePath))
                {
                    ReportErrorAndAskToRemoveUsbDisk(reporting, "Not enough free storage for installation.\n\nPossible actions to free memory space:\n - Complete running methods\n - Delete not required method definitions");
                    return false;
                }

                string text = StringHelper.Format("Installing {0} ({1}) version {2}...",
                                                  package.Info.Name, package.Info.Id, package.Info.Version);
                Log.Info(text);
                reporting.WriteSplashScreenText(text);
                Log.Info("Is automatic installation");

                // An already extracted package is copied into a freshly emptied new-package
                // directory; a packed one is extracted there. In both branches `package` is
                // reassigned to the result, so validation and updater extraction work on that copy
                // rather than on the USB disk.
                if (package.IsExtracted)
                {
                    DirectoryHelper.CreateEmptyDirectory(ProductSoftwarePackage.NewPackageDirectory);
                    package = package.CopyToDirectory(ProductSoftwarePackage.NewPackageDirectory);
                }
                else
                {
                    package = package.ExtractToNewPackageDirectory();
                }

                // INFO: Don't use the new package values from the initial installation
                Progress.State = UpdateState.ValidatingPackage;
                // Validation runs on the copy in the new-package directory, which is what later
                // stages install from.
                if (!package.Validate())
                {
                    ReportErrorAndAskToRemoveUsbDisk(reporting, "Package validation failed");
                    return false;
                }
                package.ExtractUpdater();

                // Set only after every check has passed; Execute reads it to decide whether touch
                // calibration and cryptography activation run.
                FirmwareUpdateFlagsCommon.IsAutomaticInstallation = true;
                return true;
            }
            catch (Exception e)
            {
                // Any unexpected error ends initiation the same way as a failed check, so the
                // updater itself never crashes here.
                Log.Error("Exception during initiation", e);
                ReportErrorAndAskToRemoveUsbDisk(reporting, "Exception during initiation");
                return false;
            }
        }

        // INFO: A reboot is not being done because otherwise the "Please remove USB disk" message is not shown
        private static void ReportErrorAndAskToRemoveUsbDisk(UpdateProgressReporting reporting, string errorText)
        {
            // No countdown: the message stays up until the user acts, and the following wait
            // blocks until the disk is gone.
            reporting.ReportErrorWithoutCountdown(errorText, "Please remove USB disk...");
            WaitUntilTheUsbDiskIsRemoved();
        }

        /// <summary>
        /// Simple endless loop until the USB disk is removed and the updater cannot be found and executed any more.
        /// </summary>
        public static void WaitUntilTheUsbDiskIsRemoved()
        {
            // Polls once per second for the updater on the USB disk; if that file does not exist
            // at all, the method returns at once.
            while (File.Exists(@"\UsbDisk\Installer\Updater.exe"))
            {
                System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Be always image safe - never create folders or files automatically in the image.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Crash of updater has to be avoided")]
        public bool Execute(UpdateProgressReporting reporting, ProductSoftwarePackage newPackage)
        {
            // Installs in a fixed order: low-level images first, each followed by a reboot, then
            // optional components, then application files. Any exception is reported with a
            // "Continue" prompt and gives false instead of ending the process.
            try
            {
                // Kept in the field because the private install helpers, PrepareInstallationInfo,
                // Cleanup and ActivateCryptography all read it.
                _newPackage = newPackage;
                // Package extraction progress is mapped onto the current stage's StateProgress.
                _newPackage.ExtractionProgress += OnUpdateProgress;
                _newPackage.Analyze();

                bool terminalOperatingSystemRebootRequired = false;
                // Any inequality triggers installation, so an older operating system image in the
                // package is installed as well as a newer one.
                if (_newPackage.Info.TerminalOperatingSystemVersion != _currentVersionInfo.TerminalOperatingSystemVersion)
                {
                    UpdateTerminalOperatingSystem();
                    terminalOperatingSystemRebootRequired = true;
                    Log.InfoFormat("Terminal operating system updated from version {0} to {1}",
                                   _currentVersionInfo.TerminalOperatingSystemVersion,
                                   _newPackage.Info.TerminalOperatingSystemVersion);
                }

                bool terminalBootloaderRebootRequired = false;
                if (_newPackage.Info.TerminalBootloaderVersion != _currentVersionInfo.TerminalBootloaderVersion)
                {
                    UpdateTerminalBootloader();
                    terminalBootloaderRebootRequired = true;
                    Log.InfoFormat("Terminal boot loader updated from version {0} to {1}",
                                   _currentVersionInfo.TerminalBootloaderVersion,
                                   _newPackage.Info.TerminalBootloaderVersion);
                }

                bool terminalBootloaderConfigurationRebootRequired = false;
                // Besides a version difference, the flag must not be set yet. This keeps the
                // configuration from being written again when Execute runs a second time while the
                // versions still differ.
                if (_newPackage.Info.TerminalBootloaderConfigurationVersion !=
                    _currentVersionInfo.TerminalBootloaderConfigurationVersion &&
                    !FirmwareUpdateFlagsUpdater.BootloaderConfigurationUpdated)
                {
                    UpdateTerminalBootloaderConfiguration();
                    // Set right after writing, so a later pass through Execute skips this block.
                    FirmwareUpdateFlagsUpdater.BootloaderConfigurationUpdated = true;
                    terminalBootloaderConfigurationRebootRequired = true;
                    Log.InfoFormat("Terminal boot loader configuration updated from version " +
                                   "{0} to {1}", _currentVersionInfo.TerminalBootloaderConfigurationVersion,
                                   _newPackage.Info.TerminalBootloaderConfigurationVersion);
                }

                // One reboot covers all three low-level updates; RebootDevice only returns if the
                // reboot request itself returns and HandleFailedReboot's wait ends.
                if (terminalBootloaderRebootRequired || terminalOperatingSystemRebootRequired || terminalBootloaderConfigurationRebootRequired)
                {
                    RebootDevice();
                }
                // A system folder backup is made by UpdateTerminalOperatingSystem before a new
                // image is written; restoring it here brings that folder back once the device runs
                // again.
                if (SystemFolderBackup.Exists)
                {
                    Progress.State = UpdateState.RestoringSystem;
                    SystemFolderBackup.RestoreIfRequired();
                }

                // Example: required {A, B} and installed {B, C} give C to uninstall and A to
                // install.
                IList<string> requiredOptionalComponents = _newPackage.OptionalComponentsForCurrentTerminal;
                IEnumerable<string> optionalComponentsToUninstall = GetOptionalComponentsToUninstall(requiredOptionalComponents);
                if (optionalComponentsToUninstall.Any())
                {
                    Progress.State = UpdateState.UninstallingOptionalComponents;
                    // See documentation 'DDK User Guide - English - 401.3332.00 V01.pdf', chapter 9.8.2 - returns only after next reboot, means one reboot before is required
                    Log.Debug("Registry reset with reboot...");
                    // Any installed component that is no longer required is removed through a
                    // registry reset that, according to the comment above, completes only after a
                    // reboot. The call is followed by the same wait as a failed reboot.
                    _installerService.FactoryReset(FactoryReset.Registry);
                    HandleFailedReboot();
                }

                // Computed after the uninstall branch, against the component list as the installer
                // reports it at this point.
                List<string> optionalComponentsToInstall = GetOptionalComponentsToInstall(requiredOptionalComponents);
                if (optionalComponentsToInstall.Any())
                {
                    // Installation comes before the reboot that activates the components.
                    InstallOptionalComponents(optionalComponentsToInstall);
                    // WARNING: The optional components have to be installed first, then the reboot
                    RebootDevice();
                }

                // The old application backup is deleted first, then the application is replaced,
                // then a fresh temporary backup is extracted from the same package. Cleanup later
                // moves that temporary backup into the backup directory.
                DeleteCurrentTerminalApplicationBackup();
                UpdateTerminalApplication();
                CreateTemporaryTerminalApplicationBackup();
                UpdateDeviceSoftwareFiles();
                UpdateLogos();

                // A manual installation ends here, without touch calibration or cryptography
                // activation.
                if (!FirmwareUpdateFlagsCommon.IsAutomaticInstallation)
                {
                    return true;
                }

                AdjustTouchScreenSensitivity(reporting);

                // The result of Execute for an automatic installation is whether cryptography ends
                // up secured.
                return ActivateCryptography(reporting);
            }
            catch (Exception e)
            {
                // The exception message is shown to the user, and false lets the caller choose
                // what follows.
                Log.Error("Exception during execution", e);
                reporting.ReportError(e.Message, "Continue");
                return false;
            }
        }

        /// <summary>
        /// Makes the new persistency current, keeping a rollback copy of the old one, sets the
        /// first-run flag and runs the new terminal application once. True means it exited within
        /// two minutes with exit code 0; a missing executable, a timeout, a non-zero code or an
        /// exception gives false.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Crash of updater has to be avoided")]
        public bool TriggerFinish(UpdateProgressReporting reporting)
        {
            // A rollback copy is created only when none exists yet, so an earlier rollback copy is
            // never overwritten by already replaced data.
            if (!Directory.Exists(PersistencyDirectories.PersistencyRollbackDirectory) &&
                Directory.Exists(PersistencyDirectories.CurrentPersistencyDirectory))
            {
                Progress.State = UpdateState.CreatingPersistencyRollback;
                _fileManager.CopyDirectory(PersistencyDirectories.CurrentPersistencyDirectory, PersistencyDirectories.PersistencyRollbackDirectory);
                Log.Debug("Rollback copy of current persistency created");
            }
            else
            {
                Log.Debug("Rollback copy of current persistency not required");
            }

            // The current persistency is deleted before the move because the move needs the target
            // to be absent.
            if (Directory.Exists(PersistencyDirectories.NewPersistencyDirectory))
            {
                Progress.State = UpdateState.LoadingNewPersistency;
                DirectoryHelper.DeleteRecursive(PersistencyDirectories.CurrentPersistencyDirectory);
                Directory.Move(PersistencyDirectories.NewPersistencyDirectory, PersistencyDirectories.CurrentPersistencyDirectory);
                Log.Debug("Current persistency replaced by new one");
            }
            else
            {
                Log.Debug("No new persistency found to replace current one");
            }

            // Set before the application starts, so the application can see it on its first start.
            FirmwareUpdateFlagsCommon.IsFirstRunDuringInstallationOrRollback = true;

            Progress.State = UpdateState.Finishing;
            try
            {
                var terminalApplicationProcess = StartTerminalApplication();
                if (terminalApplicationProcess == null)
                {
                    Log.Error("Start of new terminal application failed");
                    return false;
                }

                Log.Debug("New terminal application started - waiting for exit...");
                DateTime dateTimeStart = DateTime.UtcNow;
                // Waits at most 120000 ms, which is 2 minutes.
                bool exited = terminalApplicationProcess.WaitForExit(120000);
                if (!exited)
                {
                    try
                    {
                        reporting.WriteSplashScreenText("New terminal application doesn't exit within time limit - terminating...");
                        // After Kill the process is given up to 10 s to exit; the result is false
                        // even when termination succeeds.
                        terminalApplicationProcess.Kill();
                        terminalApplicationProcess.WaitForExit(10000);
                        Log.Error("New terminal application doesn't exit within time limit - terminated");
                    }
                    catch (Exception e)
                    {
                        Log.Error("Exception during termination of new terminal application", e);
                        reporting.ReportError(e.Message, "Continue");
                    }
                    return false;
                }

                TimeSpan waitTime = DateTime.UtcNow - dateTimeStart;
                // A start that takes between 60 s and the 120 s limit still counts as success but
                // is logged as a warning.
                if (waitTime.TotalSeconds > 60)
                {
                    Log.Warn("New terminal application needed more than 1 minute for first start.");
                }
                // A non-zero exit code is the application's way of rejecting the first run.
                if (terminalApplicationProcess.ExitCode != 0)
                {
                    return false;
                }
                Log.Debug("New terminal application terminated without any problem");
                return true;
            }
            catch (Exception e)
            {
                Log.Error("Unhandled exception during finish", e);
                reporting.ReportError(e.Message, "Continue");
                return false;
            }
        }

        /// <summary>
        /// Prepares a reinstall of the current package. The rollback persistency is copied into the
        /// new-persistency slot and the current package into the new-package slot, the package's
        /// updater is extracted and IsAutomaticRollback is set. Without a current package it
        /// reports the error, removes the terminal application if present and returns false.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Crash of updater has to be avoided")]
        public bool InitiateAutomaticRollback(UpdateProgressReporting reporting)
        {
            try
            {
                // Without a current package nothing can be reinstalled, so the installed
                // application is removed instead.
                if (!Directory.Exists(ProductSoftwarePackage.CurrentPackageDirectory))
                {
                    reporting.ReportError("CurrentPackage not available", "Abort rollback initialization");
                    if (Directory.Exists(FirmwareUpdateConstants.TerminalApplicationDirectory))
                    {
                        RemoveTerminalApplication();
                    }
                    return false;
                }

                if (Directory.Exists(PersistencyDirectories.PersistencyRollbackDirectory))
                {
                    Log.Debug("Copy PersistencyRollback to NewPersistency");
                    Progress.State = UpdateState.LoadingPersistencyRollbackVersion;
                    // The new-persistency slot is emptied before the copy, so no files from an
                    // earlier attempt mix with the rollback copy.
                    DirectoryHelper.DeleteRecursive(PersistencyDirectories.NewPersistencyDirectory);
                    _fileManager.CopyDirectory(PersistencyDirectories.PersistencyRollbackDirectory,
                                               PersistencyDirectories.NewPersistencyDirectory);
                }
                else
                {
                    Log.Debug("PersistencyRollback not available");
                }

                Log.Debug("Copy CurrentPackage to NewPackage");
                Progress.State = UpdateState.LoadingPackageRollbackVersion;
                // Same emptying before copying for the package slot.
                DirectoryHelper.DeleteRecursive(ProductSoftwarePackage.NewPackageDirectory);
                _fileManager.CopyDirectory(ProductSoftwarePackage.CurrentPackageDirectory,
                                           ProductSoftwarePackage.NewPackageDirectory);

                Log.Debug("Extract updater");
                var finder = new ProductSoftwareFinder();
                ProductSoftwarePackage package = finder.FindNewPackage();
                package.ExtractUpdater();

                // Updater flags are cleared first and then the rollback flag is set, so the
                // rollback starts from a clean flag state.
                FirmwareUpdateFlagsUpdater.ClearAll();
                FirmwareUpdateFlagsCommon.IsAutomaticRollback = true;
                Log.Debug("Rollback initialization succeeded");
                return true;
            }
            catch (Exception e)
            {
                // On failure, temporary files and the half-filled new-package directory are
                // removed and the flags are cleared, so no partial rollback is left behind.
                Log.Error("Exception during rollback initialization, cleanup", e);
                ProductSoftwarePackage.CleanupTemporaryFiles();
                DirectoryHelper.DeleteRecursive(ProductSoftwarePackage.NewPackageDirectory);
                FirmwareUpdateFlagsUpdater.ClearAll();
                Log.Debug("Cleanup done");
                return false;
            }
        }

        /// <summary>
        /// Copies the old package's info file and the new package's info file into two
        /// installation-info directories for the terminal application. Needs _newPackage from
        /// Execute. If no current package is found it returns before writing either file.
        /// </summary>
        public void PrepareInstallationInfo()
        {
            //
            // Information to be passed to the terminal application:
            //  1. Old firmware information (files: Info\...)
            //  2. New firmware information (files: NewPackage\Info\...)
            //

            // Old firmware information
            var finder = new ProductSoftwareFinder();
            // A null result ends the method early, so neither info directory is created.
            ProductSoftwarePackage info = finder.FindCurrentPackage();
            if (info == null) return;
            string oldInfoFile = info.ExtractInfoFile();

            string oldFirmwareInfoDirectory = FirmwareUpdateConstants.InstallationInfoOldFirmwareVersionDirectory;
            DirectoryHelper.CreateEmptyDirectory(oldFirmwareInfoDirectory);
            // The target is built by replacing the source directory part of the path, e.g.
            // "\Temp\Info.xml" with directory "\Temp" becomes "<old-info-dir>\Info.xml". Copy
            // overwrites an existing file.
            File.Copy(oldInfoFile, oldInfoFile.Replace(Path.GetDirectoryName(oldInfoFile), oldFirmwareInfoDirectory), true);

            // New firmware information
            string newInfoFile = _newPackage.ExtractInfoFile();
            string newFirmwareInfoDirectory = FirmwareUpdateConstants.InstallationInfoNewFirmwareVersionDirectory;
            DirectoryHelper.CreateEmptyDirectory(newFirmwareInfoDirectory);
            File.Copy(newInfoFile, newInfoFile.Replace(Path.GetDirectoryName(newInfoFile), newFirmwareInfoDirectory), true);
        }

        /// <summary>
        /// Finishes a run. After a rollback it drops the new package and the rollback persistency.
        /// Otherwise it installs the new info file and shifts each package and persistency slot
        /// down one step (new to current, current to previous). Both paths then delete temporary
        /// files and the new-package directory and clear the updater flags.
        /// </summary>
        public void Cleanup()
        {
            Progress.State = UpdateState.CleaningUp;
            Progress.StateProgress = 10;
            // In the rollback branch the current package stays current, so only the staging copies
            // are removed.
            if (IsUpdateRollbackRunning())
            {
                DirectoryHelper.DeleteRecursive(ProductSoftwarePackage.NewPackageDirectory);

                Progress.StateProgress = 25;
                DirectoryHelper.DeleteRecursive(PersistencyDirectories.PersistencyRollbackDirectory);
            }
            else
            {
                // The info directory is emptied and refilled with the new package's info file.
                DirectoryHelper.CreateEmptyDirectory(FirmwareUpdateConstants.InfoDirectory);
                string sourceInfoFile = _newPackage.ExtractInfoFile();
                File.Copy(sourceInfoFile, sourceInfoFile.Replace(Path.GetDirectoryName(sourceInfoFile), FirmwareUpdateConstants.InfoDirectory), true);
                Log.Debug("Info file updated");
                Progress.StateProgress = 20;

                // The previous slot is emptied first so that the current package can be moved into
                // it.
                DirectoryHelper.DeleteRecursive(ProductSoftwarePackage.PreviousPackageDirectory);
                Progress.StateProgress = 25;
                if (Directory.Exists(ProductSoftwarePackage.CurrentPackageDirectory))
                {
                    // After a manual rollback the current package is discarded instead of becoming
                    // the previous one.
                    if (FirmwareUpdateFlagsCommon.IsManualRollback)
                    {
                        DirectoryHelper.DeleteRecursive(ProductSoftwarePackage.CurrentPackageDirectory);
                        Log.Debug("Previous package removed");
                    }
                    else
                    {
                        Directory.Move(ProductSoftwarePackage.CurrentPackageDirectory,
                                       ProductSoftwarePackage.PreviousPackageDirectory);
                        Log.Debug("Previous package updated");
                    }
                }
                Progress.StateProgress = 30;

                // The new package becomes the current package.
                Directory.Move(ProductSoftwarePackage.NewPackageDirectory,
                               ProductSoftwarePackage.CurrentPackageDirectory);
                Log.Debug("Current package updated");

                // The temporary backup extracted by Execute becomes the terminal application
                // backup.
                Directory.Move(FirmwareUpdateConstants.TemporaryTerminalApplicationBackupDirectory,
                               FirmwareUpdateConstants.TerminalApplicationBackupDirectory);
                Log.Info("Terminal application backup created");
                Progress.StateProgress = 40;

                // Same rotation as the packages: the previous persistency is emptied, then the
                // rollback copy becomes previous, or is deleted after a manual rollback.
                DirectoryHelper.DeleteRecursive(PersistencyDirectories.PreviousPersistencyDirectory);
                Progress.StateProgress = 45;
                if (Directory.Exists(PersistencyDirectories.PersistencyRollbackDirectory))
                {
                    if (FirmwareUpdateFlagsCommon.IsManualRollback)
                    {
                        DirectoryHelper.DeleteRecursive(PersistencyDirectories.PersistencyRollbackDirectory);
                        Log.Debug("Previous persistency removed");
                    }
                    else
                    {
                        Directory.Move(PersistencyDirectories.PersistencyRollbackDirectory,
                                       PersistencyDirectories.PreviousPersistencyDirectory);
                        Log.Debug("Previous persistency updated");
                    }
                }
            }
            Progress.StateProgress = 50;

            // Runs for both branches; in the non-rollback branch the new-package directory has
            // already been moved, so this delete only matters after a rollback.
            ProductSoftwarePackage.CleanupTemporaryFiles();
            DirectoryHelper.DeleteRecursive(ProductSoftwarePackage.NewPackageDirectory);

            // Clearing the updater flags also resets BootloaderConfigurationUpdated for the next
            // update.
            FirmwareUpdateFlagsUpdater.ClearAll();

            Progress.StateProgress = 100;
            Log.Debug("Cleanup done");
        }

        /// <summary>
        /// Asks the installer service to reboot. If that call returns, the method falls into
        /// HandleFailedReboot and blocks there.
        /// </summary>
        public void RebootDevice()
        {
            Log.Debug("Reboot device...");
            _installerService.Reboot();
            HandleFailedReboot();
        }

        /// <summary>
        /// A failed removal is only logged; callers go on as if the directory were gone.
        /// </summary>
        public static void RemoveTerminalApplication()
        {
            DirectoryHelper.DeleteRecursive(FirmwareUpdateConstants.TerminalApplicationDirectory);
            if (Directory.Exists(FirmwareUpdateConstants.TerminalApplicationDirectory))
            {
                Log.Error("Failed to remove existing terminal application");
            }
        }
        #endregion
        #region Private: ReadUpdaterVersionString, HandleFailedReboot, UpdateTerminalBootloader, UpdateTerminalBootloaderConfiguration, UpdateTerminalOperatingSystem, InstallOptionalComponents, DeleteCurrentTerminalApplicationBackup, UpdateTerminalApplication, CreateTemporaryTerminalApplicationBackup, UpdateDeviceSoftwareFiles, UpdateLogos, OnUpdateProgress, GetOptionalComponentsToUninstall, GetOptionalComponentsToInstall, StartTerminalApplication, IsUpdateRollbackRunning, AdjustTouchScreenSensitivity, ActivateCryptography

        private static string ReadUpdaterVersionString()
        {
            string assemblyFile = System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
            PRIRONOR.Spectra.BaseFramework.FileVersionInfo fileVersionInfo = PRIRONOR.Spectra.BaseFramework.FileVersionInfo.GetVersionInfo(assemblyFile);
            string version = StringHelper.Format("{0}.{1}.{2}.{3}", fileVersionInfo.FileMajorPart,
                                                 fileVersionInfo.FileMinorPart, fileVersionInfo.FileBuildPart,
                                                 fileVersionInfo.FilePrivatePart);
            return version;
        }

        /// <summary>
        /// Sets State to RebootingDevice and sleeps in one-second steps for as long as State keeps
        /// that value.
        /// </summary>
        private void HandleFailedReboot()
        {
            Progress.State = UpdateState.RebootingDevice;
            Log.Error("Reboot method has returned and was caught by wait forever");
            while (Progress.State == UpdateState.RebootingDevice)
            {
                System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Extraction is reported as 5 to 40 percent, then the installer service writes the
        /// bootloader image.
        /// </summary>
        private void UpdateTerminalBootloader()
        {
            Progress.State = UpdateState.UpdatingTerminalBootloader;
            Progress.StateProgress = 5;

            string imageFilePath = _newPackage.ExtractTerminalBootloader();

            Progress.StateProgress = 40;

            _installerService.InstallBootLoader(imageFilePath);

            Progress.StateProgress = 100;
        }

        /// <summary>
        /// After the configuration is written, HasSmallDisplayBootloaderConfiguration is set from
        /// the current HasSmallDisplay flag.
        /// </summary>
        private void UpdateTerminalBootloaderConfiguration()
        {
            Progress.State = UpdateState.UpdatingTerminalBootloaderConfiguration;
            Progress.StateProgress = 5;

            string configurationFilePath = _newPackage.ExtractTerminalBootloaderConfiguration();

            Progress.StateProgress = 40;

            _installerService.WriteBootLoaderConfiguration(configurationFilePath);

            Progress.StateProgress = 95;
            FirmwareUpdateFlagsCommon.HasSmallDisplayBootloaderConfiguration = FirmwareUpdateFlagsCommon.HasSmallDisplay;

            Progress.StateProgress = 100;
        }

        /// <summary>
        /// SystemFolderBackup.Create runs before the new image is installed; Execute restores that
        /// backup after the next start when it exists.
        /// </summary>
        private void UpdateTerminalOperatingSystem()
        {
            Progress.State = UpdateState.UpdatingTerminalOperatingSystem;
            Progress.StateProgress = 5;

            string imageFilePath = _newPackage.ExtractTerminalOperatingSystem();

            Progress.StateProgress = 50;
            SystemFolderBackup.Create();

            Progress.StateProgress = 55;


            Progress.StateProgress = 60;
            _installerService.InstallOperatingSystem(imageFilePath);

            Progress.StateProgress = 100;
        }

        /// <summary>
        /// Installs each component image from the package in the given order. Progress is the share
        /// of components done, using integer division: with 3 components the steps are 33, 66 and
        /// 100. Execute calls this only with a non-empty list, so the count is never zero here.
        /// </summary>
        private void InstallOptionalComponents(ICollection<string> optionalComponentsToInstall)
        {
            Progress.State = UpdateState.InstallingOptionalComponents;
            Progress.StateProgress = 1;
            int i = 0;
            var baseInstaller = OperatingSystemServicesLocator.Current.GetInstance<IOptionalComponentsInstallerService>();
            foreach (string optionalComponent in optionalComponentsToInstall)
            {
                // DirectoryInfo.Name gives the last path segment, so only the component's own name
                // is logged.
                Log.DebugFormat("Optional component installing: {0}", new DirectoryInfo(optionalComponent).Name);
                string imageFilePath = _newPackage.ExtractOptionalComponent(optionalComponent);

                baseInstaller.InstallOptionalComponent(imageFilePath);
                i++;
                Progress.StateProgress = 100 * i / optionalComponentsToInstall.Count;
                Log.DebugFormat("Optional component installed: {0}", new DirectoryInfo(optionalComponent).Name);
            }
        }

        /// <summary>
        /// Removes the previous application backup before Execute replaces the application.
        /// </summary>
        private static void DeleteCurrentTerminalApplicationBackup()
        {
            if (Directory.Exists(FirmwareUpdateConstants.TerminalApplicationBackupDirectory))
            {
                DirectoryHelper.DeleteRecursive(FirmwareUpdateConstants.TerminalApplicationBackupDirectory);
            }
        }

        /// <summary>
        /// The application directory is removed completely before extraction, so no files from the
        /// old version remain.
        /// </summary>
        private void UpdateTerminalApplication()
        {
            Progress.State = UpdateState.RemovingApplication;
            RemoveTerminalApplication();

            Progress.State = UpdateState.ExtractingApplication;
            _newPackage.ExtractApplication(FirmwareUpdateConstants.TerminalApplicationDirectory);
            Log.Debug("Terminal application updated");
        }

        /// <summary>
        /// Any older temporary backup is removed, then a fresh copy of the application is extracted
        /// from the package, independent of the files just installed.
        /// </summary>
        private void CreateTemporaryTerminalApplicationBackup()
        {
            Progress.State = UpdateState.BackupApplication;
            if (Directory.Exists(FirmwareUpdateConstants.TemporaryTerminalApplicationBackupDirectory))
            {
                DirectoryHelper.DeleteRecursive(
                    FirmwareUpdateConstants.TemporaryTerminalApplicationBackupDirectory);
            }

            _newPackage.ExtractApplication(FirmwareUpdateConstants.TemporaryTerminalApplicationBackupDirectory);

            Log.Debug("Temporary terminal application backup created");
        }

        /// <summary>
        /// CreateEmptyDirectory leaves an empty device software directory that is then filled from
        /// the package.
        /// </summary>
        private void UpdateDeviceSoftwareFiles()
        {
            Progress.State = UpdateState.RemovingDeviceSoftwareFiles;
            DirectoryHelper.CreateEmptyDirectory(BaseDirectories.DeviceSoftwareDirectory);

            Progress.State = UpdateState.ExtractingDeviceSoftwareFiles;
            _newPackage.ExtractDeviceSoftware(BaseDirectories.DeviceSoftwareDirectory);
            Log.Debug("Device software files updated");
        }

        /// <summary>
        /// Installs the boot logo through the installer service, then moves the startup logo into
        /// the application directory. A missing boot logo skips the startup logo as well.
        /// HasSmallDisplayLogos is recorded only when both logos were present.
        /// </summary>
        private void UpdateLogos()
        {
            Progress.State = UpdateState.UpdatingLogo;
            Progress.StateProgress = 0;

            string bootLogo = _newPackage.ExtractBootLogo();
            if (String.IsNullOrEmpty(bootLogo))
            {
                return;
            }

            Progress.StateProgress = 25;
            _installerService.InstallSplashScreen(bootLogo);

            Progress.StateProgress = 50;
            string startupLogo = _newPackage.ExtractStartupLogo();
            if (String.IsNullOrEmpty(startupLogo))
            {
                return;
            }

            Progress.StateProgress = 75;
            string targetFile = Path.Combine(FirmwareUpdateConstants.TerminalApplicationDirectory,
                                             "StartupLogo.png");
            // The existing file is deleted first because File.Move throws when the target already
            // exists.
            if (File.Exists(targetFile))
            {
                File.Delete(targetFile);
            }
            File.Move(startupLogo, targetFile);

            FirmwareUpdateFlagsCommon.HasSmallDisplayLogos = FirmwareUpdateFlagsCommon.HasSmallDisplay;

            string display = FirmwareUpdateFlagsCommon.HasSmallDisplay ? "for small display" : "for normal display";
            Log.DebugFormat("Logos updated ({0})", display);

            Progress.StateProgress = 100;
        }

        /// <summary>
        /// Shared handler for file manager and package extraction progress; the value applies to
        /// whatever State is current.
        /// </summary>
        private void OnUpdateProgress(object sender, PRIRONOR.DaVinci.Base.Progress.ProgressEventArgs e)
        {
            Progress.StateProgress = e.Progress;
        }

        /// <summary>
        /// Installed components that are not in the required list; the result is materialized so
        /// the installer is queried once.
        /// </summary>
        private static IEnumerable<string> GetOptionalComponentsToUninstall(IEnumerable<string> requiredOptionalComponents)
        {
            var installer = OperatingSystemServicesLocator.Current.GetInstance<IOptionalComponentsInstallerService>();
            return installer.InstalledOptionalComponents
                .Where(oc => !requiredOptionalComponents.Contains(oc))
                .ToList();
        }

        /// <summary>
        /// Required components that are not installed yet. InstalledOptionalComponents is read
        /// again for every element in the filter.
        /// </summary>
        private static List<string> GetOptionalComponentsToInstall(IEnumerable<string> requiredOptionalComponents)
        {
            var installer = OperatingSystemServicesLocator.Current.GetInstance<IOptionalComponentsInstallerService>();
            return requiredOptionalComponents
                .Where(oc => !installer.InstalledOptionalComponents.Contains(oc))
                .ToList();
        }

        /// <summary>
        /// Returns null without starting anything when the application executable does not exist;
        /// TriggerFinish treats null as a failed start.
        /// </summary>
        private static Process StartTerminalApplication()
        {
            Log.Debug("Creating process to start new terminal application...");
            var applicationPath = FirmwareUpdateConstants.TerminalApplication;
            var startInfo = new ProcessStartInfo(applicationPath, string.Empty);

            if (!File.Exists(applicationPath))
            {
                Log.Error("Application not found: " + applicationPath);
                return null;
            }

            Log.Debug("Starting new terminal application process...");
            Process process = Process.Start(startInfo);
            return process;
        }

        /// <summary>
        /// Cleanup chooses its rollback branch from the IsAutomaticRollback flag, which
        /// InitiateAutomaticRollback sets.
        /// </summary>
        private static bool IsUpdateRollbackRunning()
        {
            return FirmwareUpdateFlagsCommon.IsAutomaticRollback;
        }

        /// <summary>
        /// A countdown asks the user to clear the screen before Calibrate runs, followed by a
        /// one-second pause before the result text is shown.
        /// </summary>
        private static void AdjustTouchScreenSensitivity(UpdateProgressReporting reporting)
        {
            reporting.ShowCountdown("REMOVE ALL OBJECTS FROM SCREEN", "adjust touch screen sensitivity", 5);
            reporting.WriteSplashScreenText("Adjusting touch screen sensitivity...");
            var touchControlService = OperatingSystemServicesLocator.Current.GetInstance<ITouchControlService>();
            touchControlService.Calibrate();
            System.Threading.Thread.Sleep(1000);

            reporting.WriteSplashScreenText("Touch screen sensitivity adjusted!", 1000);
            Log.Debug("Touch screen sensitivity adjusted");
        }

        /// <summary>
        /// Checks the mandatory crypto store. If it is not secured, the package's public key is
        /// installed and the check is repeated. A second failure empties the public key
        /// installation directory, reports the error and returns false, which becomes Execute's
        /// result.
        /// </summary>
        private bool ActivateCryptography(UpdateProgressReporting reporting)
        {
            Log.Debug("Analyzing security status...");
            var cryptographyService = OperatingSystemServicesLocator.Current.GetInstance<ICryptographyService>();

            Log.Debug("Cryptography service created - calling method AnalyzeSecurityStatus");
            if (cryptographyService.AnalyzeSecurityStatus(CryptoStoreType.Mandatory) == SecurityStatus.Secured)
            {
                Log.Debug("Cryptography already enabled");
                return true;
            }

            Log.Debug("Cryptography not enabled - installing public key...");
            _newPackage.InstallPublicKey();

            Log.Debug("Public key installed - calling method AnalyzeSecurityStatus again");
            if (cryptographyService.AnalyzeSecurityStatus(CryptoStoreType.Mandatory) == SecurityStatus.Secured)
            {
                reporting.WriteSplashScreenText("Cryptography enabled", 1000);
                Log.Debug("Cryptography enabled");
                return true;
            }

            Log.Debug("Error detected during enabling of cryptography - creating empty public key directory...");
            DirectoryHelper.CreateEmptyDirectory(ProductSoftwarePackage.PublicKeyInstallationDirectory);

            reporting.ReportError("Enabling of cryptography failed", "Exit installation");
            return false;
        }

        #endregion
    }
}
