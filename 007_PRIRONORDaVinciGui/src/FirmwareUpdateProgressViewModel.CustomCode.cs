/*
 * Presents the progress of a firmware update as bindable text and step flags, driven by a firmware
 * update service and a serial RPC device looked up through the service locator. Activate resolves
 * both and subscribes to their events. It then builds the warning texts, sets the display
 * properties from the service's current scenario and state, and splits a 0 to 100 percentage
 * between the DLC device and the internal devices still to update. After that, download progress
 * events from the device rewrite the description and percentage, and a cancel request on the
 * service rewrites the description; both handlers re-enter themselves on the UI dispatcher
 * captured at construction. Deactivate or Dispose unsubscribes and drops both references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Every public property has a private setter, so the view only reads. All writes come from
    /// Activate and the two event handlers, and each change raises PropertyChanged through the base
    /// class.
    /// </summary>
    public class FirmwareUpdateProgressViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Built once in the static constructor and handed to the base constructor, so all
        /// instances share the same property map.
        /// </summary>
        private static readonly ITypeDescriptor<FirmwareUpdateProgressViewModel> TypeDescriptor;

        /// <summary>
        /// Captured in the constructor. The event handlers use it to move work from the raising
        /// thread onto the UI thread before they touch bindable properties.
        /// </summary>
        private readonly Dispatcher _dispatcher;

        /// <summary>
        /// Set by Dispose(true) so that a second dispose does not release again. It is volatile so
        /// a write on one thread is seen by reads on another.
        /// </summary>
        private volatile bool _disposed;
        /// <summary>
        /// Makes Activate a no-op while set and Deactivate a no-op while clear, so a repeated
        /// Activate does not subscribe a second time.
        /// </summary>
        private bool _activated;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static FirmwareUpdateProgressViewModel()
        {
            // Registers each bindable property by name with a getter lambda; the names match the
            // strings passed to OnPropertyChanged in the setters, so a rename must change both
            // places.
            TypeDescriptor = GetTypeDescriptor<FirmwareUpdateProgressViewModel>();
            TypeDescriptor.MapProperty<string>("TaskDescription", vm => vm.TaskDescription);
            TypeDescriptor.MapProperty<string>("TaskProgress", vm => vm.TaskProgress);
            TypeDescriptor.MapProperty<string>("WarningText", vm => vm.WarningText);
            TypeDescriptor.MapProperty<bool>("IsWarningVisible", vm => vm.IsWarningVisible);
            TypeDescriptor.MapProperty<bool>("IsTransferringPackageDone", vm => vm.IsTransferringPackageDone);
            TypeDescriptor.MapProperty<bool>("IsExtractingUpdaterPending", vm => vm.IsExtractingUpdaterPending);
            TypeDescriptor.MapProperty<bool>("IsExtractingUpdaterDone", vm => vm.IsExtractingUpdaterDone);
            TypeDescriptor.MapProperty<bool>("IsCheckingApplicationPending", vm => vm.IsCheckingApplicationPending);
            TypeDescriptor.MapProperty<bool>("IsCheckingApplicationDone", vm => vm.IsCheckingApplicationDone);
            TypeDescriptor.MapProperty<bool>("IsInstallingDeviceSoftwarePending", vm => vm.IsInstallingDeviceSoftwarePending);
            TypeDescriptor.MapProperty<bool>("IsInstallationFinished", vm => vm.IsInstallationFinished);
            TypeDescriptor.MapProperty<bool>("IsDeviceSoftwareInstallationFailed", vm => vm.IsDeviceSoftwareInstallationFailed);
            TypeDescriptor.MapProperty<bool>("IsManualInstallation", vm => vm.IsManualInstallation);
            TypeDescriptor.MapProperty<bool>("IsAutomaticRollback", vm => vm.IsAutomaticRollback);
        }

        private string _taskDescription;

        /// <summary>
        /// Gets or sets the task description.
        /// </summary>
        /// <value>
        /// The task description.
        /// </value>
        public string TaskDescription
        {
            get { return _taskDescription; }

            private set
            {
                // Equal values return early, so bindings are notified only on a real change;
                // string equality here compares contents. The same guard repeats in the setters
                // below.
                if (_taskDescription == value)
                {
                    return;
                }

                _taskDescription = value;
                OnPropertyChanged("TaskDescription");
            }
        }

        /// <summary>
        /// Holds the text shown next to the description during device downloads; UpdateProperties
        /// clears it and the download handler fills it.
        /// </summary>
        private string _taskDescriptionDetail;

        /// <summary>
        /// Gets or sets the task description detail.
        /// </summary>
        /// <value>
        /// The task description detail.
        /// </value>
        public string TaskDescriptionDetail
        {
            get { return _taskDescriptionDetail; }

            private set
            {
                if (_taskDescriptionDetail == value)
                {
                    return;
                }

                _taskDescriptionDetail = value;
                OnPropertyChanged("TaskDescriptionDetail");
            }
        }

        private string _taskProgress;

        /// <summary>
        /// Gets or sets the task progress.
        /// </summary>
        /// <value>
        /// The task progress.
        /// </value>
        public string TaskProgress
        {
            get
            {
                // A null or empty stored value is replaced on read by the translated busy text, so
                // writing string.Empty elsewhere means showing that text rather than a blank.
                if (!string.IsNullOrEmpty(_taskProgress))
                {
                    return _taskProgress;
                }

                return LocalizationHelper.Translate("{BusyIndicatorText}");
            }

            private set
            {
                // The guard compares the raw field, not the getter's fallback, so going from empty
                // to a real percentage still raises a change.
                if (_taskProgress == value)
                {
                    return;
                }

                _taskProgress = value;
                OnPropertyChanged("TaskProgress");
            }
        }

        private string _warningText;

        /// <summary>
        /// Gets or sets the warning text.
        /// </summary>
        /// <value>
        /// The warning text.
        /// </value>
        public string WarningText
        {
            get { return _warningText; }

            private set
            {
                if (_warningText == value)
                {
                    return;
                }

                // Computed before the field changes, because visibility flips only when the text
                // goes from empty to non-empty or back. For example, switching from the USB-source
                // warning to the power-off warning raises only WarningText, while clearing the
                // text in a Restart state also raises IsWarningVisible.
                var isVisibilityChanging = string.IsNullOrEmpty(_warningText) != string.IsNullOrEmpty(value);

                _warningText = value;
                OnPropertyChanged("WarningText");

                if (isVisibilityChanging)
                {
                    OnPropertyChanged("IsWarningVisible");
                }
            }
        }

        /// <summary>
        /// Translated once in Activate and reused by UpdateProperties; the third is the first two
        /// joined by a space.
        /// </summary>
        private string _warningTextUsbSource;
        private string _warningTextPowerOffRestart;
        private string _warningTextUsbSourcePowerOffRestart;

        /// <summary>
        /// Gets a value indicating whether IsWarningVisible is true.
        /// </summary>
        /// <value>
        /// true if this instance is warning visible; otherwise, false.
        /// </value>
        public bool IsWarningVisible
        {
            get
            {
                // Derived from WarningText and has no field or setter of its own, so its change
                // notice comes from the WarningText setter.
                return !string.IsNullOrEmpty(WarningText);
            }
        }

        /// <summary>
        /// The Done and Pending flags below are written per state in the Regular scenario of
        /// UpdateProperties; the automatic-rollback branch changes none of them.
        /// </summary>
        private bool _isTransferringPackageDone;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is transferring package done.
        /// </summary>
        /// <value>
        /// true if this instance is transferring package done; otherwise, false.
        /// </value>
        public bool IsTransferringPackageDone
        {
            get { return _isTransferringPackageDone; }

            private set
            {
                if (_isTransferringPackageDone == value)
                {
                    return;
                }

                _isTransferringPackageDone = value;
                OnPropertyChanged("IsTransferringPackageDone");
            }
        }

        private bool _isExtractingUpdaterPending;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is extracting updater pending.
        /// </summary>
        /// <value>
        /// true if this instance is extracting updater pending; otherwise, false.
        /// </value>
        public bool IsExtractingUpdaterPending
        {
            get { return _isExtractingUpdaterPending; }

            private set
            {
                if (_isExtractingUpdaterPending == value)
                {
                    return;
                }

                _isExtractingUpdaterPending = value;
                OnPropertyChanged("IsExtractingUpdaterPending");
            }
        }

        private bool _isExtractingUpdaterDone;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is extracting updater done.
        /// </summary>
        /// <value>
        /// true if this instance is extracting updater done; otherwise, false.
        /// </value>
        public bool IsExtractingUpdaterDone
        {
            get { return _isExtractingUpdaterDone; }

            private set
            {
                if (_isExtractingUpdaterDone == value)
                {
                    return;
                }

                _isExtractingUpdaterDone = value;
                OnPropertyChanged("IsExtractingUpdaterDone");
            }
        }

        private bool _isCheckingApplicationPending;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is checking application pending.
        /// </summary>
        /// <value>
        /// true if this instance is checking application pending; otherwise, false.
        /// </value>
        public bool IsCheckingApplicationPending
        {
            get { return _isCheckingApplicationPending; }

            private set
            {
                if (_isCheckingApplicationPending == value)
                {
                    return;
                }

                _isCheckingApplicationPending = value;
                OnPropertyChanged("IsCheckingApplicationPending");
            }
        }

        private bool _isCheckingApplicationDone;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is checking application done.
        /// </summary>
        /// <value>
        /// true if this instance is checking application done; otherwise, false.
        /// </value>
        public bool IsCheckingApplicationDone
        {
            get { return _isCheckingApplicationDone; }

            private set
            {
                if (_isCheckingApplicationDone == value)
                {
                    return;
                }

                _isCheckingApplicationDone = value;
                OnPropertyChanged("IsCheckingApplicationDone");
            }
        }

        private bool _isInstallingDeviceSoftwarePending;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is installing device software pending.
        /// </summary>
        /// <value>
        /// true if this instance is installing device software pending; otherwise, false.
        /// </value>
        public bool IsInstallingDeviceSoftwarePending
        {
            get { return _isInstallingDeviceSoftwarePending; }

            private set
            {
                if (_isInstallingDeviceSoftwarePending == value)
                {
                    return;
                }

                _isInstallingDeviceSoftwarePending = value;
                OnPropertyChanged("IsInstallingDeviceSoftwarePending");
            }
        }

        /// <summary>
        /// Set true in the Restart state of both the Regular and the automatic-rollback branches,
        /// and false in their earlier states.
        /// </summary>
        private bool _isInstallationFinished;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is installation finished.
        /// </summary>
        /// <value>
        /// true if this instance is installation finished; otherwise, false.
        /// </value>
        public bool IsInstallationFinished
        {
            get { return _isInstallationFinished; }

            private set
            {
                if (_isInstallationFinished == value)
                {
                    return;
                }

                _isInstallationFinished = value;
                OnPropertyChanged("IsInstallationFinished");
            }
        }

        /// <summary>
        /// Written only in the Regular Restart state, copied from the service's error flag; other
        /// branches keep its last value.
        /// </summary>
        private bool _isDeviceSoftwareInstallationFailed;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is device software installation failed.
        /// </summary>
        /// <value>
        /// true if this instance is device software installation failed; otherwise, false.
        /// </value>
        public bool IsDeviceSoftwareInstallationFailed
        {
            get { return _isDeviceSoftwareInstallationFailed; }

            private set
            {
                if (_isDeviceSoftwareInstallationFailed == value)
                {
                    return;
                }

                _isDeviceSoftwareInstallationFailed = value;
                OnPropertyChanged("IsDeviceSoftwareInstallationFailed");
            }
        }

        /// <summary>
        /// True only in the Regular branch; each other branch of UpdateProperties that matches sets
        /// it false.
        /// </summary>
        private bool _isManualInstallation;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is manual installation.
        /// </summary>
        /// <value>
        /// true if this instance is manual installation; otherwise, false.
        /// </value>
        public bool IsManualInstallation
        {
            get { return _isManualInstallation; }

            private set
            {
                if (_isManualInstallation == value)
                {
                    return;
                }

                _isManualInstallation = value;
                OnPropertyChanged("IsManualInstallation");
            }
        }

        /// <summary>
        /// Recomputed at the top of UpdateProperties from the service's scenario, then reused there
        /// as a branch condition.
        /// </summary>
        private bool _isAutomaticRollback;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is automatic rollback.
        /// </summary>
        /// <value>
        /// true if this instance is automatic rollback; otherwise, false.
        /// </value>
        public bool IsAutomaticRollback
        {
            get { return _isAutomaticRollback; }

            private set
            {
                if (_isAutomaticRollback == value)
                {
                    return;
                }

                _isAutomaticRollback = value;
                OnPropertyChanged("IsAutomaticRollback");
            }
        }

        /// <summary>
        /// Resolved in Activate and set to null in ReleaseResources.
        /// </summary>
        private IFirmwareUpdateService _firmwareUpdateService;

        /// <summary>
        /// The device registered under the name used in Activate; its download progress events
        /// drive TaskProgress while device software is installed.
        /// </summary>
        private ISerialRpcDevice _dlcDevice;

        /// <summary>
        /// True when the DLC has no device object or its software is not up to date; this decides
        /// whether the DLC gets a share of the percentage.
        /// </summary>
        private bool _dlcUpdateRequired;

        /// <summary>
        /// Internal devices whose software is not up to date. Its count divides the points left
        /// over by the DLC.
        /// </summary>
        private List<IRpcDevice> _internalDevicesToBeUpdated;

        /// <summary>
        /// Device types whose download ended with Succeeded or Canceled; its count tells the
        /// progress handler how many full internal shares are already complete.
        /// </summary>
        private List<DeviceType> _updatedInternalDevices;

        /// <summary>
        /// Points given to the DLC download: 52 when internal devices are pending, 100 when none
        /// are, 0 when the DLC is up to date.
        /// </summary>
        private int _overallProgressPartOfDlc;

        /// <summary>
        /// Points given to each internal device: what the DLC leaves, divided by the device count
        /// with integer division.
        /// </summary>
        private int _overallProgressPartOfInternalDevice;

        /// <summary>
        /// Initializes a new instance of the <see cref="FirmwareUpdateProgressViewModel"/> class.
        /// </summary>
        public FirmwareUpdateProgressViewModel()
            : base(TypeDescriptor)
        {
            // Application.Current must exist when the instance is created; the dispatcher of that
            // application is kept for marshaling.
            _dispatcher = Application.Current.Dispatcher;
        }

        /// <summary>
        /// Activates this instance.
        /// </summary>
        public void Activate()
        {
            if (_activated)
            {
                return;
            }

            // Resolution and subscription happen here rather than in the constructor, so
            // Deactivate can undo them and a later Activate can redo them.
            _firmwareUpdateService = ServiceLocator.Default.GetInstance<IFirmwareUpdateService>();
            _firmwareUpdateService.PropertyChanged += OnFirmwareUpdateServicePropertyChanged;

            _dlcDevice = ServiceLocator.Default.GetInstance<ISerialRpcDevice>("DlcDevice");
            _dlcDevice.SoftwareDownloadProgress += OnDlcDeviceSoftwareDownloadProgress;

            // The warning texts must be built before UpdateProperties, which assigns them to
            // WarningText; built later, the first states would hide the warning.
            _warningTextUsbSource = LocalizationHelper.Translate("{FirmwareUpdateWizardWarningUsbSource}");
            _warningTextPowerOffRestart = LocalizationHelper.Translate("{FirmwareUpdateWizardWarningPowerOff}") + " "
                + LocalizationHelper.Translate("{FirmwareUpdateWizardWarningRestart}");
            _warningTextUsbSourcePowerOffRestart = _warningTextUsbSource + " " + _warningTextPowerOffRestart;

            // Reads the service's scenario and state once. The service's PropertyChanged handler
            // below does not call this again, so these values reflect the state at activation.
            UpdateProperties();
            // Needs _dlcDevice from above; computes the percentage shares that the download
            // progress handler uses.
            UpdateDeviceSoftwareStatusFields();

            _activated = true;
        }

        /// <summary>
        /// Deactivates this instance.
        /// </summary>
        public void Deactivate()
        {
            if (!_activated)
            {
                return;
            }

            // Clearing the flag lets a later Activate resolve and subscribe again.
            ReleaseResources();
            _activated = false;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the managed path releases. ReleaseResources checks both references for null, so
            // disposing after Deactivate does nothing more.
            if (disposing && !_disposed)
            {
                ReleaseResources();

                _disposed = true;
            }

            // The base dispose runs on every call, whether or not this instance has already
            // released.
            base.Dispose(disposing);
        }

        private void ReleaseResources()
        {
            // Each handler is removed before its reference is dropped, so the service and device
            // stop calling into this view model; the null checks make repeated calls a no-op.
            if (_dlcDevice != null)
            {
                _dlcDevice.SoftwareDownloadProgress -= OnDlcDeviceSoftwareDownloadProgress;
                _dlcDevice = null;
            }

            if (_firmwareUpdateService != null)
            {
                _firmwareUpdateService.PropertyChanged -= OnFirmwareUpdateServicePropertyChanged;
                _firmwareUpdateService = null;
            }
        }

        private void UpdateProperties()
        {
            // Clears any device detail left by earlier download events.
            TaskDescriptionDetail = string.Empty;
            IsAutomaticRollback = _firmwareUpdateService.CurrentScenario == FirmwareUpdateScenario.AutomaticRollback;

            // Branches are tested in order, so the two state checks win over any scenario:
            // scanning or checking the package shows its own prompt and the USB-source warning
            // even during a rollback. If neither state nor any listed scenario matches, only
            // TaskDescriptionDetail and IsAutomaticRollback change.
            if (_firmwareUpdateService.CurrentState == FirmwareUpdateState.ScanningSource)
            {
                IsManualInstallation = false;
                TaskDescription = LocalizationHelper.Translate("{FirmwareUpdateWizardPromptScanningSource}");
                TaskProgress = string.Empty;
                WarningText = _warningTextUsbSource;
            }
            else if (_firmwareUpdateService.CurrentState == FirmwareUpdateState.CheckingPackage)
            {
                IsManualInstallation = false;
                TaskDescription = LocalizationHelper.Translate("{FirmwareUpdateWizardPromptCheckingPackage}");
                TaskProgress = string.Empty;
                WarningText = _warningTextUsbSource;
            }
            else if (_firmwareUpdateService.CurrentScenario == FirmwareUpdateScenario.ManualRollback)
            {
                IsManualInstallation = false;
                TaskDescription = LocalizationHelper.Translate("{FirmwareUpdateWizardPromptInstallationRunning}");
                TaskProgress = string.Empty;
                WarningText = _warningTextPowerOffRestart;
            }
            else if (_firmwareUpdateService.CurrentScenario == FirmwareUpdateScenario.AdditionalInstallation)
            {
                IsManualInstallation = false;
                TaskDescription = LocalizationHelper.Translate("{FirmwareUpdateWizardPromptInstallationRunning}");
                TaskProgress = string.Empty;
                WarningText = _warningTextPowerOffRestart;
            }
            else if (_firmwareUpdateService.CurrentScenario == FirmwareUpdateScenario.RetryRollback)
            {
                IsManualInstallation = false;
                TaskDescription = LocalizationHelper.Translate("{FirmwareUpdateWizardPromptRollbackRunning}");
                TaskProgress = string.Empty;
                WarningText = _warningTextPowerOffRestart;
            }
            else if (IsAutomaticRollback)
            {
                // Only the states listed are handled here. Any other state throws
                // InvalidOperationException, which reaches the caller of Activate.
                switch (_firmwareUpdateService.CurrentState)
                {
                    case FirmwareUpdateState.ExtractConfig:
                    case FirmwareUpdateState.RestartWebserver:
                        IsManualInstallation = false;
                        TaskDescription = LocalizationHelper.Translate("{FirmwareUpdateWizardProgressRollingBack}");
                        TaskProgress = string.Empty;
                        WarningText = _warningTextPowerOffRestart;
                        IsInstallationFinished = false;
                        break;
                    // Restart empties the texts, so TaskProgress reads back as the busy text and
                    // the warning hides.
                    case FirmwareUpdateState.Restart:
                        IsManualInstallation = false;
                        TaskDescription = string.Empty;
                        TaskProgress = string.Empty;
                        WarningText = string.Empty;
                        IsInstallationFinished = true;
                        break;
                    default:
                        throw new InvalidOperationException("Current state not supported");
                }
            }
            else if (_firmwareUpdateService.CurrentScenario == FirmwareUpdateScenario.Regular)
            {
                // Each state below sets every Done and Pending flag itself, so the display does
                // not depend on the previous state. For example, in ExtractConfig transferring and
                // extracting are done, checking is neither done nor pending, and only installing
                // is still pending.
                IsManualInstallation = true;
                switch (_firmwareUpdateService.CurrentState)
                {
                    // The first regular state shows the combined USB-source and power-off warning;
                    // later states drop the USB part.
                    case FirmwareUpdateState.ConfigureSourceNetworkSettings:
                        IsTransferringPackageDone = false;
                        IsExtractingUpdaterDone = false;
                        IsCheckingApplicationDone = false;
                        TaskDescription = LocalizationHelper.Translate("{FirmwareUpdateWizardProgressTransferringPackage}");
                        TaskProgress = LocalizationHelper.Translate("{FirmwareUpdateWizardProgressEstimation2Min}");
                        WarningText = _warningTextUsbSourcePowerOffRestart;
                        IsExtractingUpdaterPending = true;
                        IsCheckingApplicationPending = true;
                        IsInstallingDeviceSoftwarePending = true;
                        IsInstallationFinished = false;
                        break;
                    case FirmwareUpdateState.TransferringPackage:
                        IsTransferringPackageDone = true;
                        IsExtractingUpdaterDone = false;
                        IsCheckingApplicationDone = false;
                        TaskDescription = LocalizationHelper.Translate("{FirmwareUpdateWizardProgressInstallingSystem}");
                        TaskProgress = LocalizationHelper.Translate("{FirmwareUpdateWizardProgressEstimation3Min}");
                        WarningText = _warningTextPowerOffRestart;
                        IsExtractingUpdaterPending = false;
                        IsCheckingApplicationPending = true;
                        IsInstallingDeviceSoftwarePending = true;
                        IsInstallationFinished = false;
                        break;
                    case FirmwareUpdateState.ExtractConfig:
                        IsTransferringPackageDone = true;
                        IsExtractingUpdaterDone = true;
                        IsCheckingApplicationDone = false;
                        TaskDescription = LocalizationHelper.Translate("{FirmwareUpdateWizardProgressMigratingData}");
                        TaskProgress = "100%";
                        WarningText = _warningTextPowerOffRestart;
                        IsExtractingUpdaterPending = false;
                        IsCheckingApplicationPending = false;
                        IsInstallingDeviceSoftwarePending = true;
                        IsInstallationFinished = false;
                        break;
                    case FirmwareUpdateState.RestartWebserver:
                        IsTransferringPackageDone = true;
                        IsExtractingUpdaterDone = true;
                        IsCheckingApplicationDone = true;
                        TaskDescription = LocalizationHelper.Translate("{FirmwareUpdateWizardProgressLoadingSubsystems}");
                        // Empty progress shows the busy text until download events from the device
                        // supply a percentage.
                        TaskProgress = string.Empty;
                        WarningText = _warningTextPowerOffRestart;
                        IsExtractingUpdaterPending = false;
                        IsCheckingApplicationPending = false;
                        IsInstallingDeviceSoftwarePending = false;
                        IsInstallationFinished = false;
                        break;
                    case FirmwareUpdateState.Restart:
                        IsTransferringPackageDone = true;
                        IsExtractingUpdaterDone = true;
                        IsCheckingApplicationDone = true;
                        TaskDescription = string.Empty;
                        TaskProgress = string.Empty;
                        WarningText = string.Empty;
                        IsExtractingUpdaterPending = false;
                        IsCheckingApplicationPending = false;
                        IsInstallingDeviceSoftwarePending = false;
                        IsInstallationFinished = true;
                        // The service's error flag is read only at this point.
                        IsDeviceSoftwareInstallationFailed = _firmwareUpdateService.IsErrorDuringDeviceSoftwareInstallationDetected;
                        break;
                    default:
                        throw new InvalidOperationException("Current state not supported");
                }
            }
        }

        private void UpdateDeviceSoftwareStatusFields()
        {
            // A disabled device returns before any share, flag or list is assigned, so their
            // previous values stay.
            if (_dlcDevice.Disabled)
            {
                return;
            }

            // A null Device counts as needing an update in the next line.
            var dlcDevice = _dlcDevice.Device;

            _dlcUpdateRequired = dlcDevice == null || dlcDevice.SoftwareStatus != SoftwareStatus.UpToDate;

            // Internal devices are read only while the DLC is Running; otherwise the list is
            // empty, which sets the internal share to zero below.
            _internalDevicesToBeUpdated = _dlcDevice.State == SerialRpcDeviceState.Running
                ? _dlcDevice.InternalDevices.Where(device => device.SoftwareStatus != SoftwareStatus.UpToDate).ToList() : new List<IRpcDevice>();
            // Reset on each call so the finished count starts from zero.
            _updatedInternalDevices = new List<DeviceType>();

            if (_dlcUpdateRequired)
            {
                // Example: DLC outdated with three internal devices pending gives the DLC 52 and
                // each internal device (100 - 52) / 3 = 16; DLC outdated alone gives it 100; DLC
                // current with four internal devices gives each 100 / 4 = 25.
                _overallProgressPartOfDlc = _internalDevicesToBeUpdated.Count > 0 ? 52 : 100;
            }
            else
            {
                _overallProgressPartOfDlc = 0;
            }

            if (_internalDevicesToBeUpdated.Count > 0)
            {
                // Integer division can leave points unassigned: with five devices each gets 48 / 5
                // = 9, so the last device at 100% shows 9 + 4 * 9 + 52 = 97.
                _overallProgressPartOfInternalDevice = (100 - _overallProgressPartOfDlc) / _internalDevicesToBeUpdated.Count;
            }
            else
            {
                _overallProgressPartOfInternalDevice = 0;
            }
        }

        private void OnFirmwareUpdateServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The event can arrive on any thread. Invoke runs this method again on the UI thread
            // and waits for it, and the return stops the body from running a second time.
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.Invoke(new Action(() => OnFirmwareUpdateServicePropertyChanged(sender, e)));
                return;
            }

            // Handles only a cancel request that is now set; other property changes of the service
            // are ignored.
            if (e.PropertyName == "IsCancelRequested" && _firmwareUpdateService.IsCancelRequested)
            {
                // When the service is already in its Cancelling state, the description is left
                // unchanged.
                if (_firmwareUpdateService.CurrentState == FirmwareUpdateState.Cancelling)
                {
                    return;
                }

                TaskDescription = LocalizationHelper.Translate("{FirmwareUpdateWizardProgressCanceling}");
            }
        }

        private void OnDlcDeviceSoftwareDownloadProgress(object sender, SoftwareDownloadProgressEventArgs e)
        {
            // Marshaled to the UI thread in the same way as the service handler, since the body
            // writes bindable properties.
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.Invoke(new Action(() => OnDlcDeviceSoftwareDownloadProgress(sender, e)));
                return;
            }

            int currentPercentage;
            if (DeviceTypes.IsDlc(e.DeviceType))
            {
                // The DLC's progress is scaled into its share: share 52 at 50% gives 52 * 50 / 100
                // = 26. Multiplying before dividing keeps small progress values from truncating to
                // zero.
                currentPercentage = _overallProgressPartOfDlc * e.Progress / 100;
            }
            else if (_updatedInternalDevices.Count < _internalDevicesToBeUpdated.Count)
            {
                // An internal device adds its scaled share to the full shares of devices already
                // finished and the whole DLC share. With three devices at 16 each, one finished
                // and 50% progress, the result is 8 + 16 + 52 = 76.
                currentPercentage = _overallProgressPartOfInternalDevice * e.Progress / 100;
                currentPercentage = currentPercentage + (_updatedInternalDevices.Count * _overallProgressPartOfInternalDevice);
                currentPercentage = currentPercentage + _overallProgressPartOfDlc;
            }
            else
            {
                // Once as many internal downloads have finished as were pending, later events show
                // the device's own progress unscaled.
                currentPercentage = e.Progress;
            }

            // The detail is the software id in parentheses, with every occurrence of the literal
            // passed to Replace removed, or empty when the event carries no software info.
            TaskDescriptionDetail = e.DeviceSoftwareInfo != null
                ? StringHelper.Format("({0})", e.DeviceSoftwareInfo.Id.Replace("test", string.Empty)) : string.Empty;
            TaskDescription = LocalizationHelper.Translate("{FirmwareUpdateWizardProgressLoadingSubsystems}");
            TaskProgress = StringHelper.Format("{0}%", currentPercentage);

            // A finished internal download, whether succeeded or canceled, moves the base forward
            // by one share for the next device. DLC events are not counted, and a second finish
            // event for the same device type is added and counted again.
            if (e.Status == SoftwareDownloadProgressStatus.Succeeded || e.Status == SoftwareDownloadProgressStatus.Canceled)
            {
                if (!DeviceTypes.IsDlc(e.DeviceType))
                {
                    _updatedInternalDevices.Add(e.DeviceType);
                }
            }
        }
    }
}
