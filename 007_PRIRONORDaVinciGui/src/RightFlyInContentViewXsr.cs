/*
 * RightFlyInContentViewXsr derives from NavigatableView; its constructor does nothing beyond the
 * implicit base call.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    public class RightFlyInContentViewXsr : NavigatableView
    {
        #region Constructors

        public RightFlyInContentViewXsr()
        {
        }

        #endregion
    }
}
