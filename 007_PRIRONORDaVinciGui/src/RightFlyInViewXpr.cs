/*
 * Declares RightFlyInViewXpr, a NavigatableView subclass whose constructor body is empty.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    public class RightFlyInViewXpr : NavigatableView
    {
        #region Constructors

        public RightFlyInViewXpr()
        {
        }

        #endregion
    }
}
