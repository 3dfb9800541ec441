namespace PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate
{
  /// <summary>
  /// Defines the states the firmware update service can have
  /// </summary>
  public enum FirmwareUpdateState
  {
    /// <summary>
    /// No update active
    /// </summary>
    Idle,

    /// <summary>
    /// Selecting source e.g. USB-Stick for firmware-package
    /// </summary>
    SelectingSource,

    /// <summary>
    /// Scanning source e.g. USB-Stick for firmware-package
    /// </summary>
    ScanningSource,

    /// <summary>
    /// Selecting firmware-package
    /// </summary>
    SelectingPackage,

    /// <summary>
    /// Confirmation of manual rollback
    /// </summary>
    ConfirmingManualRollback,

    /// <summary>
    /// Verifying integrity of firmware contents
    /// </summary>
    CheckingPackage,

    /// <summary>
    /// Firmware-package is checked successfully
    /// </summary>
    PackageChecked,

    /// <summary>
    /// Firmware is transferred to terminal
    /// </summary>
    TransferringPackage,

    /// <summary>
    /// Checking firmware failed (e.g. due to a wrong hash sum)
    /// </summary>
    PackageValidationFailed,

    /// <summary>
    /// Source e.g. USB is removed. Scan for source need to wait until source is removed completely.
    /// </summary>
    SourceRemoved,

    /// <summary>
    /// Extracting updater from package
    /// </summary>
    ExtractingUpdater,

    /// <summary>
    /// Executing first run of extracted updater
    /// </summary>
    ExecutingFirstRun,

    /// <summary>
    /// Incompatibility between device and terminal software detected
    /// </summary>
    SoftwareIncompatibilityDetectedAfterReplacement,

    /// <summary>
    /// Incompatibility between device LfT software and terminal software detected
    /// </summary>
    LegalForTradeIncompatibilityDetectedAfterReplacement,

    /// <summary>
    /// Waiting for confirmation of the installation of an automatic update after device replacement
    /// </summary>
    ConfirmingAutomaticInstallationAfterReplacement,

    /// <summary>
    /// Installing device software
    /// </summary>
    InstallingDeviceSoftware,

    /// <summary>
    /// Finished installing device software
    /// </summary>
    InstallationFinished,

    /// <summary>
    /// Waiting for confirmations
    /// </summary>
    ConfirmingInstallationFinish,
    Cancelling,
    ConfigureSourceNetworkSettings,
    ExtractConfig = ExecutingFirstRun,
    Restart = InstallationFinished,
    RestartWebserver = InstallingDeviceSoftware,
  }
}
