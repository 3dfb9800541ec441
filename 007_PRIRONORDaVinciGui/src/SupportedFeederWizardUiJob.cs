using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Feeder;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Gui.GuiServices.Peripherals;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using System;
using System.Linq;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Handles the wizard for Feeders (either auto feeders or "normal" devices, e.g. "Destiller").
    /// </summary>
    public class SupportedFeederWizardUiJob : SupportedPeripheralWizardUiJobBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SupportedFeederWizardUiJob" /> class.
        /// </summary>
        /// <param name="peripheral">The peripheral.</param>
        /// <param name="navigationRoot">The navigation root.</param>
        /// <param name="uiJobConditions">The job display conditions to check.</param>
        /// <param name="weighingTaskApplicationFacade">The method service.</param>
        public SupportedFeederWizardUiJob(IUsbPeripheral                      peripheral,
                                          INavigationRoot                     navigationRoot,
                                          IUiJobDisplayConditions             uiJobConditions,
                                          IWeighingTaskApplicationFacade      weighingTaskApplicationFacade) 
            : base(peripheral, navigationRoot, uiJobConditions, weighingTaskApplicationFacade)
        {
        }

        /// <summary>
        /// Implements the precondition checks before starting the wizard.
        /// </summary>
        /// <returns>true, if device can be handled. If false, the WizardInfo dialog has to be started as fallback.</returns>
        protected override bool CheckDevicePreconditions(Action failedAction)
        {
            // Peripherals that are not IFeeder skip both checks and are always accepted.
            var feeder = Peripheral as IFeeder;
            if (feeder != null)
            {
                // automatic feeders are not supported on this terminal type
                if (TypeDataSettings.IsXsrTerminal)
                {
                    // inform to user that it is not possible to add another device
                    var peripheralGuiService = ServiceLocator.Default.GetInstance<IPeripheralGuiService>();      
                    // This refusal covers every IFeeder, not only AutomaticFeeder types.
                    // failedAction is handed to the message box so the caller's fallback runs when
                    // it closes.
                    peripheralGuiService.ShowAutomaticFeederNotSupportedMessageBox(failedAction);
                    return false;
                }

                // check if there is already an active feeder, inform user and abort
                IPeripheral activeFeeder = PeripheralManagementService.Peripherals.FirstOrDefault(p => p.PeripheralType == PeripheralType.AutomaticFeeder && p.IsAttached);
                // Only attached automatic feeders count here, which keeps at most one active at a
                // time.
                if (activeFeeder != null)
                {
                    // inform to user that another automatic feeder is already connected and abort
                    var peripheralGuiService = ServiceLocator.Default.GetInstance<IPeripheralGuiService>();
                    peripheralGuiService.ShowAnotherActiveDeviceConnectedMessageBox(failedAction, feeder.Name, feeder.PeripheralType);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Implements the handling of wizard state Confirmed
        /// </summary>
        protected override void ConfirmPeripheralWizard()
        {
            var feeder = Peripheral as IFeeder;
            if (feeder != null)
            {
                // get handled deviceAutoFeeder       
                IPeripheral deviceAutoFeeder = PeripheralManagementService.Peripherals.FirstOrDefault(p => p.PeripheralType == PeripheralType.AutomaticFeeder);
                // Unlike the check above, this match ignores IsAttached, so a registered but
                // detached automatic feeder is replaced by the new one. Only the first match is
                // removed.
                if (deviceAutoFeeder != null)
                {
                    // "unregister" the auto feeder if it is already part of the list
                    PeripheralManagementService.UnregisterPeripheral(deviceAutoFeeder);
                }
            }
            // Registration comes before Finish and ShowPeripheral, so the job ends with the device
            // already in the manager's list.
            PeripheralManagementService.RegisterPeripheral(Peripheral);
            Finish(JobTerminationReason.Completed);
            ShowPeripheral();
        }
    }
}
