using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Peripherals;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.Spectra.BaseFramework.Threading;
using log4net;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Peripherals
{
    /// <summary>
    /// UI jobs for updating the software of the attached peripherals.
    /// </summary>
    public class PeripheralUpdateUiJob : UiJob, IDisposable
    {
        #region private Fields
        // Logger
        private static readonly ILog Log = LogManager.GetLogger(typeof(PeripheralUpdateUiJob));

        // The peripheral manager service.
        private readonly IPeripheralManagementService _peripheralManagementService;

        // The serial number of the device.
        private readonly string _deviceSerialNumber;    // this value will be set threw the constructor

        // The message box service.
        private readonly IMessageBoxGuiService _messageBoxGuiService;

        // The permission service.
        private readonly IPermissionService _permissionService;

        // The operation controller service.
        private readonly IOperationControllerGuiService _operationControllerService;

        // The conditions for this ui job.
        private readonly List<Func<bool>> _conditions;

        // The operation.
        private GuiOperation _guiOperation;

        // Navigation root for displaying the update wizard.
        private readonly INavigationRoot _navigationRoot;

        // Indicates if the object is already disposed.
        private bool _disposed;
        #endregion

        #region Constructor
        #region PeripheralUpdateUiJob
        /// <summary>
        /// Initializes a new instance of the <see cref="PeripheralUpdateUiJob" /> class.
        /// </summary>
        /// <param name="navigationRoot">Navigation root, needed to display the peripheral update wizard.</param>
        /// <param name="uiJobConditions">The job display conditions to check.</param>
        /// <param name="deviceSerialNumber">The serial number of the device.</param>
        /// <param name="peripheralManagementService">
        /// The peripheral manager service.
        /// </param>
        /// <param name="messageBoxGuiService">
        /// The message box service.
        /// </param>
        /// <param name="permissionService">
        /// The permission service.
        /// </param>
        /// <param name="operationControllerService">
        /// The operation controller service.
        /// </param>
        /// <param name="guiWorker">
        /// The worker the GUI operation runs on.
        /// </param>
        public PeripheralUpdateUiJob(INavigationRoot          navigationRoot,
                                     IUiJobDisplayConditions  uiJobConditions,
                                     string                   deviceSerialNumber,
                                     IPeripheralManagementService peripheralManagementService,
                                     IMessageBoxGuiService           messageBoxGuiService,
                                     IPermissionService              permissionService,
                                     IOperationControllerGuiService  operationControllerService,
                                     ISyncWorker                     guiWorker)
        {
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
            // The conditions object is only read to build the check list below; it is not kept.
            ParameterHelper.ThrowIfNull(uiJobConditions, "uiJobDisplayConditions");
            // Blank serials are rejected because the serial is the only key passed to UpdateDevice
            // and FinishUpdate.
            _deviceSerialNumber = ParameterHelper.ThrowIfNullOrWhiteSpace(deviceSerialNumber, "deviceSerialNumber");
            _peripheralManagementService = ParameterHelper.ThrowIfNull(peripheralManagementService, "peripheralManagementService");
            _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, "messageBoxGuiService");
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
            _operationControllerService = ParameterHelper.ThrowIfNull(operationControllerService, "operationControllerService");

            // Get the check functions for the condition checks for this job.
            _conditions = new List<Func<bool>>
                                {            
                                   uiJobConditions.IsLoggedOutAndNotBlocked,
                                   uiJobConditions.IsRoutineTestExecuting,
                                   uiJobConditions.IsRoutineTestSettingsShown,
                                   uiJobConditions.IsAdjustmentExecuting,
                                   uiJobConditions.IsAdjustmentSettingsShown,
                                   uiJobConditions.IsLevelingAidShown,
                                   uiJobConditions.IsMethodSettingsShown,
                                   uiJobConditions.IsSystemSettingsShown, 
                                   uiJobConditions.IsUserManagementShown,
                                   uiJobConditions.IsAnySystemMessageShown,
                                   uiJobConditions.IsDialogShown,
                                   uiJobConditions.IsImportExportWizardShown,
                                   uiJobConditions.IsInStandbyMode,
                                   uiJobConditions.IsHardwareInErrorState
                               };

            // Start runs as the operation's start handler. A false return means a precondition
            // failed and a message box is already showing. Cancel requests from the operation
            // controller go to CancelGuiOperationHandler.
            _guiOperation = new GuiOperation(guiWorker, CancelGuiOperationHandler) {StartHandler = Start};
        }

        #endregion
        #endregion

        #region Public Events
        /// <summary>
        /// Occurs when the  ui job is started.
        /// This event can be called from a non ui-thread.
        /// Add an event handler with the GuiInvoker to execute it 
        /// in the GUI context.
        /// </summary>
        /// <seealso cref="GuiInvoker"/>
        public event EventHandler<EventArgs> Started;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the serial number of device that shall be updated.
        /// </summary>
        /// <value>
        /// The device serial number.
        /// </value>
        public string DeviceSerialNumber
        {
            get { return _deviceSerialNumber; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns a value indicating whether the UI-Job can be executed or not.
        /// </summary>
        /// <returns>
        /// <c>true</c> this UI-Job can be executed in the current state.
        /// <c>false</c> this UI-Job can not be executed, the method <see cref="UiJob.Execute"/> will never be called .
        /// </returns>
        public override bool CanExecute()
        {
            // Each entry names a state that blocks the update, and the job may run only when none
            // of them holds. base.CanExecute is evaluated first, so a false there skips every
            // check, and All stops at the first true entry.
            bool result = base.CanExecute() && _conditions.All(condition => !condition());
            return result;
        }

        /// <summary>
        /// Executes this UI-Job in the GUI context.
        /// </summary>
        public override void Execute()
        {
            // The actual work happens in Start, which is called through the operation's
            // StartHandler.
            _operationControllerService.Start(_guiOperation, false);
        }

        /// <summary>
        /// Tries to cancel this UI-Job in the GUI context, if currently executing.
        /// </summary>
        public override void Cancel()
        {
            // The job ends only through the wizard's callbacks or a failed precondition, never
            // from here.
            throw new InvalidOperationException("The update job cannot be canceled.");
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Started is raised only after both preconditions pass and before the wizard opens. On
        /// failure, FinishJob runs later, when the user closes the message box.
        /// </summary>
        private bool Start()
        {
            if (!CheckPreconditions())
            {
                return false;
            }
            FireStarted();
            ShowUpdateWizard();
            return true;
        }

        private void FireStarted()
        {
            // Copying the delegate first stops a handler removed on another thread, between the
            // null check and the call, from causing a NullReferenceException.
            EventHandler<EventArgs> locHandler = Started;
            if (locHandler != null)
            {
                locHandler(this, new EventArgs());
            }
        }

        private void ShowUpdateWizard()
        {
            // The wizard is configured before navigating so it appears with the serial and
            // callbacks already set. If the overlay context yields no
            // PeripheralUpdateWizardViewModel, nothing is shown.
            var peripheralUpdateWizardViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.Overlay, ContextKeys.PeripheralUpdateWizard) as PeripheralUpdateWizardViewModel;
            if (peripheralUpdateWizardViewModel != null)
            {
                // configure the wizard and start it
                peripheralUpdateWizardViewModel.Update(_deviceSerialNumber,
                                                       CancelUpdate,
                                                       StartUpdate,
                                                       FinishUpdate);
                _navigationRoot.NavigateToContext(ScopeKeys.Overlay, ContextKeys.PeripheralUpdateWizard);
            }
        }

        /// <summary>
        /// Starts the update, the update wizard has prepared.
        /// </summary>
        private void StartUpdate()
        {
            try
            {
                // Only a NullReferenceException ends the job with Error here. Any other exception
                // from UpdateDevice reaches the caller unchanged.
                _peripheralManagementService.UpdateDevice(_deviceSerialNumber);
            }
            catch (NullReferenceException nullException)
            {
                Log.ErrorFormat("Starting update of device with serial number {0} failed. Exception: {1}",
                                _deviceSerialNumber, nullException);
                FinishJob(JobTerminationReason.Error);
            }
        }

        private void FinishUpdate()
        {
            // Only ErrorWhileUpdating and Success are accepted as end states. Calling this in any
            // other state throws and leaves the job running.
            switch (_peripheralManagementService.UpdateProcessState)
            {
                case SoftwareUpdateProcessStatus.Failed:
                    FinishJob(JobTerminationReason.Error);
                    break;
                case SoftwareUpdateProcessStatus.Succeeded:
                    FinishJob(JobTerminationReason.Completed);
                    break;
                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "Finish update should not be called is this state {0}", 
                        _peripheralManagementService.UpdateProcessState));
            }
        }

        private void CancelUpdate()
        {
            FinishJob(JobTerminationReason.Canceled);
        }

        /// <summary>
        /// Checks all precondition for the update process.
        /// </summary>
        /// <returns>Returns <see langword="true"/> if all precondition are met, else <see langword="false"/>.</returns>
        private bool CheckPreconditions()
        {
            // not update it the service active
            if (IsServiceActive())
            {
                // Service mode is checked before permission, so when both fail only the
                // service-mode message appears. Either way the job stays open until the user
                // closes the box, whose close action ends it with CompletionConditionsNotMet.
                string message = LocalizationHelper.Translate("{PeripheralUpdateServiceModeActiveMessageBoxMessage}");
                ShowPrecondiotionMessageBox(() => FinishJob(JobTerminationReason.CompletionConditionsNotMet), message);
                return false;
            }

            // not update it the user has now permission
            if (!_permissionService.IsPermitted(Operation.ManageDevices))
            {
                string message = LocalizationHelper.Translate("{PeripheralUpdateNoPermissioneMessageBoxMessage}");
                ShowPrecondiotionMessageBox(() => FinishJob(JobTerminationReason.CompletionConditionsNotMet), message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The box offers only Close, and closeAction runs for whatever workaction is reported. A
        /// null closeAction just closes the box.
        /// </summary>
        private void ShowPrecondiotionMessageBox(Action closeAction, string message)
        {
            _messageBoxGuiService.ShowExtraSmallMessageBox(
                                    LocalizationHelper.Translate("{PeripheralUpdatePreconditionFailedMessageBoxTitle}"),
                                    MessageBoxIcon.Information,
                                    null,
                                    new [] { Workaction.Close },
                                    message,
                                    workaction => 
                                    {
                                        if (closeAction != null)
                                        {
                                            closeAction();
                                        }
                                    }
                                  );
        }

        private void FinishJob(JobTerminationReason reason)
        {
            // Every end path calls this: wizard cancel, error, success and unmet preconditions.
            // The GUI operation stops and listeners hear the reason before the peripheral manager
            // is told the update for this serial is over.
            _guiOperation.Stop();
            FireFinished(reason);
            _peripheralManagementService.FinishUpdate(_deviceSerialNumber);
        }
        #endregion

        #region CancelGuiOperationHandler Method

        /// <summary>
        /// Can be used to cancel the <see cref="PeripheralUpdateUiJob"/>.
        /// </summary>
        /// <param name="cancelGuiOperationCallback">The callback the control returns to if it completes or it can't be canceled.</param>
        /// <param name="forceCancel">Set this parameter <c>True</c> if the operation have to be forced to close the GUI. Otherwise set it to <c>False</c>.</param>
        private void CancelGuiOperationHandler(Action<bool> cancelGuiOperationCallback, bool forceCancel)
        {
            // The handler can be called off the UI thread. In that case it re-posts itself to the
            // dispatcher and returns, so the callback always runs on the UI thread.
            var dispatcher = Application.Current.Dispatcher;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(() => CancelGuiOperationHandler(cancelGuiOperationCallback, forceCancel));
                return;
            }

            // This reports false for every request, forceCancel included, so the controller can
            // never cancel an update in progress.
            cancelGuiOperationCallback(false);
        }

        #endregion

        #region Implementation of IDisposable
        /// <summary>
        /// Dispose after usage and stop the <see cref="IGuiOperation"/> before disposing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Dispose after usage and stop the <see cref="IGuiOperation"/> before disposing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing more: the operation is stopped once and the field cleared.
            // _disposed is set even when disposing is false.
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_guiOperation != null)
                    {
                        _guiOperation.Stop();
                        _guiOperation = null;
                    }
                }
                
            }
            _disposed = true;
        }
        #endregion
    }

}
