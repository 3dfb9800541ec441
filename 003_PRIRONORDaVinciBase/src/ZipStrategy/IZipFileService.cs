/*
 * Zip archive operations: extract everything into a directory, create an archive or append to one
 * from file names, and list the file names an archive contains.
 */
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Base.ZipStrategy
{
   public interface IZipFileService
   {
      void ExtractAllFromZipArchive(string zipFileName , string directory);
      /// <summary>
      /// preserveDirectoryHierarchy and directoryPathInArchive control where added files are placed
      /// inside the archive.
      /// </summary>
      void AppendFilesToZipArchive(string zipFileName, IEnumerable<string> fileNames, bool preserveDirectoryHierarchy , string directoryPathInArchive);
      void CreateZipArchive(string zipFileName, IEnumerable<string> fileNames, bool preserveDirectoryHierarchy, string directoryPathInArchive);
      IEnumerable<string> GetFileNamesFromZipArchive(string zipFileName);
   }
}
