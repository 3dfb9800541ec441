using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using PRIRONOR.Spectra.BaseFramework;
using log4net;

namespace PRIRONOR.Newton.Updater
{
  [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag")]
  public static class PersistentFlag
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(PersistentFlag));

    /// <summary>
    /// Sets or clears a persistent flag.
    /// </summary>
    /// <param name="persistentFlagPath">The path of the flag.</param>
    /// <param name="persistentFlagState">New boolean value of the flag (true = set; false = clear).</param>
    [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag")]
    public static void Write (String persistentFlagPath, Boolean persistentFlagState)
    {
      // Writing the value the flag already has does nothing, which keeps repeated writes cheap and
      // the log quiet.
      if (persistentFlagState == Read(persistentFlagPath))
      {
        return;
      }

      if (persistentFlagState)
      {
        DirectoryHelper.CreateEmptyDirectory(persistentFlagPath);

        Log.Debug(persistentFlagPath + " persistent flag set");
      }
      else
      {
        // Clearing also removes anything that was placed inside the flag directory.
        DirectoryHelper.DeleteRecursive(persistentFlagPath);

        Log.Debug(persistentFlagPath + " persistent flag cleared");
      }
    }

    /// <summary>
    /// Reads the value of the persistent flag.
    /// </summary>
    /// <param name="persistentFlagPath">The path of the flag.</param>
    [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag")]
    public static Boolean Read (String persistentFlagPath)
    {
      return Directory.Exists(persistentFlagPath);
    }
  }
}
