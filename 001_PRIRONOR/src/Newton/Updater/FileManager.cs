/*
 * File-system helpers for the updater: recursive file and directory listing, copying or moving a
 * directory tree with a progress event per file, and file-name cleaning. Zip operations are logged
 * and then passed on to a ZipFileStrategy created in the constructor. Copy and move walk the list
 * returned by GetAllFiles. For each file they rebuild the target path by replacing the source
 * prefix with the target path, create the needed directories, and raise OperationProgress.
 */
namespace PRIRONOR.Newton.Updater
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using DaVinci.Base.Progress;
  using DaVinci.Base.ZipStrategy;
  using log4net;
  using Spectra.BaseFramework;

  public class FileManager
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(FileManager));

    private readonly IZipFileService _zipFileService;
    private static readonly char[] InvalidFileNameChars = { '"', '<', '>', '|', ':', '*', '?', '\\', '/' };

    public event EventHandler<ProgressEventArgs> OperationProgress;

    public FileManager()
    {
      _zipFileService = new ZipFileStrategy();
    }

    /// <summary>
    /// Removes all characters which are not valid for a file name.
    /// </summary>
    /// <param name="fileName">Invalid file name.</param>
    /// <returns>Clean file name.</returns>
    public static string CleanFileName(string fileName)
    {
      // Each listed character is removed everywhere in turn, and all other characters are kept;
      // for example, "a:b?/c.txt" becomes "abc.txt".
      return InvalidFileNameChars.Aggregate(fileName, (current, c) => current.Replace(Convert.ToString(c, CultureInfo.InvariantCulture), string.Empty));
    }

    public static IList<string> GetAllFiles (string directory)
    {
      if (Directory.Exists(directory))
      {
        // The files of this directory come first, then those of each subdirectory, depth-first. A
        // missing directory yields an empty list instead of an exception.
        var files = new List<string>(Directory.GetFiles(directory));
        foreach (var subDirectory in Directory.GetDirectories(directory))
        {
          files.AddRange(GetAllFiles(subDirectory));
        }
        return files;
      }

      return new List<string>();
    }

    private static IList<string> GetAllDirectories (string directory)
    {
      if (Directory.Exists(directory))
      {
        var directories = new List<string>(Directory.GetDirectories(directory));
        // The loop runs over a snapshot because the recursion appends to the same list, which a
        // foreach over the live list would not allow. The result holds every nested directory, not
        // only the direct children.
        foreach (var subDirectory in directories.ToList())
        {
          directories.AddRange(GetAllDirectories(subDirectory));
        }
        return directories;
      }

      return new List<string>();
    }

    public void CopyDirectory (string sourcePath, string targetPath)
    {
      if (!Directory.Exists(sourcePath))
      {
        throw new ArgumentException("Directory doesn't exist.", sourcePath);
      }

      var files = GetAllFiles(sourcePath);
      int totalItems = files.Count;
      // Counting starts at 1, so the event for the last file has currentItem equal to totalItems,
      // which is 100 percent. An empty source raises no event at all.
      int currentItem = 1;

      foreach (var file in files)
      {
        // Only the leading source path is replaced by the target path.
        var targetFileName = targetPath + file.Substring(sourcePath.Length);
        var targetFileDirectory = Path.GetDirectoryName(targetFileName);

        DirectoryHelper.CreateDirectory(targetFileDirectory);
        // File.Copy without overwrite fails if the target file already exists.
        File.Copy(file, targetFileName);

        OnOperationProgress(totalItems, currentItem++);
      }

      var directories = GetAllDirectories(sourcePath);
      foreach (var directory in directories)
      {
        // This runs after the files so that empty source directories also appear in the target.
        // For example, source "D:\A", directory "D:\A\x\y" and target "E:\B" give "E:\B\x\y".
        var targetDirectoryName = targetPath + directory.Substring(sourcePath.Length);
        DirectoryHelper.CreateDirectory(targetDirectoryName);
      }
    }

    public void MoveDirectory (string sourcePath, string targetPath)
    {
      if (!Directory.Exists(sourcePath))
      {
        throw new ArgumentException("Directory doesn't exist.", sourcePath);
      }

      var files = GetAllFiles(sourcePath);
      int totalItems = files.Count;
      int currentItem = 1;

      foreach (var file in files)
      {
        // Same prefix swap as in CopyDirectory, so sourcePath and targetPath must agree on a
        // trailing separator. For example, source "D:\A\" with target "E:\B" turns "D:\A\x" into
        // "E:\Bx".
        var targetFileName = targetPath + file.Substring(sourcePath.Length);
        var targetFileDirectory = Path.GetDirectoryName(targetFileName);

        DirectoryHelper.CreateDirectory(targetFileDirectory);
        File.Move(file, targetFileName);

        OnOperationProgress(totalItems, currentItem++);
      }

      // In the target, only directories that held files are created; empty source subdirectories
      // are deleted with the source and not recreated.
      DirectoryHelper.DeleteRecursive(sourcePath);
    }

    public void CreateZipArchive (string zipFileName, IEnumerable<string> fileNames, bool preserveDirectoryHierarchy, string directoryPathInArchive)
    {
      Log.Info("Creating zip archive " + zipFileName);

      _zipFileService.CreateZipArchive(zipFileName, fileNames, preserveDirectoryHierarchy, directoryPathInArchive);
    }

    public void AppendFilesToZipArchive (string zipFileName, IEnumerable<string> fileNames, bool preserveDirectoryHierarchy, string directoryPathInArchive)
    {
      Log.Info("Appending files to zip archive " + zipFileName);

      _zipFileService.AppendFilesToZipArchive(zipFileName, fileNames, preserveDirectoryHierarchy, directoryPathInArchive);
    }

    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
    public void ExtractAllFromZipArchive (string zipFileName, string directory)
    {
      Log.Info("Extrating files from zip archive " + zipFileName);

      _zipFileService.ExtractAllFromZipArchive(zipFileName, directory);
    }

    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
    public IEnumerable<string> GetFileNamesFromZipArchive (string zipFileName)
    {
      return _zipFileService.GetFileNamesFromZipArchive(zipFileName);
    }

    private void OnOperationProgress(int totalItems, int currentItem)
    {
      // Skipped when nothing is subscribed.
      if (OperationProgress != null)
      {
        OperationProgress(this, new ProgressEventArgs(totalItems, currentItem));
      }
    }
  }
}
