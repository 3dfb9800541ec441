/*
 * Declares an empty navigatable view whose behavior all comes from NavigatableView.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class PopupPasswordChangeView : NavigatableView
    {
        public PopupPasswordChangeView()
        {
        }
    }
}
