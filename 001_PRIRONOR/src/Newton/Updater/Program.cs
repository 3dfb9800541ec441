/*
 * Runs a firmware update from the command line. It shows status on the splash screen, checks the
 * SD card, configures log4net from an embedded resource, and checks the XLDR and OS image versions
 * before handing the new package to UpdateProcess. The static _process and _reporting are created
 * once in Main and used by the rollback and undo helpers, so those helpers may only run after that
 * point. Failures return exit code 1 through ExitProcess, which clears the update flags, and the
 * undo and rollback paths also remove the new package and installer folders. A restart within an
 * update scenario skips automatic initiation and goes straight to finding the new package.
 */
namespace PRIRONOR.Newton.Updater
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Threading;
    using log4net;
    using log4net.Config;
    using Spectra.OperatingSystemInterface;
    using Properties;
    using Spectra.BaseFramework;

    internal static class Program
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(Program));

        private static UpdateProcess _process;

        private static UpdateProgressReporting _reporting;

        [MTAThread]
        public static int Main(string[] args)
        {
            // Initialized before the try so that the finally block can always clean it up; every
            // splash screen and device query below depends on it.
            OperatingSystemServicesLocator.Initialize();
            try
            {
                WriteSplashScreen("Starting updater...");
                Thread.Sleep(1000);

                // Fails before logging is configured and returns 1 directly, so ExitProcess does
                // not run and the update flags are not cleared on this path.
                if (!CheckInternalSdCard())
                {
                    return 1;
                }

                // The log4net configuration comes from an embedded resource string; nothing is
                // logged through Log before this point.
                var configBytes = Encoding.UTF8.GetBytes(Resources.TraceConfiguration);
                using (var configStream = new MemoryStream(configBytes))
                {
                    XmlConfigurator.Configure(configStream);
                }

                // Only shows the exception on screen and logs it; it neither catches nor recovers
                // from the failure.
                AppDomain.CurrentDomain.UnhandledException += (s, e) =>
                    {
                        WriteSplashScreen("Unexpected error in updater:\n" + e.ExceptionObject);
                        Log.Error("Unexpected error", (Exception)e.ExceptionObject);
                    };

                _process = new UpdateProcess();
                _reporting = new UpdateProgressReporting(_process.Progress);

                if (FirmwareUpdateFlagsCommon.IsInFirmwareUpdateScenario)
                {
                    Log.Debug("----------------- Update restarted");
                }
                else
                {
                    Log.Info("----------------- Update started ------------------");
                }

                if (!CheckXldrVersion())
                {
                    return ExitProcess(1);
                }

                if (!CheckOsImageVersion())
                {
                    return ExitProcess(1);
                }

                var productSoftwareFinder = new ProductSoftwareFinder();

                // Initiation happens only on a first start with the installer path argument; after
                // that, the new package is located the same way in both cases.
                if (IsAutomaticInstallationInitiation(args))
                {
                    var initSuccessful = _process.InitiateAutomaticInstallation(_reporting);
                    if (!initSuccessful)
                    {
                        UndoInitialization("Automatic installation initialization failed");
                        return ExitProcess(1);
                    }

                    LogCurrentInstallation(productSoftwareFinder);
                }

                var package = productSoftwareFinder.FindNewPackage();

                if (package == null)
                {
                    UndoInitialization("No new package found");
                    return ExitProcess(1);
                }

                // From here on, a failure goes through AutomaticRollbackDueToErrorDuring, which
                // also undoes the initialization.
                var firmwareUpdateSuccessful = _process.Execute(_reporting, package);

                if (!firmwareUpdateSuccessful)
                {
                    AutomaticRollbackDueToErrorDuring("installation of new package");
                    return ExitProcess(1);
                }

                var successfulInitialStart = _process.TriggerFinish(_reporting);
                if (!successfulInitialStart)
                {
                    AutomaticRollbackDueToErrorDuring("initial start of new terminal application");
                    return ExitProcess(1);
                }

                _process.PrepareInstallationInfo();
                _process.Cleanup();

                _reporting.ReportExitAndResetSplashScreenToInitialState(true);
            }
            finally
            {
                // Runs after any return inside the try, so ExitProcess for those paths has already
                // run before cleanup, while the final ExitProcess(0) runs after it.
                OperatingSystemServicesLocator.Cleanup();
            }

            return ExitProcess(0);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Displaying the current installation version must not fail an installation.")]
        private static void LogCurrentInstallation(ProductSoftwareFinder productSoftwareFinder)
        {
            try
            {
                // Note! This code need the current-, new- and previous-folders. Therefore we log this now
                // and not at the start of the firmware update.
                var currentPackage = productSoftwareFinder.FindCurrentPackage();

                // Info stays null unless Analyze succeeded on the package that was found, so that
                // case is treated like finding no package.
                if (currentPackage == null || currentPackage.Info == null)
                {
                    Log.Warn("Unable to read current package version, no package found");
                    return;
                }

                var info = currentPackage.Info;
                Log.InfoFormat("Current package: {0} {1} {2}", info.Name, info.Id, info.Version);
            }
            catch (Exception ex)
            {
                Log.Warn("Unable to read current package version due to exception", ex);
            }
        }

        private static bool CheckInternalSdCard()
        {
            WriteSplashScreen("Checking hardware - SD card...");
            var internalSDCardLocation = new StorageLocation(BaseDirectories.InternalSdCardRootDirectory, 99);
            var status = internalSDCardLocation.CheckStatus();
            var error = string.Empty;
            // Each failure state maps to its own message, Available leaves error empty, and any
            // state not listed counts as a failure.
            switch (status)
            {
                case StorageLocationStatus.NotAvailable:
                    error = "No SD card found";
                    break;
                case StorageLocationStatus.Corrupt:
                    error = "SD card seems to be corrupt";
                    break;
                case StorageLocationStatus.Full:
                    error = "SD card seems to be full";
                    break;
                case StorageLocationStatus.WriteProtected:
                    error = "SD card seems to be write protected";
                    break;
                case StorageLocationStatus.Available:
                    break;
                default:
                    error = "Unknown SD card state";
                    break;
            }

            if (string.IsNullOrEmpty(error))
            {
                return true;
            }

            // Leaves the message on screen for ten seconds before Main returns 1.
            WriteSplashScreen(error + " - exit updater in 10s");
            Thread.Sleep(10000);
            return false;
        }

        private static bool CheckXldrVersion()
        {
            var supportedXldrVersions = new List<string> { "0.0.0", "1.0.0", "1.1.1", "1.1.2" };

            WriteSplashScreen("Checking hardware - XLDR...");
            var deviceInfoService = OperatingSystemServicesLocator.Current.GetInstance<IDeviceInfoService>();
            var xldrVersion = deviceInfoService.XldrVersion;
            var xldrVersionToCheck = string.Concat(xldrVersion.Major, ".", xldrVersion.Minor, ".", xldrVersion.Build);
            if (supportedXldrVersions.Contains(xldrVersionToCheck))
            {
                return true;
            }

            // UndoInitialization shows the error on the splash screen before Main exits with 1.
            UndoInitialization("Hardware check failed - unsupported XLDR (version " + xldrVersionToCheck + ") found");
            return false;
        }

        private static bool CheckOsImageVersion()
        {
            WriteSplashScreen("Checking hardware - Flash file system...");
            var deviceInfoService = OperatingSystemServicesLocator.Current.GetInstance<IDeviceInfoService>();
            var osImageVersion = deviceInfoService.OSImageVersion;

            // Check if the currently installed OS image is at least 2.4.3.63 (including security release number)
            if (IsAtLeastVersion(osImageVersion, new Version(2, 4, 3, 63)) ||

                // Check if the currently installed OS image version is within the 2.4.0 branch. In this case we don't need to check the security release number
                // because there will never be such a version in the 2.4.0 branch having security release numbers.
                IsAtLeastBranchVersion(osImageVersion, new Version(2, 4, 0, 40)))
            {
                return true;
            }

            UndoInitialization("Hardware check failed - Flash file system needs to be formatted (OS version " + osImageVersion + ")");
            return false;
        }

        private static bool IsAtLeastVersion(Version foundVersion, Version requiredVersion)
        {
            return foundVersion.CompareTo(requiredVersion) >= 0;
        }

        private static bool IsAtLeastBranchVersion(Version foundVersion, Version requiredVersion)
        {
            var nextHigherMajorVersion = new Version(requiredVersion.Major, requiredVersion.Minor, requiredVersion.Build + 1, 0);

            return (!IsAtLeastVersion(foundVersion, nextHigherMajorVersion)) && IsAtLeastVersion(foundVersion, requiredVersion);
        }

        private static int ExitProcess(int processExitCode)
        {
            // Any positive code clears the temporary common flags and all updater flags, while
            // zero leaves them untouched.
            if (processExitCode > 0)
            {
                FirmwareUpdateFlagsCommon.ClearAllTemporary();
                FirmwareUpdateFlagsUpdater.ClearAll();
                Log.Error("----------------- Update finished with error -----------------");
            }
            else
            {
                Log.Info("----------------- Update finished -----------------");
            }

            return processExitCode;
        }

        private static void AutomaticRollbackDueToErrorDuring(string actionDescription)
        {
            _reporting.ReportError(
                StringHelper.Format("Unexpected error during {0}", actionDescription), "Rollback update");
            // When rollback initiation succeeds, the user is asked to remove the USB disk, the
            // code waits for that and requests a reboot. UndoInitialization below runs in both
            // branches once those calls return.
            var initSuccessful = _process.InitiateAutomaticRollback(_reporting);
            if (initSuccessful)
            {
                _reporting.WriteSplashScreenText("Please remove USB disk...");
                UpdateProcess.WaitUntilTheUsbDiskIsRemoved();
                _process.RebootDevice();
            }

            UndoInitialization("Automatic rollback initialization failed");
        }

        private static void UndoInitialization(string errorText)
        {
            // Note! Do not delete current- and previous-folder at this point. This will be done later while reactivating the
            // old OS.
            DirectoryHelper.DeleteRecursive(ProductSoftwarePackage.NewPackageDirectory);
            DirectoryHelper.DeleteRecursive(ProductSoftwarePackage.UpdaterExtractionDirectory);
            ProductSoftwarePackage.CleanupTemporaryFiles();
            Log.Debug("Update initialization undone");
            // Reports the error and resets the splash screen here, so callers only need to return
            // the exit code.
            _reporting.ReportError(errorText, "Exit updater");
            _reporting.ReportExitAndResetSplashScreenToInitialState(false);
        }

        private static bool IsAutomaticInstallationInitiation(IList<string> args)
        {
            // With no arguments, or with an update already in progress, this is a normal start.
            // Otherwise the first argument must equal the installer path exactly, case included.
            if (args.Count <= 0 || FirmwareUpdateFlagsCommon.IsInFirmwareUpdateScenario)
            {
                return false;
            }

            return args[0] == @"\UsbDisk\Installer";
        }

        private static void WriteSplashScreen(string text)
        {
            // Talks to the splash service directly and shows the screen before every write, so it
            // works before _reporting exists and after the SD card check fails.
            var splashScreenService = OperatingSystemServicesLocator.Current.GetInstance<ISplashScreenService>();
            splashScreenService.Show();
            splashScreenService.WriteText(0, text, false);
        }
    }
}
