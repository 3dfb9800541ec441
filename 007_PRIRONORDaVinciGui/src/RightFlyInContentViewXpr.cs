/*
 * Declares RightFlyInContentViewXpr, a NavigatableView subclass whose empty constructor leaves all
 * behaviour to the base.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    public class RightFlyInContentViewXpr : NavigatableView
    {
        #region Constructors

        public RightFlyInContentViewXpr()
        {
        }

        #endregion
    }
}
