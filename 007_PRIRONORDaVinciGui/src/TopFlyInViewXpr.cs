/*
 * Declares TopFlyInViewXpr, a NavigatableView subclass whose parameterless constructor does no
 * work.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    public class TopFlyInViewXpr : NavigatableView
    {
        #region Constructors

        public TopFlyInViewXpr()
        {
        }

        #endregion
    }
}
