/*
 * Exposes boolean flags related to updates that survive restarts, each flag stored through
 * PersistentFlag as the existence of a directory named after it. The flags live in three places:
 * the current persistency directory, the system data area on the flash disk and the temporary
 * directory on the SD card. The setters of the four installation and rollback modes keep those
 * modes mutually exclusive. IsInFirmwareUpdateScenario reports whether any mode is set, and
 * ClearAllTemporary resets the temporary flags while leaving the other flags untouched.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace PRIRONOR.Newton.Updater
{
  [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flags")]
  public static class FirmwareUpdateFlagsCommon
  {
    /// <summary>
    /// Flag paths are fixed when the class is first used, so they follow the root directory in
    /// effect at that moment.
    /// </summary>
    private static readonly string PersistencyFlagDirectory = Path.Combine(PersistencyDirectories.CurrentPersistencyDirectory, "FlagsCommon");
    private static readonly string IsAutomaticFirmwareUpdateDisabledFlag = Path.Combine(PersistencyFlagDirectory, "IsAutomaticFirmwareUpdateDisabled");

    private static readonly string SystemDataFlagDirectory = Path.Combine(FirmwareUpdateConstants.SystemDataDirectory, "FlagsCommon");
    private static readonly string HasSmallDisplayFlag = Path.Combine(SystemDataFlagDirectory, "HasSmallDisplay");
    private static readonly string HasSmallDisplayBootloaderConfigurationFlag = Path.Combine(SystemDataFlagDirectory, "HasSmallDisplayBootloaderConfiguration");
    private static readonly string HasSmallDisplayLogosFlag = Path.Combine(SystemDataFlagDirectory, "HasSmallDisplayLogos");
    private static readonly string HasNoDoorHardKeysFlag = Path.Combine(SystemDataFlagDirectory, "HasNoDoorHardKeys");

    /// <summary>
    /// The flags in this directory are the ones ClearAllTemporary resets.
    /// </summary>
    private static readonly string TempFlagDirectory = Path.Combine(BaseDirectories.TemporaryDirectory, "FlagsCommon");
    private static readonly string IsAutomaticInstallationFlag = Path.Combine(TempFlagDirectory, "IsAutomaticInstallation");
    private static readonly string IsManualInstallationFlag = Path.Combine(TempFlagDirectory, "IsManualInstallation");
    private static readonly string IsAutomaticRollbackFlag = Path.Combine(TempFlagDirectory, "IsAutomaticRollback");
    private static readonly string IsManualRollbackFlag = Path.Combine(TempFlagDirectory, "IsManualRollback");

    private static readonly string IsFirstRunDuringInstallationOrRollbackFlag = Path.Combine(TempFlagDirectory, "IsFirstRunDuringInstallationOrRollback");

    public static bool IsAutomaticFirmwareUpdateDisabled
    {
      get { return PersistentFlag.Read(IsAutomaticFirmwareUpdateDisabledFlag); }
      set { PersistentFlag.Write(IsAutomaticFirmwareUpdateDisabledFlag, value); }
    }

    public static bool HasSmallDisplay
    {
      get { return PersistentFlag.Read(HasSmallDisplayFlag); }
      set { PersistentFlag.Write(HasSmallDisplayFlag, value); }
    }

    public static bool HasSmallDisplayBootloaderConfiguration
    {
      get { return PersistentFlag.Read(HasSmallDisplayBootloaderConfigurationFlag); }
      set { PersistentFlag.Write(HasSmallDisplayBootloaderConfigurationFlag, value); }
    }

    public static bool HasSmallDisplayLogos
    {
      get { return PersistentFlag.Read(HasSmallDisplayLogosFlag); }
      set { PersistentFlag.Write(HasSmallDisplayLogosFlag, value); }
    }

    public static bool HasNoDoorHardKeys
    {
      get { return PersistentFlag.Read(HasNoDoorHardKeysFlag); }
      set { PersistentFlag.Write(HasNoDoorHardKeysFlag, value); }
    }

    public static bool IsInFirmwareUpdateScenario
    {
      // True if at least one of the four mode flags exists. Each read checks a directory, so this
      // can touch the disk up to four times.
      get { return IsAutomaticInstallation || IsManualInstallation || IsAutomaticRollback || IsManualRollback; }
    }

    public static bool IsAutomaticInstallation
    {
      get { return PersistentFlag.Read(IsAutomaticInstallationFlag); }
      internal set
      {
        PersistentFlag.Write(IsAutomaticInstallationFlag, value);
        // Setting true clears the other three modes; for example, switching from manual to
        // automatic installation leaves only the automatic flag. Setting false clears only this
        // flag. The cascade stops because the other setters are called with false and so do not
        // cascade further.
        if (value)
        {
          IsManualInstallation = false;
          IsAutomaticRollback = false;
          IsManualRollback = false;
        }
      }
    }

    public static bool IsManualInstallation
    {
      get { return PersistentFlag.Read(IsManualInstallationFlag); }
      internal set
      {
        PersistentFlag.Write(IsManualInstallationFlag, value);
        if (value)
        {
          IsAutomaticInstallation = false;
          IsAutomaticRollback = false;
          IsManualRollback = false;
        }
      }
    }

    /// <summary>
    /// Unlike the installation modes, the rollback flags cannot be read from outside the assembly.
    /// </summary>
    internal static bool IsAutomaticRollback
    {
      get { return PersistentFlag.Read(IsAutomaticRollbackFlag); }
      set
      {
        PersistentFlag.Write(IsAutomaticRollbackFlag, value);
        if (value)
        {
          IsAutomaticInstallation = false;
          IsManualInstallation = false;
          IsManualRollback = false;
        }
      }
    }

    internal static bool IsManualRollback
    {
      get { return PersistentFlag.Read(IsManualRollbackFlag); }
      set
      {
        PersistentFlag.Write(IsManualRollbackFlag, value);
        if (value)
        {
          IsAutomaticInstallation = false;
          IsManualInstallation = false;
          IsAutomaticRollback = false;
        }
      }
    }

    /// <summary>
    /// Not part of the mode exclusion: it is set and cleared on its own and reset by
    /// ClearAllTemporary.
    /// </summary>
    public static bool IsFirstRunDuringInstallationOrRollback
    {
      get { return PersistentFlag.Read(IsFirstRunDuringInstallationOrRollbackFlag); }
      set { PersistentFlag.Write(IsFirstRunDuringInstallationOrRollbackFlag, value); }
    }

    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Used in terminal application")]
    internal static void ClearAllTemporary ()
    {
      // The order does not matter, because each write of false touches only its own flag and does
      // nothing if the flag is already absent.
      IsAutomaticInstallation = false;
      IsManualInstallation = false;
      IsAutomaticRollback = false;
      IsManualRollback = false;
      IsFirstRunDuringInstallationOrRollback = false;
    }
  }
}
