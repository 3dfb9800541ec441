using System;
using System.Configuration;
using System.IO;
using System.Linq;

namespace PRIRONOR.DaVinci.Base.FileSystem
{
    /// <summary>
    /// The file system of the terminal: the directory catalog under one root plus directory and
    /// file access. The root is the application setting "FileSystemRoot" when the program's
    /// configuration file has one, else the root of the drive the program runs from (as on the
    /// terminal).
    /// </summary>
    public class FileSystem : IFileSystem
    {
        public const string RootDirectorySettingName = "FileSystemRoot";

        public FileSystem()
            : this(ConfigurationManager.AppSettings[RootDirectorySettingName])
        {
        }

        public FileSystem(string rootDirectory)
        {
            if (string.IsNullOrEmpty(rootDirectory))
            {
                rootDirectory = Path.GetPathRoot(FileSystemCatalog.ExecutingDirectory);
            }

            File = new File();
            Directory = new Directory(File);
            Catalog = new FileSystemCatalog(Path.GetFullPath(rootDirectory));
        }

        public IFileSystemCatalog Catalog { get; private set; }

        public IDirectory Directory { get; private set; }

        public IFile File { get; private set; }

        /// <summary>
        /// Capacity and free space of the volume that holds the path (the longest mount point or
        /// drive root the full path starts with).
        /// </summary>
        public StorageInfo GetFreeDiskSpace(string path)
        {
            var fullPath = Path.GetFullPath(path);
            var drive = DriveInfo.GetDrives()
                .Where(d => fullPath.StartsWith(d.RootDirectory.FullName, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(d => d.RootDirectory.FullName.Length)
                .First();
            return new StorageInfo((ulong)drive.TotalSize, (ulong)drive.AvailableFreeSpace);
        }

        public void Dispose()
        {
            Catalog.Dispose();
        }
    }
}
