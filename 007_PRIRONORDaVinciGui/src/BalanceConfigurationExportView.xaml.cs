/*
 * A navigation view that adds nothing to NavigatableView beyond an empty public default
 * constructor.
 */
using System.Xml.Serialization;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class BalanceConfigurationExportView : NavigatableView
    {
        /// <summary>
        /// Default ctor
        /// </summary>
        public BalanceConfigurationExportView()
        {
        }
    }
}
