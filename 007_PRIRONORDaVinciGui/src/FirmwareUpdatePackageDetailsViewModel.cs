/*
 * Fills a firmware update wizard page that reports the result of a package check, or of a finished
 * installation or rollback. Refresh reads the current state and scenario from the firmware update
 * service. It picks a title, a message, optional coach text and one of four icon styles. It fills
 * version details either from the selected package compared with what is installed, or from what
 * is installed now. Icon and upgrade/downgrade flags are plain auto-properties, so they change
 * only through the Assign helpers, which raise their notifications as a group; the text properties
 * notify individually and only on change.
 */
#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Bridge;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Gui.Helpers;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

#endregion

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// All setters are private, so Refresh is the only public member that changes what the page
    /// shows.
    /// </summary>
    public class FirmwareUpdatePackageDetailsViewModel : NotifyPropertyChangedBase
    {
        #region Fields

        /// <summary>
        /// Shared per-type descriptor passed to the base constructor; as a static field initializer
        /// it exists before the static constructor body below adds the property mappings to it.
        /// </summary>
        static readonly ITypeDescriptor<FirmwareUpdatePackageDetailsViewModel> TypeDescriptor = GetTypeDescriptor<FirmwareUpdatePackageDetailsViewModel>();

        #region Thread safe Disposing members

        /// <summary>
        /// Marks that the device list was already released, so a second Dispose(true) does not
        /// clear and dispose it again.
        /// </summary>
        volatile bool _disposed;

        #endregion

        #region Widget data

        string _title;

        string _message;

        string _coachText;

        string _softwareVersion;

        string _currentSoftwareVersion;

        string _loadcellVersion;

        string _currentLoadcellVersion;

        /// <summary>
        /// Backs ShowVersionDetails; Refresh resets it to false on every call, and both
        /// version-filling helpers set it to true as their last step.
        /// </summary>
        bool _showVersionDetails;

        #endregion

        #endregion

        #region Ctor

        public FirmwareUpdatePackageDetailsViewModel()
            : base(TypeDescriptor)
        {
            // Created once here; later fills clear and refill this same instance, and because the
            // property setter raises no change notification, bindings keep this instance until
            // ReleaseResources sets it to null.
            InternalDevicesList = new ObservableCollection<LocalizedUpgradeDeviceInfoViewModel>();
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static FirmwareUpdatePackageDetailsViewModel()
        {
            // Registers each bindable property name with a getter on the shared descriptor; a
            // property added to the class but not mapped here is absent from this descriptor.
            TypeDescriptor.MapProperty<string>(nameof(Title), vm => vm.Title);

            TypeDescriptor.MapProperty<string>(nameof(Message), vm => vm.Message);

            TypeDescriptor.MapProperty<string>(nameof(CoachText), vm => vm.CoachText);

            TypeDescriptor.MapProperty<string>(nameof(SoftwareVersion), vm => vm.SoftwareVersion);

            TypeDescriptor.MapProperty<string>(nameof(CurrentSoftwareVersion), vm => vm.CurrentSoftwareVersion);

            TypeDescriptor.MapProperty<string>(nameof(LoadcellVersion), vm => vm.LoadcellVersion);

            TypeDescriptor.MapProperty<string>(nameof(CurrentLoadcellVersion), vm => vm.CurrentLoadcellVersion);

            TypeDescriptor.MapProperty<ObservableCollection<LocalizedUpgradeDeviceInfoViewModel>>(nameof(InternalDevicesList), vm => vm.InternalDevicesList);

            TypeDescriptor.MapProperty<bool>(nameof(ShowVersionDetails), vm => vm.ShowVersionDetails);

            TypeDescriptor.MapProperty<bool>(nameof(ShowOkIconOnly), vm => vm.ShowOkIconOnly);

            TypeDescriptor.MapProperty<bool>(nameof(ShowWarningIconOnly), vm => vm.ShowWarningIconOnly);

            TypeDescriptor.MapProperty<bool>(nameof(ShowOkIconAndBackground), vm => vm.ShowOkIconAndBackground);

            TypeDescriptor.MapProperty<bool>(nameof(ShowWarningIconAndBackground), vm => vm.ShowWarningIconAndBackground);

            TypeDescriptor.MapProperty<bool>(nameof(IsSoftwareUpgrade), vm => vm.IsSoftwareUpgrade);

            TypeDescriptor.MapProperty<bool>(nameof(IsSoftwareDowngrade), vm => vm.IsSoftwareDowngrade);

            TypeDescriptor.MapProperty<bool>(nameof(IsLoadcellUpgrade), vm => vm.IsLoadcellUpgrade);

            TypeDescriptor.MapProperty<bool>(nameof(IsLoadcellDowngrade), vm => vm.IsLoadcellDowngrade);
        }

        #endregion

        #region Public interface

        #region Properties

        /// <summary>
        /// The text properties below share one pattern: the private setter returns early when the
        /// new value equals the old one, so a Refresh that recomputes the same string raises no
        /// PropertyChanged.
        /// </summary>
        public string Title
        {
            get { return _title; }
            private set
            {
                if (_title == value)
                {
                    return;
                }

                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }
        
        public string Message
        {
            get { return _message; }
            private set
            {
                if (_message == value)
                {
                    return;
                }

                _message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        public string CoachText
        {
            get { return _coachText; }
            private set
            {
                if (_coachText == value)
                {
                    return;
                }

                _coachText = value;
                OnPropertyChanged(nameof(CoachText));
            }
        }

        public string SoftwareVersion
        {
            get { return _softwareVersion; }
            private set
            {
                if (_softwareVersion == value)
                {
                    return;
                }

                _softwareVersion = value;
                OnPropertyChanged(nameof(SoftwareVersion));
            }
        }

        public string CurrentSoftwareVersion
        {
            get { return _currentSoftwareVersion; }
            private set
            {
                if (_currentSoftwareVersion == value)
                {
                    return;
                }

                _currentSoftwareVersion = value;
                OnPropertyChanged(nameof(CurrentSoftwareVersion));
            }
        }

        public string LoadcellVersion
        {
            get { return _loadcellVersion; }
            private set
            {
                if (_loadcellVersion == value)
                {
                    return;
                }

                _loadcellVersion = value;
                OnPropertyChanged(nameof(LoadcellVersion));
            }
        }

        public string CurrentLoadcellVersion
        {
            get { return _currentLoadcellVersion; }
            private set
            {
                if (_currentLoadcellVersion == value)
                {
                    return;
                }

                _currentLoadcellVersion = value;
                OnPropertyChanged(nameof(CurrentLoadcellVersion));
            }
        }

        /// <summary>
        /// Reassigning this property raises no notification; the version helpers fill it in place,
        /// and it is null after disposal.
        /// </summary>
        public ObservableCollection<LocalizedUpgradeDeviceInfoViewModel> InternalDevicesList { get; private set; }

        public bool ShowVersionDetails
        {
            get { return _showVersionDetails; }
            private set
            {
                if (_showVersionDetails == value)
                {
                    return;
                }

                _showVersionDetails = value;
                OnPropertyChanged(nameof(ShowVersionDetails));
            }
        }

        /// <summary>
        /// The four icon flags have no notification in their setters; set them only through the
        /// Assign icon helpers, which set exactly one to true and then raise all four
        /// notifications.
        /// </summary>
        public bool ShowOkIconOnly { get; private set; }

        public bool ShowWarningIconOnly { get; private set; }

        public bool ShowOkIconAndBackground { get; private set; }

        public bool ShowWarningIconAndBackground { get; private set; }

        /// <summary>
        /// The upgrade/downgrade flags also do not notify on set; the version helpers raise their
        /// notifications together after all four are assigned.
        /// </summary>
        public bool IsSoftwareUpgrade { get; private set; }

        public bool IsSoftwareDowngrade { get; private set; }

        public bool IsLoadcellUpgrade { get; private set; }

        public bool IsLoadcellDowngrade { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds all page content from the service's current state and scenario. PackageChecked
        /// supports manual installation and rollback. ConfirmingInstallationFinish accepts any
        /// scenario when an installation error is reported, otherwise only the five listed ones.
        /// Any other combination throws InvalidOperationException. Every branch that does not throw
        /// sets Title, Message and exactly one icon style. Do not call this after Dispose, because
        /// the version helpers clear InternalDevicesList, which is then null.
        /// </summary>
        public void Refresh()
        {
            // Looked up on each call rather than stored in a field; state and scenario are read
            // once below, and the whole switch works from those snapshots.
            IFirmwareUpdateService firmwareUpdateService = ServiceLocator.Default.GetInstance<IFirmwareUpdateService>();

            FirmwareUpdateState state = firmwareUpdateService.CurrentState;

            FirmwareUpdateScenario scenario = firmwareUpdateService.CurrentScenario;

            // Only CoachText and ShowVersionDetails are reset here: every non-throwing branch
            // overwrites Title and Message and reassigns the icon flags through one Assign helper.
            CoachText = string.Empty;

            ShowVersionDetails = false;

            switch (state)
            {
                case FirmwareUpdateState.PackageChecked:
                    switch (scenario)
                    {
                        case FirmwareUpdateScenario.ManualInstallation:
                            // Runs before the checks below because it sets IsSoftwareDowngrade,
                            // which the downgrade branch reads; it also sets ShowVersionDetails to
                            // true, so the legal-for-trade and storage branches set it back to
                            // false.
                            AssignPackageSoftwareVersion(firmwareUpdateService.SelectedPackage);

                            // The checks run in priority order: incompatibility, then
                            // legal-for-trade, then missing storage, then downgrade. For example,
                            // a package that is both incompatible and a downgrade shows only the
                            // incompatibility text with the warning background.
                            if (firmwareUpdateService.IsIncompatibilityDetected)
                            {
                                AssignWarningIconAndBackground();
                                Title = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageTitleIncompatibility}");
                                Message = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageMessageIncompatibility}");
                            }
                            else if (firmwareUpdateService.IsLegalForTradeIncompatibilityDetected)
                            {
                                AssignWarningIconAndBackground();
                                Title = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageTitleLegalForTrade}");
                                Message = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageMessageLegalForTrade}");
                                // The coach text template gets the translated name of the exit
                                // action as its argument.
                                CoachText = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageCoachTextLegalForTrade}", LocalizationHelper.Translate("{GlobalWorkactionExit}"));
                                ShowVersionDetails = false;
                            }
                            else if (firmwareUpdateService.IsMissingStorageDetected)
                            {
                                AssignWarningIconAndBackground();
                                Title = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageTitleStorage}");
                                Message = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageMessageStorage}");
                                CoachText = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageCoachTextStorage}");
                                ShowVersionDetails = false;
                            }
                            else if (IsSoftwareDowngrade)
                            {
                                // A downgrade with no blocking problem gets the warning icon
                                // without the background that the three blocking problems above
                                // use.
                                AssignWarningIconOnly();
                                Title = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageTitleDowngrade}");
                                Message = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageMessageInstallationDowngrade}");
                            }
                            else
                            {
                                AssignOkIconOnly();
                                Title = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageTitle}");
                                Message = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageMessageInstallation}");
                            }
                            break;
                        // Same priority of checks as manual installation but with no downgrade
                        // branch, so a rollback that passes the checks always shows the OK icon,
                        // whatever the version direction.
                        case FirmwareUpdateScenario.ManualRollback:
                            if (firmwareUpdateService.IsIncompatibilityDetected)
                            {
                                AssignWarningIconAndBackground();
                                Title = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageTitleIncompatibility}");
                                Message = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageMessageIncompatibility}");
                            }
                            else if (firmwareUpdateService.IsLegalForTradeIncompatibilityDetected)
                            {
                                AssignWarningIconAndBackground();
                                Title = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageTitleLegalForTrade}");
                                Message = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageMessageLegalForTrade}");
                                CoachText = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageCoachTextLegalForTrade}", LocalizationHelper.Translate("{GlobalWorkactionExit}"));
                                ShowVersionDetails = false;
                            }
                            else if (firmwareUpdateService.IsMissingStorageDetected)
                            {
                                AssignWarningIconAndBackground();
                                Title = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageTitleStorage}");
                                Message = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageMessageStorage}");
                                CoachText = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageCoachTextStorage}");
                                ShowVersionDetails = false;
                            }
                            else
                            {
                                AssignOkIconOnly();
                                Title = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageTitle}");
                                Message = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageMessageRollback}");
                                // For a rollback package the versions are only filled when the check
                                // passes. The warning branches leave version details hidden
                                // because Refresh reset ShowVersionDetails to false at the start.
                                AssignPackageSoftwareVersion(firmwareUpdateService.SelectedPackage);
                            }
                            break;
                        default:
                            // Only installation and rollback packages are checked in this state.
                            // Any other scenario is a caller error and throws instead of showing a
                            // half-filled page.
                            throw new InvalidOperationException($"Firmware update completion view model: not supported for scenario {scenario}");
                    }
                    break;
                case FirmwareUpdateState.ConfirmingInstallationFinish:
                    // An installation error overrides the scenario: any scenario, including ones
                    // the inner switch would reject, gets the warning background and the error
                    // text here.
                    if (firmwareUpdateService.IsErrorDuringDeviceSoftwareInstallationDetected)
                    {
                        AssignWarningIconAndBackground();
                        Title = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionWithErrorTitle}");
                        Message = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionWithErrorMessage}");
                        // After installation the page shows the versions installed now rather than
                        // package versions, with no upgrade or downgrade markers.
                        AssignCurrentSoftwareVersion();
                    }
                    else
                    {
                        switch (scenario)
                        {
                            case FirmwareUpdateScenario.AutomaticInstallation:
                                AssignOkIconAndBackground();
                                Title = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionAutomaticInstallationTitle}");
                                Message = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionInstallationMessage}");
                                AssignCurrentSoftwareVersion();
                                break;
                            case FirmwareUpdateScenario.ManualInstallation:
                            // Manual installation and installation after replacement share one
                            // title; automatic installation uses its own title, while all three
                            // share the installation message.
                            case FirmwareUpdateScenario.AutomaticInstallationAfterReplacement:
                                AssignOkIconAndBackground();
                                Title = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionInstallationTitle}");
                                Message = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionInstallationMessage}");
                                AssignCurrentSoftwareVersion();
                                break;
                            case FirmwareUpdateScenario.ManualRollback:
                                AssignOkIconAndBackground();
                                Title = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionRollbackTitle}");
                                Message = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionRollbackMessage}");
                                AssignCurrentSoftwareVersion();
                                break;
                            case FirmwareUpdateScenario.AutomaticRollback:
                                // An automatic rollback that finishes without error still gets the
                                // warning background, unlike a manual rollback.
                                AssignWarningIconAndBackground();
                                Title = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionAutomaticRollbackTitle}");
                                Message = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionAutomaticRollbackMessage}");
                                AssignCurrentSoftwareVersion();
                                break;
                            default:
                                throw new InvalidOperationException($"Firmware update completion view model: not supported for scenario {scenario}");
                        }
                    }
                    break;
                default:
                    throw new InvalidOperationException($"Firmware update completion view model: not supported for state {state}");
            }
        }

        /// <summary>
        /// Fills version details from the package compared with the installed product, bridge and
        /// internal devices, then shows them. The overall upgrade/downgrade result from
        /// VersionComparerHelper is copied to each device and to the loadcell only where the
        /// package version differs from the installed one; an equal version gets neither marker.
        /// The package and its Info must be non-null, because both are dereferenced without checks.
        /// </summary>
        void AssignPackageSoftwareVersion(ProductSoftwarePackage package)
        {
            IProductSoftwareInfo currentSoftwareInfo = ServiceLocator.Default.GetInstance<IProductSoftwareInfo>();

            // The bridge info is wrapped once; the DLC hardware id, DLC version and internal
            // device list are all read from this one object.
            LocalizedBridgeInformation bridgeInfo = LocalizedBridgeInformation.CreateFromBridgeInfo(ServiceLocator.Default.GetInstance<IBridgeInfo>());

            // The main version field shows the package's version; the installed product version
            // goes to CurrentSoftwareVersion further down.
            SoftwareVersion = package.Info.Version;

            // The comparison result drives every upgrade/downgrade marker set in this method, so
            // it must come before the device loop and the loadcell check.
            VersionComparerHelper versionComparerHelper = new VersionComparerHelper(package.Info, ServiceLocator.Default.GetInstance<IProductSoftwareInfo>());

            IsSoftwareUpgrade = versionComparerHelper.IsUpgrade;

            IsSoftwareDowngrade = versionComparerHelper.IsDowngrade;

            // Matches the bridge's DLC hardware id; FirstOrDefault takes the first entry when
            // several share that id, and returns null when none does.
            DeviceSoftwareInfo bridgeDeviceSoftwareInfo = package.Info.DeviceSoftware.FirstOrDefault(sw => sw.HardwareId == bridgeInfo.DlcHardwareId);

            // "---" is shown when the package has no entry for the loadcell hardware id.
            LoadcellVersion = bridgeDeviceSoftwareInfo != null ? bridgeDeviceSoftwareInfo.Version : "---";

            // Cleared first so devices from an earlier fill do not remain; the same collection
            // instance is reused.
            InternalDevicesList.Clear();

            // Only internal devices with a matching entry in the package are listed, and devices
            // the package does not cover are left out; AssignCurrentSoftwareVersion instead lists
            // every device.
            foreach (LocalizedDeviceInfo currentDevice in bridgeInfo.InternalDevicesList)
            {
                DeviceSoftwareInfo currentDeviceSoftwareInfo = package.Info.DeviceSoftware.FirstOrDefault(sw => sw.HardwareId == currentDevice.HardwareId);

                if (currentDeviceSoftwareInfo != null)
                {
                    // Example: package device version 2.1, installed 2.0, overall result an
                    // upgrade. This gives Version 2.1, CurrentVersion the translated
                    // FirmwareUpdateVersionCurrentlyInstalled text plus " 2.0", IsUpgrade true and
                    // IsDowngrade false. With 2.0 on both sides, both flags are false. A null
                    // package version is displayed as "---".
                    LocalizedUpgradeDeviceInfoViewModel vm = new LocalizedUpgradeDeviceInfoViewModel
                    {
                        Version = currentDeviceSoftwareInfo.Version ?? "---",
                        Label = currentDevice.Label,
                        CurrentVersion = LocalizationHelper.Translate("{FirmwareUpdateVersionCurrentlyInstalled}") + " " + currentDevice.Version,
                        IsUpgrade = currentDeviceSoftwareInfo.Version != currentDevice.Version ? IsSoftwareUpgrade : false,
                        IsDowngrade = currentDeviceSoftwareInfo.Version != currentDevice.Version ? IsSoftwareDowngrade : false,
                    };

                    InternalDevicesList.Add(vm);
                }
            }

            // Current values get the same translated prefix followed by a space and the installed
            // version.
            CurrentSoftwareVersion = LocalizationHelper.Translate("{FirmwareUpdateVersionCurrentlyInstalled}") + " " + currentSoftwareInfo.Version;

            CurrentLoadcellVersion = LocalizationHelper.Translate("{FirmwareUpdateVersionCurrentlyInstalled}") + " " + bridgeInfo.DlcVersion;

            // Loadcell markers follow the overall result only when the package's loadcell version
            // string differs from the installed DLC version; string inequality here is an exact
            // ordinal comparison.
            if (LoadcellVersion != bridgeInfo.DlcVersion)
            {
                IsLoadcellUpgrade = IsSoftwareUpgrade;

                IsLoadcellDowngrade = IsSoftwareDowngrade;
            }
            else
            {
                IsLoadcellUpgrade = false;

                IsLoadcellDowngrade = false;
            }

            // Raised once after all four flags are set, since their auto-property setters do not
            // notify.
            RaisePropertyChangedOnUpgradeDowngradeStates();

            // Set last, so version details appear only after the versions, the device list and the
            // markers are filled.
            ShowVersionDetails = true;
        }

        /// <summary>
        /// Shows the versions installed now and is used after an installation finishes. Every
        /// internal device is listed with its own version, the current-version texts are emptied,
        /// and all upgrade/downgrade markers are cleared, so nothing from an earlier package
        /// comparison remains.
        /// </summary>
        void AssignCurrentSoftwareVersion()
        {
            IProductSoftwareInfo currentSoftwareInfo = ServiceLocator.Default.GetInstance<IProductSoftwareInfo>();

            LocalizedBridgeInformation bridgeInfo = LocalizedBridgeInformation.CreateFromBridgeInfo(ServiceLocator.Default.GetInstance<IBridgeInfo>());

            SoftwareVersion = currentSoftwareInfo.Version;

            LoadcellVersion = bridgeInfo.DlcVersion;

            InternalDevicesList.Clear();

            foreach (LocalizedDeviceInfo currentDevice in bridgeInfo.InternalDevicesList)
            {
                LocalizedUpgradeDeviceInfoViewModel vm = new LocalizedUpgradeDeviceInfoViewModel
                {
                    Label = currentDevice.Label,
                    Version = currentDevice.Version,
                    CurrentVersion = string.Empty,
                    IsUpgrade = false,
                    IsDowngrade = false,
                };

                InternalDevicesList.Add(vm);
            }

            // Emptied so a value left from an earlier package comparison is not shown next to the
            // installed versions.
            CurrentSoftwareVersion = string.Empty;

            CurrentLoadcellVersion = string.Empty;

            IsSoftwareUpgrade = false;

            IsSoftwareDowngrade = false;

            IsLoadcellUpgrade = false;

            IsLoadcellDowngrade = false;

            RaisePropertyChangedOnUpgradeDowngradeStates();

            ShowVersionDetails = true;
        }

        /// <summary>
        /// Each of the four icon helpers sets exactly one flag to true and the other three to
        /// false, then raises all four notifications, so at most one icon style is active after any
        /// of them runs.
        /// </summary>
        void AssignOkIconOnly()
        {
            ShowOkIconOnly = true;

            ShowWarningIconOnly = false;

            ShowOkIconAndBackground = false;

            ShowWarningIconAndBackground = false;

            RaisePropertyChangedOnOkWarningStates();
        }

        void AssignWarningIconOnly()
        {
            ShowOkIconOnly = false;

            ShowWarningIconOnly = true;

            ShowOkIconAndBackground = false;

            ShowWarningIconAndBackground = false;

            RaisePropertyChangedOnOkWarningStates();
        }

        void AssignOkIconAndBackground()
        {
            ShowOkIconOnly = false;

            ShowWarningIconOnly = false;

            ShowOkIconAndBackground = true;

            ShowWarningIconAndBackground = false;

            RaisePropertyChangedOnOkWarningStates();
        }

        void AssignWarningIconAndBackground()
        {
            ShowOkIconOnly = false;

            ShowWarningIconOnly = false;

            ShowOkIconAndBackground = false;

            ShowWarningIconAndBackground = true;

            RaisePropertyChangedOnOkWarningStates();
        }

        /// <summary>
        /// Raises all four even when a value did not change, because the auto-property setters do
        /// not track changes.
        /// </summary>
        void RaisePropertyChangedOnOkWarningStates()
        {
            OnPropertyChanged(nameof(ShowOkIconOnly));

            OnPropertyChanged(nameof(ShowWarningIconOnly));

            OnPropertyChanged(nameof(ShowOkIconAndBackground));

            OnPropertyChanged(nameof(ShowWarningIconAndBackground));
        }

        /// <summary>
        /// Called by both version helpers once all four upgrade/downgrade flags are assigned.
        /// </summary>
        void RaisePropertyChangedOnUpgradeDowngradeStates()
        {
            OnPropertyChanged(nameof(IsSoftwareUpgrade));

            OnPropertyChanged(nameof(IsSoftwareDowngrade));

            OnPropertyChanged(nameof(IsLoadcellUpgrade));

            OnPropertyChanged(nameof(IsLoadcellDowngrade));
        }

        #endregion

        #endregion

        #region Protected interface

        /// <summary>
        /// Releases the device list only on the first explicit dispose, when disposing is true;
        /// with disposing false it only forwards to the base. The base Dispose runs on every call,
        /// including repeats.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!_disposed)
                {
                    ReleaseResources();

                    _disposed = true;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Clears and disposes the collection, then drops the reference. The null check makes a
        /// repeat call do nothing. After this, any Refresh branch that fills versions would fail on
        /// the null list.
        /// </summary>
        void ReleaseResources()
        {
            if (InternalDevicesList != null)
            {
                InternalDevicesList.Clear(true);

                InternalDevicesList.Dispose();

                InternalDevicesList = null;
            }
        }

        #endregion
    }
}
