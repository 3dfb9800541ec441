//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using PRIRONOR.DaVinci.Gui.GuiServices.MessageBoxGuiService;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Specifies all steps of the <see cref="IGryphon4100WizardViewModel">Gryphon4100Wizard</see>.
    /// </summary>
    internal enum Gryphon4100WizardStep
    {
        /// <summary>
        /// Integrity/Availability check 
        /// </summary>
        PreconditionCheck,
        /// <summary>
        /// Step in which the Gryphon 4100 configuration code for Export/Import is chosen.
        /// </summary>
        ScanConfigurationBarcode,
        /// <summary>
        /// A name must be entered.
        /// </summary>
        PeripheralName,
        /// <summary>
        /// Step after the adding of peripheral is successful
        /// </summary>
        SuccesssPopup
    }
}
