/*
 * Implements IZipFileService on top of DotNetZip: creating an archive, appending to an existing
 * one, extracting all entries and listing entry names. Each call opens its own ZipFile and
 * disposes it at the end, so nothing is kept between calls. The create, append and extract paths
 * set ZipErrorAction.Skip and send the library's status messages to a private TextWriter. That
 * writer turns only skip notices into log warnings, so unreadable input files are passed over and
 * noted instead of ending the operation.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Ionic.Zip;
using Ionic.Zlib;
using log4net;
using PRIRONOR.Spectra.BaseFramework;

#endregion

namespace PRIRONOR.DaVinci.Base.ZipStrategy
{
  public class ZipFileStrategy : IZipFileService
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(ZipFileStrategy));

    public void CreateZipArchive (string zipFileName, IEnumerable<string> fileNames, bool preserveDirectoryHierarchy, string directoryPathInArchive)
    {
      Log.Info("Creating zip archive " + zipFileName);

      using (var tw = new ZipFileTextWriter("CreateZipArchive " + zipFileName))
      {
        using (var zip = new ZipFile())
        {
          zip.ZipErrorAction = ZipErrorAction.Skip;
          zip.StatusMessageTextWriter = tw;
          // Under Skip, files that cannot be read are left out; the archive is written to disk
          // only by Save.
          zip.AddFiles(fileNames, preserveDirectoryHierarchy, directoryPathInArchive);
          zip.Save(zipFileName);
        }
      }
    }

    public void AppendFilesToZipArchive (string zipFileName, IEnumerable<string> fileNames, bool preserveDirectoryHierarchy, string directoryPathInArchive)
    {
      Log.Info("Appending files to zip archive " + zipFileName);

      using (var tw = new ZipFileTextWriter("AppendZipArchive " + zipFileName))
      {
        // Reading the existing archive and then saving it under the same name rewrites it with the
        // old and new entries together.
        using (var zip = ZipFile.Read(zipFileName))
        {
          zip.ZipErrorAction = ZipErrorAction.Skip;
          zip.StatusMessageTextWriter = tw;
          zip.AddFiles(fileNames, preserveDirectoryHierarchy, directoryPathInArchive);
          zip.Save(zipFileName);
        }
      }
    }

    public void ExtractAllFromZipArchive (string zipFileName, string directory)
    {
      Log.Info("Extracting files from zip archive " + zipFileName);

      try
      {
        using (var tw = new ZipFileTextWriter("AppendZipArchive " + zipFileName))
        {
          using (var zip = ZipFile.Read(zipFileName))
          {
            zip.ZipErrorAction = ZipErrorAction.Skip;
            zip.StatusMessageTextWriter = tw;
            zip.ExtractAll(directory);
          }
        }
      }
      catch (ZlibException exception)
      {
        // Only zlib decoding failures are turned into InvalidDataException; all other exceptions
        // pass through unchanged.
        throw new InvalidDataException(StringHelper.Format("Exception during extracting '{0}' to directory {1}'", zipFileName, directory), exception);
      }
    }

    public IEnumerable<string> GetFileNamesFromZipArchive (string zipFileName)
    {
      try
      {
        using (var zip = ZipFile.Read(zipFileName))
        {
          return zip.EntryFileNames;
        }
      }
      catch (Exception exception)
      {
        // Unlike extraction, any exception raised while opening or listing the archive is wrapped
        // in InvalidDataException.
        throw new InvalidDataException(StringHelper.Format("Exception during opening the zip file '{0}'", zipFileName), exception);
      }
    }

    private class ZipFileTextWriter : TextWriter
    {
      private readonly string _logContext;

      public ZipFileTextWriter (string logContext) : base(CultureInfo.InvariantCulture)
      {
        _logContext = logContext;
      }

      public override Encoding Encoding
      {
        get { return Encoding.UTF8; }
      }

      public override void WriteLine (string value)
      {
        // All other status lines from the library are dropped. Only skip notices reach the log,
        // prefixed with the operation and archive name.
        if (value.Contains("Skipping"))
        {
          Log.WarnFormat("{0} {1}", _logContext, value);
        }
      }
    }
  }
}
