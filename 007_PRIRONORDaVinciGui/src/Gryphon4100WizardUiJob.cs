using System;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.LabXContracts;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Drives a handheld scanner setup wizard through the steps precondition check, configuration
    /// barcode scan, name entry and success confirmation. Each step's result handler sets
    /// _currentStep and re-enters ControlWorkflow.
    /// </summary>
    public class Gryphon4100WizardUiJob : PeripheralWizardUiJob
    {
        /// <summary>
        /// The step that ControlWorkflow shows next. Reattached also reads it, to react only while
        /// the barcode step is current.
        /// </summary>
        private Gryphon4100WizardStep _currentStep;

        /// <summary>
        /// Passed to the barcode view model when the barcode step is shown.
        /// </summary>
        private bool _isCancelingPossible;

        /// <summary>
        /// Initializes a new instance of the <see cref="Gryphon4100WizardUiJob"/> class.
        /// Create instance.
        /// </summary>
        /// <param name="navigationRoot">A reference to the navigation service.</param>
        /// <param name="peripheral">The peripheral to configure.</param>
        /// <param name="uiJobConditions">The UI-Job conditions.</param>
        public Gryphon4100WizardUiJob(INavigationRoot navigationRoot, IUsbPeripheral peripheral, IUiJobDisplayConditions uiJobConditions, IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
            : this(navigationRoot, peripheral, false, uiJobConditions, weighingTaskApplicationFacade)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Gryphon4100WizardUiJob"/> class.
        /// Create instance.
        /// </summary>
        /// <param name="navigationRoot">A reference to the navigation service.</param>
        /// <param name="peripheral">The peripheral to configure.</param>
        /// <param name="isCancelingPossible">decides whether cancel button is visible or not.</param>
        /// <param name="uiJobConditions">The UI-Job conditions.</param>
        public Gryphon4100WizardUiJob(INavigationRoot navigationRoot, IUsbPeripheral peripheral, bool isCancelingPossible, IUiJobDisplayConditions uiJobConditions, IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
            : base(null, navigationRoot, uiJobConditions, weighingTaskApplicationFacade)
        {
            this.Peripheral = peripheral;

            // Peripheral may be null here. The barcode step and its cancel path check for that,
            // and the serial number is then left unset.
            if (this.Peripheral != null)
            {
                this.PeripheralSerialNumber = peripheral.SerialNumber;
            }

            this._isCancelingPossible = isCancelingPossible;
        }

        #region Public and Protected Methods

        /// <summary>
        /// Starts the ui job.
        /// </summary>
        /// <returns>
        /// returns true, if the ui job has been started.
        /// </returns>
        protected override bool Start()
        {
            // The start is signalled before pending system settings changes are handled, so the
            // job counts as started even if that handling stops the wizard.
            this.FireStarted();

            return this.HandleSystemSettingsPendingChanges(
                () =>
                    {
                        // Every run begins at the precondition check, whatever step an earlier run
                        // reached.
                        this._currentStep = Gryphon4100WizardStep.PreconditionCheck;
                        this.ControlWorkflow();

                        return true;
                    });   
        }
        
        /// <summary>
        /// Controls the wizard workflow.
        /// </summary>
        /// <returns>
        /// true, if the wizard steps is ok.
        /// </returns>
        protected override bool ControlWorkflow()
        {
            // Controls the workflow
            switch (this._currentStep)
            {
                case Gryphon4100WizardStep.PreconditionCheck:
                    this.CheckPreconditions();
                    break;

                case Gryphon4100WizardStep.ScanConfigurationBarcode:
                    this.ShowScanConfigurationBarcode();
                    break;

                case Gryphon4100WizardStep.PeripheralName:
                    this.ShowNotCancelableNameStep(true);
                    break;

                case Gryphon4100WizardStep.SuccesssPopup:
                    this.ShowNotCancelableSuccessStep();
                    break;
            }

            // Always true. Each step reports its outcome through its own result callback, not
            // through this return value.
            return true;
        }

        /// <summary>
        /// Checks the preconditions of the wizard.
        /// </summary>
        private void CheckPreconditions()
        {
            // On failure the callback finishes the job as CompletionConditionsNotMet. The early
            // return then keeps the wizard from moving on to the barcode step.
            if (!CheckPreconditions(() => Finish(JobTerminationReason.CompletionConditionsNotMet)))
            {
                return;
            }

            this._currentStep = Gryphon4100WizardStep.ScanConfigurationBarcode;
            this.ControlWorkflow();
        }

        /// <summary>
        /// Shows the scan configuration barcode step.
        /// </summary>
        protected void ShowScanConfigurationBarcode()
        {
            var viewModelBarcode = this.NavigationRoot.GetContextViewModel(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardGryphon4100Barcode) as PeripheralWizardGryphon4100BarcodeViewModel;

            // If the view model is not of the expected type, nothing is shown and the wizard stays
            // on this step.
            if (viewModelBarcode != null)
            {
                // The last argument tells the view whether a peripheral is already attached.
                viewModelBarcode.Update(this.PeripheralWizardScanConfigurationBarcodeOnResult, this._isCancelingPossible, this.Peripheral != null);
                this.NavigationRoot.NavigateToContext(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardGryphon4100Barcode);
            }
        }

        /// <summary>
        /// Peripheral Wizard Scan Configuration Barcode on result.
        /// </summary>
        /// <param name="result"> The result. </param>
        private void PeripheralWizardScanConfigurationBarcodeOnResult(PeripheralWizardResult result)
        {
            switch (result)
            {
                case PeripheralWizardResult.Cancel:
                    // The barcode step can be reached with no peripheral, so Disconnect is only
                    // called when one exists.
                    if (this.Peripheral != null)
                    {
                        this.Peripheral.Disconnect();
                    }

                    this.Finish(JobTerminationReason.Canceled);
                    break;

                case PeripheralWizardResult.Next:
                    this._currentStep = Gryphon4100WizardStep.PeripheralName;
                    this.ControlWorkflow();
                    break;

                // Back shares the default branch. There is no earlier step to return to, so it
                // ends the job with Error and throws.
                case PeripheralWizardResult.Back:

                default:
                    // The job is finished before the throw so it does not stay open after the
                    // exception.
                    this.Finish(JobTerminationReason.Error);
                    throw new InvalidOperationException("Unsupported peripheral wizard result: " + result);
            }
        }

        /// <summary>
        /// Results of name step.
        /// </summary>
        /// <param name="result">An instance of <see cref="PeripheralWizardResult"/> describing the result of the ui action.</param>
        /// <param name="name">The name chosen in the view.</param>
        protected override void PeripheralWizardNameStepOnResult(PeripheralWizardResult result, string name)
        {
            switch (result)
            {
                case PeripheralWizardResult.Cancel:
                    // From this step on, Peripheral is used without a null check.
                    this.Peripheral.Disconnect();
                    this.Finish(JobTerminationReason.Canceled);
                    break;

                case PeripheralWizardResult.Back:
                    this._currentStep = Gryphon4100WizardStep.ScanConfigurationBarcode; 
                    this.ControlWorkflow();
                    break;

                case PeripheralWizardResult.Next:
                    // The name is stored on the peripheral now. It is only registered once the
                    // success step is confirmed.
                    this.Peripheral.Name = name;

                    this._currentStep = Gryphon4100WizardStep.SuccesssPopup; 
                    this.ControlWorkflow();
                    break;

                default:
                    this.Finish(JobTerminationReason.Error);
                    throw new InvalidOperationException("Unsupported peripheral wizard result: " + result);
            }
        }

        /// <summary>
        /// Results of success step.
        /// </summary>
        /// <param name="result">An instance of <see cref="PeripheralWizardResult"/> describing the result of the ui action.</param>
        protected override void PeripheralWizardSuccessStepOnResult(PeripheralWizardResult result)
        {
            switch (result)
            {
                case PeripheralWizardResult.Cancel:
                    this.Peripheral.Disconnect();
                    this.Finish(JobTerminationReason.Canceled);
                    break;

                case PeripheralWizardResult.Back:
                    this._currentStep = Gryphon4100WizardStep.PeripheralName;
                    this.ControlWorkflow();
                    break;

                case PeripheralWizardResult.Confirm:
                    // Registration comes before Finish, so a peripheral is registered only on
                    // Confirm. Cancel never registers it.
                    this.PeripheralManagementService.RegisterPeripheral(this.Peripheral);
                    this.Finish(JobTerminationReason.Completed);                    
                    // The peripheral is shown only after the job has completed.
                    this.ShowPeripheral();
                    break;

                default:
                    this.Finish(JobTerminationReason.Error);
                    throw new InvalidOperationException("Unsupported peripheral wizard result: " + result);
            }
        }

        /// <summary>
        /// Reattach of the same instrument which wizard was started with
        /// </summary>
        /// <param name="peripheral">
        /// The peripheral which gets reattached
        /// </param>
        public void Reattached(IUsbPeripheral peripheral)
        {
            // A reattach is ignored at every step except the barcode scan. At later steps the job
            // keeps the peripheral it already holds.
            if (this._currentStep == Gryphon4100WizardStep.ScanConfigurationBarcode)
            {
                this.Peripheral = peripheral;
                // The serial number is refreshed together with the peripheral so that both
                // describe the reattached device.
                this.PeripheralSerialNumber = peripheral.SerialNumber;

                var viewModelBarcode = this.NavigationRoot.GetContextViewModel(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardGryphon4100Barcode) as PeripheralWizardGryphon4100BarcodeViewModel;

                if (viewModelBarcode != null)
                {
                    viewModelBarcode.Reattached();
                }
            }        
        }

        #endregion
    }
}
