/*
 * Runs the terminal's firmware update workflow as a state machine. Public calls (StartScenario,
 * GoToNextState, GoToPreviousState, ExitScenario, ContinueScenario) move CurrentState between
 * FirmwareUpdateState values. Long steps such as scanning a USB source, checking, transferring,
 * extracting the updater and installing device software run on the thread pool through DoTask, and
 * each one sets the following state itself. Persistent flags in FirmwareUpdateFlagsCommon carry
 * the scenario across the reboot requested at the end of ExtractUpdater, so ContinueScenario on
 * the next start can resume with the first run or the device software installation. The service
 * also re-applies the terminal layout configuration (bootloader, touch, logos) and writes audit
 * trail and software history records once an installation is complete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Bridge;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate
{
    /// <summary>
    /// One instance is used from the caller's thread, from thread-pool tasks queued by DoTask, from
    /// the USB polling timer through the GUI worker, and from DLC device events. State changes and
    /// their PropertyChanged notifications can therefore arrive on any of these threads.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class FirmwareUpdateService : IFirmwareUpdateService, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Timeout value passed to GetLftMode when the legal-for-trade mode must be queried
        /// directly from the device, because the load cell settings service is not ready yet.
        /// </summary>
        private const int DefaultCallTimeoutForWorkaround = 10000;

        private readonly IFileSystem _fileSystem;
        /// <summary>
        /// Resolved once in the constructor. GoToStateConfirmingManualRollback preselects it as the
        /// package for a manual rollback.
        /// </summary>
        private readonly ProductSoftwarePackage _previousPackage;

        /// <summary>
        /// Set only after ReleaseResources has run, so a second Dispose call does nothing.
        /// </summary>
        private volatile bool _disposed;
        /// <summary>
        /// Makes ContinueScenario act only on its first call for this instance.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Backing field of IsCancelRequested, read and written only under _lock.
        /// </summary>
        private bool _isCancelRequested;
        private FirmwareUpdateState _currentState;
        private FirmwareUpdateScenario _currentScenario;
        /// <summary>
        /// Captured by ExitScenario when leaving ConfirmingInstallationFinish, before
        /// CurrentScenario is reset to None. SaveAndRemoveInstallationInfoIfExisting and
        /// ReadInstallationInfoUserId can then still tell which scenario performed the
        /// installation.
        /// </summary>
        private FirmwareUpdateScenario _scenarioDuringLastInstallation;
        /// <summary>
        /// Lazily filled cache for the DlcDevice property.
        /// </summary>
        private ISerialRpcDevice _dlcDeviceInstance;
        /// <summary>
        /// Lazily filled cache for the Loadcell property.
        /// </summary>
        private ILoadcellSettings _loadcellSettingsInstance;
        /// <summary>
        /// Created on the first entry into SelectingSource and reused afterwards; it is paused
        /// rather than disposed between scenarios.
        /// </summary>
        private Timer _usbSourcesPollingTimer;

        /// <summary>
        /// Drive roots currently present. It is changed only inside the GUI worker task in
        /// SearchForUsbSources and exposed directly through FoundUsbSources.
        /// </summary>
        private readonly List<string> _foundUsbSources = new List<string>();
        /// <summary>
        /// Cleared and refilled by ScanSource for the selected source.
        /// </summary>
        private readonly List<ProductSoftwarePackage> _foundPackages = new List<ProductSoftwarePackage>();
        /// <summary>
        /// Guards _isCancelRequested and the CurrentState read inside IsAbortAllowed.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Live device information. SaveAndRemoveInstallationInfoIfExisting prefers it over the
        /// package files when listing devices for the audit trail.
        /// </summary>
        private IBridgeInfo _bridgeInfo;

        /// <summary>
        /// Throws when either argument is null. The previous package is looked up here once, and
        /// the user id paths are fixed for the lifetime of the instance.
        /// </summary>
        public FirmwareUpdateService(IBridgeInfo bridgeInfo, IFileSystem fileSystem)
        {
            _bridgeInfo = ParameterHelper.ThrowIfNull(bridgeInfo, "bridgeInfo");
            _fileSystem = ParameterHelper.ThrowIfNull(fileSystem, "fileSystem");

            var finder = new ProductSoftwareFinder();
            _previousPackage = finder.FindPreviousPackage();

            // The user id file lives under the installation info directory, which
            // SaveAndRemoveInstallationInfoIfExisting deletes recursively. The file therefore
            // exists only from ExtractUpdater until that cleanup.
            UserIdDirectory = Path.Combine(_fileSystem.Catalog.InstallationInfoDirectory, "UserId");
            UserIdFile = Path.Combine(UserIdDirectory, "UserId.txt");
        }

        /// <summary>
        /// Set to true by RequestRebootOfTerminalAndWaitForApplicationShutdown just before the
        /// application shutdown is triggered.
        /// </summary>
        public static bool RebootTerminalOnApplicationShutdown { get; set; }

        public FirmwareUpdateScenario CurrentScenario
        {
            get { return _currentScenario; }
            private set
            {
                // Skips the notification when the value does not change.
                if (_currentScenario == value)
                {
                    return;
                }

                _currentScenario = value;
                OnPropertyChanged("CurrentScenario");
            }
        }

        public FirmwareUpdateState CurrentState
        {
            get { return _currentState; }
            private set
            {
                // Skips the notification when the value does not change.
                if (_currentState == value)
                {
                    return;
                }

                _currentState = value;
                OnPropertyChanged("CurrentState");
                // IsAbortAllowed is computed from CurrentState, so listeners are told that it may
                // have changed too.
                OnPropertyChanged("IsAbortAllowed");
            }
        }

        /// <summary>
        /// Lists the states in which TryAbort may call ExitScenario. Running tasks (scanning,
        /// checking, transferring, extracting, installing), the replacement states and
        /// ConfirmingInstallationFinish all yield false.
        /// </summary>
        public bool IsAbortAllowed
        {
            get
            {
                lock (_lock)
                {
                    switch (CurrentState)
                    {
                        case FirmwareUpdateState.Idle:
                        case FirmwareUpdateState.SelectingSource:
                        case FirmwareUpdateState.SelectingPackage:
                        case FirmwareUpdateState.ConfirmingManualRollback:
                        case FirmwareUpdateState.PackageChecked:
                        case FirmwareUpdateState.PackageValidationFailed:
                        case FirmwareUpdateState.SourceRemoved:
                            return true;
                        default:
                            return false;
                    }
                }
            }
        }

        public bool IsCancelRequested
        {
            get
            {
                lock (_lock)
                {
                    return _isCancelRequested;
                }
            }

            // The field is written under the lock, but the notification is raised after the lock
            // is released.
            private set
            {
                lock (_lock)
                {
                    _isCancelRequested = value;
                }

                OnPropertyChanged("IsCancelRequested");
            }
        }

        /// <summary>
        /// Returns the live list itself. Listeners learn of additions and removals through the
        /// "FoundUsbSources" notification.
        /// </summary>
        public IEnumerable<string> FoundUsbSources
        {
            get { return _foundUsbSources; }
        }

        /// <summary>
        /// Reset to an empty string on every entry into SelectingSource. ScanSource throws when it
        /// is still null or empty.
        /// </summary>
        public string SelectedUsbSource { get; private set; }

        public IEnumerable<ProductSoftwarePackage> FoundPackages
        {
            get { return _foundPackages; }
        }

        /// <summary>
        /// Set to null when entering SelectingPackage and to PreviousPackage for a manual rollback.
        /// CheckPackage and TransferPackage dereference it without a null check.
        /// </summary>
        public ProductSoftwarePackage SelectedPackage { get; private set; }

        /// <summary>
        /// Set by CheckPackage when the connected devices do not match the hardware the package
        /// supports. It is forced to false when storage is missing.
        /// </summary>
        public bool IsIncompatibilityDetected { get; private set; }

        /// <summary>
        /// Set by CheckPackage. It is not reset on the missing-storage path, so it keeps the value
        /// from any earlier check.
        /// </summary>
        public bool IsLegalForTradeIncompatibilityDetected { get; private set; }

        /// <summary>
        /// Set by CheckPackage. It is not reset on the missing-storage path, so it keeps the value
        /// from any earlier check.
        /// </summary>
        public bool IsGwpIncompatibilityDetected { get; private set; }

        /// <summary>
        /// When true, CheckPackage skipped the device compatibility checks.
        /// </summary>
        public bool IsMissingStorageDetected { get; private set; }

        /// <summary>
        /// Reset on entry to InstallingDeviceSoftware. OnDlcDeviceStateChanged sets it when the DLC
        /// device ends in Error or with outdated software.
        /// </summary>
        public bool IsErrorDuringDeviceSoftwareInstallationDetected { get; private set; }

        public ProductSoftwarePackage PreviousPackage
        {
            get { return _previousPackage; }
        }

        private ISerialRpcDevice DlcDevice
        {
            // Resolved lazily from the service locator under the name "DlcDevice" and kept for
            // later calls.
            get { return _dlcDeviceInstance ?? (_dlcDeviceInstance = ServiceLocator.Default.GetInstance<ISerialRpcDevice>("DlcDevice")); }
        }

        private ILoadcellSettings Loadcell
        {
            // Resolved lazily from the service locator and kept for later calls.
            get { return _loadcellSettingsInstance ?? (_loadcellSettingsInstance = ServiceLocator.Default.GetInstance<ILoadcellSettings>()); }
        }

        private string UserIdDirectory { get; set; }

        private string UserIdFile { get; set; }

        /// <summary>
        /// Only one scenario can run at a time. Of the scenarios, only the three listed can be
        /// started by hand; each one enters its own first state, and any other value throws.
        /// </summary>
        public void StartScenario(FirmwareUpdateScenario scenario)
        {
            if (CurrentScenario != FirmwareUpdateScenario.None)
            {
                throw new InvalidOperationException("Firmware update service: There is already a scenario started");
            }

            CurrentScenario = scenario;

            switch (scenario)
            {
                case FirmwareUpdateScenario.ManualInstallation:
                    GoToStateSelectingSource();
                    break;
                case FirmwareUpdateScenario.ManualRollback:
                    GoToStateConfirmingManualRollback();
                    break;
                case FirmwareUpdateScenario.AutomaticInstallationAfterReplacement:
                    GoToStateConfirmingAutomaticInstallationAfterReplacement();
                    break;
                default:
                    throw new InvalidOperationException("Firmware update service: Not possible to manually start such a scenario");
            }
        }

        /// <summary>
        /// Every state that can be left ends in the shared tail under SelectingPackage, reached
        /// through goto case. Some states run one extra step first. Running states throw.
        /// </summary>
        public void ExitScenario()
        {
            if (CurrentScenario == FirmwareUpdateScenario.None)
            {
                throw new InvalidOperationException("Firmware update service: There is no scenario started");
            }

            switch (CurrentState)
            {
                case FirmwareUpdateState.SelectingSource:
                    // Polling runs only while a source is being selected, so it stops here.
                    StopSearchingForUsbSources();
                    goto case FirmwareUpdateState.SelectingPackage;

                case FirmwareUpdateState.SoftwareIncompatibilityDetectedAfterReplacement:
                case FirmwareUpdateState.LegalForTradeIncompatibilityDetectedAfterReplacement:
                case FirmwareUpdateState.ConfirmingAutomaticInstallationAfterReplacement:
                    // Leaving a replacement state without installing leaves the DLC device
                    // disabled.
                    DlcDevice.Disabled = true;
                    goto case FirmwareUpdateState.SelectingPackage;

                case FirmwareUpdateState.ConfirmingInstallationFinish:
                    // Remembers the scenario before it is cleared, for the audit trail and
                    // software history written later.
                    _scenarioDuringLastInstallation = CurrentScenario;
                    goto case FirmwareUpdateState.SelectingPackage;

                case FirmwareUpdateState.SelectingPackage:
                case FirmwareUpdateState.ConfirmingManualRollback:
                case FirmwareUpdateState.PackageChecked:
                case FirmwareUpdateState.PackageValidationFailed:
                case FirmwareUpdateState.SourceRemoved:
                    // The common end of every exit: back to Idle, no scenario, and all temporary
                    // flags cleared.
                    GoToStateIdle();
                    CurrentScenario = FirmwareUpdateScenario.None;
                    FirmwareUpdateFlagsCommon.ClearAllTemporary();
                    break;

                default:
                    throw new InvalidOperationException("Firmware update service: It's currently not possible to exit the scenario.");
            }
        }

        /// <summary>
        /// Compares the product software info saved for the old and the new firmware version, taken
        /// from the fixed installation info directories.
        /// </summary>
        public void SaveAndRemoveInstallationInfoIfExisting()
        {
            string oldProductSoftwareInfoFile = Path.Combine(_fileSystem.Catalog.InstallationInfoOldFirmwareVersionDirectory, "ProductSoftwareInfo.xml");
            string newProductSoftwareInfoFile = Path.Combine(_fileSystem.Catalog.InstallationInfoNewFirmwareVersionDirectory, "ProductSoftwareInfo.xml");

            SaveAndRemoveInstallationInfoIfExisting(oldProductSoftwareInfoFile, newProductSoftwareInfoFile);
        }

        /// <summary>
        /// Returns without effect unless both info files exist. Otherwise it builds one audit trail
        /// entry with a system line plus one line for each changed device, stores that entry and a
        /// software history row, and deletes the whole installation info directory so the next call
        /// finds nothing to record.
        /// </summary>
        internal void SaveAndRemoveInstallationInfoIfExisting(string oldInfoFile, string newInfoFile)
        {
            if (!_fileSystem.File.Exists(oldInfoFile) || !_fileSystem.File.Exists(newInfoFile))
            {
                return;
            }

            var oldInfo = ProductSoftwareInfo.CreateFromFile(oldInfoFile);
            var newInfo = ProductSoftwareInfo.CreateFromFile(newInfoFile);

            List<DeviceSoftwareInfo> deviceSoftwareInfo;
            // With full live bridge information, the device list is the internal devices plus the
            // DLC device, taken from their current software info. Otherwise it is the union of the
            // old and new package device lists.
            if((_bridgeInfo != null) && (_bridgeInfo.DlcDeviceInfo != null) && (_bridgeInfo.InternalDevicesInfo != null))
            {
                DeviceInfo dlcDeviceInfo = _bridgeInfo.DlcDeviceInfo;
                IList<DeviceInfo> internalDevicesInfo = _bridgeInfo.InternalDevicesInfo;
                internalDevicesInfo.Add(dlcDeviceInfo);
                deviceSoftwareInfo = internalDevicesInfo.Select(info => info.SoftwareInfo).ToList();
            }
            else
            {
                deviceSoftwareInfo = oldInfo.DeviceSoftware.ToList();
                // The union is keyed by HardwareId. For example, old A,B and new B,C give A,B,C,
                // with B taken from the old list.
                deviceSoftwareInfo.AddRange(newInfo.DeviceSoftware.Where(newDevice => deviceSoftwareInfo.All(oldDevice => oldDevice.HardwareId != newDevice.HardwareId)));
            }

            var softwareChange = new List<AuditTrailParameter>();
            // Formats as "SN<Id> (<Version>)". For example, Id 12 and Version 3.1 give "SN12
            // (3.1)".
            string updateSystemInfo = StringHelper.Format("SN{0} ({1})", oldInfo.Id, oldInfo.Version);
            string swSystemInfo = StringHelper.Format("SN{0} ({1})", newInfo.Id, newInfo.Version);
            softwareChange.Add(new AuditTrailParameter("{FirmwareUpdateAuditTrailParameterSystem}", updateSystemInfo, swSystemInfo));
            foreach (var device in deviceSoftwareInfo)
            {
                string hardwareId = device.HardwareId;
                DeviceSoftwareInfo oldInfoDevice = oldInfo.DeviceSoftware.FirstOrDefault(d => d.HardwareId == hardwareId);
                // "---" stands for a device that is absent on that side, so added and removed
                // devices still produce a differing pair.
                string updateSubsystemInfo = (oldInfoDevice != null)? StringHelper.Format("SN{0} ({1})", oldInfoDevice.Id, oldInfoDevice.Version) : "---";
                DeviceSoftwareInfo newInfoDevice = newInfo.DeviceSoftware.FirstOrDefault(d => d.HardwareId == hardwareId);
                string swInfoDevice = (newInfoDevice != null) ? StringHelper.Format("SN{0} ({1})", newInfoDevice.Id, newInfoDevice.Version) : "---";

                // Devices with the same Id and Version before and after produce no subsystem line.
                if (updateSubsystemInfo != swInfoDevice)
                {
                    softwareChange.Add(new AuditTrailParameter("{FirmwareUpdateAuditTrailParameterSubsystem}", updateSubsystemInfo, swInfoDevice));
                }
            }

            string userId = ReadInstallationInfoUserId();
            // The service repair restore flag picks the audit action label. The flag is cleared
            // further down, once the records are written.
            string operation = FirmwareUpdateFlags.IsServiceRepairRestoreInstallation ? "{ServiceRepairRestoreAuditTrailAction}" : "{FirmwareUpdateAuditTrailAction}";
            ActionType actionType = ActionType.Modify;
            var entry = new AuditTrailEntry(userId, operation, actionType, softwareChange);
            // The audit entry and the history row are written in one lock transaction scope.
            // Complete is reached only when both writes returned without throwing.
            using (var lockScope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
            {
                ServiceLocator.Default.GetInstance<IAuditTrailService>().AddEntry(entry);
                // Records the running scenario, or the scenario saved by ExitScenario when none is
                // running any more.
                ServiceLocator.Default.GetInstance<DaVinciDatabase>().SettingDal.
                    SoftwareHistoryRepository.Create(DateTime.UtcNow, newInfo.Name, newInfo.Id, newInfo.Version, userId, (int)(CurrentScenario != FirmwareUpdateScenario.None ? CurrentScenario : _scenarioDuringLastInstallation), null);
                lockScope.Complete();
            }

            FirmwareUpdateFlags.IsServiceRepairRestoreInstallation = false;
            // Also removes the user id file, which sits under this directory.
            _fileSystem.Directory.Delete(_fileSystem.Catalog.InstallationInfoDirectory, true);
        }

        /// <summary>
        /// Only a transfer can be cancelled. TransferPackage checks the flag after the copy or
        /// extraction and again after validation, so a running step always finishes first.
        /// </summary>
        public void RequestCancel()
        {
            FirmwareUpdateState currentState = CurrentState;
            switch (currentState)
            {
                case FirmwareUpdateState.TransferringPackage:
                    IsCancelRequested = true;
                    break;
                default:
                    throw new InvalidOperationException("Firmware update service: There current state can't be canceled");
            }
        }

        /// <summary>
        /// Forward transitions driven by the user. Any other state throws.
        /// </summary>
        public void GoToNextState()
        {
            switch (CurrentState)
            {
                case FirmwareUpdateState.SelectingSource:
                    // Polling stops once a source has been chosen, before the scan starts.
                    StopSearchingForUsbSources();
                    GoToStateScanningSource();
                    break;
                case FirmwareUpdateState.SelectingPackage:
                    GoToStateCheckingPackage();
                    break;
                case FirmwareUpdateState.ConfirmingManualRollback:
                    GoToStateCheckingPackage();
                    break;
                case FirmwareUpdateState.PackageChecked:
                    GoToStateTransferringPackage();
                    break;
                case FirmwareUpdateState.ConfirmingAutomaticInstallationAfterReplacement:
                    GoToStateInstallingDeviceSoftware();
                    break;
                case FirmwareUpdateState.InstallationFinished:
                    GoToStateConfirmingInstallationFinish();
                    break;

                default:
                    throw new InvalidOperationException("Firmware update service: 'Go to next state' currently not possible");
            }
        }

        /// <summary>
        /// Backward transitions driven by the user. Leaving the first state of a scenario exits it,
        /// and any other state throws.
        /// </summary>
        public void GoToPreviousState()
        {
            FirmwareUpdateState currentState = CurrentState;
            switch (currentState)
            {
                case FirmwareUpdateState.SelectingSource:
                    ExitScenario();
                    break;
                case FirmwareUpdateState.SelectingPackage:
                case FirmwareUpdateState.SourceRemoved:
                    GoToStateSelectingSource();
                    break;
                case FirmwareUpdateState.ConfirmingManualRollback:
                    ExitScenario();
                    break;
                case FirmwareUpdateState.PackageChecked:
                case FirmwareUpdateState.PackageValidationFailed:
                    // From a check result, a manual installation returns to the package list.
                    // Every other scenario (in practice a manual rollback) returns to the rollback
                    // confirmation.
                    FirmwareUpdateScenario currentScenario = CurrentScenario;
                    switch (currentScenario)
                    {
                        case FirmwareUpdateScenario.ManualInstallation:
                            GoToStateSelectingPackage();
                            break;
                        default:
                            GoToStateConfirmingManualRollback();
                            break;
                    }
                    break;

                default:
                    throw new InvalidOperationException("Firmware update service: 'Go to previous state' currently not possible");
            }
        }

        /// <summary>
        /// The auto-property setter does not notify, so the change is reported here, and only when
        /// the value actually differs.
        /// </summary>
        public void SelectUsbSource(string path)
        {
            if (SelectedUsbSource == path)
            {
                return;
            }

            SelectedUsbSource = path;
            OnPropertyChanged("SelectedUsbSource");
        }

        /// <summary>
        /// Reports the change only when a different package instance is selected.
        /// </summary>
        public void SelectPackage(ProductSoftwarePackage productSoftwarePackage)
        {
            if (SelectedPackage == productSoftwarePackage)
            {
                return;
            }

            SelectedPackage = productSoftwarePackage;
            OnPropertyChanged("SelectedPackage");
        }

        /// <summary>
        /// Called after startup to resume a scenario from the persisted flags. The first flag set
        /// wins, in the order automatic installation, manual installation, automatic rollback,
        /// manual rollback. With none set, the start is treated as running after a device
        /// replacement.
        /// </summary>
        public void ContinueScenario()
        {
            if (_initialized)
            {
                return;
            }

            _initialized = true;

            if (FirmwareUpdateFlagsCommon.IsAutomaticInstallation)
            {
                CurrentScenario = FirmwareUpdateScenario.AutomaticInstallation;
            }
            else if (FirmwareUpdateFlagsCommon.IsManualInstallation)
            {
                CurrentScenario = FirmwareUpdateScenario.ManualInstallation;
            }
            else if (FirmwareUpdateFlagsCommon.IsAutomaticRollback)
            {
                CurrentScenario = FirmwareUpdateScenario.AutomaticRollback;
            }
            else if (FirmwareUpdateFlagsCommon.IsManualRollback)
            {
                CurrentScenario = FirmwareUpdateScenario.ManualRollback;
            }
            else
            {
                CurrentScenario = FirmwareUpdateScenario.AutomaticInstallationAfterReplacement;
            }

            switch (CurrentScenario)
            {
                case FirmwareUpdateScenario.AutomaticInstallation:
                case FirmwareUpdateScenario.ManualInstallation:
                case FirmwareUpdateScenario.ManualRollback:
                case FirmwareUpdateScenario.AutomaticRollback:
                    // Each of the four installation and rollback scenarios first goes through the
                    // first-run state, which triggers another shutdown. Only after that does it
                    // install device software.
                    if (FirmwareUpdateFlagsCommon.IsFirstRunDuringInstallationOrRollback)
                    {
                        GoToStateExecutingFirstRun();
                    }
                    else
                    {
                        GoToStateInstallingDeviceSoftware();
                    }
                    break;
                case FirmwareUpdateScenario.AutomaticInstallationAfterReplacement:
                    // The connected devices are compared with the installed product software. A
                    // hardware incompatibility is reported before a legal-for-trade conflict, and
                    // if neither applies, the user is asked to confirm the automatic installation.
                    if (CheckIfCurrentSoftwareIncompatible())
                    {
                        GoToStateSoftwareIncompatibilityDetectedAfterReplacement();
                    }
                    else if (CheckIfCurrentSoftwareLegalForTradeIncompatible())
                    {
                        GoToStateLegalForTradeIncompatibilityDetectedAfterReplacement();
                    }
                    else
                    {
                        GoToStateConfirmingAutomaticInstallationAfterReplacement();
                    }
                    break;

                default:
                    GoToStateIdle();
                    break;
            }
        }

        /// <summary>
        /// Returns true when no scenario runs, or after exiting one that allows aborting. Returns
        /// false while a running step blocks the abort.
        /// </summary>
        public bool TryAbort()
        {
            if (_currentScenario == FirmwareUpdateScenario.None)
            {
                return true;
            }

            if (!IsAbortAllowed)
            {
                return false;
            }

            ExitScenario();
            return true;
        }

        /// <summary>
        /// Acts only outside a scenario, and only when the current package is found. After the
        /// persisted display flags are refreshed from type data, each Ensure step changes something
        /// only when its stored state differs. A bootloader or touch change needs a reboot; a logo
        /// change alone is only logged here.
        /// </summary>
        public void EnsureTerminalLayoutVariant()
        {
            if (CurrentScenario != FirmwareUpdateScenario.None)
            {
                return;
            }

            var finder = new ProductSoftwareFinder();
            ProductSoftwarePackage currentPackage = finder.FindCurrentPackage();
            if (currentPackage == null)
            {
                return;
            }

            UpdateFlagsFromTerminalTypeData();

            bool isRebootRequired = EnsureTerminalBootloaderConfiguration(currentPackage);
            // The earlier result is passed as logForStartCreated, so the start line is logged at
            // most once.
            isRebootRequired |= EnsureTouchConfiguration(currentPackage, isRebootRequired);
            // The logo result is kept apart, so logos never trigger a reboot on their own.
            bool isSessionRestartRequired = EnsureLogos(currentPackage, isRebootRequired);

            if (isRebootRequired || isSessionRestartRequired)
            {
                LogEndOfTerminalLayoutVariantUpdate();
            }

            if (isRebootRequired)
            {
                RequestRebootOfTerminalAndWaitForApplicationShutdown();
            }
        }

        /// <summary>
        /// After the shutdown is triggered, the calling thread blocks forever, so nothing after
        /// this call in the workflow runs on it.
        /// </summary>
        private static void RequestRebootOfTerminalAndWaitForApplicationShutdown()
        {
            RebootTerminalOnApplicationShutdown = true;
            TriggerApplicationShutdown();
            Thread.Sleep(Timeout.Infinite);
        }

        private static void TriggerApplicationShutdown()
        {
            Log.Debug("Trigger application shutdown");

            IDaVinciApplication application = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
            application.Shutdown();
        }

        /// <summary>
        /// Maps the layout variant to two flags: Portrait gives a large display without door hard
        /// keys; PassPort gives a small display with keys; PassPortPortrait gives a small display
        /// without keys; any other variant gives a large display with keys.
        /// </summary>
        private static void UpdateFlagsFromTerminalTypeData()
        {
            TerminalLayoutVariant variant = TypeDataSettings.TerminalLayoutVariant;
            switch (variant)
            {
                case TerminalLayoutVariant.Portrait:
                    FirmwareUpdateFlagsCommon.HasSmallDisplay = false;
                    FirmwareUpdateFlagsCommon.HasNoDoorHardKeys = true;
                    break;
                case TerminalLayoutVariant.PassPort:
                    FirmwareUpdateFlagsCommon.HasSmallDisplay = true;
                    FirmwareUpdateFlagsCommon.HasNoDoorHardKeys = false;
                    break;
                case TerminalLayoutVariant.PassPortPortrait:
                    FirmwareUpdateFlagsCommon.HasSmallDisplay = true;
                    FirmwareUpdateFlagsCommon.HasNoDoorHardKeys = true;
                    break;
                default:
                    FirmwareUpdateFlagsCommon.HasSmallDisplay = false;
                    FirmwareUpdateFlagsCommon.HasNoDoorHardKeys = false;
                    break;
            }
        }

        private static bool EnsureTerminalBootloaderConfiguration(ProductSoftwarePackage currentPackage)
        {
            // The stored bootloader flag already matches the display size, so nothing needs to be
            // written.
            if (FirmwareUpdateFlagsCommon.HasSmallDisplayBootloaderConfiguration == FirmwareUpdateFlagsCommon.HasSmallDisplay)
            {
                return false;
            }

            LogStartOfTerminalLayoutVariantUpdate();

            IOperatingSystemImageInstallerService service = OperatingSystemServicesLocator.Current.GetInstance<IOperatingSystemImageInstallerService>();
            string fileName = currentPackage.ExtractTerminalBootloaderConfiguration();
            service.WriteBootLoaderConfiguration(fileName);
            Log.Debug("Eboot configuration installed: " + Path.GetFileName(fileName));

            // The stored flag is updated only after the configuration was written, so a failed
            // write is retried on the next call.
            FirmwareUpdateFlagsCommon.HasSmallDisplayBootloaderConfiguration = FirmwareUpdateFlagsCommon.HasSmallDisplay;

            return true;
        }

        /// <summary>
        /// Takes the first optional component of the package whose name contains
        /// "TouchConfiguration" and compares it by name with the installed one. When the package
        /// has none, nothing happens. A missing or differently named installed component leads to
        /// an install, and the result reports that a reboot is needed.
        /// </summary>
        private static bool EnsureTouchConfiguration(ProductSoftwarePackage currentPackage, bool logForStartCreated)
        {
            string touchConfigurationForCurrentPackage = currentPackage.OptionalComponentsForCurrentTerminal.FirstOrDefault(oc => oc.Contains("TouchConfiguration"));
            if (touchConfigurationForCurrentPackage == null)
            {
                return false;
            }

            IOptionalComponentsInstallerService service = OperatingSystemServicesLocator.Current.GetInstance<IOptionalComponentsInstallerService>();
            string installedTouchConfiguration = service.InstalledOptionalComponents.FirstOrDefault(oc => oc.Contains("TouchConfiguration"));
            // An installed value of null compares unequal to the package's name, so the
            // configuration is installed.
            if (string.Equals(installedTouchConfiguration, touchConfigurationForCurrentPackage))
            {
                return false;
            }

            if (!logForStartCreated)
            {
                LogStartOfTerminalLayoutVariantUpdate();
            }

            string fileName = currentPackage.ExtractOptionalComponent(touchConfigurationForCurrentPackage);
            service.InstallOptionalComponent(fileName);
            Log.Debug("Optional component installed: " + touchConfigurationForCurrentPackage);

            return true;
        }

        private bool EnsureLogos(ProductSoftwarePackage currentPackage, bool logForStartCreated)
        {
            // The logos already match the display size, so nothing is changed.
            if (FirmwareUpdateFlagsCommon.HasSmallDisplayLogos == FirmwareUpdateFlagsCommon.HasSmallDisplay)
            {
                return false;
            }

            string bootLogo = currentPackage.ExtractBootLogo();
            // If either logo cannot be extracted, the method returns before installing anything
            // and leaves HasSmallDisplayLogos unchanged, so the next call tries again.
            if (string.IsNullOrEmpty(bootLogo))
            {
                return false;
            }

            string startupLogo = currentPackage.ExtractStartupLogo();
            if (string.IsNullOrEmpty(startupLogo))
            {
                return false;
            }

            if (!logForStartCreated)
            {
                LogStartOfTerminalLayoutVariantUpdate();
            }

            IOperatingSystemImageInstallerService service = OperatingSystemServicesLocator.Current.GetInstance<IOperatingSystemImageInstallerService>();
            service.InstallSplashScreen(bootLogo);
            Log.Debug("Boot logo installed: " + Path.GetFileName(bootLogo));

            // Any existing startup logo at the target path is deleted first, then the extracted
            // file is moved into its place.
            string applicationStartupLogo = Path.Combine(_fileSystem.Catalog.ApplicationDirectory, "StartupLogo.png");
            if (_fileSystem.File.Exists(applicationStartupLogo))
            {
                _fileSystem.File.Delete(applicationStartupLogo);
            }

            _fileSystem.File.Move(startupLogo, applicationStartupLogo);
            Log.Debug("Startup logo installed: " + Path.GetFileName(startupLogo));

            // Stored only after both logos are installed.
            FirmwareUpdateFlagsCommon.HasSmallDisplayLogos = FirmwareUpdateFlagsCommon.HasSmallDisplay;

            return true;
        }

        private static void LogStartOfTerminalLayoutVariantUpdate()
        {
            Log.Info("------ Update of terminal configuration started ---");
        }

        private static void LogEndOfTerminalLayoutVariantUpdate()
        {
            Log.Info("------ Update of terminal configuration finished --");
        }

        private void GoToStateIdle()
        {
            CurrentState = FirmwareUpdateState.Idle;
        }

        /// <summary>
        /// Clears the previous choice before the state changes, then starts polling so the list
        /// fills as drives appear.
        /// </summary>
        private void GoToStateSelectingSource()
        {
            SelectedUsbSource = string.Empty;
            CurrentState = FirmwareUpdateState.SelectingSource;
            StartSearchingForUsbSources();
        }

        private void StartSearchingForUsbSources()
        {
            // The timer is created with infinite due time and period, so it does not fire until
            // Change is called below.
            if (_usbSourcesPollingTimer == null)
            {
                _usbSourcesPollingTimer = new Timer(SearchForUsbSources, null, Timeout.Infinite, Timeout.Infinite);
            }

            // Aggressive polling - to find the USB disk as soon as possible
            _usbSourcesPollingTimer.Change(0, 1000);
        }

        /// <summary>
        /// Called only while in SelectingSource, whose entry always created the timer first.
        /// </summary>
        private void StopSearchingForUsbSources()
        {
            _usbSourcesPollingTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Runs on a timer thread once per second. The actual check is handed to the GUI worker so
        /// that _foundUsbSources and its notifications are touched only there.
        /// </summary>
        private void SearchForUsbSources(object state)
        {
            // The register functionality is not thread safe due to fo wuse in GUI thread
            var guiWorker = ServiceLocator.Default.GetInstance<ISyncWorker>("GuiWorker");
            guiWorker.DoTask(() =>
            {
                // Search for UsbDisk and UsbDisk2 and UsbDisk 3
                SearchForUsbSource("UsbDisk");
                SearchForUsbSource("UsbDisk2");
                SearchForUsbSource("UsbDisk3");
            });
        }

        /// <summary>
        /// Keeps the list in step with the file system and notifies only on a change. For example,
        /// UsbDisk2 appearing is added and reported, staying present does nothing, and disappearing
        /// removes it and reports again.
        /// </summary>
        private void SearchForUsbSource(string path)
        {
            bool directoryExists = _fileSystem.Directory.Exists(path);
            bool containsSource = _foundUsbSources.Contains(path);

            if (directoryExists)
            {
                if (containsSource)
                {
                    return;
                }

                _foundUsbSources.Add(path);
            }
            else
            {
                if (!containsSource)
                {
                    return;
                }

                _foundUsbSources.Remove(path);
            }

            OnPropertyChanged("FoundUsbSources");
        }

        private void GoToStateScanningSource()
        {
            // The state is set before the scan is queued, so the UI shows the scan while it runs
            // on the thread pool.
            CurrentState = FirmwareUpdateState.ScanningSource;
            DoTask(ScanSource);
        }

        private void ScanSource()
        {
            // A missing selection throws here on the worker thread; DoTask then logs the exception
            // and rethrows it.
            ParameterHelper.ThrowIfNullOrEmpty(SelectedUsbSource, "Firmware update service: Source is null or empty");

            // Results from an earlier scan are dropped before searching again.
            _foundPackages.Clear();

            var finder = new ProductSoftwareFinder();
            IList<ProductSoftwarePackage> foundPackages = finder.FindAllPackages(SelectedUsbSource);

            foreach (ProductSoftwarePackage package in foundPackages)
            {
                _foundPackages.Add(package);
            }

            // Checked after the search. A drive pulled during the scan leads to SourceRemoved
            // instead of a package list.
            if (_fileSystem.Directory.Exists(SelectedUsbSource))
            {
                GoToStateSelectingPackage();
            }
            else
            {
                GoToStateSourceRemoved();
            }
        }

        private void GoToStateSelectingPackage()
        {
            // Cleared so the user must pick a package from the new list.
            SelectedPackage = null;
            CurrentState = FirmwareUpdateState.SelectingPackage;
        }

        private void GoToStateConfirmingManualRollback()
        {
            // The rollback target is fixed to the package found in the constructor.
            SelectedPackage = PreviousPackage;
            CurrentState = FirmwareUpdateState.ConfirmingManualRollback;
        }

        private void GoToStateCheckingPackage()
        {
            CurrentState = FirmwareUpdateState.CheckingPackage;
            DoTask(CheckPackage);
        }

        /// <summary>
        /// A vanished file means the source was removed. Missing storage ends the check early.
        /// Otherwise the three device compatibility flags are computed against the device software
        /// the package supports.
        /// </summary>
        private void CheckPackage()
        {
            if (!_fileSystem.File.Exists(SelectedPackage.FilePath))
            {
                GoToStateSourceRemoved();
                return;
            }

            bool hasEnoughStorageForInstallation = FirmwareUpdateStorageCheck.HasEnoughStorageForInstallation(SelectedPackage.FilePath);
            if (!hasEnoughStorageForInstallation)
            {
                // The storage problem takes precedence; the incompatibility flag is cleared and
                // the device checks are skipped.
                IsIncompatibilityDetected = false;
                IsMissingStorageDetected = true;
                GoToStatePackageChecked();
                return;
            }

            IsMissingStorageDetected = false;

            IList<DeviceSoftwareInfo> supportedDeviceSoftware = SelectedPackage.Info.DeviceSoftware;
            IsIncompatibilityDetected = DetectDeviceSoftwareIncompatibility(supportedDeviceSoftware);
            IsLegalForTradeIncompatibilityDetected = DetectDeviceSoftwareLegalForTradeIncompatible(supportedDeviceSoftware);
            IsGwpIncompatibilityDetected = DetectDeviceSoftwareGwpIncompatible(supportedDeviceSoftware);

            GoToStatePackageChecked();
        }

        /// <summary>
        /// Returns false when no DLC device or no software info is present. Returns true when the
        /// DLC device's HardwareId is not among the supported entries, or when any internal device
        /// that has software info has a DeviceType that no supported HardwareId maps to.
        /// </summary>
        private bool DetectDeviceSoftwareIncompatibility(IList<DeviceSoftwareInfo> supportedDeviceSoftware)
        {
            IRpcDevice dlc = DlcDevice.Device;
            if (dlc == null || dlc.DeviceSoftwareInfo == null)
            {
                return false;
            }

            // Example: supported ids {X, Y} and a DLC device with id Z give true, whatever the
            // internal devices are.
            if (supportedDeviceSoftware.All(softwareInfo => softwareInfo.HardwareId != dlc.DeviceSoftwareInfo.HardwareId))
            {
                return true;
            }

            IList<IRpcDevice> devices = DlcDevice.InternalDevices;
            if (devices.Count == 0)
            {
                return false;
            }

            foreach (IRpcDevice device in devices)
            {
                if (device.DeviceSoftwareInfo == null)
                {
                    // Internal devices without software info are skipped and cannot cause an
                    // incompatibility.
                    continue;
                }

                if (supportedDeviceSoftware.All(softwareInfo => DeviceTypes.FromHardwareId(softwareInfo.HardwareId) != device.DeviceType))
                {
                    return true;
                }
            }

            return false;
        }

        private bool DetectDeviceSoftwareGwpIncompatible(IList<DeviceSoftwareInfo> requestedDeviceSoftware)
        {
            var qualityStateService = ServiceLocator.Default.GetInstance<IQualityStateService>();
            bool gwpApprovedModeEnabled = qualityStateService.GwpApprovedModeEnabled;
            // Reported only in GWP approved mode, and then only if a metrologically relevant
            // device would get a different version.
            return gwpApprovedModeEnabled && DetectUpdateForMetrologicalRelevantDevicesRequested(requestedDeviceSoftware);
        }

        /// <summary>
        /// Reports a conflict only when the load cell is in legal-for-trade mode and a
        /// metrologically relevant device would get a different version. No DLC device, no mode, or
        /// a SpectraException while reading the mode all yield false.
        /// </summary>
        private bool DetectDeviceSoftwareLegalForTradeIncompatible(IList<DeviceSoftwareInfo> requestedDeviceSoftware)
        {
            IRpcDevice dlc = DlcDevice.Device;
            if (dlc == null || dlc.DeviceSoftwareInfo == null)
            {
                return false;
            }

            try
            {
                // While the load cell settings service is not ready, the mode is read from the DLC
                // node directly through a short-lived proxy.
                if (Loadcell.ServiceStatus != ServiceStatus.Ready)
                {
                    using (var proxy = new LoadcellSettingsProxy(DlcDevice.Device.NodeId, DlcDevice.RpcDispatcher))
                    {
                        GetLftModeResult isLegalForTradeResult = proxy.GetLftMode(DefaultCallTimeoutForWorkaround);
                        if (!isLegalForTradeResult.CurrentLftMode.IsLegalForTrade())
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    if (!Loadcell.IsLegalForTrade)
                    {
                        return false;
                    }
                }
            }
            catch (SpectraException ex)
            {
                Log.Debug("Error retrieving IsLegalForTrade.", ex);

                return false;
            }
            return DetectUpdateForMetrologicalRelevantDevicesRequested(requestedDeviceSoftware);
        }

        /// <summary>
        /// Walks the DLC device and then its internal devices. It returns true at the first
        /// metrologically relevant device whose requested version differs from the installed one.
        /// For example, installed 1.2 and requested 1.3 give true; a device not requested, or one
        /// without software info, is skipped.
        /// </summary>
        private bool DetectUpdateForMetrologicalRelevantDevicesRequested(IList<DeviceSoftwareInfo> requestedDeviceSoftware)
        {
            IEnumerable<IRpcDevice> devices = (new List<IRpcDevice> { DlcDevice.Device }).Concat(DlcDevice.InternalDevices);
            foreach (IRpcDevice device in devices)
            {
                if (DeviceTypes.IsMetrologicalRelevant(device.DeviceType))
                {
                    DeviceSoftwareInfo requestedDevice = requestedDeviceSoftware.FirstOrDefault(dsi => DeviceTypes.FromHardwareId(dsi.HardwareId) == device.DeviceType);
                    if (requestedDevice != null && device.DeviceSoftwareInfo != null)
                    {
                        bool isSoftwareVersionUpdate = requestedDevice.Version != device.DeviceSoftwareInfo.Version;
                        if (isSoftwareVersionUpdate)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private void GoToStatePackageChecked()
        {
            CurrentState = FirmwareUpdateState.PackageChecked;
        }

        private void GoToStateTransferringPackage()
        {
            // Cleared before entering the state, so a cancel request from an earlier transfer
            // cannot stop this one.
            IsCancelRequested = false;
            CurrentState = FirmwareUpdateState.TransferringPackage;
            DoTask(TransferPackage);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Crash has to be avoided")]
        private void TransferPackage()
        {
            ProductSoftwarePackage selectedPackage = SelectedPackage;
            Log.InfoFormat("Preparing firmware update - transfering package {0} ({1}) version {2}...",
                SelectedPackage.Info.Name, SelectedPackage.Info.Id, SelectedPackage.Info.Version);
            ProductSoftwarePackage newPackage;
            try
            {
                // An already extracted package is copied into a freshly emptied directory;
                // otherwise the package is extracted into the new package directory.
                if (selectedPackage.IsExtracted)
                {
                    DirectoryHelper.CreateEmptyDirectory(ProductSoftwarePackage.NewPackageDirectory);
                    newPackage = selectedPackage.CopyToDirectory(ProductSoftwarePackage.NewPackageDirectory);
                }
                else
                {
                    newPackage = selectedPackage.ExtractToNewPackageDirectory();
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error transfering package", ex);

                // Any transfer error is treated as the source having gone away.
                DirectoryHelper.CreateEmptyDirectory(ProductSoftwarePackage.NewPackageDirectory);
                GoToStateSourceRemoved();
                return;
            }

            // First cancel checkpoint, after the copy or extraction is complete.
            if (IsCancelRequested)
            {
                Log.Info("Firmware update canceled");

                DirectoryHelper.CreateEmptyDirectory(ProductSoftwarePackage.NewPackageDirectory);
                GoToStatePackageChecked();
                return;
            }

            try
            {
                if (!newPackage.Validate())
                {
                    Log.Info("Package validation failed");

                    DirectoryHelper.CreateEmptyDirectory(ProductSoftwarePackage.NewPackageDirectory);
                    GoToStatePackageValidationFailed();
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error validating package", ex);

                DirectoryHelper.CreateEmptyDirectory(ProductSoftwarePackage.NewPackageDirectory);
                GoToStatePackageValidationFailed();
                return;
            }

            // Second cancel checkpoint, after validation. After this point the update can no
            // longer be cancelled.
            if (IsCancelRequested)
            {
                Log.Info("Firmware update canceled");

                DirectoryHelper.CreateEmptyDirectory(ProductSoftwarePackage.NewPackageDirectory);
                GoToStatePackageChecked();
                return;
            }

            GoToStateExtractingUpdater();
        }

        private void GoToStatePackageValidationFailed()
        {
            CurrentState = FirmwareUpdateState.PackageValidationFailed;
        }

        private void GoToStateSourceRemoved()
        {
            CurrentState = FirmwareUpdateState.SourceRemoved;
        }

        private void GoToStateExtractingUpdater()
        {
            CurrentState = FirmwareUpdateState.ExtractingUpdater;
            DoTask(ExtractUpdater);
        }

        /// <summary>
        /// Prepares the reboot into the updater. It logs the versions, extracts the updater from
        /// the newly transferred package and sets the persistent scenario flag. For a rollback it
        /// copies the previous persistency data. It then stores the user id, waits until the USB
        /// updater is gone and requests a reboot.
        /// </summary>
        private void ExtractUpdater()
        {
            Log.Info("----------------- Update started ------------------");
            IProductSoftwareInfo productSoftwareInfo;
            if (ServiceLocator.Default.TryGetInstance<IProductSoftwareInfo>(out productSoftwareInfo))
            {
                Log.InfoFormat("Currently installed {0} ({1}) version {2}...",
                    productSoftwareInfo.Name, productSoftwareInfo.Id, productSoftwareInfo.Version);
            }
            Log.InfoFormat("Installing {0} ({1}) version {2}...",
                SelectedPackage.Info.Name, SelectedPackage.Info.Id, SelectedPackage.Info.Version);

            // The package is located again from the new package directory filled by
            // TransferPackage, not taken from SelectedPackage.
            ProductSoftwarePackage package = new ProductSoftwareFinder().FindNewPackage();
            package.ExtractUpdater();

            // Only manual installation and manual rollback reach this step; any other scenario
            // throws before the flags or files are touched.
            switch (CurrentScenario)
            {
                case FirmwareUpdateScenario.ManualInstallation:
                    FirmwareUpdateFlagsCommon.IsManualInstallation = true;
                    Log.Info("Is manual installation");
                    break;
                case FirmwareUpdateScenario.ManualRollback:
                    FirmwareUpdateFlagsCommon.IsManualRollback = true;
                    Log.Info("Is manual rollback");
                    break;
                default:
                    throw new InvalidOperationException("Current scenario not supported");
            }

            // A manual rollback with saved previous persistency data starts from a copy of it in
            // the new persistency directory.
            if (FirmwareUpdateFlagsCommon.IsManualRollback && _fileSystem.Directory.Exists(_fileSystem.Catalog.PreviousPersistencyDirectory))
            {
                _fileSystem.Directory.CreateDirectory(_fileSystem.Catalog.NewPersistencyDirectory);
                _fileSystem.Directory.Copy(_fileSystem.Catalog.PreviousPersistencyDirectory, _fileSystem.Catalog.NewPersistencyDirectory);
            }

            WriteInstallationInfoUserId();

            PRIRONOR.Spectra.BaseFramework.IServiceLocator serviceLocator = OperatingSystemServicesLocator.Current;
            // A relative path, resolved against the process's current directory by File.Exists.
            const string UsbUpdaterFilePath = "UsbDisk\\Installer\\Updater.exe";
            if (File.Exists(UsbUpdaterFilePath))
            {
                string upgradeString = FirmwareUpdateFlagsCommon.IsManualRollback ? "Rollback running..." : "Installation running...";
                ISplashScreenService spashScreen = serviceLocator.GetInstance<ISplashScreenService>();
                spashScreen.Show();
                spashScreen.WriteText(0, upgradeString + "\n\nPlease remove USB disk...", true);
            }

            // Polls every 100 ms without a timeout, so the reboot is requested only after the USB
            // updater file is no longer visible.
            while (File.Exists(UsbUpdaterFilePath))
            {
                Thread.Sleep(100);
            }

            RequestRebootOfTerminalAndWaitForApplicationShutdown();
        }

        /// <summary>
        /// Writes the translated name of the GUI user, or an empty string for no user or the local
        /// default user, as UTF-8. GetBytes adds no byte-order mark; the constructor flag only
        /// affects the preamble. An existing file is replaced.
        /// </summary>
        internal void WriteInstallationInfoUserId()
        {
            string userId = String.Empty;

            IUser user = ServiceLocator.Default.GetInstance<IDaVinciApplication>().GuiUser;
            if ((user != null) && (user != DefaultAuthenticatedUser.LocalUser))
            {
                userId = user.Name.Translate();
            }

            byte[] userIdEncoded = new UTF8Encoding(true).GetBytes(userId);
            _fileSystem.Directory.CreateDirectory(UserIdDirectory);
            using (var writer = _fileSystem.File.Create(UserIdFile))
            {
                writer.Write(userIdEncoded, 0, userIdEncoded.Length);
            }
        }

        private string ReadInstallationInfoUserId()
        {
            // A plain automatic installation has no acting user, so a translated label is returned
            // instead of the stored name.
            if (_scenarioDuringLastInstallation == FirmwareUpdateScenario.AutomaticInstallation && !FirmwareUpdateFlags.IsServiceRepairRestoreInstallation)
            {
                return "{FirmwareUpdateAuditTrailUserAutomaticInstallation}".Translate();
            }

            string s = string.Empty;
            // An empty id is returned when the file was never written or has already been removed.
            if (!_fileSystem.File.Exists(UserIdFile))
            {
                return s;
            }

            using (StreamReader streamReader = _fileSystem.File.OpenText(UserIdFile))
            {
                s = streamReader.ReadLine();
            }

            // ReadLine returns null for an empty file, which becomes an empty string here.
            return s ?? string.Empty;
        }

        private void GoToStateExecutingFirstRun()
        {
            CurrentState = FirmwareUpdateState.ExecutingFirstRun;
            // After the short wait, the callback clears the first-run flag and shuts down. The
            // next start then skips the first run and goes on to device software installation.
            DoTask(WaitForUserToNotice, FinishFirstRun);
        }

        private void FinishFirstRun()
        {
            FirmwareUpdateFlagsCommon.IsFirstRunDuringInstallationOrRollback = false;

            TriggerApplicationShutdown();
        }

        private void GoToStateSoftwareIncompatibilityDetectedAfterReplacement()
        {
            CurrentState = FirmwareUpdateState.SoftwareIncompatibilityDetectedAfterReplacement;
        }

        private void GoToStateLegalForTradeIncompatibilityDetectedAfterReplacement()
        {
            CurrentState = FirmwareUpdateState.LegalForTradeIncompatibilityDetectedAfterReplacement;
        }

        private void GoToStateConfirmingAutomaticInstallationAfterReplacement()
        {
            CurrentState = FirmwareUpdateState.ConfirmingAutomaticInstallationAfterReplacement;
        }

        private void GoToStateInstallingDeviceSoftware()
        {
            IsErrorDuringDeviceSoftwareInstallationDetected = false;
            CurrentState = FirmwareUpdateState.InstallingDeviceSoftware;
            DoTask(InstallDeviceSoftware);
        }

        /// <summary>
        /// A production terminal and a device that is disabled or already fully current finish
        /// without downloading. Otherwise the handlers are attached before Reset, so that no state
        /// or progress event of the download is missed. Finishing then happens in
        /// OnDlcDeviceStateChanged.
        /// </summary>
        private void InstallDeviceSoftware()
        {
            // Don't update on Production-Terminal machine
            if (SystemSettings.General.ProductionTerminalEnabled)
            {
                FinishDeviceSoftwareInstallation();
                return;
            }

            if (DlcDevice.Disabled || DlcDevice.AllSoftwareStatus == SoftwareStatus.Current)
            {
                // Do leave the service button hanging around shortly
                WaitForUserToNotice();

                FinishDeviceSoftwareInstallation();
                return;
            }

            DlcDevice.StateChanged += OnDlcDeviceStateChanged;
            DlcDevice.SoftwareDownloadProgress += OnDlcDeviceSoftwareDownloadProgress;
            DlcDevice.DownloadSoftware = SoftwareUpdateStrategy.Yes;
            DlcDevice.Reset();
        }

        /// <summary>
        /// Runs for each download progress event. A metrologically relevant device sets a
        /// persistent flag, except during a manual rollback. Each Downloading event that carries
        /// software info writes one software history row.
        /// </summary>
        private void OnDlcDeviceSoftwareDownloadProgress(object sender, SoftwareDownloadProgressEventArgs e)
        {
            // Metrological relevant change check
            if (DeviceTypes.IsMetrologicalRelevant(e.DeviceType) && _currentScenario != FirmwareUpdateScenario.ManualRollback)
            {
                FirmwareUpdateFlags.MetrologicalRelevantChangePerformed = true;
            }

            // Bridge history update
            if (e.Status == SoftwareDownloadProgressStatus.Downloading && e.DeviceSoftwareInfo != null)
            {
                WriteBridgeUpdateHistory(e.DeviceSoftwareInfo);
            }
        }

        /// <summary>
        /// Writes one row with no user, the current scenario and the device's HardwareId, inside
        /// its own lock transaction scope.
        /// </summary>
        private void WriteBridgeUpdateHistory(DeviceSoftwareInfo deviceSoftwareInfo)
        {
            using (var lockScope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
            {
                ServiceLocator.Default.GetInstance<DaVinciDatabase>().SettingDal.SoftwareHistoryRepository.
                    Create(DateTime.UtcNow, deviceSoftwareInfo.Name, deviceSoftwareInfo.Id, deviceSoftwareInfo.Version, string.Empty, (int)CurrentScenario, deviceSoftwareInfo.HardwareId);
                lockScope.Complete();
            }
        }

        /// <summary>
        /// Only Running or Error ends the installation. The handlers are detached and the download
        /// strategy goes back to AskIfOutdated. An error, or any software still not current,
        /// disables the device and sets the error flag before finishing.
        /// </summary>
        private void OnDlcDeviceStateChanged(object sender, StateChangedEventArgs<SerialRpcDeviceState> e)
        {
            if (e.State == SerialRpcDeviceState.Running || e.State == SerialRpcDeviceState.Error)
            {
                DlcDevice.StateChanged -= OnDlcDeviceStateChanged;
                DlcDevice.SoftwareDownloadProgress -= OnDlcDeviceSoftwareDownloadProgress;
                DlcDevice.DownloadSoftware = SoftwareUpdateStrategy.AskIfOutdated;

                if (e.State == SerialRpcDeviceState.Error || DlcDevice.AllSoftwareStatus != SoftwareStatus.Current)
                {
                    DlcDevice.Disabled = true;
                    IsErrorDuringDeviceSoftwareInstallationDetected = true;
                }
                FinishDeviceSoftwareInstallation();
            }
        }

        /// <summary>
        /// When the DLC device is still enabled, the bridge info is re-read from the devices. Every
        /// scenario except the one after a replacement clears the license agreement. The next state
        /// then depends on the scenario, and an unknown scenario throws.
        /// </summary>
        private void FinishDeviceSoftwareInstallation()
        {
            if (!DlcDevice.Disabled)
            {
                var bridgeInfo = ServiceLocator.Default.GetInstance<IBridgeInfo>() as BridgeInfo;
                if (bridgeInfo != null)
                {
                    bridgeInfo.Initialize();
                }
            }

            if (CurrentScenario != FirmwareUpdateScenario.AutomaticInstallationAfterReplacement)
            {
                SystemSettings.General.IsLicenseAgreed = false;
            }

            switch (CurrentScenario)
            {
                case FirmwareUpdateScenario.ManualInstallation:
                case FirmwareUpdateScenario.AutomaticRollback:
                    GoToStateInstallationFinished();
                    break;
                case FirmwareUpdateScenario.AutomaticInstallation:
                case FirmwareUpdateScenario.ManualRollback:
                case FirmwareUpdateScenario.AutomaticInstallationAfterReplacement:
                    GoToStateConfirmingInstallationFinish();
                    break;
                default:
                    throw new InvalidOperationException("Current scenario not supported");
            }
        }

        private void GoToStateInstallationFinished()
        {
            CurrentState = FirmwareUpdateState.InstallationFinished;
        }

        private void GoToStateConfirmingInstallationFinish()
        {
            CurrentState = FirmwareUpdateState.ConfirmingInstallationFinish;
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void DoTask(Action uncancalableTask)
        {
            ThreadPoolDispatcher.QueueUserWorkItem(() =>
            {
                try
                {
                    uncancalableTask();
                }
                catch (Exception ex)
                {
                    Log.Error("Firmware update service: unexpected error during task execution", ex);

                    throw;
                }
            });
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void DoTask(Action uncancalableTask, Action onTaskFinishedCallback)
        {
            ThreadPoolDispatcher.QueueUserWorkItem(() =>
            {
                try
                {
                    uncancalableTask();
                }
                catch (Exception ex)
                {
                    Log.Error("Firmware update service: unexpected error during task execution", ex);

                    throw;
                }

                try
                {
                    onTaskFinishedCallback();
                }
                catch (Exception ex)
                {
                    Log.Error("Firmware update service: unexpected error during task finished callback execution", ex);

                    throw;
                }
            });
        }

        /// <summary>
        /// Waits 5000 / 100 = 50 times 100 ms, about five seconds, and stops early once a cancel is
        /// requested.
        /// </summary>
        private void WaitForUserToNotice()
        {
            const int MaximumDurationFor200Percent = 5000;

            for (int i = 0; !IsCancelRequested && i < MaximumDurationFor200Percent / 100; i++)
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Checks against the device software of the installed product software instead of a
        /// selected package.
        /// </summary>
        private bool CheckIfCurrentSoftwareIncompatible()
        {
            return DetectDeviceSoftwareIncompatibility(ServiceLocator.Default.GetInstance<IProductSoftwareInfo>().DeviceSoftware);
        }

        /// <summary>
        /// Checks against the device software of the installed product software instead of a
        /// selected package.
        /// </summary>
        private bool CheckIfCurrentSoftwareLegalForTradeIncompatible()
        {
            return DetectDeviceSoftwareLegalForTradeIncompatible(ServiceLocator.Default.GetInstance<IProductSoftwareInfo>().DeviceSoftware);
        }

        #region IDisposable implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Acts only on an explicit Dispose call and only the first time. Only the polling timer is
        /// released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing || _disposed)
            {
                return;
            }

            ReleaseResources();
            _disposed = true;
        }

        private void ReleaseResources()
        {
            if (_usbSourcesPollingTimer != null)
            {
                // Setting the field to null means a later StartSearchingForUsbSources would create
                // a new timer.
                _usbSourcesPollingTimer.Dispose();
                _usbSourcesPollingTimer = null;
            }
        }

        #endregion
        #region INotifyPropertyChanged implementation

        /// <summary>
        /// Backing delegate of PropertyChanged. Subscription changes to it are serialized by the
        /// synchronized accessors.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            // MethodImplOptions.Synchronized on an instance accessor locks on this instance, so
            // concurrent subscribe and unsubscribe calls do not lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this._propertyChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this._propertyChanged -= value; }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // The delegate is read once into a local, so an unsubscribe on another thread between
            // the null check and the call cannot leave a null to invoke.
            var handlerCopy = this._propertyChanged;
            if (handlerCopy != null)
            {
                handlerCopy(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// Shared log4net logger used by both the static and the instance members.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(FirmwareUpdateService));
    }
}
