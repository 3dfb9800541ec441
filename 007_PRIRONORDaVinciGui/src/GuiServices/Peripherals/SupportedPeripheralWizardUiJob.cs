using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using System;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Peripherals
{
    /// <summary>
    /// Handles the wizard for all "normal" peripherals.
    /// </summary>
    public class SupportedPeripheralWizardUiJob : SupportedPeripheralWizardUiJobBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SupportedPeripheralWizardUiJob" /> class.
        /// </summary>
        /// <param name="peripheral">The peripheral.</param>
        /// <param name="navigationRoot">The navigation root.</param>
        /// <param name="uiJobConditions">The job display conditions to check.</param>
        /// <param name="weighingTaskApplicationFacade">The method service.</param>
        public SupportedPeripheralWizardUiJob(IUsbPeripheral                       peripheral,
                                              INavigationRoot                      navigationRoot,
                                              IUiJobDisplayConditions              uiJobConditions,
                                              IWeighingTaskApplicationFacade       weighingTaskApplicationFacade) 
            : base(peripheral, navigationRoot, uiJobConditions, weighingTaskApplicationFacade)
        {
        }

        /// <summary>
        /// Implements the precondition checks before starting the wizard.
        /// </summary>
        /// <returns>true, if device can be handled. If false, the WizardInfo dialog has to be started as fallback.</returns>
        protected override bool CheckDevicePreconditions(Action failedAction)
        {
            // no specific checks
            return true;
        }

        /// <summary>
        /// Implements the handling of wizard state Confirmed
        /// </summary>
        protected override void ConfirmPeripheralWizard()
        {
            // Unlike the feeder job, nothing already registered is removed first. The precondition
            // check above always passes, so failedAction is never used and the WizardInfo fallback
            // never starts from this class. Registering before Finish and ShowPeripheral leaves
            // the device in the manager's list once the job has ended.
            PeripheralManagementService.RegisterPeripheral(Peripheral);
            Finish(JobTerminationReason.Completed);
            ShowPeripheral();
        }
    }
}
