/*
 * Runs a peripheral setup wizard as a GUI operation that is started through the operation
 * controller service and ended through Finish. Execute installs the subclass's Start as the
 * operation's start handler. CanExecute lets the job run only when none of the blocking UI or
 * workflow predicates hold and the controller is idle. Subclasses move through the wizard with the
 * name and success step helpers, which fill the step view models with callbacks to the abstract
 * result handlers. Cancellation comes either directly through Cancel or from the operation through
 * CancelGuiOperationHandler. PostponedExecution shows a notice whose open state is shared by every
 * wizard job through a static flag.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
    using PRIRONOR.DaVinci.BusinessLogic.License;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.OperationController;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.BarcodeScanner;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.RfidReader;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
    using PRIRONOR.DaVinci.BusinessLogic.Service;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using Threading = System.Threading;

    /// <summary>
    /// Base for wizard jobs tied to one peripheral serial number; subclasses supply the start logic
    /// and the handlers for the name and success step results.
    /// </summary>
    public abstract class PeripheralWizardUiJob : UiJob, IDisposable
    {
        private readonly INavigationRoot _navigationRoot;
        private readonly IPeripheralManagementService _peripheralManagementService;
        private readonly IPeripheralSettingsGuiService _peripheralSettingsGuiService;
        private readonly GuiOperation _guiOperation;
        private readonly IDaVinciApplication _application;
        private readonly IUiJobDisplayConditions _uiJobDisplayConditions;
        private readonly ILicenseService _licenseService;
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        /// <summary>
        /// Blocking predicates checked by CanExecute; if any one returns true, the job cannot run.
        /// </summary>
        private readonly List<Func<bool>> _conditions;
        /// <summary>
        /// Set once this instance has shown, or has deferred to, a postpone notice, so it never
        /// shows a second one.
        /// </summary>
        private bool _delayDialogShown;
        /// <summary>
        /// Static, so one flag covers every wizard job; it is true while any job's postpone notice
        /// is still open and is cleared when that box closes.
        /// </summary>
        private static bool _delayDialogActive;

        private bool _disposed;

        /// <summary>
        /// Becomes the GuiOperation start handler in Execute, so it runs when the operation
        /// controller starts the operation.
        /// </summary>
        protected abstract bool Start();

        protected abstract bool ControlWorkflow();

        /// <summary>
        /// Passed to the name step view model as its result callback, together with the name the
        /// user entered.
        /// </summary>
        protected abstract void PeripheralWizardNameStepOnResult(PeripheralWizardResult result, string name);

        /// <summary>
        /// Passed to the success step view model as its result callback.
        /// </summary>
        protected abstract void PeripheralWizardSuccessStepOnResult(PeripheralWizardResult result);

        /// <summary>
        /// The serial number is stored exactly as given, while the other three arguments throw if
        /// null; the remaining services come from the service locator.
        /// </summary>
        protected PeripheralWizardUiJob(string peripheralSerialNumber, INavigationRoot navigationRoot, IUiJobDisplayConditions uiJobConditions, IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
        {
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
            _uiJobDisplayConditions = ParameterHelper.ThrowIfNull(uiJobConditions, "uiJobDisplayConditions");
            _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");

            // The list is evaluated by All, which stops at the first predicate that returns true,
            // so later entries are not queried once an earlier one blocks.
            _conditions = new List<Func<bool>>
            {
                _uiJobDisplayConditions.IsLoggedOutAndNotBlocked,
                _uiJobDisplayConditions.IsRoutineTestExecuting,
                _uiJobDisplayConditions.IsRoutineTestSettingsShown,
                _uiJobDisplayConditions.IsAdjustmentExecuting,
                _uiJobDisplayConditions.IsAdjustmentSettingsShown,
                _uiJobDisplayConditions.IsLevelingAidShown,
                _uiJobDisplayConditions.IsMethodSettingsShown,
                IsSystemSettingsShownButNotAddDevicePopup,
                _uiJobDisplayConditions.IsUserManagementShown,
                _uiJobDisplayConditions.IsAnySystemMessageShown,
                IsDialogShownExceptAddDevicePopup,
                _uiJobDisplayConditions.IsImportExportWizardShown,
                IsSampleChangerWorkflowProcessing,
                IsWeighingItemWorkflowProcessing
            };

            PeripheralSerialNumber = peripheralSerialNumber;

            _application = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
            _peripheralManagementService = ServiceLocator.Default.GetInstance<IPeripheralManagementService>();
            _peripheralSettingsGuiService = ServiceLocator.Default.GetInstance<IPeripheralSettingsGuiService>();

            // The operation runs on the worker registered as "GuiWorker", and every cancel request
            // for it is routed to CancelGuiOperationHandler.
            _guiOperation = new GuiOperation(ServiceLocator.Default.GetInstance<ISyncWorker>("GuiWorker"), CancelGuiOperationHandler);

            PeripheralGuiService = ServiceLocator.Default.GetInstance<IPeripheralGuiService>();

            _licenseService = ServiceLocator.Default.GetInstance<ILicenseService>();
        }

        protected INavigationRoot NavigationRoot
        {
            get
            {
                return _navigationRoot;
            }
        }

        protected IPeripheralGuiService PeripheralGuiService
        {
            get;
            private set;
        }

        /// <summary>
        /// Does nothing while the application is shutting down. Otherwise Peripheral must already
        /// be set, because it is handed straight to the settings service.
        /// </summary>
        protected void ShowPeripheral()
        {
            if (ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState == OperationState.ShutDownRunning)
            {
                return;
            }

            PeripheralSettingsGuiService.ShowPeripheral(Peripheral);
        }

        /// <summary>
        /// The public ending path for subclasses, and it always stops the GUI operation, unlike the
        /// cancel path that runs inside the operation.
        /// </summary>
        protected void Finish(JobTerminationReason reason)
        {
            Finish(true, reason);
        }

        /// <summary>
        /// Static, so a subclass can check before a job exists. Hardware error, standby or leveling
        /// refusal return false with no message. A blocked balance, active service mode or missing
        /// ConnectPeripheral permission each show their own message box, which receives
        /// finishAction. Only the first failing check shows a box.
        /// </summary>
        protected static bool CheckPreconditions(Action finishAction)
        {
            var application = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
            var operationState = application.OperationState;

            var standbyService = ServiceLocator.Default.GetInstance<IStandbyService>();
            var isStandbyActive = standbyService.IsStandbyActive;

            var levelingMonitor = ServiceLocator.Default.GetInstance<ILevelingMonitor>();

            var notAllowedToStartMethodOrTest = !levelingMonitor.MethodOrTestExecutionAllowed;

            if (operationState.IsHardwareErrorState() || isStandbyActive || notAllowedToStartMethodOrTest)
            {
                return false;
            }

            if (application.BlockState != BlockState.Unblocked)
            {
                ServiceLocator.Default.GetInstance<IPeripheralGuiService>().ShowBalanceBlockedMessageBox(finishAction);
                return false;
            }

            IServiceModeController serviceModeController;
            // The service mode controller may be unregistered; in that case the variable stays
            // null and service mode counts as inactive.
            ServiceLocator.Default.TryGetInstance(out serviceModeController);
            if (serviceModeController != null && serviceModeController.IsServiceActive)
            {
                ServiceLocator.Default.GetInstance<IPeripheralGuiService>().ShowServiceModeMessageBox(finishAction);
                return false;
            }

            if (!ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.ConnectPeripheral))
            {
                ServiceLocator.Default.GetInstance<IPeripheralGuiService>().ShowNoPermissionMessageBox(finishAction);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Selection and keyboard are hidden before the finished event fires. stopOperation is
        /// false on the cancel path, where the operation learns the outcome through its cancel
        /// callback instead of Stop.
        /// </summary>
        private void Finish(bool stopOperation, JobTerminationReason reason)
        {
            ServiceLocator.Default.GetInstance<ISelectionService>().HideSelection();
            ServiceLocator.Default.GetInstance<IKeyboardService>().HideAnyKeyboard(false);

            FireFinished(reason);

            if (stopOperation)
            {
                _guiOperation.Stop();
            }
        }

        /// <summary>
        /// A call from another thread re-queues itself on the dispatcher and returns, so the
        /// navigation and dialogs below always run on the UI thread.
        /// </summary>
        private void CancelGuiOperationHandler(Action<bool> cancelGuiOperationCallback, bool forceCancel)
        {
            Dispatcher dispatcher = Application.Current.Dispatcher;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(() =>
                {
                    CancelGuiOperationHandler(cancelGuiOperationCallback, forceCancel);
                });
                return;
            }

            // A forced cancel skips confirmation and leaves the wizard, finishes without stopping,
            // and reports true to the operation.
            if (forceCancel)
            {
                _navigationRoot.LeaveContext(ScopeKeys.PeripheralWizard);
                Finish(false, JobTerminationReason.Canceled);
                cancelGuiOperationCallback(true);
                return;
            }

            // An unforced cancel asks first. Only DestructiveAccept ends the wizard; any other
            // choice reports false, so the operation and wizard keep running.
            GlobalDialogs.AskDiscardChanges(workaction =>
            {
                if (workaction == Workaction.DestructiveAccept)
                {
                    _navigationRoot.LeaveContext(ScopeKeys.PeripheralWizard);
                    Finish(false, JobTerminationReason.Canceled);
                    cancelGuiOperationCallback(true);
                    return;
                }

                cancelGuiOperationCallback(false);
            });
        }

        /// <summary>
        /// Sealed so every wizard starts the same way. Start is not called here; the controller
        /// calls it as the start handler.
        /// </summary>
        public sealed override void Execute()
        {
            _guiOperation.StartHandler = Start;

            ServiceLocator.Default.GetInstance<IOperationControllerGuiService>().Start(_guiOperation, false);
        }

        /// <summary>
        /// For example, while a routine test is executing, IsRoutineTestExecuting returns true, All
        /// returns false and the result is false. The controller's transition state is read only
        /// after base and all predicates allow the job.
        /// </summary>
        public override bool CanExecute()
        {
            if (base.CanExecute() && _conditions.All(condition => !condition()))
            {
                return ServiceLocator.Default.GetInstance<IOperationControllerGuiService>().TransitionState == TransitionState.Idle;
            }

            return false;
        }

        /// <summary>
        /// Leaves the wizard context first, then finishes and stops the GUI operation.
        /// </summary>
        public override void Cancel()
        {
            _navigationRoot.LeaveContext(ScopeKeys.PeripheralWizard);
            Finish(true, JobTerminationReason.Canceled);
        }

        /// <summary>
        /// Called when the job cannot run now; it only shows the postpone notice and leaves the job
        /// pending.
        /// </summary>
        public override void PostponedExecution()
        {
            ShowUiJobPostponeMessage();
        }

        public event EventHandler<EventArgs> Started;

        /// <summary>
        /// Set only by FireStarted and never reset here.
        /// </summary>
        public bool IsStarted
        {
            get;
            private set;
        }

        /// <summary>
        /// Subclasses may replace the serial number, for example once the actual device is known.
        /// </summary>
        public string PeripheralSerialNumber
        {
            get;
            protected set;
        }

        protected IPeripheralManagementService PeripheralManagementService
        {
            get
            {
                return _peripheralManagementService;
            }
        }

        protected IPeripheralSettingsGuiService PeripheralSettingsGuiService
        {
            get
            {
                return _peripheralSettingsGuiService;
            }
        }

        /// <summary>
        /// Set by subclasses; ShowPeripheral and the name step helpers dereference it, so it must
        /// be assigned before they are called.
        /// </summary>
        protected IPeripheral Peripheral
        {
            get;
            set;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Firing an event")]
        protected void FireStarted()
        {
            IsStarted = true;

            var started = Started;
            if (started != null)
            {
                started(this, new EventArgs());
            }
        }

        /// <summary>
        /// If system settings are open on a context whose view model is a
        /// SystemSettingsContextViewModelBase, that view model decides whether and when
        /// startWizardAction runs, and its result is returned. During shutdown, with no active
        /// context, or with another view model type, the action runs at once.
        /// </summary>
        protected bool HandleSystemSettingsPendingChanges(Func<bool> startWizardAction)
        {
            if (ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState != OperationState.ShutDownRunning)
            {
                var activeContextKey = _navigationRoot.GetActiveContextKey(ScopeKeys.SystemSettings);
                if (activeContextKey != null)
                {
                    var systemSettingsContextViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.SystemSettings, activeContextKey) as SystemSettingsContextViewModelBase;
                    if (systemSettingsContextViewModel != null)
                    {
                        return systemSettingsContextViewModel.AddPeripheralWizardOnEntry(startWizardAction);
                    }
                }
            }

            return startWizardAction();
        }

        /// <summary>
        /// Fills the name step with the peripheral's current name, localized type and model, and
        /// the subclass callback, with cancel enabled. If the context view model has another type,
        /// nothing is shown.
        /// </summary>
        protected void ShowNameStep(bool isBackNavigatable)
        {
            var viewModel = _navigationRoot.GetContextViewModel(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardName) as PeripheralWizardNameViewModel;
            if (viewModel != null)
            {
                viewModel.Update(Peripheral.Name, GetLocalizedPeripheralType(Peripheral), GetLocalizedPeripheralModel(Peripheral), isBackNavigatable, PeripheralWizardNameStepOnResult, true);
                _navigationRoot.NavigateToContext(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardName);
            }
        }

        /// <summary>
        /// Same as ShowNameStep except that the final argument is false, so the step is shown
        /// without the cancel option.
        /// </summary>
        protected void ShowNotCancelableNameStep(bool isBackNavigatable)
        {
            var viewModel = _navigationRoot.GetContextViewModel(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardName) as PeripheralWizardNameViewModel;
            if (viewModel != null)
            {
                viewModel.Update(Peripheral.Name, GetLocalizedPeripheralType(Peripheral), GetLocalizedPeripheralModel(Peripheral), isBackNavigatable, PeripheralWizardNameStepOnResult, false);
                _navigationRoot.NavigateToContext(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardName);
            }
        }

        /// <summary>
        /// Wires the success step to the subclass callback with cancel enabled, and navigates only
        /// if the view model has the expected type.
        /// </summary>
        protected void ShowSuccessStep()
        {
            var viewModel = _navigationRoot.GetContextViewModel(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardSuccess) as PeripheralWizardSuccessViewModel;
            if (viewModel != null)
            {
                viewModel.Update(PeripheralWizardSuccessStepOnResult, true);
                _navigationRoot.NavigateToContext(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardSuccess);
            }
        }

        /// <summary>
        /// Same as ShowSuccessStep but passes false, so this step is shown without the cancel
        /// option.
        /// </summary>
        protected void ShowNotCancelableSuccessStep()
        {
            var viewModel = _navigationRoot.GetContextViewModel(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardSuccess) as PeripheralWizardSuccessViewModel;
            if (viewModel != null)
            {
                viewModel.Update(PeripheralWizardSuccessStepOnResult, false);
                _navigationRoot.NavigateToContext(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardSuccess);
            }
        }

        /// <summary>
        /// Blocks only when system settings are shown and the active dialog is neither
        /// add-peripheral popup. For example, settings shown with
        /// PopupUsbPeripheralWizardAddPeripheral active returns false, so the wizard may start from
        /// that popup.
        /// </summary>
        private bool IsSystemSettingsShownButNotAddDevicePopup()
        {
            var activeContextKey = _navigationRoot.GetActiveContextKey(ScopeKeys.Dialog);

            if (!_uiJobDisplayConditions.IsSystemSettingsShown())
            {
                return false;
            }

            return activeContextKey != ContextKeys.PopupPeripheralWizardAddPeripheral && activeContextKey != ContextKeys.PopupUsbPeripheralWizardAddPeripheral;
        }

        /// <summary>
        /// No active dialog (null) does not block, and neither do the two add-peripheral popups;
        /// any other dialog blocks.
        /// </summary>
        private bool IsDialogShownExceptAddDevicePopup()
        {
            var activeContextKey = _navigationRoot.GetActiveContextKey(ScopeKeys.Dialog);

            return activeContextKey != null && activeContextKey != ContextKeys.PopupPeripheralWizardAddPeripheral && activeContextKey != ContextKeys.PopupUsbPeripheralWizardAddPeripheral;
        }

        /// <summary>
        /// Blocks only when a sample changer workflow exists and its state reports processing; no
        /// workflow means not blocking.
        /// </summary>
        private bool IsSampleChangerWorkflowProcessing()
        {
            return _weighingTaskApplicationFacade.CurrentSampleChangerWorkflow != null && _weighingTaskApplicationFacade.CurrentSampleChangerWorkflow.WorkflowState.IsProcessing;
        }

        /// <summary>
        /// Blocks only while a current item workflow exists and is processing.
        /// </summary>
        private bool IsWeighingItemWorkflowProcessing()
        {
            return _weighingTaskApplicationFacade.CurrentItemWorkflow != null && _weighingTaskApplicationFacade.CurrentItemWorkflow.IsProcessing;
        }

        /// <summary>
        /// Shows the notice only if this instance has not shown one and no other job's notice is
        /// open. If the EULA is not agreed, it returns without setting either flag, so a later call
        /// can still show the notice.
        /// </summary>
        private void ShowUiJobPostponeMessage()
        {
            if (!_delayDialogShown && !_delayDialogActive)
            {
                if (!_licenseService.IsEulaAgreed)
                {
                    return;
                }

                // Both flags are set before the box opens; the box's close callback clears only
                // the shared flag, so this instance never shows the notice again.
                _delayDialogActive = true;
                _delayDialogShown = true;

                string text;
                // The message depends on whether a GUI user is logged in.
                if (_application.GuiUser == null)
                {
                    text = Base.Localization.LocalizationHelper.Translate("{PeripheralWizardAddDeviceOnLoginMessageBoxMessage}");
                }
                else
                {
                    text = Base.Localization.LocalizationHelper.Translate("{PeripheralWizardAddDeviceLaterMessageBoxMessage}");
                }

                var dialogService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();

                dialogService.ShowExtraSmallMessageBox(
                    Base.Localization.LocalizationHelper.Translate("{PeripheralWizardAddDeviceLaterMessageBoxTitle}"),
                    MessageBoxIcon.Information,
                    null,
                    new[] { Workaction.Close },
                    text,
                    _ =>
                    {
                        _delayDialogActive = false;
                    });
            }

            // When another job's notice is still open, this instance is marked as shown and will
            // not add its own notice later. After this instance opens a notice, the assignment
            // repeats the value set above.
            if (_delayDialogActive)
            {
                _delayDialogShown = true;
            }
        }

        private static string GetLocalizedPeripheralType(IPeripheral peripheral)
        {
            return PRIRONOR.DaVinci.BusinessLogic.Helpers.ValueTranslator.TranslateEnum(peripheral.PeripheralType);
        }

        /// <summary>
        /// Reads the model from a Printer, a barcode scanner or an RFID reader, checked in that
        /// order. Any other peripheral gives an empty string.
        /// </summary>
        private static string GetLocalizedPeripheralModel(IPeripheral peripheral)
        {
            var printer = peripheral as Printer;
            if (printer != null)
            {

                return PRIRONOR.DaVinci.BusinessLogic.Helpers.ValueTranslator.TranslateEnum(printer.Model);
            }

            var scanner = peripheral as IBarcodeScanner;
            if (scanner != null)
            {
                return PRIRONOR.DaVinci.BusinessLogic.Helpers.ValueTranslator.TranslateEnum(scanner.Model);
            }

            var rfidReader = peripheral as IRfidReaderPeripheral;
            if (rfidReader != null)
            {
                return PRIRONOR.DaVinci.BusinessLogic.Helpers.ValueTranslator.TranslateEnum(rfidReader.Model);
            }

            return string.Empty;
        }

        /// <summary>
        /// Standard dispose pattern; finalization is suppressed after Dispose(true) has run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
            }

            _disposed = true;
        }
    }
}
