using System.IO;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate
{
    /// <summary>
    /// A persistent storage of different flags to keep track of the update installation process.
    /// </summary>
    public static class FirmwareUpdateFlags
    {
        private static readonly string FlagDirectory = Path.Combine(FileSystem.Catalog.TempDirectory, "Flags");
        private static readonly string MetrologicalRelevantChangePerformedFlag = Path.Combine(FlagDirectory, "MetrologicalRelevantChangePerformed");
        private static readonly string IsServiceRepairRestoreInstallationFlag = Path.Combine(FlagDirectory, "IsServiceRepairRestoreInstallation");
        private static readonly string FormatApplicationStoragePartitionsFlag = Path.Combine(FlagDirectory, "FormatApplicationStoragePartitions");

        private static IFileSystem FileSystem
        {
            get
            {
                return ServiceLocator.Default.GetInstance<IFileSystem>();
            }
        }

        /// <summary>
        /// Persists whether a metrological relevant change was performed.
        /// </summary>
        public static bool MetrologicalRelevantChangePerformed
        {
            get
            {
                return PersistentFlag.Read(MetrologicalRelevantChangePerformedFlag);
            }
            set
            {
                PersistentFlag.Write(MetrologicalRelevantChangePerformedFlag, value);
            }
        }

        /// <summary>
        /// Persists whether a service/repair/notwendung restore installation is in progress.
        /// </summary>
        internal static bool IsServiceRepairRestoreInstallation
        {
            get
            {
                return PersistentFlag.Read(IsServiceRepairRestoreInstallationFlag);
            }
            set
            {
                PersistentFlag.Write(IsServiceRepairRestoreInstallationFlag, value);
            }
        }

        /// <summary>
        /// Persists whether the terminal application region should be formatted.
        /// </summary>
        public static bool IsFormatApplicationStoragePartitionsRequested
        {
            get
            {
                return PersistentFlag.Read(FormatApplicationStoragePartitionsFlag);
            }
            set
            {
                PersistentFlag.Write(FormatApplicationStoragePartitionsFlag, value);
            }
        }
    }
}
