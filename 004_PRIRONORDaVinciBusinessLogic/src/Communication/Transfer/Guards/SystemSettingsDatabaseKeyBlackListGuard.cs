/*
 * Refuses the import of any system setting whose key appears in a fixed static list, so a settings
 * import cannot overwrite these values. IsProhibited is a plain membership test with no other
 * condition, and every key outside the list is allowed. The guard holds no instance state and
 * needs no constructor arguments, so one instance can serve any number of checks.
 */
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Guards
{
    /// <summary>
    /// Guard preventing import of dedicated system settings.
    /// Changing one of these values is not allowed
    /// <para>
    /// Keys specified in this blacklist:
    /// </para>
    /// </summary>
    internal class SystemSettingsDatabaseKeyBlackListGuard : IImportGuard
    {
        /// <summary>
        /// The entries mix literal key names with keys read from the settings maps. For BlockInfo,
        /// both the property name and the database key are listed, so a key in either spelling is
        /// refused. For LastOutcome, only the property name is listed. Adding a key here blocks its
        /// import, and removing a key lets imports overwrite it again.
        /// </summary>
        private static readonly List<string> SystemSettingsKeyBlacklist = new List<string>
                                                {
                                                    string.Empty, // DefaultKey for all system settings
                                                    "GwpApprovedModeEnabled",
                                                    "StartupMethod",
                                                    "DlcHeartbeatEnabled",
                                                    "DlcConfigured",
                                                    "FactAdjustmentConfigured",
                                                    Base.BalanceSettingsMap.BlockInfo.PropertyName,
                                                    Base.BalanceSettingsMap.BlockInfo.DatabaseKey,
                                                    "BlockSettingsState",
                                                    "Data1",
                                                    "Data2",
                                                    "Data3",
                                                    "ProductionBubbleRotation",
                                                    "EnvironmentMode",
                                                    "WeighingMode",
                                                    "ValueReleaseMode",
                                                    "AutomaticZeroDriftCompensation",
                                                    "AutomaticZeroDriftCompensationUseDefault",
                                                    "Readability",
                                                    "ServiceEnvironmentMode",
                                                    "ServiceWeighingMode",
                                                    "ServiceValueReleaseMode",
                                                    "ServiceAutomaticZero",
                                                    "ServiceAutomaticZeroDefault",
                                                    "ServiceReadability",
                                                    "ServiceStartTime",
                                                    "FeederVirtualComPort",
                                                    "RestartTerminalOnly",
                                                    "NumberOfTestsForGwpApproved",
                                                    "IsLicenseAgreed",
                                                    Base.BalanceSettingsMap.IsTerminalOrientationRotated.DatabaseKey,
                                                    "ExternalId",
                                                    "ModificationId",
                                                    Base.AdjustmentSettingsMap.ExternalId.DatabaseKey,
                                                    Base.AdjustmentSettingsMap.ModificationId.DatabaseKey,
                                                    Base.AdjustmentSettingsMap.ExternalAdjustmentWeightValue.DatabaseKey,
                                                    Base.AdjustmentSettingsMap.ExternalAdjustmentWeightUnit.DatabaseKey,
                                                    Base.AdjustmentSettingsMap.ExternalAdjustmentWeightModificationId
                                                        .DatabaseKey,
                                                    Base.AdjustmentSettingsMap.LastStartAfterLeveling.DatabaseKey,
                                                    Base.AdjustmentSettingsMap.LastStartAfterTemperatureChange
                                                        .DatabaseKey,
                                                    Base.AdjustmentSettingsMap.LastStartTime1.DatabaseKey,
                                                    Base.AdjustmentSettingsMap.LastStartTime2.DatabaseKey,
                                                    Base.AdjustmentSettingsMap.LastStartTime3.DatabaseKey,
                                                    Base.AdjustmentSettingsMap.LastWeekdays.DatabaseKey,
                                                    Base.AdjustmentSettingsMap.LastExecutedSuccessfully.DatabaseKey,
                                                    Base.AdjustmentSettingsMap.LastExecuted.DatabaseKey,
                                                    Base.AdjustmentSettingsMap.LastOutcome.PropertyName,
                                                    "AlibiEnabled",
                                                    Base.BalanceSettingsMap.BalanceId.DatabaseKey,
                                                    "HostName",
                                                    "BluetoothId",
                                                    "UserManagementEnabled",
                                                    "AutomaticLogOffEnabled",
                                                    "AutomaticLogOffTimeout",
                                                    "UsersProposalListEnabled",
                                                    "PasswordResetAllowed",
                                                    "SettingsProvider",
                                                    "WebServiceEncryptionEnabled",
                                                    "WebServiceMode",
                                                    "WebServiceSessionClientPassword",
                                                    "WebServiceConnectionType",
                                                    "WebServiceCertificatePassword",
                                                    "WebServiceCertificateInstalled",
                                                    Base.HostSettingsMap.HostUnit.DatabaseKey,
                                                    "LabXMonitoringSettingsHash",
                                                    "LabXMonitoringSettingsVersionId"
                                                };

        #region Implementation of IImportGuard

        /// <summary>
        /// Determines whether the specified key is prohibited.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns><c>true</c> if the specified key is prohibited; otherwise, <c>false</c>.</returns>
        public bool IsProhibited(string key)
        {
            // List.Contains uses default string equality, which is ordinal and case-sensitive, so
            // "readability" is allowed while "Readability" is refused. Each call scans the list
            // linearly until it finds a match. A key that is not in the list is compared with
            // every entry.
            return SystemSettingsKeyBlacklist.Contains(key);
        }

        #endregion
    }
}
