namespace PRIRONOR.DaVinci.Database
{
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.FileSystem;
    using PRIRONOR.DaVinci.Base.Ioc;

    /// <summary>
    /// Provides access to flags about database operations.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId="Flags")]
    public static class DatabaseFlags
    {
        /// <summary>
        /// Gets the directory holding the flag files.
        /// </summary>
        /// <value>The full path to the flag directory.</value>
        private static readonly string FlagDirectory = Path.Combine(FileSystem.Catalog.TempDirectory, "Flags");

        /// <summary>
        /// Gets the name of the flag file signalling that the application data should be reset
        /// next time the application is started.
        /// </summary>
        /// <value>The full path to the flag.</value>
        private static readonly string IsApplicationResetRequestedFlag = Path.Combine(FlagDirectory, "IsApplicationResetRequested");

        /// <summary>
        /// Gets the name of the flag file signalling that the masterdata should be reset
        /// next time the application is started.
        /// </summary>
        /// <value>The full path to the flag.</value>
        private static readonly string IsTypeDataResetRequestedFlag = Path.Combine(FlagDirectory, "IsTypeDataResetRequested");

        /// <summary>
        /// Gets the name of the flag file signalling that the logging should be reset
        /// next time the application is started.
        /// </summary>
        /// <value>The full path to the flag.</value>
        private static readonly string IsLogResetRequestedFlag = Path.Combine(FlagDirectory, "IsLogResetRequested");

        /// <summary>
        /// Gets the file system.
        /// </summary>
        /// <value>The file system.</value>
        private static IFileSystem FileSystem
        {
            get
            {
                // Resolved on every access rather than cached, so the flag paths use whichever
                // IFileSystem is registered when the class is first touched.
                return ServiceLocator.Default.GetInstance<IFileSystem>();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the application data should be reset next time the
        /// application is started.
        /// </summary>
        /// <value><c>true</c> if the environment should be reset; otherwise, <c>false</c>.</value>
        public static bool IsApplicationResetRequested
        {
            get
            {
                // The flag lives in a file under the temp directory, so a request survives a
                // restart and is read again at the next start.
                return PersistentFlag.Read(IsApplicationResetRequestedFlag);
            }

            set
            {
                // Writing false is expected to clear the request so the reset is not repeated at
                // every start.
                PersistentFlag.Write(IsApplicationResetRequestedFlag, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the master data should be reset next time the application
        /// is started.
        /// </summary>
        /// <value><c>true</c> if the master data should be reset; otherwise, <c>false</c>.</value>
        public static bool IsTypeDataResetRequested
        {
            get
            {
                // Each flag has its own file, so requesting a type data reset does not imply an
                // application or log reset.
                return PersistentFlag.Read(IsTypeDataResetRequestedFlag);
            }

            set
            {
                PersistentFlag.Write(IsTypeDataResetRequestedFlag, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the logging should be reset next time the application
        /// is started.
        /// </summary>
        /// <value><c>true</c> if the logging should be reset; otherwise, <c>false</c>.</value>
        public static bool IsLogResetRequested
        {
            get
            {
                // The value reflects the file at the moment of reading; no copy is kept in memory
                // between calls.
                return PersistentFlag.Read(IsLogResetRequestedFlag);
            }

            set
            {
                // Setting the same value twice leaves the same persisted state as setting it once.
                PersistentFlag.Write(IsLogResetRequestedFlag, value);
            }
        }
    }
}
