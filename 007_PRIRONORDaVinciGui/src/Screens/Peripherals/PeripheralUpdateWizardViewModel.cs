/*
 * Drives the software update wizard for a single peripheral, identified by a serial number that
 * Update must set before navigation enters the view. On entering, it subscribes to the peripheral
 * management service's update state event, creates the stage, device version and progress child
 * view models, and shows the start view. State events are moved onto the UI dispatcher. There an
 * in-progress state switches to the progress view, and a succeeded or failed state switches to the
 * finish view. Next, Close and Confirm hand control back to the caller through the actions passed
 * to Update. Leaving the context and disposal both free the children and unsubscribe from the
 * service.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Peripherals.NestedViewModels;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using System;

namespace PRIRONOR.DaVinci.Gui.Screens.Peripherals
{
    public class PeripheralUpdateWizardViewModel : NavigatableViewModel
    {
        /// <summary>
        /// All instances share one descriptor. The static constructor maps each bindable property
        /// name to its getter on this descriptor.
        /// </summary>
        private static readonly ITypeDescriptor<PeripheralUpdateWizardViewModel> TypeDescriptor = GetTypeDescriptor<PeripheralUpdateWizardViewModel>();

        /// <summary>
        /// Captured at construction from the current application, and used to marshal service
        /// events onto the UI thread.
        /// </summary>
        private readonly Dispatcher _dispatcher;

        private volatile bool _disposed;

        private string _deviceSerialNumber;
        private string _title;
        private bool _isCloseEnabled;
        private bool _isNextEnabled;
        private bool _isConfirmVisible;
        private WizardStagesViewModel _wizardStagesViewModel;
        private PeripheralUpdateDeviceVersionViewModel _wizardDeviceVersionViewModel;
        private PeripheralUpdateProgressViewModel _wizardProgressViewModel;
        /// <summary>
        /// Not readonly because Dispose clears it after unsubscribing.
        /// </summary>
        private IPeripheralManagementService _peripheralManagementService;
        /// <summary>
        /// These three callbacks are set only by Update and are invoked directly by the command
        /// handlers, so they must be non-null before the matching command can run.
        /// </summary>
        private Action _finishAction;
        private Action _cancelAction;
        private Action _startUpdateAction;

        static PeripheralUpdateWizardViewModel()
        {
            TypeDescriptor.MapProperty("WizardStagesViewModel", (PeripheralUpdateWizardViewModel vm) => vm.WizardStagesViewModel);
            TypeDescriptor.MapProperty("WizardDeviceVersionViewModel", (PeripheralUpdateWizardViewModel vm) => vm.WizardDeviceVersionViewModel);
            TypeDescriptor.MapProperty("WizardProgressViewModel", (PeripheralUpdateWizardViewModel vm) => vm.WizardProgressViewModel);
            TypeDescriptor.MapProperty("Title", (PeripheralUpdateWizardViewModel vm) => vm.Title);
            TypeDescriptor.MapProperty("IsCloseEnabled", (PeripheralUpdateWizardViewModel vm) => vm.IsCloseEnabled);
            TypeDescriptor.MapProperty("IsNextEnabled", (PeripheralUpdateWizardViewModel vm) => vm.IsNextEnabled);
            TypeDescriptor.MapProperty("IsConfirmVisible", (PeripheralUpdateWizardViewModel vm) => vm.IsConfirmVisible);
            TypeDescriptor.MapProperty("CloseCommand", (PeripheralUpdateWizardViewModel vm) => vm.CloseCommand);
            TypeDescriptor.MapProperty("NextCommand", (PeripheralUpdateWizardViewModel vm) => vm.NextCommand);
            TypeDescriptor.MapProperty("ConfirmCommand", (PeripheralUpdateWizardViewModel vm) => vm.ConfirmCommand);
        }

        public PeripheralUpdateWizardViewModel(IContext context, INavigationRoot navigationRoot, IPeripheralManagementService peripheralManagementService)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // Fails immediately when no service is supplied, because every view step queries it.
            _peripheralManagementService = peripheralManagementService.ThrowIfNull("peripheralManagementService");
            CloseCommand = new RelayCommand(HandleCloseCommand);
            NextCommand = new RelayCommand(HandleNextCommand);
            ConfirmCommand = new RelayCommand(HandleConfirmCommand);
            _dispatcher = PRIRONOR.Spectra.XamlBridge.Framework.View.Application.Current.Dispatcher;
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> that is executed when Close workaction is executed
        /// </summary>
        public ICommand CloseCommand { get; private set; }

        /// <summary>
        /// Gets the <see cref="ICommand"/> that is executed when Next workaction is executed
        /// </summary>
        public ICommand NextCommand { get; private set; }

        /// <summary>
        /// Gets the <see cref="ICommand"/> that is executed when Confirm workaction is executed
        /// </summary>
        public ICommand ConfirmCommand { get; private set; }

        public string Title
        {
            get
            {
                return _title;
            }
            
            private set
            {
                // Each simple property setter returns early on an equal value, so notifications
                // are raised only for real changes.
                if (_title == value)
                {
                    return;
                }

                _title = value;
                OnPropertyChanged("Title");
            }
        }

        public bool IsCloseEnabled
        {
            get
            {
                return _isCloseEnabled;
            }

            private set
            {
                if (_isCloseEnabled == value)
                {
                    return;
                }

                _isCloseEnabled = value;
                OnPropertyChanged("IsCloseEnabled");
            }
        }

        public bool IsNextEnabled
        {
            get
            {
                return _isNextEnabled;
            }

            private set
            {
                if (_isNextEnabled == value)
                {
                    return;
                }

                _isNextEnabled = value;
                OnPropertyChanged("IsNextEnabled");
            }
        }

        public bool IsConfirmVisible
        {
            get
            {
                return _isConfirmVisible;
            }

            private set
            {
                if (_isConfirmVisible == value)
                {
                    return;
                }

                _isConfirmVisible = value;
                OnPropertyChanged("IsConfirmVisible");
            }
        }

        public WizardStagesViewModel WizardStagesViewModel
        {
            get
            {
                return _wizardStagesViewModel;
            }

            private set
            {
                // Replacing a child view model disposes the previous instance. The reference check
                // keeps a reassignment of the same instance from disposing the live object.
                if (ReferenceEquals(_wizardStagesViewModel, value))
                {
                    return;
                }

                if (_wizardStagesViewModel != null)
                {
                    _wizardStagesViewModel.Dispose();
                }

                _wizardStagesViewModel = value;
                OnPropertyChanged("WizardStagesViewModel");
            }
        }

        public PeripheralUpdateDeviceVersionViewModel WizardDeviceVersionViewModel
        {
            get
            {
                return _wizardDeviceVersionViewModel;
            }

            private set
            {
                if (ReferenceEquals(_wizardDeviceVersionViewModel, value))
                {
                    return;
                }

                if (_wizardDeviceVersionViewModel != null)
                {
                    _wizardDeviceVersionViewModel.Dispose();
                }

                _wizardDeviceVersionViewModel = value;
                OnPropertyChanged("WizardDeviceVersionViewModel");
            }
        }

        public PeripheralUpdateProgressViewModel WizardProgressViewModel
        {
            get
            {
                return _wizardProgressViewModel;
            }

            private set
            {
                if (ReferenceEquals(_wizardProgressViewModel, value))
                {
                    return;
                }

                if (_wizardProgressViewModel != null)
                {
                    _wizardProgressViewModel.Dispose();
                }

                _wizardProgressViewModel = value;
                OnPropertyChanged("WizardProgressViewModel");
            }
        }

        /// <summary>
        /// Can be called again to retarget the wizard, because each call overwrites the serial
        /// number and all three callbacks. A null, empty or whitespace serial number throws, and
        /// nothing is stored in that case.
        /// </summary>
        public void Update(string deviceSerialNumber, Action cancelAction, Action startUpdateAction, Action finishAction)
        {
            _deviceSerialNumber = deviceSerialNumber.ThrowIfNullOrWhiteSpace("deviceSerialNumber");
            _cancelAction = cancelAction;
            _startUpdateAction = startUpdateAction;
            _finishAction = finishAction;
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Enforces the rule that Update must have run first. Without a serial number the
            // device lookup in EnableStartingView would have nothing to query.
            _deviceSerialNumber.ThrowIfNullOrWhiteSpace("_deviceSerialNumber");

            // Undone in both OnLeaveContext and Dispose, so each entry is balanced by exactly one
            // removal on the normal leave path.
            _peripheralManagementService.UpdateStateChanged += PeripheralManagementServiceOnUpdateStateChanged;
            // Fresh children are created on every entry, because leaving the context releases and
            // nulls them.
            WizardStagesViewModel = new WizardStagesViewModel();
            WizardDeviceVersionViewModel = new PeripheralUpdateDeviceVersionViewModel();
            WizardProgressViewModel = new PeripheralUpdateProgressViewModel(_peripheralManagementService);

            EnableStartingView(navigationTicket);
        }

        private void PeripheralManagementServiceOnUpdateStateChanged(object sender, EventArgs e)
        {
            // Events can arrive on a non-UI thread. In that case the same handler is queued on the
            // dispatcher with the same arguments, and the queued call passes this check. Because
            // the call is asynchronous, the state is read when it runs, not when the event was
            // raised.
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(new Action(() => PeripheralManagementServiceOnUpdateStateChanged(sender, e)));
                return;
            }

            // The state is read from the service rather than from the event arguments.
            // NoUpdateStarted, ConnectingToDevice and any other status leave the view unchanged.
            SoftwareUpdateProcessStatus processStatus = _peripheralManagementService.UpdateProcessState;
            if (processStatus == SoftwareUpdateProcessStatus.InProgress)
            {
                EnableInProgressView();
            }

            if (processStatus == SoftwareUpdateProcessStatus.Succeeded ||
                processStatus == SoftwareUpdateProcessStatus.Failed)
            {
                EnableFinalizeView(processStatus);
            }
        }

        /// <summary>
        /// Builds the first stage from the service's device info. For example, a DeviceTypeName of
        /// "Scanner" gives the tag "{GlobalDeviceTypeScanner}", whose translation is inserted into
        /// the wizard title. An unknown device gets a generic title and has Next disabled, so no
        /// update can start.
        /// </summary>
        private void EnableStartingView(NavigationTicket navigationTicket)
        {
            UpdateableDeviceInfo device = _peripheralManagementService.GetDeviceInfoForUpdateableDevice(_deviceSerialNumber);
            if (device != null)
            { 
                string globalDeviceTypeTag = "{GlobalDeviceType" + device.DeviceTypeName + "}";
                Title = LocalizationHelper.Translate("{PeripheralUpdateWizardTitle}", LocalizationHelper.Translate(globalDeviceTypeTag));
                WizardDeviceVersionViewModel.UpdateForStartScreen(device);
                IsNextEnabled = true;
            }
            else
            {
                Title = LocalizationHelper.Translate("{PeripheralUpdateWizardTitle}", LocalizationHelper.Translate("{PeripheralUpdateUnknown}"));
                WizardDeviceVersionViewModel.UpdateForStartScreen(null);
                IsNextEnabled = false;
            }

            // Must run after OnEnterContext has created WizardStagesViewModel, because it fills
            // that instance and selects stage 1.
            SetupPeripheralUpdateMenuList();
            IsConfirmVisible = false;
            // Close is offered when no device was found or when the update is optional, so a
            // mandatory update leaves Next as the only enabled workaction.
            IsCloseEnabled = device == null || device.IsSoftwareUpdateOptional;
        
            // Shows the wizard frame first, then the stage list and the device version panel
            // inside it.
            ShowView(ViewKeys.PeripheralUpdateWizard, navigationTicket);
            ShowView(ViewKeys.PeripheralUpdateWizardStages, navigationTicket);
            ShowView(ViewKeys.PeripheralUpdateDeviceVersion, navigationTicket);
        }

        /// <summary>
        /// While the update runs, every workaction is disabled and the stage list moves to the
        /// second of the three stages.
        /// </summary>
        private void EnableInProgressView()
        {
            IsConfirmVisible = false;
            IsCloseEnabled = false;
            IsNextEnabled = false;
            WizardStagesViewModel.SelectedStageNumber = 2;

            WizardProgressViewModel.Activate();

            HideView(ViewKeys.PeripheralUpdateDeviceVersion);

            // No navigation ticket comes with a state event, so a new one is created for the view
            // change.
            ShowView(ViewKeys.PeripheralUpdateProgress, new NavigationTicket());
        }

        /// <summary>
        /// Used for both success and failure. Confirm becomes visible, Close is re-enabled, and the
        /// stage list moves to stage 3.
        /// </summary>
        private void EnableFinalizeView(SoftwareUpdateProcessStatus processStatus)
        {
            IsConfirmVisible = true;
            IsCloseEnabled = true;
            IsNextEnabled = false;
            WizardStagesViewModel.SelectedStageNumber = 3;

            WizardProgressViewModel.Deactivate();

            // Device info is queried again here instead of reusing the start-view result. If the
            // device is no longer found, empty type and version strings are passed along with the
            // success flag.
            UpdateableDeviceInfo device = _peripheralManagementService.GetDeviceInfoForUpdateableDevice(_deviceSerialNumber);
            bool isUpdateSuccess = processStatus == SoftwareUpdateProcessStatus.Succeeded;
            string typeName = string.Empty;
            string version = string.Empty;
            if (device != null)
            {
                typeName = device.DeviceTypeName;
                version = device.DeviceVersion;
            }

            WizardDeviceVersionViewModel.UpdateFinishScreen(typeName, version, isUpdateSuccess);
            
            HideView(ViewKeys.PeripheralUpdateProgress);

            ShowView(ViewKeys.PeripheralUpdateDeviceVersion, new NavigationTicket());
        }

        /// <summary>
        /// Hides the wizard frame with the incoming ticket, then releases the children and detaches
        /// from the service so later events no longer reach this instance.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            HideView(ViewKeys.PeripheralUpdateWizard, navigationTicket);

            ReleaseViewModels();
            _peripheralManagementService.UpdateStateChanged -= PeripheralManagementServiceOnUpdateStateChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                // Safe to reach after OnLeaveContext has already run, because ReleaseViewModels
                // skips children that are already null.
                ReleaseViewModels();
                if (_peripheralManagementService != null)
                {
                    // The service is nulled after unsubscribing. Any later command or event
                    // handling that reads it would therefore fail.
                    _peripheralManagementService.UpdateStateChanged -= PeripheralManagementServiceOnUpdateStateChanged;
                    _peripheralManagementService = null;
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Chooses the callback from the current update state. Before any update has started it
        /// leaves and calls the cancel action. While connecting or in progress it throws. For
        /// Succeeded, Failed or any other state it leaves and calls the finish action. In each
        /// branch the context is left before the callback runs.
        /// </summary>
        private void HandleCloseCommand()
        {
            SoftwareUpdateProcessStatus processStatus = _peripheralManagementService.UpdateProcessState;
            if (processStatus == SoftwareUpdateProcessStatus.NoUpdateStarted)
            {
                LeaveContext();
                _cancelAction();
            }
            else if (processStatus == SoftwareUpdateProcessStatus.ConnectingToDevice || processStatus == SoftwareUpdateProcessStatus.InProgress)
            {
                // Exception should never be thrown because the WorkActionbar guarantees that 
                // the Workaction is not executable.
                throw new InvalidOperationException("Close command shall not be enabled while update is started.");
            }
            else
            {
                LeaveContext();
                _finishAction();
            }
        }

        /// <summary>
        /// Only asks the caller to start the update. The view changes later, when the service
        /// reports InProgress through the state event.
        /// </summary>
        private void HandleNextCommand()
        {
            _startUpdateAction();
        }

        /// <summary>
        /// Confirm is visible only in the finish view, so this always ends the wizard through the
        /// finish action.
        /// </summary>
        private void HandleConfirmCommand()
        {
            LeaveContext();
            _finishAction();
        }

        /// <summary>
        /// The null checks make this idempotent, because it runs from both OnLeaveContext and
        /// Dispose.
        /// </summary>
        private void ReleaseViewModels()
        {
            if (WizardStagesViewModel != null)
            {
                WizardStagesViewModel.Dispose();
                WizardStagesViewModel = null;
            }

            if (WizardDeviceVersionViewModel != null)
            {
                WizardDeviceVersionViewModel.Dispose();
                WizardDeviceVersionViewModel = null;
            }

            if (WizardProgressViewModel != null)
            {
                WizardProgressViewModel.Dispose();
                WizardProgressViewModel = null;
            }
        }

        /// <summary>
        /// Sets up the peripheral update menu list.
        /// </summary>
        private void SetupPeripheralUpdateMenuList()
        {
            // The three entries match stage numbers 1, 2 and 3, which the start, in-progress and
            // finish views select.
            var wizardStages = new ObservableCollection<WizardStageViewModel>();
            wizardStages.Add(new WizardStageViewModel(LocalizationHelper.Translate("{PeripheralUpdateWizardViewStep1}")));
            wizardStages.Add(new WizardStageViewModel(LocalizationHelper.Translate("{PeripheralUpdateWizardViewStep2}")));
            wizardStages.Add(new WizardStageViewModel(LocalizationHelper.Translate("{PeripheralUpdateWizardViewStep3}")));

            WizardStagesViewModel.AssignWizardStages(wizardStages);
            WizardStagesViewModel.SelectedStageNumber = 1;
        }
    }
}
