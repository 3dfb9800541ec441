/*
 * Keeps one flag used only by the updater in the temporary directory, stored as a directory whose
 * existence means the flag is set.
 */
using System.IO;
using PRIRONOR.Spectra.BaseFramework;
using log4net;

namespace PRIRONOR.Newton.Updater
{
  internal static class FirmwareUpdateFlagsUpdater
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(FirmwareUpdateFlagsUpdater));

    /// <summary>
    /// The path is fixed at first use from BaseDirectories.TemporaryDirectory.
    /// </summary>
    private static readonly string FlagDirectory = Path.Combine(BaseDirectories.TemporaryDirectory, "FlagsUpdater");

    private static readonly string BootloaderConfigurationUpdatedFlag = Path.Combine(FlagDirectory, "BootloaderConfigurationUpdated");

    public static bool BootloaderConfigurationUpdated
    {
      get { return Directory.Exists(BootloaderConfigurationUpdatedFlag); }
      set
      {
        // An unchanged value returns early, so no directory work or log entry happens.
        if (value == BootloaderConfigurationUpdated)
        {
          return;
        }

        if (value)
        {
          DirectoryHelper.CreateEmptyDirectory(BootloaderConfigurationUpdatedFlag);
          Log.Debug("BootloaderConfigurationUpdated flag set");
        }
        else
        {
          DirectoryHelper.DeleteRecursive(BootloaderConfigurationUpdatedFlag);
          Log.Debug("BootloaderConfigurationUpdated flag cleared");
        }
      }
    }

    public static void ClearAll ()
    {
      // Resets by calling CreateEmptyDirectory on the whole flag directory rather than clearing
      // each flag.
      DirectoryHelper.CreateEmptyDirectory(FlagDirectory);
    }
  }
}
