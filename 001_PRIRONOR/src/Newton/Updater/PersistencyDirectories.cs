/*
 * Names the directories and database files of stored data. Each value is rebuilt from
 * BaseDirectories on every read, so it follows the current RootDirectory.
 */
using System.IO;

namespace PRIRONOR.Newton.Updater
{
  public static class PersistencyDirectories
  {
    public static string TypeDataPersistencyDirectory
    {
      // The embedded backslash places this two levels below the flash disk, e.g.
      // "FlashDisk\System\TerminalTypeData" with an empty root.
      get { return Path.Combine(BaseDirectories.FlashDiskRootDirectory, @"System\TerminalTypeData"); }
    }

    public static string HistoryPersistencyDirectory
    {
      get { return Path.Combine(BaseDirectories.InternalSdCardRootDirectory, "History"); }
    }

    public static string CurrentPersistencyDirectory
    {
      get { return Path.Combine(BaseDirectories.InternalSdCardRootDirectory, "CurrentPersistency"); }
    }

    public static string PreviousPersistencyDirectory
    {
      get { return Path.Combine(BaseDirectories.InternalSdCardRootDirectory, "PreviousPersistency"); }
    }

    public static string PersistencyRollbackDirectory
    {
      // The rollback and new persistency directories sit under the temporary directory; the others
      // sit directly on the SD card root.
      get { return Path.Combine(BaseDirectories.TemporaryDirectory, "PersistencyRollback"); }
    }

    public static string NewPersistencyDirectory
    {
      get { return Path.Combine(BaseDirectories.TemporaryDirectory, "NewPersistency"); }
    }

    public static string LogDirectory
    {
      // Resolves to the same path as BaseDirectories.LogDirectory.
      get { return Path.Combine(BaseDirectories.InternalSdCardRootDirectory, "Log"); }
    }

    public static string DatabaseFileName
    {
      // The storage check reads this file's size when estimating the space an installation needs.
      get { return Path.Combine(CurrentPersistencyDirectory, "DaVinci.sqlite"); }
    }

    public static string HistoryFileName
    {
      get { return Path.Combine(HistoryPersistencyDirectory, "History.sqlite"); }
    }

    public static string TypeDataFileName
    {
      get { return Path.Combine(TypeDataPersistencyDirectory, "TypeData.sqlite"); }
    }
  }
}
