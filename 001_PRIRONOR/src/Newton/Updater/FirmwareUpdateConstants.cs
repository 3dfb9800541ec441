/*
 * Fixed relative paths for the firmware update layout, combined once when the type is initialized.
 */
using System.IO;

namespace PRIRONOR.Newton.Updater
{
  public static class FirmwareUpdateConstants
  {
    /// <summary>
    /// This is a bare relative name that is not rooted at BaseDirectories.RootDirectory, so these
    /// flash-disk paths do not follow a root set at run time.
    /// </summary>
    public const string FlashDiskRootDirectory = "FlashDisk";

    public static readonly string SystemDataDirectory = Path.Combine(FlashDiskRootDirectory, "System");
    
    public static readonly string InfoDirectory= Path.Combine(SystemDataDirectory, "ProductSoftwareInfo");

    public static readonly string TerminalApplicationDirectory = Path.Combine(FlashDiskRootDirectory, "Application");

    /// <summary>
    /// Captures BaseDirectories.InternalSdCardRootDirectory when this class is first used, so
    /// setting RootDirectory later changes neither this value nor the other SD-card based values.
    /// With an empty root this gives "SDCard\Backup\MainApplication.work".
    /// </summary>
    public static readonly string TemporaryTerminalApplicationBackupDirectory = Path.Combine(Path.Combine(BaseDirectories.InternalSdCardRootDirectory, "Backup"), "MainApplication.work");

    public static readonly string TerminalApplicationBackupDirectory = Path.Combine(Path.Combine(BaseDirectories.InternalSdCardRootDirectory, "Backup"), "MainApplication");

    public static readonly string TerminalApplication = Path.Combine(TerminalApplicationDirectory, "MainApplication.exe");

    public static readonly string InstallationInfoDirectory = Path.Combine(BaseDirectories.TemporaryDirectory, "InstallationInfo");

    public static readonly string InstallationInfoOldFirmwareVersionDirectory = Path.Combine(InstallationInfoDirectory, "OldFirmwareVersion");

    public static readonly string InstallationInfoNewFirmwareVersionDirectory = Path.Combine(InstallationInfoDirectory, "NewFirmwareVersion");
  }
}
