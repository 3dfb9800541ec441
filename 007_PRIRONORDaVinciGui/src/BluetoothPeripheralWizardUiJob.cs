/*
 * Runs a wizard that adds a Bluetooth printer as a peripheral, tracking its position in
 * _currentStep. ControlWorkflow shows the current step, mostly through a
 * BluetoothPeripheralWizardUiJobSteps helper, which reports the next step back through
 * OnWizardStepFinished; finish steps end the job with a termination reason, and any other step is
 * made current and shown. The name and confirmation screens come from the base class and return
 * through the two overridden result handlers. The printer peripheral is built on reaching the name
 * step, disposed when going back from it, and registered and reconnected only on confirmation.
 */
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class BluetoothPeripheralWizardUiJob : PeripheralWizardUiJob
    {
        /// <summary>
        /// Values before the four Finish values are screens that ControlWorkflow shows; the Finish
        /// values match no case there and are turned into termination reasons only by
        /// OnWizardStepFinished.
        /// </summary>
        internal enum WizardStep
        {
            PreconditionCheck,
            ScanForBluetoothDevices,
            SelectBluetoothDevice,
            AuthenticationSetup,
            DetectPrinterModel,
            UserManuallyProvidesPrinterModel,
            SelectPrinterName,
            ConfirmAddingPrinter,
            FinishWithCanceled,
            FinishWithBluetoothUnplugged,
            FinishWithError,
            FinishCompletionConditionsNotMet
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof (BluetoothPeripheralWizardUiJob));

        /// <summary>
        /// Each place that changes this calls ControlWorkflow right after, so the screen shown
        /// always follows the stored step.
        /// </summary>
        private WizardStep _currentStep;

        /// <summary>
        /// Given the printer's Reconnect call on confirmation instead of calling it directly.
        /// </summary>
        private readonly IWorker _blockableBusinessWorker;

        /// <summary>
        /// Assigned only inside Start's callback, so it can still be null when Dispose runs.
        /// </summary>
        private BluetoothPeripheralWizardUiJobSteps _steps;

        private bool _disposed;

        public BluetoothPeripheralWizardUiJob(INavigationRoot navigationRoot, IWorker blockableBusinessWorker,
            IUiJobDisplayConditions uiJobConditions, IWeighingTaskApplicationFacade weighingTaskApplicationFacade) :
            base(null, navigationRoot, uiJobConditions, weighingTaskApplicationFacade)
        {
            _blockableBusinessWorker = ParameterHelper.ThrowIfNull(blockableBusinessWorker, "blockableBusinessWorker");
        }

        protected override bool Start()
        {
            FireStarted();
            // The step setup runs only inside the callback handed to
            // HandleSystemSettingsPendingChanges, which decides whether it runs; its return value
            // becomes Start's result.
            return HandleSystemSettingsPendingChanges(() =>
            {
                _currentStep = WizardStep.PreconditionCheck;
                // Each start builds a new helper wired to OnWizardStepFinished, so every step
                // screen reports its successor back to this job.
                _steps = new BluetoothPeripheralWizardUiJobSteps(OnWizardStepFinished, NavigationRoot);
                ControlWorkflow();
                return true;
            });
        }

        /// <summary>
        /// Bluetooth unplugged and error both end with Error. Any non-finish step becomes current
        /// and is shown at once, so the wizard moves forward by this callback and ControlWorkflow
        /// calling each other.
        /// </summary>
        private void OnWizardStepFinished(WizardStep nextStep)
        {
            switch (nextStep)
            {
                case WizardStep.FinishWithCanceled:
                    Finish(JobTerminationReason.Canceled);
                    return;
                case WizardStep.FinishCompletionConditionsNotMet:
                    Finish(JobTerminationReason.CompletionConditionsNotMet);
                    return;
                case WizardStep.FinishWithBluetoothUnplugged:
                case WizardStep.FinishWithError:
                    Finish(JobTerminationReason.Error);
                    return;
                default:
                    _currentStep = nextStep;
                    ControlWorkflow();
                    break;
            }
        }

        protected override bool ControlWorkflow()
        {
            switch (_currentStep)
            {
                case WizardStep.PreconditionCheck:
                    CheckPreconditions();
                    break;
                case WizardStep.ScanForBluetoothDevices:
                    _steps.ShowScanForDevicesStep();
                    break;
                case WizardStep.SelectBluetoothDevice:
                    _steps.ShowSelectDeviceStep();
                    break;
                case WizardStep.AuthenticationSetup:
                    _steps.ShowAuthenticationSetupStep();
                    break;
                case WizardStep.DetectPrinterModel:
                    _steps.ShowDetectModelStep();
                    break;
                case WizardStep.UserManuallyProvidesPrinterModel:
                    _steps.ShowUserManuallyProvidesModelStep();
                    break;
                case WizardStep.SelectPrinterName:
                    // Builds the peripheral only if none exists, so coming Back from the confirm
                    // screen keeps the same printer and its chosen name.
                    CreatePrinterPeripheral();
                    ShowNameStep(true);
                    break;
                case WizardStep.ConfirmAddingPrinter:
                    ShowSuccessStep();
                    break;
            }
            return true;
        }

        private void CreatePrinterPeripheral()
        {
            if (Peripheral == null)
            {
                // Uses the device and model the helper holds when the name step is first reached;
                // a unique name is generated before the user edits it.
                Peripheral = Printer.CreateBluetoothPrinter(_steps.SelectedDevice, _steps.DetectedModel);
                PeripheralManagementService.GenerateUniqueName(Peripheral);
            }
        }

        private void CheckPreconditions()
        {
            // The delegate passed here ends the job with CompletionConditionsNotMet; on false this
            // method stops without moving to scanning.
            if (!PeripheralWizardUiJob.CheckPreconditions(delegate { Finish(JobTerminationReason.CompletionConditionsNotMet); }))
            {
                return;
            }
            _currentStep = WizardStep.ScanForBluetoothDevices;
            ControlWorkflow();
        }

        protected override void PeripheralWizardNameStepOnResult(PeripheralWizardResult result, string name)
        {
            switch (result)
            {
                case PeripheralWizardResult.Next:
                    Peripheral.Name = name;

                    _currentStep = WizardStep.ConfirmAddingPrinter;
                    ControlWorkflow();
                    break;
                case PeripheralWizardResult.Back:
                    // The peripheral is dropped so that reaching the name step again rebuilds it
                    // from the model picked after going back.
                    DisposePeripheral();
                    
                    // Back skips past the name step to model detection, not to device selection.
                    _currentStep = WizardStep.DetectPrinterModel;
                    ControlWorkflow();
                    break;
                case PeripheralWizardResult.Cancel:
                    Finish(JobTerminationReason.Canceled);
                    break;
                default:
                    Log.ErrorFormat("Unexpected result of the Bluetooth printer name selection dialog: {0}", result);
                    Finish(JobTerminationReason.Error);
                    return;
            }
        }

        private void DisposePeripheral()
        {
            if (Peripheral != null)
            {
                Peripheral.Dispose();
                if (Peripheral != null)
                {
                    Peripheral = null;
                }
            }
        }

        protected override void PeripheralWizardSuccessStepOnResult(PeripheralWizardResult result)
        {
            switch (result)
            {
                case PeripheralWizardResult.Confirm:
                    // Registration happens before the reconnect is queued and before the job
                    // finishes. The lambda reads the Peripheral property when the worker runs it,
                    // not at this point.
                    PeripheralManagementService.RegisterPeripheral(Peripheral);
                    _blockableBusinessWorker.DoTask(() => Peripheral.Reconnect());
                    Finish(JobTerminationReason.Completed);
                    ShowPeripheral();
                    break;
                case PeripheralWizardResult.Back:
                    // The peripheral is not disposed here, so the name step shows it again with
                    // its current name.
                    _currentStep = WizardStep.SelectPrinterName;
                    ControlWorkflow();
                    break;
                case PeripheralWizardResult.Cancel:
                    Finish(JobTerminationReason.Canceled);
                    break;
                default:
                    Log.ErrorFormat("Unexpected result of the Bluetooth confirm dialog: {0}", result);
                    Finish(JobTerminationReason.Error);
                    return;
            }
        }


        protected override void Dispose(bool disposing)
        {
            // _disposed makes repeat calls do nothing; the helper is disposed only if Start got
            // far enough to create it.
            if (disposing && !_disposed)
            {
                _disposed = true;
                if (_steps != null)
                {
                    _steps.Dispose();
                }
                base.Dispose(disposing);
            }
        }
    }
}
