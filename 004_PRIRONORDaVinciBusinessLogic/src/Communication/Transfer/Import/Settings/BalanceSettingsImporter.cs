/*
 * Imports balance settings from a separate import database into the running system. Before the
 * import it snapshots the current settings values, collects the guarded system settings and the
 * peripherals to bring over, and clears the last-run adjustment data when the adjustment type
 * changes. The import then re-registers peripherals, writes the settings, door automation, block
 * password and feature flags. Afterwards it compares the snapshot with the new values to write
 * audit trail entries and flags a pending restart. Static fields carry the before and after states
 * from the import steps to the audit steps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Guards;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.AntistaticKit;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Settings
{
    /// <summary>
    /// Overrides the import, audit and cleanup hooks of SettingsImporterBase. The instance lists
    /// and the static flags are filled during one import and read by later hooks, so the hooks
    /// depend on running as one pre-import, import, audit and after-import pass.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal class BalanceSettingsImporter : SettingsImporterBase
    {
        /// <summary>
        /// Database key whose Base64 value is read as the salt of the block password, both from the
        /// import database and from the live database.
        /// </summary>
        private const string SaltDbKey = "Data1";
        /// <summary>
        /// Database key whose Base64 value is read as the hash of the block password, paired with
        /// the salt key.
        /// </summary>
        private const string HashDbKey = "Data2";
        /// <summary>
        /// Built in Initialize. It must be set before any setting key is filtered, because
        /// AllowImportSetting reads it without a null check.
        /// </summary>
        private List<IImportGuard> _importGuards;
        /// <summary>
        /// Dosing head label configuration captured before the import and compared with the
        /// configuration after it when the audit trail is written.
        /// </summary>
        private LabelConfiguration<DosingHeadLabelFieldId> _dosingHeadLabelConfigurationBefore;

        private readonly ILockTransactionScopeFactory _transactionService;
        private readonly IDateTimeService _dateTimeService;
        private readonly IDateTimeAccess _dateTimeAccess;

        /// <summary>
        /// Clones of the guarded system settings from the import database. The clones are filled in
        /// OnPreImport and written in ImportSystemSettings.
        /// </summary>
        private readonly List<SystemSettingsEntity> _systemSettingsToImport = new List<SystemSettingsEntity>();
        /// <summary>
        /// Clones of every peripheral entity in the import database. They are turned into live
        /// peripherals in ImportPeripherals.
        /// </summary>
        private readonly List<PeripheralEntity> _peripheralsToImport = new List<PeripheralEntity>();

        /// <summary>
        /// Keys whose values are set to null when the imported adjustment type differs from the
        /// active one, so that last-run data belonging to the other type is not carried over.
        /// </summary>
        private static readonly List<string> AdjustmentSettingsToBeCleared = new List<string>
                                                                             {
                                                                                 AdjustmentSettingsMap.LastStartAfterLeveling.DatabaseKey,
                                                                                 AdjustmentSettingsMap.LastStartAfterTemperatureChange.DatabaseKey,
                                                                                 AdjustmentSettingsMap.LastStartTime1.DatabaseKey,
                                                                                 AdjustmentSettingsMap.LastStartTime2.DatabaseKey,
                                                                                 AdjustmentSettingsMap.LastStartTime3.DatabaseKey,
                                                                                 AdjustmentSettingsMap.LastWeekdays.DatabaseKey,
                                                                                 AdjustmentSettingsMap.LastExecutedSuccessfully.DatabaseKey,
                                                                                 AdjustmentSettingsMap.LastExecuted.DatabaseKey,
                                                                                 AdjustmentSettingsMap.LastOutcome.PropertyName,
                                                                             };

        // Values which are needed for audit trail - must not be inserted in to the database !!!
        private static readonly List<string> ExportMetadata = new List<string>
                                                              {
                                                                  "ExportBalanceSettings",
                                                                  "ExportUserManagementSettings",
                                                                  "ExportMethodSettings",
                                                                  "ExportTestSettings",
                                                                  "ExportTestWeightSettings",
                                                                  "ExportProductSoftwareVersion",
                                                                  "EthernetIsDhcpEnabled",
                                                                  "EthernetIpAddress",
                                                                  "EthernetSubnetMask",
                                                                  "EthernetPrimaryDns",
                                                                  "EthernetSecondaryDns",
                                                                  "EthernetDefaultGateway",
                                                                  "ExportHostName",
                                                                  "ExportBalanceId",
                                                                  "ExportBluetoothId",
                                                                  "ExportBridgeSerialNumber",
                                                                  "ExportAuditTrailEnabled",
                                                                  "ExportIsAutomatFwUpdateDisabled",
                                                                  "ExportIsXsrTerminal",
                                                              };

        /// <summary>
        /// Settings values by property name, read before the import, then compared with the values
        /// in _systemSettingsAfter to build the audit parameters.
        /// </summary>
        private Dictionary<string, object> _systemSettingsBefore = new Dictionary<string, object>();
        private Dictionary<string, object> _systemSettingsAfter = new Dictionary<string, object>();

        /// <summary>
        /// Audit trail state before and after the import. They are static, so they are shared by
        /// all instances, and ImportAdditionalSettings sets them before
        /// CreateAuditTrailSettingsAuditTrail reads them.
        /// </summary>
        private static bool _auditTrailEnabledActual;
        private static bool _auditTrailEnabledImport;

        /// <summary>
        /// State of the automatic firmware update flag before and after the import. The pair is set
        /// by ImportAdditionalSettings and read by CreateAuditTrailConfigurationFlags.
        /// </summary>
        private static bool _isAutomaticFrimwareUpdateDisabledActual;
        private static bool _isAutomaticFrimwareUpdateDisabledImport;

        /// <summary>
        /// Whether a block password existed before and whether the import sets one. The pair is
        /// filled by RememberPasswortChange and decides which block password audit entry is
        /// written.
        /// </summary>
        private static bool _isOldPasswordSet;
        private static bool _isNewPasswordSet;

        /// <summary>
        /// Initializes a new instance of the <see cref="BalanceSettingsImporter"/> class.
        /// </summary>
        /// <param name="transactionService">The transaction service.</param>
        /// <param name="dateTimeService">The date time service.</param>
        /// <param name="dateTimeAccess">The date time access.</param>
        public BalanceSettingsImporter(ILockTransactionScopeFactory transactionService, IDateTimeService dateTimeService, IDateTimeAccess dateTimeAccess)
        {
            // Any null dependency throws here, so a constructed importer always has all three
            // services.
            _transactionService = ParameterHelper.ThrowIfNull(transactionService, "transactionService");
            _dateTimeService = ParameterHelper.ThrowIfNull(dateTimeService, "dateTimeService");
            _dateTimeAccess = ParameterHelper.ThrowIfNull(dateTimeAccess, "dateTimeAccess");
        }

        /// <summary>
        /// Each read queries the import database again, drops keys that a guard prohibits, and
        /// returns fresh clones, so changes to the result do not touch the import database
        /// entities.
        /// </summary>
        private IEnumerable<SystemSettingsEntity> SystemSettingsEntitiesToImport
        {
            get
            {
                // ToList materializes the repository before filtering, and the final ToList fixes
                // the clones so repeated enumeration yields the same objects.
                return ImportDatabase.SettingDal.SystemSettingsEntityRepository.ToList()
                                     .Where(entity => AllowImportSetting(entity.Key))
                                     .Select(entity => entity.Clone() as SystemSettingsEntity)
                                     .ToList();
            }
        }

        /// <summary>
        /// Takes its entities from the import database even when a guard filtered them out of the
        /// normal settings list, so every adjustment key present in the file can be cleared.
        /// </summary>
        private static IEnumerable<SystemSettingsEntity> GetAdjustmentSettingsEntitiesToBeCleared()
        {
            return ImportDatabase.SettingDal.SystemSettingsEntityRepository.ToList()
                                  .Where(entity => AdjustmentSettingsToBeCleared.Contains(entity.Key))
                                  .Select(entity => entity.Clone() as SystemSettingsEntity)
                                  .ToList();
        }

        /// <summary>
        /// Lazily cloned. Enumerating it twice produces two sets of clones, and Any() clones only
        /// the first entity.
        /// </summary>
        private static IEnumerable<PeripheralEntity> PeripheralEntitiesToImport
        {
            get
            {
                return ImportDatabase.PeripheralDal.PeripheralEntityRepository.ToList()
                              .Select(entity => entity.Clone() as PeripheralEntity);
            }
        }

        protected override void Initialize()
        {
            // The loadcell settings are handed to the leveling guard, which decides per key using
            // the current loadcell state.
            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            // A key is imported only if no guard in this list prohibits it. One key-based
            // blacklist guard and one leveling guard are used.
            _importGuards = new List<IImportGuard>
                            {
                                new SystemSettingsDatabaseKeyBlackListGuard(),
                                new LevelingSystemImportGuard(loadcellSettings),
                            };
        }

        protected override bool CheckAvailabilityOfEntitiesToImport()
        {
            // The import runs if the file holds at least one allowed system setting or at least
            // one peripheral. A file with only prohibited settings and no peripherals counts as
            // empty.
            return SystemSettingsEntitiesToImport.Any() || PeripheralEntitiesToImport.Any();
        }

        protected override void OnPreImport()
        {
            // Cleanup clears data left over from an earlier run, because the lists only ever grow
            // through AddRange.
            Cleanup();
            CollectSettingsToImport();
            CalculateSystemSettingsBefore();
            // Must come last, because it needs both the before snapshot and the collected
            // settings. It reads the adjustment type from both and throws if the import list does
            // not contain that key exactly once.
            ClearAdjustmentSettingsIfAdjustmentTypeWasModified();
        }

        private void CalculateSystemSettingsBefore()
        {
            // The before snapshot is keyed by property name, and the after snapshot taken in
            // CreateSystemSettingsAuditTrail uses the same keys, so the two can be matched one to
            // one.
            _systemSettingsBefore = GetSystemSettingsValues();
            _dosingHeadLabelConfigurationBefore = LabelConfiguration<DosingHeadLabelFieldId>.CreateFromSettings(SystemSettings.ModulesDosing);
        }

        protected override void DeleteEntities()
        {
            // All currently registered peripherals are removed so that only the imported ones stay
            // registered afterwards.
            IPeripheralManager peripheralManager = ServiceLocator.Default.GetInstance<IPeripheralManager>();

            // Unregister actual peripherals
            foreach (var peripheral in peripheralManager.Peripherals.ToList())
            {
                peripheralManager.UnregisterPeripheral(peripheral);
            }
        }

        protected override void ImportEntities()
        {
            // Peripherals come first. The settings write, door settings, block password and flags
            // follow in this order. ImportAdditionalSettings reads the transfer flags only after
            // ImportSystemSettings has written the imported values.
            ImportPeripherals();
            ImportSystemSettings();
            ImportAutomaticDoorSettings();
            ImportBlockSettings();
            ImportAdditionalSettings();
        }

        private static void ImportBlockSettings()
        {
            // A missing key gives a null entity, and ToBase64ByteArray turns that into an empty
            // array, so no block password in the file means empty salt and hash.
            SystemSettingsEntity saltSetting = ImportDatabase.SettingDal.SystemSettingsEntityRepository.SelectByKey(SaltDbKey).FirstOrDefault();
            byte[] salt = ToBase64ByteArray(saltSetting);

            SystemSettingsEntity hashSetting = ImportDatabase.SettingDal.SystemSettingsEntityRepository.SelectByKey(HashDbKey).FirstOrDefault();
            byte[] hash = ToBase64ByteArray(hashSetting);

            // The comparison reads the current salt and hash from the live database. It runs
            // before SetBlockPassword, so it sees the state from before the new password is
            // applied.
            RememberPasswortChange(salt, hash);
            BlockSettings.SetBlockPassword(salt, hash);
        }

        private static void RememberPasswortChange(byte[] newSalt, byte[] newHash)
        {
            SystemSettingsEntity actualSaltSetting = DaVinciDatabase.SettingDal.SystemSettingsEntityRepository.SelectByKey(SaltDbKey).FirstOrDefault();
            byte[] actualSalt = ToBase64ByteArray(actualSaltSetting);

            SystemSettingsEntity actualHashSetting = DaVinciDatabase.SettingDal.SystemSettingsEntityRepository.SelectByKey(HashDbKey).FirstOrDefault();
            byte[] actualHash = ToBase64ByteArray(actualHashSetting);

            // A password counts as set when the salt and hash together are not empty according to
            // BlockSettings. For example, missing keys in the file give two empty arrays, so
            // _isNewPasswordSet becomes false.
            _isOldPasswordSet = !BlockSettings.IsEmptyPassword(actualSalt, actualHash);
            _isNewPasswordSet = !BlockSettings.IsEmptyPassword(newSalt, newHash);
        }

        /// <summary>
        /// Returns an empty array for a missing entity or an empty value. Otherwise it decodes the
        /// stored Base64 text, and Convert.FromBase64String throws FormatException on text that is
        /// not valid Base64.
        /// </summary>
        private static byte[] ToBase64ByteArray(SystemSettingsEntity entity)
        {
            if (entity == null)
            {
                return new byte[0];
            }

            // Value of block settings are Base64 strings
            string base64String = entity.Value;
            return string.IsNullOrEmpty(base64String) ? new byte[0] : Convert.FromBase64String(base64String);
        }

        private void ImportPeripherals()
        {
            foreach (PeripheralEntity peripheralEntity in _peripheralsToImport)
            {
                // For each imported entity the factory builds a live peripheral, the antistatic
                // activation is adapted to this bridge, and the peripheral is registered.
                IPeripheralManager peripheralManager = ServiceLocator.Default.GetInstance<IPeripheralManager>();
                IPeripheralDeviceFactory peripheralDeviceFactory = ServiceLocator.Default.GetInstance<IPeripheralDeviceFactory>();
                IPeripheral peripheral = peripheralDeviceFactory.CreatePeripheral(peripheralEntity);

                // The as cast passes null for peripherals that are not antistatic kits, and
                // MapAntistaticKitSettings ignores null.
                MapAntistaticKitSettings(peripheral as IAntistaticKit);

                ((Peripheral)peripheral).Dal = DaVinciDatabase.PeripheralDal;
                peripheralManager.RegisterPeripheral(peripheral);
            }
        }

        private static void MapAntistaticKitSettings(IAntistaticKit antistaticKit)
        {
            if (antistaticKit != null)
            {
                IBridgeInfo bridgeInfo = ServiceLocator.Default.GetInstance<IBridgeInfo>();
                BridgeType bridge = bridgeInfo.BridgeType;

                // Maps the activation to what the current bridge supports. Automatic becomes
                // Monitoring on a WiBox, Monitoring becomes Automatic on any other bridge, and all
                // other activations are left as imported.
                switch (antistaticKit.Activation)
                {
                    // The import for "Automatic" on an WBB has to be switched to "Monitoring"
                    case AntistaticKitActivation.Automatic:
                        if (bridge == BridgeType.WiBox)
                        {
                            antistaticKit.Activation = AntistaticKitActivation.Monitoring;
                        }
                        break;
                        // The import for "Monitoring" on anything but an WBB has to be switched to "Automatic"
                    case AntistaticKitActivation.Monitoring:
                        if (bridge != BridgeType.WiBox)
                        {
                            antistaticKit.Activation = AntistaticKitActivation.Automatic;
                        }
                        break;
                }
            }
        }

        private void ImportSystemSettings()
        {
            // Reading the time zone before and after the writes is the only way this method
            // detects that the import changed it.
            string actualTimeZone = SystemSettings.Balance.TimeZone;

            IConfiguration systemSettings = SystemSettings.Provider;

            foreach (SystemSettingsEntity currentSetting in _systemSettingsToImport)
            {
                // Values are passed as stored strings, and the configuration provider is
                // responsible for converting them per key.
                systemSettings.SetProperty(currentSetting.Key, currentSetting.Value);
            }

            string importedTimeZone = SystemSettings.Balance.TimeZone;

            AdjustSystemTime(actualTimeZone, importedTimeZone);
            // File server use is switched off after every import, whatever the file contains.
            systemSettings.SetProperty(nameof(SystemSettings.Communication.FileServerEnabled), false);
        }

        private void AdjustSystemTime(string oldTimeZone, string newTimeZone)
        {
            // Compared with ordinal string equality, so an identical zone name skips every clock
            // change.
            if (oldTimeZone == newTimeZone) 
            {
                return;
            }

            // The UTC time is read before the zone change, so the correction starts from the time
            // that applied before SetTimeZone ran.
            DateTime actualUtcTimestamp = _dateTimeAccess.UtcNow;

            // AdjustmentMinutes is 0 if do not change the timezone
            int adjustmentMinutes = _dateTimeService.SetTimeZone(newTimeZone);
            if (adjustmentMinutes != 0)
            {
                // For example, with a captured time of 10:00 UTC and a return value of 60, the UTC
                // clock is set to 11:00.
                _dateTimeService.SetUtcTime(actualUtcTimestamp.AddMinutes(adjustmentMinutes));
            }
        }

        private static void ImportAutomaticDoorSettings()
        {
            IModifiableDoorAutomationConfiguration modifiableDoorAutomationConfiguration = ServiceLocator
                .Default.GetInstance<IModifiableDoorAutomationConfiguration>();
            // Captured once, so each imported entry is matched against the door setting types this
            // device offers.
            List<AutomaticDoorSettingsType> availableDoorSettingsTypes = modifiableDoorAutomationConfiguration.AvailableDoorSettingsTypes.ToList();

            ICollection<AutomaticDoorSettingsEntity> doorSettings = ImportDatabase.SettingDal.AutomaticDoorSettingsEntityRepository.ToList();
            foreach (AutomaticDoorSettingsEntity doorSetting in doorSettings)
            {
                // Only entries without a user id are imported. Per-user door settings in the file
                // are skipped.
                if (!doorSetting.UserId.HasValue)
                {
                    AutomaticDoorSettingsType doorSettingsType = (AutomaticDoorSettingsType)doorSetting.SettingsType;
                    // A type that has no target on this device gives null, and its entry is
                    // dropped.
                    AutomaticDoorSettingsType? targetSettingsType = DoorAutomationSettingsImport.GetTargetSettingsType(doorSettingsType, availableDoorSettingsTypes);
                    if (targetSettingsType.HasValue)
                    {
                        // Starts from the default settings of the target type and overwrites them
                        // with the imported values. The stored integers are cast straight to the
                        // enums, and the inner aperture is mapped against the target's own
                        // aperture.
                        IAutomaticDoorSettings targetSetting = modifiableDoorAutomationConfiguration.GetDefaultSettings(targetSettingsType.Value);
                        modifiableDoorAutomationConfiguration.ChangeSettings(targetSetting,
                            DoorAutomationSettingsImport.GetTargetInnerDoorAperture(doorSetting.InnerDoorAutomationAperture, targetSetting.InnerDoorAutomationAperture),
                            (AutomaticDoorMode)doorSetting.DoorMode,
                            doorSetting.DoorAutomationAperture,
                            (DoorAutomationAction)doorSetting.DoorKeyLeftAction,
                            (DoorAutomationAction)doorSetting.DoorKeyRightAction,
                            (DoorAutomationAction)doorSetting.DoorKeySmartViewAction,
                            (DoorAutomationAction)doorSetting.SmartSensLeftAction,
                            (DoorAutomationAction)doorSetting.SmartSensRightAction,
                            (DoorAutomationAction)doorSetting.DevicesAction,
                            (DoorAutomationAction)doorSetting.TareZeroResultAction);
                    }
                }
            }

            // The changes are saved once, after all entries have been applied.
            modifiableDoorAutomationConfiguration.SaveAllChangedSettings();
        }

        private static void ImportAdditionalSettings()
        {
            // Store audit trail state to create proper log entry if we change the feature state
            _auditTrailEnabledActual = HistorySettings.General.AuditTrailEnabled;
            // SystemSettings.Transfer already holds the imported values here, because
            // ImportSystemSettings has run. The state is written only when it differs, and both
            // values are kept for the audit entry.
            _auditTrailEnabledImport = SystemSettings.Transfer.ExportAuditTrailEnabled;
            if (_auditTrailEnabledActual != _auditTrailEnabledImport)
            {
                HistorySettings.General.AuditTrailEnabled = _auditTrailEnabledImport;
            }

            // Store firmware automatic update state to create proper log entry if we change the feature state
            _isAutomaticFrimwareUpdateDisabledActual = FirmwareUpdateFlagsCommon.IsAutomaticFirmwareUpdateDisabled;
            // Same pattern for the firmware update flag: keep the current and imported values, and
            // write only on a difference.
            _isAutomaticFrimwareUpdateDisabledImport = SystemSettings.Transfer.ExportIsAutomatFwUpdateDisabled;
            if (_isAutomaticFrimwareUpdateDisabledActual != _isAutomaticFrimwareUpdateDisabledImport)
            {
                FirmwareUpdateFlagsCommon.IsAutomaticFirmwareUpdateDisabled = _isAutomaticFrimwareUpdateDisabledImport;
            }
        }

        protected override void CreateAuditTrail()
        {
            // Each step adds its own entries. The system settings step needs the settings to be
            // imported already, because it takes the after snapshot itself.
            CreateSystemSettingsAuditTrail();
            CreateBlockSettingsAuditTrail();
            CreateAuditTrailSettingsAuditTrail();
            CreateAuditTrailConfigurationFlags();
        }

        private void CreateSystemSettingsAuditTrail()
        {
            // The after snapshot must be taken after ImportEntities, otherwise before and after
            // match and no parameters result.
            _systemSettingsAfter = GetSystemSettingsValues();
            var parameters = CreateSystemSettingsAudiTrailParameters();

            // One entry is added with all changed parameters, even when the list is empty.
            var auditEntry = new AuditTrailEntry("{SystemSettingsAuditTrailSystemSettingsChanged}", ActionType.BalancePropertyChanged, parameters);
            AuditTrailService.AddEntry(auditEntry);

            CreateDosingHeadLabelSettingsAuditTrail();
        }

        private void CreateDosingHeadLabelSettingsAuditTrail()
        {
            var dosingHeadLabelConfigurationAfter = LabelConfiguration<DosingHeadLabelFieldId>.CreateFromSettings(SystemSettings.ModulesDosing);
            // Returns null when the before and after label configurations produce nothing to log,
            // so no entry is added then.
            var auditTrailEntry = LabelConfiguration<DosingHeadLabelFieldId>.GetAuditTrailEntry(ServiceLocator.Default.GetInstance<ILocalization>(), ActionType.BalancePropertyChanged, _dosingHeadLabelConfigurationBefore, dosingHeadLabelConfigurationAfter);
            if (auditTrailEntry != null)
            {
                AuditTrailService.AddEntry(auditTrailEntry);
            }
        }

        private static void CreateBlockSettingsAuditTrail()
        {
            // Truth table: not set to set logs activation, set to not set logs deactivation, and
            // set to set logs a change even when the salt and hash are the same. Not set to not
            // set logs nothing.
            bool wasPasswordActivated = !_isOldPasswordSet && _isNewPasswordSet;
            bool wasPasswordDeactivated = _isOldPasswordSet && !_isNewPasswordSet;
            bool wasPasswordChanged = _isOldPasswordSet && _isNewPasswordSet;

            if (wasPasswordActivated)
            {
                var auditTrailEntry = new AuditTrailEntry("{SystemSettingsAuditTrailActionBlockPasswordActivated}", ActionType.SecurityBlock, null, null);
                AuditTrailService.AddEntry(auditTrailEntry);
            }

            if (wasPasswordDeactivated)
            {
                var auditTrailEntry = new AuditTrailEntry("{SystemSettingsAuditTrailActionBlockPasswordDeactivated}", ActionType.SecurityBlock, null, null);
                AuditTrailService.AddEntry(auditTrailEntry);
            }

            if (wasPasswordChanged)
            {
                var auditTrailEntry = new AuditTrailEntry("{SystemSettingsAuditTrailActionBlockPasswordChanged}", ActionType.SecurityBlock, null, null);
                AuditTrailService.AddEntry(auditTrailEntry);
            }
        }

        private static void CreateAuditTrailSettingsAuditTrail()
        {
            // Create audit trail bases on state change
            if (_auditTrailEnabledActual != _auditTrailEnabledImport)
            {
                var auditTrailParameter = AuditTrailParameterHelper.GenerateAuditTrailParameter("AuditTrailEnabled", _auditTrailEnabledActual, _auditTrailEnabledImport);
                var auditEntry = new AuditTrailEntry("{SystemSettingsAuditTrailActionAuditTrail}", ActionType.BalancePropertyChanged, new AuditTrailParameter[] { auditTrailParameter });
                AuditTrailService.AddEntry(auditEntry);
            }
        }

        private static void CreateAuditTrailConfigurationFlags()
        {
            // Create audit trail bases on state change
            if (_isAutomaticFrimwareUpdateDisabledActual != _isAutomaticFrimwareUpdateDisabledImport)
            {
                // The stored flag means disabled, so both values are negated to log the enabled
                // state. For example, disabled going from false to true is logged as true to
                // false.
                var prettyPrintActual = !_isAutomaticFrimwareUpdateDisabledActual;
                var prettyPrintImport = !_isAutomaticFrimwareUpdateDisabledImport;
                var auditTrailParameter = AuditTrailParameterHelper.GenerateAuditTrailParameter("IsAutomaticFirmwareUpdateDisabled", prettyPrintActual, prettyPrintImport);
                var auditEntry = new AuditTrailEntry("{SystemSettingsAuditTrailActionAuditTrail}", ActionType.BalancePropertyChanged, new AuditTrailParameter[] { auditTrailParameter });
                AuditTrailService.AddEntry(auditEntry);
            }
        }

        protected override void OnAfterImport()
        {
            // Static flag, so the pending restart is visible beyond this importer instance.
            SettingsImporterBase.IsRestartPendingAfterImport = true;
            // Clears the lists and snapshots of this run, while the password flags keep their
            // values.
            Cleanup();
        }

        private bool AllowImportSetting(string key)
        {
            // Returns true only when no guard prohibits the key. With no guards every key would
            // pass.
            bool isProhibited = _importGuards.Any((g) =>
            {
                return g.IsProhibited(key);
            });

            return !isProhibited;
        }

        private static bool IsExportMetadata(string key)
        {
            return ExportMetadata.Contains(key);
        }

        private void CollectSettingsToImport()
        {
            CollectSystemSettings();
            CollectPeripherals();
        }

        private void CollectSystemSettings()
        {
            _systemSettingsToImport.AddRange(SystemSettingsEntitiesToImport);
        }

        private void CollectPeripherals()
        {
            _peripheralsToImport.AddRange(PeripheralEntitiesToImport);
        }

        private IEnumerable<AuditTrailParameter> CreateSystemSettingsAudiTrailParameters()
        {
            var auditTrailParameterList = new List<AuditTrailParameter>();

            // Only keys found in both snapshots and not listed as export metadata are compared, so
            // keys in just one snapshot are never logged.
            foreach (KeyValuePair<string, object> setting in _systemSettingsBefore)
            {
                var settingKey = setting.Key;
                if (_systemSettingsAfter.ContainsKey(settingKey) && !IsExportMetadata(settingKey))
                {
                    var object1 = setting.Value;
                    var object2 = _systemSettingsAfter[settingKey];
                    if (!ObjectsAreEqual(object1, object2))
                    {
                        // Weekday schedules are split into several parameters by the helper
                        // instead of one before and after pair.
                        if (IsSchedulingWeekdaysValue(object1))
                        {
                            var auditTrailSchedulingWeekdays = AuditTrailParameterHelper.GenerateAuditTrailParameterForSchedulingWeekdays((SchedulingWeekdays)object1, (SchedulingWeekdays)object2);
                            auditTrailParameterList.AddRange(auditTrailSchedulingWeekdays);
                        }
                        else if (settingKey == ModulesDosingSettingsMap.HeadLabelBarcodeDelimiter.PropertyName
                             ||  settingKey == ModulesDosingSettingsMap.HeadLabelBarcodeFields.PropertyName
                             ||  settingKey == ModulesDosingSettingsMap.HeadLabelPrintCount.PropertyName
                             ||  settingKey == ModulesDosingSettingsMap.HeadLabelTemplateId.PropertyName
                             ||  settingKey == ModulesDosingSettingsMap.HeadLabelTextFields.PropertyName)
                        {
                            // Ignore changes of deprecated properties handled by CreateDosingHeadLabelSettingsAuditTrail() instead
                        }
                        else if (settingKey == AdjustmentSettingsMap.InternalAdjustmentProtocolTitle.PropertyName ||
                                 settingKey == AdjustmentSettingsMap.InternalAdjustmentProtocolConfiguration.PropertyName ||
                                 settingKey == AdjustmentSettingsMap.ExternalAdjustmentProtocolTitle.PropertyName ||
                                 settingKey == AdjustmentSettingsMap.ExternalAdjustmentProtocolConfiguration.PropertyName)
                        {
                            // Skip and replace the changed adjustment protocol
                            auditTrailParameterList.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(settingKey, string.Empty, "{GlobalChanged}"));
                        }
                        else
                        {
                            // Every other changed key logs its old and new value as they are.
                            auditTrailParameterList.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(settingKey, object1, object2));
                        }
                    }
                }
            }

            return auditTrailParameterList;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private Dictionary<string, object> GetSystemSettingsValues()
        {
            var rv = new Dictionary<string, object>();
            try
            {
                // Reads current values through a fresh instance of each settings type, not through
                // the objects returned here.
                var settingsClassTypes = SystemSettings.AllSettingsObjects();
                foreach (var settingsClassType in settingsClassTypes)
                {
                    var properties = GetWritableSettings(settingsClassType.GetType());
                    foreach (var property in properties)
                    {
                        // When two settings classes share a property name, the first class
                        // returned wins.
                        if (!rv.ContainsKey(property.Key))
                        {
                            rv.Add(property.Key, property.Value);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is only logged at debug level, and the keys gathered so far are
                // returned. A failure then shows up as keys missing from the before or after
                // comparison.
                Log.Debug("Error on getting system settings values.", e);
            }

            return rv;
        }

        private Dictionary<string, object> GetWritableSettings(Type settingClassType)
        {
            var rv = new Dictionary<string, object>();
            // Requires a public parameterless constructor and a BaseSettings subclass. The new
            // instance reads through a NotifyingSettingsProvider over the live provider, so the
            // getters return the current stored values.
            var settingsClass = Activator.CreateInstance(settingClassType);
            ((BaseSettings)settingsClass).SetSettingsAccessor(new NotifyingSettingsProvider(SystemSettings.Provider, _transactionService));

            // GetSetMethod(true) also finds non-public setters, and IsPublic then keeps only
            // public ones, so read-only and privately set properties are skipped together with
            // keys a guard prohibits.
            PropertyInfo[] propertyInfos = settingsClass.GetType().GetProperties()
                                                        .Where(p => p.GetSetMethod(true) != null && p.GetSetMethod(true).IsPublic && AllowImportSetting(p.Name))
                                                        .ToArray();
            foreach (PropertyInfo propInfo in propertyInfos)
            {
                rv[propInfo.Name] = propInfo.GetValue(settingsClass, null);
            }

            return rv;
        }

        private void Cleanup()
        {
            _auditTrailEnabledActual = false;
            _auditTrailEnabledImport = false;

            _isAutomaticFrimwareUpdateDisabledActual = false;
            _isAutomaticFrimwareUpdateDisabledImport = false;

            _peripheralsToImport.Clear();
            _systemSettingsToImport.Clear();
            _peripheralsToImport.Clear();

            _systemSettingsBefore.Clear();
            _systemSettingsAfter.Clear();
        }

        /// <summary>
        /// The adjustment types are verified "forced" (as collecting in FTP) so are different from other features (ClockSpeed, DateTime or Door)
        /// Either User or Automatic.
        /// - Therefore we have to adjust the import of adjustments settings by clearing accompanying
        ///   data stemming from the export adjustment type we found in the data to import.
        /// - This is only necessary if the imported adjustment type differs from the active one
        ///   because then we have to rescue previous adjustments done by the 'new' import type
        /// </summary>
        private void ClearAdjustmentSettingsIfAdjustmentTypeWasModified()
        {
            // Looks up the before snapshot by the database key while that snapshot is keyed by
            // property name, so this works only where the two names match. A missing key throws
            // KeyNotFoundException.
            var adjustmentTypeBeforeImport = (AdjustmentType)_systemSettingsBefore[AdjustmentSettingsMap.AdjustmentType.DatabaseKey];
            // The imported value is an integer string parsed with the invariant culture. For
            // example, a stored "2" against an active type of 1 counts as a change, and the
            // clearing below runs.
            var adjustmentTypeInImportFile = (AdjustmentType)Convert.ToInt32(_systemSettingsToImport.Single(s => s.Key == AdjustmentSettingsMap.AdjustmentType.DatabaseKey).Value, CultureInfo.InvariantCulture);

            if (adjustmentTypeBeforeImport == adjustmentTypeInImportFile)
            {
                return;
            }

            var adjustmentSettingsToBeCleared = GetAdjustmentSettingsEntitiesToBeCleared();
            // Adds the adjustment entities from the file that are not in the import list yet, for
            // example ones a guard filtered out, so that they are cleared as well.
            var settings = adjustmentSettingsToBeCleared.Where(ce => _systemSettingsToImport.All(ie => ie.Key != ce.Key)).ToArray();
            _systemSettingsToImport.AddRange(settings);

            // Every import entry whose key is in AdjustmentSettingsToBeCleared gets a null value,
            // so the write in ImportSystemSettings empties those settings.
            _systemSettingsToImport.Where(si => AdjustmentSettingsToBeCleared.Contains(si.Key))
                                   .DoForEach(si => { si.Value = null; });
        }

        private static bool IsSchedulingWeekdaysValue(object object1)
        {
            // Matches the exact type only, not derived types.
            return object1 != null && object1.GetType() == typeof(SchedulingWeekdays);
        }

        private static bool ObjectsAreEqual(object object1, object object2)
        {
            // object1 is null, object2 is null: true
            if (object1 == null && object2 == null)
            {
                return true;
            }

            // one is null and the other is not, or both are of different types: false
            if (object1 == null || object2 == null || object2.GetType() != object1.GetType())
            {
                return false;
            }

            // timespans may not be serializable, therefore we have to check whether the type is a timespan
            if (object1 is TimeSpan && object2 is TimeSpan)
            {
                var timeSpan1 = (TimeSpan)object1;
                var timeSpan2 = (TimeSpan)object2;

                return timeSpan1 == timeSpan2;
            }

            // All other values are compared by their XML form. If either serializes to an empty
            // string, including when serialization fails, the values count as changed and are
            // logged.
            var string1 = Serialize(object1);
            var string2 = Serialize(object2);

            return !string.IsNullOrEmpty(string1) && !string.IsNullOrEmpty(string2) && string1.Equals(string2, StringComparison.Ordinal);
        }

        /// <summary>
        /// Serializes the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>the object as xml string</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static string Serialize(object obj)
        {
            try
            {
                // Writes through an XmlWriter into a StringWriter with the invariant culture. The
                // writer is flushed before the text is read, so the whole document is in the
                // string.
                var serializer = new XmlSerializer(obj.GetType());
                var stringWriter = new StringWriter(CultureInfo.InvariantCulture);
                using (var writer = XmlWriter.Create(stringWriter))
                {
                    serializer.Serialize(writer, obj);
                    writer.Flush();
                    var xml = stringWriter.ToString();
                    return xml;
                }
            }
            catch (Exception)
            {
                // Any serialization error, such as an unserializable type, gives an empty string,
                // and ObjectsAreEqual treats that as not equal.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns a list of properties which SHALL not be included in the audit
        /// </summary>
        /// <returns>list of not to audit property names</returns>
        internal static List<string> NotAuditedPropertiesList()
        {
            // Returns a new list, so callers cannot change the static metadata list.
            return ExportMetadata.ToList();
        }
    }
}
