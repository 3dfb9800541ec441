namespace PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate
{
  /// <summary>
  /// Defines the scenarios in which the firmware update can be executed
  /// </summary>
  public enum FirmwareUpdateScenario
  {
    /// <summary>
    /// No scenario
    /// </summary>
    None,

    /// <summary>
    /// Firmware update performed automatically after start-up due to a firmware incompatbility between device and terminal
    /// </summary>
    AutomaticInstallation,

    /// <summary>
    /// Firmware update performed after start-up chosen by the user
    /// </summary>
    ManualInstallation,

    /// <summary>
    /// Rollback of the firmware performed after start-up chosen by the user
    /// </summary>
    ManualRollback,

    /// <summary>
    /// Firmware update (new device FW &lt; terminal) performed automatically after start-up due to device replacement
    /// </summary>
    AutomaticInstallationAfterReplacement,

    /// <summary>
    /// Firmware update (new device FW &gt; terminal) performed automatically after start-up due to device replacement
    /// </summary>
    AutomaticRollback,
    ManualInstallationAfterReplacement = AutomaticRollback,
    AdditionalInstallation,
    Regular,
    RetryRollback,
  }
}
