/*
 * LoginCoreView derives from NavigatableView and adds nothing beyond an empty parameterless
 * constructor.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.Gui
{
    public class LoginCoreView : NavigatableView
    {
        #region Constructors

        public LoginCoreView()
        {
        }

        #endregion
    }
}
