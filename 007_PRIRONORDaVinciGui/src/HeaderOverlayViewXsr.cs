/*
 * Declares HeaderOverlayViewXsr, a NavigatableView subclass whose constructor body is empty.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    public class HeaderOverlayViewXsr : NavigatableView
    {
        #region Constructors

        public HeaderOverlayViewXsr()
        {
        }

        #endregion
    }
}
