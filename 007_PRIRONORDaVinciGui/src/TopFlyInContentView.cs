/*
 * TopFlyInContentView derives from NavigatableView and adds nothing beyond an empty parameterless
 * constructor.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    public class TopFlyInContentView : NavigatableView
    {
        #region Constructors

        public TopFlyInContentView()
        {
        }

        #endregion
    }
}
