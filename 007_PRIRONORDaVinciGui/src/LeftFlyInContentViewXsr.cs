/*
 * LeftFlyInContentViewXsr derives from NavigatableView and defines only an empty parameterless
 * constructor.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    public class LeftFlyInContentViewXsr : NavigatableView
    {
        #region Constructors

        public LeftFlyInContentViewXsr()
        {
        }

        #endregion
    }
}
