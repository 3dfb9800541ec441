/*
 * Stores a boolean flag that survives restarts, using whether a directory exists at the given
 * path. Read checks for the directory through the file system service. Write creates the directory
 * to set the flag or deletes it to clear it.
 */
using System.Diagnostics.CodeAnalysis;
using log4net;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base
{
    [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag")]
    public static class PersistentFlag
    {
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag")]
        public static void Write(string persistentFlagPath, bool persistentFlagState)
        {
            // Does nothing if the flag already has the wanted state, so an existing directory is
            // not recreated and a missing one is not deleted again.
            if(persistentFlagState == Read(persistentFlagPath))
            {
                return;
            }

            if(persistentFlagState)
            {
                // Setting the flag creates an empty directory at the path. Clearing it deletes
                // that directory and everything inside it.
                DirectoryHelper.CreateEmptyDirectory(persistentFlagPath);
                Log.Debug(persistentFlagPath + " persistent flag set");
            }
            else
            {
                DirectoryHelper.DeleteRecursive(persistentFlagPath);
                Log.Debug(persistentFlagPath + " persistent flag cleared");
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag")]
        public static bool Read(string persistentFlagPath)
        {
            // A true result depends only on the directory existing, not on what it contains.
            return FileSystem.Directory.Exists(persistentFlagPath);
        }

        /// <summary>
        /// The service is looked up on every access, not cached, so a replaced IFileSystem
        /// registration takes effect straight away.
        /// </summary>
        private static IFileSystem FileSystem
        {
            get { return ServiceLocator.Default.GetInstance<IFileSystem>(); }
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(PersistentFlag));
    }
}
