namespace PRIRONOR.DaVinci.BusinessLogic.Reset
{
    using System.Diagnostics.CodeAnalysis;
    using System.IO;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Api;
    using PRIRONOR.DaVinci.Base.FileSystem;
    using PRIRONOR.DaVinci.Base.Ioc;

    /// <summary>
    /// Holds flags for the business logic component.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flags")]
    public static class BusinessLogicFlags
    {
        /// <summary>
        /// The flag directory.
        /// </summary>
        private static readonly string FlagDirectory = Path.Combine(FileSystem.Catalog.TempDirectory, "Flags");

        /// <summary>
        /// The flag for checking bridge type data reset. This flag will be set after a successful 
        /// bridge type data reset exists.
        /// </summary>
        private static readonly string IsBridgeTypeDataResetFlag = Path.Combine(FlagDirectory, "IsBridgeTypeDataReset");

        /// <summary>
        /// Provides access to the file system management.
        /// </summary>
        /// <value>The file system management.</value>
        private static IFileSystem FileSystem
        {
            get
            {
                // Resolved on every access rather than cached.
                return ServiceLocator.Default.GetInstance<IFileSystem>();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the last reset was a bridge type data reset.
        /// One reason why this exists is for localization, because after a bridge type data reset we had exceptions
        /// as we tried to read the last seen editor state, which was set to a layout of an instrument we no longer have.
        /// </summary>
        public static bool IsBridgeTypeDataReset
        {
            get
            {
                // The value is kept in a file under the temp directory's Flags folder so that it
                // persists outside process memory.
                return PersistentFlag.Read(IsBridgeTypeDataResetFlag);
            }

            set
            {
                PersistentFlag.Write(IsBridgeTypeDataResetFlag, value);
            }
        }
    }
}
