/*
 * Declares RightFlyInLabXViewXpr as a NavigatableView subclass with an empty parameterless
 * constructor.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    public class RightFlyInLabXViewXpr : NavigatableView
    {
        #region Constructors

        public RightFlyInLabXViewXpr()
        {
        }

        #endregion
    }
}
