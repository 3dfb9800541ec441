/*
 * A navigation view declaring only an empty public default constructor over NavigatableView.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class BalanceConfigurationImportWizardView : NavigatableView
    {
        /// <summary>
        /// Default ctor
        /// </summary>
        public BalanceConfigurationImportWizardView()
        {
        }
    }
}
