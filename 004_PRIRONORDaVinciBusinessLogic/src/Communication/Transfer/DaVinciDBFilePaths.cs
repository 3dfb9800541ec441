/*
 * Builds relative names for the three database files by placing each catalog file's bare name
 * under a fixed folder. For example, a history database at any path becomes History\<name>. The
 * catalog is resolved on every access, so the names follow its current paths.
 */
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer
{
    internal class DaVinciDBFilePaths
    {
        private static IFileSystem FileSystem
        {
            get { return ServiceLocator.Default.GetInstance<IFileSystem>(); }
        }

        public static string DatabaseFileName
        {
            get { return "DaVinci\\" + System.IO.Path.GetFileName(FileSystem.Catalog.DaVinciDatabaseFilePath); }
        }

        public static string HistoryFileName
        {
            get { return "History\\" + System.IO.Path.GetFileName(FileSystem.Catalog.HistoryDatabaseFilePath); }
        }

        public static string TypeDataFileName
        {
            get { return "TypeData\\" + System.IO.Path.GetFileName(FileSystem.Catalog.TypeDatabaseFilePath); }
        }
    }
}
