/*
 * Groups three data-access objects with database backup, which writes through a caller-supplied
 * file system, and closing.
 */
using PRIRONOR.DaVinci.Base.FileSystem;

namespace PRIRONOR.DaVinci.Database
{
    public interface IDaVinciDatabase
    {
        IMethodDal MethodDal { get; }
        ISettingDal SettingDal { get; }
        IQualityManagementDal QualityManagementDal { get; }

        void BackupDatabase(string backupDirectory, bool includeHistoryInBackup, bool includeTypeDataInBackup, IFileSystem fileSystem);

        void Close();
    }
}
