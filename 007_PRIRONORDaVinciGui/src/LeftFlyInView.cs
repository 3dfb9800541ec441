/*
 * Declares LeftFlyInView as a NavigatableView subclass with no members beyond an empty
 * constructor.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    public class LeftFlyInView : NavigatableView
    {
        #region Constructors

        public LeftFlyInView()
        {
        }

        #endregion
    }
}
