using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater
{
    /// <summary>
    /// This class provides flags used to control the firmware update process. It is common to the terminal application and the updater.
    /// </summary>
    public static class FirmwareUpdateFlagsCommon
    {
        /// <summary>
        /// The flag paths are lambdas so that every access resolves the directory from the file
        /// system registered at that moment, rather than capturing a path when the type is first
        /// loaded.
        /// </summary>
        private static readonly Func<string> PersistencyFlagDirectory = () => Path.Combine(FileSystem.Catalog.CurrentPersistenceDirectory, "FlagsCommon");

        /// <summary>
        /// This flag lives under the persistence directory, so it outlives the temporary flags kept
        /// under the temp directory.
        /// </summary>
        private static readonly Func<string> IsAutomaticFirmwareUpdateDisabledFlag = () => Path.Combine(PersistencyFlagDirectory(), "IsAutomaticFirmwareUpdateDisabled");

        /// <summary>
        /// Hardware and display traits are kept apart from the update flags, under the system data
        /// directory.
        /// </summary>
        private static readonly Func<string> SystemDataFlagDirectory = () => Path.Combine(FileSystem.Catalog.SystemDataDirectory, "FlagsCommon");

        private static readonly Func<string> HasSmallDisplayFlag = () => Path.Combine(SystemDataFlagDirectory(), "HasSmallDisplay");

        private static readonly Func<string> HasSmallDisplayBootloaderConfigurationFlag = () => Path.Combine(SystemDataFlagDirectory(), "HasSmallDisplayBootloaderConfiguration");

        private static readonly Func<string> HasSmallDisplayLogosFlag = () => Path.Combine(SystemDataFlagDirectory(), "HasSmallDisplayLogos");

        private static readonly Func<string> HasNoDoorHardKeysFlag = () => Path.Combine(SystemDataFlagDirectory(), "HasNoDoorHardKeys");

        /// <summary>
        /// The scenario flags and the first-run flag all live under the temp directory, and
        /// ClearAllTemporary resets them together.
        /// </summary>
        private static readonly Func<string> TempFlagDirectory = () => Path.Combine(FileSystem.Catalog.TempDirectory, "FlagsCommon");

        private static readonly Func<string> IsAutomaticInstallationFlag = () => Path.Combine(TempFlagDirectory(), "IsAutomaticInstallation");

        private static readonly Func<string> IsManualInstallationFlag = () => Path.Combine(TempFlagDirectory(), "IsManualInstallation");

        private static readonly Func<string> IsAutomaticRollbackFlag = () => Path.Combine(TempFlagDirectory(), "IsAutomaticRollback");

        private static readonly Func<string> IsManualRollbackFlag = () => Path.Combine(TempFlagDirectory(), "IsManualRollback");

        private static readonly Func<string> IsFirstRunDuringInstallationOrRollbackFlag = () => Path.Combine(TempFlagDirectory(), "IsFirstRunDuringInstallationOrRollback");

        private static IFileSystem FileSystem
        {
            get
            {
                // The file system is looked up on every access and is never cached, so a
                // replacement registered in the service locator takes effect immediately.
                return ServiceLocator.Default.GetInstance<IFileSystem>();
            }
        }

        /// <summary>
        /// This flag controls if the automatic firmware update functionality should be executed or not.<br />
        /// It is stored in the persistency directory of the terminal application. It will not be deleted in the standard terminal software reset, but will be set to
        /// '<code>false</code>' in the factory reset (terminal software reset of level 2).
        /// </summary>
        public static bool IsAutomaticFirmwareUpdateDisabled
        {
            get
            {
                // The flag value is whatever PersistentFlag reads back from the file at this path;
                // nothing is held in memory here.
                return PersistentFlag.Read(IsAutomaticFirmwareUpdateDisabledFlag());
            }

            set
            {
                PersistentFlag.Write(IsAutomaticFirmwareUpdateDisabledFlag(), value);
            }
        }

        /// <summary>
        /// This flag reports if the terminal has a small display such as on terminals MT2 with a reduced size colour display.<br />
        /// It is store in the system data directory of the terminal, and it is set to '<code>false</code>' when this directory is created during its first use in factory.
        /// Refer to the DaVinci developer documentation for more details further down under '<i>4.6.5. Directories and Files in TerminalData\SystemData</i>'.
        /// </summary>
        public static bool HasSmallDisplay
        {
            get
            {
                return PersistentFlag.Read(HasSmallDisplayFlag());
            }

            set
            {
                PersistentFlag.Write(HasSmallDisplayFlag(), value);
            }
        }

        /// <summary>
        /// This flag reports if the terminal has a bootloader for the small display or not.<br />
        /// It is store in the system data directory of the terminal, and it is set to '<code>false</code>' when this directory is created during its first use in factory.
        /// Refer to the DaVinci developer documentation for more details further down under '<i>4.6.5. Directories and Files in TerminalData\SystemData</i>'.
        /// </summary>
        public static bool HasSmallDisplayBootloaderConfiguration
        {
            get
            {
                return PersistentFlag.Read(HasSmallDisplayBootloaderConfigurationFlag());
            }

            set
            {
                PersistentFlag.Write(HasSmallDisplayBootloaderConfigurationFlag(), value);
            }
        }

        /// <summary>
        /// This flag reports if the terminal has logo files for the small display or not.<br />
        /// It is store in the system data directory of the terminal, and it is set to '<code>false</code>' when this directory is created during its first use in factory.
        /// Refer to the DaVinci developer documentation for more details further down under '<i>4.6.5. Directories and Files in TerminalData\SystemData</i>'.
        /// </summary>
        public static bool HasSmallDisplayLogos
        {
            get
            {
                return PersistentFlag.Read(HasSmallDisplayLogosFlag());
            }

            set
            {
                PersistentFlag.Write(HasSmallDisplayLogosFlag(), value);
            }
        }
        
        /// <summary>
        /// This flag reports if the terminal has hard buttons for door actuators or not.<br />
        /// It is store in the system data directory of the terminal, and it is copied from the terminal to the package during installation.
        /// Refer to the DaVinci developer documentation for more details further down under '<i>4.6.5. Directories and Files in TerminalData\SystemData</i>'.
        /// </summary>
        public static bool HasNoDoorHardKeys
        {
            get
            {
                return PersistentFlag.Read(HasNoDoorHardKeysFlag());
            }

            set
            {
                PersistentFlag.Write(HasNoDoorHardKeysFlag(), value);
            }
        }

        /// <summary>
        /// Reports if the terminal is in any firmware update scenario or not.
        /// </summary>
        public static bool IsInFirmwareUpdateScenario
        {
            get
            {
                // This is only an OR of the four scenario flags. The first-run flag is not part of
                // it.
                return IsAutomaticInstallation || IsManualInstallation || IsAutomaticRollback || IsManualRollback;
            }
        }

        /// <summary>
        /// This flag specifies whether the terminal goes through <see cref="ProgressTextResources.StartPageFeedbackInstall">this</see> automatic firmware update
        /// scenario right now or not.<br />
        /// It is stored in the temporary directories of the terminal. It will not be deleted in the standard terminal software reset, but will be set to
        /// '<code>false</code>' in the factory reset (terminal software reset of level 2).
        /// </summary>
        public static bool IsAutomaticInstallation
        {
            get
            {
                return PersistentFlag.Read(IsAutomaticInstallationFlag());
            }

            internal set
            {
                // The flag is written first. When it is true, the other three scenario flags are
                // then cleared, so at most one scenario stays set. Writing false clears only this
                // flag.
                PersistentFlag.Write(IsAutomaticInstallationFlag(), value);
                if (value)
                {
                    // These go through the sibling setters with false. A false write never
                    // cascades, so the setters cannot recurse into each other.
                    IsManualInstallation = false;
                    IsAutomaticRollback = false;
                    IsManualRollback = false;
                }
            }
        }

        /// <summary>
        /// This flag specifies whether the terminal goes through <see cref="ProgressTextResources.StartPageFeedbackInstall">this</see> manual firmware update
        /// scenario right now or not.<br />
        /// It is stored in the temporary directories of the terminal. It will not be deleted in the standard terminal software reset, but will be set to
        /// '<code>false</code>' in the factory reset (terminal software reset of level 2).
        /// </summary>
        public static bool IsManualInstallation
        {
            get
            {
                return PersistentFlag.Read(IsManualInstallationFlag());
            }

            internal set
            {
                // This setter has the same mutual exclusion as IsAutomaticInstallation: setting it
                // true clears the other three scenario flags.
                PersistentFlag.Write(IsManualInstallationFlag(), value);
                if (value)
                {
                    IsAutomaticInstallation = false;
                    IsAutomaticRollback = false;
                    IsManualRollback = false;
                }
            }
        }

        /// <summary>
        /// This flag specifies whether the terminal goes through <see cref="ProgressTextResources.StartPageFeedbackRollback">this</see> automatic firmware update
        /// scenario right now or not.<br />
        /// It is stored in the temporary directories of the terminal. It will not be deleted in the standard terminal software reset, but will be set to
        /// '<code>false</code>' in the factory reset (terminal software reset of level 2).
        /// </summary>
        internal static bool IsAutomaticRollback
        {
            get
            {
                return PersistentFlag.Read(IsAutomaticRollbackFlag());
            }

            set
            {
                // This setter has the same mutual exclusion: setting it true clears both
                // installation flags and the manual rollback flag.
                PersistentFlag.Write(IsAutomaticRollbackFlag(), value);
                if (value)
                {
                    IsAutomaticInstallation = false;
                    IsManualInstallation = false;
                    IsManualRollback = false;
                }
            }
        }

        /// <summary>
        /// This flag specifies whether the terminal goes through <see cref="ProgressTextResources.StartPageFeedbackRollback">this</see> manual firmware update
        /// scenario right now or not.<br />
        /// It is stored in the temporary directories of the terminal. It will not be deleted in the standard terminal software reset, but will be set to
        /// '<code>false</code>' in the factory reset (terminal software reset of level 2).
        /// </summary>
        internal static bool IsManualRollback
        {
            get
            {
                return PersistentFlag.Read(IsManualRollbackFlag());
            }

            set
            {
                // This setter has the same mutual exclusion: setting it true clears both
                // installation flags and the automatic rollback flag.
                PersistentFlag.Write(IsManualRollbackFlag(), value);
                if (value)
                {
                    IsAutomaticInstallation = false;
                    IsManualInstallation = false;
                    IsAutomaticRollback = false;
                }
            }
        }

        /// <summary>
        /// This flags specifies if this is the first start of the new/rolled-back terminal software right after the firmware update process or not.<br />
        /// It is stored in the temporary directories of the terminal. It will not be deleted in the standard terminal software reset, but will be set to
        /// '<code>false</code>' in the factory reset (terminal software reset of level 2).
        /// </summary>
        public static bool IsFirstRunDuringInstallationOrRollback
        {
            get
            {
                return PersistentFlag.Read(IsFirstRunDuringInstallationOrRollbackFlag());
            }

            set
            {
                PersistentFlag.Write(IsFirstRunDuringInstallationOrRollbackFlag(), value);
            }
        }

        /// <summary>
        /// Resets some flags to their neutral value. Normally called in the software reset process.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Used in terminal application")]
        internal static void ClearAllTemporary()
        {
            // Every scenario flag is written false here. Because false writes never cascade, each
            // file is touched exactly once.
            IsAutomaticInstallation = false;
            IsManualInstallation = false;
            IsAutomaticRollback = false;
            IsManualRollback = false;
            // The first-run flag is separate from the scenario flags and has to be cleared
            // explicitly.
            IsFirstRunDuringInstallationOrRollback = false;
        }
    }
}
