/*
 * A navigation view that adds nothing to NavigatableView except its empty public default
 * constructor.
 */
using PRIRONOR.DaVinci.BusinessLogic;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class BalanceConfigurationImportExportView : NavigatableView
    {
        /// <summary>
        /// Default ctor
        /// </summary>
        public BalanceConfigurationImportExportView()
        {
        }
    }
}
