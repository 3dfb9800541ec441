/*
 * Entry point that builds one IoC container, exposes it through ServiceLocator and passes it to
 * TerminalApplicationStarter. It then runs the startup stages in a fixed order, moving the start
 * screen's progress from 0 to 3 between them. Operating system services are cleaned up in finally
 * on every exit, including the early return and any exception.
 */
namespace PRIRONOR.DaVinci.MainApplication
{
    using System;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.MainApplication.Startup;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.OperatingSystemInterface;

    internal static class Program
    {
        [MTAThread]
        internal static void Main(string[] args)
        {
            var iocContainer = new IocContainer();

            ServiceLocator.Initialize(iocContainer, typeof(Program).Name);
            var applicationStarter = new TerminalApplicationStarter(iocContainer);
            OperatingSystemServicesLocator.Initialize();
            try
            {
                StartScreen.DisplayStartupProgress(0);

                applicationStarter.InitializeDirectories();
                applicationStarter.InitializeLogging();

                StartScreen.DisplayStartupProgress(1);

                applicationStarter.InitializeDatabase();

                StartScreen.DisplayStartupProgress(2);

                applicationStarter.InitializeInfrastructure();

                StartScreen.DisplayStartupProgress(3);

                // Settings are updated from the arguments before the check below reads
                // SystemSettings.
                applicationStarter.UpdateSettings(args);

                if (SystemSettings.General.ProductionTerminalEnabled && FirmwareUpdateFlagsCommon.IsFirstRunDuringInstallationOrRollback)
                {
                    // The flag is reset and Main returns, so this run never starts the GUI bridge.
                    FirmwareUpdateFlagsCommon.IsFirstRunDuringInstallationOrRollback = false;
                    return;
                }

                applicationStarter.InitializeGuiBridge();
            }
            finally
            {
                OperatingSystemServicesLocator.Cleanup();
            }
        }
    }
}
