/*
 * Groups catalog, directory and file access and free-space queries into one disposable entry
 * point.
 */
using System;

namespace PRIRONOR.DaVinci.Base.FileSystem
{
   public interface IFileSystem : IDisposable
   {
      StorageInfo GetFreeDiskSpace(string path);

      IFileSystemCatalog Catalog { get; }

      IDirectory Directory { get; }

      IFile File { get; }
   }
}
