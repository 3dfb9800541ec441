//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using PRIRONOR.DaVinci.Gui.GuiServices.MessageBoxGuiService;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Specifies all steps of the <see cref="IBalanceConfigurationImportWizardViewModel">BalanceConfigurationImportWizard</see>.
    /// </summary>
    public enum BalanceConfigurationImportWizardStep
    {
        /// <summary>
        /// Configuration areas selection step.
        /// </summary>
        ConfigurationAreaSelection,
        /// <summary>
        /// Import strategy selection step.
        /// </summary>
        MethodImportStrategySelection,
        /// <summary>
        /// Method selection step.
        /// </summary>
        MethodSelection
    }
}
