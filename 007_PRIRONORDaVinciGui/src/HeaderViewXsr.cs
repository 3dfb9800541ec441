/*
 * Declares HeaderViewXsr, deriving from NavigatableView, with an empty public parameterless
 * constructor.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    public class HeaderViewXsr : NavigatableView
    {
        #region Constructors

        public HeaderViewXsr()
        {
        }

        #endregion
    }
}
