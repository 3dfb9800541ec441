/*
 * Declares a view type with no behavior beyond what NavigatableView provides.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class PrintLabelView : NavigatableView
    {
        public PrintLabelView()
        {
        }
    }
}
