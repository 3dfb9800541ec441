//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using PRIRONOR.DaVinci.Gui.GuiServices.MessageBoxGuiService;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Specifies all steps of the <see cref="IFtdiPeripheralWizardViewModel">FtdiPeripheralWizard</see>.
    /// </summary>
    internal enum FtdiPeripheralWizardStep
    {
        /// <summary>
        /// Integrity/Availability check 
        /// </summary>
        PreconditionCheck,
        /// <summary>
        /// Step in which the USB connection is selected.
        /// </summary>
        UsbConnectionSelection,
        /// <summary>
        /// Step in which the USB host printer model is selected.
        /// </summary>
        UsbHostPrinterModelSelection,
        /// <summary>
        /// Step in which the given USB to serial peripheral type is selected.
        /// </summary>
        UsbRs232PeripheralTypeSelection,
        /// <summary>
        /// Step in which the connection settings are selected.
        /// </summary>
        ConnectionSettings,
        /// <summary>
        /// Name of the peripheral.
        /// </summary>
        PeripheralName,
        /// <summary>
        /// Step after a successful adding of the peripheral.
        /// </summary>
        SuccesssPopup
    }
}
