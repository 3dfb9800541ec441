/*
 * HeaderOverlayViewXpr derives from NavigatableView; its parameterless constructor adds no state
 * or behaviour.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    public class HeaderOverlayViewXpr : NavigatableView
    {
        #region Constructors

        public HeaderOverlayViewXpr()
        {
        }

        #endregion
    }
}
