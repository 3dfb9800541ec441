/*
 * Runs the firmware update wizard screen by mirroring the state of the firmware update service
 * into child view models, button flags, a stage indicator and one content view at a time. Entering
 * the navigation context creates the child view models, resolves the service and subscribes to its
 * PropertyChanged event, then derives the title, stage list, selected stage and content from the
 * service's current scenario and state, in that order. Button commands only ask the service to
 * move, and the service's CurrentState notifications, marshalled onto the UI dispatcher, trigger
 * the redraw. Leaving the context or disposing unsubscribes, tears down the children and stops the
 * automatic exit timer. Any scenario or state combination not listed in the switches throws
 * InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Wizard view model whose visible state depends on IFirmwareUpdateService. The service field
    /// is only set between OnEnterContext and ReleaseResources, and every command handler and
    /// derivation method reads it.
    /// </summary>
    public class FirmwareUpdateWizardViewModel : NavigatableViewModel
    {
        /// <summary>
        /// Registers each bindable property with the shared type descriptor. The string keys match
        /// the names passed to OnPropertyChanged, so a property raised under a different name than
        /// it was mapped with would not reach the view. TypeDescriptor is a static field with an
        /// initializer, and C# runs static field initializers before the static constructor body,
        /// so it is already set here.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Complex due to map properties.")]
        static FirmwareUpdateWizardViewModel()
        {
            TypeDescriptor.MapProperty("WizardStagesViewModel", vm => vm.WizardStagesViewModel);
            TypeDescriptor.MapProperty("UsbSourceListViewModel", vm => vm.UsbSourceListViewModel);
            TypeDescriptor.MapProperty("PackageListViewModel", vm => vm.PackageListViewModel);
            TypeDescriptor.MapProperty("PackageDetailsViewModel", vm => vm.PackageDetailsViewModel);
            TypeDescriptor.MapProperty("ProgressViewModel", vm => vm.ProgressViewModel);
            TypeDescriptor.MapProperty("RollbackViewModel", vm => vm.RollbackViewModel);

            TypeDescriptor.MapProperty("Title", vm => vm.Title);
            TypeDescriptor.MapProperty("IsExitEnabled", vm => vm.IsExitEnabled);
            TypeDescriptor.MapProperty("IsBackVisible", vm => vm.IsBackVisible);
            TypeDescriptor.MapProperty("IsCancelVisible", vm => vm.IsCancelVisible);
            TypeDescriptor.MapProperty("IsNextEnabled", vm => vm.IsNextEnabled);
            TypeDescriptor.MapProperty("IsConfirmVisible", vm => vm.IsConfirmVisible);

            TypeDescriptor.MapProperty("FirmwareUpdateIncompatibilityViewInstruction", vm => vm.FirmwareUpdateIncompatibilityViewInstruction);
            TypeDescriptor.MapProperty("FirmwareUpdateLegalForTradeViewInstruction", vm => vm.FirmwareUpdateLegalForTradeViewInstruction);
            TypeDescriptor.MapProperty("FirmwareUpdateRequestViewInstruction", vm => vm.FirmwareUpdateRequestViewInstruction);
            TypeDescriptor.MapProperty("FirmwareUpdateSourceErrorInstruction", vm => vm.FirmwareUpdateSourceErrorInstruction);
            TypeDescriptor.MapProperty("FirmwareUpdateValidationErrorInstruction", vm => vm.FirmwareUpdateValidationErrorInstruction);

            TypeDescriptor.MapProperty("ExitCommand", vm => vm.ExitCommand);
            TypeDescriptor.MapProperty("BackCommand", vm => vm.BackCommand);
            TypeDescriptor.MapProperty("CancelCommand", vm => vm.CancelCommand);
            TypeDescriptor.MapProperty("NextCommand", vm => vm.NextCommand);
        }

        /// <summary>
        /// Captures the application dispatcher once so that service events and timer callbacks
        /// arriving on other threads can be marshalled back to it. The four commands are created
        /// here, but they act on _firmwareUpdateService, which is only assigned in OnEnterContext.
        /// </summary>
        public FirmwareUpdateWizardViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            _dispatcher = Application.Current.Dispatcher;

            ExitCommand = new RelayCommand(HandleExitCommand);
            BackCommand = new RelayCommand(HandleBackCommand);
            CancelCommand = new RelayCommand(HandleCancelCommand);
            NextCommand = new RelayCommand(HandleNextCommand);
        }

        /// <summary>
        /// Stage indicator child. The private setter owns the instance: assigning a different value
        /// disposes the previous one first, and assigning the same reference does nothing, so the
        /// current instance is never disposed by reassignment.
        /// </summary>
        public WizardStagesViewModel WizardStagesViewModel
        {
            get
            {
                return _wizardStagesViewModel;
            }

            private set
            {
                if (_wizardStagesViewModel == value)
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

        /// <summary>
        /// USB source list child, with the same ownership rule as WizardStagesViewModel: replacing
        /// it disposes the old instance. UpdateContentViewModel activates it only while the source
        /// list view is shown.
        /// </summary>
        public FirmwareUpdateUsbSourceListViewModel UsbSourceListViewModel
        {
            get
            {
                return _usbSourceListViewModel;
            }

            private set
            {
                if (_usbSourceListViewModel == value)
                {
                    return;
                }

                if (_usbSourceListViewModel != null)
                {
                    _usbSourceListViewModel.Dispose();
                }

                _usbSourceListViewModel = value;
                OnPropertyChanged("UsbSourceListViewModel");
            }
        }

        /// <summary>
        /// Package list child, owned the same way. It is active only while the package list view is
        /// the content view.
        /// </summary>
        public FirmwareUpdatePackageListViewModel PackageListViewModel
        {
            get
            {
                return _packageListViewModel;
            }

            private set
            {
                if (_packageListViewModel == value)
                {
                    return;
                }

                if (_packageListViewModel != null)
                {
                    _packageListViewModel.Dispose();
                }

                _packageListViewModel = value;
                OnPropertyChanged("PackageListViewModel");
            }
        }

        /// <summary>
        /// Package details child, owned the same way. It is refreshed rather than activated when
        /// the package details view is shown.
        /// </summary>
        public FirmwareUpdatePackageDetailsViewModel PackageDetailsViewModel
        {
            get
            {
                return _packageDetailsViewModel;
            }

            private set
            {
                if (_packageDetailsViewModel == value)
                {
                    return;
                }

                if (_packageDetailsViewModel != null)
                {
                    _packageDetailsViewModel.Dispose();
                }

                _packageDetailsViewModel = value;
                OnPropertyChanged("PackageDetailsViewModel");
            }
        }

        /// <summary>
        /// Progress child, shared by every busy state (scanning, checking, transferring,
        /// extracting, first run, installing, finished). It is activated whenever the progress view
        /// is the content view.
        /// </summary>
        public FirmwareUpdateProgressViewModel ProgressViewModel
        {
            get
            {
                return _progressViewModel;
            }

            private set
            {
                if (_progressViewModel == value)
                {
                    return;
                }

                if (_progressViewModel != null)
                {
                    _progressViewModel.Dispose();
                }

                _progressViewModel = value;
                OnPropertyChanged("ProgressViewModel");
            }
        }

        /// <summary>
        /// Rollback child. ReleaseResources does not clear it, so a previous instance stays until
        /// the next OnEnterContext assigns a new one, and that assignment disposes it through this
        /// setter.
        /// </summary>
        public FirmwareUpdateRollbackViewModel RollbackViewModel
        {
            get
            {
                return _rollbackViewModel;
            }

            private set
            {
                if (_rollbackViewModel == value)
                {
                    return;
                }

                if (_rollbackViewModel != null)
                {
                    _rollbackViewModel.Dispose();
                }

                _rollbackViewModel = value;
                OnPropertyChanged("RollbackViewModel");
            }
        }

        /// <summary>
        /// Set once per context entry by AssignTitleAccordingToUpdateScenario. The equality check
        /// skips notification when the same text is assigned again.
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }

            private set
            {
                if (_title == value)
                {
                    return;
                }

                _title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Each instruction property builds its text on every read by passing translated button
        /// labels into a translated template. None of them raises change notification, so a binding
        /// only reads them when it first evaluates.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "No member to implement it static")]
        public string FirmwareUpdateIncompatibilityViewInstruction
        {
            get
            {
                // The template receives the Exit label and the software update menu action label
                // as its two arguments.
                return LocalizationHelper.Translate("{FirmwareUpdateIncompatibilityViewInstruction}",
                    LocalizationHelper.Translate("{GlobalWorkactionExit}"),
                    LocalizationHelper.Translate("{MainMenuViewActionSoftwareUpdate}"));
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "No member to implement it static")]
        public string FirmwareUpdateLegalForTradeViewInstruction
        {
            get
            {
                // Only the Exit label is passed here, so this template takes a single argument.
                return LocalizationHelper.Translate("{FirmwareUpdateLegalForTradeViewInstruction}",
                    LocalizationHelper.Translate("{GlobalWorkactionExit}"));
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "No member to implement it static")]
        public string FirmwareUpdateRequestViewInstruction
        {
            get
            {
                // Arguments are ordered Next then Exit. The template's placeholders are expected
                // in that order.
                return LocalizationHelper.Translate("{FirmwareUpdateRequestViewInstruction}",
                    LocalizationHelper.Translate("{GlobalWorkactionNext}"),
                    LocalizationHelper.Translate("{GlobalWorkactionExit}"));
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "No member to implement it static")]
        public string FirmwareUpdateSourceErrorInstruction
        {
            get
            {
                // The source error and validation error instructions both pass Back then Exit.
                // These match the states where SetActionButtonsSelectingState leaves Back and Exit
                // available.
                return LocalizationHelper.Translate("{FirmwareUpdateSourceErrorInstruction}",
                    LocalizationHelper.Translate("{GlobalWorkactionBack}"),
                    LocalizationHelper.Translate("{GlobalWorkactionExit}"));
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "No member to implement it static")]
        public string FirmwareUpdateValidationErrorInstruction
        {
            get
            {
                return LocalizationHelper.Translate("{FirmwareUpdateValidationErrorInstruction}",
                    LocalizationHelper.Translate("{GlobalWorkactionBack}"),
                    LocalizationHelper.Translate("{GlobalWorkactionExit}"));
            }
        }

        /// <summary>
        /// Whether Exit can be pressed. The button helpers set it, and StartAutomaticExitTimer
        /// clears it.
        /// </summary>
        public bool IsExitEnabled
        {
            get
            {
                return _isExitEnabled;
            }

            private set
            {
                if (_isExitEnabled == value)
                {
                    return;
                }

                _isExitEnabled = value;
                OnPropertyChanged("IsExitEnabled");
            }
        }

        /// <summary>
        /// Whether Back is shown. Only SetActionButtonsSelectingState and
        /// SetActionButtonsIdleState(true) turn it on.
        /// </summary>
        public bool IsBackVisible
        {
            get
            {
                return _isBackVisible;
            }

            private set
            {
                if (_isBackVisible == value)
                {
                    return;
                }

                _isBackVisible = value;
                OnPropertyChanged("IsBackVisible");
            }
        }

        public bool IsCancelVisible
        {
            get
            {
                return _isCancelVisible;
            }

            // Cancel is only ever disabled by HandleCancelCommand, so making Cancel visible again
            // re-enables it. For example: press Cancel during TransferringPackage, so enabled
            // becomes false. If the state then moves to a busy state with Cancel hidden and later
            // returns to TransferringPackage, visible goes false to true and Cancel is enabled
            // again. If Cancel stays visible, it stays disabled.
            private set
            {
                if (_isCancelVisible == value)
                {
                    return;
                }

                _isCancelVisible = value;

                if (_isCancelVisible)
                {
                    IsCancelEnabled = true;
                }

                OnPropertyChanged("IsCancelVisible");
            }
        }

        /// <summary>
        /// Separate from visibility so a pressed Cancel can remain on screen but inert until the
        /// service changes state.
        /// </summary>
        public bool IsCancelEnabled
        {
            get
            {
                return _isCancelEnabled;
            }

            private set
            {
                if (_isCancelEnabled == value)
                {
                    return;
                }

                _isCancelEnabled = value;
                OnPropertyChanged("IsCancelEnabled");
            }
        }

        /// <summary>
        /// Next is enabled by the idle and finished states, by a non-empty selection in the
        /// selecting states, and by a previous package during rollback confirmation. Every other
        /// path leaves it false.
        /// </summary>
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

        /// <summary>
        /// Only ConfirmingInstallationFinish turns this on, and StartAutomaticExitTimer turns it
        /// off again for the automatic scenario.
        /// </summary>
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

        /// <summary>
        /// The four commands are assigned once in the constructor. Each handler forwards to the
        /// service or leaves the context.
        /// </summary>
        public ICommand ExitCommand { get; private set; }

        public ICommand BackCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public ICommand NextCommand { get; private set; }

        /// <summary>
        /// Order matters here. The children must exist before AssignStagesAccordingToUpdateScenario
        /// calls WizardStagesViewModel.AssignWizardStages. The service must be resolved before any
        /// of the three Assign/Select methods read its scenario and state. The subscription is made
        /// before those reads, so a state change raised from here on is seen. The content view is
        /// shown last, after the wizard frame and stage views.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            WizardStagesViewModel = new WizardStagesViewModel();
            UsbSourceListViewModel = new FirmwareUpdateUsbSourceListViewModel();
            PackageListViewModel = new FirmwareUpdatePackageListViewModel();
            PackageDetailsViewModel = new FirmwareUpdatePackageDetailsViewModel();
            ProgressViewModel = new FirmwareUpdateProgressViewModel();
            RollbackViewModel = new FirmwareUpdateRollbackViewModel();

            // The service interface is cast to INotifyPropertyChanged to reach its event. The cast
            // throws InvalidCastException if the resolved implementation does not implement that
            // interface.
            _firmwareUpdateService = ServiceLocator.Default.GetInstance<IFirmwareUpdateService>();
            ((System.ComponentModel.INotifyPropertyChanged)_firmwareUpdateService).PropertyChanged += OnFirmwareUpdateServicePropertyChanged;

            // An unsupported scenario or state throws here, before any view has been shown.
            AssignTitleAccordingToUpdateScenario();
            AssignStagesAccordingToUpdateScenario();
            SelectStageAccordingToUpdateState();

            ShowView(ViewKeys.FirmwareUpdateWizard, navigationTicket);
            ShowView(ViewKeys.FirmwareUpdateWizardStages, navigationTicket);

            ShowContentAccordingToUpdateState();
        }

        /// <summary>
        /// The wizard view is hidden explicitly only when the ticket names an animation. A leave
        /// without animation, as HandleExitCommand uses during startup completion, skips the hide.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            if (navigationTicket.AnimationName != null)
            {
                HideView(ViewKeys.FirmwareUpdateWizard, navigationTicket);
            }

            ((System.ComponentModel.INotifyPropertyChanged)_firmwareUpdateService).PropertyChanged -= OnFirmwareUpdateServicePropertyChanged;
            // Unsubscribing happens first because ReleaseResources clears _firmwareUpdateService.
            // It also stops further service events from reaching children that are about to be
            // disposed.
            ReleaseResources();
        }

        /// <summary>
        /// The _disposed flag keeps a second Dispose(true) from releasing again. The base class is
        /// called on every path, including finalizer-style calls with disposing false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                ReleaseResources();
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Null checks let this run after OnLeaveContext has already released everything, so
        /// Dispose can call it again. The three activatable children are deactivated before
        /// disposal, mirroring UpdateContentViewModel. Assigning null goes through the property
        /// setters, which also raises their change notifications.
        /// </summary>
        private void ReleaseResources()
        {
            if (WizardStagesViewModel != null)
            {
                WizardStagesViewModel.Dispose();
                WizardStagesViewModel = null;
            }

            if (UsbSourceListViewModel != null)
            {
                UsbSourceListViewModel.Deactivate();
                UsbSourceListViewModel.Dispose();
                UsbSourceListViewModel = null;
            }

            if (PackageListViewModel != null)
            {
                PackageListViewModel.Deactivate();
                PackageListViewModel.Dispose();
                PackageListViewModel = null;
            }

            if (PackageDetailsViewModel != null)
            {
                PackageDetailsViewModel.Dispose();
                PackageDetailsViewModel = null;
            }

            if (ProgressViewModel != null)
            {
                ProgressViewModel.Deactivate();
                ProgressViewModel.Dispose();
                ProgressViewModel = null;
            }

            // Clearing the service reference leaves every command handler without a target until
            // OnEnterContext runs again.
            _firmwareUpdateService = null;

            if (_automaticExitTimer != null)
            {
                // Setting both due time and period to Infinite cancels a pending automatic exit
                // before the timer is disposed, so it cannot fire into a released wizard.
                _automaticExitTimer.Change(Timeout.Infinite, Timeout.Infinite);
                _automaticExitTimer.Dispose();
                _automaticExitTimer = null;
            }
        }

        /// <summary>
        /// Reached both from the Exit button and from the automatic exit timer after marshalling.
        /// The service is told to exit the scenario before the application state is inspected and
        /// the context is left.
        /// </summary>
        private void HandleExitCommand()
        {
            _firmwareUpdateService.ExitScenario();

            IDaVinciApplication application = ServiceLocator.Default.GetInstance<IDaVinciApplication>();

            // While the update completes at startup, the application is told that the firmware
            // update is complete, and the context is left without an animation. Otherwise the
            // wizard slides out to the left.
            if (application.OperationState == OperationState.CompletingFirmwareUpdate)
            {
                application.FirmwareUpdateComplete();
                LeaveContext();
            }
            else
            {
                LeaveContext(new NavigationTicket("SlideOutLeft"));
            }
        }

        /// <summary>
        /// Back and Next only ask the service to move. The wizard redraws when the service raises
        /// CurrentState, not here.
        /// </summary>
        private void HandleBackCommand()
        {
            _firmwareUpdateService.GoToPreviousState();
        }

        /// <summary>
        /// Disables Cancel before asking the service, so repeated presses send only one request. It
        /// is re-enabled only when IsCancelVisible changes from false to true.
        /// </summary>
        private void HandleCancelCommand()
        {
            IsCancelEnabled = false;
            _firmwareUpdateService.RequestCancel();
        }

        private void HandleNextCommand()
        {
            _firmwareUpdateService.GoToNextState();
        }

        /// <summary>
        /// Service events can arrive on any thread. Dispatcher.Invoke runs the same handler
        /// synchronously on the UI thread, where CheckAccess passes, and the calling thread waits
        /// until it finishes.
        /// </summary>
        private void OnFirmwareUpdateServicePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.Invoke(() => OnFirmwareUpdateServicePropertyChanged(sender, e));
                return;
            }

            // A state change redraws both the stage indicator and the content view. Idle (the
            // scenario was exited) means there is nothing for this wizard to show, so it leaves and
            // hands over to the firmware update entry context instead.
            if (e.PropertyName == "CurrentState")
            {
                if (_firmwareUpdateService.CurrentState == FirmwareUpdateState.Idle)
                {
                    LeaveContext();
                    NavigateToContext(ContextKeys.FirmwareUpdateEntry);
                }
                else
                {
                    SelectStageAccordingToUpdateState();
                    ShowContentAccordingToUpdateState();
                }
            }
            else if (e.PropertyName == "SelectedUsbSource" && _firmwareUpdateService.CurrentState == FirmwareUpdateState.SelectingSource)
            {
                // Only in SelectingSource does a source choice drive Next, which is enabled for
                // any non-null, non-empty source name. The same event in other states leaves the
                // buttons alone.
                IsNextEnabled = !string.IsNullOrEmpty(_firmwareUpdateService.SelectedUsbSource);
            }
            else if (e.PropertyName == "SelectedPackage" && _firmwareUpdateService.CurrentState == FirmwareUpdateState.SelectingPackage)
            {
                // Likewise, a package choice enables Next only while SelectingPackage, and only if
                // a package is selected.
                IsNextEnabled = _firmwareUpdateService.SelectedPackage != null;
            }
        }

        /// <summary>
        /// All four installation scenarios share the update title, ManualRollback gets the rollback
        /// title, and any other scenario throws.
        /// </summary>
        private void AssignTitleAccordingToUpdateScenario()
        {
            switch (_firmwareUpdateService.CurrentScenario)
            {
                case FirmwareUpdateScenario.AutomaticInstallation:
                case FirmwareUpdateScenario.ManualInstallation:
                case FirmwareUpdateScenario.AutomaticInstallationAfterReplacement:
                case FirmwareUpdateScenario.ManualInstallationAfterReplacement:
                    Title = LocalizationHelper.Translate("{FirmwareUpdateWizardViewTitleUpdate}");
                    break;

                case FirmwareUpdateScenario.ManualRollback:
                    Title = LocalizationHelper.Translate("{FirmwareUpdateWizardViewTitleRollback}");
                    break;

                default:
                    throw new InvalidOperationException("Current scenario not supported");
            }
        }

        /// <summary>
        /// Builds the stage captions per scenario: AutomaticInstallation has 2 stages,
        /// ManualInstallation and ManualInstallationAfterReplacement have 5, and ManualRollback and
        /// AutomaticInstallationAfterReplacement have 3. The numbers chosen in
        /// SelectStageAccordingToUpdateState stay within these counts. For example, 5 is used only
        /// for the two five-stage manual scenarios, and ManualRollback never goes above 3.
        /// </summary>
        private void AssignStagesAccordingToUpdateScenario()
        {
            ObservableCollection<WizardStageViewModel> wizardStages;

            switch (_firmwareUpdateService.CurrentScenario)
            {
                case FirmwareUpdateScenario.AutomaticInstallation:
                    wizardStages = new ObservableCollection<WizardStageViewModel>
                    {
                        new WizardStageViewModel(LocalizationHelper.Translate("{FirmwareUpdateWizardViewAutomaticInstallationStep1}")),
                        new WizardStageViewModel(LocalizationHelper.Translate("{FirmwareUpdateWizardViewAutomaticInstallationStep2}"))
                    };
                    break;

                case FirmwareUpdateScenario.ManualInstallation:
                case FirmwareUpdateScenario.ManualInstallationAfterReplacement:
                    {
                        wizardStages = new ObservableCollection<WizardStageViewModel>
                        {
                            new WizardStageViewModel(LocalizationHelper.Translate("{FirmwareUpdateWizardViewManualInstallationStep1}")),
                            new WizardStageViewModel(LocalizationHelper.Translate("{FirmwareUpdateWizardViewManualInstallationStep2}")),
                            new WizardStageViewModel(LocalizationHelper.Translate("{FirmwareUpdateWizardViewManualInstallationStep3}")),
                            new WizardStageViewModel(LocalizationHelper.Translate("{FirmwareUpdateWizardViewManualInstallationStep4}")),
                            new WizardStageViewModel(LocalizationHelper.Translate("{FirmwareUpdateWizardViewManualInstallationStep5}"))
                        };
                    }
                    break;

                case FirmwareUpdateScenario.ManualRollback:
                    {
                        wizardStages = new ObservableCollection<WizardStageViewModel>
                        {
                            new WizardStageViewModel(LocalizationHelper.Translate("{FirmwareUpdateWizardViewManualRollbackStep1}")),
                            new WizardStageViewModel(LocalizationHelper.Translate("{FirmwareUpdateWizardViewManualRollbackStep2}")),
                            new WizardStageViewModel(LocalizationHelper.Translate("{FirmwareUpdateWizardViewManualRollbackStep3}"))
                        };
                    }
                    break;

                case FirmwareUpdateScenario.AutomaticInstallationAfterReplacement:
                    {
                        wizardStages = new ObservableCollection<WizardStageViewModel>
                        {
                            new WizardStageViewModel(LocalizationHelper.Translate("{FirmwareUpdateWizardViewAutomaticInstallationAfterReplacementStep1}")),
                            new WizardStageViewModel(LocalizationHelper.Translate("{FirmwareUpdateWizardViewAutomaticInstallationAfterReplacementStep2}")),
                            new WizardStageViewModel(LocalizationHelper.Translate("{FirmwareUpdateWizardViewAutomaticInstallationAfterReplacementStep3}"))
                        };
                    }
                    break;

                default:
                    throw new InvalidOperationException("Current scenario not supported");
            }

            // Requires WizardStagesViewModel to be non-null, which OnEnterContext ensures by
            // creating the children first.
            WizardStagesViewModel.AssignWizardStages(wizardStages);
        }

        /// <summary>
        /// Maps the service state, and where one state occurs in several scenarios also the
        /// scenario, to a stage number. For example, TransferringPackage gives 4 in
        /// ManualInstallation and 3 in ManualRollback, while in AutomaticInstallation it throws.
        /// InstallingDeviceSoftware in AutomaticInstallationAfterReplacement gives 2, the middle of
        /// that scenario's three stages.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Complex due to state/scenario machinery.")]
        private void SelectStageAccordingToUpdateState()
        {
            int selectedStageNumber;

            FirmwareUpdateScenario currentScenario = _firmwareUpdateService.CurrentScenario;
            FirmwareUpdateState currentState = _firmwareUpdateService.CurrentState;

            switch (currentState)
            {
                // Source handling, including the error shown when the source is removed, belongs
                // to the first stage.
                case FirmwareUpdateState.SelectingSource:
                case FirmwareUpdateState.ScanningSource:
                case FirmwareUpdateState.SourceRemoved:
                    selectedStageNumber = 1;
                    break;

                case FirmwareUpdateState.SelectingPackage:
                    selectedStageNumber = 2;
                    break;

                // Rollback confirmation and both after-replacement incompatibility screens sit on
                // stage 1 whatever the scenario.
                case FirmwareUpdateState.ConfirmingManualRollback:
                case FirmwareUpdateState.SoftwareIncompatibilityDetectedAfterReplacement:
                case FirmwareUpdateState.LegalForTradeIncompatibilityDetectedAfterReplacement:
                    selectedStageNumber = 1;
                    break;

                // Package checking is only expected in ManualInstallation and ManualRollback, so
                // even ManualInstallationAfterReplacement throws here.
                case FirmwareUpdateState.CheckingPackage:
                case FirmwareUpdateState.PackageChecked:
                    switch (currentScenario)
                    {
                        case FirmwareUpdateScenario.ManualInstallation:
                            selectedStageNumber = 3;
                            break;

                        case FirmwareUpdateScenario.ManualRollback:
                            selectedStageNumber = 2;
                            break;

                        default:
                            throw new InvalidOperationException("Current scenario not supported");
                    }

                    break;

                case FirmwareUpdateState.TransferringPackage:
                case FirmwareUpdateState.PackageValidationFailed:
                case FirmwareUpdateState.ExtractingUpdater:
                    switch (currentScenario)
                    {
                        case FirmwareUpdateScenario.ManualInstallation:
                            selectedStageNumber = 4;
                            break;

                        case FirmwareUpdateScenario.ManualRollback:
                            selectedStageNumber = 3;
                            break;

                        default:
                            throw new InvalidOperationException("Current scenario not supported");
                    }

                    break;

                // The first run appears at stage 1 for AutomaticInstallation but at the installing
                // stage for the manual scenarios. AutomaticInstallationAfterReplacement is not
                // listed and throws.
                case FirmwareUpdateState.ExecutingFirstRun:
                    switch (currentScenario)
                    {
                        case FirmwareUpdateScenario.AutomaticInstallation:
                            selectedStageNumber = 1;
                            break;

                        case FirmwareUpdateScenario.ManualInstallation:
                        case FirmwareUpdateScenario.ManualInstallationAfterReplacement:
                            selectedStageNumber = 4;
                            break;

                        case FirmwareUpdateScenario.ManualRollback:
                            selectedStageNumber = 3;
                            break;

                        default:
                            throw new InvalidOperationException("Current scenario not supported");
                    }

                    break;

                case FirmwareUpdateState.ConfirmingAutomaticInstallationAfterReplacement:
                    selectedStageNumber = 1;
                    break;

                case FirmwareUpdateState.InstallingDeviceSoftware:
                    switch (currentScenario)
                    {
                        case FirmwareUpdateScenario.AutomaticInstallation:
                            selectedStageNumber = 1;
                            break;

                        case FirmwareUpdateScenario.ManualInstallation:
                        case FirmwareUpdateScenario.ManualInstallationAfterReplacement:
                            selectedStageNumber = 4;
                            break;

                        case FirmwareUpdateScenario.ManualRollback:
                            selectedStageNumber = 3;
                            break;

                        case FirmwareUpdateScenario.AutomaticInstallationAfterReplacement:
                            selectedStageNumber = 2;
                            break;

                        default:
                            throw new InvalidOperationException("Current scenario not supported");
                    }

                    break;

                // InstallationFinished stays on stage 4 for the manual scenarios. The final stage
                // 5 is reached only at ConfirmingInstallationFinish.
                case FirmwareUpdateState.InstallationFinished:
                    switch (currentScenario)
                    {
                        case FirmwareUpdateScenario.ManualInstallation:
                        case FirmwareUpdateScenario.ManualInstallationAfterReplacement:
                            selectedStageNumber = 4;
                            break;

                        default:
                            throw new InvalidOperationException("Current scenario not supported");
                    }

                    break;

                // Confirmation of the finish selects each scenario's last stage: 2, 5, 3 and 3
                // respectively, matching the stage counts built in
                // AssignStagesAccordingToUpdateScenario.
                case FirmwareUpdateState.ConfirmingInstallationFinish:
                    switch (currentScenario)
                    {
                        case FirmwareUpdateScenario.AutomaticInstallation:
                            selectedStageNumber = 2;
                            break;

                        case FirmwareUpdateScenario.ManualInstallation:
                        case FirmwareUpdateScenario.ManualInstallationAfterReplacement:
                            selectedStageNumber = 5;
                            break;

                        case FirmwareUpdateScenario.ManualRollback:
                            selectedStageNumber = 3;
                            break;

                        case FirmwareUpdateScenario.AutomaticInstallationAfterReplacement:
                            selectedStageNumber = 3;
                            break;

                        default:
                            throw new InvalidOperationException("Current scenario not supported");
                    }

                    break;

                default:
                    throw new InvalidOperationException("Current state not supported");
            }

            // Every branch that does not throw assigns selectedStageNumber, so the compiler's
            // definite assignment check holds.
            WizardStagesViewModel.SelectedStageNumber = selectedStageNumber;
        }

        /// <summary>
        /// Chooses the content view key and button flags for the current state, then activates the
        /// matching child and shows the view. Each button helper sets all five flags, so any
        /// per-state override, such as IsNextEnabled, has to come after the helper call or it would
        /// be overwritten.
        /// </summary>
        private void ShowContentAccordingToUpdateState()
        {
            string contentView;

            switch (_firmwareUpdateService.CurrentState)
            {
                // Next starts disabled and is enabled later by the SelectedUsbSource notification.
                case FirmwareUpdateState.SelectingSource:
                    contentView = ViewKeys.FirmwareUpdateUsbSourceList;
                    SetActionButtonsSelectingState();
                    break;

                case FirmwareUpdateState.ScanningSource:
                    contentView = ViewKeys.FirmwareUpdateProgress;
                    // Scanning is busy without Cancel. Of all the states, only TransferringPackage
                    // makes Cancel visible.
                    SetActionButtonsBusyState(false);
                    break;

                case FirmwareUpdateState.SelectingPackage:
                    contentView = ViewKeys.FirmwareUpdatePackageList;
                    SetActionButtonsSelectingState();
                    break;

                case FirmwareUpdateState.ConfirmingManualRollback:
                    contentView = ViewKeys.FirmwareUpdateRollback;
                    SetActionButtonsIdleState(true);
                    // Rollback can proceed only when the service reports a previous package to
                    // return to.
                    IsNextEnabled = _firmwareUpdateService.PreviousPackage != null;
                    break;

                case FirmwareUpdateState.CheckingPackage:
                    contentView = ViewKeys.FirmwareUpdateProgress;
                    SetActionButtonsBusyState(false);
                    break;

                case FirmwareUpdateState.PackageChecked:
                    contentView = ViewKeys.FirmwareUpdatePackageDetails;
                    SetActionButtonsIdleState(true);

                    // Any of the three incompatibility flags overrides the idle default, so the
                    // details are shown but Next stays disabled.
                    if (_firmwareUpdateService.IsIncompatibilityDetected ||
                        _firmwareUpdateService.IsLegalForTradeIncompatibilityDetected ||
                        _firmwareUpdateService.IsMissingStorageDetected)
                    {
                        IsNextEnabled = false;
                    }

                    // Called after the buttons are set. It shows a message only for a GWP
                    // incompatibility in ManualInstallation.
                    ShowGwpIncompatibilityMessageIfRequired();
                    break;

                case FirmwareUpdateState.TransferringPackage:
                    contentView = ViewKeys.FirmwareUpdateProgress;
                    SetActionButtonsBusyState(true);
                    break;

                // The validation and source error states reuse the selecting flags, so Back and
                // Exit are available. Next stays disabled because the PropertyChanged handler only
                // enables it in the two selecting states.
                case FirmwareUpdateState.PackageValidationFailed:
                    contentView = ViewKeys.FirmwareUpdateValidationError;
                    SetActionButtonsSelectingState();
                    break;

                case FirmwareUpdateState.SourceRemoved:
                    contentView = ViewKeys.FirmwareUpdateSourceError;
                    SetActionButtonsSelectingState();
                    break;

                case FirmwareUpdateState.ExtractingUpdater:
                    contentView = ViewKeys.FirmwareUpdateProgress;
                    SetActionButtonsBusyState(false);
                    break;

                // Both incompatibility states after replacement hide Back and keep Next disabled,
                // leaving Exit as the only action.
                case FirmwareUpdateState.SoftwareIncompatibilityDetectedAfterReplacement:
                    contentView = ViewKeys.FirmwareUpdateIncompatibility;
                    SetActionButtonsIdleState(false);
                    IsNextEnabled = false;
                    break;

                case FirmwareUpdateState.LegalForTradeIncompatibilityDetectedAfterReplacement:
                    contentView = ViewKeys.FirmwareUpdateLegalForTrade;
                    SetActionButtonsIdleState(false);
                    IsNextEnabled = false;
                    break;

                case FirmwareUpdateState.ConfirmingAutomaticInstallationAfterReplacement:
                    contentView = ViewKeys.FirmwareUpdateConfirmation;
                    SetActionButtonsIdleState(false);
                    break;

                case FirmwareUpdateState.ExecutingFirstRun:
                case FirmwareUpdateState.InstallingDeviceSoftware:
                    contentView = ViewKeys.FirmwareUpdateProgress;
                    SetActionButtonsBusyState(false);
                    break;

                // Sets the flags directly because no helper matches: only Next is enabled and
                // nothing else is shown.
                case FirmwareUpdateState.InstallationFinished:
                    contentView = ViewKeys.FirmwareUpdateProgress;
                    IsExitEnabled = false;
                    IsBackVisible = false;
                    IsCancelVisible = false;
                    IsNextEnabled = true;
                    IsConfirmVisible = false;
                    break;

                // Exit and Confirm are offered. In AutomaticInstallation, StartAutomaticExitTimer
                // then turns Exit, Next and Confirm off, so the wizard leaves by itself after the
                // timeout.
                case FirmwareUpdateState.ConfirmingInstallationFinish:
                    contentView = ViewKeys.FirmwareUpdatePackageDetails;
                    IsExitEnabled = true;
                    IsBackVisible = false;
                    IsCancelVisible = false;
                    IsNextEnabled = false;
                    IsConfirmVisible = true;

                    if (_firmwareUpdateService.CurrentScenario == FirmwareUpdateScenario.AutomaticInstallation)
                    {
                        StartAutomaticExitTimer();
                    }

                    break;

                default:
                    throw new InvalidOperationException("Current state not supported");
            }

            // The child view model is prepared before the view is shown, so the view binds to an
            // active or refreshed child.
            UpdateContentViewModel(contentView);
            ShowView(contentView, new NavigationTicket());
        }

        /// <summary>
        /// Shows an information message with only a Close action. It is skipped unless a GWP
        /// incompatibility was detected and the scenario is ManualInstallation.
        /// </summary>
        private void ShowGwpIncompatibilityMessageIfRequired()
        {
            if (!_firmwareUpdateService.IsGwpIncompatibilityDetected ||
                _firmwareUpdateService.CurrentScenario != FirmwareUpdateScenario.ManualInstallation)
            {
                return;
            }

            IMessageBoxGuiService messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
            string title = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageTitleGwp}");
            const MessageBoxIcon icon = MessageBoxIcon.Information;
            string message = LocalizationHelper.Translate("{FirmwareUpdateWizardCompletionCheckingPackageMessageGwp}");

            messageBoxGuiService.ShowExtraSmallMessageBox(
            title, icon, null, new List<Workaction> { Workaction.Close }, message, null);
        }

        /// <summary>
        /// Disables the remaining buttons and arms a one-shot exit. The timer is created once in a
        /// stopped state, with both times Infinite, and is reused afterwards. Each call re-arms it,
        /// so entering the state again restarts the full countdown.
        /// </summary>
        private void StartAutomaticExitTimer()
        {
            IsExitEnabled = false;
            IsNextEnabled = false;
            IsConfirmVisible = false;

            if (_automaticExitTimer == null)
            {
                _automaticExitTimer = new System.Threading.Timer(AutomaticExitTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
            }

            const int autoExitPeriodMilliseconds = 5000;
            // A due time of 5000 ms with an Infinite period makes the callback run once, about
            // five seconds later.
            _automaticExitTimer.Change(autoExitPeriodMilliseconds, Timeout.Infinite);
        }

        /// <summary>
        /// System.Threading.Timer calls back on a thread-pool thread, so the call is marshalled to
        /// the UI dispatcher before it behaves exactly like pressing Exit.
        /// </summary>
        private void AutomaticExitTimerCallback(object state)
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.Invoke(() => AutomaticExitTimerCallback(state));
                return;
            }

            HandleExitCommand();
        }

        /// <summary>
        /// Deactivates all three activatable children first so that at most one is active at a
        /// time. For example, ScanningSource maps to the progress key, which leaves only
        /// ProgressViewModel active. Package details and rollback are refreshed instead, and the
        /// error, incompatibility, legal-for-trade and confirmation views leave all three
        /// deactivated.
        /// </summary>
        private void UpdateContentViewModel(string contentView)
        {
            UsbSourceListViewModel.Deactivate();
            PackageListViewModel.Deactivate();
            ProgressViewModel.Deactivate();

            if (contentView == ViewKeys.FirmwareUpdateUsbSourceList)
            {
                UsbSourceListViewModel.Activate();
            }
            else if (contentView == ViewKeys.FirmwareUpdatePackageList)
            {
                PackageListViewModel.Activate();
            }
            else if (contentView == ViewKeys.FirmwareUpdatePackageDetails)
            {
                PackageDetailsViewModel.Refresh();
            }
            else if (contentView == ViewKeys.FirmwareUpdateProgress)
            {
                ProgressViewModel.Activate();
            }
            else if (contentView == ViewKeys.FirmwareUpdateRollback)
            {
                RollbackViewModel.Refresh();
            }
        }

        /// <summary>
        /// Used while the user must pick something. Exit and Back stay available, and Next waits
        /// for a selection notification from the service.
        /// </summary>
        private void SetActionButtonsSelectingState()
        {
            IsExitEnabled = true;
            IsBackVisible = true;
            IsCancelVisible = false;
            IsNextEnabled = false;
            IsConfirmVisible = false;
        }

        /// <summary>
        /// Used when the user can move on. Next is enabled, and the caller decides whether Back is
        /// offered.
        /// </summary>
        private void SetActionButtonsIdleState(bool isBackVisible)
        {
            IsExitEnabled = true;
            IsBackVisible = isBackVisible;
            IsCancelVisible = false;
            IsNextEnabled = true;
            IsConfirmVisible = false;
        }

        /// <summary>
        /// Used while the service is working. Every action is off except Cancel when the caller
        /// allows it, which resets IsCancelEnabled when Cancel becomes visible.
        /// </summary>
        private void SetActionButtonsBusyState(bool isCancelVisible)
        {
            IsExitEnabled = false;
            IsBackVisible = false;
            IsCancelVisible = isCancelVisible;
            IsNextEnabled = false;
            IsConfirmVisible = false;
        }

        /// <summary>
        /// Declared after the static constructor but still initialized before its body runs,
        /// because static field initializers execute first.
        /// </summary>
        private static readonly ITypeDescriptor<FirmwareUpdateWizardViewModel> TypeDescriptor
            = NotifyPropertyChangedBase.GetTypeDescriptor<FirmwareUpdateWizardViewModel>();

        /// <summary>
        /// Application dispatcher captured at construction, used to marshal service events and
        /// timer callbacks onto the UI thread.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// Guards against releasing twice through Dispose.
        /// </summary>
        private volatile bool _disposed;
        private string _title;
        private bool _isExitEnabled;
        private bool _isBackVisible;
        private bool _isCancelVisible;
        private bool _isCancelEnabled;
        private bool _isNextEnabled;
        private bool _isConfirmVisible;
        /// <summary>
        /// Resolved in OnEnterContext and cleared in ReleaseResources, so it is null outside an
        /// active context.
        /// </summary>
        private IFirmwareUpdateService _firmwareUpdateService;
        private WizardStagesViewModel _wizardStagesViewModel;
        private FirmwareUpdateUsbSourceListViewModel _usbSourceListViewModel;
        private FirmwareUpdatePackageListViewModel _packageListViewModel;
        private FirmwareUpdatePackageDetailsViewModel _packageDetailsViewModel;
        private FirmwareUpdateProgressViewModel _progressViewModel;
        private FirmwareUpdateRollbackViewModel _rollbackViewModel;
        /// <summary>
        /// Created lazily by StartAutomaticExitTimer and stopped, disposed and cleared in
        /// ReleaseResources.
        /// </summary>
        private System.Threading.Timer _automaticExitTimer;
    }
}
