/*
 * RightFlyInViewXsr is a NavigatableView subclass with no members beyond an empty constructor.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    public class RightFlyInViewXsr : NavigatableView
    {
        #region Constructors

        public RightFlyInViewXsr()
        {
        }

        #endregion
    }
}
