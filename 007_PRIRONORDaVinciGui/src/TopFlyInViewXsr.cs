/*
 * TopFlyInViewXsr is a NavigatableView subclass with no members beyond an empty constructor.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    public class TopFlyInViewXsr : NavigatableView
    {
        #region Constructors

        public TopFlyInViewXsr()
        {
        }

        #endregion
    }
}
