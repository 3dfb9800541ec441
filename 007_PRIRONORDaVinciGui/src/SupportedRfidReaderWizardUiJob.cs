using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.RfidReader;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>   
    /// Job to handle the flow of installing and configuring a device.
    /// </summary>
    public class SupportedRfidReaderWizardUiJob : SupportedPeripheralWizardUiJobBase
    {
        /// <summary>
        /// defines the constructor for the peripheral ui wizard job.
        /// </summary>
        /// <param name="peripheral">the peripheral which should be configurated</param>
        /// <param name="navigationRoot">the navigation root navigator</param>
        /// <param name="uiJobConditions">ui job display conditions which depicts under what circumstances task confirmation recipes are relevant, e.g. ScreenSaver.</param>
        /// <param name="weighingTaskApplicationFacade">the weighing task application facade</param> 
        public SupportedRfidReaderWizardUiJob(IUsbPeripheral peripheral, INavigationRoot navigationRoot, IUiJobDisplayConditions uiJobConditions, IWeighingTaskApplicationFacade weighingTaskApplicationFacade) : base(peripheral, navigationRoot, uiJobConditions, weighingTaskApplicationFacade)
        {
        }

        /// <summary>
        /// Checks the device precondition.
        /// RfidReader only supported on Xqr - on Xsr a not supported message is shown and false is returned
        /// </summary>
        /// <param name="failedAction">action if check of device precondition fails</param>
        /// <returns>true if the precondition has been met</returns>
        protected override bool CheckDevicePreconditions(System.Action failedAction)
        {
            // Only RFID readers are checked here; any other peripheral type passes and the method
            // returns true.
            var rfidReaderPeripheral = Peripheral as IRfidReaderPeripheral;
            if (rfidReaderPeripheral != null)
            {
                if(TypeDataSettings.IsXsrTerminal)
                {
                    PeripheralGuiService.ShowRfidReaderNotSupportedForXsrMessageBox(failedAction);
                    return false;
                }
                // Only an attached RFID reader blocks the wizard. A registered but detached reader
                // passes this check and is replaced in ConfirmPeripheralWizard.
                var activeRfidReaderPeripheral = PeripheralManagementService.Peripherals.FirstOrDefault(p => p.PeripheralType == PeripheralType.RfidReader && p.IsAttached);
                if (activeRfidReaderPeripheral != null)
                {
                    var peripheralGuiService = ServiceLocator.Default.GetInstance<IPeripheralGuiService>();
                    // The wizard stops here and failedAction is handed to the message box.
                    peripheralGuiService.ShowAnotherActiveDeviceConnectedMessageBox(failedAction, rfidReaderPeripheral.Name, rfidReaderPeripheral.PeripheralType);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Confirm peripheral wizard and registers new rfid reader peripheral.
        /// </summary>
        protected override void ConfirmPeripheralWizard()
        {
            // Unlike the precondition check, this matches any registered RFID reader, attached or
            // not, so at most one RFID reader stays registered after the swap.
            var currentActiveRfidReader = PeripheralManagementService.Peripherals.FirstOrDefault(p => p.PeripheralType == PeripheralType.RfidReader);
            if (currentActiveRfidReader != null)
            {
                // The old reader is unregistered before the new one is registered, so the two are
                // never registered at the same time.
                PeripheralManagementService.UnregisterPeripheral(currentActiveRfidReader);
            }
            PeripheralManagementService.RegisterPeripheral(Peripheral);
            this.Finish(JobTerminationReason.Completed);
            this.ShowPeripheral();
        }
    }
}
