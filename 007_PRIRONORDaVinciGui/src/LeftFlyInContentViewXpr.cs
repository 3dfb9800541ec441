/*
 * Declares LeftFlyInContentViewXpr, a NavigatableView subclass whose constructor body is empty.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    public class LeftFlyInContentViewXpr : NavigatableView
    {
        #region Constructors

        public LeftFlyInContentViewXpr()
        {
        }

        #endregion
    }
}
